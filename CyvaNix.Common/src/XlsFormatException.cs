/*
 * Exception type carrying a message, optionally wrapping the exception that caused it.
 */
using System;

namespace CyvaNix.Common
{
    /// <summary>
    /// xls文件格式异常
    /// </summary>
    public class XlsFormatException : Exception
    {
        public XlsFormatException(string msg) : base(msg)
        {
        }

        /// <summary>
        /// The cause is kept as InnerException.
        /// </summary>
        public XlsFormatException(string msg, Exception innerException) : base(msg, innerException)
        {
        }
    }
}
