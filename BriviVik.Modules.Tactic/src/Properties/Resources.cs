using System.Drawing;

namespace ZenleTec.Modules.Tactic.Properties
{
    /// <summary>
    /// 本程序集的图标. 图标文件不在, 以所用尺寸的空白位图代替.
    /// </summary>
    internal static class Resources
    {
        public static Bitmap FuncLogo => new Bitmap(16, 16);
        public static Bitmap FormularLogo => new Bitmap(16, 16);
        public static Bitmap TacticView => new Bitmap(32, 32);
    }
}
