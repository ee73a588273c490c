namespace BriviVik.Modules.Common.Properties
{
    /// <summary>
    /// The assembly's string resources (its .resx is not here): messages of the investor-service downloads.
    /// </summary>
    internal static class Resources
    {
        internal static string DownloadTimeoutString
        {
            get { return "下载超时"; }
        }

        /// <summary>{0}: the number of the attempt that follows.</summary>
        internal static string DownloadTimeoutTryFormatString
        {
            get { return "下载超时，开始第{0}次尝试"; }
        }

        /// <summary>{0}: the error message.</summary>
        internal static string DownloadNetErrorFormatString
        {
            get { return "网络错误：{0}"; }
        }

        /// <summary>{0}: the number of the attempt that follows.</summary>
        internal static string DownloadNetErrorTryFormatString
        {
            get { return "网络错误，开始第{0}次尝试"; }
        }
    }
}
