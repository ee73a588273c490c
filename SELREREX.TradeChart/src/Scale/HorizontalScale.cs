using System.Drawing;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// 横坐标轴的显示设置
    /// </summary>
    public class HorizontalScale
    {
        public string ScaleTitle { get; set; }
        public bool Visible { get; set; } = true;
        public int Height { get; set; } = 20;
        public Font Font { get; set; } = CommonUtils.GetDefaultFont(9);
        public Color ForeColor { get; set; } = GdiHelper.ForeColor;
        /// <summary>
        /// 坐标值的格式串
        /// </summary>
        public string Format { get; set; } = string.Empty;
        public Font TipFont { get; set; } = CommonUtils.GetDefaultFont(9);
        public Color TipForeColor { get; set; } = GdiHelper.ForeColor;
        public Color TipBackColor { get; set; } = GdiHelper.BackColor;
        /// <summary>
        /// 十字光标处横坐标提示框的偏移
        /// </summary>
        public Point TipOffset { get; set; }
    }
}
