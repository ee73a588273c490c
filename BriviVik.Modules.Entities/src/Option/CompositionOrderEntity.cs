/*
 * One leg of an option combination order, built on a CheckableWrappedTick supplied through
 * SetShapeTickEntity. Price, direction, implied volatility and greeks are read live from the
 * wrapped tick's current quote. Name, order count, price type, bid/ask prices and the big-point
 * value are held locally. Greeks are scaled by the order count, and RaiseProperty re-announces
 * every derived value at once.
 */
namespace BriviVik.Modules.Entities.Option
{
    public class CompositionOrderEntity : ObservableEntity
    {
        public CompositionOrderEntity()
        {
        }

        /// <summary>
        /// Source of all derived values. Until SetShapeTickEntity assigns it, reading Direct,
        /// ImVolatility, any greek, or Price under a quote-based price type dereferences null.
        /// </summary>
        private CheckableWrappedTick checkableWrappedTick;

        /// <summary>
        /// Replacing the leg's tick changes every derived value, so RaiseProperty follows
        /// immediately to refresh bound views.
        /// </summary>
        public void SetShapeTickEntity(CheckableWrappedTick checkableWrappedTick)
        {
            this.checkableWrappedTick = checkableWrappedTick;
            RaiseProperty();
        }

        /// <summary>
        /// The derived values have no setters of their own, so this is how a quote change or an
        /// OrderNumber change gets announced for them.
        /// </summary>
        public void RaiseProperty()
        {
            this.RaisePropertyChanged(nameof(Price));
            this.RaisePropertyChanged(nameof(Direct));
            this.RaisePropertyChanged(nameof(ImVolatility));
            this.RaisePropertyChanged(nameof(Delta));
            this.RaisePropertyChanged(nameof(Gamma));
            this.RaisePropertyChanged(nameof(Vega));
            this.RaisePropertyChanged(nameof(Theta));
        }

        public CheckableWrappedTick GetCheckableWrappedTick()
        {
            return checkableWrappedTick;
        }

        private bool isAnalysis;
        public bool IsAnalysis
        {
            get => isAnalysis;
            set
            {
                if (value == isAnalysis) return;
                isAnalysis = value;
                RaisePropertyChanged(nameof(IsAnalysis));
            }
        }

        public ChooseBuySellType Direct => checkableWrappedTick.Direct;

        private string name;
        public string Name
        {
            get => name;
            set
            {
                if (value == name) return;
                name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        private int orderNumber;
        public int OrderNumber
        {
            get => orderNumber;
            set
            {
                // Only OrderNumber is announced here, although Delta, Gamma, Vega and Theta depend
                // on it; RaiseProperty announces those.
                orderNumber = value;
                RaisePropertyChanged(nameof(OrderNumber));
            }
        }

        private double price;
        public double Price
        {
            // Reads through GetPrice, so the stored price field is returned only when PriceType is
            // AppointPrice. Setting Price under another type keeps the value, but the getter still
            // shows the quote.
            get => GetPrice();
            set
            {
                price = value;
                RaisePropertyChanged(nameof(Price));
            }
        }

        private PlaceOrderPriceType priceType;
        public PlaceOrderPriceType PriceType
        {
            get => priceType;
            set
            {
                if (value == priceType) return;
                priceType = value;
                RaisePropertyChanged(nameof(PriceType));
                // Price is announced too, because switching the type changes which source GetPrice
                // reads.
                RaisePropertyChanged(nameof(Price));
            }
        }

        private double buyPrice;
        public double BuyPrice
        {
            get => buyPrice;
            set
            {
                buyPrice = value;
                RaisePropertyChanged(nameof(BuyPrice));
            }
        }

        private double sellPrice;
        public double SellPrice
        {
            get => sellPrice;
            set
            {
                sellPrice = value;
                RaisePropertyChanged(nameof(SellPrice));
            }
        }

        public double ImVolatility => checkableWrappedTick.ExternWrappedTick.GetContractProperty().InnerVol;

        /// <summary>
        /// Position-scaled: a contract Delta of 0.45 with OrderNumber 3 gives 1.35, and an
        /// OrderNumber of 0 gives 0.
        /// </summary>
        public double Delta => checkableWrappedTick.ExternWrappedTick.GetContractProperty().Delta * orderNumber;

        public double Gamma => checkableWrappedTick.ExternWrappedTick.GetContractProperty().Gamma * orderNumber;

        public double Vega => checkableWrappedTick.ExternWrappedTick.GetContractProperty().Vega * orderNumber;

        public double Theta => checkableWrappedTick.ExternWrappedTick.GetContractProperty().Theta * orderNumber;

        private double uBigPoint;
        public double UBigPoint
        {
            get => uBigPoint;
            set
            {
                uBigPoint = value;
                RaisePropertyChanged(nameof(UBigPoint));
            }
        }

        private bool isTarget;
        public bool IsTarget
        {
            get => isTarget;
            // Unlike the other setters, this one raises no change notification.
            set => isTarget = value;
        }

        private double GetPrice()
        {
            var res = 0.0;
            // For example, PriceType AskOnePrice with Ask0 at 0.1234 yields 0.1234. A type outside
            // the four cases leaves the 0.0 default.
            switch (PriceType)
            {
                case PlaceOrderPriceType.BidOnePrice:
                    res = checkableWrappedTick.ExternWrappedTick.Bid0;
                    break;
                case PlaceOrderPriceType.AskOnePrice:
                    res = checkableWrappedTick.ExternWrappedTick.Ask0;
                    break;
                case PlaceOrderPriceType.LastPrice:
                    res = checkableWrappedTick.ExternWrappedTick.Last;
                    break;
                case PlaceOrderPriceType.AppointPrice:
                    res = price;
                    break;
            }
            return res;
        }
    }
}
