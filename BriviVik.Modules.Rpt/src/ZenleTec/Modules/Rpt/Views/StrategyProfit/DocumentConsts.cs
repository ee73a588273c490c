namespace ZenleTec.Modules.Rpt.Views.StrategyProfit
{
    /// <summary>
    /// 导出的策略报告文档中的固定文字
    /// </summary>
    public static class DocumentConsts
    {
        /// <summary>
        /// 文档标题（目录页与正文标题）
        /// </summary>
        public static string GetTitle(string reportName)
        {
            return string.IsNullOrEmpty(reportName) ? "策略绩效报告" : reportName + " 策略绩效报告";
        }

        /// <summary>
        /// 每页的水印
        /// </summary>
        public static string GetWatermark()
        {
            return "仅供参考";
        }
    }
}
