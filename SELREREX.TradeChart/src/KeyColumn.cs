/*
 * Holds the table's index keys as doubles read through ReadDateTime, using the value
 * ClientUtils.GetMinDateTime returns as the empty key. Construction, padding and SetDefault write
 * that value, while Remove and a null append write NaN instead. Capacity only grows, and Rearrange
 * rebuilds the list in a given row order.
 */
using System;
using System.Collections.Generic;
using CyvaNix.Common;

namespace SELREREX.TradeChart
{
    /// <summary>
    /// 用于索引的KeyColumn
    /// </summary>
    public class KeyColumn : ColumnBase
    {
        public KeyColumn(int capacity, int length)
        {
            DataType = EColumnDataType.Key;
            DataList = new List<double>(capacity);

            for (int i = 0; i < length; i++)
            {
                // Each pre-filled row gets the empty key, so IsDefault reports it as default until
                // a real key is set.
                double minDateTime = ClientUtils.GetMinDateTime();
                DataList.Add(minDateTime);
            }
        }

        public List<double> DataList { get; private set; }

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

        public override object ReadObject(int index)
        {
            return DataList[index];
        }

        public override double ReadDateTime(int index)
        {
            return DataList[index];
        }

        /// <summary>
        /// Null is stored as NaN, not as the empty key, so IsDefault reports that row as not
        /// default; any other value must be a boxed double or the unboxing cast throws
        /// InvalidCastException.
        /// </summary>
        public override void AppendObject(object val)
        {
            if (val == null)
            {
                DataList.Add(double.NaN);
                return;
            }
            DataList.Add((double)val);
        }

        public override void AppendObject(double val)
        {
            DataList.Add(val);
        }

        /// <summary>
        /// 向末尾添加一个缺省键值
        /// </summary>
        /// <param name="val">未使用</param>
        public override void AppendObject(ExtensionMarkData val)
        {
            double minDateTime = ClientUtils.GetMinDateTime();
            DataList.Add(minDateTime); 
        }
        /// <summary>
        /// 向列尾添加指定数量的缺省行（与另一列比较Count），使两列Count一致
        /// </summary>
        /// <param name="count">另一列</param>
        public override void AppendDefault(int count)
        {
            // Pads with the empty key until Count reaches count, e.g. Count 4 and count 6 add two
            // keys; a smaller count adds nothing.
            while (this.Count < count)
            {
                double minDateTime = ClientUtils.GetMinDateTime();
                DataList.Add(minDateTime);
            }
        }

        /// <summary>
        /// 判断索引键指定行是否为空值
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override bool IsDefault(int index)
        {
            // Out-of-range indexes count as default; in range, only the minimum time key that the
            // padding methods write counts as default, not NaN.
            if (index < 0 || index >= DataList.Count) return true;
            return DataList[index] == ClientUtils.GetMinDateTime();
        }

        //设置object
        public override void SetObject(int index, object val)
        {
            // Unboxes to double, so the value must be a boxed double; a boxed int or long throws
            // InvalidCastException.
            DataList[index] = (double)val;
        }

        //设置double
        public override void SetObject(int index, double val)
        {
            DataList[index] = val;
        }

        //将索引键列中所有数据恢复为索引键默认值
        public override void SetDefault()
        {
            for (int i = 0, count = DataList.Count; i < count; i++)
            {
                DataList[i] = ClientUtils.GetMinDateTime();
            }
        }

        /// <summary>
        /// Rebuilds the key list in indexList order, e.g. keys [k0,k1,k2] with [1,2] become
        /// [k1,k2]; a repeated index copies the key twice and an out-of-range one throws.
        /// </summary>
        public override void Rearrange(List<int> indexList)
        {
            List<double> list = new List<double>(this.DataList.Capacity);
            foreach (int index in indexList)
            {
                list.Add(this.DataList[index]);
            }
            DataList = list;
        }

        /// <summary>
        /// Marks the row by writing NaN rather than deleting it, so Count and the positions of
        /// later rows don't change; an out-of-range index is ignored.
        /// </summary>
        public override void Remove(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= DataList.Count)
            {
                return;
            }
            this.DataList[rowIndex] = Double.NaN;
        }
    }
}
