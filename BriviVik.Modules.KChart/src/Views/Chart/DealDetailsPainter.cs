/*
 * Paints a quote-details panel with GDI+: an optional bid/ask ladder, a block of labeled tick
 * fields for either futures or stocks, and a deal list below them. The painter owns one
 * DealDetailsHelper and passes it to the BidAskElementPainter and the DealListPainter in its
 * constructor. The helper therefore carries state that all three share: colors, pens, fonts,
 * sizes, the current tick, the deal list and the Top offset. Callers store data with UpdateData
 * and geometry with UpdateParameter, then call Paint. Painting itself rewrites helper.Top and
 * TickInfoHeight, so each drawing step reads what the previous one left. The deal list scroll
 * offset is moved by AdjustOffsetRows and ResetOffsetRows and is clamped on each change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BriviVik.Modules.KChart.Services;

namespace BriviVik.Modules.KChart.Views.Chart
{
    using BriviVik.Common;
    using BriviVik.Modules.Entities;
    using BriviVik.Modules.Services;
    using ZenleTec.Services;

    using CyvaNix.Common;

    /// <summary>
    /// Holds the one helper that both sub-painters share, so a new instance has to be created for
    /// each panel. Dispose releases that helper and drops both sub-painters.
    /// </summary>
    internal class DealDetailsPainter : IDisposable
    {
        #region 成员定义
        /// <summary>
        /// 高度调整行线
        /// </summary>
        private int lineY = Win32Helper.DpiH(42);
        /// <summary>
        /// 半宽
        /// </summary>
        private int halfWidth = Win32Helper.DpiW(130);
        /// <summary>
        /// 绘图助手
        /// </summary>
        private DealDetailsHelper helper = new DealDetailsHelper();
        /// <summary>
        /// 五档行情绘制
        /// </summary>
        private BidAskElementPainter bidAskElementPainter = new BidAskElementPainter();
        /// <summary>
        /// 成交列表帮助类
        /// </summary>
        private DealListPainter dealListPainter = new DealListPainter();
        /// <summary>
        /// 合约
        /// </summary>
        private TickDeepLevelEntity tickEntity { get => this.helper.TickEntity; }
        /// <summary>
        /// Collects the labeled rows of the tick block during a paint; DrawTickItems then renders
        /// them. Init is called with a fresh top position on every paint.
        /// </summary>
        private TickDetailsInfo tickInfo = new TickDetailsInfo();
        /// <summary>
        /// 表头宽度
        /// </summary>
        public int HeadWidth { get => this.helper.HeadWidth; }
        /// <summary>
        /// 卖买盘相关数据
        /// </summary>
        public BidAskTable BidAskTable { get => this.bidAskElementPainter.BidAskTable; }
        /// <summary>
        /// 成交列表位置
        /// </summary>
        public Point DealsLocation
        {
            // The location is stored in the shared helper, so the deal list painter and the border
            // drawing read the same value.
            get => this.helper.DealsLocation;
            set => this.helper.DealsLocation = value;
        }
        /// <summary>
        /// Point.IsEmpty is true only when X and Y are both 0, so a location of (0,0) is treated
        /// the same as no location. That hides the red border and shortens the vertical divider.
        /// </summary>
        public bool HasDealsListLocation { get => !this.helper.DealsLocation.IsEmpty; }
        /// <summary>
        /// 行数
        /// </summary>
        public int RowCount { get => this.helper.RowCount; set => this.helper.RowCount = value; }

        /// <summary>
        /// Backing field for TickInfoHeight. It is written at the end of each tick data paint and
        /// holds the pixel height of the tick block.
        /// </summary>
        private int tickInfoHeight = 0;
        public int TickInfoHeight
        {
            get => this.tickInfoHeight;
            set
            {
                // The comparison is taken before the value is stored. The value is then stored
                // before the event is raised, so handlers read the new height. Setting the same
                // height again raises nothing.
                var eventFlag = this.tickInfoHeight != value;
                this.tickInfoHeight = value;
                if (eventFlag)
                {
                    this.TickInfoHeightChanged?.Invoke();
                }
            }
        }
        /// <summary>
        /// Raised only when a paint produces a tick block height that differs from the previous
        /// one. It is a public field, so any subscriber may replace the delegate.
        /// </summary>
        public Action TickInfoHeightChanged;
        #endregion 成员定义

        #region 构造和析构
        /// <summary>
        /// 构造
        /// </summary>
        public DealDetailsPainter()
        {
            // Both sub-painters receive the same helper instance. Style colors, data and Top set
            // later through this class reach them without further calls.
            this.bidAskElementPainter.Init(this.helper);
            this.dealListPainter.Init(this.helper);
        }

        /// <summary>
        /// When true, Paint skips the bid/ask ladder and the tick block and draws only the deal
        /// list. UpdateParameter also uses it to put Top at 0.
        /// </summary>
        public bool IsOnlyShowDeals { get; set; }

        /// <summary>
        /// Upper bound used by ResetOffsetRows. When the scrolled-back rows plus the visible rows
        /// exceed it, the offset is cleared.
        /// </summary>
        public int MaxVisibleCount { get; set; }

        /// <summary>
        /// 价格标题显示方式
        /// </summary>
        public EDetailsType DetailsType { get; set; }

        /// <summary>
        /// 默认
        /// </summary>
        private bool IsDefaultType { get => this.DetailsType == EDetailsType.Default; }
        /// <summary>
        /// 交易控件
        /// </summary>
        private bool IsTraderType { get => this.DetailsType == EDetailsType.InTrader; }

        /// <summary>
        /// True for Default and InHandicap. In these two types the yellow code name line is drawn
        /// and the last price moves down to make room for it.
        /// </summary>
        private bool ShowCodeNameType { get => this.DetailsType == EDetailsType.Default || this.DetailsType == EDetailsType.InHandicap; }
        #endregion 构造和析构

        #region 样式
        /// <summary>
        /// 白色
        /// </summary>
        public void InitWhiteStyle()
        {
            // Light background theme. IsDarkText = true makes limit prices use the bold DataFontB
            // and is passed to the color helpers that pick rise and fall colors.
            this.helper.TextColor = Color.Black;
            this.helper.TitleColor = Color.FromArgb(0x3c, 0x3c, 0x3c);
            this.helper.Brush.Color = Color.Black;
            this.helper.LineColor = Color.DarkGray;
            this.helper.ColorRed = Color.DarkGray;
            this.helper.ColorRed2 = Color.FromArgb(0xff, 0xff, 0x3c, 0x3c);
            this.helper.ColorGreen = Color.FromArgb(0xff, 0, 0x78, 0x00);
            this.helper.ColorYellow = Color.FromArgb(0xff, 0x80, 0x20);
            this.helper.ColorCyan = Color.FromArgb(0x00, 0x78, 0x78);
            this.helper.IsDarkText = true;
        }
        /// <summary>
        /// 黑色
        /// </summary>
        public void InitDarkStyle()
        {
            // Dark background theme. It sets the same fields as InitWhiteStyle, so switching
            // themes fully overwrites the previous palette.
            this.helper.TextColor = Color.White;
            this.helper.TitleColor = Color.FromArgb(0xa5, 0xa5, 0xa5);
            this.helper.Brush.Color = Color.White;
            this.helper.LineColor = Color.FromArgb(0x3c, 0x3c, 0x3c);
            this.helper.ColorRed = Color.DarkGray;
            this.helper.ColorRed2 = Color.FromArgb(0xff, 0xff, 0x3c, 0x3c);
            this.helper.ColorGreen = Color.FromArgb(0xff, 0, 0xff, 0);
            this.helper.ColorYellow = Color.Yellow;
            this.helper.ColorCyan = Color.Cyan;
            this.helper.IsDarkText = false;
        }
        #endregion 样式

        #region 绘图
        /// <summary>
        /// 绘图
        /// </summary>
        /// <param name="g"></param>
        public void Paint(Graphics g)
        {
            // With a null Graphics nothing is drawn, and no layout state such as Top or
            // TickInfoHeight changes.
            if (g == null) return;
            if (!this.IsOnlyShowDeals)
            {
                // The ladder is skipped for contracts on the two exchanges that FilterCodes
                // matches. A null tick does not match, so Draw is still called with a null entity.
                if (!this.FilterCodes(this.tickEntity))
                {
                    this.bidAskElementPainter.Draw(g, this.tickEntity);
                }
            }
            // Runs even when the ladder was skipped, so the tick block and the deal list are
            // always attempted.
            this.DrawTickAndDeals(g);
        }

        private bool FilterCodes(TickDeepLevelEntity tickEntity)
        {
            // True only for a non-null tick whose CodeID exchange is one of the two listed
            // NativeExchange values. Any other exchange, or null, returns false.
            return tickEntity != null &&
                   (tickEntity.CodeID.exch == torsafen.NativeExchange.NConsolidated ||
                    tickEntity.CodeID.exch == torsafen.NativeExchange.NCommodity);
        }
        #endregion 绘图

        #region 数据相关
        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="deals"></param>
        /// <param name="tick"></param>
        public void UpdateData(List<DealEntity> deals, TickDeepLevelEntity tick)
        {
            // Only the references are stored. Nothing is redrawn until Paint is called again.
            this.helper.DealList = deals;
            this.helper.TickEntity = tick;
        }

        /// <summary>
        /// 窗口或行高度设置
        /// </summary>
        /// <param name="controlHeight"></param>
        /// <param name="normalOrder"></param>
        public void UpdateParameter(int controlHeight, bool normalOrder)
        {
            // Height is the full control height. It is also the lower end of the left border and
            // of the vertical divider when a deal list location is set.
            this.helper.Height = controlHeight;
            this.helper.NormalOrder = normalOrder;

            // Sets where the tick block starts. Trader mode reserves one row height. Otherwise Top
            // is 0 when only deals are shown, or lineY (42 DPI-scaled) to leave room for the
            // header lines. Paint later overwrites Top, so this must be called again before a
            // paint that needs the base value.
            if (IsTraderType)
            {
                this.helper.Top = this.helper.RowHeight;
            }
            else
            {
                this.helper.Top = this.IsOnlyShowDeals ? 0 : this.lineY;
            }
        }

        /// <summary>
        /// 调整偏移行数
        /// </summary>
        /// <param name="isDecrease"></param>
        public void AdjustOffsetRows(bool isDecrease)
        {
            // Decreasing scrolls one row further back (more negative). Every step goes through
            // CorrectOffsetRows, so the offset never leaves its valid range.
            this.helper.OffsetRows += isDecrease ? -1 : 1;
            this.CorrectOffsetRows();
        }
        /// <summary>
        /// 成交数据偏移行数纠错
        /// </summary>
        private void CorrectOffsetRows()
        {
            // count is how far back the list can scroll. With RowCount 20 and DealsCount 50 it is
            // -30. An offset of -35 becomes max(-35,-30) = -30, and min(0, -30) keeps -30. An
            // offset of +1 becomes 0. When the deals fit (DealsCount 15, count 5) the result is
            // always 0.
            var count = this.helper.RowCount - this.helper.DealsCount;
            this.helper.OffsetRows = Math.Min(0, Math.Max(this.helper.OffsetRows, count));
        }

        /// <summary>
        /// 重置偏移行数
        /// </summary>
        /// <param name="addRows">附加行数</param>
        public void ResetOffsetRows(int addRows)
        {
            // If keeping the current scroll would pass MaxVisibleCount, the view jumps back to the
            // newest rows. Example: offset -85, RowCount 20, MaxVisibleCount 100 gives 105 > 100,
            // so the offset becomes 0.
            if (Math.Abs(this.helper.OffsetRows) + this.helper.RowCount > this.MaxVisibleCount)
            {
                this.helper.OffsetRows = 0;
                return;
            }
            // At offset 0 the view stays on the newest rows. When scrolled back, the offset moves
            // further by addRows: -3 with 2 added rows becomes -5. No clamp is applied here.
            if (Math.Abs(this.helper.OffsetRows) > 0)
            {
                this.helper.OffsetRows -= addRows;
            }
        }
        #endregion 数据相关

        #region 事件处理
        internal void OnMouseMove(MouseEventArgs e)
        {
            // The null-conditional call makes the handler a no-op after Dispose has cleared the
            // sub-painter.
            this.bidAskElementPainter?.OnMouseMove(e);
        }
        internal void OnMouseDown(MouseEventArgs e)
        {
            this.bidAskElementPainter?.OnMouseDown(e);
        }

        internal void OnMouseLeave(EventArgs e)
        {
            this.bidAskElementPainter?.OnMouseLeave(e);
        }
        #endregion 事件处理

        #region Tick数据处理
        private void DrawTickAndDeals(Graphics g)
        {
            // The stock layout is chosen only when the tick is non-null and its CodeID reports a
            // stock contract. A null tick falls through to the futures path, which returns early
            // on null after initializing tickInfo.
            if (this.tickEntity?.CodeID.IsStockContract() == true)
            {
                if (!this.IsOnlyShowDeals)
                {
                    this.DrawStockTickDataLine(g);
                    this.DrawStockTickData(g);
                }
                // The deal list is drawn after the tick block, so it sees helper.Top as moved to
                // TickInfoHeight by the tick data step.
                this.dealListPainter.DrawStockDealsList(g, this.IsTraderType);
                return;
            }

            if (!this.IsOnlyShowDeals)
            {
                this.DrawFutureTickDataLine(g);
                this.DrawFutureTickData(g);
            }
            this.dealListPainter.DrawFutureDealsList(g);
        }

        /// <summary>
        /// 期货基础数据报价线
        /// </summary>
        /// <param name="g"></param>
        private void DrawFutureTickDataLine(Graphics g)
        {
            // The number of bid/ask rows decides where the two separators between the ask, bid and
            // tick sections fall.
            var bidCount = this.bidAskElementPainter.BidAskCount;
            // The base line sits one row down in trader mode, otherwise at lineY. Example: lineY
            // 42, RowHeight 20 and 5 levels give separators at 42, 142 and 242.
            var lineYDiff = this.IsTraderType ? this.helper.RowHeight : this.lineY;

            var dLineY = lineYDiff;
            var eLineY = lineYDiff;

            // 绘制边框和成交列表交界线
            if (this.HasDealsListLocation)
            {
                // Border and deal list boundary, drawn in ColorRed along the top edge and down the
                // left edge to the full control height.
                this.helper.Pen.Color = this.helper.ColorRed;
                g.DrawLine(this.helper.Pen, new Point(0, 0), new Point(this.HeadWidth, 0));
                g.DrawLine(this.helper.Pen, new Point(0, 0), new Point(0, this.helper.Height));
            }

            // The pen color is reset here, so the separators and the later vertical divider use
            // LineColor and not the border color.
            this.helper.Pen.Color = this.helper.LineColor;
            g.DrawLine(this.helper.Pen, new Point(0, dLineY), new Point(this.HeadWidth, dLineY));
            if (bidCount > 0)
            {
                // The first separator closes the first group of bidCount rows and the second
                // closes the next group. Both span HeadWidth.
                var y1 = eLineY + this.helper.RowHeight * bidCount;
                var y2 = eLineY + this.helper.RowHeight * bidCount * 2;
                g.DrawLine(this.helper.Pen, new Point(0, y1), new Point(this.HeadWidth, y1));
                g.DrawLine(this.helper.Pen, new Point(0, y2), new Point(this.HeadWidth, y2));
            }
        }

        /// <summary>
        /// 股票基础数据线
        /// </summary>
        /// <param name="g"></param>
        private void DrawStockTickDataLine(Graphics g)
        {
            // Uses the same geometry as the futures separator method: base line, then one and two
            // groups of BidCount rows below it.
            var BidCount = this.bidAskElementPainter.BidAskCount;
            var lineYDiff = this.IsTraderType ? this.helper.RowHeight : this.lineY;

            var dLineY = lineYDiff;
            var eLineY = lineYDiff;

            // 绘制边框和成交列表交界线
            if (this.HasDealsListLocation)
            {
                // Same red border on the top and left edges, drawn only when a deal list location
                // is set.
                this.helper.Pen.Color = this.helper.ColorRed;
                g.DrawLine(this.helper.Pen, new Point(0, 0), new Point(this.HeadWidth, 0));
                g.DrawLine(this.helper.Pen, new Point(0, 0), new Point(0, this.helper.Height));
            }

            this.helper.Pen.Color = this.helper.LineColor;
            g.DrawLine(this.helper.Pen, new Point(0, dLineY), new Point(this.HeadWidth, dLineY));
            if (BidCount > 0)
            {
                var y1 = eLineY + this.helper.RowHeight * BidCount;
                var y2 = eLineY + this.helper.RowHeight * BidCount * 2;
                g.DrawLine(this.helper.Pen, new Point(0, y1), new Point(this.HeadWidth, y1));
                g.DrawLine(this.helper.Pen, new Point(0, y2), new Point(this.HeadWidth, y2));
            }
        }

        /// <summary>
        /// 期货基础数据
        /// </summary>
        /// <param name="g"></param>
        private void DrawFutureTickData(Graphics g)
        {
            // The tick block starts at 0 in trader mode, otherwise at the current helper.Top.
            // halfWidth and HeadWidth split the block into two columns. This runs before the null
            // check, but TickInfoHeight is left unchanged when there is no tick.
            this.tickInfo.Init(this.IsTraderType ? 0 : this.helper.Top, this.helper.RowHeight, this.halfWidth, this.HeadWidth);

            if (this.tickEntity == null)
            {
                return;
            }

            // 数量数据处理
            var high = CommonHelper.FormatNumberString(this.tickEntity.High, this.tickEntity.CodeID);
            var low = CommonHelper.FormatNumberString(this.tickEntity.Low, this.tickEntity.CodeID);
            var last = CommonHelper.FormatNumberString(this.tickEntity.Last, this.tickEntity.CodeID);
            var avg = CommonHelper.FormatNumberString(this.tickEntity.AvgPrice, this.tickEntity.CodeID);
            var prePrice = CommonHelper.FormatNumberString(this.tickEntity.PreSettlePrice, this.tickEntity.CodeID);
            var open = CommonHelper.FormatNumberString(this.tickEntity.Open, this.tickEntity.CodeID);
            var upper = CommonHelper.FormatNumberString(this.tickEntity.UpperLimit, this.tickEntity.CodeID);
            var lower = CommonHelper.FormatNumberString(this.tickEntity.LowerLimit, this.tickEntity.CodeID);
            var upDiff = CommonHelper.FormatNumberString(this.tickEntity.FluctuationC, this.tickEntity.CodeID);
            // The '+' prefix is added only for a positive change. Zero and negative values keep
            // the text FormatNumberString returned.
            upDiff = this.tickEntity.FluctuationC > 0 ? "+" + upDiff : upDiff;
            // The standard P format multiplies by 100 and shows two decimals, so a spread of
            // 0.0123 is shown as 1.23 percent.
            var upPercent = $"{this.tickEntity.FluctuationCSpread:P}";
            var upPer = $"{this.tickEntity.FluctuationSpread:P}";
            var openInt = this.tickEntity.OpenInt.ToString();
            var openIntDiff = this.tickEntity.OpenIntChg.ToString();
            var totalVol = CommonHelper.TurnOverFormatString(this.tickEntity.TotalVol);
            var tickVol = CommonHelper.TurnOverFormatString(this.tickEntity.TickVol);
            string turnOver = CommonHelper.TurnOverFormatString(this.tickEntity.TurnOver);
            var outVol = CommonHelper.NumericToEmptyString(this.tickEntity.OutSideVol).ToString();
            var inVol = CommonHelper.NumericToEmptyString(this.tickEntity.InsideVol).ToString();

            int y;
            if (!this.IsTraderType)
            {
                var codeName = this.tickEntity.StrSymbolName + " " + this.tickEntity.Code;
                var customField = this.tickEntity.CustomField1;

                // Both widths are measured first so the code name can be limited to the width left
                // by the custom field, with a floor of 60.
                var size = g.MeasureString(codeName, this.helper.CodeFont);
                var customFieldSize = g.MeasureString(customField, this.helper.LastPriceFont);

                if (this.ShowCodeNameType)
                {
                    this.helper.Brush.Color = this.helper.ColorYellow;
                    RectangleF rect = new RectangleF(Win32Helper.DpiW(2), Win32Helper.DpiH(2), Math.Max(60, this.HeadWidth - customFieldSize.Width), size.Height);
                    g.DrawString(codeName, this.helper.CodeFont, this.helper.Brush, rect, this.helper.FmtTrim);
                    // The M mark starts just after the measured name width, pulled back by 2
                    // DPI-scaled pixels. Its box is measured with CodeFont but drawn with
                    // DataSmallFont.
                    if (this.tickEntity.CodeID.IsMainCode())
                    {
                        var mCode = "M";
                        RectangleF markRect = new RectangleF(rect.Left + size.Width - Win32Helper.DpiW(2), rect.Top, g.MeasureString(mCode, this.helper.CodeFont).Width, g.MeasureString(mCode, this.helper.CodeFont).Height);
                        this.helper.Brush.Color = this.helper.ColorRed2;
                        g.DrawString(mCode, this.helper.DataSmallFont, this.helper.Brush, markRect);
                    }
                }
                // The custom field is right-aligned inside HeadWidth with a 2-pixel margin, on the
                // same top line as the code name.
                RectangleF customFieldRect = new RectangleF(this.HeadWidth - customFieldSize.Width - Win32Helper.DpiW(2), Win32Helper.DpiH(2), customFieldSize.Width, customFieldSize.Height);
                this.helper.Brush.Color = this.helper.ColorCyan;
                g.DrawString(this.tickEntity.CustomField1, this.helper.LastPriceFont, this.helper.Brush, customFieldRect, this.helper.FmtFarTrim);
            }

            // The last price color comes from comparing Last against the tick through TickToColor
            // and follows the theme's IsDarkText.
            this.helper.Brush.Color = CommonHelper.TickToColor(this.tickEntity.Last, this.tickEntity, this.helper.IsDarkText);
            //高度偏移
            if (!this.IsTraderType)
            {
                var xOffset = Win32Helper.DpiW(2);
                // Gap between the header texts: 2 DPI-scaled pixels in Default, 6 otherwise.
                var hValue = Win32Helper.DpiW(this.IsDefaultType ? 2 : 6);
                var yOffset = Win32Helper.DpiH(this.IsTraderType ? 2 : 22);
                var size = g.MeasureString(last, this.helper.LastPriceFont);
                // The last price moves down to y 20 when the code name occupies the top line,
                // otherwise it starts at y 2.
                g.DrawString(last, this.helper.LastPriceFont, this.helper.Brush, xOffset, this.ShowCodeNameType ? Win32Helper.DpiH(20) : Win32Helper.DpiH(2));
                if (this.ShowCodeNameType)
                {
                    // The change text starts after the last price only when both share the lower
                    // line. Otherwise it starts at the left margin.
                    xOffset += (int)size.Width + hValue;
                }

                this.helper.Brush.Color = CommonHelper.DataToColor(Convert.ToDouble(this.tickEntity.FluctuationC), this.helper.IsDarkText);

                size = g.MeasureString(upDiff, this.helper.DataFont);
                g.DrawString(upDiff, this.helper.DataFont, this.helper.Brush, xOffset, yOffset);
                xOffset += (int)size.Width + hValue;

                size = g.MeasureString(upPercent, this.helper.DataFont);
                g.DrawString(upPercent, this.helper.DataFont, this.helper.Brush, xOffset, yOffset);
                xOffset += (int)size.Width + hValue;

                // The bracketed spread is clipped to the remaining width up to HeadWidth and
                // trimmed at character level, so it cannot run past the column.
                this.helper.Brush.Color = CommonHelper.DataToColor(Convert.ToDouble(this.tickEntity.FluctuationSpread), this.helper.IsDarkText);
                g.DrawString("(" + upPer + ")", this.helper.DataFont, this.helper.Brush, new RectangleF(xOffset, yOffset, this.HeadWidth - xOffset, size.Height), new StringFormat { Trimming = StringTrimming.Character });
            }

            // y saves Top before trader mode zeroes it. In trader mode that saved value becomes
            // TickInfoHeight and is written back, so Top ends where it started.
            y = this.helper.Top;
            // The light theme (IsDarkText) uses the bold data font for the limit prices.
            var limitPriceFont = this.helper.IsDarkText ? this.helper.DataFontB : this.helper.DataFont;

            if (this.IsTraderType)
            {
                this.helper.Top = 0;
                // Trader mode shows only the two limit price rows and no header.
                this.AddLimitPriceItems(0, upper, limitPriceFont, this.helper.ColorRed2);
                this.AddLimitPriceItems(1, lower, limitPriceFont, this.helper.ColorGreen);
            }
            else
            {
                // 有涨跌停板
                if (upper != CommonHelper.ZERO_TEXT)
                {
                    this.AddLimitPriceItems(0, upper, limitPriceFont, this.helper.ColorRed2);
                    this.AddLimitPriceItems(1, lower, limitPriceFont, this.helper.ColorGreen);
                }
                // 期货
                {
                    // The index selects the label from FutureItems, so each index must stay within
                    // that array. The order of the calls sets the order of the rows.
                    this.AddFutureItems(0, avg, this.helper.DataFont, CommonHelper.TickToColor(this.tickEntity.AvgPrice, this.tickEntity, this.helper.IsDarkText));
                    this.AddFutureItems(1, prePrice, this.helper.DataFont, CommonHelper.TickToColor(this.tickEntity.PreSettlePrice, this.tickEntity, this.helper.IsDarkText));
                    this.AddFutureItems(2, open, this.helper.DataFont, CommonHelper.DataToColor(this.tickEntity.Open, this.helper.IsDarkText));
                    this.AddFutureItems(3, high, this.helper.DataFont, CommonHelper.TickToColor(this.tickEntity.High, this.tickEntity, this.helper.IsDarkText));
                    this.AddFutureItems(4, turnOver, this.helper.DataFont, this.helper.ColorYellow);
                    this.AddFutureItems(5, low, this.helper.DataFont, CommonHelper.TickToColor(this.tickEntity.Low, this.tickEntity, this.helper.IsDarkText));
                    this.AddFutureItems(6, totalVol, this.helper.DataFont, CommonHelper.TickToColor(this.tickEntity.Last, this.tickEntity, this.helper.IsDarkText));
                    this.AddFutureItems(7, tickVol, this.helper.DataFont, this.helper.ColorYellow);
                    this.AddFutureItems(8, openInt, this.helper.DataFont, this.helper.ColorYellow);
                    this.AddFutureItems(9, openIntDiff, this.helper.DataFont, CommonHelper.DataToColor(this.tickEntity.OpenIntChg, this.helper.IsDarkText));
                    this.AddFutureItems(10, outVol, this.helper.DataFont, this.helper.ColorYellow);
                    this.AddFutureItems(11, inVol, this.helper.DataFont, CommonHelper.DataToColor(this.tickEntity.InsideVol, this.helper.IsDarkText));
                }
            }

            // The block height comes from tickInfo after all rows are added. Assigning it can
            // raise TickInfoHeightChanged. Top then moves below the block for the deal list and
            // for the next paint.
            this.TickInfoHeight = this.IsTraderType ? y : this.tickInfo.TickInfoHeight;
            this.helper.Top = this.TickInfoHeight;

            // 绘制竖线
            g.DrawLine(this.helper.Pen, new Point(this.halfWidth, y),
                                        new Point(this.halfWidth, this.HasDealsListLocation ? this.helper.Height : this.helper.Top));

            // Rows are only collected above; nothing is drawn until this call.
            this.DrawTickItems(g);
        }

        /// <summary>
        /// 股票基础数据
        /// </summary>
        /// <param name="g"></param>
        private void DrawStockTickData(Graphics g)
        {
            // Same start position rules as the futures block. The stock block lays out its own
            // item arrays, including the extended financial rows.
            this.tickInfo.Init(this.IsTraderType ? 0 : this.helper.Top, this.helper.RowHeight, this.halfWidth, this.HeadWidth);

            if (this.tickEntity == null)
            {
                return;
            }

            // 数量数据处理
            string code = $"{this.tickEntity.Code}.{this.tickEntity.Exch}";

            // Same price fields as the futures block, except that the previous price comes from
            // PreClosePrice instead of PreSettlePrice.
            var high = CommonHelper.FormatNumberString(this.tickEntity.High, this.tickEntity.CodeID);
            var low = CommonHelper.FormatNumberString(this.tickEntity.Low, this.tickEntity.CodeID);
            var last = CommonHelper.FormatNumberString(this.tickEntity.Last, this.tickEntity.CodeID);
            var avg = CommonHelper.FormatNumberString(this.tickEntity.AvgPrice, this.tickEntity.CodeID);
            var prePrice = CommonHelper.FormatNumberString(this.tickEntity.PreClosePrice, this.tickEntity.CodeID);
            var open = CommonHelper.FormatNumberString(this.tickEntity.Open, this.tickEntity.CodeID);
            var upper = CommonHelper.FormatNumberString(this.tickEntity.UpperLimit, this.tickEntity.CodeID);
            var lower = CommonHelper.FormatNumberString(this.tickEntity.LowerLimit, this.tickEntity.CodeID);

            var upDiff = CommonHelper.FormatNumberString(this.tickEntity.FluctuationC, this.tickEntity.CodeID);
            upDiff = this.tickEntity.FluctuationC > 0 ? "+" + upDiff : upDiff;
            var upPercent = $"{this.tickEntity.FluctuationCSpread:P}";

            var totalVol = CommonHelper.TurnOverFormatString(this.tickEntity.TotalVol);
            var tickVol = CommonHelper.TurnOverFormatString(this.tickEntity.TickVol);
            var qtyRange = this.tickEntity.QuantityRange.ToString();
            string turnOver = CommonHelper.TurnOverFormatString(this.tickEntity.TurnOver);
            var outVol = CommonHelper.NumericToEmptyString(this.tickEntity.OutSideVol).ToString();
            var inVol = CommonHelper.NumericToEmptyString(this.tickEntity.InsideVol).ToString();

            // Total volume multiplied by the contract's HandShares. It is passed to every
            // financial lookup along with the last price.
            var totalCapital = this.tickEntity.TotalVol * this.tickEntity.GetContractProperty().HandShares;
            // Each lookup uses the code.exchange key built above and a field name known to
            // FinanceInfoService.
            var turnoverRate = FinanceInfoService.Instance.GetStockFinancialDatas(code, "换手率", totalCapital, this.tickEntity.Last);
            var shareDividend = FinanceInfoService.Instance.GetStockFinancialDatas(code, "每股净资产", totalCapital, this.tickEntity.Last);
            var roe = FinanceInfoService.Instance.GetStockFinancialDatas(code, "加权净资产收益率", totalCapital, this.tickEntity.Last);
            var eps = FinanceInfoService.Instance.GetStockFinancialDatas(code, "每股收益", totalCapital, this.tickEntity.Last);
            var pe = FinanceInfoService.Instance.GetStockFinancialDatas(code, "市盈率", totalCapital, this.tickEntity.Last);
            var totalShareCapital = FinanceInfoService.Instance.GetStockFinancialDatas(code, "总股本", totalCapital, this.tickEntity.Last);
            var totalMarketValueCapital = FinanceInfoService.Instance.GetStockFinancialDatas(code, "A股总市值", totalCapital, this.tickEntity.Last);
            var negotiableShares = FinanceInfoService.Instance.GetStockFinancialDatas(code, "流通A股", totalCapital, this.tickEntity.Last);
            var negotiableCapitalCapital = FinanceInfoService.Instance.GetStockFinancialDatas(code, "A股流通市值", totalCapital, this.tickEntity.Last);

            var turnoverRateStr = $"{(CommonHelper.NumericToEmptyString(turnoverRate, false)):P}";
            var shareDividendStr = $"{(CommonHelper.NumericToEmptyString(shareDividend, false)):F2}元";
            // The ROE value is divided by 100 before the P format, so a stored 12.5 is shown as
            // 12.50 percent.
            var roeStr = $"{(CommonHelper.NumericToEmptyString(roe / 100, false)):P}";
            var epsStr = $"{(CommonHelper.NumericToEmptyString(eps, false)):F2}元";
            var peStr = $"{(CommonHelper.NumericToEmptyString(pe, false)):F2}";
            // The share count and market value fields use the same turnover formatting as volumes.
            var totalShareCapitalStr = CommonHelper.TurnOverFormatString(totalShareCapital);
            var totalMarketValueCapitalStr = CommonHelper.TurnOverFormatString(totalMarketValueCapital);
            var negotiableSharesStr = CommonHelper.TurnOverFormatString(negotiableShares);
            var negotiableCapitalCapitalStr = CommonHelper.TurnOverFormatString(negotiableCapitalCapital);

            int y;
            if (!this.IsTraderType)
            {
                var codeName = this.tickEntity.StrSymbolName + " " + this.tickEntity.Code;
                var customField = this.tickEntity.CustomField1;

                var size = g.MeasureString(codeName, this.helper.CodeFont);
                var customFieldSize = g.MeasureString(customField, this.helper.LastPriceFont);

                if (this.ShowCodeNameType)
                {
                    // Same header as the futures path, minus the M mark.
                    RectangleF rect = new RectangleF(Win32Helper.DpiW(2), Win32Helper.DpiH(2), Math.Max(60, this.HeadWidth - customFieldSize.Width), size.Height);
                    this.helper.Brush.Color = this.helper.ColorYellow;
                    g.DrawString(codeName, this.helper.CodeFont, this.helper.Brush, rect, this.helper.FmtTrim);
                }
                RectangleF customFieldRect = new RectangleF(this.HeadWidth - customFieldSize.Width - Win32Helper.DpiW(2), Win32Helper.DpiH(2), customFieldSize.Width, customFieldSize.Height);
                this.helper.Brush.Color = this.helper.ColorCyan;
                g.DrawString(this.tickEntity.CustomField1, this.helper.LastPriceFont, this.helper.Brush, customFieldRect, this.helper.FmtFarTrim);
            }

            this.helper.Brush.Color = CommonHelper.TickToColor(this.tickEntity.Last, this.tickEntity, this.helper.IsDarkText);
            //高度偏移
            if (!this.IsTraderType)
            {
                var xOffset = Win32Helper.DpiW(2);
                var hValue = Win32Helper.DpiW(this.IsDefaultType ? 2 : 6);
                var yOffset = Win32Helper.DpiH(this.IsTraderType ? 2 : 22);
                var size = g.MeasureString(last, this.helper.LastPriceFont);
                g.DrawString(last, this.helper.LastPriceFont, this.helper.Brush, xOffset, this.ShowCodeNameType ? Win32Helper.DpiH(20) : Win32Helper.DpiH(2));
                if (this.ShowCodeNameType)
                {
                    xOffset += (int)size.Width + hValue;
                }

                this.helper.Brush.Color = CommonHelper.DataToColor(Convert.ToDouble(this.tickEntity.FluctuationC), this.helper.IsDarkText);

                size = g.MeasureString(upDiff, this.helper.DataFont);
                g.DrawString(upDiff, this.helper.DataFont, this.helper.Brush, xOffset, yOffset);
                xOffset += (int)size.Width + hValue;

                // Unlike the futures path, the percent is colored by its own spread and clipped
                // with FmtTrim to the remaining header width.
                this.helper.Brush.Color = CommonHelper.DataToColor(Convert.ToDouble(this.tickEntity.FluctuationCSpread), this.helper.IsDarkText);
                size = g.MeasureString(upPercent, this.helper.DataFont);
                g.DrawString(upPercent, this.helper.DataFont, this.helper.Brush, new RectangleF(xOffset, yOffset, this.HeadWidth - xOffset, size.Height), this.helper.FmtTrim);

                // 状态
                if (this.tickEntity.StatusDesc > 0)
                {
                    xOffset += (int)size.Width + hValue;
                    this.helper.Brush.Color = this.helper.TextColor;

                    var status = this.tickEntity.GetMarketStatus();
                    g.DrawString(
                        status,
                        this.helper.DataFont,
                        this.helper.Brush,
                        new RectangleF(xOffset, yOffset, this.HeadWidth - xOffset - hValue, size.Height),
                        this.helper.FmtFarTrim);
                }
            }

            // Same save-and-restore of Top around trader mode as in the futures path.
            y = this.helper.Top;
            var limitPriceFont = this.helper.IsDarkText ? this.helper.DataFontB : this.helper.DataFont;

            if (this.IsTraderType)
            {
                this.helper.Top = 0;
                this.AddLimitPriceItems(0, upper, limitPriceFont, this.helper.ColorRed2);
                this.AddLimitPriceItems(1, lower, limitPriceFont, this.helper.ColorGreen);
            }
            else
            {
                // 有涨跌停板
                if (upper != CommonHelper.ZERO_TEXT)
                {
                    this.AddLimitPriceItems(0, upper, limitPriceFont, this.helper.ColorRed2);
                    this.AddLimitPriceItems(1, lower, limitPriceFont, this.helper.ColorGreen);
                }
                // 现货
                {
                    this.AddStockItems(0, avg, this.helper.DataFont, CommonHelper.TickToColor(this.tickEntity.AvgPrice, this.tickEntity, this.helper.IsDarkText));
                    this.AddStockItems(1, prePrice, this.helper.DataFont, CommonHelper.TickToColor(this.tickEntity.PreClosePrice, this.tickEntity, this.helper.IsDarkText));
                    this.AddStockItems(2, open, this.helper.DataFont, CommonHelper.DataToColor(this.tickEntity.Open, this.helper.IsDarkText));
                    this.AddStockItems(3, high, this.helper.DataFont, CommonHelper.TickToColor(this.tickEntity.High, this.tickEntity, this.helper.IsDarkText));
                    this.AddStockItems(4, turnOver, this.helper.DataFont, this.helper.ColorYellow);
                    this.AddStockItems(5, low, this.helper.DataFont, CommonHelper.TickToColor(this.tickEntity.Low, this.tickEntity, this.helper.IsDarkText));
                    this.AddStockItems(6, totalVol, this.helper.DataFont, CommonHelper.TickToColor(this.tickEntity.Last, this.tickEntity, this.helper.IsDarkText));
                    this.AddStockItems(7, turnoverRateStr, this.helper.DataFont, this.helper.ColorYellow);
                    this.AddStockItems(8, tickVol, this.helper.DataFont, this.helper.ColorYellow);
                    // The quantity range value takes its color from OpenIntChg through
                    // DataToColor.
                    this.AddStockItems(9, qtyRange, this.helper.DataFont, CommonHelper.DataToColor(this.tickEntity.OpenIntChg, this.helper.IsDarkText));
                    this.AddStockItems(10, outVol, this.helper.DataFont, this.helper.ColorYellow);
                    this.AddStockItems(11, inVol, this.helper.DataFont, CommonHelper.DataToColor(this.tickEntity.InsideVol, this.helper.IsDarkText));
                    // The eight extended financial rows appear only when total share capital
                    // formats to a non-zero text.
                    if (totalShareCapitalStr != CommonHelper.ZERO_TEXT)
                    {
                        this.AddStockItemsEx(0, shareDividendStr, this.helper.DataFont, this.helper.ColorYellow);
                        this.AddStockItemsEx(1, roeStr, this.helper.DataFont, this.helper.ColorYellow);
                        this.AddStockItemsEx(2, epsStr, this.helper.DataFont, this.helper.ColorYellow);
                        this.AddStockItemsEx(3, peStr, this.helper.DataFont, this.helper.ColorYellow);
                        this.AddStockItemsEx(4, totalShareCapitalStr, this.helper.DataFont, this.helper.ColorYellow);
                        this.AddStockItemsEx(5, totalMarketValueCapitalStr, this.helper.DataFont, this.helper.ColorYellow);
                        this.AddStockItemsEx(6, negotiableSharesStr, this.helper.DataFont, this.helper.ColorYellow);
                        this.AddStockItemsEx(7, negotiableCapitalCapitalStr, this.helper.DataFont, this.helper.ColorYellow);
                    }
                }
            }

            // Same final step as the futures path: publish the block height, move Top under it,
            // then draw the divider and the items.
            this.TickInfoHeight = this.IsTraderType ? y : this.tickInfo.TickInfoHeight;
            this.helper.Top = this.TickInfoHeight;

            // 绘制竖线
            g.DrawLine(this.helper.Pen, new Point(this.halfWidth, y),
                                        new Point(this.halfWidth, this.HasDealsListLocation ? this.helper.Height : this.helper.Top));

            this.DrawTickItems(g);
        }


        private void DrawTickItems(Graphics g)
        {
            // Each item draws its title on the left in TitleColor. Its value is drawn in the
            // item's own color at item.Left with FmtFar.
            foreach (var item in this.tickInfo.TickDataItems)
            {
                this.helper.Brush.Color = this.helper.TitleColor;
                g.DrawString(item.Title, item.Font, this.helper.Brush, item.TitleLeft, item.Top);
                this.helper.Brush.Color = item.Color;
                g.DrawString(item.Text, item.Font, this.helper.Brush, item.Left, item.Top, this.helper.FmtFar);
            }
        }

        private void AddLimitPriceItems(int index, string text, Font font, Color color)
        {
            // Limit price rows take their titles from tickInfo.LimitPrice, by index 0 for the
            // upper and 1 for the lower limit.
            this.AddItem(this.tickInfo.LimitPrice, index, text, font, color);
        }
        private void AddFutureItems(int index, string text, Font font, Color color)
        {
            this.AddItem(this.tickInfo.FutureItems, index, text, font, color);
        }
        private void AddStockItems(int index, string text, Font font, Color color)
        {
            this.AddItem(this.tickInfo.StockItems, index, text, font, color);
        }

        private void AddStockItemsEx(int index, string text, Font font, Color color)
        {
            this.AddItem(this.tickInfo.StockItemsEx, index, text, font, color);
        }
        private void AddItem(string[] titles, int index, string text, Font font, Color color)
        {
            // The index selects the label, so an index outside the title array throws
            // IndexOutOfRangeException before any item is added.
            var title = titles[index];
            this.tickInfo.AddItem(title, text, font, color);
        }
        #endregion Tick数据处理

        #region IDisposable Support
        /// <summary>
        /// Makes the cleanup run at most once, however many times Dispose is called.
        /// </summary>
        private bool disposedValue = false;
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                // Runs for both values of disposing. No finalizer is shown, so the only path here
                // is the public Dispose.
                this.TidyUp();
                this.disposedValue = true;
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
        }

        private void TidyUp()
        {
            // Disposes the shared helper. The sub-painters are dropped rather than disposed, and
            // the mouse handlers then do nothing because of their null-conditional calls.
            this.helper.Dispose();
            this.dealListPainter = null;
            this.bidAskElementPainter = null;
        }
        #endregion
    }
}
