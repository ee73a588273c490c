/*
 * Wraps a native margin target for binding and caches its available margin and short margin ratio
 * in properties whose setters always raise PropertyChanged. SetMarginTargetInfo writes the backing
 * fields directly, so loading or refreshing from a native target notifies no listeners for those
 * two values.
 */
namespace BriviVik.Modules.Entities
{
    public class MarginTargetEntity : ObservableEntity
    {
        private torsafen.NativeTradeAccountID tradeAccountID;
        private string tradeAcc;
        public MarginTargetEntity(torsafen.NativeMarginTarget marginTarget)
        {
            SetMarginTargetInfo(marginTarget);
        }

        /// <summary>
        /// Assignments raise no notification, and nothing here ties this identifier to the TradeAcc
        /// string.
        /// </summary>
        public torsafen.NativeTradeAccountID TradeAccountID { get => this.tradeAccountID; set => this.tradeAccountID = value; }
        public string TradeAcc
        {
            get => this.tradeAcc;
            set { this.tradeAcc = value; RaisePropertyChanged("TradeAcc"); }
        }


        private torsafen.NativeMarginTarget marginTarget;
        public torsafen.NativeMarginTarget MarginTarget
        {
            get => this.marginTarget;
        }

        private ContractPropertyEntity currentCPEntity;
        public ContractPropertyEntity CurrentCPEntity
        {
            get => this.currentCPEntity;
            set { this.currentCPEntity = value; RaisePropertyChanged("CurrentCPEntity"); }
        }

        public torsafen.NativeCodeID CodeID
        {
            // Reads through the stored target, so a target must have been supplied earlier.
            get => this.marginTarget.codeId;
        }

        private int marginAvailable;
        public int MarginAvailable
        {
            get => this.marginAvailable;
            set
            {
                this.marginAvailable = value;
                RaisePropertyChanged("MarginAvailable");
            }
        }

        private double shortMarginRatio;
        /// <summary>
        /// Exposed as MarginRatio but backed by the native target's short margin ratio.
        /// </summary>
        public double MarginRatio
        {
            get => this.shortMarginRatio;
            set
            {
                this.shortMarginRatio = value;
                RaisePropertyChanged("MarginRatio");
            }
        }

        public void SetMarginTargetInfo(torsafen.NativeMarginTarget marginTarget)
        {
            if (marginTarget == null)
                return;
            this.marginTarget = marginTarget;
            // Uses an explicit int cast: if marginAvailable is floating-point, the cast truncates
            // toward zero, so 12.9 becomes 12.
            this.marginAvailable = (int)marginTarget.marginAvailable;
            this.shortMarginRatio = marginTarget.shortMarginRatio;
        }

        public void SetCPEntity(ContractPropertyEntity cpEntity)
        {
            this.CurrentCPEntity = cpEntity;
        }
    }
}
