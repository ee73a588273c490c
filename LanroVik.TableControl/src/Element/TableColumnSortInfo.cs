/*
 * Pairs a column with a sort direction and reports changes to the sort-info collection that holds
 * it. That collection attaches itself when the entry is inserted and detaches when it is removed.
 * Setting SortOrder to None removes the entry from the collection instead of storing None. Other
 * changes raise a Refresh notification through the collection, and UpdateColumn pushes the stored
 * direction onto the column.
 */
using System.Collections.Generic;

namespace LanroVik.TableControl.Element
{
    /// <summary>
    /// 排序信息
    /// </summary>
    public class TableColumnSortInfo
    {
        private TableColumnSortInfoCollection sortInfoCollection;
        private TableColumn column;
        private System.Windows.Forms.SortOrder sortOrder;

        private TableColumnSortInfoCollection SortInfoCollection
        {
            get { return sortInfoCollection; }
        }

        public TableColumn Column
        {
            get { return column; }
            set
            {
                column = value;
            }
        }

        public System.Windows.Forms.SortOrder SortOrder
        {
            get
            {
                return sortOrder;
            }
            set
            {
                if (sortOrder == value)
                {
                    return;
                }

                // The field keeps its previous direction here; only the entry's membership
                // changes, and an entry with no collection does nothing.
                if (value == System.Windows.Forms.SortOrder.None)
                {
                    this.Remove();
                    return;
                }

                sortOrder = value;
                OnChanged();
            }
        }

        /// <param name="column">排序字段</param>
        /// <param name="sortOrder">排序方向</param>
        public TableColumnSortInfo(TableColumn column,System.Windows.Forms.SortOrder sortOrder)
        {
            this.column = column;
            this.sortOrder = sortOrder;
        }


        public void SetSortInfoCollection(TableColumnSortInfoCollection sortInfoCollection)
        {
            this.sortInfoCollection = sortInfoCollection;
        }
        internal void Remove()
        {
            if (sortInfoCollection != null)
            {
                sortInfoCollection.Remove(this);
            }
        }
        /// <summary>
        /// Silent when the entry is detached; the collection also drops the notification while
        /// updates are locked.
        /// </summary>
        internal void OnChanged()
        {
            if (SortInfoCollection != null)
            {
                SortInfoCollection.OnCollectionChange(new System.ComponentModel.CollectionChangeEventArgs(System.ComponentModel.CollectionChangeAction.Refresh, this));
            }
        }


        internal void UpdateColumn()
        {
            Column.SortOrderInternal = SortOrder;
        }

    }
}
