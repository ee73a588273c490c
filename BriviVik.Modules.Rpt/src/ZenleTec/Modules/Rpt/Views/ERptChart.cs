using BriviVik.Modules.Rpt;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// Rpt图表
    /// </summary>
    public enum ERptChart
    {
        /// <summary>
        /// 表格
        /// </summary>
        Table = 0,
        /// <summary>
        /// 曲线图
        /// </summary>
        Line = 1,
        /// <summary>
        /// 面积图
        /// </summary>
        Area = 2,
        /// <summary>
        /// 柱状图
        /// </summary>
        Bar = 3,
    }
}
