// Stand-in for the native engine behind TBNativeCombinationReport (the C++ half of torsafen is not here): the members
// the client calls. The engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class TBNativeCombinationReport
    {
        public torsafen.NativeError GenerateCrossCombinationReport(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<torsafen.CNativeArgOptimize, torsafen.NativeCombinationOptRule>> combins, torsafen.NativeCalcSetting setting, object combinationReportSpi, ref long beginTime, ref long endTime, ref System.Collections.Generic.Dictionary<int, torsafen.NativeCombinationOptReport> dtDatas, int actID)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError GenerateCrossCombinationReport(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, torsafen.NativeCombinationOptRule>> combins, object nativeMultiArgOptimize, torsafen.NativeCalcSetting setting, object combinationReportSpi, ref long beginTime, ref long endTime, ref System.Collections.Generic.Dictionary<int, torsafen.NativeCombinationOptReport> dtDatas, int actID)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError GenerateSameStrategyReport(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<torsafen.CNativeArgOptimize, torsafen.NativeCombinationOptRule>> combins, torsafen.NativeCalcSetting setting, object combinationReportSpi, ref long beginTime, ref long endTime, ref System.Collections.Generic.Dictionary<int, torsafen.NativeCombinationOptReport> dtDatas, int actID)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError GenerateSameStrategyReport(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, torsafen.NativeCombinationOptRule>> combins, object nativeMultiArgOptimize, torsafen.NativeCalcSetting setting, object combinationReportSpi, ref long beginTime, ref long endTime, ref System.Collections.Generic.Dictionary<int, torsafen.NativeCombinationOptReport> dtDatas, int actID)
        {
            throw new NotSupportedException();
        }

        public void SetCombinationOptSetting(torsafen.NativeCombinationOptSetting setting)
        {
            throw new NotSupportedException();
        }

        public void Stop(System.Collections.Generic.List<torsafen.CNativeArgOptimize> optimizes, int actID)
        {
            throw new NotSupportedException();
        }

        public void Stop(torsafen.CNativeMultiArgOptimize optimize, int actId)
        {
        }
    }
}
