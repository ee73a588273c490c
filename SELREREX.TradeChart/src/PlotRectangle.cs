/*
 * Lets the user draw a rectangle annotation on a chart, pick it up, move it whole or resize it
 * from a corner. Two PlotMark points hold opposite corners as an x-axis key and a y value, and
 * GetBound turns them into pixels. The rest of the code works from that pixel rectangle.
 * GetClickStatus decides what the crosshair is over. StartMove stores that choice in ActionType
 * and snapshots the points and the fixed corner, and each Moving call rebuilds both points from
 * that snapshot. DrawPlot paints the outline, plus corner handles while the plot is selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SELREREX.TradeChart
{
    public class PlotRectangle : PlotBase
    {
        /// <summary>
        /// Pixel position of the corner that stays fixed while another corner is dragged; StartMove
        /// sets it and Moving reads it for ActionType 1 to 4.
        /// </summary>
        private PointF oppositePoint;
        public PlotRectangle()
        {
            LineType = EPlotType.Rectangle;
            Desc = "标注矩形";
        }

        /// <summary>
        /// 判断是否能选中
        /// </summary>
        /// <returns></returns>
        public override bool JudgeSelect()
        {
            // Without points there is nothing to hit, and GetBound would return an empty
            // rectangle.
            if (PointList.Count == 0)
            {
                return false;
            }
            GetBound();
            Point pt = Graph.GetCrossHairPoint();
            // Any result other than -1, whether a corner handle or the edge band, counts as a hit.
            if (GetClickStatus() != -1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 在图表上移动
        /// </summary>
        public override void StartMove()
        {
            if (PointList.Count == 0)
                return;

            // The press position is kept so that case 0 in Moving can measure the drag from it.
            Point pt = Graph.GetCrossHairPoint();
            ActionType = GetClickStatus();
            BeginMovePoint = pt;

            // Snapshots the points at press time, because Moving offsets these fixed copies rather
            // than the live points, which it overwrites on every call.
            BeginMoveValue.Clear();
            BeginMoveValue.Add(PointList[0]);
            BeginMoveValue.Add(PointList[1]);


            //记录对角点坐标
            RectangleF bound = GetBound();
            float x1 , y1 , x2 , y2 , x3 , y3 , x4, y4 ;
            x1 = bound.X;   y1 = bound.Y;
            x2 = bound.X + bound.Width;  y2 = bound.Y;
            x3 = bound.X;  y3 = bound.Y + bound.Height;
            x4 = bound.X + bound.Width; y4 = bound.Y + bound.Height;

            // The fixed corner is always the diagonal opposite of the grabbed one: grabbing
            // top-left (1) anchors bottom-right (x4, y4), and grabbing bottom-left (3) anchors
            // top-right (x2, y2).
            switch (ActionType)
            {
                case 1:
                    this.oppositePoint = new PointF(x4, y4);
                    break;
                case 2:
                    this.oppositePoint = new PointF(x3, y3);
                    break;
                case 3:
                    this.oppositePoint = new PointF(x2, y2);
                    break;
                case 4:
                    this.oppositePoint = new PointF(x1 , y1);
                    break;
            }

            // Any nonzero ActionType, -1 included, gets the resize cursor.
            if (ActionType == 0)
            {
                Graph.Cursor = Cursors.Hand;
            }
            else
            {
                Graph.Cursor = Cursors.SizeNS;
            }
        }


        public override void Moving()
        {
            if (PointList.Count == 0)
                return;
            Point pt = Graph.GetCrossHairPoint();
            ChartDiv curChartDiv = Graph.DicChartDiv[OwnedDivID];
            // Drags are ignored while the crosshair is above the area below the div title or
            // inside the x-scale strip at the bottom, so the points keep their last values.
            if (pt.Y >= curChartDiv.DisplayRectangle.Y + curChartDiv.TitleHeight && pt.Y <= curChartDiv.DisplayRectangle.Bottom - curChartDiv.XScale.Height)
            {
                int index = Graph.GetMouseOverIndex();
                double mValue;
                mValue = Graph.GetMouseOverValue();

                if (index < 0)
                {
                    index = 0;
                }
                if (index > Graph.LastVisibleRecord - 1)
                {
                    index = Graph.LastVisibleRecord - 1;
                }

                
                switch (ActionType)
                {
                    //拖动矩形线
                    case 0:
                        {
                            int bindex = Graph.GetIndexByPoint(BeginMovePoint);
                            int eindex = Graph.GetIndexByPoint(pt);
                            double moveValue = Graph.GetValueByPoint(pt);                        
                            // Vertical drag in pixels is turned into a value change by scaling
                            // with the value span over the workspace height. For example, dragging
                            // 40 px down in a 400 px workspace showing 90 to 110 gives 40 / 400 *
                            // (90 - 110) = -2.
                            double VOffset = pt.Y - BeginMovePoint.Y;
                            double max = Graph.DicChartDiv[OwnedDivID].GetMaxValue(0);
                            double min = Graph.DicChartDiv[OwnedDivID].GetMinValue(0);
                            double value = VOffset / Graph.GetWorkSpaceY(OwnedDivID) * (min - max);
                            // Horizontal drag is applied as a record-count shift: each stored key
                            // is turned back into a record (the code subtracts one to get a row
                            // index), shifted by the index difference, then clamped into 0 to
                            // RowCount - 1.
                            int Rec1 = Graph.GetRecordByXValue(BeginMoveValue[0].Key) + (eindex - bindex) - 1;
                            int Rec2 = Graph.GetRecordByXValue(BeginMoveValue[1].Key) + (eindex - bindex) - 1;
                            // Each end is clamped on its own, so dragging past the first or last
                            // row can pin one corner while the other keeps moving, which narrows
                            // the rectangle.
                            if (Rec1 < 0)
                            {
                                Rec1 = 0;
                            }
                            else if (Rec1 > Graph.DataSource.Default.RowCount - 1)
                            {
                                Rec1 = Graph.DataSource.Default.RowCount - 1;
                            }
                            if (Rec2 < 0)
                            {
                                Rec2 = 0;
                            }
                            else if (Rec2 > Graph.DataSource.Default.RowCount - 1)
                            {
                                Rec2 = Graph.DataSource.Default.RowCount - 1;
                            }
                            // The keys are re-read from the data row so they always match an
                            // existing x-axis value.
                            PointList[0] = new PlotMark(0,
                                                                            Convert.ToDouble(Graph.DataSource.Default.GetRow(Rec1)[Graph.XScaleField])
                                                                            ,
                                                                            BeginMoveValue[0].Value + value);
                            PointList[1] = new PlotMark(1,
                                                                            Convert.ToDouble(Graph.DataSource.Default.GetRow(Rec2)[Graph.XScaleField])
                                                                            ,
                                                                            BeginMoveValue[1].Value + value);
                        }
                        break;

                    //移动矩形线拦点
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        {
                            // The fixed corner's pixel is turned back into a value and a record
                            // index. The two corners are then reordered, so the result does not
                            // depend on which side of the anchor the mouse crosses to.
                            double bValue = Graph.GetValueByPoint(new Point((int)oppositePoint.X, (int)oppositePoint.Y));
                            double eValue = Graph.GetValueByPoint(pt);
                            int bindex = Graph.GetIndexByPoint(new Point((int)oppositePoint.X, (int)oppositePoint.Y));
                            int eindex = Graph.GetIndexByPoint(pt);
                            double MinValue = 0;
                            double MaxValue = 0;
                            // The larger value goes to point 0 and the smaller to point 1,
                            // matching the top-left / bottom-right layout that GetBound expects.
                            if (bValue>= eValue)
                            {
                                MaxValue = bValue;
                                MinValue = eValue;
                            }
                            else
                            {
                                MaxValue = eValue;
                                MinValue = bValue;
                            }

                            
                            if (bindex < 0)
                            {
                                bindex = 0;
                            }
                            else if (bindex > Graph.DataSource.Default.RowCount - 1)
                            {
                                bindex = Graph.DataSource.Default.RowCount - 1;
                            }
                            if (eindex < 0)
                            {
                                eindex = 0;
                            }
                            else if (eindex > Graph.DataSource.Default.RowCount - 1)
                            {
                                eindex = Graph.DataSource.Default.RowCount - 1;
                            }

                            double bIndex = 0;
                            double eIndex = 0;

                            // The earlier record always becomes point 0's key. Without this,
                            // dragging past the anchor would give a negative width, which GetBound
                            // would clamp to 4 px.
                            if (bindex >= eindex)
                            {
                                bIndex = Convert.ToDouble(Graph.DataSource.Default.GetRow(eindex)[Graph.XScaleField]);
                                eIndex = Convert.ToDouble(Graph.DataSource.Default.GetRow(bindex)[Graph.XScaleField]);
                            }
                            else
                            {
                                bIndex = Convert.ToDouble(Graph.DataSource.Default.GetRow(bindex)[Graph.XScaleField]);
                                eIndex = Convert.ToDouble(Graph.DataSource.Default.GetRow(eindex)[Graph.XScaleField]);
                            }

                            PointList[0] = new PlotMark(0, bIndex, MaxValue);
                            PointList[1] = new PlotMark(1, eIndex, MinValue);
                        }
                        break;
                    default:
                        break;
                }
            
            }
        }


        public override bool InitPlot(Point mp)
        {
            //得到初始划线点
            if (Graph.DataSource.Default.RowCount > 0)
            {
                int curIndex = Graph.GetIndexByPoint(mp);
                double curValue = Graph.GetValueByPoint(mp);
                // The index from GetIndexByPoint is used directly as a row number, with no
                // clamping.
                double date = Convert.ToDouble(Graph.DataSource.Default.GetRow(curIndex)[Graph.XScaleField]);

                // Both points start at the same record and value, so the new rectangle is
                // collapsed and GetBound draws it at its 4×4 px minimum until it is dragged out.
                PointList.Clear();
                PointList.Add(new PlotMark(0, date, curValue));
                PointList.Add(new PlotMark(1, date, curValue));
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断鼠标的位置
        /// 返回:
        ///     0:全部移动
        ///     1:左上角点
        ///     2:右上角点
        ///     3:左下角点
        ///     4:右下角点
        ///     -1:没有选中
        /// </summary>
        /// <returns></returns>
        public int GetClickStatus()
        {
            // Corners are tested in order 1 to 4, so on a tiny rectangle where the handle squares
            // overlap, the lower-numbered corner wins.
            Point pt = Graph.GetCrossHairPoint();

            RectangleF bound = GetBound();
            //得到矩形的坐标值
            float x1, y1, x2, y2, x3, y3, x4, y4;
            x1 = bound.X;
            y1 = bound.Y;
            x2 = bound.X + bound.Width;
            y2 = bound.Y;
            x3 = bound.X;
            y3 = bound.Y + bound.Height;
            x4 = bound.X + bound.Width;
            y4 = bound.Y + bound.Height;

            // Each handle is a square of half-size LineWidth * 2.5 centred on the corner; with
            // LineWidth 2 the crosshair must be within 5 px on both axes.
            if (pt.X >= (x1 - LineWidth * 2.5f) && pt.X <= (x1 + LineWidth * 2.5f) && pt.Y >= (y1 - LineWidth * 2.5f) && pt.Y <= (y1 + LineWidth * 2.5f))
            {
                return 1;
            }
            else if (pt.X >= (x2 - LineWidth * 2.5f) && pt.X <= (x2 + LineWidth * 2.5f) && pt.Y >= (y2 - LineWidth * 2.5f) && pt.Y <= (y2 + LineWidth * 2.5f))
            {
                return 2;
            }
            else if (pt.X >= (x3 - LineWidth * 2.5f) && pt.X <= (x3 + LineWidth * 2.5f) && pt.Y >= (y3 - LineWidth * 2.5f) && pt.Y <= (y3 + LineWidth * 2.5f))
            {
                return 3;
            }
            else if (pt.X >= (x4 - LineWidth * 2.5f) && pt.X <= (x4 + LineWidth * 2.5f) && pt.Y >= (y4 - LineWidth * 2.5f) && pt.Y <= (y4 + LineWidth * 2.5f))
            {
                return 4;
            }
            else
            {
                // The edge band is the rectangle grown outward by 2.5 * LineWidth, minus the
                // rectangle shrunk inward by the same amount. The inside of a large rectangle is
                // therefore not a hit, and only its outline can be grabbed.
                RectangleF ContainsRregion = new RectangleF(bound.X - LineWidth * 2.5f, bound.Y - LineWidth * 2.5f, bound.Width + LineWidth * 5, bound.Height + LineWidth * 5);
                if (ContainsRregion.Contains(pt))
                {
                    // GetBound never returns less than 4 px, so this branch is taken only when a
                    // side sits at that minimum. The whole grown area then counts as a hit,
                    // because the shrunk rectangle would be empty or inverted.
                    if (bound.Width > 4 && bound.Height > 4)
                    {
                        RectangleF ContainsRregion1 = new RectangleF(bound.X + LineWidth * 2.5f, bound.Y + LineWidth * 2.5f, bound.Width - LineWidth * 5, bound.Height - LineWidth * 5);
                        if (!ContainsRregion1.Contains(pt))
                        {
                            return 0;
                        }
                    }
                  
                    else
                    {
                        return 0;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// 得到矩形坐标范围
        /// </summary>
        /// <returns></returns>
        public RectangleF GetBound()
        {
            return GetBound(PointList);
        }

        public RectangleF GetBound(List<PlotMark> pList)
        {
            // An empty list gives an empty rectangle. The method reads indexes 0 and 1, so a
            // non-empty list must hold at least two points.
            if (pList.Count == 0)
                return new RectangleF();

            //得到当前画线点坐标
            double b_value = pList[0].Value;
            double e_value = pList[1].Value;


            // The record lookup result is reduced by one to get the index GetX takes.
            int b_index = Graph.GetRecordByXValue(pList[0].Key) - 1;
            int e_index = Graph.GetRecordByXValue(pList[1].Key) - 1;
            //得到当前坐标的x
            float x1 = Graph.GetX(b_index);
            // Point 0 supplies the top-left pixel and point 1 the opposite corner, so the width
            // and height are only positive when point 0 holds the earlier key and the value that
            // maps higher on screen.
            float y1 = Graph.GetY(OwnedDivID, b_value);

            float x2 = Graph.GetX(e_index);
            float y2 = Graph.GetY(OwnedDivID, e_value);

            float w = x2 - x1;
            // Widths and heights below 4 px, including negative ones, are forced to 4. Inverted
            // corners therefore give a 4 px sliver at point 0 rather than a mirrored rectangle.
            if (w < 4)
            {
                w = 4;
            }
            float h = y2 - y1;
            if (h < 4)
            {
                h = 4;
            }

            return new RectangleF(x1, y1, w, h);
        }


        /// <summary>
        /// 绘制画线专用函数
        /// </summary>
        /// <param name="g"></param>
        public override void DrawPlot(Graphics g, List<PlotMark> pList, System.Drawing.Color curColor)
        {
            if (pList.Count == 0)
                return;

            ChartDiv curChartDiv = Graph.DicChartDiv[OwnedDivID];
            RectangleF bound = GetBound(pList);
            // Shifts from the coordinates GetBound uses to ones measured from the chart's left
            // area edge and from the div's top below its title.
            bound = new RectangleF(bound.X - Graph.ChartLeftAreaWidth, bound.Y - curChartDiv.DisplayRectangle.Y - curChartDiv.TitleHeight, bound.Width, bound.Height);


            Brush brush = new SolidBrush(curColor);
            //得画笔
            Pen p = new Pen(brush);
            p.Width = LineWidth;
            if (LineStyle != null)
                p.DashPattern = LineStyle;

            g.DrawRectangle(p, bound.X, bound.Y, bound.Width, bound.Height);

            //选中时画四角拦点
            if (Selected)
            {
                // Handle squares are 5 * LineWidth wide and centred on each corner, the same area
                // GetClickStatus accepts as a corner hit.
                g.FillRectangle(brush, new RectangleF(bound.X - LineWidth * 2.5f, bound.Y - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5));
                g.FillRectangle(brush, new RectangleF(bound.X + bound.Width - LineWidth * 2.5f, bound.Y - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5));
                g.FillRectangle(brush, new RectangleF(bound.X - LineWidth * 2.5f, bound.Y + bound.Height - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5));
                g.FillRectangle(brush, new RectangleF(bound.X + bound.Width - LineWidth * 2.5f, bound.Y + bound.Height - LineWidth * 2.5f, LineWidth * 5, LineWidth * 5));
            }
            // The brush and pen are created on every draw and released here.
            brush.Dispose();
            p.Dispose();

        }


    }
}
