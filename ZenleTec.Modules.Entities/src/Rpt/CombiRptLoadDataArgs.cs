/*
 * Plain settable properties that carry input for loading a combined report, such as report source,
 * layer flag, optimize arguments, reports, workspace path and strategy settings, along with flags
 * and an error text. No property has an initializer, so the lists start null and readers must
 * allow for unset values.
 */
using System.Collections.Generic;

namespace ZenleTec.Modules.Entities.Rpt
{
    public class CombiRptLoadDataArgs
    {
        public EReportSource ReportSource { get; set; }

        public BatchLayerFlag LayerFlag { get; set; }

        public object ExInfos { get; set; }

        public COptimizeRptArgs OptimizeArg { get; set; }

        public List<string> DescList { get; set; }

        public List<COutlineTreeUnitReportData> Reports { get; set; }
        /// <summary>
        /// 工作空间绝对路径
        /// </summary>
        public string WorkSpace { get; set; }

        public List<StrategyArgSetting> StrategyArgSettings { get; set; }

        public bool IsNeedReCreate { get; set; }
        /// <summary>
        /// 信息加载错误
        /// </summary>
        public string StrError { get; set; }

        public bool IsAdded { get; set; }

        public ZenleTec.Modules.Entities.TradeUnit.PatternReportInfo PatternReportInfo { get; set; }
    }
}
