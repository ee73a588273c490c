/*
 * Defines plain data records for a capital curve: a time and capital point, per-period trade
 * statistics, and a per-account target summary that holds day, week and month statistics. Time
 * fields are Int64 values and amounts are doubles.
 */
using System;
using System.Security;

namespace torsafen
{
    public class NativeCapitalCurveData
    {
        public Int64 time;
        public double capital;
    }
    
    public class NativePeriodStatData
    {
        /// <summary>
        /// Sets every field to zero. C# already does this for the fields of a new class, so the
        /// constructor only makes the starting values explicit.
        /// </summary>
        public NativePeriodStatData()
        {
            tradeCount = 0;
            profitCount = 0;
            winRate = 0.0;
            unRecordHighCount = 0;
            maxUnRecordHighCount = 0;
            avgProfit = 0.0;
            avgGain = 0.0;
            avgLoss = 0.0;
            maxGain = 0.0;
            maxGainTime = 0;
            maxLoss = 0.0;
            maxLossTime = 0;
        }
        public Int32 tradeCount;
        public Int32 profitCount;
        public double winRate;
        public Int32 unRecordHighCount;
        public Int32 maxUnRecordHighCount;
        public double avgProfit;
        public double avgGain;
        public double avgLoss;
        public double maxGain;
        public Int64 maxGainTime;
        public double maxLoss;
        public Int64 maxLossTime;
    }
    
    public class NativeCapitalCurveTarget
    {
        /// <summary>
        /// Zeroes the numeric fields. accountID is left at its default, and periodDay, periodWeek
        /// and periodMonth stay null until assigned, so code that reads them must check or fill
        /// them first.
        /// </summary>
        public NativeCapitalCurveTarget()
        {
            totalProfit=0.0;
            curRetracement=0.0;
            curHighPoint=0.0;
            curHighPointTime=0;
            curLowPoint=0.0;
            curLowPointTime=0;
            maxRetracement=0.0;
            maxRetracementTime=0;
            maxHighPoint=0.0;
            maxHighPointTime=0;
            maxLowPoint=0.0;
            maxLowPointTime=0;
        }
        public NativeInvestorAccountID accountID;
        public double totalProfit;
        public double curRetracement;
        public double curHighPoint;
        public Int64 curHighPointTime;
        public double curLowPoint;
        public Int64 curLowPointTime;
        public double maxRetracement;
        public Int64 maxRetracementTime;
        public double maxHighPoint;
        public Int64 maxHighPointTime;
        public double maxLowPoint;
        public Int64 maxLowPointTime;
        public NativePeriodStatData periodDay;
        public NativePeriodStatData periodWeek;
        public NativePeriodStatData periodMonth;
    }
    
}
