/*
 * Provides two row views over a table's column dictionary. NormalTBRow reads and writes the shared
 * columns at its RowIndex, so changing RowIndex moves the view to another row; EmptyTBRow has
 * RowIndex -1 and keeps written values in its own dictionary, returning them only while the field
 * still has a column.
 */
using System;
using System.Collections.Generic;
using SELREREX.TradeChart.Common;

namespace SELREREX.TradeChart
{
    public class NormalTBRow : ITBRow
    {
        public NormalTBRow(Dictionary<string, ITBColumn> columns)
        {
            Columns = columns;
        }

        private Dictionary<string, ITBColumn> Columns { get; set; }

        public int RowIndex { get; set; }

        public object this[string filed]
        {
            get
            {
                // Returns null for an empty table, an unknown field or a row past that column's
                // Count instead of throwing.
                if (Columns.Count == 0 || !Columns.ContainsKey(filed) || RowIndex >= Columns[filed].Count)
                {
                    return null;
                }
                return Columns[filed].ReadObject(RowIndex);
            }
            set
            {
                // No check here: an unknown field throws KeyNotFoundException.
                Columns[filed].SetObject(RowIndex, value);
            }
        }

        public bool ContainsKey(string colum)
        {
            return Columns.ContainsKey(colum);  
        }

        public TableDataRow ReadTableDataRow(string field)
        {
           return  Columns[field].ReadTableDataRow(RowIndex);
        }
    }

    public class EmptyTBRow : ITBRow
    {

        public EmptyTBRow(Dictionary<string, ITBColumn> columns)
        {
            Columns = columns;
            RowIndex = -1;
        }

        private Dictionary<string, ITBColumn> Columns { get; set; }

        private Dictionary<string, Object> rowData = new Dictionary<string, object>();

        public int RowIndex { get; set; }

        public object this[string filed]
        {
            get
            {
                // A value is returned only while its field is still a column; a stale entry is
                // removed on read and null is returned.
                if (rowData.ContainsKey(filed))
                {
                    if (Columns.ContainsKey(filed))
                    {
                        return rowData[filed];
                    }
                    else
                    {
                        rowData.Remove(filed);
                    }
                }
                return null;
            }
            set
            {
                rowData[filed] = value;
            }
        }

        public bool ContainsKey(string colum)
        {
            return Columns.ContainsKey(colum);
        }

        public TableDataRow ReadTableDataRow(string field)
        {
            // Reads row -1; TableDataRowColumn treats that as out of range and returns null.
            return Columns[field].ReadTableDataRow(RowIndex);
        }
    }
}
