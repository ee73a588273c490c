/*
 * Stores one TableDataRow reference per row, with null as the empty value. ReadTableDataRow,
 * SetTableDataRow and Rearrange check indexes and skip or return null when one is out of range,
 * and Remove clears a slot instead of deleting it, so Count doesn't change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SELREREX.TradeChart.Common;

namespace SELREREX.TradeChart
{
    public class TableDataRowColumn : ColumnBase
    {
        public TableDataRowColumn(int capacity, int length)
        {
            DataType = EColumnDataType.TableDataRow;
            DataList = new List<TableDataRow>(capacity);

            for (int i = 0; i < length; i++)
            {
                DataList.Add(null);
            }
        }

        public List<TableDataRow> DataList { get; private set; }

        public override int Capacity
        {
            get
            {
                return DataList.Capacity;
            }
            set
            {
                if (DataList.Capacity < value)
                {
                    DataList.Capacity = value;
                }
            }
        }

        public override int Count
        {
            get
            {
                return DataList.Count;
            }
        }

        /// <summary>
        /// Unlike ReadTableDataRow, this indexes the list directly and throws for an index outside
        /// it.
        /// </summary>
        public override object ReadObject(int index)
        {
            return DataList[index];
        }

        public override void AppendDefault(int count)
        {
        }

        public override bool IsDefault(int index)
        {
            if (index < 0 || index >= DataList.Count) return true;
            return DataList[index] == null;
        }

        /// <summary>
        /// Clears every reference but keeps the row count.
        /// </summary>
        public override void SetDefault()
        {
            for (int i = 0, count = DataList.Count; i < count; i++)
            {
                DataList[i] = null;
            }
        }

        /// <summary>
        /// Indexes outside the list are skipped, so the result can be shorter than indexList, e.g.
        /// 3 rows with [2,5,0] give [row2,row0].
        /// </summary>
        public override void Rearrange(List<int> indexList)
        {
            List<TableDataRow> list = new List<TableDataRow>(this.DataList.Capacity);
            foreach (int index in indexList)
            {
                if (index >= 0 && index < this.DataList.Count)
                {
                    list.Add(this.DataList[index]);
                }
            }
            DataList = list;
        }

        /// <summary>
        /// 添加一个对象到列尾
        /// </summary>
        /// <param name="val">表格返回的对象</param>
        public override void AppendTableDataRow(TableDataRow val)
        {
            DataList.Add(val);
        }

        /// <summary>
        /// 设置列表指定行的表格返回数据对象
        /// </summary>
        /// <param name="index">指定行</param>
        /// <param name="val">表格返回的数据</param>
        public override void SetTableDataRow(int index, TableDataRow val)
        {
            // An index at or past Count is ignored rather than growing the list, so rows have to
            // be appended first.
            if (index < DataList.Count)
            {
                DataList[index] = val;
            }
        }

        /// <summary>
        /// 读取指定行的表格返回数据
        /// </summary>
        /// <param name="index"></param>
        /// <returns>返回指定的值</returns>
        public override TableDataRow ReadTableDataRow(int index)
        {
            if (index < 0 || index >= DataList.Count)
            {
                return null;
            }
            return DataList[index];
        }

        /// <summary>
        /// Nulls the slot so IsDefault reports it empty while Count stays the same; out-of-range
        /// indexes are ignored.
        /// </summary>
        public override void Remove(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= DataList.Count)
            {
                return;
            }
            this.DataList[rowIndex] = null;
        }
    }
}
