using System;

namespace DumpSender.Args
{
    /// <summary>
    /// Thrown for a missing, unknown or illegal argument so callers can tell parse failures apart
    /// from others.
    /// </summary>
    class ArgParseException : ApplicationException
    {
        public ArgParseException(string msg) : base(msg) { }
    }
}
