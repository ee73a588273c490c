/*
 * Tooltip data for a chart that may show K-lines. It adds open, high, low and close, price,
 * average price, a K-line flag and a list of indicator tooltips to the base fields. HasKLine and
 * IsShow are computed from these values. ClearData zeroes them and replaces the indicator list
 * with an empty one.
 */
using System;
using System.Collections.Generic;
using BriviVik.Modules.Entities;
using torsafen;

namespace BriviVik.Modules.Model
{
    public class TooltipObject : TimeCodeTooltipBase
    {
        private double high;
        private double open;
        private double low;
        private double close;

        private double price;
        private double avgPrice;
        private bool isKline;

        public double High
        {
            get { return high; }
            set
            {
                high = value;
                RaisePropertyChanged("High");
            }
        }

        public double Open
        {
            get { return open; }
            set
            {
                open = value;
                RaisePropertyChanged("Open");
            }
        }

        public double Low
        {
            get { return low; }
            set
            {
                low = value;
                RaisePropertyChanged("Low");
            }
        }

        public double Close
        {
            get { return close; }
            set
            {
                close = value;
                RaisePropertyChanged("Close");
                // HasKLine has no setter, so its notification is raised from here.
                RaisePropertyChanged("HasKLine");
            }
        }

        public double Price
        {
            get { return price; }
            set
            {
                price = value;
                RaisePropertyChanged("Price");
            }
        }

        public double AvgPrice
        {
            get { return avgPrice; }
            set
            {
                avgPrice = value;
                RaisePropertyChanged("AvgPrice");
            }
        }

        public bool IsKline
        {
            get { return isKline; }
            set
            {
                isKline = value;
                RaisePropertyChanged("IsKline");
            }
        }

        public bool HasKLine
        {
            // Needs the K-line flag and at least one non-zero price among open, high, low and
            // close; after ClearData all four are 0, so this is false.
            get { return IsKline && (open != 0 || high != 0 || low != 0 || close != 0); }
        }

        public bool IsShow
        {
            get
            {
                // Outside K-line mode the tooltip always shows; in K-line mode it shows only when
                // HasKLine holds, so IsKline true with all four prices at 0 gives false.
                if (!IsKline)
                    return true;
                return HasKLine;
            }
        }

        private List<IndexTooltip> indexTooltipList;
        public List<IndexTooltip> IndexTooltipList
        {
            get { return indexTooltipList; }
            set
            {
                indexTooltipList = value;
                RaisePropertyChanged("IndexTooltipList");
            }
        }

        public override void ClearData()
        {
            Time = DateTime.MinValue;
            DateInfo = string.Empty;
            TimeInfo = string.Empty;
            Volume = 0;
            OpenInt = 0;
            Fluctuation = 0.0M;
            FluctuationSpread = 0.0M;

            High = 0;
            Open = 0;
            Low = 0;
            Close = 0;
            Price = 0;
            AvgPrice = 0;

            // Replaced with an empty list rather than null, so readers after a clear get an empty
            // list; before the first ClearData the list may still be null.
            IndexTooltipList = new List<IndexTooltip>();
        }
    }
}
