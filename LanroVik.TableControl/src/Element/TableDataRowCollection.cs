using System;
using System.Collections.Generic;

namespace LanroVik.TableControl.Element
{
    /// <summary>
    /// The rows of a grid. A row's handle is its position here; handles follow the source list
    /// (through the sort record), so rows are added, inserted and removed as the list changes.
    /// </summary>
    public class TableDataRowCollection : List<TableDataRow>
    {
        private readonly TableControl owner;

        public TableDataRowCollection(TableControl owner)
        {
            this.owner = owner;
        }

        public int RowCount
        {
            get { return Count; }
        }

        public bool IsValidRowHandle(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < Count;
        }

        /// <summary>
        /// The next row's handle, or -1 after the last row.
        /// </summary>
        public int GetNextRow(int rowHandle)
        {
            return IsValidRowHandle(rowHandle + 1) ? rowHandle + 1 : -1;
        }

        /// <summary>
        /// The previous row's handle, or -1 before the first row.
        /// </summary>
        public int GetPreViousRow(int rowHandle)
        {
            return IsValidRowHandle(rowHandle - 1) ? rowHandle - 1 : -1;
        }

        /// <summary>
        /// The height of all rows together.
        /// </summary>
        public int GetRowHeight()
        {
            return GetRowsHeightOrCount(0, Count).Item1;
        }

        /// <summary>
        /// Height and count of the rows from fromRowHandle up to, not including, toRowHandle.
        /// </summary>
        public Tuple<int, int> GetRowsHeightOrCount(int fromRowHandle, int toRowHandle)
        {
            int height = 0, count = 0;
            for (int i = Math.Max(fromRowHandle, 0); i < toRowHandle && i < Count; i++)
            {
                height += this[i].GetRowHeight();
                count++;
            }
            return new Tuple<int, int>(height, count);
        }

        public void SetRowState(int rowHandle, ETableElementStates state, bool isSet, bool isRaiseStateEvent)
        {
            if (!IsValidRowHandle(rowHandle))
            {
                return;
            }
            TableDataRow row = this[rowHandle];
            ETableElementStates old = row.State;
            row.State = isSet ? (old | state) : (old & ~state);
            if (isRaiseStateEvent && old != row.State)
            {
                owner.OnRowStateChanged(rowHandle, state);
            }
        }

        internal void ClearCore()
        {
            foreach (var row in this)
            {
                row.Owner = null;
            }
            Clear();
        }

        internal void BatchAddDataRows(int count)
        {
            for (int i = 0; i < count; i++)
            {
                AddDataRowCore();
            }
        }

        internal void AddDataRowCore()
        {
            InsertDataRowCore(Count);
        }

        internal void InsertDataRowCore(int index)
        {
            Insert(index, new TableDataRow { Owner = owner, RowHandle = index });
            Renumber(index + 1);
        }

        internal void RemoveDataRowAtCore(int index)
        {
            if (!IsValidRowHandle(index))
            {
                return;
            }
            this[index].Owner = null;
            RemoveAt(index);
            Renumber(index);
        }

        private void Renumber(int from)
        {
            for (int i = from; i < Count; i++)
            {
                this[i].RowHandle = i;
            }
        }
    }
}
