/*
 * Row-click arguments that copy the original mouse data and add the clicked row's index, its data
 * row index and a column text. The internal SetArgs fills all three, both from the constructor and
 * when the assembly refills an existing instance.
 */
namespace SELREREX.TradeChart.Common
{
    using System.Windows.Forms;

    public class RowClickEventArgs : MouseEventArgs
    {
        internal void SetArgs(int rowIndex, int dataRowIndex, string columnText)
        {
            RowIndex = rowIndex;
            DataRowIndex = dataRowIndex;
            ColumnText = columnText;
        }

        public RowClickEventArgs(MouseEventArgs args, int rowIndex, int dataRowIndex, string columnText) : base(args.Button, args.Clicks, args.X, args.Y, args.Delta)
        {
            SetArgs(rowIndex, dataRowIndex, columnText);
        }

        public int RowIndex { get; set; }

        public int DataRowIndex { get; set; }

        public string ColumnText { get; set; }
    }
}
