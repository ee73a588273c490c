/*
 * Wraps a native financing target for binding: the constructor and SetFinancingTargetInfo copy its
 * collateral and long margin ratios into notifying properties, while the account and
 * contract-property fields are filled separately by callers. Setters here raise PropertyChanged on
 * every assignment, even when the value has not changed.
 */
namespace BriviVik.Modules.Entities
{
    public class FinancingTargetEntity : ObservableEntity
    {
        private torsafen.NativeFinancingTarget financingTarget;
        private ContractPropertyEntity currentCPEntity;
        private torsafen.NativeTradeAccountID tradeAccountID;
        private string tradeAcc;

        public FinancingTargetEntity(torsafen.NativeFinancingTarget financingTarget)
        {
            // A null target is ignored, which leaves the wrapped target unset and both ratios at
            // 0.
            SetFinancingTargetInfo(financingTarget);
        }

        public torsafen.NativeFinancingTarget FinancingTarget
        {
            get => this.financingTarget;
        }

        public ContractPropertyEntity CurrentCPEntity
        {
            get => this.currentCPEntity;
            set { this.currentCPEntity = value; RaisePropertyChanged("CurrentCPEntity"); }
        }

        /// <summary>
        /// Assigning this raises no change notification, and nothing here keeps it in step with the
        /// TradeAcc string.
        /// </summary>
        public torsafen.NativeTradeAccountID TradeAccountID { get => this.tradeAccountID; set => this.tradeAccountID = value; }
        public string TradeAcc
        {
            get => this.tradeAcc;
            set { this.tradeAcc = value; RaisePropertyChanged("TradeAcc"); }
        }

        public torsafen.NativeCodeID CodeID
        {
            // Reads through the wrapped target, so it depends on a non-null target having been
            // supplied earlier.
            get => this.financingTarget.codeId;
        }
        
        private double collateralRatio;
        public double CollateralRatio
        {
            get => this.collateralRatio;
            set { this.collateralRatio = value; RaisePropertyChanged("CollateralRatio"); }
        }

        private double longMarginRatio;
        public double LongMarginRatio
        {
            get => this.longMarginRatio;
            set { this.longMarginRatio = value; RaisePropertyChanged("LongMarginRatio"); }
        }

        public void SetFinancingTargetInfo(torsafen.NativeFinancingTarget financingTarget)
        {
            if (financingTarget == null)
                return;
            // Assigning through the properties rather than the fields makes a refresh raise change
            // notifications for both ratios.
            this.financingTarget = financingTarget;
            this.CollateralRatio = financingTarget.collateralRatio;
            this.LongMarginRatio = financingTarget.longMarginRatio;
        }

        public void SetCPEntity(ContractPropertyEntity cpEntity)
        {
            this.CurrentCPEntity = cpEntity;
        }
    }
}
