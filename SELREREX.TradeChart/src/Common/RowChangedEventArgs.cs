/*
 * Reports a row change as an old and a new row index. The constructor calls SetArgs too, and
 * SetArgs lets code inside the assembly refill an existing instance instead of allocating a new
 * one.
 */
namespace SELREREX.TradeChart.Common
{
    using System;
    using System.Windows.Forms;

    public class RowChangedEventArgs : EventArgs
    {
        internal void SetArgs(int oldRowIndex, int newRowIndex)
        {
            OldRowIndex = oldRowIndex;
            NewRowIndex = newRowIndex;
        }

        public RowChangedEventArgs(int oldRowIndex, int newRowIndex)
        {
            SetArgs(oldRowIndex, newRowIndex);
        }

        public int OldRowIndex { get; set; }

        public int NewRowIndex { get; set; }
    }
}
