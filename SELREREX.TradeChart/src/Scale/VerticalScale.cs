using System.Drawing;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// 纵坐标轴(左/右)的显示设置
    /// </summary>
    public class VerticalScale
    {
        public string ScaleTitle { get; set; }
        public Font Font { get; set; } = CommonUtils.GetDefaultFont(9);
        public Color ForeColor { get; set; } = GdiHelper.ForeColor;
        /// <summary>
        /// 百分比坐标的基准值
        /// </summary>
        public double PercentBaseValue { get; set; }
        public int Digit { get; set; } = 2;
        public int MinDigit { get; set; }
        public bool UseMinTick { get; set; }
    }
}
