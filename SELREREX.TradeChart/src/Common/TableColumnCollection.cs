/*
 * List of TableColumn that links each column to its TableShape and reports changes through
 * CollectionChanged. Add and AddRange set each column's Owner before adding. The Add, Insert and
 * Remove members declared here raise the event after the list has changed, with the affected
 * column or a collection of columns as the element. The query helpers pick columns by their state
 * flags and order them by VisibleIndex rather than by list position. Clear detaches every column
 * from its owner without raising the event.
 */
namespace SELREREX.TradeChart.Common
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    [SuppressMessage(
             "Microsoft.Design",
             "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
    public class TableColumnCollection : List<TableColumn>
    {
        private TableShape owner;

        public TableShape Owner => owner;

        public TableColumnCollection(TableShape owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Backing delegate for CollectionChanged; the explicit add and remove accessors just
        /// combine and detach handlers on it.
        /// </summary>
        private CollectionChangeEventHandler collectionChanged;

        public event CollectionChangeEventHandler CollectionChanged
        {
            add
            {
                collectionChanged += value;
            }

            remove
            {
                collectionChanged -= value;
            }
        }

        /// <summary>
        /// Hides List.Add, so a call through a List&lt;TableColumn&gt; reference skips both the
        /// Owner assignment and the event.
        /// </summary>
        public void Add(TableColumn tableColumn)
        {
            tableColumn.Owner = Owner;
            base.Add(tableColumn);
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, tableColumn));
        }

        public void AddRange(IEnumerable<TableColumn> collection)
        {
            foreach (var column in collection)
            {
                column.Owner = Owner;
            }

            base.AddRange(collection);
            // The event element is the whole sequence passed in, not a single column.
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, collection));
        }

        /// <summary>
        /// Copies the count columns starting at first, that is, positions first to first+count-1.
        /// An out-of-range position throws from the indexer.
        /// </summary>
        private List<TableColumn> GetTableColumns(int first, int count)
        {
            var ds = new List<TableColumn>();

            var low = first;
            var high = first + count;
            for (var i = low; i < high; i++)
            {
                ds.Add(this[i]);
            }

            return ds;
        }

        public new bool Remove(TableColumn tableColumn)
        {
            // The event is raised even when the column was not in the list and the result is
            // false.
            var result = base.Remove(tableColumn);
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, tableColumn));
            return result;
        }

        public void RemoveAt(int index)
        {
            // The column is captured before removal so the event can report it; the element is a
            // one-item list.
            var ds = GetTableColumns(index, 1);
            base.RemoveAt(index);
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, ds));
        }

        public new void RemoveRange(int index, int count)
        {
            // Same capture for a range: RemoveRange(2, 3) reports the columns that were at
            // positions 2, 3 and 4.
            var ds = GetTableColumns(index, count);
            base.RemoveRange(index, count);
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, ds));
        }

        public new void Insert(int index, TableColumn tableColumn)
        {
            base.Insert(index, tableColumn);
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, tableColumn));
        }

        public new void InsertRange(int index, IEnumerable<TableColumn> collection)
        {
            base.InsertRange(index, collection);
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, collection));
        }

        protected virtual void OnCollectionChanged(CollectionChangeEventArgs e)
        {
            if (collectionChanged != null)
            {
                collectionChanged(this, e);
            }
        }

        /// <summary>
        /// Adds up ActualColumnWidth for every column whose state holds all the includeStates bits.
        /// Widths 50 (Visible), 30 (Visible|Frozen) and 40 (not Visible), with includeStates
        /// Visible, give 80.
        /// </summary>
        public int GetColumnsWidth(ETableElementStates includeStates)
        {
            return this.Sum(it =>
            {
                if (it.IsIncludeByState(includeStates))
                {
                    return it.ActualColumnWidth;
                }

                return 0;
            });
        }

        public TableColumn GetFirstColumn(ETableElementStates includeStates, ETableElementStates exCludeStates)
        {
            // Returns null when no column matches.
            return this.GetSortColumnsByVisibleIndex().FirstOrDefault(it =>
            {
                return it.IsIncludeByState(includeStates) && it.IsExcludeByState(exCludeStates);
            });
        }

        public TableColumn GetLastColumn(ETableElementStates includeStates, ETableElementStates exCludeStates)
        {
            // Unlike GetFirstColumn, Last throws InvalidOperationException when no column matches.
            return this.GetSortColumnsByVisibleIndex().Last(it =>
            {
                return it.IsIncludeByState(includeStates) && it.IsExcludeByState(exCludeStates);
            });
        }

        public TableColumn GetNextColumn(TableColumn tableColumn, ETableElementStates includeStates, ETableElementStates exCludeStates)
        {
            TableColumn result = null;
            if (tableColumn == null)
            {
                return result;
            }

            // A column whose VisibleIndex is already the last slot has no successor. In a 4-column
            // list, VisibleIndex 3 gives 4 > 3, so the method returns null.
            var visibleIndex = tableColumn.VisibleIndex + 1;
            if (visibleIndex > Count - 1)
            {
                return result;
            }

            var cols = this.GetSortColumnsByVisibleIndex();
            // Walks sorted positions forward and considers a column only when its VisibleIndex
            // equals its sorted position, so indexes need to run 0, 1, 2… without gaps. The first
            // such column that matches both state filters wins.
            for (int i = visibleIndex; i < cols.Count; i++)
            {
                var col = cols[i];
                if (col.VisibleIndex == i)
                {
                    if (col.IsIncludeByState(includeStates) && col.IsExcludeByState(exCludeStates))
                    {
                        result = col;
                        break;
                    }
                }
            }

            return result;
        }

        public TableColumn GetPreviousColumn(TableColumn tableColumn, ETableElementStates includeStates, ETableElementStates exCludeStates)
        {
            TableColumn result = null;
            if (tableColumn == null)
            {
                return result;
            }

            var visibleIndex = tableColumn.VisibleIndex - 1;
            if (visibleIndex < 0)
            {
                return result;
            }

            var cols = this.GetSortColumnsByVisibleIndex();
            // Same walk, going backward from the position just before the given column's
            // VisibleIndex.
            for (var i = visibleIndex; i >= 0; i--)
            {
                var col = cols[i];
                if (col.VisibleIndex == i)
                {
                    if (col.IsIncludeByState(includeStates) && col.IsExcludeByState(exCludeStates))
                    {
                        result = col;
                        break;
                    }
                }
            }

            return result;
        }

        public List<TableColumn> GetSortColumnsByVisibleIndex()
        {
            // OrderBy is stable, so columns sharing a VisibleIndex keep their list order, and
            // unassigned columns at -1 sort first.
            return this.OrderBy(it => it.VisibleIndex).ToList();
        }

        /// <summary>
        /// Clears Owner on each column before emptying the list; no CollectionChanged event is
        /// raised.
        /// </summary>
        private void ClearCore()
        {
            for (var i = 0; i < Count; i++)
            {
                this[i].Owner = null;
            }

            base.Clear();
        }

        public new void Clear()
        {
            ClearCore();
        }
    }
}
