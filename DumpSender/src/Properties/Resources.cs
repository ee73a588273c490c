namespace DumpSender.Properties
{
    /// <summary>
    /// Texts the views show.
    /// </summary>
    internal static class Resources
    {
        internal static string NoticeWhenNoCreateString => "不创建转储文件，只发送诊断信息和日志";

        internal static string CreateServiceFailedExceptionString => "创建上传服务失败，请检查上传配置";

        internal static string NetworkExceptionString => "网络异常，上传失败，请稍后再试";
    }
}
