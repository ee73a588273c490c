// Stand-in for the native engine behind TBNativeCombinationReport (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
using System;
using System.Collections.Generic;

namespace torsafen
{
    partial class TBNativeCombinationReport
    {
        public torsafen.NativeError GenerateCrossCombinationReport(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<torsafen.CNativeArgOptimize, torsafen.NativeCombinationOptRule>> arg0, torsafen.NativeCalcSetting arg1, object arg2, ref long arg3, ref long arg4, ref System.Collections.Generic.Dictionary<int, torsafen.NativeCombinationOptReport> arg5, int arg6)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError GenerateCrossCombinationReport(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, torsafen.NativeCombinationOptRule>> arg0, object arg1, torsafen.NativeCalcSetting arg2, object arg3, ref long arg4, ref long arg5, ref System.Collections.Generic.Dictionary<int, torsafen.NativeCombinationOptReport> arg6, int arg7)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError GenerateSameStrategyReport(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<torsafen.CNativeArgOptimize, torsafen.NativeCombinationOptRule>> arg0, torsafen.NativeCalcSetting arg1, object arg2, ref long arg3, ref long arg4, ref System.Collections.Generic.Dictionary<int, torsafen.NativeCombinationOptReport> arg5, int arg6)
        {
            throw new NotSupportedException();
        }

        public torsafen.NativeError GenerateSameStrategyReport(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, torsafen.NativeCombinationOptRule>> arg0, object arg1, torsafen.NativeCalcSetting arg2, object arg3, ref long arg4, ref long arg5, ref System.Collections.Generic.Dictionary<int, torsafen.NativeCombinationOptReport> arg6, int arg7)
        {
            throw new NotSupportedException();
        }

        public void SetCombinationOptSetting(torsafen.NativeCombinationOptSetting arg0)
        {
            throw new NotSupportedException();
        }

        public void Stop(System.Collections.Generic.List<torsafen.CNativeArgOptimize> arg0, int arg1)
        {
            throw new NotSupportedException();
        }

        public void Stop(torsafen.CNativeMultiArgOptimize optimize, int actId)
        {
        }
    }
}
