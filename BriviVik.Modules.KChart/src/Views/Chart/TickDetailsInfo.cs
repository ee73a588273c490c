/*
 * Lays out and paints the text panels beside a chart. TickDetailsInfo places title/value pairs in
 * a two-column grid that fills row by row and tracks how tall the grid has grown. DetailsItem
 * holds one placed pair. DealListPainter draws the trade list for futures with five columns or
 * stocks with three. It first draws the grid lines and the optional header, which yields the y
 * where rows start, then draws the rows. Init must run before drawing, because every position,
 * colour, font and the deal list come from the DealDetailsHelper, and drawing writes the visible
 * row count back into that helper.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using BriviVik.Modules.Entities;
using CyvaNix.Common;
using BriviVik.Common;
using BriviVik.Modules.KChart.Views.Chart;
using BriviVik.Modules.KChart.Services;

namespace BriviVik.Modules.KChart.Views.Chart
{
    internal class TickDetailsInfo
    {
        public List<DetailsItem> TickDataItems { get; } = new List<DetailsItem>();
        /// <summary>
        /// Pixel layout fixed by Init: the y of the first row, the boundaries of the two columns,
        /// and the row height.
        /// </summary>
        private int startY, col1Right, col2Right, rowHeight;
        private int offset = Win32Helper.DpiW(2);
        public int TickInfoHeight { get; private set; }

        public readonly string[] LimitPrice = new string[] { "涨停", "跌停" };
        public readonly string[] FutureItems = new string[] { "均价", "昨结","开盘", "最高", "金额", "最低", "总手", "现手", "持仓", "仓差", "外盘", "内盘" };
        public readonly string[] StockItems = new string[] { "均价", "昨收", "开盘", "最高", "金额", "最低", "总手", "换手", "现手", "量比", "外盘", "内盘" };
        public readonly string[] StockItemsEx = new string[] { "净资产", "ROE", "收益", "PE(动)", "总股本", "总值", "流通股", "流值" };

        public void Init(int startY, int rowHeight, int col1Right, int col2Right)
        {
            this.startY = startY;
            this.rowHeight = rowHeight;
            this.col1Right = col1Right;
            this.col2Right = col2Right;
            TickDataItems.Clear();
            // Before any item is added the grid has no rows, so its bottom equals its top.
            TickInfoHeight = startY;
        }

        internal DetailsItem AddItem(string title, string text, Font font, Color color)
        {
            // Items alternate columns: even counts go left, odd counts go right, and each pair
            // shares a row. With startY 10 and rowHeight 20, items 0 and 1 sit at y 10 and item 2
            // at y 30, after which TickInfoHeight is 50.
            bool isCol1 = TickDataItems.Count % 2 == 0;
            // The value is positioned at the column's right boundary (col1Right or col2Right). The
            // title starts just inside the column's left boundary (0 or col1Right), shifted by
            // offset.
            int x = isCol1 ? col1Right : col2Right;
            int y = startY + (TickDataItems.Count / 2) * rowHeight;
            int titleX = isCol1 ? offset : col1Right + offset;
            DetailsItem di = new DetailsItem(title, text, font, color, x, y, titleX);
            TickDataItems.Add(di);

            TickInfoHeight = y + rowHeight;
            return di;
        }
        /// <summary>
        /// Appends an item that already has its own coordinates and does not update TickInfoHeight.
        /// It still counts toward the alternation, so the next positioned AddItem lands in the
        /// other column and possibly the next row.
        /// </summary>
        internal void AddItem(DetailsItem detailsItem)
        {
            TickDataItems.Add(detailsItem);
        }
    }

    internal class DetailsItem
    {
        public DetailsItem(string title, string text, Font font, Color color, int x, int y, int titleX)
        {
            Title = title;
            Text = text;
            Font = font;
            Color = color;
            Left = x;
            Top = y;
            TitleLeft = titleX;
        }
        public string Title { get; set; }
        public string Text { get; set; }
        public double Value { get; set; }
        public Color Color { get; set; }
        public Font Font { get; set; }
        public int TitleLeft { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
    }
    internal class DealListPainter
    {
        /// <summary>
        /// Source of all drawing state; set by Init and read on every draw call.
        /// </summary>
        private DealDetailsHelper helper;
        /// <summary>
        /// x offsets from the deals area's left edge for the vertical dividers. Stocks draw only
        /// the first two.
        /// </summary>
        private int colWidth1 = Win32Helper.DpiW(63);
        private int colWidth2 = Win32Helper.DpiW(140);
        private int colWidth3 = Win32Helper.DpiW(185);
        private int colWidth4 = Win32Helper.DpiW(230);
        string[] colNames = { "时间", "价格", "现手", "增仓", "性质" };
        /// <summary>
        /// Widths of the futures sub-columns, matched to colNames by index. Text is centred in each
        /// width or right-aligned to it.
        /// </summary>
        private int[] subColumnWidth = new int[] { Win32Helper.DpiW(63), Win32Helper.DpiW(77), Win32Helper.DpiW(44), Win32Helper.DpiW(46), Win32Helper.DpiW(30) };

        string[] colStockNames = { "时间", "价格", "现手" };
        private int[] subColumnStockWidth = new int[] { Win32Helper.DpiW(63), Win32Helper.DpiW(87), Win32Helper.DpiW(110) };
        public void Init(DealDetailsHelper helper)
        {
            this.helper = helper;
        }

        internal void DrawFutureDealsList(Graphics g)
        {
            int top;
            DrawDealsLines(g, true, false, out top);
            DrawFutureDealsData(g, top);
        }
        internal void DrawStockDealsList(Graphics g, bool hideHeader = false)
        {
            int top;
            DrawDealsLines(g, false, hideHeader, out top);
            DrawStockDealsData(g, top);
        }
        /// <summary>
        /// Draws the frame and header and returns through top the y where the first data row goes.
        /// The frame is a vertical line at the left edge, a horizontal line across HeadWidth at the
        /// top, and a second vertical line one pixel right of HeadWidth. With the header shown,
        /// titles are centred over each sub-column, Offset1 above top, and top then advances one
        /// row under a separating line. With the header hidden, rows start at top itself.
        /// </summary>
        private void DrawDealsLines(Graphics g, bool isFuture, bool hideHeader, out int top)
        {
            int left = helper.DealsLocation.X;
            // An empty DealsLocation falls back to the helper's Top for y. X still comes from
            // DealsLocation, and it is 0 when DealsLocation is empty.
            top = helper.DealsLocation.IsEmpty ? helper.Top : helper.DealsLocation.Y;

            helper.Pen.Color = helper.LineColor;
            g.DrawLine(helper.Pen, new Point(left, 0), new Point(left, helper.Height));
            g.DrawLine(helper.Pen, new Point(left, top), new Point(left + helper.HeadWidth, top));

            g.DrawLine(helper.Pen, new Point(left + helper.HeadWidth + 1, 0), new Point(left + helper.HeadWidth + 1, helper.Height));

            if (!hideHeader)
            {
                helper.Brush.Color = helper.TitleColor;
                string[] cols = isFuture ? colNames : colStockNames;
                int[] colWidths = isFuture ? subColumnWidth : subColumnStockWidth;
                for (int i = 0, j = 0; i < cols.Length; i++)
                {
                    g.DrawString(cols[i], helper.DataFont, helper.Brush, left + j + colWidths[i] / 2, top - helper.Offset1, helper.FmtCenter);
                    j += colWidths[i];
                }
                top += helper.RowHeight;
                g.DrawLine(helper.Pen, new Point(left, top), new Point(left + helper.HeadWidth, top));
            }
            g.DrawLine(helper.Pen, new Point(left + colWidth1, top), new Point(left + colWidth1, helper.Height));
            g.DrawLine(helper.Pen, new Point(left + colWidth2, top), new Point(left + colWidth2, helper.Height));
            if (isFuture)
            {
                g.DrawLine(helper.Pen, new Point(left + colWidth3, top), new Point(left + colWidth3, helper.Height));
                g.DrawLine(helper.Pen, new Point(left + colWidth4, top), new Point(left + colWidth4, helper.Height));
            }
        }

        private void DrawFutureDealsData(Graphics g, int startY)
        {
            if (helper.DealList == null)
                return;

            // The array copy means every row is drawn from one snapshot of the list.
            DealEntity[] deals = helper.DealList.ToArray();
            int h = helper.Height - startY;
            if (h <= 0)
                return;
            // Counts the whole rows that fit below startY, dropping any partial row, and writes
            // that count back to the helper.
            helper.RowCount = h / helper.RowHeight;

            int top = startY;
            string content = string.Empty;
            StringFormat stringFormat = null;
            for (int i = 0; i < helper.RowCount; i++)
            {
                int dealIdx = 0;
                // In normal order the window ends at the newest deal, shifted by OffsetRows. With
                // 100 deals, 10 rows and OffsetRows 0 it shows indices 90 to 99, and OffsetRows -5
                // shows 85 to 94. Otherwise row i shows deal i - OffsetRows, counting from index
                // 0.
                if (helper.NormalOrder)
                    dealIdx = deals.Count() - helper.RowCount + i + helper.OffsetRows;
                else
                    dealIdx = i - helper.OffsetRows;

                // Rows whose index falls outside the list, or whose deal is null, are skipped
                // without advancing top, so the drawn rows stay packed from startY. With 3 deals
                // and 10 rows in normal order the indices run from -7 to 2, and deals 0 to 2 fill
                // the first three row slots.
                if (dealIdx >= 0 && dealIdx <= deals.Count() - 1)
                {
                    DealEntity deal = deals[dealIdx];
                    if (deal == null)
                        continue;

                    int left = helper.DealsLocation.X;
                    for (int j = 0; j < subColumnWidth.Length; j++)
                    {
                        switch (j)
                        {
                            case 0:
                                content = deal.FormatTime;
                                stringFormat = helper.FmtFar;
                                break;
                            case 1:
                                content = CommonHelper.FormatNumberString(deal.Price, helper.TickEntity.CodeID);
                                stringFormat = helper.FmtCenter;
                                break;
                            case 2:
                                content = deal.Volume.ToString();
                                stringFormat = helper.FmtFar;
                                break;
                            case 3:
                                content = deal.OpenIntChg.ToString();
                                stringFormat = helper.FmtFar;
                                break;
                            case 4:
                                content = CommonHelper.GetDealFutureTypeString(deal.FutureType);
                                stringFormat = helper.FmtCenter;
                                break;
                        }

                        // The time column uses the plain text colour; the other columns take an up
                        // or down colour from the deal.
                        if (j == 0)
                            helper.Brush.Color = helper.TextColor;
                        else
                            helper.Brush.Color = CommonHelper.DataToColor(deal.IsUp, helper.IsDarkText);

                        SizeF size = g.MeasureString(content, helper.DataFont);
                        Font font = helper.DataFont;
                        int offsetY = 0;
                        // Text wider than its sub-column is drawn in a font 2 points smaller and
                        // moved down by a DPI-scaled 2 pixels.
                        if (size.Width > subColumnWidth[j])
                        {
                            font = new Font(helper.DataFont.FontFamily, helper.DataFont.Size - 2);
                            offsetY = Win32Helper.GetDpiAwareY(2);
                        }

                        // Right-aligned text anchors at the sub-column's right edge, and centred
                        // text at its middle.
                        g.DrawString(content, font, helper.Brush, stringFormat == helper.FmtFar ? left + subColumnWidth[j] : left + subColumnWidth[j] / 2, top + offsetY, stringFormat);
                        left += subColumnWidth[j];
                    }
                    top += helper.RowHeight;
                }
            }
        }
        /// <summary>
        /// Stock version of the row loop, with the same windowing and skipping rules. It reads the
        /// helper's list directly rather than a copy, uses three columns, insets right-aligned text
        /// by 5 scaled pixels, drops each row by 3 pixels and never shrinks the font.
        /// </summary>
        private void DrawStockDealsData(Graphics g, int startY)
        {
            List<DealEntity> deals = helper.DealList;
            if (deals == null)
                return;

            int h = helper.Height - startY;
            if (h <= 0)
                return;
            helper.RowCount = h / helper.RowHeight;

            int top = startY;
            string content = string.Empty;
            StringFormat stringFormat = null;
            for (int i = 0; i < helper.RowCount; i++)
            {
                int dealIdx = 0;
                if (helper.NormalOrder)
                    dealIdx = deals.Count - helper.RowCount + i + helper.OffsetRows;
                else
                    dealIdx = i - helper.OffsetRows;

                if (dealIdx >= 0 && dealIdx <= deals.Count - 1)
                {
                    DealEntity deal = deals[dealIdx];
                    if (deal == null)
                        continue;

                    int left = helper.DealsLocation.X;
                    for (int j = 0; j < subColumnStockWidth.Length; j++)
                    {
                        switch (j)
                        {
                            case 0:
                                content = deal.FormatTime;
                                stringFormat = helper.FmtFar;
                                break;
                            case 1:
                                content = CommonHelper.FormatNumberString(deal.Price, helper.TickEntity.CodeID);
                                stringFormat = helper.FmtCenter;
                                break;
                            case 2:
                                content = deal.Volume.ToString();
                                stringFormat = helper.FmtFar;
                                break;
                        }

                        if (j == 0)
                            helper.Brush.Color = helper.TextColor;
                        else
                            helper.Brush.Color = CommonHelper.DataToColor(deal.IsUp, helper.IsDarkText);

                        g.DrawString(content, helper.DataFont, helper.Brush, stringFormat == helper.FmtFar ? left + subColumnStockWidth[j] - Win32Helper.GetDpiAwareX(5) : left + subColumnStockWidth[j] / 2, top + 3, stringFormat);
                        left += subColumnStockWidth[j];
                    }
                    top += helper.RowHeight;
                }
            }
        }
    }
}
