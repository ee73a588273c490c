/*
 * Shows the values under a chart crosshair as a small borderless-looking form made of label and
 * value rows: the date, open/high/low/close, price and average price, volume, open interest,
 * percent change, and a scrollable list of indicator entries. ReCalcFormSize measures the same
 * rows that OnPaint draws. It sizes the form it is given and records where the indicator block
 * starts, how tall its content is and the height of one text row. OnPaint then lays rows top to
 * bottom with a moving cursor, and mouse-wheel input shifts only the indicator block within the
 * limits that ReCalcFormSize recorded. For that reason ReCalcFormSize should run before painting
 * or scrolling whenever the tooltip data changes. Key-down messages are passed to the owner
 * window, and SetTheme swaps the text colours used by the next paint.
 */
using System.Drawing;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Model;

namespace BriviVik.Modules.KChart.Views.Chart
{
    /// <summary>
    /// A form owned by another form that paints the crosshair tooltip. Its black background doubles
    /// as its transparency key.
    /// </summary>
    public class CrossHairForm : Form
    {
        /// <summary>
        /// Supplies ToolTipObj, CurrentTickEntity and LastTimeType to painting and measuring. It is
        /// assigned only in the constructor.
        /// </summary>
        public CrossHairViewModel ViewModel { get; private set; }


        /// <summary>
        /// Used only by ReCalcFormSize, as the starting width and height and as the left edge of
        /// the indicator block.
        /// </summary>
        private Padding margin = new Padding(5, 5, 5, 5);
        /// <summary>
        /// ReCalcFormSize uses Top (2) as the gap between rows. OnPaint declares a local padding of
        /// 5 on every side that hides this field.
        /// </summary>
        private Padding padding = new Padding(0, 2, 0, 0);
        /// <summary>
        /// Space reserved above the first row. It is added both to the drawing start point and to
        /// the computed form height.
        /// </summary>
        public int TitleHeight = 30;

        /// <summary>
        /// Default dark-theme colours, replaced by SetTheme. Together they are the brush colours
        /// for labels and for the average price value.
        /// </summary>
        private Color lableValColor = Color.White;
        private Color avgPriceLabelColor = Color.Yellow;

        //右边间隔
        private const int RIGHTWIDTH = 15;

        //指标显示的Rect
        private Rectangle indexListRect;
        /// <summary>
        /// Sum of all indicator row heights plus their gaps, set by ReCalcFormSize and used to
        /// limit scrolling.
        /// </summary>
        private int indexListTotalHeight = 0;
        /// <summary>
        /// Height of one line of text, measured once from the letter "A". While it is 0, a wheel
        /// step moves nothing.
        /// </summary>
        private int rowHeight;
        /// <summary>
        /// Vertical shift of the indicator rows, always between the computed bottom limit and 0. A
        /// negative value moves the rows up.
        /// </summary>
        private int offsetHeight;
        /// <summary>
        /// Extra horizontal gap between an indicator label and its value, in both width measuring
        /// and value placement.
        /// </summary>
        private const int spaceWidth = 5;

        /// <summary>
        /// Designer container, released in Dispose when non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Owner is set before Init so the window follows its owner. WndProc also relies on Owner
        /// to forward key presses.
        /// </summary>
        public CrossHairForm(Form owner)
        {
            InitializeComponent();
            Owner = owner;
            ViewModel = new CrossHairViewModel();
            Init();
        }


        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // Pixels painted in the key colour are see-through, so only the drawn text is visible
            // over the chart.
            BackColor = Color.Black;
            TransparencyKey = BackColor;
            // Double buffering keeps the full repaint on every wheel step from flickering.
            DoubleBuffered = true;
            // Manual placement lets the caller set Location instead of Windows choosing it.
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
        }

