/*
 * Floating crosshair tooltip window that draws the data at the crosshair point. The rows are a
 * time or X label, open/high/low/close rows, price and average rows, volume/open-interest/change
 * rows, and a scrollable list of indicator rows. ReCalcFormSize measures the same rows that
 * OnPaint draws and sizes the given form from them. It also records the indicator area
 * (indexListRect), the list's total height and a row height. OnPaint draws the indicator rows
 * clipped to indexListRect and shifted by offsetHeight, which the mouse wheel moves within bounds
 * derived from those recorded values. Key presses are passed on to the owner when it is a
 * CrossHairWindow.
 */
using System.Drawing;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;

namespace BriviVik.Modules.Common.View.Chart
{
    /// <summary>
    /// Painting and sizing both read the current ViewModel, so callers update its data and then
    /// resize or repaint.
    /// </summary>
    public class CrossHairForm : Form
    {
        /// <summary>
        /// Extra pixels added to the right of the indicator clip region in OnPaint, so the clip
        /// reaches past indexListRect.Width.
        /// </summary>
        private const int RIGHTWIDTH = 15;

        #region 字段

        /// <summary>
        /// Designer container; it is disposed in Dispose only when disposing is true and it is
        /// non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Area of the indicator list, set by ReCalcFormSize. X and Y mark where the list starts,
        /// after the fixed rows plus TitleHeight. Width is the form width and Height is the form
        /// height left below Y. OnPaint clips to it, and the wheel handler uses its Height as the
        /// visible list height.
        /// </summary>
        private Rectangle indexListRect;

        /// <summary>
        ///     (Y轴赋值）行数 * 行高
        /// </summary>
        private int indexListTotalHeight;

        /// <summary>
        ///     行高
        /// </summary>
        private int rowHeight;

        /// <summary>
        /// 5-pixel inset: labels start at the left margin, values are right-aligned to the right
        /// margin, and ReCalcFormSize starts its measured width and height from it.
        /// </summary>
        private Padding margin = new Padding(5, 5, 5, 5);

        /// <summary>
        /// Its top (2) is the gap added between rows while measuring; OnPaint uses its own local
        /// padding1 with the same top gap, so measured and drawn spacing match.
        /// </summary>
        private Padding padding = new Padding(0, 2, 0, 0);
        /// <summary>
        /// Vertical scroll offset of the indicator list in pixels; the wheel handler keeps it at or
        /// below 0, and ReCalcFormSize resets it to 0.
        /// </summary>
        private int offsetHeight = 0;

        /// <summary>
        /// Pixels reserved at the top: drawing starts this far down, and it is added to the form
        /// height and to indexListRect.Y.
        /// </summary>
        public int TitleHeight = 30;

        #endregion 字段

        /// <summary>
        /// Created once in the constructor and replaced by nothing here; holds ToolTipObj,
        /// CurrentTickEntity and LastTimeType, which both painting and sizing read.
        /// </summary>
        public CrossHairViewModel ViewModel { get; private set; }

        /// <summary>
        /// Owner is set so OnKeyDown can forward keys to it; Init runs after InitializeComponent,
        /// so its property values are applied after the designer's.
        /// </summary>
        public CrossHairForm(Form owner)
        {
            this.InitializeComponent();
            Owner = owner;
            ViewModel = new CrossHairViewModel();
            Init();
        }

        #region 自定义函数

        #region 初始化

        /// <summary>
        /// The black background is also the transparency key, so areas left black show through and
        /// only the drawn text is visible. Double buffering avoids flicker when the wheel triggers
        /// repaints. Manual start position keeps the window where its Location is set instead of
        /// letting Windows place it.
        /// </summary>
        private void Init()
        {
            BackColor = Color.Black;
            TransparencyKey = BackColor;
            DoubleBuffered = true;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
        }

        #endregion 初始化

        #region 绘制

        /// <summary>
        /// Keys go to the owner only when the owner is a CrossHairWindow; otherwise only the base
        /// handling runs.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            (Owner as CrossHairWindow)?.HandleKeyDownEvent(e);
        }

