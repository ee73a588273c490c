/*
 * Named region keys for the main window and the IDE window. Each property returns a literal equal
 * to its own name. Documents is the value that CNavItemSetting's constructor assigns to
 * DocumentLocation.
 */
namespace ZenleTec.Modules.Interfaces
{
    #region 区定义

    public static class Regions
    {
        public static string MainWindow { get { return "MainWindow"; } }

        public static string Documents { get { return "Documents"; } }

        public static string NavChart { get { return "NavChart"; } }

        public static string NavMessage { get { return "NavMessage"; } }

        public static string NavTrade { get { return "NavTrade"; } }

        public static string NavOptimize { get { return "NavOptimize"; } }

        public static string NavTactics { get { return "NavTactics"; } }

        public static string IDE_MainWindow { get { return "IDE_MainWindow"; } }

        public static string IDE_NavTactics { get { return "IDE_NavTactics"; } }

        public static string IDE_Documents { get { return "IDE_Documents"; } }
    }
    #endregion
}
