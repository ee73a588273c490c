/*
 * Holds the order-book rows in paint order, together with layout edges and pointer state shared by
 * all of them; BidAskElementPainter refills it on each Draw and reads it for painting and mouse
 * handling.
 */
using System.Collections.Generic;
using System.Drawing;

namespace BriviVik.Modules.KChart.Views.Chart
{
    internal class BidAskTable
    {
        public List<BidAskRow> BidAskRows { get; } = new List<BidAskRow>();
        public BidAskRow CurrentBidAsk { get; set; }

        public void Clear()
        {
            BidAskRows.Clear();
        }

        internal void AddRow(BidAskRow bidAskRow)
        {
            BidAskRows.Add(bidAskRow);
        }

        public int PriceRight { get; set; }

        public int VolumeRight { get; set; }

        public bool IsClickBuy { get; set; }
    }

    internal class BidAskRow
    {
        public string Title { get; set; }
        public bool IsBid { get; set; }
        public double Price { get; set; }
        public string PriceStr { get; set; }
        public string Volume { get; set; }
        public string VolDiff { get; set; }
        public Color PriceColor { get; set; }
        public Color VolDiffColor { get; set; }
        public int Top { get; set; }
        /// <summary>
        /// null when the pointer is not on the row, true over its buy side, false over its sell
        /// side.
        /// </summary>
        public bool? IsHoverBuy { get; set; }
    }
}
