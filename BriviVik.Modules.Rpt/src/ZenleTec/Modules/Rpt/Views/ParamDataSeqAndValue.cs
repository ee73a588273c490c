/*
 * Pairs a sequence number with one summary report and one figure taken from that report's outline
 * data, chosen by an optimize flag. The constructor does all the work: it stores the number and
 * the report, then a switch copies the single field that matches the flag into Value. Flags with
 * no matching field leave Value at zero.
 */
namespace ZenleTec.Modules.Rpt.Views
{
    class ParamDataSeqAndValue
    {
        public int Seq { get; set; }
        /// <summary>
        /// Holds the figure picked by the constructor's flag, or 0.0 when no case assigns it. For
        /// example, flag eNetProfit with outlineData.dNetProfit = 1250.5 gives Value = 1250.5.
        /// </summary>
        public double Value { get; set; }
        /// <summary>
        /// Stored as passed, so the whole report stays reachable next to the picked figure.
        /// </summary>
        public torsafen.NativeSummaryReport Report { get; set; }

        public ParamDataSeqAndValue(int nseq, torsafen.NativeSummaryReport report, torsafen.NativeOptimizeFlag flag)
        {
            // Stored as given, with no range or uniqueness check.
            Seq = nseq;
            Report = report;
            // Each assigning case copies exactly one outlineData field. Field names do not always
            // echo the flag: eGainRiskRate reads dRevenueRiskRatio, and the two eMaxPosition flags
            // read the dMaxAvg fields.
            switch(flag)
            {
                case torsafen.NativeOptimizeFlag.eNetProfit:
                    Value = report.outlineData.dNetProfit;
                    break;
                case torsafen.NativeOptimizeFlag.eGainLossRate:
                    Value = report.outlineData.dGainLossRate;
                    break;
                case torsafen.NativeOptimizeFlag.eGainRiskRate:
                    Value = report.outlineData.dRevenueRiskRatio;
                    break;
                case torsafen.NativeOptimizeFlag.eNetValue:
                    Value = report.outlineData.dNetValue;
                    break;
                case torsafen.NativeOptimizeFlag.eAnnualYieldRate:
                    Value = report.outlineData.dAnnualYieldRate;
                    break;
                case torsafen.NativeOptimizeFlag.eMaxPositionLever:
                    Value = report.outlineData.dMaxAvgPositionLever;
                    break;
                case torsafen.NativeOptimizeFlag.eMaxPositionValue:
                    Value = report.outlineData.dMaxAvgPositionValue;
                    break;
                case torsafen.NativeOptimizeFlag.eMaxRetracement:
                    Value = report.outlineData.dMaxRetracement;
                    break;
                case torsafen.NativeOptimizeFlag.eNetValueMaxRetracementRate:
                    Value = report.outlineData.dNetValueMaxRetracementRate;
                    break;
                case torsafen.NativeOptimizeFlag.eSharpRatio:
                    Value = report.outlineData.dSharpRatio;
                    break;
                case torsafen.NativeOptimizeFlag.eAdjustProfitRiskRate:
                    Value = report.outlineData.dAdjustProfitRiskRate;
                    break;
                // The count field goes into the double Value through an implicit conversion.
                case torsafen.NativeOptimizeFlag.eTradeCount:
                    Value = report.outlineData.nTradeCount;
                    break;
                case torsafen.NativeOptimizeFlag.eWinRate:
                    Value = report.outlineData.dWinRate;
                    break;
                case torsafen.NativeOptimizeFlag.eAvgNetProfit:
                    Value = report.outlineData.dAvgNetProfit;
                    break;
                case torsafen.NativeOptimizeFlag.eAvgNetProfitRateByOpenValue:
                    Value = report.outlineData.dAvgNetProfitRateByOpenValue;
                    break;
                case torsafen.NativeOptimizeFlag.eTotalGain:
                    Value = report.outlineData.dTotalGain;
                    break;
                case torsafen.NativeOptimizeFlag.eTotalLoss:
                    Value = report.outlineData.dTotalLoss;
                    break;
                case torsafen.NativeOptimizeFlag.eProfitFactor:
                    Value = report.outlineData.dProfitFactor;
                    break;
                case torsafen.NativeOptimizeFlag.eGainRateFactorByOpenValue:
                    Value = report.outlineData.dGainRateFactorByOpenValue;
                    break;
                case torsafen.NativeOptimizeFlag.eGainLossRateRatioByOpenValue:
                    Value = report.outlineData.dGainLossRateRatioByOpenValue;
                    break;
                case torsafen.NativeOptimizeFlag.eOddsRateByOpenValue:
                    Value = report.outlineData.dOddsRateByOpenValue;
                    break;
                case torsafen.NativeOptimizeFlag.eDayAvgYieldRate:
                    Value = report.outlineData.dDayAvgYieldRate;
                    break;
                // These three combined flags match no single field, so they assign nothing and
                // Value keeps its default of 0.0.
                case torsafen.NativeOptimizeFlag.eMaxTradingDaysRetracementRate_WinDays_LossDays_KRatio:
                case torsafen.NativeOptimizeFlag.eKRatio_MaxContinuousWin_MaxContinuousLoss:
                case torsafen.NativeOptimizeFlag.eWinDays_LossDays_MaxContinuousWinSeq_MaxContinuousLossSeq:
                    break;
                // This flag reads nTradeDays rather than a field named after the flag.
                case torsafen.NativeOptimizeFlag.eOddsRate_FlatDays:
                    Value = report.outlineData.nTradeDays;
                    break;
                case torsafen.NativeOptimizeFlag.eTradeCost:
                    Value = report.outlineData.dTradeCost;
                    break;
                // Any flag not listed above also leaves Value at 0.0, with no exception or log. A
                // zero Value therefore cannot tell an unsupported flag from a real zero figure.
                default:
                    break;
            }
        }
    }
}
