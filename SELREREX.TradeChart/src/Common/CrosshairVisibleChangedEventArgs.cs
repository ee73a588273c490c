/*
 * Event data that holds only whether the crosshair is shown.
 */
using System;
using System.Windows.Forms;

namespace SELREREX.TradeChart.Common
{
    public class CrosshairVisibleChangedEventArgs : EventArgs
    {
        public bool ShowCrosshair { get; set; }
    }
       
}
