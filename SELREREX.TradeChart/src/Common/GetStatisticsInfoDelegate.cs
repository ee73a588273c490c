/*
 * Callback that takes a start and end index and returns a string.
 */
namespace SELREREX.TradeChart.Common
{
    public delegate string GetStatisticsInfoDelegate(int startIndex, int endIndex);
}
