using System.Collections.Concurrent;
using System.Drawing;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 每种颜色一支实心画刷，画表格时重复使用，不必每格新建。
    /// </summary>
    public static class BrushCaches
    {
        private static readonly ConcurrentDictionary<Color, Brush> brushes = new ConcurrentDictionary<Color, Brush>();

        public static Brush GetBrush(Color color)
        {
            return brushes.GetOrAdd(color, it => new SolidBrush(it));
        }
    }
}
