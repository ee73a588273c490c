/*
 * Carries an old and a new integer index for a selection change; both start at -1 until the raiser
 * assigns them.
 */
namespace SELREREX.TradeChart.Common
{
    using System.Diagnostics.CodeAnalysis;

    [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
    public class ChartDivSelectionChangedEventArgs
    {
        public int OldChartDiv { get; set; } = -1;

        public int NewChartDiv { get; set; } = -1;
    }
}
