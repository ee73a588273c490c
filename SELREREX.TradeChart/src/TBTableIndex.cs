/*
 * Gives row-indexed access to a table's key column, bounded by both the table's RowCount and the
 * column's Count, and returns the empty key from ClientUtils.GetMinDateTime when no key column is
 * set or the index is out of range.
 */
using System;
using CyvaNix.Common;

namespace SELREREX.TradeChart
{
    public class TBTableIndex
    {
        public TBTableIndex(CTable table)
        {
            Table = table;
        }

        public void SetKeyColumn(ITBColumn column)
        {
            KeyColumn = column;
        }

        public ITBColumn KeyColumn { get; set; }

        private CTable Table { get; set; }

        /// <summary>
        /// KeyColumn对象的索引器
        /// </summary>
        /// <param name="index">KeyColumn的索引</param>
        /// <returns></returns>
        public double this[int index]
        {
            get
            {
                if (KeyColumn == null)
                {
                    return ClientUtils.GetMinDateTime();
                }

                if (index >= 0 && index < Table.RowCount && index < KeyColumn.Count)
                {
                    return KeyColumn.ReadDateTime(index);
                }

                return ClientUtils.GetMinDateTime();
            }
            internal set
            {
                if (KeyColumn == null)
                {
                    return;
                }
                // Negative indexes are ignored; an index past the column's Count first pads the
                // column up to the table's RowCount, e.g. Count 3, RowCount 5, index 4 pads two
                // rows and then sets row 4.
                if (index >= 0)
                {
                    if (index < KeyColumn.Count)
                    {
                        KeyColumn.SetObject(index, value);
                    }
                    else
                    {
                        KeyColumn.AppendDefault(Table.RowCount);
                        KeyColumn.SetObject(index, value);
                    }
                }
            }
        }
    }
}
