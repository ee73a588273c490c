using DumpSender.Settings;
using log4net;

namespace DumpSender.Args
{
    /// <summary>
    /// Option flags are matched exactly and case-sensitively against each argument.
    /// </summary>
    static class ParserConsts
    {
        public const string User = "-u";
        public const string VersionHeader = "-v";
        public const string PlatformHeader = "-f";
        public const string PidHeader = "-pid";
        static readonly ILog logger = LogManager.GetLogger(typeof(Program));

        /// <summary>
        /// The first argument must be one of these, otherwise parsing throws.
        /// </summary>
        internal static class SubCommands
        {
            public const string Init = "init";
            public const string Mix = "mix";
            public const string Collect = "collect";
            public const string Log = "log";
        }

        public const string ServiceConfigHeader = "-sc";
        public const string DumpFileHeader = "-d";
        public const string DumpFilesJsonHeader = "-l";
        public const string LogHeader = "-log";
    }
}
