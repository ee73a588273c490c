using System.Drawing;

namespace DalnoTia.Modules.Account.View.DataList
{
    internal static class RectangleExtensions
    {
        /// <summary>
        /// 按左、上、右、下的内边距缩小矩形。
        /// </summary>
        public static Rectangle Padding(this Rectangle rect, int left, int top, int right, int bottom)
        {
            return new Rectangle(rect.X + left, rect.Y + top, rect.Width - left - right, rect.Height - top - bottom);
        }
    }
}
