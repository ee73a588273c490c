using BriviVik.Modules.Rpt;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 报告类型
    /// </summary>
    public enum EReportType
    {
        /// <summary>
        /// 普通报告
        /// </summary>
        Normal,
        /// <summary>
        /// 单合约组合周期
        /// </summary>
        SameCombination,
        /// <summary>
        /// 跨合约组合周期
        /// </summary>
        CrossCombination,
    }
}
