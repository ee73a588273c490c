using System.ComponentModel;
using BriviVik.Modules.Rpt;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit.SubItems
{
    /// <summary>
    /// J001x Grid的显示类型
    /// </summary>
    public enum ETradeTimeType
    {
        /// <summary>
        /// 天
        /// </summary>
        [Description("天")]
        Day = 0,
        /// <summary>
        /// 周
        /// </summary>
        [Description("周")]
        Week,
        /// <summary>
        /// 月
        /// </summary>
        [Description("月")]
        Month,
        /// <summary>
        /// 年
        /// </summary>
        [Description("年")]
        Year,
    }
}
