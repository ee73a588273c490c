using System;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// Carries which axis was resized and its width before and after.
    /// </summary>
    public class CoordinateWidthChangedEventArgs : EventArgs
    {
        public bool IsLeftCoordinate { get; set; }
        public int OldWidth { get; set; }
        public int NewWidth { get; set; }
    }
}
