using ZenleTec.Modules.Rpt.Views;

namespace BriviVik.Modules.TradeUnit.Resources
{
    /// <summary>
    /// 交易单元模块的常量（展开/关闭行图片与报告模块相同）
    /// </summary>
    public static class TradeUnitConst
    {
        /// <summary>
        ///  表格中展开行图片
        /// </summary>
        public static string ExpandImage => RptConst.ExpandImage;

        /// <summary>
        /// 表格中关闭行图片
        /// </summary>
        public static string CollapseImage => RptConst.CollapseImage;
    }
}