        /// <summary>
        /// Scrolls the indicator block by one rowHeight per wheel event, whatever the size of
        /// Delta. Called from OnMouseWheel and public so other code can forward wheel input.
        /// </summary>
        public void CrossHairWindowMouseWheel(MouseEventArgs e)
        {
            // Wheel up (positive Delta) moves the rows down toward the top limit of 0.
            if (e.Delta > 0)
            {
                offsetHeight += rowHeight;
            }
            else
            {
                offsetHeight -= rowHeight;
            }

            // The first row can never be pushed below its starting position.
            if (offsetHeight > 0)
            {
                offsetHeight = 0;
            }

            // Bottom limit is the negative of how much content overflows the block. Example: total
            // 200, block height 120 gives -80, so steps of 15 go -15 … -75, then -90 is clamped to
            // -80. If the content fits, the limit is 0 and scrolling does nothing.
            var endOffsetHeight = System.Math.Min(0, (indexListTotalHeight - indexListRect.Height) * -1);
            if (offsetHeight < 0 && offsetHeight < endOffsetHeight)
            {
                offsetHeight = endOffsetHeight;
            }
            // Requests a repaint so OnPaint applies the new offset.
            Invalidate();
        }

        /// <summary>
        /// Intercepts raw window messages before normal WinForms key handling.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            var msg = m.Msg;
            switch (msg)
            {
                // 0x0100 is the Win32 WM_KEYDOWN message. base.WndProc is not called for it, so
                // the form never handles the key itself; the owner gets it only if it is a
                // CrossHairWindow.
                case 0x0100:
                    var window = Owner as CrossHairWindow;
                    window?.HandleKeyDownEvent(m);
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }


