/*
 * Holds one chart point: its row index, parameter text and value.
 */
namespace ZenleTec.Modules.Rpt.Views
{
    public class RptChartPoint
    {
        public int RowIndex { get; set; }
        public string Params { get; set; }
        public double Value { get; set; }
    }
}
