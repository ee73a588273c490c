/*
 * Passes native position-optimization progress and report callbacks to two settable actions, and
 * skips each callback when its action is unset.
 */
using System;
using System.Collections.Generic;
using torsafen;
using CyvaNix;

namespace ZenleTec.Services.Model.NativeSpi
{
    /// <summary>
    /// 结算任务回调
    /// </summary>
    public class ReportTaskSpi : CNativeReportPosOptimizeSpi
    {
        public Action<NativePosOptimizeProgress> PosOptimizeProgressAction { get; set; }

        public override void onPosOptimizeProgress(NativePosOptimizeProgress progress)
        {
            if (PosOptimizeProgressAction != null)
            {
                PosOptimizeProgressAction(progress);
            }
        }

        /// <summary>
        /// Receives the native report list object itself; the override passes it on without copying
        /// it.
        /// </summary>
        public Action<List<NativePosOptimizeReport>> PosOptimizeReportAction { get; set; }

        public override void onPosOptimizeReport(List<NativePosOptimizeReport> reports)
        {
            if (PosOptimizeReportAction != null)
            {
                PosOptimizeReportAction(reports);
            }
        }
    }
}
