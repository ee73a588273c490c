/*
 * Bindable view model for one investor account's capital-curve statistics: current and maximum
 * high, low and retracement values with their times, total profit, and day, week and month period
 * figures. The constructor fixes the account and sets TradeId from its user code. Update copies a
 * native target snapshot field by field, so each scalar that changes raises its own notification.
 * It passes the three period blocks on to the PeriodStatModel instances already held.
 */
#region using

using DevExpress.Mvvm;
using torsafen;

#endregion // using

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// Time fields are long values kept exactly as the native target supplies them; nothing here
    /// converts them.
    /// </summary>
    public class CapitalCurveTargetModel : BindableBase
    {
        public CapitalCurveTargetModel(NativeInvestorAccountID investorAccountID)
        {
            this.InvestorAccountID = investorAccountID;
            // TradeId starts as the account's UserCode but has a public setter, so it can later
            // differ from InvestorAccountID.
            this.TradeId = investorAccountID.UserCode;
        }

        public NativeInvestorAccountID InvestorAccountID { private set; get; }

        public string TradeId { set; get; }

        public long maxLowPointTime
        {
            get { return GetProperty(() => maxLowPointTime); }
            set { SetProperty(() => maxLowPointTime, value); }
        }

        public double maxLowPoint
        {
            get { return GetProperty(() => maxLowPoint); }
            set { SetProperty(() => maxLowPoint, value); }
        }

        public long maxHighPointTime
        {
            get { return GetProperty(() => maxHighPointTime); }
            set { SetProperty(() => maxHighPointTime, value); }
        }

        public double maxHighPoint
        {
            get { return GetProperty(() => maxHighPoint); }
            set { SetProperty(() => maxHighPoint, value); }
        }

        public long maxRetracementTime
        {
            get { return GetProperty(() => maxRetracementTime); }
            set { SetProperty(() => maxRetracementTime, value); }
        }

        public double maxRetracement
        {
            get { return GetProperty(() => maxRetracement); }
            set { SetProperty(() => maxRetracement, value); }
        }

        /// <summary>
        /// The period objects are created here and updated in place by Update, so views bound to
        /// their properties keep working; assigning a new object through the setter raises no
        /// change notification.
        /// </summary>
        public PeriodStatModel periodDay { set; get; } = new PeriodStatModel();

        public PeriodStatModel periodWeek { set; get; } = new PeriodStatModel();

        public PeriodStatModel periodMonth { set; get; } = new PeriodStatModel();

        public long curLowPointTime
        {
            get { return GetProperty(() => curLowPointTime); }
            set { SetProperty(() => curLowPointTime, value); }
        }

        public double curLowPoint
        {
            get { return GetProperty(() => curLowPoint); }
            set { SetProperty(() => curLowPoint, value); }
        }

        public long curHighPointTime
        {
            get { return GetProperty(() => curHighPointTime); }
            set { SetProperty(() => curHighPointTime, value); }
        }

        public double curHighPoint
        {
            get { return GetProperty(() => curHighPoint); }
            set { SetProperty(() => curHighPoint, value); }
        }

        public double curRetracement
        {
            get { return GetProperty(() => curRetracement); }
            set { SetProperty(() => curRetracement, value); }
        }

        public double totalProfit
        {
            get { return GetProperty(() => totalProfit); }
            set { SetProperty(() => totalProfit, value); }
        }

        /// <summary>
        /// Update does not compare the target's account with InvestorAccountID, so pairing each
        /// target with the right model is up to the caller.
        /// </summary>
        public void Update(NativeCapitalCurveTarget target)
        {
            this.curHighPoint = target.curHighPoint;
            this.curHighPointTime = target.curHighPointTime;
            this.curLowPoint = target.curLowPoint;
            this.curLowPointTime = target.curLowPointTime;
            this.curRetracement = target.curRetracement;
            this.maxHighPoint = target.maxHighPoint;
            this.maxHighPointTime = target.maxHighPointTime;
            this.maxLowPoint = target.maxLowPoint;
            this.maxLowPointTime = target.maxLowPointTime;
            this.maxRetracement = target.maxRetracement;
            this.maxRetracementTime = target.maxRetracementTime;
            // Nested values go through each PeriodStatModel's own Update, so their properties
            // notify one by one.
            this.periodDay.Update(target.periodDay);
            this.periodMonth.Update(target.periodMonth);
            this.periodWeek.Update(target.periodWeek);
            this.totalProfit = target.totalProfit;
        }
    }
}
