/*
 * Exception for files that cannot be opened as the encrypted archive format; Decompressor either
 * wraps a SharpZipLib ZipException in it or raises it with its own detail text.
 */
namespace ZenleTec.Modules.Rpt.Views.DataCenter.AdvZip
{
    using ICSharpCode.SharpZipLib.Zip;
    using System;
    using System.Text;

    public class CompressException : Exception
    {
        private const string ERROR = "非法的加密压缩文件格式";

        public CompressException()
            : base(ERROR)
        {
        }

        public CompressException(string message)
            : base($"{ERROR}: {message}")
        {
        }

        public CompressException(ZipException ze)
            : base(ERROR, ze)
        {
        }

        /// <summary>
        /// When a ZipException is wrapped, the fixed error text is followed by the library's
        /// message on its own line, so callers that only read Message still see the library's
        /// cause.
        /// </summary>
        public override string Message
        {
            get
            {
                if (this.InnerException == null)
                {
                    return base.Message;
                }

                var sb = new StringBuilder();
                sb.AppendLine(base.Message);
                sb.AppendFormat("发生ZipException库异常: {0}{1}", this.InnerException.Message, Environment.NewLine);
                return sb.ToString();
            }
        }
    }
}
