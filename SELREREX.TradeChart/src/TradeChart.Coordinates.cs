/*
 * Converts between data values and pixel positions for this chart control, and builds plotting,
 * data lookup, resampling and drawing helpers on top of that mapping. GetY and GetPrice choose a
 * linear or a log mapping for each div from AxisType and the div's IsMain flag. Both mappings read
 * the div's min and max for a z-order and its workspace height from GetWorkSpaceY, and GetBaseY
 * supplies the top pixel below the title. Mouse helpers clamp the cursor into the work area and
 * turn it into a record index and a value, which AddPlot uses to place new plots. GetPen and
 * GetBrush hand out one shared pen and one shared brush, so each call recolours the object an
 * earlier caller holds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using SELREREX.TradeChart.Common;
using SELREREX.TradeChart.Enums;
using BriviVik.Entities.Enums;
using CyvaNix.Common;
using System.Linq;
using System.Drawing.Drawing2D;

namespace SELREREX.TradeChart
{
    public partial class TradeChart : Control
    {
        #region Coordinate(坐标处理)

        #region Y轴相关计算
        /// <summary>
        /// Returns 0 for an unknown div id. The log mapping applies only in HalfLog mode and only
        /// on the main div; Linear mode and every sub-div in HalfLog mode use the linear mapping.
        /// The ocInfo override reaches only the linear path.
        /// </summary>
        public int GetY(int divID, double chartValue, int zOrder, OverriedCoordinateInfo ocInfo = null)
        {
            if (!DicChartDiv.ContainsKey(divID))
            {
                return 0;
            }
            bool isMainDiv = DicChartDiv[divID].IsMain;
            if (this.AxisType == EAxisType.Linear)
            {
                return this.GetLinearY(divID, chartValue, zOrder, ocInfo);
            }
            if (this.AxisType == EAxisType.HalfLog && isMainDiv)
            {
                return this.GetLogY(divID, chartValue, zOrder);
            }
            else
            {
                return this.GetLinearY(divID, chartValue, zOrder, ocInfo);
            }
        }
        
        private int GetLinearY(int divID, double chartValue, int zOrder, OverriedCoordinateInfo ocInfo = null)
        {
            // Reads the range for the given zOrder, while CalcOcMinMax reads the div's MainZorder
            // range; the two can differ when zOrder is not the main one.
            ChartDiv div = DicChartDiv[divID];
            double max = div.GetMaxValue(zOrder);
            double min = div.GetMinValue(zOrder);
            // If max equals min, no projection happens, y stays 0 and the method returns 0.
            double y = 0;
            //相同值时就返回max值的y坐标
            if (Math.Abs(max - min) > 0)
            {
                // CalcOcMinMax must run before GetYCoordinate, because it writes ocInfo.Min, which
                // GetBaseY reads for value-type top margins.
                CalcOcMinMax(div, ocInfo);
                y = GetYCoordinate(div, max, min, chartValue, ocInfo);
            }

            // NaN, infinity and anything outside the 16-bit range (-32768..32767) collapse to 0.
            // For example, a computed y of 40000 returns 0. Convert.ToInt32 rounds to the nearest
            // integer and sends a .5 midpoint to the even neighbour.
            if (double.IsNaN(y) || double.IsInfinity(y) || y > short.MaxValue || y < short.MinValue)
            {
                return 0;
            }
            return Convert.ToInt32(y);
        }

        /// <summary>
        /// Works on natural logs, so equal log values for max and min leave y at 0. A max, min or
        /// chartValue at or below zero makes Math.Log return NaN or negative infinity, and the
        /// check below turns that into 0. Example: min 10, max 1000, value 100 gives (ln1000 -
        /// ln100) / (ln1000 - ln10) = 0.5, which places the point halfway down the workspace.
        /// </summary>
        private int GetLogY(int divID, double chartValue, int zOrder, OverriedCoordinateInfo ocInfo = null)
        {
            ChartDiv div = DicChartDiv[divID];
            double max = div.GetMaxValue(zOrder);
            double min = div.GetMinValue(zOrder);
            double detaLog = Math.Log(max) - Math.Log(min);
            double y = 0;
            if (Math.Abs(detaLog) > 0)
            {
                y = GetYCoordinate(div, Math.Log(max), Math.Log(min), Math.Log(chartValue), ocInfo);
            }

            // The accepted range here is wider than in the linear path: up to int.MaxValue and
            // down to half of int.MinValue.
            if (double.IsNaN(y) || double.IsInfinity(y) || y > int.MaxValue || y < int.MinValue / 2)
            {
                return 0;
            }
            return Convert.ToInt32(y);
        }

        /// <summary>
        /// Unflipped: y = (max - value) / (max - min) * workspaceHeight + baseY, so max sits at
        /// baseY and min sits one workspace height lower. Example: max 110, min 100, value 105,
        /// height 200, baseY 20 gives 0.5 * 200 + 20 = 120. A flipped main div mirrors this to
        /// baseY + height - fraction * height, so max lands at 220 and min at 20.
        /// </summary>
        private double GetYCoordinate(ChartDiv chartDiv, double max, double min, double chartValue,OverriedCoordinateInfo ocInfo = null)
        {
            double y = 0;
            if (IsFlipAxis && chartDiv.IsMain)
            {
                // The height term added here uses the workspace without ocInfo, and the subtracted
                // term uses the overridden workspace.
                y = GetBaseY(chartDiv, ocInfo) + this.GetWorkSpaceY(chartDiv.DivID) - (max - chartValue) / (max - min) * this.GetWorkSpaceY(chartDiv.DivID, ocInfo);
            }
            else
            {
                y = (max - chartValue) / (max - min) * this.GetWorkSpaceY(chartDiv.DivID, ocInfo) + GetBaseY(chartDiv, ocInfo);
            }

            return y;
        }

        /// <summary>
        /// Does nothing for a null ocInfo. Otherwise it writes ocInfo.Max as the bottom pixel and
        /// ocInfo.Min as the top pixel of the overridden area. A value-type margin is projected
        /// with the linear formula against the main z-order range and the plain base Y. A percent
        /// bottom margin adds (1 - margin) * workspace, truncated, to the overridden base Y.
        /// Example: base 30, margin 0.2, workspace 100 gives 30 + 80 = 110.
        /// </summary>
        private void CalcOcMinMax(ChartDiv chartDiv, OverriedCoordinateInfo ocInfo)
        {
            if (ocInfo == null)
            {
                return;
            }
            double max = chartDiv.GetMaxValue(chartDiv.MainZorder);
            double min = chartDiv.GetMinValue(chartDiv.MainZorder);
            float workspaceY = this.GetWorkSpaceY(chartDiv.DivID);
            if (ocInfo.BottomOcType == OverriedCoordinateType.Percent)
            {
                float y = this.GetBaseY(chartDiv, ocInfo);
                if (ocInfo.MaringinBottom.HasValue)
                {
                    double val = y + (int)((1 - ocInfo.MaringinBottom.Value) * workspaceY);
                    ocInfo.Max = Convert.ToInt32(val);
                }
            }
            else
            {
                if (ocInfo.MaringinBottom.HasValue)
                {
                    double val = (max - ocInfo.MaringinBottom.Value) / (max - min) * workspaceY + GetBaseY(chartDiv);
                    ocInfo.Max = Convert.ToInt32(val);
                }
            }

            
            // A percent top margin only copies GetBaseY, because that method already adds the
            // percent offset.
            if (ocInfo.TopOcType == OverriedCoordinateType.Percent)
            {
                if (ocInfo.MaringinTop.HasValue)
                {
                    double val = GetBaseY(chartDiv, ocInfo);
                    ocInfo.Min = Convert.ToInt32(val);
                }
            }
            else
            {
                if (ocInfo.MaringinTop.HasValue)
                {
                    double val = (max - ocInfo.MaringinTop.Value) / (max - min) * workspaceY + GetBaseY(chartDiv);
                    ocInfo.Min = Convert.ToInt32(val);
                }
            }
        }

        /// <summary>
        /// The plain top is the div's Y plus its title height plus 1 pixel. With a percent top
        /// margin, it moves down by (maxRatio - margin) / (maxRatio - minRatio) * workspace,
        /// truncated. Example: ratios 1 and 0, margin 0.9, workspace 200 gives an offset of 20.
        /// With a value-type margin, it uses ocInfo.Min as filled by CalcOcMinMax, or keeps the
        /// plain top when Min has no value.
        /// </summary>
        public int GetBaseY(ChartDiv chartDiv, OverriedCoordinateInfo ocInfo = null)
        {
            int y = 0;
            int titleOffset = 1;
            y = chartDiv.DisplayRectangle.Y + chartDiv.TitleHeight + titleOffset;
            if (ocInfo == null)
            {
                return y;
            }
            float workspaceY = this.GetWorkSpaceY(chartDiv.DivID);
            if (ocInfo.MaringinTop.HasValue)
            {
                if (ocInfo.TopOcType == OverriedCoordinateType.Percent)
                {
                    int percentOffset = 0;
                    // MaxRatio counts only when above 1 and MinRatio only when below 0. The
                    // divisor is therefore at least 1 and never zero.
                    float maxRatio = chartDiv.MaxRatio.HasValue && chartDiv.MaxRatio.Value > 1f ? chartDiv.MaxRatio.Value : 1f;
                    float minRatio = chartDiv.MinRatio.HasValue && chartDiv.MinRatio.Value < 0f ? chartDiv.MinRatio.Value : 0f;
                    if (ocInfo.MaringinTop.HasValue)
                    {
                        percentOffset = (int)((maxRatio - ocInfo.MaringinTop.Value) / (maxRatio - minRatio) * workspaceY);
                    }
                    y += percentOffset;
                }
                else
                {
                    if (ocInfo.Min.HasValue)
                    {
                        y = ocInfo.Min.Value;
                    }
                }
            }
            return y;
        }

        /// <summary>
        /// 根据点的y坐标得到图表内部的点坐标
        /// </summary>
        /// <param name="y"></param>
        /// <param name="zOrder"></param>
        /// <returns></returns>
        public double GetPrice(int divID, int y, int zOrder)
        {
            // Inverse of GetY, chosen by the same rules. It takes no override info, and it
            // measures from display Y plus title height without GetBaseY's extra pixel.
            if (!DicChartDiv.ContainsKey(divID))
            {
                return 0d;
            }
            bool isMainDiv = DicChartDiv[divID].IsMain;
            if (this.AxisType == EAxisType.Linear)
            {
                return this.GetLinearPrice(divID, y, zOrder);
            }
            if (this.AxisType == EAxisType.HalfLog && isMainDiv)
            {
                return this.GetLogPrice(divID, y, zOrder);
            }
            else
            {
                return this.GetLinearPrice(divID, y, zOrder);
            }
        }

        private double GetLinearPrice(int divID, int y, int zOrder)
        {
            ChartDiv div = DicChartDiv[divID];
            double max = div.GetMaxValue(zOrder);
            double min = div.GetMinValue(zOrder);
            double delta = max - min;
            float workspaceY = this.GetWorkSpaceY(divID);
            // With no vertical room (unknown div or a collapsed area), it returns 0 instead of
            // dividing by zero.
            if (workspaceY <= 0)
            {
                return 0;
            }
            // unitCP is the value change per pixel. Example: max 110, min 100, workspace 200 gives
            // 0.05, so a point 20 pixels below the title maps to 110 - 20 * 0.05 = 109.
            double unitCP = delta / workspaceY;
            return max - (y - div.TitleHeight - div.DisplayRectangle.Y) * unitCP;
        }

        private double GetLogPrice(int divID, int y, int zOrder)
        {
            ChartDiv div = DicChartDiv[divID];
            double max = div.GetMaxValue(zOrder);
            double min = div.GetMinValue(zOrder);
            double logDelta = Math.Log(max) - Math.Log(min);
            float workspaceY = this.GetWorkSpaceY(divID);
            if (workspaceY <= 0)
            {
                return 0;
            }
            // Here unitCP is pixels per log unit, so the pixel offset divided by it gives log
            // units below ln(max), and Exp turns that back into a value. Example: min 10, max
            // 1000, workspace 200 gives 200 / ln100, and an offset of 100 gives exp(ln1000 - ln10)
            // = 100.
            double unitCP = workspaceY / logDelta;
            return Math.Exp(Math.Log(max) - (y - div.TitleHeight - div.DisplayRectangle.Y) / unitCP);

        }

        /// <summary>
        /// Writes the range for the shape's z-order, or z-order 0 when bs is null. For an unknown
        /// div, max and min keep whatever the caller passed in.
        /// </summary>
        public void GetDivMaxMin(int divID, ref double max, ref double min, BaseShape bs)
        {
            if (DicChartDiv.ContainsKey(divID))
            {
                int btm = 0;
                if (bs != null)
                {
                    btm = bs.ZOrder;
                }
                ChartDiv div = DicChartDiv[divID];
                max = div.GetMaxValue(btm);
                min = div.GetMinValue(btm);
            }
        }
        
        #endregion

        /// <summary>
        /// Gets the div clip rect.
        /// </summary>
        /// <param name="div">The div.</param>
        /// <returns></returns>
        public Rectangle GetDivClipRect(ChartDiv div)
        {
            // The rectangle starts after the left area at the plain GetBaseY top, spans the
            // workspace width, and is one pixel taller than the workspace height.
            int left = div.DisplayRectangle.X + ChartLeftAreaWidth;
            return new Rectangle(left, this.GetBaseY(div), (int)this.GetWorkSpaceX(), (int)this.GetWorkSpaceY(div.DivID) + 1);
        }

        ///<summary>
        ///获取最大可显示的记录数
        ///@return 得到最大可显示的记录数
        ///</summary>
        public int GetMaxVisibleRecord()
        {
            // A zero pixel scale would divide by zero, so it counts one record per pixel instead.
            if (this.xScalePixel == 0f)
            {
                return (int)this.GetWorkSpaceX();
            }
            return (int)(this.GetWorkSpaceX() / this.XScalePixel);
        }

        /// <summary>
        /// 得到去掉末尾空白区域的数据点数
        /// </summary>
        /// <returns></returns>
        public int GetMaxVisibleRecordExceptSpace()
        {
            // The trailing blank space is clamped to 0..200 pixels and converted to whole records.
            // Example: SpacePixel 50 and XScalePixel 5 remove 10 records from the visible count.
            float pixels = SpacePixel;
            if (pixels < 0)
            {
                pixels = 0;
            }
            if (CommonUtils.Greater(pixels, 200))
            {
                pixels = 200;
            }            
            int spacePoints = (int)(pixels / this.XScalePixel);
            return this.GetMaxVisibleRecord() - spacePoints;
        }

        /// <summary>
        /// Gets the mouse over point.
        /// 获取光标的点坐标
        /// </summary>
        /// <returns></returns>
        public Point GetMouseOverPoint()
        {
            return this.PointToClient(System.Windows.Forms.Control.MousePosition);
        }

        /// <summary>
        /// 获取交叉线的坐标
        /// </summary>
        /// <returns></returns>
        public Point GetCrossHairPoint()
        {
            // y is clamped only inside the first div whose vertical span contains it. There, y is
            // held at or above the control height minus that div's x-scale height, and x is held
            // between the left area and the width minus the right area. When no div contains y,
            // the raw client point is returned.
            int x = this.PointToClient(System.Windows.Forms.Control.MousePosition).X;
            int y = this.PointToClient(System.Windows.Forms.Control.MousePosition).Y;
            foreach (ChartDiv div in DicChartDiv.Values)
            {
                if (y >= div.DisplayRectangle.Y
                    && y <= div.DisplayRectangle.Y + div.DisplayRectangle.Height)
                {                    
                    if (y > Height - div.XScale.Height)
                    {
                        y = Height - div.XScale.Height;
                    }                    

                    if (x < ChartLeftAreaWidth)
                    {
                        x = ChartLeftAreaWidth;
                    }
                    if (x > Width - ChartRightAreaWidth)
                    {
                        x = Width - ChartRightAreaWidth;
                    }
                    
                    break;
                }
            }
            return new Point(x, y);
        }

        /// <summary>
        /// Gets the mouse over index.
        /// 获取光标下的序列
        /// </summary>
        /// <returns></returns>
        public int GetMouseOverIndex()
        {
            Point mp = this.GetCrossHairPoint();
            return this.GetIndexByPoint(mp);
        }

        public int GetIndexByPoint(Point mp)
        {
            // Truncates (x - left area) / XScalePixel toward zero and adds FirstVisibleRecord - 1,
            // giving a zero-based row index as used by the loops that read rows from
            // FirstVisibleRecord - 1. Example: left 60, scale 8, x 100, FirstVisibleRecord 11
            // gives 5 + 10 = 15.
            return (int)((mp.X - this.ChartLeftAreaWidth) / this.XScalePixel + this.FirstVisibleRecord - 1);
        }

        /// <summary>
        /// 设置交叉线的截止索引
        /// </summary>
        public void SetCrossStopIndex()
        {
            // Caps the cursor index at both the last visible row and GetLastIndexNollData,
            // whichever is lower. Example: LastVisibleRecord 100 and last data row 80 give 80 for
            // a cursor index of 120, and 50 for a cursor index of 50.
            var newIndex = this.GetMouseOverIndex();
            int lastIndexNollData = DataSource.Default.GetLastIndexNollData();
            if (newIndex > LastVisibleRecord - 1)
            {
                CrossStopIndex = lastIndexNollData < LastVisibleRecord - 1 ? lastIndexNollData : (LastVisibleRecord - 1);
            }
            else
            {
                CrossStopIndex = newIndex > lastIndexNollData ? lastIndexNollData : newIndex;
            }
        }

        /// <summary>
        /// 获取光标下的数据值
        /// </summary>
        /// <returns></returns>
        public double GetMouseOverValue()
        {
            Point mp = this.GetCrossHairPoint();
            return this.GetValueByPoint(mp);
        }

        /// <summary>
        /// 获得当前点所在的位置对应的数值
        /// </summary>
        /// <param name="mp"></param>
        /// <returns></returns>
        public double GetValueByPoint(Point mp)
        {
            // Uses the first div whose vertical span holds the point and whose workspace is
            // positive, and always converts with z-order 0. It returns 0 when no div matches.
            foreach (ChartDiv div in DicChartDiv.Values)
            {
                if (mp.Y >= div.DisplayRectangle.Y
                    && mp.Y <= div.DisplayRectangle.Y + div.DisplayRectangle.Height
                    && this.GetWorkSpaceY(div.DivID) > 0)
                {
                    return this.GetPrice(div.DivID, mp.Y, 0);
                }
            }
            return 0d;
        }

        /// <summary>
        /// 得到去掉左右附加表格后的图表X区域
        /// </summary>
        /// <returns></returns>
        public float GetWorkSpaceX()
        {
            // Can be zero or negative when the control is narrower than its two side areas.
            return (float)(this.Width - this.ChartLeftAreaWidth - this.ChartRightAreaWidth);
        }

        /// <summary>
        /// 获取去掉上下标题及横轴后的图表Y轴区域
        /// </summary>
        /// <returns></returns>
        public float GetWorkSpaceY(int divID, OverriedCoordinateInfo ocInfo = null)
        {
            // Returns 0 for an unknown div, which the price methods treat as having no area.
            if (DicChartDiv.ContainsKey(divID))
            {
                ChartDiv chartDiv = DicChartDiv[divID];
                return CommonUtils.GetWorkSpaceY(chartDiv, ocInfo);
            }
            return 0f;
        }
        /// <summary>
        /// 鼠标坐标是否在图表区域内
        /// </summary>
        /// <returns></returns>
        public bool InWorkSpaceX(Point pt)
        {
            // Both edges count as inside.
            return pt.X >= ChartLeftAreaWidth && pt.X <= Width - ChartRightAreaWidth;
        }

        public bool InWorkSpaceY(Point pt, ChartDiv div)
        {
            // Inside means between the bottom of the title and the top of the x scale, with both
            // edges included.
            return pt.Y >= div.DisplayRectangle.Y + div.TitleHeight && pt.Y <= div.DisplayRectangle.Bottom - div.XScale.Height;
        }

        public bool TestInYScaleSpace(Point pt, int offset = 0)
        {
            // The vertical span comes from the div under the mouse, not from pt. Both side strips
            // shrink by offset on every edge, so an offset of 2 makes each strip 4 pixels narrower
            // and shorter. Returns false when the mouse is over no div.
            ChartDiv div = GetMouseOverChartDiv();
            if (div == null)
            {
                return false;
            }
            Rectangle rt = new Rectangle(Width - ChartRightAreaWidth + offset, div.DisplayRectangle.Y + offset, ChartRightAreaWidth - 2 * offset, div.DisplayRectangle.Height - 2 * offset);
            Rectangle rtLeft = new Rectangle(offset, div.DisplayRectangle.Y + offset, ChartLeftAreaWidth - 2 * offset, div.DisplayRectangle.Height - 2 * offset);
            return rtLeft.Contains(pt) || rt.Contains(pt);
        }
        #endregion

        #region Plot(画图线)

        /// <summary>
        /// Adds the plot.
        /// 添加画图
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="mp">The mp.</param>
        /// <param name="lineWidth">Width of the line.</param>
        /// <param name="dashPattern">The dash pattern.</param>
        /// <param name="divID">The div ID.</param>
        /// <returns></returns>
        public PlotBase AddPlot(EPlotType type, Point mp, int lineWidth, float[] dashPattern, int divID, bool isMoveDraw = false)
        {
            // Needs at least two data rows, a known div and an index from mp between 0 and
            // LastVisibleRecord - 1. The value comes from the div under mp, which GetValueByPoint
            // picks independently of divID. The plot is returned whether or not InitPlot accepts
            // it; only an accepted plot joins the div's PlotList and becomes SelectedPlot.
            if (DataSource.Default.RowCount < 2)
            {
                return null;                
            }
            if (DicChartDiv.ContainsKey(divID))
            {                
                ChartDiv div = DicChartDiv[divID];
                int index = GetIndexByPoint(mp);
                if (index < 0 || index > LastVisibleRecord - 1)
                {
                    return null;
                }
                double value = GetValueByPoint(mp);
                PlotBase pb = PlotFactory.CreatePlot(type);
                if (pb != null)
                {
                    pb.Graph = this;
                    pb.OwnedDivID = divID;
                    pb.LineType = type;
                    pb.Selected = true;
                    pb.LineWidth = lineWidth;
                    pb.LineStyle = dashPattern;
                    pb.ZOrder = CommonUtils.SerialNumber;
                    if (isMoveDraw)
                    {
                        // BeginStorePoint is set before InitPlot, so InitPlot can read it in
                        // move-draw mode.
                        pb.BeginStorePoint = mp;
                    }
                    if (pb.InitPlot(mp))
                    {
                        div.PlotList.Add(pb);
                        SelectedPlot = pb;
                        // Adding a plot also resets selectState to 0 alongside the new selection.
                        selectState = 0;
                    }
                }
                return pb;
            }
            return null;
        }

        /// <summary>
        /// Deletes the plot.
        /// 删除选中的画图
        /// </summary>
        /// <returns></returns>
        public bool DelPlot()
        {
            // Removes each selected plot from its owning div and calls OnDeleted on it; a plot
            // whose div no longer exists is skipped without OnDeleted. Returns false only when
            // nothing is selected. Otherwise it clears SelectedPlot, repaints and returns true.
            bool deleted = false;
            var selectedList = this.GetAllSelectedPlots();
            if (selectedList == null || selectedList.Count <= 0)
            {
                return deleted;
            }
            for (int i = 0; i < selectedList.Count; i++)
            {
                PlotBase e = selectedList[i];
                if (this.DicChartDiv.ContainsKey(e.OwnedDivID))
                {
                    this.DicChartDiv[e.OwnedDivID].PlotList.Remove(e);
                    e.OnDeleted();
                }
            }
            this.SelectedPlot = null;
            deleted = true;
            Invalidate();
            return deleted;
        }

        /// <summary>
        /// 根据图形类型删除图形
        /// </summary>
        /// <param name="plotTypeList"></param>
        /// <param name="divID"></param>
        public void DelPlotByPlotTypes(List<EPlotType> plotTypeList = null, int? divID = null)
        {
            // A divID of -1 does nothing. A null type list empties whole plot lists, for one div
            // or for all, without calling OnDeleted. A type list removes matching plots only. In
            // both cases the control repaints.
            if (divID == -1 || DicChartDiv == null)
            {
                return;
            }
            if (plotTypeList == null)
            {
                if (divID != null)
                {
                    if (DicChartDiv.ContainsKey(divID.Value))
                    {
                        DicChartDiv[divID.Value].PlotList.Clear();
                    }
                }
                else
                {
                    foreach (var div in DicChartDiv.Values)
                    {
                        div.PlotList.Clear();
                    }
                }
            }
            else
            {
                if (divID != null)
                {
                    if (DicChartDiv.ContainsKey(divID.Value))
                    {
                        var div = DicChartDiv[divID.Value];
                        // Walks backward so that removing an item does not shift entries the loop
                        // has yet to visit.
                        for (var i = div.PlotList.Count - 1; i >= 0; i--)
                        {
                            var plot = div.PlotList[i];
                            foreach (var plotType in plotTypeList)
                            {
                                if (plot.LineType == plotType)
                                {
                                    div.PlotList.Remove(plot);
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach (var div in DicChartDiv.Values)
                    {
                        for (var i = div.PlotList.Count - 1; i >= 0; i--)
                        {
                            var plot = div.PlotList[i];
                            foreach (var plotType in plotTypeList)
                            {
                                if (plot.LineType == plotType)
                                {
                                    div.PlotList.Remove(plot);
                                }
                            }
                        }
                    }

                }
            }

            // SelectedPlot is cleared only when deleting by type and only when its type is in the
            // list; clearing whole lists leaves it as it was.
            if (plotTypeList != null)
            {
                if (SelectedPlot != null)
                {
                    if (plotTypeList.IndexOf(SelectedPlot.LineType) >= 0)
                    {
                        SelectedPlot = null;
                    }
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Removes pb from every div that holds it and clears the selection if pb was selected. It
        /// neither calls OnDeleted nor repaints.
        /// </summary>
        public void DelPlot(PlotBase pb)
        {
            foreach (ChartDiv div in this.DicChartDiv.Values)
            {
                if (div.PlotList.Contains(pb))
                {
                    div.PlotList.Remove(pb);
                }
            }
            if (object.Equals(this.SelectedPlot, pb))
            {
                this.SelectedPlot = null;
            }
        }

        #endregion

        #region Data Helper(数据提取相关)


        /// <summary>
        /// Returns -1 for an empty data source; otherwise the row lookup, including the findGreater
        /// choice, is left to LocateRowIndex.
        /// </summary>
        public int GetXIndex(double xValue, bool findGreater = false)
        {
            var dt = DataSource.Default;
            if (dt.RowCount > 0)
            {
                return dt.LocateRowIndex(xValue, findGreater);
            }
            return -1;
        }

        /// <summary>
        /// 获取x轴的值
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public double GetXValue(int index)
        {
            // A negative index, or an empty XScaleField, yields ClientUtils.GetMinDateTime().
            // GetPrevPrice treats that value as meaning "no row".
            var xValue = ClientUtils.GetMinDateTime();
            if (index < 0)
            {
                return xValue;
            }       
            if (!String.IsNullOrEmpty(XScaleField))
            {
                xValue = Convert.ToDouble(DataSource.Default.GetRow(index)[XScaleField]);
            }
            return xValue;
        }

        public string GetXLableValue(int index)
        {
            // Returns "" for a negative index or an unset label field; string.Format turns a null
            // cell into "".
            var xValue = "";
            if (index < 0)
            {
                return xValue;
            }
            if (!String.IsNullOrEmpty(XScaleLableField))
            {
                var row = DataSource.Default.GetRow(index);
                xValue = string.Format("{0}", row[XScaleLableField]);
            }
            return xValue;
        }

        public double GetPrevXValue(double currXValue)
        {
            // Finds the row holding currXValue and returns the key of the row before it. What
            // comes back for the first row depends on GetPrimaryKeyValue; GetPrevPrice checks it
            // against the minimum-date value.
            var index = DataSource.Default.FindRowIndex(currXValue);
            return DataSource.Default.GetPrimaryKeyValue(index - 1);
        }

        /// <summary>
        /// 获取当前picturebox区域的第一个点的时间
        /// </summary>
        /// <returns></returns>
        public double GetFirstXValue()
        {
            // Reads row 0 of the whole data source, independent of FirstVisibleRecord.
            return GetXValue(0);
        }

        public double GetLastXValue()
        {
            // For an empty source the index is -1, so the minimum-date value is returned.
            return GetXValue(DataSource.Default.RowCount - 1);
        }

        /// <summary>
        /// Uses the previous row's close field. When there is no previous row, it uses the current
        /// row's open field instead. Example: for the very first bar, its own open is the reference
        /// price.
        /// </summary>
        public double GetPrevPrice(double currentDt,CandleShape cs)
        {
            double price = 0;
            double preDt = GetPrevXValue(currentDt);
            if (ClientUtils.DoubleEquals(preDt, ClientUtils.GetMinDateTime()))
            {
                price = CommonUtils.ConvertToDouble(DataSource.Default.GetRowValue(cs.OpenField, currentDt));
            }
            else
            {
                price = CommonUtils.ConvertToDouble(DataSource.Default.GetRowValue(cs.CloseField, preDt));
            }
            return price;
        }
        #endregion

        #region Resample
        /// <summary>
        /// X轴缩放比
        /// </summary>
        public List<int> ResampleXList
        {
            // Holds the original row indices of the resampled points, in output order;
            // ResampleData fills it.
            get
            {
                return resampleXList;
            }
            set
            {
                resampleXList = value;
            }
        }

        /// <summary>
        /// True only when a record takes less than one pixel, more than twice as many records as
        /// the control is wide are visible, and AllowResample is set. Example: width 500 with 1200
        /// visible records gives 2.4, which is above 2.
        /// </summary>
        internal bool IsReSampleData()
        {
            bool result = false;
            int count = (LastVisibleRecord - FirstVisibleRecord + 1);
            if (CommonUtils.Less(XScalePixel, 1.0d) && (count / (Width*1.0f)) > 2)
            {
                result = true;
            }
            return result && AllowResample;
        }
        
        /// <summary>
        /// Rebuilds ResampleDataSource from scratch. It walks every div's shapes in descending
        /// sorted order and reduces each candle, line or bar series over the visible rows with
        /// ResampleHelper, sized to the control width. It then appends rows keyed by the original x
        /// value of each reduced point. Marks and BsOc shapes are left out. IsReSampleFlag is
        /// cleared at the end.
        /// </summary>
        private void ResampleData()
        {
            this.ResampleDataSource.Clear();
            ResampleXList.Clear();
            // bb becomes true after the first shape that yields points, so only that shape's
            // indices are written to ResampleXList.
            var bb = false;
            double v = 0;
            foreach (var div in DicChartDiv.Values)
            {
                foreach (var item in GetSortedShape(div.DivID, SortOrder.Descending))
                {
                    switch (item.ShapeType)
                    {
                        case ShapeType.Candle:
                            var candle = item as CandleShape;
                            #region lists init
                            var hightData = new List<double?>();
                            var closeData = new List<double?>();
                            var openData = new List<double?>();
                            var lowerData = new List<double?>();
                            #endregion
                            #region lists add

                            for (var i = FirstVisibleRecord - 1; i < LastVisibleRecord; i++)
                            {
                                var row = this.DataSource.Default.GetRow(i);
                                // Rows without the shape's ID key are skipped, so the lists can be
                                // shorter than the visible range.
                                if (row != null && row.ContainsKey(candle.ShapeID))
                                {
                                    if (row[candle.HighField] == null)
                                    {
                                        hightData.Add(null);
                                    }
                                    else
                                    {
                                        v = CommonUtils.ConvertToDouble(row[candle.HighField]);
                                        hightData.Add(v);
                                    }
                                    if (row[candle.CloseField] == null)
                                    {
                                        closeData.Add(null);
                                    }
                                    else
                                    {
                                        v = CommonUtils.ConvertToDouble(row[candle.CloseField]);
                                        closeData.Add(v);
                                    }
                                    if (row[candle.OpenField] == null)
                                    {
                                        openData.Add(null);
                                    }
                                    else
                                    {
                                        v = CommonUtils.ConvertToDouble(row[candle.OpenField]);
                                        openData.Add(v);
                                    }
                                    if (row[candle.LowField] == null)
                                    {
                                        lowerData.Add(null);
                                    }
                                    else
                                    {
                                        v = CommonUtils.ConvertToDouble(row[candle.LowField]);
                                        lowerData.Add(v);
                                    }
                                }
                            }

                            #endregion
                            // Highs reduce by max, lows by min, and open and close by mid. The
                            // loop below indexes all four results by the same i, bounded by the
                            // high count, and reads each output value from MinValue.
                            var hdVals = SELREREX.TradeChart.Common.ResampleHelper.ReducePointsMax(FirstVisibleRecord, LastVisibleRecord, hightData, Width);
                            var cVals = SELREREX.TradeChart.Common.ResampleHelper.ReducePointsMid(FirstVisibleRecord, LastVisibleRecord, closeData, Width);
                            var oVals = SELREREX.TradeChart.Common.ResampleHelper.ReducePointsMid(FirstVisibleRecord, LastVisibleRecord, openData, Width);
                            var ldVals = SELREREX.TradeChart.Common.ResampleHelper.ReducePointsMin(FirstVisibleRecord, LastVisibleRecord, lowerData, Width);
                            // Copies the source columns before any row is added, so the resampled
                            // rows carry the same fields.
                            this.ResampleDataSource.CopyColumns(DataSource.Default);
                            for (int i = 0; i < hdVals.ExtraInfoList.Count; i++)
                            {
                                if (!bb)
                                {
                                    ResampleXList.Add(hdVals.ExtraInfoList[i].Index);
                                }
                                // Each output row takes the x value of the source row at the
                                // reduced point's Index, so the x axis keeps original keys.
                                var x = Convert.ToDouble(DataSource.Default.GetRow(hdVals.ExtraInfoList[i].Index)[XScaleField]);
                                // AddRow creates the row holding the high; close, open and low are
                                // then set on the returned row's Value.
                                var row = this.ResampleDataSource.AddRow(x, candle.HighField, hdVals.ExtraInfoList[i].MinValue);
                                row.Value[candle.CloseField] = cVals.ExtraInfoList[i].MinValue;
                                row.Value[candle.OpenField] = oVals.ExtraInfoList[i].MinValue;
                                row.Value[candle.LowField] = ldVals.ExtraInfoList[i].MinValue;
                            }
                            if (ResampleXList.Count > 0)
                            {
                                bb = true;
                            }
                            break;
                        case ShapeType.Line:
                            var line = item as LineShape;
                            var lineData = new List<double?>();
                            for (var i = FirstVisibleRecord - 1; i < LastVisibleRecord; i++)
                            {
                                var row = this.DataSource.Default.GetRow(i);
                                if (row != null && row.ContainsKey(line.ShapeID))
                                {
                                    if (row[line.ShapeID] == null)
                                    {
                                        lineData.Add(null);
                                    }
                                    else
                                    {
                                        v = CommonUtils.ConvertToDouble(row[line.ShapeID]);
                                        lineData.Add(v);
                                    }
                                }
                            }
                            var lineVals = SELREREX.TradeChart.Common.ResampleHelper.ReducePointsMid(FirstVisibleRecord, LastVisibleRecord, lineData, Width);
                            this.ResampleDataSource.CopyColumns(DataSource.Default);
                            for (int i = 0; i < lineVals.ExtraInfoList.Count; i++)
                            {
                                
                                int index = lineVals.ExtraInfoList[i].Index;
                                if (!bb)
                                {
                                    ResampleXList.Add(index);
                                }
                                var row = this.DataSource.Default.GetRow(index);
                                var x = Convert.ToDouble(row[XScaleField]);
                                this.ResampleDataSource.AddRow(x, line.ShapeID, lineVals.ExtraInfoList[i].MinValue);

                                // The colour, locator and style columns are ensured on each pass
                                // and filled at output position i from the source row's fields.
                                var colorCol = this.ResampleDataSource.EnsureCloumns(line.ColorFlag, EColumnDataType.Int32);
                                var locatorCol =
                                    this.ResampleDataSource.EnsureCloumns(line.LocatorField, EColumnDataType.Numberic);
                                var styleCol =
                                    this.ResampleDataSource.EnsureCloumns(line.LineStyleField, EColumnDataType.Int32);
                                colorCol.SetObject(i, row[line.ColorFlag]);
                                locatorCol.SetObject(i, row[line.LocatorField]);
                                styleCol.SetObject(i, row[line.LineStyleField]);
                            }
                            if (ResampleXList.Count > 0)
                            {
                                bb = true;
                            }
                            break;
                        case ShapeType.Bar:
                            var bar = item as BarShape;
                            var barData = new List<double?>();
                            for (var i = FirstVisibleRecord - 1; i < LastVisibleRecord; i++)
                            {
                                var row = this.DataSource.Default.GetRow(i);
                                if (row != null && row.ContainsKey(bar.ShapeID))
                                {
                                    if (row[bar.ShapeID] == null)
                                    {
                                        barData.Add(null);
                                    }
                                    else
                                    {
                                        v = CommonUtils.ConvertToDouble(row[bar.ShapeID]);
                                        barData.Add(v);
                                    }
                                }
                            }
                            // Bars use the max-min reduction with a true flag. The reduced value
                            // goes into the bar's own column through AddRow. Each point's max
                            // value and its min and max source indices go into columns named after
                            // the shape ID with the suffixes Max, MinIndex and MaxIndex.
                            var barVals = SELREREX.TradeChart.Common.ResampleHelper.ReducePointsMaxMin(FirstVisibleRecord, LastVisibleRecord, barData, Width, true);
                            this.ResampleDataSource.CopyColumns(DataSource.Default);
                            var delCol = this.ResampleDataSource.EnsureCloumns(bar.ShapeID,EColumnDataType.Object);
                            var maxValueCol = this.ResampleDataSource.EnsureCloumns(bar.ShapeID + "Max", EColumnDataType.Object);
                            var minIndexCol = this.ResampleDataSource.EnsureCloumns(bar.ShapeID + "MinIndex", EColumnDataType.Object);
                            var maxIndexCol = this.ResampleDataSource.EnsureCloumns(bar.ShapeID + "MaxIndex", EColumnDataType.Object);
                            for (int i = 0; i < barVals.ExtraInfoList.Count; i++)
                            {
                                if (!bb)
                                {
                                    ResampleXList.Add(barVals.ExtraInfoList[i].Index);
                                }
                                var row = this.DataSource.Default.GetRow(barVals.ExtraInfoList[i].Index);
                                var x = Convert.ToDouble(row[XScaleField]);
                                this.ResampleDataSource.AddRow(x, bar.ShapeID, barVals.ExtraInfoList[i].MinValue);
                                // These columns are indexed by output position i, like the line
                                // columns above.
                                maxValueCol.SetObject(i, barVals.ExtraInfoList[i].MaxValue);
                                minIndexCol.SetObject(i, barVals.ExtraInfoList[i].MinIndex);
                                maxIndexCol.SetObject(i, barVals.ExtraInfoList[i].MaxIndex);
                            }
                            if (ResampleXList.Count > 0)
                            {
                                bb = true;
                            }
                            break;
                        case ShapeType.Mark:
                            break;
                        case ShapeType.BsOc:
                            break;
                    }
                }
            }
            IsReSampleFlag = false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Components and the base control are disposed only when disposing is true, but
        /// ShapeManager is disposed and layers are cleared on every call. The data block runs only
        /// while dataSource is set; because it then sets dataSource to null, a second call skips
        /// that block.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            this.ShapeManager.Dispose();
            layersDic.Clear();
            if(dataSource != null)
            {
                // ClearGraph runs before DataSource.Dispose, while the data source is still in
                // place.
                this.ClearGraph(true);
                this.DataSource.Dispose();
                this.dataSource = null;

                this.resampleDataSource = null;
                this.DicChartDiv.Clear();
                this.DicChartDiv = null;
                this.Indicators.Clear();
                this.Indicators = null;
                this.HoverDiv = null;
                if (toolTip != null)
                {
                    toolTip.Dispose();
                }
                toolTip = null;
                if(hScrollBar!=null)
                {
                    this.hScrollBar.Dispose();
                }
            }
        }

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        #region Paint & Draw(画图)

        #region 创建笔和刷子对象

        /// <summary>
        /// 得到刷子
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public SolidBrush GetBrush(Color color)
        {
            // One shared brush is created once and recoloured on each call. A caller must finish
            // using it before the next GetBrush call changes its colour.
            if (m_brush == null)
            {
                m_brush = new SolidBrush(color);
            }
            else
            {
                if (m_brush.Color != color)
                {
                    m_brush.Color = color;
                }
            }
            return m_brush;
        }

        /// <summary>
        /// 得到笔
        /// </summary>
        /// <param name="color"></param>
        /// <param name="width"></param>
        /// <param name="style"></param>
        /// <param name="lineStyle"></param>
        /// <returns></returns>
        public Pen GetPen(Color color, int width, DashStyle style, ELineStyle lineStyle)
        {
            // Turns the line style enum into a dash pattern with LineStyleHelper, then delegates
            // to the pattern overload.
            var dashPattern = LineStyleHelper.CtLineStyleToValue(lineStyle);
            return GetPen(color, width, style, dashPattern);
        }

        /// <summary>
        /// 得到笔
        /// </summary>
        /// <param name="color"></param>
        /// <param name="width"></param>
        /// <param name="style"></param>
        /// <param name="dashPattern"></param>
        /// <returns></returns>
        public Pen GetPen(Color color, int width, DashStyle style, float[] dashPattern = null)
        {
            // One shared pen is reused across calls. On first creation it gets colour, width and
            // dash style only; a later call updates each of these only when it differs, then
            // applies the dash rule below.
            if (m_pen == null)
            {
                m_pen = new Pen(color, width);
                m_pen.DashStyle = style;
            }
            else
            {
                if (m_pen.Color != color)
                {
                    m_pen.Color = color;
                }
                if (m_pen.Width != width)
                {
                    m_pen.Width = width;
                }


                if (m_pen.DashStyle != style)
                {
                    m_pen.DashStyle = style;
                }
                // A custom dash applies only when a pattern is given; a custom style without one
                // falls back to solid (a null pattern means a solid line), other styles are kept.
                if (m_pen.DashStyle == DashStyle.Custom && dashPattern != null)
                {
                    m_pen.DashPattern = dashPattern;
                }
                else if (m_pen.DashStyle == DashStyle.Custom)
                {
                    m_pen.DashStyle = DashStyle.Solid;
                }
            }

            return m_pen;
        }

        #endregion

        #region pain主函数

        /// <summary>
        /// Paints the background.
        /// 画背景
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="div">The div.</param>
        private void PaintBackGround(Graphics g, ChartDiv div)
        {
            // Fills from x = 0 across the div's full width at the div's top, at least 1 by 1
            // pixel. A fill colour on the Region style replaces the div's back colour. Any
            // exception, such as a missing Region key, is swallowed, so painting goes on.
            float left = 0;
            float top = div.DisplayRectangle.Y;
            float width = div.DisplayRectangle.Width;
            float height = div.DisplayRectangle.Height;
            if (width < 1f) { width = 1f; }
            if (height < 1f) { height = 1f; }
            try
            {
                var rStruct = LineTextStyles[ELineTextField.Region];
                var color = rStruct.FillColor.HasValue ? rStruct.FillColor.Value : div.BackColor;
                g.FillRectangle(GetBrush(color), left, top, width, height);  
            }
            catch
            {
            }
        }

        /// <summary>
        /// 画分割线
        /// </summary>
        /// <param name="g"></param>
        /// <param name="div"></param>
        private void PaintSplitLine(Graphics g, ChartDiv div)
        {
            // Draws the baseline along the div's bottom pixel row only when split lines are on and
            // that div's x scale is hidden.
            if (ShowSplitLine && !div.XScale.Visible)
            {
                var lStruct = LineTextStyles[ELineTextField.BaseLine];
                int y = div.DisplayRectangle.Y + div.DisplayRectangle.Height - 1;
                DrawLine(g, lStruct.LineColor, lStruct.LineWidth, lStruct.LineStyle, 0, y, div.DisplayRectangle.Width, y);
            }            
        }

        #endregion

        #region 垂直水平交叉线相关

        /// <summary>
        /// 垂直水平交叉线图表
        /// </summary>
        /// <param name="g"></param>
        /// <param name="div"></param>
        private void PaintCrossHair(Graphics g, ChartDiv div)
        {
            // In drawing mode the control draws its own cross line; otherwise ScaleProvider paints
            // it.
            if (IsDrawing)
            {
                PaintDrawCrossLine(g, div);
            }
            else
            {
                ScaleProvider.PaintCrossLine(g, div);
            }     
        }

        /// <summary>
        /// 绘制X轴刻度提示
        /// </summary>
        /// <param name="g"></param>
        /// <param name="verticalX"></param>
        /// <param name="div"></param>
        public void PaintXscaleTip(Graphics g, float verticalX, ChartDiv div)
        {
            // Reads the x value of the row at CrossStopIndex, so SetCrossStopIndex must already
            // hold a valid row. Date scales format the value as a long millisecond time, number
            // scales use the format string, and any other type leaves the text empty. The box is
            // centred on verticalX plus the tip offset, starts at the top of the x-scale band, and
            // is 4 pixels wider than the text.
            string data = "";
            double xValue = Convert.ToDouble(DataSource.Default.GetRow(this.CrossStopIndex)[XScaleField]);
            if (XScaleType == XScaleType.Date)
            {
                data = CommonUtils.GetCalenderFormatTimeKey(ClientUtils.LongDateToDateTimeWithMS((long)xValue), div.XScale.Format);
            }
            else if (XScaleType == XScaleType.Number)
            {
                data = xValue.ToString(div.XScale.Format);
            }
           
            SizeF dataSz = g.MeasureString(data, div.XScale.TipFont);
            RectangleF fillRect = new RectangleF(verticalX - dataSz.Width / 2 + div.XScale.TipOffset.X,
                div.DisplayRectangle.Y + div.DisplayRectangle.Height - div.XScale.Height + div.XScale.TipOffset.Y,
                dataSz.Width + 4, dataSz.Height);
            // The background is filled before GetBrush is called again for the text colour,
            // because that call recolours the same brush object.
            SolidBrush backBrush = GetBrush(div.XScale.TipBackColor);
            g.FillRectangle(backBrush, fillRect);
            g.DrawString(data, div.XScale.TipFont,GetBrush(div.XScale.TipForeColor),fillRect);
        }


        #endregion
        #endregion
    }
}
