/*
 * Event data carrying the crosshair's record index and its X value. Both are plain settable fields
 * with no checks.
 */
using System;
using System.Windows.Forms;

namespace SELREREX.TradeChart.Common
{
    public class CrosshairIndexChangedEventArgs : EventArgs
    {
        private int crossHairIndex;

        private double xValue;

        public int CrosshairIndex
        {
            get => crossHairIndex;
            set => crossHairIndex = value;
        }

        public double XValue
        {
            get => xValue;
            set => xValue = value;
        }
    }
}
