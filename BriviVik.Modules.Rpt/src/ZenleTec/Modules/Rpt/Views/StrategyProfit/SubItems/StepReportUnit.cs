using System.Collections.Generic;
using System.Linq;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit.SubItems
{
    /// <summary>
    /// 导出时的一步：按某种报告单元方式（汇总/成分叠加/单个成分）选中的报告单元名。
    /// </summary>
    public class StepReportUnit
    {
        /// <summary>
        /// 单个报告单元
        /// </summary>
        public StepReportUnit(string unitName) : this(ReportUnitMode.Every, new[] { unitName })
        {
        }

        public StepReportUnit(ReportUnitMode mode, IEnumerable<string> unitNames)
        {
            Mode = mode;
            UnitNames = unitNames.ToArray();
        }

        public ReportUnitMode Mode { get; }

        public string[] UnitNames { get; }
    }
}
