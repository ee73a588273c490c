/*
 * Carries one chart cell: series name, X-axis title and value.
 */
namespace ZenleTec.Modules.Rpt.Views
{
    public class RptChartSeriesData
    {
        public string SeriesName { get; set; }
        public string XTitle { get; set; }
        public double CellValue { get; set; }
    }
}
