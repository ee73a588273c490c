/*
 * Draws a signal mark, such as an arrow, at each visible row that holds a value, and selects the
 * shape when the cursor's Y falls inside a mark. GetMarkShape supplies the outline that is drawn,
 * and GetSignaleMarkScope supplies the bounds used for hit-testing. Resampled views draw the same
 * visible rows as the normal view.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using SELREREX.TradeChart.Common;
using BriviVik.Entities;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// 信号箭头图形层
    /// </summary>
    public class MarkShape : BaseShape
    {
        /// <summary>
        /// This column name is a fixed prefix plus the value from CommonUtils.GetGuid().
        /// </summary>
        private string descField = $"DescField-{CommonUtils.GetGuid()}";
        Color markColor = GdiHelper.Red;
        /// <summary>
        /// New marks are red up arrows until MarkColor or MarkStyle is set.
        /// </summary>
        MarkStyle markStyle = MarkStyle.UpArrow;

        public MarkShape()
        {
        }

        /// <summary>
        /// 绘制描述的属性列名
        /// </summary>
        public string DescField
        {
            get { return descField; }
            set { descField = value; }
        }

        /// <summary>
        /// 信号标记颜色
        /// </summary>
        public Color MarkColor
        {
            get { return markColor; }
            set { markColor = value; }
        }
        /// <summary>
        /// 信号标记样式
        /// </summary>
        public MarkStyle MarkStyle
        {
            get { return markStyle; }
            set { markStyle = value; }
        }
        /// <summary>
        /// Only the vertical position is tested: the mark's bounds must lie fully inside the div,
        /// and mpY must fall between their top and bottom. Like the line shape, this never clears
        /// an existing selection.
        /// </summary>
        public override bool HitSelectShape(ChartDiv chartDiv, int curIndex, int mpY)
        {
            ITBRow dr;
            if (!RenderContext.DataSource.TryGetRow(ShapeID, curIndex, out dr)) return false;
            
            double val = CommonUtils.ConvertToDouble(dr[ShapeID]);
            RectangleF rect = CommonUtils.GetSignaleMarkScope(
                RenderContext.GetX(curIndex),
                RenderContext.GetY(chartDiv.DivID, val, this, null),
                RenderContext.XScalePixel, MarkStyle);
            int y = (int)rect.Top;
            int bottom = (int)rect.Bottom;
            if (y >= chartDiv.DisplayRectangle.Y)
            {
                if (bottom <= chartDiv.DisplayRectangle.Y + chartDiv.DisplayRectangle.Height)
                {

                    //如果命中的区域在标记的范围内
                    if (mpY >= y && mpY <= bottom)
                    {
                        IsSelected = true;
                        SelectOrder = CommonUtils.SerialNumber;
                    }
                }
            }
            return IsSelected;
        }

        /// <summary>
        /// For each visible row with a non-null value, the mark outline is built at the value's
        /// position, filled and outlined in MarkColor. Each path is disposed right after it is
        /// drawn.
        /// </summary>
        public override void DrawShape(Graphics g, ChartDiv div)
        {
            int firstIndex = RenderContext.FirstVisibleRecord - 1;
            int lastIndex = RenderContext.LastVisibleRecord - 1;

            SolidBrush markBrush = new SolidBrush(Color.Empty);
            Pen markPen = new Pen(Color.Empty);

            for (int i = firstIndex; i <= lastIndex; i++)
            {
                float x = RenderContext.GetX(i);
                ITBRow dr = RenderContext.DataSource.Default.GetRow(i);
                if (dr[ShapeID] != null)
                {
                    MarkStyle markStyle = MarkStyle;
                    double val = CommonUtils.ConvertToDouble(dr[ShapeID]);
                    Color fillColor = MarkColor;
                    GraphicsPath markRegion = CommonUtils.GetMarkShape(x, RenderContext.GetY(div.DivID, val, this, null),
                        RenderContext.XScalePixel, markStyle);
                    markPen.Color = fillColor;
                    Color alphaColor = Color.Empty;
                    if (IsSelected)
                    {
                        alphaColor = fillColor;
                        markBrush.Color = fillColor;
                    }
                    // Unselected marks are filled at alpha 100, about 39% opacity (100/255).
                    // Selected marks are filled fully opaque, and the 1-pixel outline is always
                    // opaque.
                    if (alphaColor == Color.Empty)
                    {
                        alphaColor = Color.FromArgb(100, fillColor);
                    }
                    g.FillPath(RenderContext.GetBrush(alphaColor), markRegion);
                    g.DrawPath(RenderContext.GetPen(fillColor, 1, DashStyle.Solid, null), markRegion);

                    markRegion.Dispose();
                }
            }
            markBrush.Dispose();
            markPen.Dispose();
        }

        /// <summary>
        /// 绘制多周期样本数据
        /// </summary>
        /// <param name="g"></param>
        /// <param name="div"></param>
        public override void DrawSampleShape(Graphics g, ChartDiv div)
        {
            // Marks are not remapped through ResampleXList, so they are drawn from the default
            // source's visible rows.
            DrawShape(g, div);
        }
    }
}
