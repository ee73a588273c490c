/*
 * Wraps a native trade signal for chart use. Most properties read straight through to the wrapped
 * signal, while Direct and PsType are set separately by callers.
 */
namespace BriviVik.Entities
{
    public class ChartTradeSignal
    {
        public ChartTradeSignal(torsafen.NativeTradeSignal orignal)
        {
            Orignal = orignal;
            // DealTime copies barTime once, as a double. It stays fixed even though BarIndex reads
            // the same field live.
            DealTime = orignal.barTime;
            // OpenDeals starts as an empty dictionary.
            OpenDeals=new System.Collections.Generic.Dictionary<double, bool>();
        }

        public torsafen.NativeTradeSignal Orignal { get; private set; }

        public Enums.EDirect Direct { get; set; }

        public Enums.EPositionType PsType { get; set; }

        public long BarIndex { get { return Orignal.barTime; } }

        public double DealTime { get;private set; }

        public torsafen.NativeSignalType nSingalType { get { return Orignal.nSingalType; } }

        public double AvgPrice { get { return Orignal.dTradePrice; } }
        public double ShowPrice { get { return Orignal.showPrice; } }

        public string Name { get { return Orignal.strategyName; } }

        public int Quantity { get { return Orignal.nTradeSize; } }

        public System.Collections.Generic.Dictionary<double, bool> OpenDeals { get; set; }

        public int Flag { get { return Orignal.flag; } }
    }
}
