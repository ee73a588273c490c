namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 模块的常量
    /// </summary>
    public static class RptConst
    {
        /// <summary>
        ///  表格中展开行图片
        /// </summary>
        public static string ExpandImage { get; set; } = "pack://application:,,,/BriviVik.Common;component/Resources/ProgramTrade/TradeUnit/Expand.png";

        /// <summary>
        /// 表格中关闭行图片
        /// </summary>
        public static string CollapseImage { get; set; } = "pack://application:,,,/BriviVik.Common;component/Resources/ProgramTrade/TradeUnit/Collapse.png";

        /// <summary>
        /// 刷新按钮图片资源
        /// </summary>
        public static string RefreshImage { get; set; } = "pack://application:,,,/BriviVik.Common;component/Resources/ProgramTrade/KChart/Refresh.ico";
    }
}
