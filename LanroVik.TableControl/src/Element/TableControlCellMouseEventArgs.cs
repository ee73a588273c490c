/*
 * Mouse event data tagged with the column and row handles under the pointer. The given x and y
 * replace the source event's coordinates, and a null source gives no button, zero clicks and zero
 * delta.
 */
using System.Windows.Forms;

namespace LanroVik.TableControl.Element
{
    public class TableControlCellMouseEventArgs : MouseEventArgs
    {
        public TableControlCellMouseEventArgs(int colHandle, int rowHandle, int x, int y, MouseEventArgs e) : base(e?.Button ?? MouseButtons.None, e?.Clicks ?? 0, x, y, e?.Delta ?? 0)
        {
            this.ColumnHandle = colHandle;
            this.RowHandle = rowHandle;
        }

        public int ColumnHandle
        {
            get;
            private set;
        }
        public int RowHandle
        {
            get;
            private set;
        }
    }
}
