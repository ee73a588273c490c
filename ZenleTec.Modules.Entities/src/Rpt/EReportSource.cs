/*
 * Where a report comes from, with explicit codes 0 to 9, so reordering members leaves their values
 * unchanged.
 */
namespace ZenleTec.Modules.Entities.Rpt
{
    public enum EReportSource
    {
        BatchOptimize = 0,
        Chart = 1,
        StrategyResearch = 2,
        PortfolioReport = 3,
        AccountList = 4,
        AccountPosition = 5,
        CWF = 6,
        CodingTest = 7,
        HistoricalData = 8,
        EvolveAccounts = 9
    }
}
