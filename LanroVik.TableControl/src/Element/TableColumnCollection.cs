/*
 * Holds a table control's columns in list order and keeps each column's owner, ColumnIndex and
 * DisplayIndex in step as columns are added through Add and AddRange. It also serves a cached copy
 * of the columns ordered by DisplayIndex for display-order navigation. Each mutating method marks
 * that cache stale and raises CollectionChanged; the next GetSortColumnsByDisplayIndex call
 * rebuilds it. GetFirstColumn, GetLastColumn, GetNextColumn, GetPreviousColumn and the ranged
 * GetColumnCount all walk that cached order. Clear detaches columns and header cells and empties
 * the owner's SortInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace LanroVik.TableControl.Element
{
    public class TableColumnCollection : List<TableColumn>
    {
        private TableControl owner;
        /// <summary>
        /// Backing delegate for the CollectionChanged event; it is null while nobody is subscribed,
        /// which OnCollectionChanged checks before invoking it.
        /// </summary>
        private CollectionChangeEventHandler collectionChanged;

        public TableControl Owner
        {
            get
            {
                return owner;
            }
        }

        /// <summary>
        /// Looks up by ColumnName with List.Find, so it returns the first match in list order, or
        /// null when none matches.
        /// </summary>
        public TableColumn this[string columnName]
        {
            get
            {
               return Find(x=>x.ColumnName==columnName);
            }
        }
        /// <summary>
        /// Hides List's indexer. Reading an index outside 0..Count-1 returns null instead of
        /// throwing, but only through a TableColumnCollection reference. The setter still goes
        /// straight to the base list and throws on a bad index.
        /// </summary>
        public new TableColumn this[int index]
        {
            get
            {
                if (!IsValidColumnHandle(index))
                {
                    return null;
                }
                return base[index];
            }
            set
            {
                base[index] = value;
            }
        }

        /// <summary>
        /// Cache of the columns ordered by DisplayIndex, rebuilt by ResetSortedColumns.
        /// isResetSortedColumns marks it stale and starts true, so the first read builds it.
        /// </summary>
        private List<TableColumn> sortedColumns = new List<TableColumn>();
        private bool isResetSortedColumns = true;

        public TableColumnCollection(TableControl owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Returns the first column in list order whose FieldName equals fieldName, or null.
        /// </summary>
        public TableColumn ColumnByFieldName(string fieldName)
        {
            return Find(x => x.FieldName == fieldName);
        }

        public void Add(string columnName, string columnText)
        {
            TableColumn tableColumn = new TableColumn(columnText);
            tableColumn.ColumnName = columnName;
            this.Add(tableColumn);
        }

        /// <summary>
        /// Appends at the end, so ColumnIndex and DisplayIndex both become the old Count: with
        /// columns 0, 1 and 2 present, the new one gets 3. The cache is marked stale before the
        /// event, so a handler that reads display order sees the new column.
        /// </summary>
        public void Add(TableColumn tableColumn)
        {
            tableColumn.Owner = Owner;
            tableColumn.HeaderCell.Owner = owner;
            int columnIndex = this.Count;
            tableColumn.ColumnIndex = columnIndex;
            tableColumn.DisplayIndex = columnIndex;
            base.Add(tableColumn);
            ResetSortedColumnFlag();
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, tableColumn));

        }
        /// <summary>
        /// A null collection is ignored and raises no event. Positions are assigned from the
        /// current Count upward. Columns that arrive with a SortOrder other than None are passed to
        /// DoTableColumnChangeSortOrder only after base.AddRange, so they are already in the list
        /// by then. The event's element is the whole input sequence, not a single column.
        /// </summary>
        public void AddRange(IEnumerable<TableColumn> collection)
        {
            if (collection == null)
            {
                return;
            }

            int columnIndex = this.Count;
            List<TableColumn> sortCols = new List<TableColumn>();
            foreach (var tableColumn in collection)
            {
                tableColumn.Owner = Owner;
                tableColumn.HeaderCell.Owner = owner;
                tableColumn.ColumnIndex = columnIndex;
                tableColumn.DisplayIndex = columnIndex;
                columnIndex++;
                if (tableColumn.SortOrder!=System.Windows.Forms.SortOrder.None)
                {
                    sortCols.Add(tableColumn);
                }
            }

            base.AddRange(collection);
            foreach (var col in sortCols)
            {
                Owner.Columns.Owner.DoTableColumnChangeSortOrder(col, col.SortOrder);
            }

            ResetSortedColumnFlag();
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, collection));
        }

        /// <summary>
        /// Copies count columns starting at first through the null-returning indexer, so
        /// out-of-range positions add null entries rather than throwing.
        /// </summary>
        List<TableColumn> GetTableColumns(int first, int count)
        {
            List<TableColumn> res = new List<TableColumn>();

            for (int i = first; i < first + count; i++)
            {
                res.Add(this[i]);
            }
            return res;
        }
        /// <summary>
        /// Marks the cache stale and raises Remove even when the column was not in the list; the
        /// return value tells which case occurred.
        /// </summary>
        public new bool Remove(TableColumn tableColumn)
        {
            bool res= base.Remove(tableColumn);
            ResetSortedColumnFlag();
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, tableColumn));
            return res;
        }

        /// <summary>
        /// The column is captured before base.RemoveAt so the Remove event can carry it. Here the
        /// event element is a one-item List&lt;TableColumn&gt;, whereas Remove passes the column
        /// itself.
        /// </summary>
        public new void RemoveAt(int index)
        {
            List<TableColumn> tableColumns = GetTableColumns(index, 1);

            base.RemoveAt(index);
            ResetSortedColumnFlag();
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, tableColumns));

        }

        /// <summary>
        /// Captures the range first. A range past the end yields nulls in the captured list, and
        /// base.RemoveRange then throws before any event is raised.
        /// </summary>
        public new void RemoveRange(int index,int count)
        {
            List<TableColumn> tableColumns = GetTableColumns(index, count);

            base.RemoveRange(index,count);
            ResetSortedColumnFlag();
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, tableColumns));

        }

        /// <summary>
        /// Unlike Add, this does not set Owner, ColumnIndex or DisplayIndex on the column; only the
        /// cache flag and the Add event follow.
        /// </summary>
        public new void Insert(int index, TableColumn tableColumn)
        {

            base.Insert(index,tableColumn);
            ResetSortedColumnFlag();
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, tableColumn));

        }
        public new void InsertRange(int index,IEnumerable<TableColumn> collection)
        {
            base.InsertRange(index, collection);
            ResetSortedColumnFlag();
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, collection));
        }

        /// <summary>
        /// Invokes subscribers synchronously on the caller's thread. It is protected virtual, so a
        /// derived collection can intercept notifications.
        /// </summary>
        protected virtual void OnCollectionChanged(CollectionChangeEventArgs e)
        {
            if (collectionChanged != null)
            {
                collectionChanged(this, e);
            }
        }
        public event CollectionChangeEventHandler CollectionChanged
        {
            add
            {
                this.collectionChanged += value;
            }
            remove
            {
                this.collectionChanged -= value;
            }
        }

        /// <summary>
        /// Sums ColumnWidth over columns for which IsIncludeByState(includeStates) is true, in list
        /// order; the other columns count as zero.
        /// </summary>
        public int GetColumnsWidth(ETableElementStates includeStates)
        {
            return this.Sum(it => it.IsIncludeByState(includeStates)? it.ColumnWidth:0);
        }
        public int GetColumnCount(ETableElementStates includeStates)
        {
            return this.Count(it => it.IsIncludeByState(includeStates));
        }
        /// <summary>
        /// Counts matching columns while walking display order from the column at formColumnIndex
        /// up to, but not including, the column at toColumnIndex. Each step uses GetNextColumn with
        /// the same include states, so if the end column does not match, the walk runs to the last
        /// column instead. The walk stops early when it reaches null. Example: with A, B, C and D
        /// all included, counting from A to D gives 3 (A, B and C).
        /// </summary>
        public int GetColumnCount(ETableElementStates includeStates,int formColumnIndex,int toColumnIndex)
        {
            int count = 0;

            TableColumn startColumn = null;
            TableColumn endColumn = null;
            startColumn = this[formColumnIndex];
            endColumn = this[toColumnIndex];
            while (startColumn != endColumn)
            {
                if (startColumn != null)
                {
                    if (startColumn.IsIncludeByState(includeStates))
                    {
                        count++;
                    }
                    startColumn = GetNextColumn(startColumn, includeStates, ETableElementStates.None);
                }
                else
                {
                    break;
                }
            }
            return count;
        }

        public TableColumn GetFirstColumn(ETableElementStates includeStates)
        {
            return this.GetSortColumnsByDisplayIndex().FirstOrDefault(it => it.IsIncludeByState(includeStates));
        }
        public TableColumn GetFirstColumn(ETableElementStates includeStates, ETableElementStates exCludeStates)
        {
            return this.GetSortColumnsByDisplayIndex().FirstOrDefault(it => it.IsIncludeByState(includeStates)&& it.IsExcludeByState(exCludeStates));
        }
        /// <summary>
        /// Uses LINQ Last, which throws InvalidOperationException when no column matches;
        /// GetFirstColumn returns null in that case.
        /// </summary>
        public TableColumn GetLastColumn(ETableElementStates includeStates, ETableElementStates exCludeStates)
        {
            return this.GetSortColumnsByDisplayIndex().Last(it => it.IsIncludeByState(includeStates) && it.IsExcludeByState(exCludeStates));
        }
        /// <summary>
        /// Scans the display-ordered cache starting after the column's DisplayIndex. A column is
        /// accepted only if its DisplayIndex equals its position in that list and it passes both
        /// IsIncludeByState and IsExcludeByState. This relies on DisplayIndex values running
        /// 0..Count-1 without gaps. Example: for a column at DisplayIndex 1, the scan starts at
        /// list position 2 and returns the first qualifying column there or later, else null.
        /// </summary>
        public TableColumn GetNextColumn(TableColumn tableColumn,ETableElementStates includeStates,ETableElementStates exCludeStates)
        {
            TableColumn nextColumn = null;
            if (tableColumn == null)
            {
                return nextColumn;
            }
           
            int findIndex = tableColumn.DisplayIndex + 1;
            if (findIndex > this.Count - 1)
            {
                return nextColumn;
            }

            var list = this.GetSortColumnsByDisplayIndex();
            for ( ; findIndex < list.Count; findIndex++)
            {
                var column = list[findIndex];
                if (column.DisplayIndex==findIndex && column.IsIncludeByState(includeStates) && column.IsExcludeByState(exCludeStates))
                {
                    nextColumn = column;
                    break;
                }
            }
            return nextColumn;

        }
        /// <summary>
        /// Mirrors GetNextColumn, scanning backwards from DisplayIndex - 1 to position 0. It
        /// returns null for the first column or when nothing earlier qualifies.
        /// </summary>
        public TableColumn GetPreviousColumn(TableColumn tableColumn, ETableElementStates includeStates, ETableElementStates exCludeStates)
        {
            TableColumn nextColumn = null;
            if (tableColumn == null)
            {
                return nextColumn;
            }

            int findIndex = tableColumn.DisplayIndex - 1;
            if (findIndex<0)
            {
                return nextColumn;
            }

            var list=this.GetSortColumnsByDisplayIndex();
            for (; findIndex >= 0; findIndex--)
            {
                var column = list[findIndex];
                if (column.DisplayIndex == findIndex && column.IsIncludeByState(includeStates) && column.IsExcludeByState(exCludeStates))
                {
                    nextColumn = column;
                    break;
                }
            }
            return nextColumn;

        }


     
        /// <summary>
        /// Returns the shared cached list itself, not a copy. Callers must not modify it, and it is
        /// refilled in place on the next rebuild.
        /// </summary>
        public List<TableColumn> GetSortColumnsByDisplayIndex()
        {
            if (this.isResetSortedColumns)
            {
                ResetSortedColumns();
            }
            return sortedColumns;
        }
        /// <summary>
        /// Only marks the cache stale; the rebuild waits for the next GetSortColumnsByDisplayIndex
        /// call. Code that changes a column's DisplayIndex directly has to call this too, since the
        /// cache has no other way to notice.
        /// </summary>
        internal void ResetSortedColumnFlag()
        {
            this.isResetSortedColumns = true;
        }
        public void ResetSortedColumns()
        {
            this.sortedColumns.Clear();
            // OrderBy is stable, so columns with equal DisplayIndex keep their list order.
            var sorted = this.ToList().OrderBy(it => it.DisplayIndex);
            this.sortedColumns.AddRange(sorted);
            this.isResetSortedColumns = false;
        }

        /// <summary>
        /// Detaches every column and its header cell from the control, drops the header cell,
        /// clears the owner's SortInfo and then empties the list. No CollectionChanged event is
        /// raised for a clear.
        /// </summary>
        private void ClearCore()
        {
            for (int i = 0; i < this.Count; i++)
            {
                TableColumn tableColumn = this[i];
                tableColumn.Owner = null;
                if (tableColumn.HeaderCell != null)
                {
                    tableColumn.HeaderCell.Owner = null;
                    tableColumn.HeaderCell.OwnerColumn = null;
                    tableColumn.HeaderCell = null;
                }
            }
            this.Owner.SortInfo.Clear();
            base.Clear();
            ResetSortedColumnFlag();
        }

        public new void Clear()
        {
            this.ClearCore();
        }

        /// <summary>
        /// Valid handles run from 0 to Count-1, so an empty collection has none.
        /// </summary>
        internal bool IsValidColumnHandle(int testColumnHandle)
        {
            return ((testColumnHandle>=0) && (testColumnHandle <= this.Count-1));
        }

        /// <summary>
        /// Compares the display positions of two columns addressed by list index. It returns false
        /// if either index is out of range, so false does not by itself mean the reverse order.
        /// </summary>
        public bool IsLessthanByDisplay(int columnIndex1,int columnIndex2)
        {
            if (!IsValidColumnHandle(columnIndex1) || !IsValidColumnHandle(columnIndex2))
            {
                return false;
            }

            int c1 = this.Owner.Columns[columnIndex1].DisplayIndex;
            int c2 = this.Owner.Columns[columnIndex2].DisplayIndex;
            return c1 < c2;
        }
    }

}
