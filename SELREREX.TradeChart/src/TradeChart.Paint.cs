using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using SELREREX.TradeChart.Common;
using BriviVik.Entities.Enums;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// Div management and the drawing steps OnPaint calls.
    /// </summary>
    public partial class TradeChart
    {
        /// <summary>
        /// 添加子图；divID 小于0时自动生成ID，已存在时返回原子图
        /// </summary>
        public ChartDiv AddChartDiv(int divID, bool isMain, int verticalPercent = 100)
        {
            if (divID < 0)
            {
                divID = DicChartDiv.Count == 0 ? 0 : CreateDivID();
            }
            if (DicChartDiv.TryGetValue(divID, out ChartDiv div))
            {
                return div;
            }
            div = new ChartDiv(this) { DivID = divID, IsMain = isMain, VerticalPercent = verticalPercent };
            DicChartDiv.Add(divID, div);
            AdjustAllDivHeight();
            ResetSizeAndRange();
            return div;
        }

        /// <summary>
        /// 删除子图及其上的图形
        /// </summary>
        public void RemoveChartDiv(int divID)
        {
            if (!DicChartDiv.TryGetValue(divID, out ChartDiv div))
            {
                return;
            }
            foreach (var shape in ShapeManager.GetShapes(divID).ToList())
            {
                shape.ClearData(true);
                ShapeManager.RemoveShape(shape.ShapeID);
            }
            DicChartDiv.Remove(divID);
            if (HoverDiv == div)
            {
                HoverDiv = null;
            }
            div.Dispose();
        }

        /// <summary>
        /// 翻页：direct 为1向后一屏，-1向前一屏
        /// </summary>
        public void NextScreen(int direct)
        {
            int step = LastVisibleRecord - FirstVisibleRecord + 1;
            if (step <= 0)
            {
                return;
            }
            if (direct > 0)
            {
                ScrollRight(step);
            }
            else
            {
                ScrollLeft(step);
            }
        }

        /// <summary>
        /// 结束正在进行的画线
        /// </summary>
        public void SetDrawEndState()
        {
            IsDrawing = false;
            if (SelectedPlot != null && SelectedPlot.State == PlotBase.PlotState.IsEditing)
            {
                foreach (var div in DicChartDiv.Values)
                {
                    div.PlotList.Remove(SelectedPlot);
                }
                SelectedPlot = null;
            }
            Cursor = Cursors.Default;
        }

        public int GetY(int divID, double chartValue)
        {
            return GetY(divID, chartValue, null);
        }

        public Pen GetPen(Color color)
        {
            return GetPen(color, 1, DashStyle.Solid);
        }

        public void DrawLine(Graphics g, Color color, int width, float[] lineStyle, float x1, float y1, float x2, float y2)
        {
            g.DrawLine(GetPen(color, width, lineStyle == null ? DashStyle.Solid : DashStyle.Custom, lineStyle), x1, y1, x2, y2);
        }

        /// <summary>
        /// 按ZOrder依次绘制子图中的可见图形，抽样时绘制抽样数据
        /// </summary>
        private void PaintShape(Graphics g, ChartDiv div)
        {
            var clip = g.Clip;
            g.SetClip(new Rectangle(div.DisplayRectangle.X + ChartLeftAreaWidth, div.DisplayRectangle.Y, (int)GetWorkSpaceX(), div.DisplayRectangle.Height));
            bool sample = IsReSampleData();
            foreach (var shape in GetSortedShape(div.DivID, SortOrder.Ascending))
            {
                if (!shape.IsVisible || LayerIsHide(shape.LayerID))
                {
                    continue;
                }
                if (sample)
                {
                    shape.DrawSampleShape(g, div);
                }
                else
                {
                    shape.DrawShape(g, div);
                }
            }
            g.Clip = clip;
        }

        private void PaintPlot(Graphics g, ChartDiv div)
        {
            foreach (var plot in div.PlotList)
            {
                plot.DrawPlotToImage(g);
            }
        }

        /// <summary>
        /// 在右侧坐标上标出设置了 ShowAxesLabels 的图形的最后可见值
        /// </summary>
        private void PaintAxesLabels(Graphics g, ChartDiv div)
        {
            if (LastVisibleRecord <= 0 || LastVisibleRecord > DataSource.Default.RowCount)
            {
                return;
            }
            var row = DataSource.Default.GetRow(LastVisibleRecord - 1);
            foreach (var shape in ShapeManager.GetShapes(div.DivID))
            {
                if (!shape.ShowAxesLabels || !shape.IsVisible || row == null || row[shape.ShapeID] == null)
                {
                    continue;
                }
                if (!double.TryParse(row[shape.ShapeID].ToString(), out double value))
                {
                    continue;
                }
                int y = GetY(div.DivID, value, shape, shape.OcInfo);
                string text = value.ToString("F" + shape.Digit);
                var font = div.RightYScale.Font;
                var size = g.MeasureString(text, font);
                var rect = new RectangleF(Width - ChartRightAreaWidth + 1, y - size.Height / 2, size.Width, size.Height);
                g.FillRectangle(GetBrush(shape.Color), rect);
                g.DrawString(text, font, GetBrush(GdiHelper.AxesLabelColor), rect.Location);
            }
        }

        /// <summary>
        /// 拖拽缩放时的选择区域
        /// </summary>
        private void PaintSelectRegion(Graphics g)
        {
            var div = HoverDiv ?? GetMouseOverChartDiv();
            if (div == null || CrossStopIndex < 0)
            {
                return;
            }
            int x1 = lastZoomPt.X;
            int x2 = PointToClient(MousePosition).X;
            var rect = new Rectangle(System.Math.Min(x1, x2), div.DisplayRectangle.Y, System.Math.Abs(x2 - x1), div.DisplayRectangle.Height);
            using (var brush = new SolidBrush(Color.FromArgb(50, ChartColorProvider.ForeColor)))
            {
                g.FillRectangle(brush, rect);
            }
        }

        /// <summary>
        /// 拖动子图分隔线时的提示框
        /// </summary>
        private void PaintResizeFrame(Graphics g)
        {
            if (userResizeDiv == null)
            {
                return;
            }
            var rect = userResizeDiv.DisplayRectangle;
            g.DrawRectangle(GetPen(ChartColorProvider.ForeColor, 1, DashStyle.Dash), rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
        }

        private void PaintChartDivSelectedState(Graphics g)
        {
            foreach (var div in DicChartDiv.Values.Where(it => it.IsVisible && it.IsSelected))
            {
                var rect = div.DisplayRectangle;
                g.DrawRectangle(GetPen(ChartColorProvider.ForeColor, 1, DashStyle.Solid), rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
            }
        }

        /// <summary>
        /// 画线过程中的十字线：跟随鼠标
        /// </summary>
        private void PaintDrawCrossLine(Graphics g, ChartDiv div)
        {
            var pt = PointToClient(MousePosition);
            if (!div.DisplayRectangle.Contains(pt))
            {
                return;
            }
            var pen = GetPen(div.CrossLineColor, 1, DashStyle.Solid);
            g.DrawLine(pen, pt.X, div.DisplayRectangle.Top, pt.X, div.DisplayRectangle.Bottom);
            g.DrawLine(pen, ChartLeftAreaWidth, pt.Y, Width - ChartRightAreaWidth, pt.Y);
        }

        /// <summary>
        /// 数据加载进度：IsReSampleFlag 置位时在 ProgressRect 上标出
        /// </summary>
        private void DrawProgress(Graphics g)
        {
            if (!IsReSampleFlag || ProgressRect.IsEmpty)
            {
                return;
            }
            g.DrawRectangle(GetPen(ChartColorProvider.ForeColor, 1, DashStyle.Solid), ProgressRect);
        }

        /// <summary>
        /// 坐标轴标签：百分比坐标显示相对基准值的涨跌幅，副图用万/亿缩写，其余按精度
        /// </summary>
        public string FormatLabel(double value, VerticalScale scale, bool isPercent, int? precision, bool isSubDiv)
        {
            if (isPercent)
            {
                return scale.PercentBaseValue == 0 ? string.Empty : ((value - scale.PercentBaseValue) / scale.PercentBaseValue * 100).ToString("F2") + "%";
            }
            int digit = precision ?? scale.Digit;
            return CommonUtils.TurnOverFormatString(value, digit, true, isSubDiv);
        }

        /// <summary>
        /// 十字线所在高度的数值，标在左右Y轴上
        /// </summary>
        public void PaintYScaleTip(Graphics g, Point crossPoint, ChartDiv div)
        {
            double value = GetPrice(div.DivID, crossPoint.Y, 0);
            var brush = GetBrush(div.XScale.TipBackColor);
            if (ChartLeftAreaWidth > 0)
            {
                string text = FormatLabel(value, div.LeftYScale, LeftCoordinateType == ECoordinateType.Percent && div.IsMain, div.Precision, !div.IsMain);
                SizeF size = g.MeasureString(text, div.LeftYScale.Font);
                var rect = new RectangleF(ChartLeftAreaWidth - size.Width - 1, crossPoint.Y - size.Height / 2, size.Width, size.Height);
                g.FillRectangle(brush, rect);
                g.DrawString(text, div.LeftYScale.Font, GetBrush(div.XScale.TipForeColor), rect.Location);
            }
            if (RightYScaleWidth > 0)
            {
                string text = FormatLabel(value, div.RightYScale, RightCoordinateType == ECoordinateType.Percent && div.IsMain, div.Precision, !div.IsMain);
                SizeF size = g.MeasureString(text, div.RightYScale.Font);
                var rect = new RectangleF(Width - ChartRightAreaWidth + 1, crossPoint.Y - size.Height / 2, size.Width, size.Height);
                g.FillRectangle(brush, rect);
                g.DrawString(text, div.RightYScale.Font, GetBrush(div.XScale.TipForeColor), rect.Location);
            }
        }
    }
}
