using System.Drawing;

namespace BriviVik.Modules.KChart.Views.Chart
{
    /// <summary>
    /// Pen settings for one chart line. LineStyle holds dash lengths.
    /// </summary>
    public class LineData
    {
        /// <summary>
        /// 线条宽度
        /// </summary>
        public int LineWidth { get; set; }

        /// <summary>
        /// 线条颜色
        /// </summary>
        public Color LineColor { get; set; }

        /// <summary>
        /// 线条样式
        /// </summary>
        public float[] LineStyle { get; set; }
    }
}
