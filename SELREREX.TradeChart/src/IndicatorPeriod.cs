/*
 * Holds one named numeric indicator parameter; indicators read ParamValue on each computation and
 * SetParam overwrites it.
 */
namespace SELREREX.TradeChart
{
    public class IndicatorPeriod
    {
        public int ParamIndex { get; set; } = -1;

        public string ParamName { get; set; } = "";

        public IndicatorPeriod(int index, string name, double value)
        {
            this.ParamIndex = index;
            this.ParamName = name;
            this.ParamValue = value;
        }

        public double ParamValue { get; set; }
    }
}
