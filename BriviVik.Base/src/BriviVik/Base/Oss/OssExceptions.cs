using System;

namespace BriviVik.Base.Oss
{
    /// <summary>
    /// A transfer that failed without being cancelled.
    /// </summary>
    public class NetworkException : Exception
    {
        public NetworkException() : base("网络异常，传输失败") { }
    }

    /// <summary>
    /// The storage service could not be created from the given token or settings.
    /// </summary>
    public class CreateServiceFailedException : Exception
    {
        public CreateServiceFailedException() : base("创建存储服务失败") { }
    }
}