        /// <summary>
        /// The base call comes first so any MouseWheel event subscribers still run before the
        /// scroll is applied.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            CrossHairWindowMouseWheel(e);
        }


        /// <summary>
        /// Draws the rows in the same order and with the same conditions that ReCalcFormSize
        /// measured them. pStart is a cursor: X is reset per column and Y grows by each row's
        /// measured height plus a 2-pixel gap.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            SizeF rowMeasure = new SizeF(0f, 0f);
            SizeF tickLbMeasure = new SizeF(0f, 0f);
            SizeF tickValMeasure = new SizeF(0f, 0f);
            Graphics g = e.Graphics;
            Color tickBgColor = Color.White;
            // This local padding hides the field of the same name. Here Left and Right are 5, and
            // Top is 5 at the start point.
            Padding padding = new Padding(5, 5, 5, 5);
            Padding rowPadding = new Padding(0, 2, 0, 2);
            // The first row starts below TitleHeight and indented by the left padding.
            Point pStart = new Point(ClientRectangle.X + padding.Left, ClientRectangle.Y + padding.Top + TitleHeight);

            base.OnPaint(e);

            SolidBrush lableValBrush = new SolidBrush(lableValColor);
            SolidBrush avgPriceLabelBrush = new SolidBrush(avgPriceLabelColor);
            string drawStr = string.Empty;

            // A fresh 9-point font is created on every paint and disposed at the end of the
            // method.
            Font myFont = new Font(CyvaNix.Common.NormalCommon.AppFontFamily, 9, GraphicsUnit.Point);

            //DrawString Date
            if (ViewModel.ToolTipObj != null)
            {
                // For time-based points the date and time strings are joined with no separator;
                // otherwise the raw X value is shown.
                if (ViewModel.ToolTipObj.IsTime)
                {
                    drawStr = string.Format("{0}{1}", ViewModel.ToolTipObj.DateInfo, ViewModel.ToolTipObj.TimeInfo);
                }
                else
                {
                    drawStr = ViewModel.ToolTipObj.X.ToString();
                }

                g.DrawString(drawStr, myFont, lableValBrush, pStart);
                rowMeasure = g.MeasureString(drawStr, myFont);

                // The height is truncated to whole pixels before it is added, matching the integer
                // truncation in ReCalcFormSize.
                pStart.Y += (int)rowMeasure.Height;
                pStart.Y += rowPadding.Top;
            }


            // The sections below run only when ToolTipObj is actually a TooltipObject; otherwise
            // only the first row is drawn.
            TooltipObject tipObj = ViewModel.ToolTipObj as TooltipObject;
            if (tipObj != null)
            {
                // Four price rows. Each label is left-aligned and each value right-aligned: X =
                // DisplayRectangle.Right − 5 − width, so with Right 200 and a value 40 wide the
                // value starts at 155.
                if (tipObj.HasKLine)
                {
                    //Draw Open
                    string tickValOpen = CommonHelper.FormatNumberString(tipObj.Open, tipObj.CodeID, false, 0);
                    string tickLbOpen = "开盘";

                    pStart.X = ClientRectangle.X + padding.Left;
                    g.DrawString(tickLbOpen, myFont, lableValBrush, pStart);


                    tickValMeasure = g.MeasureString(tickValOpen, myFont);
                    pStart.X = (int)(DisplayRectangle.Right - padding.Right - tickValMeasure.Width);
                    // The value colour comes from comparing the price with CurrentTickEntity; the
                    // label keeps the plain label colour.
                    tickBgColor = CommonHelper.TickToColor(tipObj.Open, ViewModel.CurrentTickEntity);
                    using (SolidBrush tickValBrush = new SolidBrush(tickBgColor))
                    {
                        g.DrawString(tickValOpen, myFont, tickValBrush, pStart);
                    }

                    //Y轴移动到下一行起始
                    pStart.Y += (int)tickValMeasure.Height;
                    pStart.Y += rowPadding.Top;

                    //Draw High
                    string tickValHigh = CommonHelper.FormatNumberString(tipObj.High, tipObj.CodeID, false, 0);
                    // The label text for high and low is chosen by HLTick from LastTimeType, not
                    // fixed like the open and close labels.
                    string tickLbHigh = CommonHelper.HLTick(ViewModel.LastTimeType, "最高");
                    pStart.X = ClientRectangle.X + padding.Left;
                    g.DrawString(tickLbHigh, myFont, lableValBrush, pStart);

                    tickValMeasure = g.MeasureString(tickValHigh, myFont);
                    pStart.X = (int)(DisplayRectangle.Right - padding.Right - tickValMeasure.Width);
                    tickBgColor = CommonHelper.TickToColor(tipObj.High, ViewModel.CurrentTickEntity);
                    using (SolidBrush tickValBrush = new SolidBrush(tickBgColor))
                    {
                        g.DrawString(tickValHigh, myFont, tickValBrush, pStart);
                    }

                    pStart.Y += (int)tickValMeasure.Height;
                    pStart.Y += rowPadding.Top;

                    //Draw Low
                    string tickValLow = CommonHelper.FormatNumberString(tipObj.Low, tipObj.CodeID, false, 0);
                    string tickLbLow = CommonHelper.HLTick(ViewModel.LastTimeType, "最低");
                    pStart.X = ClientRectangle.X + padding.Left;
                    g.DrawString(tickLbLow, myFont, lableValBrush, pStart);

                    tickValMeasure = g.MeasureString(tickValLow, myFont);
                    pStart.X = (int)(DisplayRectangle.Right - padding.Right - tickValMeasure.Width);
                    tickBgColor = CommonHelper.TickToColor(tipObj.Low, ViewModel.CurrentTickEntity);
                    using (SolidBrush tickValBrush = new SolidBrush(tickBgColor))
                    {
                        g.DrawString(tickValLow, myFont, tickValBrush, pStart);
                    }

                    pStart.Y += (int)tickValMeasure.Height;
                    pStart.Y += rowPadding.Top;

                    //Draw Close
                    string tickValClose = CommonHelper.FormatNumberString(tipObj.Close, tipObj.CodeID, false, 0);
                    string tickLbClose = "收盘";

                    pStart.X = ClientRectangle.X + padding.Left;
                    g.DrawString(tickLbClose, myFont, lableValBrush, pStart);

                    tickValMeasure = g.MeasureString(tickValClose, myFont);
                    pStart.X = (int)(DisplayRectangle.Right - padding.Right - tickValMeasure.Width);
                    // The close colour comes from the whole tooltip object rather than from a
                    // comparison with the current tick.
                    tickBgColor = CommonHelper.KlineToColor(tipObj);
                    using (SolidBrush tickValBrush = new SolidBrush(tickBgColor))
                    {
                        g.DrawString(tickValClose, myFont, tickValBrush, pStart);
                    }
                    // No gap is added after the close row; each following section adds its own gap
                    // first.
                    pStart.Y += (int)tickValMeasure.Height;
                }

                //不是K线，则显示价格和均价
                if (!tipObj.IsKline)
                {
                    pStart.Y += rowPadding.Top;

                    //Draw Price
                    string tickValPrice = CommonHelper.FormatNumberString(tipObj.Price, tipObj.CodeID, false, 0);
                    string tickLbPrice = "价格";

                    pStart.X = ClientRectangle.X + padding.Left;
                    g.DrawString(tickLbPrice, myFont, lableValBrush, pStart);

                    tickValMeasure = g.MeasureString(tickValPrice, myFont);
                    pStart.X = (int)(DisplayRectangle.Right - padding.Right - tickValMeasure.Width);
                    g.DrawString(tickValPrice, myFont, lableValBrush, pStart);
                    pStart.Y += (int)tickValMeasure.Height;
                    pStart.Y += rowPadding.Top;

                    //Draw AvgPrice
                    string tickValAvgPrice = CommonHelper.FormatNumberString(tipObj.AvgPrice, tipObj.CodeID, false, 0);
                    string tickLbAvgPrice = "均价";

                    pStart.X = ClientRectangle.X + padding.Left;
                    g.DrawString(tickLbAvgPrice, myFont, lableValBrush, pStart);

                    tickValMeasure = g.MeasureString(tickValAvgPrice, myFont);
                    pStart.X = (int)(DisplayRectangle.Right - padding.Right - tickValMeasure.Width);
                    // Only the average-price value uses the theme's highlight colour.
                    g.DrawString(tickValAvgPrice, myFont, avgPriceLabelBrush, pStart);
                    pStart.Y += (int)tickValMeasure.Height;
                }

                //IsShow 则显示 成交量、现手、涨跌%
                if (tipObj.IsShow)
                {
                    pStart.Y += rowPadding.Top;

                    //Draw 成交量
                    string tickValTurnOver = CommonHelper.TurnOverFormatString0(tipObj.Volume, tipObj.CodeID, null, false);
                    string tickLbTurnOver = "成交量";

                    pStart.X = ClientRectangle.X + padding.Left;
                    g.DrawString(tickLbTurnOver, myFont, lableValBrush, pStart);

                    tickValMeasure = g.MeasureString(tickValTurnOver, myFont);
                    pStart.X = (int)(DisplayRectangle.Right - padding.Right - tickValMeasure.Width);
                    g.DrawString(tickValTurnOver, myFont, lableValBrush, pStart);
                    pStart.Y += (int)tickValMeasure.Height;
                    pStart.Y += rowPadding.Top;

                    //Draw 现手
                    string tickValOpenInt = CommonHelper.TurnOverFormatString0(tipObj.OpenInt, tipObj.CodeID, null, false);
                    // The open-interest label text depends on the instrument code.
                    string tickLbOpenInt = CommonHelper.OpenIntCaption(tipObj.CodeID);

                    pStart.X = ClientRectangle.X + padding.Left;
                    g.DrawString(tickLbOpenInt, myFont, lableValBrush, pStart);

                    tickValMeasure = g.MeasureString(tickValOpenInt, myFont);
                    pStart.X = (int)(DisplayRectangle.Right - padding.Right - tickValMeasure.Width);
                    g.DrawString(tickValOpenInt, myFont, lableValBrush, pStart);
                    pStart.Y += (int)tickValMeasure.Height;
                    pStart.Y += rowPadding.Top;

                    //Draw 涨跌%

                    string tickValFulSpr = $"{tipObj.FluctuationSpread:P}";
                    string tickLbFulSpr = "涨跌%";

                    pStart.X = ClientRectangle.X + padding.Left;
                    g.DrawString(tickLbFulSpr, myFont, lableValBrush, pStart);

                    tickValMeasure = g.MeasureString(tickValFulSpr, myFont);
                    pStart.X = (int)(DisplayRectangle.Right - padding.Right - tickValMeasure.Width);
                    // The colour is chosen from the change value alone.
                    tickBgColor = CommonHelper.DataToColor((double)tipObj.FluctuationSpread);
                    using (SolidBrush tickValBrush = new SolidBrush(tickBgColor))
                    {
                        g.DrawString(tickValFulSpr, myFont, tickValBrush, pStart);
                    }
                    pStart.Y += (int)tickValMeasure.Height;
                }


                //指标 显示
                if (tipObj.IndexTooltipList != null)
                {
                    SolidBrush sb = new SolidBrush(Color.Transparent);
                    RectangleF lableRect = new RectangleF();
                    // The previous clip is saved so it can be restored after the loop.
                    Region clpBak = g.Clip;
                    Rectangle floorClipRect = new Rectangle
                    {
                        X = indexListRect.X,
                        Y = indexListRect.Y,
                        Width = indexListRect.Width + RIGHTWIDTH,
                        Height = indexListRect.Height
                    };
                    Region floorClip = new Region(floorClipRect);
                    g.Clip = floorClip;
                    // Applying the offset once before the loop shifts every indicator row
                    // together.
                    pStart.Y += offsetHeight;
                    foreach (var item in tipObj.IndexTooltipList)
                    {
                        pStart.Y += rowPadding.Top;
                        string lab = CommonHelper.IndexTooltipInfo(item);
                        string value = item.Value;
                        float cur = 0f;
                        // Both strings wrap at MaximumSize.Width, the 985 limit set in
                        // ReCalcFormSize.
                        rowMeasure = g.MeasureString(lab, myFont, MaximumSize.Width);
                        tickValMeasure = g.MeasureString(value, myFont, MaximumSize.Width);
                        // The row's box height is the taller of label and value, so a wrapped
                        // value gets full room.
                        cur = rowMeasure.Height > tickValMeasure.Height
                            ? rowMeasure.Height
                            : tickValMeasure.Height;
                        tickBgColor = CommonHelper.IndexTooltipColor(item);
                        sb.Color = tickBgColor;

                        lableRect.X = ClientRectangle.X + padding.Left;
                        lableRect.Y = pStart.Y;
                        // A label with no value gets the full block width plus padding, so long
                        // headings wrap across the row instead of at their own width.
                        lableRect.Width = string.IsNullOrEmpty(value) ? indexListRect.Width + padding.Left : rowMeasure.Width;
                        lableRect.Height = cur;

                        g.DrawString(lab, myFont, sb, lableRect);

                        sb.Color = lableValColor;
                        lableRect.X = spaceWidth;
                        // The value is right-aligned like the rows above, then moved spaceWidth
                        // (5) pixels further right, into the extra RIGHTWIDTH clip margin.
                        lableRect.X = lableRect.X + (int)(DisplayRectangle.Right - padding.Right - tickValMeasure.Width);
                        lableRect.Y = pStart.Y;
                        lableRect.Width = tickValMeasure.Width;
                        lableRect.Height = cur;
                        g.DrawString(value, myFont, sb, lableRect);
                        pStart.Y += (int)rowMeasure.Height;
                    }
                    // Restoring the clip before disposing the region keeps the graphics from
                    // holding a released region.
                    g.Clip = clpBak;
                    floorClip.Dispose();
                    sb.Dispose();
                }
            }
            // Brushes and font created in this method are released here. The per-row brushes above
            // are freed by their using blocks.
            lableValBrush.Dispose();
            avgPriceLabelBrush.Dispose();
            myFont.Dispose();
        }


        /// <summary>
        /// 计算新窗体尺寸
        /// </summary>
        /// <param name="form"></param>
        public void ReCalcFormSize(Form form)
        {
            //如果Disposing、Disposed、或不可见，都直接返回
            if (IsDisposed || Disposing || !Visible)
            {
                // When skipped, the previous sizes and scroll limits stay in place.
                return;
            }
            // New content always starts unscrolled.
            offsetHeight = 0;
            MinimumSize = new Size(200, 150);
            // The height limit is the working area of the screen the form is on, and the width is
            // capped at 985.
            MaximumSize = new Size(985, Screen.GetWorkingArea(this).Height);

            // The same limits are copied to the target form so its later Width and Height
            // assignments stay within them.
            form.MinimumSize = MinimumSize;
            form.MaximumSize = MaximumSize;

            SizeF rowMeasure = new SizeF(0f, 0f);
            SizeF highLblMeasure = new SizeF(0f, 0f);
            SizeF highValMeasure = new SizeF(0f, 0f);

            // A graphics object taken from the window handle is used only for measuring, and the
            // using block releases it.
            using (Graphics g = Graphics.FromHwnd(Handle))
            {
                // The running width starts at the margin (5) and only grows. The running height
                // starts at the margin top (5).
                rowMeasure.Width = margin.Left;
                rowMeasure.Height = margin.Top;

                // The date row is always measured as date plus time, even when OnPaint would draw
                // the X value instead.
                string drawStr = string.Format("{0}{1}", ViewModel.ToolTipObj.DateInfo, ViewModel.ToolTipObj.TimeInfo);

                Font myFont = new Font(CyvaNix.Common.NormalCommon.AppFontFamily, 9, GraphicsUnit.Point);

                //DrawString Date
                highLblMeasure = g.MeasureString(drawStr, myFont);
                if (highLblMeasure.Width > rowMeasure.Width)
                {
                    rowMeasure.Width = highLblMeasure.Width;
                }
                // Height is truncated to an int before adding, then the 2-pixel row gap follows.
                rowMeasure.Height += (int)highLblMeasure.Height;
                rowMeasure.Height += padding.Top;

                TooltipObject tipObj = ViewModel.ToolTipObj as TooltipObject;
                if (tipObj != null)
                {
                    if (tipObj.HasKLine)
                    {
                        //Measure Open
                        string tickValOpen = CommonHelper.FormatNumberString(tipObj.Open, tipObj.CodeID, false, 0);
                        string tickLbOpen = "开盘";
                        highLblMeasure = g.MeasureString(tickLbOpen, myFont);
                        highValMeasure = g.MeasureString(tickValOpen, myFont);
                        // The width needed is the widest label-plus-value sum. Example: label 28 +
                        // value 45 = 73, which replaces a running width of 60.
                        if (highLblMeasure.Width + highValMeasure.Width > rowMeasure.Width)
                        {
                            rowMeasure.Width = highLblMeasure.Width + highValMeasure.Width;
                        }
                        // Each row adds the taller of its label and value, as OnPaint does with
                        // its measured value height.
                        rowMeasure.Height += highLblMeasure.Height > highValMeasure.Height
                            ? highLblMeasure.Height
                            : highValMeasure.Height;
                        rowMeasure.Height += padding.Top;
                        //Measure High
                        string tickValHigh = CommonHelper.FormatNumberString(tipObj.High, tipObj.CodeID, false, 0);
                        string tickLbHigh = CommonHelper.HLTick(ViewModel.LastTimeType, "最高");
                        highLblMeasure = g.MeasureString(tickLbHigh, myFont);
                        highValMeasure = g.MeasureString(tickValHigh, myFont);
                        if (highLblMeasure.Width + highValMeasure.Width > rowMeasure.Width)
                        {
                            rowMeasure.Width = highLblMeasure.Width + highValMeasure.Width;
                        }
                        rowMeasure.Height += highLblMeasure.Height > highValMeasure.Height
                            ? highLblMeasure.Height
                            : highValMeasure.Height;
                        rowMeasure.Height += padding.Top;

                        //Measure Low
                        string tickValLow = CommonHelper.FormatNumberString(tipObj.Low, tipObj.CodeID, false, 0);
                        string tickLbLow = CommonHelper.HLTick(ViewModel.LastTimeType, "最低");
                        highLblMeasure = g.MeasureString(tickLbLow, myFont);
                        highValMeasure = g.MeasureString(tickValLow, myFont);
                        if (highLblMeasure.Width + highValMeasure.Width > rowMeasure.Width)
                        {
                            rowMeasure.Width = highLblMeasure.Width + highValMeasure.Width;
                        }
                        rowMeasure.Height += highLblMeasure.Height > highValMeasure.Height
                            ? highLblMeasure.Height
                            : highValMeasure.Height;
                        rowMeasure.Height += padding.Top;

                        //Measure Close
                        string tickValClose = CommonHelper.FormatNumberString(tipObj.Close, tipObj.CodeID, false, 0);
                        string tickLbClose = "收盘";
                        highLblMeasure = g.MeasureString(tickLbClose, myFont);
                        highValMeasure = g.MeasureString(tickValClose, myFont);
                        if (highLblMeasure.Width + highValMeasure.Width > rowMeasure.Width)
                        {
                            rowMeasure.Width = highLblMeasure.Width + highValMeasure.Width;
                        }
                        // No gap follows the close row, matching OnPaint.
                        rowMeasure.Height += highLblMeasure.Height > highValMeasure.Height
                            ? highLblMeasure.Height
                            : highValMeasure.Height;
                    }

                    if (!tipObj.IsKline)
                    {
                        // The gap before the section is added only when the section exists, as in
                        // OnPaint.
                        rowMeasure.Height += padding.Top;

                        //Measure Price
                        string tickValPrice = CommonHelper.FormatNumberString(tipObj.Price, tipObj.CodeID, false, 0);
                        string tickLbPrice = "价格";
                        highLblMeasure = g.MeasureString(tickLbPrice, myFont);
                        highValMeasure = g.MeasureString(tickValPrice, myFont);
                        if (highLblMeasure.Width + highValMeasure.Width > rowMeasure.Width)
                        {
                            rowMeasure.Width = highLblMeasure.Width + highValMeasure.Width;
                        }
                        rowMeasure.Height += highLblMeasure.Height > highValMeasure.Height
                            ? highLblMeasure.Height
                            : highValMeasure.Height;
                        rowMeasure.Height += padding.Top;

                        //Measure AvgPrice
                        string tickValAvgPrice = CommonHelper.FormatNumberString(tipObj.AvgPrice, tipObj.CodeID, false, 0);
                        string tickLbAvgPrice = "均价";
                        highLblMeasure = g.MeasureString(tickLbAvgPrice, myFont);
                        highValMeasure = g.MeasureString(tickValAvgPrice, myFont);
                        if (highLblMeasure.Width + highValMeasure.Width > rowMeasure.Width)
                        {
                            rowMeasure.Width = highLblMeasure.Width + highValMeasure.Width;
                        }
                        rowMeasure.Height += highLblMeasure.Height > highValMeasure.Height
                            ? highLblMeasure.Height
                            : highValMeasure.Height;
                    }

                    //IsShow 则显示 成交量、现手、涨跌%
                    if (tipObj.IsShow)
                    {
                        rowMeasure.Height += padding.Top;

                        //Measure 成交量
                        string tickValTurnOver = CommonHelper.TurnOverFormatString0(tipObj.Volume, tipObj.CodeID, null,
                            false);
                        string tickLbTurnOver = "成交量";
                        highLblMeasure = g.MeasureString(tickLbTurnOver, myFont);
                        highValMeasure = g.MeasureString(tickValTurnOver, myFont);
                        if (highLblMeasure.Width + highValMeasure.Width > rowMeasure.Width)
                        {
                            rowMeasure.Width = highLblMeasure.Width + highValMeasure.Width;
                        }
                        rowMeasure.Height += highLblMeasure.Height > highValMeasure.Height
                            ? highLblMeasure.Height
                            : highValMeasure.Height;
                        rowMeasure.Height += padding.Top;

                        //Measure 现手
                        string tickValOpenInt = CommonHelper.TurnOverFormatString0(tipObj.OpenInt, tipObj.CodeID, null,
                            false);
                        string tickLbOpenInt = CommonHelper.OpenIntCaption(tipObj.CodeID);
                        highLblMeasure = g.MeasureString(tickLbOpenInt, myFont);
                        highValMeasure = g.MeasureString(tickValOpenInt, myFont);
                        if (highLblMeasure.Width + highValMeasure.Width > rowMeasure.Width)
                        {
                            rowMeasure.Width = highLblMeasure.Width + highValMeasure.Width;
                        }
                        rowMeasure.Height += highLblMeasure.Height > highValMeasure.Height
                            ? highLblMeasure.Height
                            : highValMeasure.Height;
                        rowMeasure.Height += padding.Top;

                        //Measure 涨跌%
                        string tickValFulSpr = $"{tipObj.FluctuationSpread:P}";
                        string tickLbFulSpr = "涨跌%";
                        highLblMeasure = g.MeasureString(tickLbFulSpr, myFont);
                        highValMeasure = g.MeasureString(tickValFulSpr, myFont);
                        if (highLblMeasure.Width + highValMeasure.Width > rowMeasure.Width)
                        {
                            rowMeasure.Width = highLblMeasure.Width + highValMeasure.Width;
                        }
                        rowMeasure.Height += highLblMeasure.Height > highValMeasure.Height
                            ? highLblMeasure.Height
                            : highValMeasure.Height;
                    }

                    //指标显示
                    if (tipObj.IndexTooltipList != null)
                    {
                        // Accumulates only the indicator rows, giving the content height that
                        // scrolling compares with the block height.
                        float totalValue = 0f;
                        indexListRect.X = ClientRectangle.X + margin.Left;
                        // The block's top is taken before this section's gap. TitleHeight is added
                        // because painting starts below the title.
                        indexListRect.Y = ClientRectangle.Y + (int)rowMeasure.Height + TitleHeight;
                        rowMeasure.Height += padding.Top;
                        foreach (var item in tipObj.IndexTooltipList)
                        {
                            string lab = CommonHelper.IndexTooltipInfo(item);
                            string value = item.Value;
                            // Wrapping at the form's maximum width lets long entries grow taller
                            // rather than wider than 985.
                            highLblMeasure = g.MeasureString(lab, myFont, form.MaximumSize.Width);
                            highValMeasure = g.MeasureString(value, myFont, form.MaximumSize.Width);
                            // Measured once on the first indicator row and then kept across later
                            // calls, since it is only replaced while 1 or less.
                            if (rowHeight <= 1)
                            {
                                SizeF rowMeasureA = g.MeasureString("A", myFont, form.MaximumSize.Width);
                                rowHeight = (int)rowMeasureA.Height;
                            }

                            // Width includes spaceWidth to leave room for the extra shift applied
                            // to values in OnPaint.
                            if (highLblMeasure.Width + highValMeasure.Width + spaceWidth > rowMeasure.Width)
                            {
                                rowMeasure.Width = highLblMeasure.Width + highValMeasure.Width + spaceWidth;
                            }
                            float cur = highLblMeasure.Height > highValMeasure.Height
                                ? highLblMeasure.Height
                                : highValMeasure.Height;

                            // Both totals grow by the same amount: the row's taller height plus
                            // the 2-pixel gap.
                            rowMeasure.Height += (cur + padding.Top);

                            totalValue += (cur + padding.Top);
                        }
                        // Truncated to an int for the integer scroll arithmetic in
                        // CrossHairWindowMouseWheel.
                        indexListTotalHeight = (int)totalValue;
                    }
                }
                // Width is the widest row found, and height adds TitleHeight for the space above
                // the rows. The form applies its minimum and maximum sizes to both.
                form.Width = (int)rowMeasure.Width;
                form.Height = (int)rowMeasure.Height + TitleHeight;
                // The block spans the full form width and runs from its top to the form's bottom.
                // When there is no indicator list, Y keeps its previous value.
                indexListRect.Width = form.Width;
                indexListRect.Height = form.Height - indexListRect.Y;
                myFont.Dispose();
            }
        }

    
        /// <summary>
        ///  清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing"> 如果应释放托管资源，为 true；否则为 false。 </param>
        protected override void Dispose(bool disposing)
        {
            // Only designer components are released here. Fonts and brushes are disposed in the
            // methods that create them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CrossHairWindow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Name = "CrossHairWindow";
            this.Text = "信息提示";
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Only stores the colours. Nothing is repainted here, so the change shows at the next
        /// OnPaint.
        /// </summary>
        public void SetTheme(ThemeType themeType)
        {
            switch (themeType)
            {
                // The white theme uses dark grey text and an orange average price so they read on
                // a light background. Every other theme returns to the white and yellow defaults.
                case ThemeType.White:
                    lableValColor = Color.FromArgb(51, 51, 51);
                    avgPriceLabelColor = Color.FromArgb(254, 143, 0);
                    break;
                default:
                    lableValColor = Color.White;
                    avgPriceLabelColor = Color.Yellow;
                    break;
            }
        }
    }
}
