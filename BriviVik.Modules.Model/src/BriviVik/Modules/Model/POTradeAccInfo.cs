/*
 * Holds one trade account's order and position figures for data binding. It keeps the account
 * handle and its id, plus pairs of current and target values for quantities, margin, market value,
 * risk and lever, with each target in the property ending in "To". Every setter compares the new
 * value with the stored one and raises a change notification named after the property only when
 * they differ. Assigning the same number again is therefore silent. The account is fixed at
 * construction, and every other value is assigned from outside.
 */
using System.Xml.Serialization;
using BriviVik.Modules.Entities;
using torsafen;
using torsafen.FutureBiz;

namespace BriviVik.Modules.Model
{
    public class POTradeAccInfo : ObservableEntity
    {
        /// <summary>
        /// Public field rather than a property, so assigning it later raises no notification and
        /// does not update TradeId; only the constructor keeps the two in step.
        /// </summary>
        public NativeTradeAccountID TradeAcc;

        public POTradeAccInfo(NativeTradeAccountID tradeAcc)
        {
            // A null account is tolerated: the object is still built, but TradeAcc and TradeId
            // both stay null.
            if (null == tradeAcc)
            {
                return;
            }
            TradeAcc = tradeAcc;
            // Goes through the private setter so the "TradeId" notification fires; the setter is
            // private so the id can only come from the account passed in.
            TradeId = TradeAcc.tradeId;
        }

        private string tradeId;
        public string TradeId
        {
            get { return tradeId; }
            private set
            {
                if (value == tradeId)
                {
                    return;
                }
                tradeId = value;
                RaisePropertyChanged("TradeId");
            }
        }


        private double multipleValue;
        public double MultipleValue
        {
            get { return multipleValue; }
            set
            {
                // double.Equals is used rather than ==, and unlike == it treats NaN as equal to
                // NaN, so assigning NaN twice raises one notification, not two. The same
                // comparison guards every double property in this class.
                if (value.Equals(multipleValue))
                {
                    return;
                }
                multipleValue = value;
                RaisePropertyChanged("MultipleValue");
            }
        }

        private Direct direct;
        public Direct Direct
        {
            get { return direct; }
            set
            {
                // Enum comparison: assigning the direction already held returns without a
                // notification.
                if (value == direct)
                {
                    return;
                }
                direct = value;
                RaisePropertyChanged("Direct");
            }
        }

        private PositionType psType;
        public PositionType PsType
        {
            get { return psType; }
            set
            {
                if (value == psType)
                {
                    return;
                }
                psType = value;
                RaisePropertyChanged("PsType");
            }
        }

        private long quantityBull;
        public long QuantityBull
        {
            get { return quantityBull; }
            set
            {
                // Quantities are longs compared with ==; for example, setting 10 when 10 is stored
                // returns at once.
                if (value == quantityBull)
                {
                    return;
                }
                quantityBull = value;
                RaisePropertyChanged("QuantityBull");
            }
        }

        /// <summary>
        /// Target counterpart of QuantityBull; the two are set independently, and nothing in this
        /// class derives one from the other.
        /// </summary>
        private long toQuantityBull;
        public long ToQuantityBull
        {
            get { return toQuantityBull; }
            set
            {
                if (value == toQuantityBull)
                {
                    return;
                }
                toQuantityBull = value;
                RaisePropertyChanged("ToQuantityBull");
            }
        }

        private long quantityBear;
        public long QuantityBear
        {
            get { return quantityBear; }
            set
            {
                if (value == quantityBear)
                {
                    return;
                }
                quantityBear = value;
                RaisePropertyChanged("QuantityBear");
            }
        }

        private long toQuantityBear;
        public long ToQuantityBear
        {
            get { return toQuantityBear; }
            set
            {
                if (value == toQuantityBear)
                {
                    return;
                }
                toQuantityBear = value;
                RaisePropertyChanged("ToQuantityBear");
            }
        }

        /// <summary>
        /// Margin/MarginTo, MarketValue/MarketValueTo, Risk/RiskTo and Lever/LeverTo form
        /// current/target pairs that are each assigned separately; no value here is computed from
        /// another.
        /// </summary>
        private double margin;
        public double Margin
        {
            get { return margin; }
            set
            {
                if (value.Equals(margin))
                {
                    return;
                }
                margin = value;
                RaisePropertyChanged("Margin");
            }
        }

        private double marginTo;
        public double MarginTo
        {
            get { return marginTo; }
            set
            {
                if (value.Equals(marginTo))
                {
                    return;
                }
                marginTo = value;
                RaisePropertyChanged("MarginTo");
            }
        }

        private double marketValue;
        public double MarketValue
        {
            get { return marketValue; }
            set
            {
                if (value.Equals(marketValue))
                {
                    return;
                }
                marketValue = value;
                RaisePropertyChanged("MarketValue");
            }
        }


        private double marketValueTo;
        public double MarketValueTo
        {
            get { return marketValueTo; }
            set
            {
                if (value.Equals(marketValueTo))
                {
                    return;
                }
                marketValueTo = value;
                RaisePropertyChanged("MarketValueTo");
            }
        }

        private double risk;
        public double Risk
        {
            get { return risk; }
            set
            {
                if (value.Equals(risk))
                {
                    return;
                }
                risk = value;
                RaisePropertyChanged("Risk");
            }
        }

        private double riskTo;
        public double RiskTo
        {
            get { return riskTo; }
            set
            {
                if (value.Equals(riskTo))
                {
                    return;
                }
                riskTo = value;
                RaisePropertyChanged("RiskTo");
            }
        }

        private double lever;
        public double Lever
        {
            get { return lever; }
            set
            {
                if (value.Equals(lever))
                {
                    return;
                }
                lever = value;
                RaisePropertyChanged("Lever");
            }
        }

        private double leverTo;

        public double LeverTo
        {
            get { return leverTo; }
            set
            {
                if (value.Equals(leverTo))
                {
                    return;
                }
                leverTo = value;
                RaisePropertyChanged("LeverTo");
            }
        }

    }
}
