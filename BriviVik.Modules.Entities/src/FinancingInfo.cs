/*
 * Holds funding figures for one trade account: the constructor fixes the account and its id, and
 * FinancingFunds and AvailbaleFunds raise change notifications only when a value actually differs.
 */
using torsafen;
namespace BriviVik.Modules.Entities
{
    public class FinancingInfo : ObservableEntity
    {
        private string tradeId;
        private double financingFunds;
        private double availbaleFunds;

        public FinancingInfo(NativeTradeAccountID tradeAcc)
        {
            // Both setters are private, so the account and id cannot change after construction.
            TradeAcc = tradeAcc;
            TradeId  = tradeAcc.tradeId;
        }

        public NativeTradeAccountID TradeAcc { get; private set; }

        public string TradeId
        {
            get { return tradeId; }
            private set
            {
                // Strings compare by value here, so an equal id raises no notification; a null id
                // matches the initial null field and is skipped too.
                if (value == tradeId)
                {
                    return;
                }
                tradeId = value;
                RaisePropertyChanged("TradeId");
            }
        }

        public double FinancingFunds
        {
            get { return financingFunds; }
            set
            {
                // double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0, so repeating
                // NaN or flipping the sign of zero raises no notification.
                if (value.Equals(financingFunds))
                {
                    return;
                }
                financingFunds = value;
                RaisePropertyChanged("FinancingFunds");
            }
        }

        public double AvailbaleFunds
        {
            get { return availbaleFunds; }
            set
            {
                if (value.Equals(availbaleFunds))
                {
                    return;
                }
                availbaleFunds = value;
                RaisePropertyChanged("AvailbaleFunds");
            }
        }
    }
}