        /// <summary>
        /// Delegates to the public wheel method, so the same scrolling can also be driven from
        /// outside this form.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            CrossHairWindowMouseWheel(e);
        }

        /// <summary>
        /// Wheel up (positive Delta) moves the list down by one rowHeight toward offset 0; wheel
        /// down moves it up. The result is clamped to the range [-(total height - visible height),
        /// 0]. Example: list 300 high, visible 120, so the offset is limited to -180..0. If the
        /// list is only 100 high, the lower bound becomes +20, is clamped to 0, and the offset
        /// stays 0. With rowHeight 0 the offset never changes.
        /// </summary>
        public void CrossHairWindowMouseWheel(MouseEventArgs e)
        {
            if (e.Delta > 0) //高度起始为0
            {
                offsetHeight = offsetHeight + rowHeight;
            }
            else
            {
                offsetHeight = offsetHeight - rowHeight;
            }
            // Upper bound: the first indicator row can't be scrolled below its unscrolled
            // position.
            if (offsetHeight > 0)
                offsetHeight = 0;

            // Lowest allowed offset, the negative of how much the list overflows the visible area,
            // and never positive.
            var total = (indexListTotalHeight - indexListRect.Height)*-1;
            if (total > 0)
                total = 0;

            if (offsetHeight < 0 && offsetHeight < total)
                offsetHeight = total;

            // Requests a repaint so OnPaint redraws the list with the new offset.
            Invalidate();
        }


        /// <summary>
        /// Draws rows top to bottom by moving the localInfo point down after each row. The label is
        /// drawn at the left margin and the value is right-aligned at DisplayRectangle.Right -
        /// margin.Right - valueWidth. Example: Right 200 and a value 40 wide gives X = 155. Y then
        /// advances by the value's measured height plus the 2-pixel gap before the next row.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            SizeF size = new SizeF(), size1 = new SizeF(), size2 = new SizeF();
            string info, str, str1;
            Color col = Color.White;
            Graphics g = e.Graphics;
            Font drawFont;
            Padding padding1 = new Padding(0, 2, 0, 2);


            // Drawing starts inside the margin and below the reserved title area.
            Point localInfo = new Point(ClientRectangle.X + margin.Left, ClientRectangle.Y + margin.Top + TitleHeight);

            base.OnPaint(e);

            info = string.Empty;
            // Created for every paint and disposed at the end of this method.
            drawFont = new Font(CyvaNix.Common.NormalCommon.AppFontFamily, 9);
            //处理ViewModel.ToolTipObj为null时

            if (ViewModel.ToolTipObj != null)
            {
                // Time points show date and time text joined with no separator; otherwise the raw
                // X value is shown.
                if (ViewModel.ToolTipObj.IsTime)
                {
                    info = $"{ViewModel.ToolTipObj.DateInfo}{ViewModel.ToolTipObj.TimeInfo}";
                }
                else
                {
                    info = ViewModel.ToolTipObj.X.ToString();
                }
                g.DrawString(info, drawFont, Brushes.White, localInfo);
                size = g.MeasureString(info, drawFont);
                localInfo.Y += (int)size.Height;
                localInfo.Y += padding1.Top;
            }
            // Every row after the first needs a TooltipObject; for any other ToolTipObj type only
            // the first row is drawn.
            var tpInfo = ViewModel.ToolTipObj as TooltipObject;

            // 处理ViewModel.ToolTip类型时 为null
            if (tpInfo != null)
            {
                // Open/high/low/close block; each block's flags are checked independently, so
                // several blocks can appear together.
                if (tpInfo.HasKLine)
                {
                    //开盘价
                    var lowInfo = CommonHelper.FormatNumberString(tpInfo.Open, tpInfo.CodeID);
                    var lowInfo1 = "开盘";
                    localInfo.X = ClientRectangle.X + margin.Left;
                    g.DrawString(lowInfo1, drawFont, Brushes.White, localInfo);

                    size = g.MeasureString(lowInfo, drawFont);
                    localInfo.X = (int)(DisplayRectangle.Right - margin.Right - size.Width);
                    // Open, high and low are coloured by comparison with the current tick entity;
                    // close is coloured from the tooltip object itself.
                    col = CommonHelper.TickToColor(tpInfo.Open, ViewModel.CurrentTickEntity, false, false, true);

                    using (var lowInfoB = new SolidBrush(col))
                    {
                        //开盘价
                        g.DrawString(lowInfo, drawFont, lowInfoB, localInfo);
                    }

                    localInfo.Y += (int) size.Height;
                    localInfo.Y += padding1.Top;
                    //最高价
                    var openInfo = CommonHelper.FormatNumberString(tpInfo.High, tpInfo.CodeID);
                    // The high and low captions come from HLTick with the last time type rather
                    // than from fixed text.
                    var openInfo1 = CommonHelper.HLTick(ViewModel.LastTimeType, "最高");
                    localInfo.X = ClientRectangle.X + margin.Left;
                    g.DrawString(openInfo1, drawFont, Brushes.White, localInfo);

                    size = g.MeasureString(openInfo, drawFont);
                    localInfo.X = (int)(DisplayRectangle.Right - margin.Right - size.Width);
                    col = CommonHelper.TickToColor(tpInfo.High, ViewModel.CurrentTickEntity, false, false, true);
                    using (var openInfoB = new SolidBrush(col))
                    {
                        //最高价
                        g.DrawString(openInfo, drawFont, openInfoB, localInfo);
                    }
                    localInfo.Y += (int) size.Height;
                    localInfo.Y += padding1.Top;

                    //最低价

                    var closeInfo = CommonHelper.FormatNumberString(
                        tpInfo.Low, tpInfo.CodeID);
                    var closeInfo1 = CommonHelper.HLTick(ViewModel.LastTimeType, "最低");
                    localInfo.X = ClientRectangle.X + margin.Left;
                    g.DrawString(closeInfo1, drawFont, Brushes.White, localInfo);

                    //对齐屏幕
                    size = g.MeasureString(closeInfo, drawFont);
                    localInfo.X = (int)(DisplayRectangle.Right - margin.Right - size.Width);
                    col = CommonHelper.TickToColor(tpInfo.Low, ViewModel.CurrentTickEntity, false, false, true);
                    using (var closeInfoB = new SolidBrush(col))
                    {
                        g.DrawString(closeInfo, drawFont, closeInfoB, localInfo);
                    }
                    localInfo.Y += (int)size.Height;
                    localInfo.Y += padding1.Top;
                    //收盘价
                    var highInfo = CommonHelper.FormatNumberString(
                        tpInfo.Close, tpInfo.CodeID);
                    str = "收盘";
                    localInfo.X = ClientRectangle.X + margin.Left;
                    g.DrawString(str, drawFont, Brushes.White, localInfo);
                    //对齐屏幕
                    size = g.MeasureString(highInfo, drawFont);
                    localInfo.X = (int)(DisplayRectangle.Right - margin.Right - size.Width);
                    col = CommonHelper.KlineToColor(tpInfo);
                    using (var highInfoB = new SolidBrush(col))
                    {
                        g.DrawString(highInfo, drawFont, highInfoB, localInfo);
                    }
                    // No gap is added after the close row; each following block adds its own gap
                    // before its first row.
                    localInfo.Y += (int) size.Height;
                }
                // Price and average block, drawn for non-K-line data; the average value is drawn
                // in yellow.
                if (!tpInfo.IsKline)
                {
                    //价格
                    localInfo.Y += padding1.Top;
                    var priceInfo = CommonHelper.FormatNumberString(tpInfo.Price,
                        tpInfo.CodeID);
                    str = "价格";
                    localInfo.X = ClientRectangle.X + margin.Left;
                    g.DrawString(str, drawFont, Brushes.White, localInfo);
                    //对齐屏幕
                    size = g.MeasureString(priceInfo, drawFont);
                    localInfo.X = (int)(DisplayRectangle.Right - margin.Right - size.Width);
                    g.DrawString(priceInfo, drawFont, Brushes.White, localInfo);
                    localInfo.Y += (int) size.Height;
                    localInfo.Y += padding1.Top;
                    //均价
                    var averageInfo = CommonHelper.FormatNumberString(
                        tpInfo.AvgPrice, tpInfo.CodeID);
                    str = "均价";
                    localInfo.X = ClientRectangle.X + margin.Left;
                    g.DrawString(str, drawFont, Brushes.White, localInfo);
                    //对齐屏幕
                    size = g.MeasureString(averageInfo, drawFont);
                    localInfo.X = (int)(DisplayRectangle.Right - margin.Right - size.Width);
                    g.DrawString(averageInfo, drawFont, Brushes.Yellow, localInfo);
                    localInfo.Y += (int) size.Height;
                }
                // Volume, open-interest and change block; the open-interest caption depends on the
                // code ID.
                if (tpInfo.IsShow)
                {
                    localInfo.Y += padding1.Top;
                    //成交量
                    var volumeInfo = CommonHelper.TurnOverFormatString0(tpInfo.Volume, tpInfo.CodeID);
                    str = "成交量";
                    localInfo.X = ClientRectangle.X + margin.Left;
                    g.DrawString(str, drawFont, Brushes.White, localInfo);
                    //对齐屏幕
                    size = g.MeasureString(volumeInfo, drawFont);
                    localInfo.X = (int)(DisplayRectangle.Right - margin.Right - size.Width);
                    g.DrawString(volumeInfo, drawFont, Brushes.White, localInfo);
                    localInfo.Y += (int)size.Height;
                    localInfo.Y += padding1.Top;

                    //持仓
                    var openIntInfo = CommonHelper.TurnOverFormatString0(tpInfo.OpenInt, tpInfo.CodeID);
                    str = CommonHelper.OpenIntCaption(tpInfo.CodeID);
                    localInfo.X = ClientRectangle.X + margin.Left;
                    g.DrawString(str, drawFont, Brushes.White, localInfo);
                    //对齐屏幕
                    size = g.MeasureString(openIntInfo, drawFont);
                    localInfo.X = (int)(DisplayRectangle.Right - margin.Right - size.Width);
                    g.DrawString(openIntInfo, drawFont, Brushes.White, localInfo);
                    localInfo.Y += (int)size.Height;
                    localInfo.Y += padding1.Top;

                    //涨跌%
                    var closeInfo = string.Format("{0:P}", tpInfo.FluctuationSpread);
                    str1 = "涨跌%";
                    localInfo.X = ClientRectangle.X + margin.Left;
                    g.DrawString(str1, drawFont, Brushes.White, localInfo);
                    size = g.MeasureString(closeInfo, drawFont);
                    localInfo.X = (int)(DisplayRectangle.Right - margin.Right - size.Width);
                    // The change value's colour is chosen from its value.
                    col = CommonHelper.DataToColor(tpInfo.FluctuationSpread, true, false);
                    using (var closeInfoB = new SolidBrush(col))
                    {
                        g.DrawString(closeInfo, drawFont, closeInfoB, localInfo);
                    }
                    localInfo.Y += (int)size.Height;
                }

                // The indicator list is drawn inside a clip region, so rows scrolled above or
                // below indexListRect are hidden. The previous clip is saved first and restored
                // afterwards.
                if (tpInfo.IndexTooltipList != null)
                {
                    var brush = new SolidBrush(Color.Transparent);
                    RectangleF rectf = new RectangleF();
                    var region = g.Clip;

                    //滑动显示技术指标的时候，要设置好显示区域
                    g.Clip = new Region(new Rectangle(indexListRect.X, indexListRect.Y, indexListRect.Width + RIGHTWIDTH,
                        indexListRect.Height));

                    // Shifts the whole list by the scroll offset; for example, an offset of -30
                    // draws every row 30 pixels higher, and the clip hides what moves above the
                    // area.
                    localInfo.Y += offsetHeight;

                    foreach (var indexTooltip in tpInfo.IndexTooltipList)
                    {

                        localInfo.Y += padding1.Top;
                        var indexInfo = CommonHelper.IndexTooltipInfo(indexTooltip);
                        var indexValue = indexTooltip.Value;
                        float maxHeight = 0;

                        // Both texts are measured with MaximumSize.Width as the wrap width, so
                        // long text can wrap; the row uses the taller of the two heights.
                        size = g.MeasureString(indexInfo, drawFont, MaximumSize.Width);
                        size1 = g.MeasureString(indexValue, drawFont, MaximumSize.Width);

                        maxHeight = size.Height > size1.Height ? size.Height : size1.Height;

                        col = CommonHelper.IndexTooltipColor(indexTooltip);
                        brush.Color = col;
                        rectf.X = ClientRectangle.X + margin.Left;
                        rectf.Y = localInfo.Y;
                        // A row with no value lets its label use the full list width plus the left
                        // margin; otherwise the label box is its own measured width.
                        rectf.Width = string.IsNullOrEmpty(indexValue) ? indexListRect.Width + margin.Left : size.Width;
                        rectf.Height = maxHeight;
                        g.DrawString(indexInfo, drawFont, brush, rectf);

                        brush.Color = Color.White;


                        //对齐屏幕
                        rectf.X = (int)(DisplayRectangle.Right - margin.Right - size1.Width);
                        rectf.Y = localInfo.Y;
                        rectf.Width = size1.Width;
                        rectf.Height = maxHeight;

                        g.DrawString(indexValue, drawFont, brush, rectf);


                        localInfo.Y += (int) size.Height;
                    }
                    // Puts back the clip saved before the list so later drawing isn't limited to
                    // the list area.
                    g.Clip = region;
                    brush.Dispose();
                }
            }
            drawFont.Dispose();
        }

        #endregion 绘制

        #region 自动计算窗口大小方法

        /// <summary>
        ///     根据左右轴文本大小自动计算窗口
        /// </summary>
        /// <param name="form"></param>
        public void ReCalcFormSize(Form form)
        {
            // Returns with no changes while the form is disposed, disposing or hidden, so sizes
            // and list bounds keep their old values.
            if (IsDisposed || Disposing || !Visible) return;
            offsetHeight = 0;
            // Width is bounded to 200..985 and height to the working area of this form's screen.
            // The same bounds are copied to the target form, so its final Width and Height are
            // clamped into them.
            MinimumSize = new Size(200, 150);
            MaximumSize = new Size(985, Screen.GetWorkingArea(this).Height);
            form.MinimumSize = MinimumSize;
            form.MaximumSize = MaximumSize;


            SizeF size = new SizeF(), size1 = new SizeF(), size2 = new SizeF();
            Graphics gphCtrl;
            string info, str0;
            Font font;

            // A Graphics from this form's handle, used only for measuring text and disposed at the
            // end.
            gphCtrl = Graphics.FromHwnd(Handle);


            // Width becomes the widest row (label width plus value width), starting from the left
            // margin. Height accumulates row heights plus gaps, starting from the top margin.
            size.Width = margin.Left;
            size.Height = margin.Top;

            // The first row is measured as date plus time text.
            info = string.Format("{0}{1}", ViewModel.ToolTipObj.DateInfo, ViewModel.ToolTipObj.TimeInfo);
            font = new Font(CyvaNix.Common.NormalCommon.AppFontFamily, 9);
            size1 = gphCtrl.MeasureString(info, font);

            if (size1.Width > size.Width)
            {
                size.Width = size1.Width;
            }
            size.Height += (int)size1.Height;
            size.Height += padding.Top;

            var tpInfo = ViewModel.ToolTipObj as TooltipObject;

            if (tpInfo != null)
            {
                if (tpInfo.HasKLine)
                {
                    //开盘价
                    var lowInfo = CommonHelper.FormatNumberString(tpInfo.Open, tpInfo.CodeID);
                    var str01 = "开盘";
                    size1 = gphCtrl.MeasureString(str01, font);
                    size2 = gphCtrl.MeasureString(lowInfo, font);
                    // Each row may widen the form: a 30-pixel label with a 50-pixel value needs
                    // 80, so a current width of 70 becomes 80, while 90 would stay 90.
                    if (size1.Width + size2.Width > size.Width)
                    {
                        size.Width = size1.Width + size2.Width;
                    }
                    // A row's height is the taller of its label and value, followed by the 2-pixel
                    // gap, matching the spacing OnPaint uses.
                    size.Height = (size.Height + (size1.Height > size2.Height ? size1.Height : size2.Height));
                    size.Height += padding.Top;
                    //最高价
                    var openInfo = CommonHelper.FormatNumberString(tpInfo.High, tpInfo.CodeID);

                    var str01Open = CommonHelper.HLTick(ViewModel.LastTimeType, "最高");
                    size1 = gphCtrl.MeasureString(str01Open, font);
                    size2 = gphCtrl.MeasureString(openInfo, font);
                    if (size1.Width + size2.Width > size.Width)
                    {
                        size.Width = size1.Width + size2.Width;
                    }
                    size.Height = size.Height + (size1.Height > size2.Height ? size1.Height : size2.Height);
                    //最低价
                    size.Height += padding.Top;
                    var closeInfo = CommonHelper.FormatNumberString(tpInfo.Low, tpInfo.CodeID);


                    var str01Close = CommonHelper.HLTick(ViewModel.LastTimeType, "最低");
                    size1 = gphCtrl.MeasureString(str01Close, font);
                    size2 = gphCtrl.MeasureString(closeInfo, font);
                    if (size1.Width + size2.Width > size.Width)
                    {
                        size.Width = size1.Width + size2.Width;
                    }
                    size.Height = size.Height + (size1.Height > size2.Height ? size1.Height : size2.Height);

                    size.Height += padding.Top;
                    //收盘价
                    var highInfo = CommonHelper.FormatNumberString(
                        tpInfo.Close, tpInfo.CodeID);

                    str0 = "收盘";
                    size1 = gphCtrl.MeasureString(str0, font);
                    size2 = gphCtrl.MeasureString(highInfo, font);
                    if (size1.Width + size2.Width > size.Width)
                    {
                        size.Width = size1.Width + size2.Width;
                    }
                    size.Height = size.Height + (size1.Height > size2.Height ? size1.Height : size2.Height);
                }
                // Price and average rows are measured under the same condition OnPaint uses to
                // draw them.
                if (!tpInfo.IsKline)
                {
                    //价格

                    size.Height += padding.Top;
                    var priceInfo = CommonHelper.FormatNumberString(tpInfo.Price,
                        tpInfo.CodeID);
                    var str01Price = "价格";
                    size1 = gphCtrl.MeasureString(str01Price, font);
                    size2 = gphCtrl.MeasureString(priceInfo, font);
                    if (size1.Width + size2.Width > size.Width)
                    {
                        size.Width = size1.Width + size2.Width;
                    }
                    size.Height = size.Height + (size1.Height > size2.Height ? size1.Height : size2.Height);

                    size.Height += padding.Top;
                    var averageInfo = CommonHelper.FormatNumberString(
                        tpInfo.AvgPrice, tpInfo.CodeID);
                    var str0N = "均价";
                    size1 = gphCtrl.MeasureString(str0N, font);
                    size2 = gphCtrl.MeasureString(averageInfo, font);
                    if (size1.Width + size2.Width > size.Width)
                    {
                        size.Width = size1.Width + size2.Width;
                    }
                    size.Height = size.Height + (size1.Height > size2.Height ? size1.Height : size2.Height);
                }
                // Volume, open-interest and change rows, measured with the same formatting as in
                // OnPaint so widths agree.
                if (tpInfo.IsShow)
                {
                    //成交量
                    size.Height += padding.Top;
                    var volumeInfo = CommonHelper.TurnOverFormatString0(tpInfo.Volume, tpInfo.CodeID);
                    var strVolume = "成交量";
                    size1 = gphCtrl.MeasureString(strVolume, font);
                    size2 = gphCtrl.MeasureString(volumeInfo, font);
                    if (size1.Width + size2.Width > size.Width)
                    {
                        size.Width = size1.Width + size2.Width;
                    }
                    size.Height = size.Height + (size1.Height > size2.Height ? size1.Height : size2.Height);

                    size.Height += padding.Top;
                    //持仓量
                    var openIntInfo = CommonHelper.TurnOverFormatString0(tpInfo.OpenInt, tpInfo.CodeID);
                    var strOpenInt = CommonHelper.OpenIntCaption(tpInfo.CodeID);
                    size1 = gphCtrl.MeasureString(strOpenInt, font);
                    size2 = gphCtrl.MeasureString(openIntInfo, font);
                    if (size1.Width + size2.Width > size.Width)
                    {
                        size.Width = size1.Width + size2.Width;
                    }
                    size.Height = size.Height + (size1.Height > size2.Height ? size1.Height : size2.Height);

                    size.Height += padding.Top;
                    //涨跌%
                    var closeInfo = string.Format("{0:P}", tpInfo.FluctuationSpread);
                    var strSpread = "涨跌%";
                    size1 = gphCtrl.MeasureString(strSpread, font);
                    size2 = gphCtrl.MeasureString(closeInfo, font);
                    if (size1.Width + size2.Width > size.Width)
                    {
                        size.Width = size1.Width + size2.Width;
                    }
                    size.Height = size.Height + (size1.Height > size2.Height ? size1.Height : size2.Height);
                }

                // The list's top is recorded before the gap is added: the height of the fixed rows
                // so far plus TitleHeight. indexHeight sums only the list rows, separately from
                // the form height.
                if (tpInfo.IndexTooltipList != null)
                {
                    float indexHeight = 0;
                    indexListRect.X = (int)this.ClientRectangle.X + margin.Left;
                    indexListRect.Y = (int)this.ClientRectangle.Y + (int)size.Height + TitleHeight;
                    size.Height += padding.Top;
                    foreach (var indexTooltip in tpInfo.IndexTooltipList)
                    {
                        string indexInfo = CommonHelper.IndexTooltipInfo(indexTooltip);
                        string indexValue = indexTooltip.Value;
                        size1 = gphCtrl.MeasureString(indexInfo, font, form.MaximumSize.Width);
                        size2 = gphCtrl.MeasureString(indexValue, font, form.MaximumSize.Width);
                        // rowHeight is measured from one "A" only while it is 1 or less; once set
                        // it keeps that value on later calls and becomes the wheel's scroll step.
                        if (rowHeight <= 1)
                        {
                            var FONT_H = gphCtrl.MeasureString("A", font, form.MaximumSize.Width);
                            rowHeight = (int)FONT_H.Height;
                        }

                        if (size1.Width + size2.Width > size.Width)
                        {
                            size.Width = size1.Width + size2.Width;
                        }

                        var height = size1.Height > size2.Height ? size1.Height : size2.Height;

                        size.Height += height + padding.Top;

                        indexHeight += height + padding.Top;
                    }

                    // Total list height, compared with indexListRect.Height to bound scrolling.
                    indexListTotalHeight = (int)indexHeight;
                }
            }
            // The title area is added to the height. Because MaximumSize was set on the form
            // above, a tall list is cut to the working-area height. That makes
            // indexListRect.Height smaller than indexListTotalHeight, so the list can be scrolled.
            form.Width = (int)size.Width;
            form.Height = (int)size.Height + TitleHeight;

            // The list area takes the form's final size, after the min/max clamping, and its
            // height is whatever lies below the recorded top.
            indexListRect.Width = form.Width;
            indexListRect.Height = form.Height - indexListRect.Y;
            font.Dispose();
            gphCtrl.Dispose();
        }

        #endregion 自动计算窗口大小方法

        #endregion 自定义函数

        #region 组件设计器生成的代码

        /// <summary>
        ///     清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container only on explicit disposal, then lets the base form
            // release the window.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows 窗体设计器生成的代码

        /// <summary>
        ///     设计器支持所需的方法 - 不要修改
        ///     使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // CrossHairWindow
            //
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Name = "CrossHairWindow";
            this.Text = "CrossHairWindow";
            this.ResumeLayout(false);

        }

        #endregion

        #endregion 组件设计器生成的代码
    }
}
