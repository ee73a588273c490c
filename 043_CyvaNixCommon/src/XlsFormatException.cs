using System;

namespace CyvaNix.Common
{
    public class XlsFormatException : Exception
    {
        public XlsFormatException(string msg) : base(msg)
        {
        }

        public XlsFormatException(string msg, Exception innerException) : base(msg, innerException)
        {
        }
    }
}
