using System.Drawing;

namespace BelriVia.Core.Properties
{
    /// <summary>
    /// 本程序集的界面文字与图标. 图标文件不在, 以所用尺寸的空白位图代替.
    /// </summary>
    public static class Resources
    {
        private static Bitmap Blank(int size)
        {
            return new Bitmap(size, size);
        }

        public static string ResetUserPwd => "重置密码";
        public static string WorkspaceGroup => "工作区分组";
        public static Bitmap dx => Blank(16);
        public static Bitmap line_v => new Bitmap(1, 12);
        public static Bitmap login_type => Blank(16);
        public static Bitmap passward => Blank(16);
        public static Bitmap qr_code => Blank(16);
        public static Bitmap user => Blank(16);
        public static Bitmap wx => Blank(16);
        public static Bitmap yzm => Blank(16);
        public static Bitmap zh => Blank(16);
    }
}
