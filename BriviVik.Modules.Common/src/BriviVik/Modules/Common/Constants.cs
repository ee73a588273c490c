/*
 * Defines string constants for bar data fields, signal and indicator tags, and value kinds. Most
 * values match their field names exactly, but BOOL and STRING hold the mixed-case text "Bool" and
 * "String".
 */
using System;

namespace BriviVik.Modules.Common
{
    public class Constants
    {
        public const string KLINE = @"KLINE";

        public const string OPEN = @"OPEN";

        public const string HIGH = @"HIGH";

        public const string LOW = @"LOW";

        public const string CLOSE = @"CLOSE";

        public const string OPENINT = @"OPENINT";

        public const string TURNOVER = @"TURNOVER";

        public const string VOL = @"VOL";

        public const string SIGNALINFO = @"SIGNALINFO";

        public const string INDICATOR = @"INDICATOR";

        public const string Commentary = @"Commentary";

        public const string Numeric = @"Numeric";

        public const string BOOL = @"Bool";

        public const string STRING = @"String";
    }
}
