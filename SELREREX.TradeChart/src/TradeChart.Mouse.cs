using SELREREX.TradeChart.Common;
using System.Windows.Forms;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// Passes the control's mouse input to the handlers the other TradeChart pieces, the
    /// scroll bar and the shapes provide.
    /// </summary>
    public partial class TradeChart
    {
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (ShowHScrollBar)
            {
                HScrollBar.OnMouseDown(e);
            }
            var div = GetMouseOverChartDiv();
            if (e.Button == MouseButtons.Left)
            {
                RaiseDivControlBox(div, e.Location);
                RaiseLegendAction(e.Location);
                // A press on the lower edge of a div starts moving the boundary to the next div.
                if (div != null && div != GetLastChartDiv() && e.Y >= div.DisplayRectangle.Bottom - 3)
                {
                    userResizeDiv = div;
                }
            }
            if (div != null && div.DivID != SelectedChartDivID)
            {
                var args = new ChartDivSelectionChangedEventArgs { OldChartDiv = SelectedChartDivID, NewChartDiv = div.DivID };
                SelectedChartDivID = div.DivID;
                ChartDivSelectionChanged?.Invoke(this, args);
            }
            if (div != null)
            {
                GetSortedShape(div.DivID, SortOrder.Descending).ForEach(it => it.OnMouseDown(e));
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (ShowHScrollBar)
            {
                HScrollBar.OnMouseMove(e);
            }
            // The mouse takes the crosshair back from the keyboard.
            ScrollCrossFlag = false;
            CrossHairY = e.Y;
            if (ShowCrossHair && !IsLockCrossIndex)
            {
                SetCrossStopIndex();
                RaiseCrosshairIndexChanged();
            }
            ShowShapeTip();
            var div = GetMouseOverChartDiv();
            if (div != null && div != mouseEnterDiv)
            {
                ChartDivMouseEnter?.Invoke(this, new ChartDivMouseEnterEventArgs(e));
            }
            mouseEnterDiv = div;
            if (div != null)
            {
                GetSortedShape(div.DivID, SortOrder.Descending).ForEach(it => it.OnMouseMove(e));
            }
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (ShowHScrollBar)
            {
                HScrollBar.OnMouseUp(e);
            }
            ResizeChartDiv();
            chartDragAction = DragAction.None;
            var div = GetMouseOverChartDiv();
            if (div != null)
            {
                GetSortedShape(div.DivID, SortOrder.Descending).ForEach(it => it.OnMouseUp(e));
            }
            ChartMouseUp?.Invoke(this, new ChartMouseUpEventArgs(e) { Div = div, Plot = SelectedPlot, Indicator = SelectedIndicator });
            Invalidate();
        }
    }
}
