/*
 * Holds one point: index, X and Y values, a percent and two flags, with IsUP allowed to be null.
 */
namespace SELREREX.TradeChart
{
    public class EquiPoint
    {
        public int Index { get; set; }

        public double YVal { set; get; }

        public double XVal { set; get; }

        public double Percent { set; get; }

        public bool IsEquiPoint { get; set; }

        public bool? IsUP { get; set; }

    }
}
