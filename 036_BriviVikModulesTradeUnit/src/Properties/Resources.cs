using System.Drawing;

namespace BriviVik.Modules.TradeUnit.Properties
{
    /// <summary>
    /// 本程序集的界面文字与图标. 图标文件不在, 以所用尺寸的空白位图代替.
    /// </summary>
    internal static class Resources
    {
        public static string ColumnEditorCaptionString => "列编辑";
        public static string FormTitleFormatString => "{0}";
        public static Bitmap Tradeunit => new Bitmap(16, 16);
    }
}
