namespace ZenleTec.Services.Properties
{
    /// <summary>
    /// 本程序集的提示文字
    /// </summary>
    internal static class Resource
    {
        internal static string ErrorString { get { return "错误"; } }

        /// <summary>
        /// {0}: 合约, {1}: 成分时间, {2}: 合约
        /// </summary>
        internal static string CannotFoundContractFormatString { get { return "找不到合约 {0}，{1} 的成分中已忽略 {2}"; } }
    }
}
