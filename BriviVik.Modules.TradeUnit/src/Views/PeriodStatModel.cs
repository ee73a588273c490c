/*
 * Bindable set of trade statistics for one period, covering counts, win rate, averages, and the
 * largest gain and loss with their times. Update refreshes it from a native period record. Each
 * property is stored through BindableBase, so a changed value raises PropertyChanged for bound
 * views and an unchanged value raises none.
 */
using DevExpress.Mvvm;

using torsafen;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// CapitalCurveTargetModel owns three instances, its day, week and month blocks, and updates
    /// them in place.
    /// </summary>
    public class PeriodStatModel : BindableBase
    {
        public int tradeCount
        {
            get { return GetProperty(() => tradeCount); }
            set { SetProperty(() => tradeCount, value); }
        }

        public int profitCount
        {
            get { return GetProperty(() => profitCount); }
            set { SetProperty(() => profitCount, value); }
        }

        /// <summary>
        /// Stored exactly as received from the native record; nothing here derives it from
        /// profitCount and tradeCount.
        /// </summary>
        public double winRate
        {
            get { return GetProperty(() => winRate); }
            set { SetProperty(() => winRate, value); }
        }

        public int unRecordHighCount
        {
            get { return GetProperty(() => unRecordHighCount); }
            set { SetProperty(() => unRecordHighCount, value); }
        }

        public int maxUnRecordHighCount
        {
            get { return GetProperty(() => maxUnRecordHighCount); }
            set { SetProperty(() => maxUnRecordHighCount, value); }
        }

        public double avgProfit
        {
            get { return GetProperty(() => avgProfit); }
            set { SetProperty(() => avgProfit, value); }
        }

        public double avgGain
        {
            get { return GetProperty(() => avgGain); }
            set { SetProperty(() => avgGain, value); }
        }

        public double avgLoss
        {
            get { return GetProperty(() => avgLoss); }
            set { SetProperty(() => avgLoss, value); }
        }

        public double maxGain
        {
            get { return GetProperty(() => maxGain); }
            set { SetProperty(() => maxGain, value); }
        }

        /// <summary>
        /// Times are long values stored as received, with no unit conversion applied here.
        /// </summary>
        public long maxGainTime
        {
            get { return GetProperty(() => maxGainTime); }
            set { SetProperty(() => maxGainTime, value); }
        }

        public double maxLoss
        {
            get { return GetProperty(() => maxLoss); }
            set { SetProperty(() => maxLoss, value); }
        }

        public long maxLossTime
        {
            get { return GetProperty(() => maxLossTime); }
            set { SetProperty(() => maxLossTime, value); }
        }

        /// <summary>
        /// Copies all twelve fields from data through one setter each, so a single Update can raise
        /// up to twelve change notifications, one for each value that differs.
        /// </summary>
        public void Update(NativePeriodStatData data)
        {
            this.avgGain = data.avgGain;
            this.avgLoss = data.avgLoss;
            this.avgProfit = data.avgProfit;
            this.maxGain = data.maxGain;
            this.maxGainTime = data.maxGainTime;
            this.maxLoss = data.maxLoss;
            this.maxLossTime = data.maxLossTime;
            this.maxUnRecordHighCount = data.maxUnRecordHighCount;
            this.profitCount = data.profitCount;
            this.tradeCount = data.tradeCount;
            this.unRecordHighCount = data.unRecordHighCount;
            this.winRate = data.winRate;
        }
    }
}
