namespace BriviVik.Modules.Services.Properties
{
    /// <summary>
    /// 本程序集的字符串资源
    /// </summary>
    internal static class Resource
    {
        /// <summary>
        /// {0}:方法名 {1}:出错的对象
        /// </summary>
        internal const string MethodErrorFormatString = "{0} 出错: {1} 不可用";
    }
}
