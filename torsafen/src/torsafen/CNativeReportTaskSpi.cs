/*
 * Provides empty, overridable callbacks for report tasks. These cover K-line progress, outline
 * reports for a time range given by two Int64 values, tips, and position-optimisation progress and
 * reports.
 */
using System;
using System.Security;
using System.Collections.Generic;

namespace torsafen
{
    public class CNativeReportTaskSpi : INativeBaseSpi
    {
        public virtual void onKlineProgress(int id, NativeKlineDataInfo progress){
        }
        public virtual void onRspOutLineReport(Int64  nBeginTime,  Int64  nEndTime, NativeOutlineReportTree vstOutlineReport){
        }
        public virtual void onTipMsg(int id, NativeError msg) { }
        public virtual void onPosOptimizeProgress(NativePosOptimizeProgress progress){
        }
        public virtual void onPosOptimizeReport(List<NativePosOptimizeReport> reports){
        }
    }
}
