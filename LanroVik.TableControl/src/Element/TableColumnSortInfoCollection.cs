/*
 * Keeps the ordered list of per-column sort entries for a table control and forwards inserts,
 * removes and direction changes to the control's OnTableColumnSortInfoCollectionChanged. Inserts
 * and removes are caught through CollectionBase's OnInsertComplete and OnRemoveComplete hooks,
 * which also attach or detach each entry's back-reference. A nesting counter lets BeginUpdate and
 * EndUpdate batch changes. Notifications are dropped while the counter is non-zero, and one
 * Refresh is sent when the last EndUpdate brings it back to zero. Add rejects a second entry for
 * the same FieldName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace LanroVik.TableControl.Element
{
    /// <summary>
    /// 列排序显示信息集合
    /// </summary>
    public class TableColumnSortInfoCollection : System.Collections.CollectionBase
    {
        private TableControl tableControl;

        /// <summary>
        /// Nesting depth of BeginUpdate calls; any non-zero value suppresses notifications.
        /// </summary>
        private int lockUpdate = 0;
        public bool IsLockUpdate
        {
            get
            {
                return lockUpdate != 0;
            }
        }
        /// <summary>
        /// Position in insertion order; an out-of-range index throws from the underlying list.
        /// </summary>
        public TableColumnSortInfo this[int i]
        {
            get
            {
                return List[i] as TableColumnSortInfo;
            }
        }

        public TableColumnSortInfoCollection(TableControl tableControl)
        {
            this.tableControl = tableControl;
        }

        /// <summary>
        /// 获取某一列排序信息
        /// </summary>
        public TableColumnSortInfo this[TableColumn column]
        {
            // Linear search by column reference; returns null when the column has no entry.
            get
            {
                for (int i = 0; i < Count; i++)
                {
                    TableColumnSortInfo item = List[i]  as TableColumnSortInfo;
                    if (item.Column == column)
                    {
                        return item;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// 开始刷新 暂停排序执行计算
        /// </summary>
        public void BeginUpdate()
        {
            lockUpdate++;
        }
        /// <summary>
        /// 刷新完毕
        /// </summary>
        public void EndUpdate()
        {
            // Only the call that returns the counter to zero notifies, so nested Begin/End pairs
            // produce a single Refresh with a null element. If the control's handler throws, the
            // exception is swallowed and all entries are cleared, which resets their columns to no
            // sort.
            if (--lockUpdate == 0)
            {
                try
                {
                    OnCollectionChange(new System.ComponentModel.CollectionChangeEventArgs(System.ComponentModel.CollectionChangeAction.Refresh, null));
                }
                catch (Exception)
                {
                    if (Count>0)
                    {
                        this.Clear();
                    }
                }
                
            }
        }

        /// <summary>
        /// 取消刷新
        /// </summary>
        internal void CancelUpdate()
        {
            // Decrements without notifying, so when this closes the last level, the changes made
            // since BeginUpdate produce no Refresh.
            lockUpdate--;
        }

        /// <summary>
        /// 增加排序格式定义
        /// </summary>
        public TableColumnSortInfo Add(TableColumnSortInfo columnSortInfo)
        {
            // A null entry throws, but a rejected entry returns null instead of throwing, so
            // callers must check the result.
            if (columnSortInfo == null)
            {
                throw new ArgumentNullException("columnInfo");
            }
            if (!AddCore(columnSortInfo))
            {
                return null;
            }
           
            return columnSortInfo;
        }

        protected bool AddCore(TableColumnSortInfo columnSortInfo)
        {
            if (!CanAdd(columnSortInfo))
            {
                return false;
            }
            List.Add(columnSortInfo);
            return true;
        }

        /// <summary>
        /// Rejects entries with no column, and entries whose column shares a FieldName with an
        /// existing entry even when it is a different column object. Example: two columns bound to
        /// the same field cannot both be sorted.
        /// </summary>
        protected bool CanAdd(TableColumnSortInfo columnSortInfo)
        {
            if (columnSortInfo.Column == null) return false;

            foreach (object item in List)
            {
                if (((TableColumnSortInfo)item).Column.FieldName == columnSortInfo.Column.FieldName)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 删除排序格式定义
        /// </summary>
        public void Remove(TableColumnSortInfo columnSortInfo)
        {
            RemoveCore(columnSortInfo);
        }

        protected void RemoveCore(TableColumnSortInfo columnSortInfo)
        {
            // Unknown entries are ignored. A found entry goes through CollectionBase.RemoveAt, so
            // OnRemoveComplete detaches it and raises Remove.
            int pos =  List.IndexOf(columnSortInfo);
            if (pos != -1)
            {
                RemoveAt(pos);
            }
        }

        public new void Clear()
        {
            // Each entry's column is reset to no sort and the entry is unlinked before the list
            // empties. CollectionBase.Clear runs OnClearComplete, which is not overridden, so no
            // change notification follows.
            foreach (var item in List)
            {
                TableColumnSortInfo columnSortInfo = item as TableColumnSortInfo;
                columnSortInfo.Column.SetSortOrder(System.Windows.Forms.SortOrder.None);
                columnSortInfo.Column = null;
            }
            base.Clear();
        }


        /// <summary>
        /// Attaching the back-reference here is what lets the entry's SortOrder setter reach this
        /// collection for removal and Refresh.
        /// </summary>
        protected override void OnInsertComplete(int index, object item)
        {
            TableColumnSortInfo columnSortInfo = item as TableColumnSortInfo;
            if (columnSortInfo != null)
            {
                columnSortInfo.SetSortInfoCollection(this);
            }
            OnCollectionChange(new System.ComponentModel.CollectionChangeEventArgs(System.ComponentModel.CollectionChangeAction.Add, item));

        }
        protected override void OnRemoveComplete(int index, object item)
        {
            TableColumnSortInfo columnSortInfo = item as TableColumnSortInfo;
            if (columnSortInfo != null)
            {
                columnSortInfo.SetSortInfoCollection(null);
            }
            OnCollectionChange(new System.ComponentModel.CollectionChangeEventArgs(System.ComponentModel.CollectionChangeAction.Remove, item));

        }
    
        protected internal void OnCollectionChange(System.ComponentModel.CollectionChangeEventArgs e)
        {
            if (tableControl == null)
            {
                return;
            }

            // Suppressed notifications are dropped, not queued; EndUpdate's single Refresh stands
            // in for all of them.
            if (IsLockUpdate)
            {
                return;
            }

            tableControl.OnTableColumnSortInfoCollectionChanged(e);
        }


    }
}
