using System.Collections.Generic;
using System.Drawing;
using SELREREX.TradeChart.Common;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// 扩展标注图形：每条K线上的 List&lt;ExtensionMarkData&gt;，按定位值画文字或图标
    /// </summary>
    public class ExtensionMarkShape : BaseShape
    {
        private Font shapeFont;
        private int fontSize = 9;

        /// <summary>
        /// 标注文字字号，改变时重建 ShapeFont
        /// </summary>
        public int FontSize
        {
            get { return fontSize; }
            set
            {
                fontSize = value;
                shapeFont = null;
            }
        }

        public Font ShapeFont => shapeFont ?? (shapeFont = CommonUtils.GetDefaultFont(fontSize));

        /// <summary>
        /// 图形上的按钮
        /// </summary>
        public List<TBPlotButton> PlotButtons { get; } = new List<TBPlotButton>();

        private List<ExtensionMarkData> GetMarks(int index)
        {
            ITBRow row;
            if (!RenderContext.DataSource.TryGetRow(ShapeID, index, out row) || row == null)
                return null;
            return row[ShapeID] as List<ExtensionMarkData>;
        }

        /// <summary>
        /// Hit when mpY lies within 8 pixels of a mark on the bar.
        /// </summary>
        public override bool HitSelectShape(ChartDiv chartDiv, int curIndex, int mpY)
        {
            var marks = GetMarks(curIndex);
            if (marks == null)
                return false;
            var row = RenderContext.DataSource.Default.GetRow(curIndex);
            foreach (var mark in marks)
            {
                int y = RenderContext.GetY(chartDiv.DivID, CommonUtils.GetLocatorValue(row, chartDiv, mark, ZOrder), this, OcInfo);
                if (System.Math.Abs(y - mpY) <= 8)
                    return true;
            }
            return false;
        }

        public override void DrawShape(Graphics g, ChartDiv div)
        {
            for (int i = RenderContext.FirstVisibleRecord - 1; i <= RenderContext.LastVisibleRecord - 1; i++)
            {
                var marks = GetMarks(i);
                if (marks == null)
                    continue;
                var row = RenderContext.DataSource.Default.GetRow(i);
                float x = RenderContext.GetX(i);
                foreach (var mark in marks)
                {
                    float y = RenderContext.GetY(div.DivID, CommonUtils.GetLocatorValue(row, div, mark, ZOrder), this, OcInfo);
                    if (mark.MarkType == MarkStyle.Text)
                    {
                        if (mark.FormatTextType == ExtensionMarkData.DrawTextType.None || mark.FormatTextType == ExtensionMarkData.DrawTextType.TipText)
                            continue;
                        Font font = mark.FontSize.HasValue ? CommonUtils.GetDefaultFont((int)mark.FontSize.Value) : ShapeFont;
                        SizeF size = g.MeasureString(mark.FormatingText, font);
                        g.DrawString(mark.FormatingText, font, RenderContext.GetBrush(mark.TextColor), x - size.Width / 2, y - size.Height / 2);
                    }
                    else if (mark.MarkType != MarkStyle.Unknown)
                    {
                        CommonUtils.DrawStatusIcon(g, div, mark.MarkType, new PointF(x, y), mark.IsHAlignCenter);
                    }
                }
            }
        }

        public override void DrawSampleShape(Graphics g, ChartDiv div)
        {
            DrawShape(g, div);
        }
    }
}
