/*
 * Paints, handles keys for and maintains a trading chart control made of chart divs. OnPaint draws
 * every frame into an off-screen buffer: it first rebuilds or clears resampled data, then paints
 * each visible div in sorted order and finally lays the legend, progress, scroll bar, crosshairs,
 * zoom region, resize frame and selection state over them. OnKeyDown forwards keys to
 * RaiseKeyDown, which maps arrows, Space, Home/End, Ctrl+PageUp/PageDown and Delete to scrolling,
 * zooming, crosshair, paging and delete actions. The remaining helpers work on the shared
 * DicChartDiv, ShapeManager and DataSource.Default: they pick new div IDs, find z-orders, compute
 * extremes for one record and clamp the visible record range.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SELREREX.TradeChart.Common;
using BriviVik.Entities.Enums;
using CyvaNix.Log;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// 行情图形类
    /// </summary>
    public partial class TradeChart : Control
    {
        /// <summary>
        /// 绘制控件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Both are declared outside the try so the finally block can dispose whatever was
            // allocated, whichever step throws.
            BufferedGraphics bufferedGraphics = null;
            Graphics graphics = null;
            try
            {
                base.OnPaint(e);
                // A disabled control returns before the buffer is allocated, so the finally block
                // finds nothing to dispose.
                if (!Enabled)
                {
                    return;
                }
                // Every call below draws into this buffer, sized to DisplayRectangle, and nothing
                // reaches the screen until Render, so a half-drawn frame is never shown.
                bufferedGraphics = BufferedGraphicsManager.Current.Allocate(e.Graphics, DisplayRectangle);
                graphics = bufferedGraphics.Graphics;
                // When resampling applies, data is rebuilt only while IsReSampleFlag is set. When
                // it does not apply, leftover resampled rows and their X list are emptied.
                if (IsReSampleData())
                {
                    if (IsReSampleFlag)
                    {
                        ResampleData();
                    }
                }
                else if (ResampleDataSource.RowCount > 0)
                {
                    ResampleDataSource.Clear();
                    ResampleXList.Clear();
                }
                // The sorted list is fetched once and used by both the div pass and the crosshair
                // pass, so both run in the same order.
                List<ChartDiv> chartDivs = GetSortedChartDivList();
                foreach (ChartDiv div in chartDivs)
                {
                    if (div.IsVisible)
                    {
                        // Each call paints over the ones before it: background, scale, axis
                        // labels, optional title, shapes, plots, and the split line last.
                        PaintBackGround(graphics, div);
                        ScaleProvider?.PaintScale(graphics, div);
                        PaintAxesLabels(graphics, div);
                        if (div.ShowDivTitle)
                        {
                            ScaleProvider?.PaintTitle(graphics, div);
                        }
                        PaintShape(graphics, div);
                        PaintPlot(graphics, div);
                        PaintSplitLine(graphics, div);
                    }
                }
                // The legend, progress and scroll bar are drawn after every div, so they sit above
                // all div content.
                ScaleProvider?.ShowLegendInfo(graphics);
                DrawProgress(graphics);
                if (ShowHScrollBar)
                {
                    this.HScrollBar.Draw(graphics);
                }
                // Crosshairs get their own pass after all divs and the scroll bar, so a later
                // div's background cannot cover an earlier div's crosshair. This loop calls
                // PaintCrossHair for every div, visible or not.
                foreach (ChartDiv div in chartDivs)
                {
                    PaintCrossHair(graphics, div);
                }
                // The selection rectangle is drawn only while a drag-zoom is under way.
                if (chartDragAction == DragAction.DragZoom)
                {
                    PaintSelectRegion(graphics);
                }
                PaintResizeFrame(graphics);
                PaintChartDivSelectedState(graphics);
                // Render copies the finished buffer onto e.Graphics, so it has to come after every
                // drawing call.
                bufferedGraphics.Render();
            }
            catch (Exception ex)
            {
                // Paint errors are logged along with the rectangle and are not rethrown.
                Logger.FatalError(string.Format("TradeChart.{0}, DisplayRectangle:{1}", "OnPaint", DisplayRectangle), ex);
                // Repaints happen again and again, so isSendedException lets the message box
                // appear only once per control instance, however often the error repeats.
                if (!isSendedException)
                {
                    isSendedException = true;
                    MessageBox.Show(ex.ToString(), Process.GetCurrentProcess().ProcessName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            finally
            {
                // This runs on every paint, including the early return for a disabled control,
                // where both references are still null.
                if (bufferedGraphics != null)
                {
                    bufferedGraphics.Dispose();
                }
                if (graphics != null)
                {
                    graphics.Dispose();
                }
            }
        }

        public TradeChart()
        {
            // InitializeComponent runs before Init, so the designer setup exists before styles and
            // providers are created.
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void Init()
        {
            // With UserPaint set the control draws itself, and with ResizeRedraw set a resize
            // triggers a full repaint.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            // InitStyles reads colors through ChartColorProvider, so it runs after the color
            // provider is created on this line.
            chartColorProvider = new ChartColor();
            InitStyles();
            shapeManager = new ShapeManager(this);
            chartColorProvider = new ChartColor();
            ScaleProvider = new ChartDivScaleProvider(this);
            LegendLayout = new LegendInfo();

            // Fills lineTextStyles and displayStyles, keyed by field enum. Every entry that takes
            // a font shares the one 9-point default font.
            void InitStyles()
            {
                var font = CommonUtils.GetDefaultFont(9);
                lineTextStyles[ELineTextField.ltfFill] = new TitleStruct { FillColor = ChartColorProvider.BackColor };
                lineTextStyles[ELineTextField.ltfFont] = new TitleStruct { TitleFont = font, TitleColor = ChartColorProvider.ForeColor };
                lineTextStyles[ELineTextField.ltfFontColor] = new TitleStruct { TitleFont = font, TitleColor = Color.FromArgb(255, 255, 255, 0) };
                lineTextStyles[ELineTextField.ltfLeftScaleFont] = new TitleStruct { TitleFont = font, TitleColor = ChartColorProvider.ForeColor };
                // The dash pattern 3,2,3,2 is in pen-width units, so at LineWidth 1 it gives
                // 3-pixel dashes with 2-pixel gaps. Entries with a null LineStyle get no pattern.
                lineTextStyles[ELineTextField.ltfBorderColor] = new TitleStruct { LineWidth = 1, LineStyle = new[] { 3f, 2f, 3f, 2f }, LineColor = ChartColorProvider.GrayColor10 };
                lineTextStyles[ELineTextField.ltfUpColor] = new TitleStruct { LineWidth = 1, LineStyle = new[] { 3f, 2f, 3f, 2f }, LineColor = ChartColorProvider.GrayColor7 };
                lineTextStyles[ELineTextField.ltfDownColor] = new TitleStruct { LineWidth = 1, LineStyle = new[] { 3f, 2f, 3f, 2f }, LineColor = Color.FromArgb(255, 0, 255, 255) };
                lineTextStyles[ELineTextField.ltfParallelColor] = new TitleStruct { LineWidth = 1, LineStyle = new[] { 3f, 2f, 3f, 2f }, LineColor = Color.FromArgb(255, 255, 0, 0) };
                lineTextStyles[ELineTextField.ltfSpreadRedColor] = new TitleStruct { LineWidth = 1, LineStyle = null, LineColor = Color.FromArgb(255, 255, 0, 0) };
                lineTextStyles[ELineTextField.ltfSpreadGreenColor] = new TitleStruct { LineWidth = 1, LineStyle = null, LineColor = Color.FromArgb(255, 0, 255, 255) };
                lineTextStyles[ELineTextField.ltfRaiseColor] = new TitleStruct { TitleFont = font, LineWidth = 1, LineStyle = null, LineColor = Color.FromArgb(255, 0, 255, 0) };
                lineTextStyles[ELineTextField.ltfDropColor] = new TitleStruct { TitleFont = font, LineWidth = 1, LineStyle = null, LineColor = Color.FromArgb(255, 0, 0, 255) };
                lineTextStyles[ELineTextField.ltfGuideTextColor] = new TitleStruct { LineWidth = 1, LineStyle = null, LineColor = Color.FromArgb(255, 60, 60, 60) };

                // Date is the only display field created with IsChecked false. Close,
                // NetFluctuation and FluctuationSpread are the only ones with UserFluctuationColor
                // true.
                displayStyles[EDisplayField.dfTextTitle] = new TitleStruct { IsChecked = true, DisplayField = EDisplayField.dfTextTitle, TitleColor = ChartColorProvider.ForeColor, UserFluctuationColor = false };
                displayStyles[EDisplayField.Date] = new TitleStruct { IsChecked = false, DisplayField = EDisplayField.Date, TitleColor = ChartColorProvider.ForeColor, UserFluctuationColor = false };
                displayStyles[EDisplayField.dfAmount] = new TitleStruct { IsChecked = true, DisplayField = EDisplayField.dfAmount, TitleColor = Color.FromArgb(255, 255, 255, 0), UserFluctuationColor = false };
                displayStyles[EDisplayField.dfVolume] = new TitleStruct { IsChecked = true, DisplayField = EDisplayField.dfVolume, TitleColor = Color.FromArgb(255, 0, 255, 255), UserFluctuationColor = false };
                displayStyles[EDisplayField.Open] = new TitleStruct { IsChecked = true, DisplayField = EDisplayField.Open, TitleColor = ChartColorProvider.ForeColor, UserFluctuationColor = false };
                displayStyles[EDisplayField.High] = new TitleStruct { IsChecked = true, DisplayField = EDisplayField.High, TitleColor = Color.FromArgb(255, 255, 0, 0), UserFluctuationColor = false };
                displayStyles[EDisplayField.Close] = new TitleStruct { IsChecked = true, DisplayField = EDisplayField.Close, TitleColor = Color.Yellow, UserFluctuationColor = true };
                displayStyles[EDisplayField.dfOpenInterest] = new TitleStruct { IsChecked = true, DisplayField = EDisplayField.dfOpenInterest, TitleColor = Color.Orange, UserFluctuationColor = false };
                displayStyles[EDisplayField.NetFluctuation] = new TitleStruct { IsChecked = true, DisplayField = EDisplayField.NetFluctuation, TitleColor = ChartColorProvider.BackColor, UserFluctuationColor = true };
                displayStyles[EDisplayField.FluctuationSpread] = new TitleStruct { IsChecked = true, DisplayField = EDisplayField.FluctuationSpread, TitleColor = ChartColorProvider.BackColor, UserFluctuationColor = true };
            }
        }

        /// <summary>
        /// 键盘抬起时恢复滚动长度
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            // Releasing any key sets scrollStep back to 1.
            scrollStep = 1;
        }

        /// <summary>
        /// Public entry point for the key mapping, also reached from OnKeyDown. It returns at once
        /// on a control that is disposed or being disposed, and sets e.Handled for every key it
        /// recognises.
        /// </summary>
        public void RaiseKeyDown(KeyEventArgs e)
        {
            if (IsDisposed || Disposing)
            {
                return;
            }
            if (e.KeyCode == Keys.Left)
            {
                // The Ctrl test reads the static Control.ModifierKeys, which is the live keyboard
                // state, while the plain branch checks e.Modifiers. Shift+Left or Alt+Left matches
                // neither branch, yet is still marked handled.
                if ((ModifierKeys & Keys.Control) == Keys.Control)
                {
                    ScrollShape(ScrollType.ScrollLeft, 5, true);
                }
                else if (e.Modifiers == Keys.None)
                {
                    // With no crosshair showing, the first Left shows it at the Last position
                    // instead of scrolling. Once it is visible, each Left scrolls by 1.
                    if (!ShowCrossHair)
                        ToggleCrossHair(Enums.CrossPosition.Last, false);
                    else
                        ScrollShape(ScrollType.ScrollLeft, 1, true);
                }

                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Right)
            {
                if ((ModifierKeys & Keys.Control) == Keys.Control)
                {
                    ScrollShape(ScrollType.ScrollRight, 5, true);
                }
                else if (e.Modifiers == Keys.None)
                {
                    // Mirrors Left: the first Right shows the crosshair at the First position, and
                    // later presses scroll right by 1.
                    if (!ShowCrossHair)
                        ToggleCrossHair(Enums.CrossPosition.First, false);
                    else
                        ScrollShape(ScrollType.ScrollRight, 1, true);
                }
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Up)
            {
                ScrollShape(ScrollType.ZoomIn, 1, true);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Down)
            {
                ScrollShape(ScrollType.ZoomOut, 1, true);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Space)
            {
                // Space toggles the crosshair only when no earlier handler has already marked the
                // event handled.
                if (!e.Handled)
                {
                    ToggleCrossHair(Enums.CrossPosition.Current, false);
                    e.Handled = true;
                }
            }
            else if (e.KeyCode == Keys.Home && (ModifierKeys & Keys.Control) == Keys.Control)
            {
                ToggleCrossHair(Enums.CrossPosition.HomeFirst, true);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.End && (ModifierKeys & Keys.Control) == Keys.Control)
            {
                ToggleCrossHair(Enums.CrossPosition.EndLast, true);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Home)
            {
                ToggleCrossHair(Enums.CrossPosition.HomeFirst, false);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.End)
            {
                ToggleCrossHair(Enums.CrossPosition.EndLast, false);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.PageDown && (ModifierKeys & Keys.Control) == Keys.Control)
            {
                // NextScreen moves one screen forward (1) or back (-1). SetExtremeVisibleValue
                // then recomputes the visible extremes, with the cast choosing its List<ChartDiv>
                // overload, before Invalidate repaints.
                NextScreen(1);
                SetExtremeVisibleValue((List<ChartDiv>)null);
                Invalidate();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.PageUp && (ModifierKeys & Keys.Control) == Keys.Control)
            {
                NextScreen(-1);
                SetExtremeVisibleValue((List<ChartDiv>)null);
                Invalidate();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Delete)
            {
                // Delete calls DelPlot and marks the key handled.
                DelPlot();
                e.Handled = true;
            }
        }
        /// <summary>
        /// 鼠标键盘移动图形快捷键
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // While IsPublicRaiseKeyDown is set, this method does nothing at all: no base handler,
            // no Escape handling and no key mapping.
            if (IsPublicRaiseKeyDown)
            {
                return;
            }
            base.OnKeyDown(e);
            // Escape during drawing ends the drawing state and repaints. The key still goes on to
            // RaiseKeyDown, which has no Escape branch.
            if (IsDrawing)
            {
                if (e.KeyCode == Keys.Escape)
                {
                    SetDrawEndState();
                    Invalidate();
                }
            }

            RaiseKeyDown(e);
        }
        /// <summary>
        /// 方向键作为输入键处理
        /// </summary>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool IsInputKey(Keys keyData)
        {
            // Arrow keys would normally move focus between controls; returning true delivers them
            // to OnKeyDown instead. Only bare arrows match here, since keyData for Ctrl+Left
            // includes the modifier, so that case falls through to the base method.
            switch (keyData)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    return true;
            }

            return base.IsInputKey(keyData);
        }
        /// <summary>
        /// 大小改变
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Div size-change listeners are notified first. The graph is refreshed only when both
            // width and height are non-zero.
            RaiseChartDivSizeChange(e);
            if (Size.Width != 0 && Size.Height != 0)
            {
                RefreshGraph(null, false, false);
            }
        }
        /// <summary>
        /// 创建子图ID
        /// </summary>
        /// <returns>当前需要创建的子图ID</returns>
        private int CreateDivID()
        {
            // Keys are copied as doubles for GetHighValue, and the new ID is the largest existing
            // ID plus one. For example, keys {0, 1, 4} give 5.
            List<double> divIDs = new List<double>();
            foreach (int key in DicChartDiv.Keys)
            {
                divIDs.Add(key);
            }
            return (int)CommonUtils.GetHighValue(divIDs) + 1;
        }
        private List<BaseShape> GetAllSelectedShapes()
        {
            // Only selected shapes are kept, and they are sorted with ShapeOrderCompare before
            // being returned.
            List<BaseShape> list = new List<BaseShape>();
            foreach (BaseShape item in ShapeManager.GetAllShapes())
            {
                if (item.IsSelected)
                {
                    list.Add(item);
                }
            }
            list.Sort(new BaseShape.ShapeOrderCompare());
            return list;
        }
        /// <summary>
        /// 返回该图形显示在视图中的最大zorder,-1代表没有图形在显示,zorder不可能为负
        /// </summary>
        /// <param name="divID"></param>
        /// <returns></returns>
        private int GetMaximalZOrder(int divID)
        {
            // The highest ZOrder among the div's shapes is cast to int. A div with no shapes
            // returns -1.
            List<double> zorders = new List<double>();
            foreach (BaseShape item in ShapeManager.GetShapes(divID))
            {
                zorders.Add(item.ZOrder);
            }
            if (zorders.Count > 0)
            {
                return (int)CommonUtils.GetHighValue(zorders);
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// 获取某层某一索引对应的最大值或最小值
        /// </summary>
        /// <param name="record">指定索引</param>
        /// <param name="divID">层id</param>
        /// <param name="flag">0:求最大值 1求最小值</param>
        /// <returns></returns>
        public double GetExtremValueByRecord(int record, int divID, int flag)
        {
            // record is 1-based and row record-1 is read. A record below 1, or an unknown div,
            // returns 0.
            if (record < 1)
            {
                return 0;
            }
            if (DicChartDiv.ContainsKey(divID))
            {

                List<double> zValues = new List<double>();
                foreach (BaseShape shape in ShapeManager.GetShapes(divID))
                {
                    //过滤掉非主图指标
                    if (shape.ZOrder == 0)
                    {
                        if (shape.ShapeType == ShapeType.Candle)
                        {
                            CandleShape candleShape = shape as CandleShape;
                            if (DataSource.Default.GetRow(record - 1)[candleShape.OpenField] != null)
                            {
                                var open = CommonUtils.ConvertToDouble(DataSource.Default.GetRow(record - 1)[candleShape.OpenField]);
                                zValues.Add(open);
                            }
                            if (DataSource.Default.GetRow(record - 1)[candleShape.HighField] != null)
                            {
                                var high = CommonUtils.ConvertToDouble(DataSource.Default.GetRow(record - 1)[candleShape.HighField]);
                                zValues.Add(high);
                            }
                            if (DataSource.Default.GetRow(record - 1)[candleShape.LowField] != null)
                            {
                                var low = CommonUtils.ConvertToDouble(DataSource.Default.GetRow(record - 1)[candleShape.LowField]);
                                zValues.Add(low);
                            }
                            if (DataSource.Default.GetRow(record - 1)[candleShape.CloseField] != null)
                            {
                                var close = CommonUtils.ConvertToDouble(DataSource.Default.GetRow(record - 1)[candleShape.CloseField]);
                                zValues.Add(close);
                            }
                        }
                        else
                        {
                            double value = 0;
                            if (DataSource.Default.GetRow(record - 1)[shape.ShapeID] != null)
                            {
                                value = CommonUtils.ConvertToDouble(DataSource.Default.GetRow(record - 1)[shape.ShapeID]);
                                zValues.Add(value);
                            }
                        }
                    }
                }
                return flag == 0 ? CommonUtils.GetHighValue(zValues) : CommonUtils.GetLowValue(zValues);
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// 修改K线图showshapecount的不符合实际的情况
        /// </summary>
        private void CorrectVisibleRecordMistake()
        {
            // Runs only when there is data. Both bounds are forced to at least 1, and First is
            // pulled down to Last. For example, First 0 and Last -3 both become 1, and First 8
            // with Last 5 makes First 5. No bound is checked against RowCount.
            if (DataSource.Default.RowCount > 0)
            {
                if (FirstVisibleRecord <= 0)
                {
                    FirstVisibleRecord = 1;
                }
                if (LastVisibleRecord <= 0)
                {
                    LastVisibleRecord = 1;
                }
                if (FirstVisibleRecord > LastVisibleRecord)
                {
                    FirstVisibleRecord = LastVisibleRecord;
                }
                if (LastVisibleRecord < FirstVisibleRecord)
                {
                    LastVisibleRecord = FirstVisibleRecord;
                }
            }
        }
    }
}
