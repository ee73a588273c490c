/*
 * Replaces the grid's header-click sorting. A plain click moves a column from unsorted to
 * descending, then alternates between descending and ascending. A Ctrl click removes that column's
 * sort. All changes happen inside one synchronization and data-update bracket, and synchronized
 * views are notified only after both brackets close.
 */
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using System.Windows.Forms;

namespace BriviVik.Modules.Common.DevExpressEx
{
    public class GridViewEx : DevExpress.XtraGrid.Views.Grid.GridView
    {
        protected override void DoMouseSortColumn(GridColumn column, Keys key)
        {
            // Stops early if the column can't be sorted or the current row's pending edit can't be
            // committed.
            if (!CanSortColumn(column))
                return;
            if (!UpdateCurrentRow())
                return;
            ColumnSortOrder sortorder = ColumnSortOrder.None;
            BeginSynchronization();
            try
            {
                BeginDataUpdate();
                try
                {
                    // A Ctrl click skips this switch, so sortorder stays None and the column below
                    // ends up unsorted.
                    if (key != Keys.Control)
                    {
                        switch (column.SortOrder)
                        {
                            case ColumnSortOrder.None:
                                sortorder = ColumnSortOrder.Descending;
                                break;
                            case ColumnSortOrder.Descending:
                                sortorder = ColumnSortOrder.Ascending;
                                break;
                            case ColumnSortOrder.Ascending:
                                sortorder = ColumnSortOrder.Descending;
                                break;
                        }
                    }
                    switch (key)
                    {
                        case Keys.Control:
                            break;
                        case Keys.Shift:
                            break;
                        // Without a modifier, the other sort columns are cleared first unless this
                        // column is grouped, so a plain click sorts by one column; Shift keeps
                        // them and adds this one.
                        default:
                            if (column.GroupIndex == -1)
                                ClearSorting();
                            break;
                    }
                    OnBeforeMouseSortColumn();
                    column.SortOrder = sortorder;
                }
                finally
                {
                    EndDataUpdateCore(true);
                }
            }
            finally
            {
                EndSynchronization();
            }
            if (CanSynchronized)
                OnViewPropertiesChanged(SynchronizationMode.Data);
        }
    }
}
