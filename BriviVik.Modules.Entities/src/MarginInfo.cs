/*
 * Holds margin and securities quantities for one trade account. The account identifier is fixed at
 * construction, and callers update the contract-property entity and the quantities through
 * notifying setters.
 */
namespace BriviVik.Modules.Entities
{
    public class MarginInfo : ObservableEntity
    {
        public torsafen.NativeTradeAccountID TradeAcc { get; private set; }

        private string tradeId;
        public string TradeId
        {
            get => tradeId;
            // The setter is private, so the id is taken once from the account in the constructor
            // and cannot drift from TradeAcc afterwards.
            private set
            {
                if (value == tradeId)
                    return;
                tradeId = value;
                RaisePropertyChanged("TradeId");
            }
        }

        private ContractPropertyEntity currentCPEntity;
        public ContractPropertyEntity CurrentCPEntity
        {
            get => this.currentCPEntity;
            // Unlike the quantity setters, this raises PropertyChanged even when the same entity
            // is assigned again.
            set { this.currentCPEntity = value; RaisePropertyChanged("CurrentCPEntity"); }
        }

        private long marginQuantity;
        /// <summary>
        /// Quantities are long; an equal value returns early without a notification.
        /// </summary>
        public long MarginQuantity
        {
            get => this.marginQuantity;
            set
            {
                if (value == this.marginQuantity)
                    return;
                this.marginQuantity = value;
                RaisePropertyChanged("MarginQuantity");
            }
        }

        private long securitiesQuantity;
        public long SecuritiesQuantity
        {
            get => this.securitiesQuantity;
            set
            {
                if (value == this.securitiesQuantity)
                    return;
                this.securitiesQuantity = value;
                RaisePropertyChanged("SecuritiesQuantity");
            }
        }

        public MarginInfo(torsafen.NativeTradeAccountID tradeAcc)
        {
            TradeAcc = tradeAcc;
            TradeId = tradeAcc.tradeId;
        }
    }
}
