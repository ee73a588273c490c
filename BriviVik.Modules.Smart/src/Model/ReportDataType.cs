/*
 * Enumerates fourteen kinds of report data, ranging from account and code-type profit or net value
 * to summaries, charts and signals.
 */
namespace BriviVik.Modules.Smart.Model
{
    public enum ReportDataType
    {
        AccountProfit,
        AccountNetValue,
        CodeTypeProfit,
        CodeTypeNetValue,
        Histogram,
        TradeSummary,
        TradeDetail,
        ProfitDetail,
        YearSummary,
        MonthSummary,
        DaySummary,
        ChartAnalysis,
        Description,
        TradeSignal

    }
}
