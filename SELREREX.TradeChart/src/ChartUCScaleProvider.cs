/*
 * Paints a chart div's control box, title, axes, percent base line, cross-hair tooltip and
 * right-side legend by overriding ChartDivScaleProvider's drawing hooks, taking all geometry,
 * brushes and styles from the TradeChart render context. PaintScale is the per-div entry point. It
 * always draws the X scale, then each Y axis whose side area is wider than zero, then the base
 * line. The legend path runs through ShowLegendInfo, which first recomputes the layout in
 * CalcLegendLayoutInfo. That step writes each shape's legend bounds, may resize the right legend
 * area and request a repaint, and ShowLegendInfo then draws from those bounds in the same row and
 * column order. DPIHelper adds extension methods that scale pixel values by the system DPI factors
 * or undo that scaling.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using SELREREX.TradeChart.Common;
using SELREREX.TradeChart.Scale;
using BriviVik.Entities.Enums;

namespace SELREREX.TradeChart
{
	public class ChartUCScaleProvider : ChartDivScaleProvider
    {
        public ChartUCScaleProvider(TradeChart renderContext)
            : base(renderContext)
        {
            this.DisableDraw = true;
        }

        /// <summary>
        /// Lower bounds for the cross tooltip box. After the rows are measured, its width is raised
        /// to at least 160 and its height to at least 30.
        /// </summary>
        Size TipMinSize = new Size(160, 30); 
        /// <summary>
        /// Inner spacing of 5 pixels on every side of the tooltip text. It is added to the measured
        /// width and height and also offsets the first row from the box corner.
        /// </summary>
        Padding Padding=new Padding(5) ;
       

      

        /// <summary>
        /// Draws the control box icon at ControlBoxRect's top-left corner when the chart shows it:
        /// the restore icon while the div is maximized, otherwise the maximize icon. The div title
        /// follows.
        /// </summary>
        public override void PaintTitle(Graphics g, ChartDiv div)
        {
            if (RenderContext.ShowMaxMinBox)
            {
                CommonUtils.DrawTitleIcon(g, div, div.IsMaximize ? MarkStyle.RestoreBox : MarkStyle.MaximizeBox, div.ControlBoxRect.Left, div.ControlBoxRect.Top);
            }

            if (div.ShowDivTitle) { ShowMainDivTitle(); }

            //绘制主图标题
            void ShowMainDivTitle()
            {
                SizeF textSizeF = new SizeF(15, 16);

                //绘制标题
                StringFormat stringFormat = new StringFormat
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center
                };

                Rectangle rect = new Rectangle();
                // The title is drawn only when it fits: its measured width, starting at the plot's
                // left edge, must end at or before the plot's right edge. Example: Width 800, left
                // area 60 and right area 70 give a right edge of 730, so a title measuring 680 (60
                // + 680 = 740) is skipped rather than clipped.
                float x = RenderContext.ChartLeftAreaWidth;

                rect.X = RenderContext.ChartLeftAreaWidth;
                rect.Y = div.DisplayRectangle.Y;
                // The rectangle spans the plot strip between the left and right areas and is
                // TitleHeight tall, so center alignment puts the title in the middle of that
                // strip.
                rect.Width = RenderContext.Width - RenderContext.ChartLeftAreaWidth - RenderContext.ChartRightAreaWidth;
                rect.Height = div.TitleHeight;

                //绘制Div标题            
                textSizeF = g.MeasureString(div.Title, div.TitleFont);
                if (x + textSizeF.Width <= RenderContext.Width - RenderContext.ChartRightAreaWidth)
                {
                    g.DrawString(div.Title, div.TitleFont, RenderContext.GetBrush(div.TitleColor), rect, stringFormat);
                }

                stringFormat.Dispose(); ;

            }
        }

       
       
       

     

        public override void PaintScale(Graphics g, ChartDiv div)
        {
            // The latest-price text style is passed to the X scale painter, which runs for every
            // div whatever the side widths are.
            TitleStruct ctStyle = RenderContext.LineTextStyles[ELineTextField.LatestPrice];
            PaintXScale(div, g, ctStyle);
            

            //绘制左侧Y轴
            if (RenderContext.ChartLeftAreaWidth > 0)
            {
                PaintLeftYScale(div, g);
            }

            //绘制右侧Y轴
            if (RenderContext.ChartRightAreaWidth > 0)
            {
                PaintRightYScale(div, g);
                PaintRightLegend(div, g);
            }

            //绘制基准线
            if (RenderContext.ShowPercentBase && div.IsMain)
            {
                // The base line is drawn only on the main div, and only when either axis uses
                // percent coordinates. Its Y always comes from the left scale's PercentBaseValue,
                // even when only the right axis is in percent, and it spans the plot width.
                if (RenderContext.LeftCoordinateType == ECoordinateType.Percent
                    || RenderContext.RightCoordinateType == ECoordinateType.Percent)
                {
                    TitleStruct ctStyle1 = RenderContext.LineTextStyles[ELineTextField.PercentBase];
                    float baseY = RenderContext.GetY(div.DivID, div.LeftYScale.PercentBaseValue, null);
                    RenderContext.DrawLine(g,
                        ctStyle1.LineColor, ctStyle1.LineWidth, ctStyle1.LineStyle,
                        RenderContext.ChartLeftAreaWidth, baseY, RenderContext.Width - RenderContext.ChartRightAreaWidth, baseY);
                }
            }
        }

        private void PaintLeftYScale(ChartDiv div, Graphics g)
        {
            // A zero or negative left scale width skips everything below, including the scale
            // title and the ticks.
            if (RenderContext.LeftYScaleWidth <= 0) { return; }

            var divBottom = div.DisplayRectangle.Y + div.DisplayRectangle.Height;

            //画垂直线
            if (RenderContext.ChartLeftAreaWidth <= RenderContext.Width)
            {
                // The axis line sits at the plot's left edge. It runs from just below the div
                // title to the top of the X scale strip, so it crosses neither.
                g.DrawLine(RenderContext.GetPen(ScaleColor, 1, DashStyle.Solid),
                     RenderContext.ChartLeftAreaWidth, div.DisplayRectangle.Y + div.TitleHeight, RenderContext.ChartLeftAreaWidth
                    , divBottom - div.XScale.Height);
            }

            if (!string.IsNullOrEmpty(div.LeftYScale.ScaleTitle))
            {
                SizeF textSizeF = g.MeasureString(div.LeftYScale.ScaleTitle, div.LeftYScale.Font);
                // The scale title is right-aligned against the axis line with a 1 pixel gap. Its
                // top sits one text height plus one pixel below the div's top.
                Point p = new Point(RenderContext.ChartLeftAreaWidth - (int)textSizeF.Width - 1, div.DisplayRectangle.Y + (int)textSizeF.Height + 1);
                g.DrawString(div.LeftYScale.ScaleTitle, div.LeftYScale.Font, RenderContext.GetBrush(div.LeftYScale.ForeColor), p);
            }

            //Y轴标尺
            DrawYScaleTick(g, div, div.LeftYScale, true);
        }

        /// <summary>
        /// 绘制右Y轴
        /// </summary>
        /// <param name="div"></param>
        /// <param name="g"></param>
        private void PaintRightYScale(ChartDiv div, Graphics g)
        {
            if (RenderContext.RightYScaleWidth <= 0) {return ;}

            var divBottom = div.DisplayRectangle.Y + div.DisplayRectangle.Height;

            // The right axis line sits at the plot's right edge. It is skipped when that edge
            // would fall left of the left edge, which happens when the two side areas together are
            // wider than the chart.
            if (RenderContext.Width - RenderContext.ChartRightAreaWidth >= RenderContext.ChartLeftAreaWidth)
            {

                g.DrawLine(RenderContext.GetPen(ScaleColor, 1, DashStyle.Solid),
                    RenderContext.Width - RenderContext.ChartRightAreaWidth, div.DisplayRectangle.Y + div.TitleHeight,
                    RenderContext.Width - RenderContext.ChartRightAreaWidth, divBottom - div.XScale.Height);
            }

            DrawYScaleTick(g, div, div.RightYScale, false);
        }

        private void PaintRightLegend(ChartDiv div, Graphics g)
        {
        }

        public override void PaintCrossTip(Graphics g, ChartDiv div)
        {
            // All tooltip content comes from the ActionGetToolInfo callback, which is given the
            // cross-hair stop index, the series index and the X value at that index. With no
            // callback, or when it returns null, nothing is drawn.
            int crossStopIndex = RenderContext.CrossStopIndex;
            int seriesIdx = RenderContext.SeriesIndex;

            double xValue = RenderContext.GetXValue(crossStopIndex);
            List<LegendItem> _ActionGetToolInfo = RenderContext.ActionGetToolInfo?.Invoke(crossStopIndex, seriesIdx, xValue);
            if (_ActionGetToolInfo != null)
            {
                // A semi-transparent gray (alpha 200 of 255) is used for both the border and the
                // fill of the box.
                Color fillColor = Color.FromArgb(200, 112, 112, 112);
                Font ft = CommonUtils.GetDefaultFont(10);

                //绘制提示框布局
                TipLayoutInfo CalcTipInfoLayout()
                {                   
                    // The box is sized as two columns, "Title:" labels and values, using the same
                    // font that draws them.
                    TipLayoutInfo tipLayoutInfo = new TipLayoutInfo();
                    string drawStr = string.Empty;
                    SizeF strSize;
                    //计算提示框需要的高/宽度 
                    int _Width = 0;
                    int _LableMaxWidth = 0;
                    int _ValueMaxWidth = 0;
                    int _Height = 0;
                    foreach (LegendItem item in _ActionGetToolInfo)
                    {
                        drawStr = item.Title + ":";
                        drawStr = !string.IsNullOrEmpty(drawStr) ? drawStr : " ";
                        strSize = g.MeasureString(drawStr, ft);
                        // The label column is the widest "Title:" plus 1, the value column is the
                        // widest value plus 1, and the height adds each value's line height plus
                        // 2. Example: three rows with labels up to 40, values up to 60 and line
                        // height 16 give a width of 40 + 60 + 10 = 110, raised to 160, and a
                        // height of 3 × 18 + 10 = 64.
                        _Width = (int)strSize.Width + 1;
                        if (_Width > _LableMaxWidth)
                        {
                            _LableMaxWidth = _Width;
                        }

                        drawStr = item.Value ?? "";
                        // A null or empty value is measured as one space, so its row still adds a
                        // full line height.
                        drawStr = !string.IsNullOrEmpty(drawStr) ? drawStr : " ";

                        strSize = g.MeasureString(drawStr, ft);
                        _Height += (int)strSize.Height + 2;
                        _Width = (int)strSize.Width + 1;
                        if (_Width > _ValueMaxWidth)
                        {
                            _ValueMaxWidth = _Width;
                        }
                    }
                    tipLayoutInfo.LableMaxWidth = _LableMaxWidth;
                    tipLayoutInfo.TipRect.Width = _LableMaxWidth + _ValueMaxWidth + Padding.Left + Padding.Right;
                    tipLayoutInfo.TipRect.Height = _Height + Padding.Top + Padding.Bottom;

                    if (tipLayoutInfo.TipRect.Height < TipMinSize.Height)
                        tipLayoutInfo.TipRect.Height = TipMinSize.Height;
                    if (tipLayoutInfo.TipRect.Width < TipMinSize.Width)
                        tipLayoutInfo.TipRect.Width = TipMinSize.Width;
                
                    // Placement runs after sizing because AdjustPoint decides whether to flip the
                    // box by using its final width and height.
                    var adjustedPoint = AdjustPoint(tipLayoutInfo);
                    tipLayoutInfo.TipRect.X = adjustedPoint.X;
                    tipLayoutInfo.TipRect.Y = adjustedPoint.Y;

                    return tipLayoutInfo;
                }
                

                // 得到合适的提示框位置（不超出主图区域）
                Point AdjustPoint(TipLayoutInfo layoutInfo)
                {
                    //鼠标指针右上，右上角；鼠标指针右下，右下角；
                    int _TranX = Math.Min(10, (int)RenderContext.XScalePixel);
                    // Starts from the mouse position, with a negative X clamped to 0, then shifts
                    // right by min(10, XScalePixel) so the box sits beside the cross-hair instead
                    // of on it.
                    Point _Loc = RenderContext.GetMouseOverPoint();
                    if (_Loc.X < 0)
                    {
                        _Loc.X = 0;
                    }
                    _Loc.Offset(_TranX, 0);
                    Point _Loc2 = _Loc;
                    if ((_Loc.X + layoutInfo.TipRect.Width) > RenderContext.Right)
                    {
                        // The box flips to the left when it would pass the chart's right edge,
                        // ending one shift left of the mouse. Example: mouse X 700, shift 10,
                        // width 160, Right 800 gives 710 + 160 > 800, so X = 710 − 160 − 20 = 530,
                        // with the right edge at 690.
                        _Loc2.X = _Loc.X - layoutInfo.TipRect.Width - 2 * _TranX;
                    }
                    if ((_Loc.Y + layoutInfo.TipRect.Height > RenderContext.Bottom))
                    {
                        // The box moves up when it would pass the bottom, so that its bottom edge
                        // is at the mouse Y.
                        _Loc2.Y = _Loc.Y - layoutInfo.TipRect.Height;
                    }
                    // The clamps to Left and Top run last, so they win when the box is larger than
                    // the space on either side of the mouse.
                    if (_Loc2.X < RenderContext.Left)
                    {
                        _Loc2.X = RenderContext.Left;
                    }
                    if (_Loc2.Y < RenderContext.Top)
                    {
                        _Loc2.Y = RenderContext.Top;
                    }
                    return _Loc2;
                }

                TipLayoutInfo _TipLayoutInfo = CalcTipInfoLayout();

                //绘制提示框
                g.DrawRectangle(RenderContext.GetPen(fillColor, 1, DashStyle.Solid), _TipLayoutInfo.TipRect);
                g.FillRectangle(RenderContext.GetBrush(fillColor), _TipLayoutInfo.TipRect);


                //绘制提示内容
                SizeF _Size;
                Rectangle _Box = Rectangle.Empty;
                StringFormat _Format = new StringFormat();
                // Rows start inside the top padding, and each row advances by its title's measured
                // height plus 2.
                _Box.Y = _TipLayoutInfo.TipRect.Y + Padding.Top;

                foreach (LegendItem tool in _ActionGetToolInfo)
                {
                    _Box.X = _TipLayoutInfo.TipRect.X + Padding.Left;
                    _Box.Width = _TipLayoutInfo.LableMaxWidth;
                    _Size = g.MeasureString(tool.Title, ft);
                    _Box.Height = (int)_Size.Height + 1;
                    // Rows of type None show only their title, in the fore color, with no colon
                    // and no value. Every other row draws "Title:" in the item's legend color and
                    // its value at the start of the value column.
                    if (tool.LegendItemType == ShapeType.None)
                    {
                        g.DrawString(tool.Title, ft, RenderContext.GetBrush(GdiHelper.ForeColor), _Box, _Format);
                    }
                    else
                    {
                        g.DrawString(tool.Title + ":", ft, RenderContext.GetBrush(tool.LegendItemColor), _Box, _Format);
                        _Box.X += _TipLayoutInfo.LableMaxWidth;
                        g.DrawString(tool.Value ?? "", ft, RenderContext.GetBrush(GdiHelper.ForeColor), _Box.X, _Box.Y);
                    }

                    _Box.Y += (int)_Size.Height + 2;
                }

                _Format.Dispose();
            }
        }

        /// <summary>
        /// TipRect is a field, so its X, Y, Width and Height can be assigned in place. A Rectangle
        /// returned by a property would be a copy, and such member assignments would not compile.
        /// </summary>
        public class TipLayoutInfo
        {
            public Rectangle TipRect;
            /// <summary>
            /// This is the width of the label column, used to place the value column in every row.
            /// </summary>
            public int LableMaxWidth;
            public int LabelShapeWidth = 10;
        }

        public override void ShowLegendInfo(Graphics g)
        {
            //选中背景色为图形颜色的反色
            Color GetSelectedColor(BaseShape shape)
            {
                // The selected background is the inverse of the bar's down color or the line's
                // color. Other shape types invert the default fore color. The casts rely on
                // ShapeType matching the concrete shape class.
                Color color = GdiHelper.ForeColor;
                switch (shape.ShapeType)
                {
                    case ShapeType.Bar:
                        color = (shape as BarShape).DownColor;
                        break;
                    case ShapeType.Line:
                        color = (shape as LineShape).LineColor;
                        break;
                }
                return CommonUtils.RevertColor(color);
            }

            //绘制展开/收起按钮
            void DrawToolButtons()
            {
                // The toggle text is drawn at the legend rectangle's top-left corner: ">>" while
                // expanded, "<<" while collapsed.
                Point location = new Point(RenderContext.LegendLayout.LegendRect.X, RenderContext.LegendLayout.LegendRect.Y);
                string buttonText = RenderContext.LegendLayout.IsExpand ? ">>" : "<<";
                g.DrawString(buttonText, CommonUtils.GetDefaultFont(8), RenderContext.GetBrush(GdiHelper.BackColor), location);
            }

            if (!RenderContext.ShowLegend) { return; }

            // The layout is recomputed on every paint, so the Legend.Bound and CheckBound values
            // used below match the current control size and shape list.
            CalcLegendLayoutInfo();
            DrawToolButtons();

            //绘制展开菜单
            if (RenderContext.LegendLayout.IsExpand)
            {
                int x = 0;
                int y = 0;
                int left = RenderContext.LegendLayout.LegendRect.X + RenderContext.LegendLayout.LegendPadding.Left;
                int top = RenderContext.LegendLayout.LegendRect.Y + RenderContext.LegendLayout.LegendPadding.Top;

                // The list is rebuilt in the same order CalcLegendLayoutInfo used, so index j
                // lines up with the column widths and bounds computed there.
                List<BaseShape> shapeList = GetLegendShape();

                for (int i = 0; i < RenderContext.LegendLayout.ColumnCount; i++)
                {
                    // Column i holds entries i × RowPerColumn through i × RowPerColumn +
                    // RowPerColumn − 1, cut off at the end of the list. Example: with 22 rows per
                    // column, column 1 holds entries 22 to 43.
                    int start = i * RenderContext.LegendLayout.RowPerColumn;
                    int end = start + RenderContext.LegendLayout.RowPerColumn - 1;
                    y = top;

                    for (int j = start; j <= end && j <= shapeList.Count - 1; j++)
                    {
                        x = left;
                        BaseShape shape = shapeList[j];

                        //绘制选中背景色
                        if (shape.IsSelected)
                        {
                            g.FillRectangle(RenderContext.GetBrush(GetSelectedColor(shape)), shape.Legend.Bound);
                        }

                        //绘制复选框
                        if (RenderContext.LegendLayout.ShowLegendCheck)
                        {

                            g.DrawRectangle(RenderContext.GetPen(GdiHelper.BackColor, 1, DashStyle.Solid), shape.Legend.CheckBound);                         
                            // The check mark is shown only for visible shapes. Hidden ones get an
                            // empty box.
                            var strCheck = shape.IsVisible ? "√" : "";                   
                            g.DrawString(strCheck, CommonUtils.GetDefaultFont(8), RenderContext.GetBrush(GdiHelper.BackColor), shape.Legend.CheckBound);
                        }
               
                        // X advances by the check column width even when check boxes are hidden,
                        // so the swatch column keeps the same offset as in the width calculation.
                        x = x + RenderContext.LegendLayout.CheckColWidth;

                        //绘制指示
                        switch (shape.ShapeType)
                        {
                            case ShapeType.Bar :
                                //Bar
                                Rectangle legendRect = new Rectangle();
                                legendRect.X = x;
                                // The bar swatch is inset 2 pixels at top and bottom and filled
                                // with the down color. A line gets a 3 pixel stroke at mid-height.
                                // Other shape types get no swatch, but the title still starts
                                // after the shape column.
                                legendRect.Y = y + 2;
                                legendRect.Width = RenderContext.LegendLayout.ShapeColWidth;
                                legendRect.Height = RenderContext.LegendLayout.ItemHeight - 4;
                                var barShap = shape as BarShape;
                                g.FillRectangle(RenderContext.GetBrush(barShap.DownColor), legendRect);
                                break;
                            case ShapeType.Line :  
                                //Line                                      
                                LineShape lineShap = shape as LineShape;
                                Point p1 = new Point(x, y + RenderContext.LegendLayout.ItemHeight / 2);
                                Point p2 = new Point(x + RenderContext.LegendLayout.ShapeColWidth, y + RenderContext.LegendLayout.ItemHeight / 2);
                                g.DrawLine(RenderContext.GetPen(lineShap.LineColor, 3, DashStyle.Solid), p1, p2);
                                break;                            
                        }

                        x = x + RenderContext.LegendLayout.ShapeColWidth;

                        //绘制名称
                        g.DrawString(shape.Title, CommonUtils.GetDefaultFont(8), RenderContext.GetBrush(GdiHelper.BackColor), x, y);

                        y += RenderContext.LegendLayout.ItemHeight;

                    }

                    // The next column starts after this column's width, as stored in ColumnWidths
                    // by the layout pass.
                    left = left + RenderContext.LegendLayout.ColumnWidths[i];
                }
            }

            //绘制边距
            g.DrawRectangle(RenderContext.GetPen(Color.Gray, 1, DashStyle.Solid), RenderContext.LegendLayout.LegendRect);
        }

        //得到各图中显示图例的指标
        private List<BaseShape> GetLegendShape()
        {
            // Collects the legend entries div by div, in the sorted div order, with each div's
            // shapes in ascending order. Shapes with ShowLegend off are skipped. A BarEx shape is
            // replaced by one BarShape per entry in its ShapeInfoSet, and it adds no rows when
            // that set is null.
            List<BaseShape> shapeList = new List<BaseShape>();

            foreach (ChartDiv div in RenderContext.GetSortedChartDivList())
            {
                var divShapeList = RenderContext.GetSortedShape(div.DivID, SortOrder.Ascending);
                foreach (var shape in divShapeList)
                {
                    //排除不显示图例的shape
                    if (!shape.ShowLegend) { continue; }

                    if (shape.ShapeType != ShapeType.BarEx)
                    {
                        shapeList.Add(shape);
                    }
                    else
                    {
                        //组合图形，将子图按颜色分组
                        var cshape = shape as BarShapeEx;
                        if (cshape.ShapeInfoSet != null)
                        {
                            foreach (var subShape in cshape.ShapeInfoSet)
                            {
                                // Each sub-series becomes its own BarShape carrying the sub-series
                                // id, colors, visibility, selection and legend data, so it gets a
                                // separate legend row.
                                BaseShape newShape = new BarShape
                                {
                                    ShapeID = subShape.SeriesID,
                                    DivID = div.DivID,
                                    Title = subShape.Title,
                                    DownColor = subShape.DownColor,
                                    UpColor = subShape.UpColor,
                                    IsVisible = subShape.IsVisble,
                                    IsSelected = subShape.IsSelected,
                                    Legend = subShape.Legend
                                };

                                shapeList.Add(newShape);
                            }
                        }
                    }
                }

            }

            return shapeList;
        }

        /// <summary>
        /// 设置右侧图例的真实宽度
        /// </summary>
        /// <param name="rightLegendWidth"></param>
        private void SetRightLegendWidth(int rightLegendWidth)
        {
            // The width is clamped so that the left Y scale plus 100 pixels always remain.
            // Example: Width 800 and LeftYScaleWidth 60 allow at most 640.
            int width = rightLegendWidth;
            if (width > RenderContext.Width - RenderContext.LeftYScaleWidth - 100)
            {
                width = RenderContext.Width - RenderContext.LeftYScaleWidth - 100;
            }

            // Invalidation happens only on a real change. This method runs during every legend
            // paint, so invalidating unconditionally would schedule a new repaint after each one.
            if (width != RenderContext.RightLegendWidth)
            {
                RenderContext.RightLegendWidth = width;
                RenderContext.Invalidate();
            }
        }

        /// <summary>
        /// 计算TU图例布局信息
        /// </summary>
        public override void CalcLegendLayoutInfo()
        {
            if (!RenderContext.ShowLegend) { return; }

            // The item height is the height of a single space in the size-8 default font, plus 1.
            SizeF size = TextRenderer.MeasureText(" ", CommonUtils.GetDefaultFont(8));

            //计算每列行数
            RenderContext.LegendLayout.LegendMargin.Bottom = 80;
            RenderContext.LegendLayout.ItemHeight = (int)size.Height + 1;
            // The bottom margin is set to 80 before the rows per column are counted by integer
            // division. Example: Height 500, top margin 20 and item height 18 give (500 − 20 − 80)
            // / 18 = 22 rows.
            RenderContext.LegendLayout.RowPerColumn = (RenderContext.Height - RenderContext.LegendLayout.LegendMargin.Top - RenderContext.LegendLayout.LegendMargin.Bottom) / RenderContext.LegendLayout.ItemHeight;

            //指标框的左上坐标       
            RenderContext.LegendLayout.LegendRect.X = RenderContext.Right - RenderContext.ChartRightAreaWidth + RenderContext.RightYScaleWidth + RenderContext.LegendLayout.LegendMargin.Left;
            RenderContext.LegendLayout.LegendRect.Y = RenderContext.Top + RenderContext.LegendLayout.LegendMargin.Top;

            //指标框的高度
            RenderContext.LegendLayout.LegendRect.Height = RenderContext.LegendLayout.LegendPadding.Top + RenderContext.LegendLayout.LegendPadding.Bottom
                + RenderContext.LegendLayout.ItemHeight;

            if (RenderContext.LegendLayout.RowPerColumn == 0) { return; }

            //计算宽度
            if (!RenderContext.LegendLayout.IsExpand) { return; }

            List<BaseShape> shapeList = GetLegendShape();

            //计算需要的列数
            if (shapeList.Count % RenderContext.LegendLayout.RowPerColumn == 0)
            {
                // The column count is rounded up. Example: 45 entries at 22 per column give 45 /
                // 22 = 2 remainder 1, so 3 columns.
                RenderContext.LegendLayout.ColumnCount = shapeList.Count / RenderContext.LegendLayout.RowPerColumn;
            }
            else
            {
                RenderContext.LegendLayout.ColumnCount = shapeList.Count / RenderContext.LegendLayout.RowPerColumn + 1;
            }

            //统计每一列的宽度
            RenderContext.LegendLayout.ColumnWidths.Clear();
            for (int i = 0; i < RenderContext.LegendLayout.ColumnCount; i++)
            {
                float titleTextWidth = 0;
                float colWidth = 0;
                int start = i * RenderContext.LegendLayout.RowPerColumn;
                int end = start + RenderContext.LegendLayout.RowPerColumn - 1;
                //复选框列
                colWidth += RenderContext.LegendLayout.CheckColWidth;
                //图形列
                colWidth += RenderContext.LegendLayout.ShapeColWidth;

                titleTextWidth = 0;
                for (int j = start; j <= end && j <= shapeList.Count - 1; j++)
                {
                    size = TextRenderer.MeasureText(shapeList[j].Title, CommonUtils.GetDefaultFont(8));

                    if (size.Width > titleTextWidth)
                    {
                        titleTextWidth = size.Width;
                    }
                }

                colWidth += titleTextWidth;
                RenderContext.LegendLayout.ColumnWidths.Add((int)colWidth + 1);
            }

            //设定右侧图例的宽度 = 左侧留白+右侧留白+图例框左右边距 + 列宽总和   
            int rightLegendWidth = RenderContext.LegendLayout.LegendMargin.Left + RenderContext.LegendLayout.LegendMargin.Right
                + RenderContext.LegendLayout.LegendPadding.Left + RenderContext.LegendLayout.LegendPadding.Right + RenderContext.LegendLayout.ColumnWidths.Sum();
            SetRightLegendWidth(rightLegendWidth);

            //图例框的高度与宽度
            RenderContext.LegendLayout.LegendRect.Width = RenderContext.LegendLayout.LegendPadding.Left + RenderContext.LegendLayout.LegendPadding.Right + RenderContext.LegendLayout.ColumnWidths.Sum();
            // The height uses min(entry count, RowPerColumn) rows, since the first column is
            // always the tallest.
            RenderContext.LegendLayout.LegendRect.Height = RenderContext.LegendLayout.LegendPadding.Top + RenderContext.LegendLayout.LegendPadding.Bottom
                + RenderContext.LegendLayout.ItemHeight * (shapeList.Count > RenderContext.LegendLayout.RowPerColumn ? RenderContext.LegendLayout.RowPerColumn : shapeList.Count);

            //计算每一列的左上坐标
            int x = RenderContext.LegendLayout.LegendRect.X + RenderContext.LegendLayout.LegendPadding.Left;
            int y = 0;
            for (int i = 0; i < RenderContext.LegendLayout.ColumnCount; i++)
            {
                int start = i * RenderContext.LegendLayout.RowPerColumn;
                int end = start + RenderContext.LegendLayout.RowPerColumn - 1;

                //列起点           
                y = RenderContext.LegendLayout.LegendRect.Y + RenderContext.LegendLayout.LegendPadding.Top;
                for (int j = start; j <= end && j <= shapeList.Count - 1; j++)
                {
                    var shape = shapeList[j];
                    Rectangle bound = new Rectangle(0, 0, 0, 0);
                    bound.X = x;
                    bound.Y = y;
                    bound.Width = RenderContext.LegendLayout.ColumnWidths[i];
                    bound.Height = RenderContext.LegendLayout.ItemHeight;
                    shape.Legend.Bound = bound;

                    if (RenderContext.LegendLayout.ShowLegendCheck)
                    {
                        Rectangle checkBound = new Rectangle(0, 0, 0, 0);
                        checkBound.X = x;
                        // The check box sits at the column's left edge, CheckLegendWidth wide and
                        // inset 2 pixels at top and bottom.
                        checkBound.Y = y+2;
                        checkBound.Width = RenderContext.LegendLayout.CheckLegendWidth;
                        checkBound.Height = RenderContext.LegendLayout.ItemHeight-4;
                        shape.Legend.CheckBound = checkBound;
                    }

                    y += RenderContext.LegendLayout.ItemHeight;
                }

                x += RenderContext.LegendLayout.ColumnWidths[i];
            }
        }
    }

    /// <summary>
    /// 设备无关显示对象扩展
    /// </summary>
    public static class DPIHelper
    {

        public static int DpiX(this int value)
        {
            // The product is cast to int, which truncates toward zero: 15 at a scale of 1.25 gives
            // 18.75, which becomes 18.
            return (int)(value * CyvaNix.Common.Win32Helper.ScaleX);
        }

        public static int DpiY(this int value)
        {
            return (int)(value * CyvaNix.Common.Win32Helper.ScaleY);
        }

        public static float DpiX(this float value)
        {
            return value * CyvaNix.Common.Win32Helper.ScaleX;
        }

        public static float DpiY(this float value)
        {
            return value * CyvaNix.Common.Win32Helper.ScaleY;
        }

        public static float DpiDX(this float value)
        {
            // Dividing by the scale reverses DpiX: 18.75 at a scale of 1.25 gives back 15.
            return value / CyvaNix.Common.Win32Helper.ScaleX;
        }

        public static float DpiDY(this float value)
        {
            return value / CyvaNix.Common.Win32Helper.ScaleY;
        }
        public static Size DpiSize(this Size size)
        {
            // The size conversion is delegated entirely to Win32Helper.DpiSize.
            return CyvaNix.Common.Win32Helper.DpiSize(size);
        }
    }
}
