/*
 * Read-only list of the table's sort columns in the order they were added, changed only through
 * the internal AddCore, RemoveCore and ClearCore. Adding a column already present returns its
 * existing position instead of adding a duplicate. The indexer returns null for out-of-range
 * positions.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LanroVik.TableControl.Element
{
    public class TableSortColumnCollection : ReadOnlyCollectionBase, IEnumerable<TableColumn>
    {
        TableControl owner;
        public TableSortColumnCollection(TableControl owner)
        {
            this.owner = owner;
        }

        public TableColumn this[int index]
        {
            get
            {
                if ((index >= Count) || (index <= -1))
                {
                    return null;
                }
                return (TableColumn)(InnerList[index]);
            }
        }

       
        /// <summary>
        /// Typed enumeration over the same inner list, casting each item to TableColumn.
        /// </summary>
        IEnumerator<TableColumn> IEnumerable<TableColumn>.GetEnumerator()
        {
            foreach (var item in this.InnerList)
            {
                yield return (TableColumn)item;
            }
        }

      
               
        internal int AddCore(TableColumn column)
        {
            int pos = InnerList.IndexOf(column);
            if (pos > -1)
            {
                return pos;
            }
          

            
            return InnerList.Add(column);
        }

        internal void RemoveCore(TableColumn column)
        {
            InnerList.Remove(column);
        }
     
        internal void ClearCore()
        {
            InnerList.Clear();
        }
    }
}
