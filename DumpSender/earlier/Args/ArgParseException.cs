/*
 * Error raised when command-line arguments can't be turned into settings.
 */
using System;

namespace DumpSender.Args
{
    class ArgParseException : ApplicationException
    {
        public ArgParseException(string msg) : base(msg)
        {
        }
    }
}
