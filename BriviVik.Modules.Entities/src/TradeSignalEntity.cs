/*
 * Adapts a TradeSignal into bindable properties: SetTradeSignal copies the strategy name,
 * direction, position type, quantity and average price. It turns the signal's timestamps into
 * DateTime values by dividing them by 1000 before Utils.LongDateToDateTime. Each setter skips the
 * notification when the new value equals the stored one.
 */
using System;
using System.Collections.Generic;
using torsafen;
using torsafen.FutureBiz;

namespace BriviVik.Modules.Entities
{
    public class TradeSignalEntity : ObservableEntity
    {
        private string strategyName;

        private DateTime dealTime;

        private Direct direct;

        private PositionType psType;

        private int quantity;

        private double avgPrice;

        /// <summary>
        /// Open deals keyed by converted time; stays null until a signal with open deals arrives.
        /// </summary>
        private Dictionary<DateTime, bool> openDeals;

        /// <summary>
        /// Source record returned by GetSignal; null for an entity built with the parameterless
        /// constructor until SetTradeSignal is called.
        /// </summary>
        private TradeSignal signal;

        public TradeSignalEntity()
        {
        }

        public TradeSignalEntity(TradeSignal signal)
        {
            SetTradeSignal(signal);
        }

        public TradeSignal GetSignal()
        {
            return signal;
        }

        public void SetTradeSignal(TradeSignal signal)
        {
            // A null signal is ignored, keeping the previous record and values.
            if (signal == null) return;
            this.signal = signal;
            StrategyName = signal.strategyName;
            DealTime = Utils.Utils.LongDateToDateTime(signal.dealTime / 1000);
            Direct = signal.direct;
            PsType = signal.psType;
            Quantity = signal.quantity;
            AvgPrice = signal.avgPrice;
            // When the new signal has no open deals, the previous OpenDeals dictionary is kept
            // rather than cleared.
            if (signal.openDeals != null)
            {
                // A fresh dictionary is built each time, so the instance handed out earlier is not
                // modified.
                var deals = new Dictionary<DateTime, bool>();
                foreach (var d in signal.openDeals)
                {
                    // Two keys may map to the same DateTime after the division by 1000
                    // drops the sub-unit part; the later entry is kept.
                    deals[Utils.Utils.LongDateToDateTime(d.Key / 1000)] = d.Value;
                }
                // Assigning a new instance always passes the setter's check, so a notification is
                // raised even when the contents match.
                OpenDeals = deals;
            }
        }

        public string StrategyName
        {
            get { return strategyName; }
            set
            {
                if (value == strategyName) return;
                strategyName = value;
                RaisePropertyChanged("StrategyName");
            }
        }

        public DateTime DealTime
        {
            get { return dealTime; }
            set
            {
                if (value == dealTime) return;
                dealTime = value;
                RaisePropertyChanged("DealTime");
            }
        }

        public Direct Direct
        {
            get { return direct; }
            set
            {
                if (value == direct) return;
                direct = value;
                RaisePropertyChanged("Direct");
            }
        }

        public PositionType PsType
        {
            get { return psType; }
            set
            {
                if (value == psType) return;
                psType = value;
                RaisePropertyChanged("PsType");
            }
        }

        public int Quantity
        {
            get { return quantity; }
            set
            {
                if (value == quantity) return;
                quantity = value;
                RaisePropertyChanged("Quantity");
            }
        }

        public double AvgPrice
        {
            get { return avgPrice; }
            set
            {
                if (value == avgPrice) return;
                avgPrice = value;
                RaisePropertyChanged("AvgPrice");
            }
        }

        public Dictionary<DateTime, bool> OpenDeals
        {
            get { return openDeals; }
            set
            {
                // The comparison is by reference, so a notification is skipped only when the same
                // dictionary object is assigned again.
                if (value == openDeals) return;
                openDeals = value;
                RaisePropertyChanged("OpenDeals");
            }
        }
    }
}
