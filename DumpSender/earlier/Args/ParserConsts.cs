/*
 * Command-line vocabulary: the three subcommand words, then case-sensitive header flags for user,
 * version and platform, the -pid process keys, and the -d dump files or -l JSON list for manual
 * collection.
 */
namespace DumpSender.Args
{
    /// <summary>
    /// 参数定义常量集
    /// </summary>
    static class ParserConsts
    {
        /// <summary>
        /// 子命令规则
        /// </summary>
        internal static class SubCommands
        {
            public const string Init = "init";
            public const string Mix = "mix";
            public const string Collect = "collect";
        }
        //共用
        public const string User = "-u";
        public const string VersionHeader = "-v";
        public const string PlatformHeader = "-f";
        //自动捕捉
        public const string PidHeader = "-pid";
        //手动收集
        public const string DumpFileHeader = "-d";
        public const string DumpFilesJsonHeader= "-l";
    }
}
