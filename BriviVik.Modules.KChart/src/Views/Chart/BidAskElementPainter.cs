/*
 * Builds and paints an order-book panel: up to ten sell levels stacked above up to ten buy levels,
 * each row showing a level label, price, volume and volume change. Draw first calls
 * CreateBidAskItems, which rebuilds the rows in BidAskTable, records their vertical extent and
 * moves the shared DealDetailsHelper.Top cursor below them. Draw then paints every row with the
 * helper's shared brush, fonts and formats. Mouse handlers only store the pointer position and
 * clicked side, and the buy or sell hover overlay is worked out from that position during the next
 * Draw. Init must come before Draw, since helper is dereferenced there without a check.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using CyvaNix.Common;

namespace BriviVik.Modules.KChart.Views.Chart
{
    internal class BidAskElementPainter
    {
        private DealDetailsHelper helper;
        /// <summary>
        /// Last pointer position inside the row area, or the (-1,-1) sentinel after leaving; Draw
        /// reads it to set each row's hover state.
        /// </summary>
        private Point mousePosition;
        /// <summary>
        /// Ten labels per side, indexed by level; their length is MaxBidAskCount and caps how many
        /// levels are built.
        /// </summary>
        private readonly string[] labelBuy5 = { "买一", "买二", "买三", "买四", "买五", "买六", "买七", "买八", "买九", "买十" };
        private readonly string[] labelSell5 = { "卖一", "卖二", "卖三", "卖四", "卖五", "卖六", "卖七", "卖八", "卖九", "卖十" };

        /// <summary>
        /// Overlay captions: this pair is used when tickEntity.IsStock is false, the STOCK_ pair
        /// when it is true.
        /// </summary>
        private readonly string BUY_TEXT = "买开";
        private readonly string SELL_TEXT = "卖开";
        private readonly string STOCK_BUY_TEXT = "买入";
        private readonly string STOCK_SELL_TEXT = "卖出";
        /// <summary>
        /// Measured in place of an empty change string, so the layout still reserves width for a
        /// change.
        /// </summary>
        private readonly string DEFAULT_DIFF = "+0";

        internal BidAskTable BidAskTable { get; } = new BidAskTable();
        internal int MaxBidAskCount => labelBuy5.Length;
        /// <summary>
        /// Reads the helper's own TickEntity, not the entity passed to Draw: 0 when helper or
        /// TickEntity is null, otherwise the entity's count capped at ten.
        /// </summary>
        internal int BidAskCount => Math.Min(helper?.TickEntity == null ? 0 : helper.TickEntity.BidAskCount, MaxBidAskCount);
        /// <summary>
        /// Vertical extent of the last built rows, used by OnMouseMove as the hit area; both keep
        /// their old values when a build returns early.
        /// </summary>
        private int top;
        private int bottom;

        public BidAskElementPainter()
        {   
        }

        public void Init(DealDetailsHelper helper)
        {
            this.helper = helper;
        }

        /// <summary>
        /// Rebuilds every row and works out two shared right edges as running minima over all rows,
        /// so one edge fits the widest text. PriceRight starts at half of HeadWidth and drops to
        /// HeadWidth minus (volume width + change width) when that is smaller: with HeadWidth 260,
        /// volume 40 wide and change 30 wide, 190 is larger, so 130 stays. VolumeRight starts
        /// DpiW(50) left of priceRight and drops to priceRight minus the widest change text.
        /// </summary>
        private void CreateBidAskItems(Graphics g, TickDeepLevelEntity tickEntity)
        {
            BidAskTable.Clear();
            // Empty input clears the table and leaves helper.Top, top and bottom unchanged.
            if (tickEntity == null || tickEntity.BidAskCount <= 0)
            {
                return;
            }
            
            var priceRight = helper.HeadWidth - Win32Helper.DpiW(2);
            var volRight = helper.HeadWidth/2;

            var countMeasure = priceRight - Win32Helper.DpiW(50);

            var top = helper.Top;
            var count = Math.Min(tickEntity.BidAskCount, MaxBidAskCount);
            this.top = top;
            // Sell levels are added deepest first, so sell level 0 lands directly above buy level
            // 0; with count 5 the sell rows come in the order i = 4, 3, 2, 1, 0.
            for (var i = count - 1; i >= 0; i--)
            {
                var price = tickEntity.GetBidAsk(i, false, false);
                var volume = tickEntity.GetBidAsk(i, false, true);
                var priceStr = CommonHelper.FormatNumberString(price, tickEntity.CodeID);
                var volStr = CommonHelper.NumericToEmptyString(volume, true).ToString();
                var diffStr = tickEntity.GetBidAskDiffStr(i, false);
                // The leading space is measured with the volume, so the price column keeps a gap
                // from it.
                var volMeasure = g.MeasureString(" " + volStr, helper.DataFont);
                var diffMeasure = g.MeasureString(string.IsNullOrEmpty(diffStr) ? DEFAULT_DIFF : diffStr, helper.DataFont);

                countMeasure = Math.Min(countMeasure, priceRight - (int)diffMeasure.Width);
                volRight = Math.Min(helper.HeadWidth - ((int)volMeasure.Width + (int)diffMeasure.Width), volRight);
                var bidAskRow = new BidAskRow();
                bidAskRow.Title = labelSell5[i];
                bidAskRow.Price = price;
                bidAskRow.PriceStr = priceStr;
                bidAskRow.Volume = volStr;
                bidAskRow.VolDiff = diffStr;
                bidAskRow.PriceColor = CommonHelper.TickToColor(price, tickEntity, helper.IsDarkText);
                bidAskRow.VolDiffColor = CommonHelper.DataToColor(tickEntity.GetBidAskDiff(i, false), helper.IsDarkText);
                bidAskRow.Top = top;
                // Overwritten on every row; because both values only shrink, the last assignment
                // holds the minimum over all rows.
                BidAskTable.PriceRight = volRight;
                BidAskTable.VolumeRight = countMeasure;
                BidAskTable.AddRow(bidAskRow);
                // Each row sits one RowHeight below the one before, and the buy loop carries on
                // from where the sell loop stopped.
                top += helper.RowHeight;
            }

            for (var i = 0; i < count; i++)
            {
                var price = tickEntity.GetBidAsk(i, true, false);
                var volume = tickEntity.GetBidAsk(i, true, true);
                var priceStr = CommonHelper.FormatNumberString(price, tickEntity.CodeID);
                var volStr = CommonHelper.NumericToEmptyString(volume, true).ToString();
                var diffStr = tickEntity.GetBidAskDiffStr(i, true);
                var volMeasure = g.MeasureString(" " + volStr, helper.DataFont);
                var diffMeasure = g.MeasureString(string.IsNullOrEmpty(diffStr) ? DEFAULT_DIFF : diffStr, helper.DataFont);

                countMeasure = Math.Min(countMeasure, priceRight - (int)diffMeasure.Width);
                volRight = Math.Min(helper.HeadWidth - ((int)volMeasure.Width + (int)diffMeasure.Width), volRight);
                var bidAskRow = new BidAskRow();
                bidAskRow.IsBid = true;
                bidAskRow.Title = labelBuy5[i];
                bidAskRow.Price = price;
                bidAskRow.PriceStr = priceStr;
                bidAskRow.Volume = volStr;
                bidAskRow.VolDiff = diffStr;
                bidAskRow.PriceColor = CommonHelper.TickToColor(price, tickEntity, helper.IsDarkText);
                bidAskRow.VolDiffColor = CommonHelper.DataToColor(tickEntity.GetBidAskDiff(i, true), helper.IsDarkText);
                bidAskRow.Top = top;
                BidAskTable.PriceRight = volRight;
                BidAskTable.VolumeRight = countMeasure;
                BidAskTable.AddRow(bidAskRow);
                top += helper.RowHeight;
            }

            // Hands the next free y back to the helper so later painters start below the table,
            // and keeps it as the hit-test bottom.
            helper.Top = top;
            bottom = top;
        }

        /// <summary>
        /// tickEntity must not be null, since IsStock is read from it after the rows are built.
        /// </summary>
        public void Draw(Graphics g, TickDeepLevelEntity tickEntity)
        {
            // Horizontal gradient of red or green, alpha 64 at both edges and 100 in the middle;
            // the Color.Empty end colours are replaced by the blend, and callers dispose the
            // brush.
            LinearGradientBrush GetLinearBrush(Rectangle rect, bool isRed)
            {
                var brs = new LinearGradientBrush(rect, Color.Empty, Color.Empty, LinearGradientMode.Horizontal);
                if (isRed)
                {
                    brs.InterpolationColors = new ColorBlend
                    {
                        Colors = new[]
                        {
                            Color.FromArgb(64, 255, 0, 0),
                            Color.FromArgb(100, 255, 0, 0),
                            Color.FromArgb(64, 255, 0, 0),
                        },
                        Positions = new[] {0.0f, 0.5f, 1.0f},
                    };
                }
                else
                {
                    brs.InterpolationColors = new ColorBlend
                    {
                        Colors = new[]
                        {
                            Color.FromArgb(64, 0, 255, 0),
                            Color.FromArgb(100, 0, 255, 0),
                            Color.FromArgb(64, 0, 255, 0),
                        },
                        Positions = new[] {0.0f, 0.5f, 1.0f},
                    };
                }
                return brs;
            }

            CreateBidAskItems(g, tickEntity);
            var priceRight = helper.HeadWidth - Win32Helper.DpiW(2);
            
            //买卖盘
            var isStock = tickEntity.IsStock;
            var buyText = isStock ? STOCK_BUY_TEXT : BUY_TEXT;
            var sellText = isStock ? STOCK_SELL_TEXT : SELL_TEXT;

            // A row is hovered only when the pointer's y lies strictly inside its band (Top 100,
            // RowHeight 18: y 101 to 117). Left of PriceRight is the buy side, otherwise the sell
            // side. The hovered row becomes CurrentBidAsk; rows outside are reset to null, but
            // CurrentBidAsk is not cleared here.
            void SetHoverItem(BidAskRow item, Point pt)
            {
                if (pt.Y > item.Top && pt.Y < item.Top + helper.RowHeight)
                {
                    item.IsHoverBuy = pt.X < BidAskTable.PriceRight;
                    BidAskTable.CurrentBidAsk = item;
                }
                else
                {
                    item.IsHoverBuy = null;
                }
            }

            // Runs after the row's text, so the overlay covers it: a red band with the buy caption
            // from x 0 to PriceRight, or a green band with the sell caption from PriceRight to
            // HeadWidth, with the caption raised by Offset2.
            void DrawHoverItem(BidAskRow item)
            {
                if (item.IsHoverBuy != null)
                {
                    if (item.IsHoverBuy == true)
                    {
                        var bgRect = Rectangle.FromLTRB(0, item.Top, BidAskTable.PriceRight, item.Top + helper.RowHeight);
                        using (var brs = GetLinearBrush(bgRect, true))
                        {
                            g.FillRectangle(brs, bgRect);
                        }
                        helper.Brush.Color = helper.TextColor;
                        bgRect.Y -= helper.Offset2;
                        g.DrawString(buyText, helper.CodeFont, helper.Brush, bgRect, helper.FmtCenter);
                    }
                    else
                    {
                        var bgRect = Rectangle.FromLTRB(BidAskTable.PriceRight, item.Top, helper.HeadWidth, item.Top + helper.RowHeight);
                        using (var brs = GetLinearBrush(bgRect, false))
                        {
                            g.FillRectangle(brs, bgRect);
                        }
                        helper.Brush.Color = helper.TextColor;
                        bgRect.Y -= helper.Offset2;
                        g.DrawString(sellText, helper.CodeFont, helper.Brush, bgRect, helper.FmtCenter);
                    }
                }
            }

            // Hover state is set before each row's text is drawn, because the volume colour
            // depends on it.
            foreach (var item in BidAskTable.BidAskRows)
            {
                SetHoverItem(item, mousePosition);

                var top = item.Top;

                // helper.Brush is shared, so its colour is set before every string.
                helper.Brush.Color = helper.TitleColor;
                g.DrawString(item.Title, helper.DataFont, helper.Brush, helper.Offset2, top);

                helper.Brush.Color = item.PriceColor;
                g.DrawString(item.PriceStr, helper.DataFont, helper.Brush, BidAskTable.PriceRight, top, helper.FmtFar);

                // Volume drops to alpha 32 only while the row's sell side is hovered; otherwise it
                // stays full yellow.
                helper.Brush.Color = item.IsHoverBuy == null || item.IsHoverBuy == true
                    ? helper.ColorYellow : Color.FromArgb(32, helper.ColorYellow);
                g.DrawString(item.Volume, helper.DataFont, helper.Brush, BidAskTable.VolumeRight, top, helper.FmtFar);

                helper.Brush.Color = item.VolDiffColor;
                g.DrawString(item.VolDiff, helper.DataFont, helper.Brush, priceRight, top, helper.FmtFar);

                DrawHoverItem(item);
            }
        }

        /// <summary>
        /// Stores the pointer only inside the box from x 0 to HeadWidth and y top to bottom, with
        /// the right and bottom edges excluded; anywhere else acts as leaving.
        /// </summary>
        internal void OnMouseMove(MouseEventArgs e)
        {
            if (Rectangle.FromLTRB(0, top, helper.HeadWidth, bottom).Contains(e.Location))
            {
                mousePosition = e.Location;
            }
            else
            {
                OnMouseLeave(e);
            }
        }

        internal void OnMouseLeave(System.EventArgs e)
        {
            mousePosition = new Point(-1, -1);
            BidAskTable.CurrentBidAsk = null;
        }

        internal void OnMouseDown(MouseEventArgs e)
        {
            // Decided from x alone: x equal to PriceRight counts as buy here, while hover puts
            // that same x on the sell side.
            BidAskTable.IsClickBuy = e.X <= BidAskTable.PriceRight;
        }
    }
}
