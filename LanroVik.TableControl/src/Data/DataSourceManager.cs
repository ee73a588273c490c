/*
 * Holds a bound data source and an optional Record array that maps displayed row handles to list
 * indexes, where a null Record means each handle equals its list index. SetDataSource clears
 * Record and subscribes to ListChanged when the source is an IBindingList. Each change event is
 * forwarded to the owner's rows, scroll bars and redraw. While the owner is sorted, Record is kept
 * in step with inserts and deletes. Dispose clears the owner before unsubscribing, and any event
 * that still arrives then returns early.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using LanroVik.TableControl.Model;
using LanroVik.TableControl.Element;

namespace LanroVik.TableControl.Data
{
    /// <summary>
    /// It creates, registers and manages table mapping and DataColumns correct. Provides set binding between DataColumns in the data source.
    /// </summary>	
    public class DataSourceManager
    {
        /// <summary>
        /// Indexed by row handle, each entry holds a list-source index; it is null until assigned
        /// from outside, and RecordCount reports 0 while it is null.
        /// </summary>
        internal int[] Record;
        private TableControl owner;
        private object dataSource;

        public DataSourceManager(TableControl owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// The source as a list, binding list or not; null when the source is no list.
        /// </summary>
        public IList List
        {
            get
            {
                IList list = dataSource as IList;
                if (list != null) return list;
                return null;
            }
        }

        /// <summary>
        /// With a Record, returns the mapped list index, or -1 for a handle outside the array;
        /// without one, returns the handle unchanged, even if it is negative. For example, with
        /// Record [2,0,1], handle 0 gives list index 2.
        /// </summary>
        internal int GetListSourceIndex(int rowHandle)
        {
            int result = -1;
            if (Record != null)
            {
                if (IsValidateRecordIndex(rowHandle))
                    result = Record[rowHandle];
            }
            else
                result = rowHandle;
            return result;
        }
        /// <summary>
        /// Reverse lookup by linear scan over the owner's row count, returning the first handle
        /// whose entry matches, or -1 when none does. With Record [2,0,1], list index 1 gives
        /// handle 2.
        /// </summary>
        internal int GetDataRowIndex(int listSourceIndex)
        {
            int result = -1;
            if (Record != null)
            {
                for (int i = 0; i < owner.RowCount; i++)
                {
                    if (IsValidateRecordIndex(i) && Record[i] == listSourceIndex)
                    {
                        result = i;
                        break;
                    }
                }
            }
            else
                result = listSourceIndex;
            return result;
        }
        /// <summary>
        /// Assumes Record is not null; the shown callers check that first.
        /// </summary>
        internal bool IsValidateRecordIndex(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < Record.Length;
        }

        /// <summary>
        /// A null argument keeps the previous source, but Record is still cleared and the events
        /// are registered again.
        /// </summary>
        public void SetDataSource(object dataSource)
        {
            if (dataSource != null)
                this.dataSource = dataSource;
            Record = null;
            RegisterEvents();
        }
        public void Dispose()
        {
            owner = null;
            UnRegisterEvents();
        }

        void RegisterEvents()
        {
            if (dataSource == null || !(dataSource is IBindingList)) return;
            IBindingList list = dataSource as IBindingList;
            // Removing the handler before adding it keeps repeated SetDataSource calls from
            // subscribing it twice.
            list.ListChanged -= new ListChangedEventHandler(List_ListChanged);
            list.ListChanged += new ListChangedEventHandler(List_ListChanged);
        }

        void UnRegisterEvents()
        {
            if (dataSource == null || !(dataSource is IBindingList)) return;
            IBindingList list = dataSource as IBindingList;
            list.ListChanged -= new ListChangedEventHandler(List_ListChanged);
        }

        private void List_ListChanged(object sender, ListChangedEventArgs e)
        {
            ProcessDataChanged(e);
        }
        public int RecordCount { get { return Record != null ? Record.Length : 0; } }
        private void ProcessDataChanged(ListChangedEventArgs e)
        {
            if (owner == null) return;
            bool needRefresh = false;
            if (e.ListChangedType == ListChangedType.Reset)
            {
                owner.RefreshRows();
            }
            else if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                owner.Rows.InsertDataRowCore(e.NewIndex);                
                AddResetRecord(e.NewIndex);
            }
            else if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                owner.Rows.RemoveDataRowAtCore(e.NewIndex);                
                RemoveResetRecord(e.NewIndex);
            }

            // Every change type except these two re-lays out the scroll bars and asks for a full
            // refresh; these two still invalidate the UI, but with false.
            if (e.ListChangedType != ListChangedType.ItemChanged && 
                e.ListChangedType !=ListChangedType.PropertyDescriptorDeleted)
            {
                owner.LayoutScrollBars();
                needRefresh = true;
            }
            owner.InvalidateUI(needRefresh);
        }
        /// <summary>
        /// Only while sorted: list indexes at or above the inserted one move up by one, and the new
        /// index is appended as the last handle. For example, [2,0,1] with an insert at 1 gives
        /// [3,0,2,1]. A null Record becomes a one-entry array.
        /// </summary>
        private void AddResetRecord(int listSourceRowIndex) {
            if (!owner.IsSorted) return;
            int[] res = new int[RecordCount + 1];
            for (int i = 0; i < RecordCount; i++) {
                res[i] = Record[i] >= listSourceRowIndex ? Record[i] + 1 : Record[i];
            }
            res[RecordCount] = listSourceRowIndex;
            Record = res;
        }
        private void RemoveResetRecord(int listSourceRowIndex) {
            if (!owner.IsSorted) return;
            // With zero or one entries, Record becomes an empty array rather than null. After
            // that, GetListSourceIndex returns -1 for every handle instead of passing handles
            // through.
            if (RecordCount < 2) {
                Record = new int[0];
                return;
            }
            int pos = System.Array.IndexOf(Record, listSourceRowIndex);
            int[] res = new int[RecordCount - 1];
            // Drops the slot holding the given list index and shifts later slots down; stored values
            // above it are renumbered, e.g. [4,0,2] minus list index 0 gives [3,1].
            for (int i = 0; i < RecordCount; i++) {
                if (i != pos) {
                    int mIndex = i;
                    if (i > pos) mIndex--;
                    res[mIndex] = Record[i] > listSourceRowIndex ? Record[i] - 1 : Record[i];
                }
            }
            Record = res;
        }
    }
}
