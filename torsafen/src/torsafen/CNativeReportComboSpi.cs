/*
 * Provides empty, overridable callbacks for combined-report progress, messages and results. The
 * class declares no base class.
 */
using System.Security;

namespace torsafen
{
    public class CNativeReportComboSpi
    {
        public virtual void onFinishMsg(NativeError msg) { }
        public virtual void onTipMsg(int unitId, NativeError msg) { }
        public virtual void onKlineProgress(int unitId, NativeKlineDataInfo progress) { }
        public virtual void onReportProgress(NativeGroupKey groupKey, double progress) { }
        public virtual void onMergeSummaryProgress(double progress) { }
        /// <summary>
        /// These overloads differ only in whether the first argument is a NativeGroupKey or an int
        /// unitId, so each one must be overridden separately. A call binds to one of them by the
        /// static type of that argument.
        /// </summary>
        public virtual void onOutLineReport(NativeGroupKey groupKey, NativeOutlineReport report) { }
        public virtual void onOutLineReport(int unitId, NativeOutlineReport report) { }
        public virtual void onPerformReport(NativeGroupKey groupKey, CNativePerformReport report) { }
        public virtual void onPerformReport(CNativePerformReport report) { }
    }
}
