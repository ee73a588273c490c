/*
 * Two mouse event data types for plot interactions. Each copies the button, clicks, position and
 * wheel delta from an existing MouseEventArgs and records the plot type passed in. The plot itself
 * stays null until a handler sets it. The button-up type also adds a flag telling whether a drag
 * has finished.
 */
using System.Windows.Forms;

namespace SELREREX.TradeChart.Common
{
    public class PlotMouseDoubleClickEventArgs : MouseEventArgs
    {
        private PlotBase plot;

        private EPlotType selectPlotType;

        public PlotBase Plot { get => plot; set => plot = value; }
        public EPlotType SelectPlotType { get => selectPlotType; set => selectPlotType = value; }

        public PlotMouseDoubleClickEventArgs(MouseEventArgs e, EPlotType plotType) :
            base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            this.selectPlotType = plotType;
        }
    }

    public class PlotMouseButtonUpEventArgs : MouseEventArgs
    {
        private PlotBase plot;

        private EPlotType selectPlotType;

        public PlotBase Plot { get => plot; set => plot = value; }
        public EPlotType SelectPlotType { get => selectPlotType; set => selectPlotType = value; }

        public bool IsDragComplete { get; set; }
        public PlotMouseButtonUpEventArgs(MouseEventArgs e,EPlotType plotType) : 
            base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            this.selectPlotType = plotType;
        }
    }
}
