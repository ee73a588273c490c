/*
 * Stores one Int64 per row in a list, with 0 as the empty value; rows are pre-filled at
 * construction, padded by AppendDefault and reordered by Rearrange into a new list of the same
 * capacity.
 */
using System.Collections.Generic;
using System;
using SELREREX.TradeChart.Common;

namespace SELREREX.TradeChart
{
    public class LongColumn : ColumnBase
    {
        public LongColumn(int capacity, int length)
        {
            DataType = EColumnDataType.Long;
            DataList = new List<Int64>(capacity);

            for (int i = 0; i < length; i++)
            {
                DataList.Add(0);
            }
        }

        public List<Int64> DataList { get; private set; }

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

        public override Int64 ReadLong(int index)
        {
            return DataList[index];
        }

        /// <summary>
        /// Null becomes 0, but any other value is unboxed as Int64, so a boxed int or double throws
        /// InvalidCastException.
        /// </summary>
        public override void AppendObject(object val)
        {
            if (val == null)
            {
                DataList.Add(0);
                return;
            }
            DataList.Add((Int64)val);
        }

        public override void AppendObject(Int64 val)
        {
            DataList.Add(val);
        }

        /// <summary>
        /// Pads with zeros until Count reaches count, e.g. Count 2 and count 5 add three rows; a
        /// count at or below Count adds nothing.
        /// </summary>
        public override void AppendDefault(int count)
        {
            while (this.Count < count)
            {
                DataList.Add(0);
            }
        }

        /// <summary>
        /// A stored 0 counts as default as well, so a real zero looks like an empty row; indexes
        /// outside the list also count as default.
        /// </summary>
        public override bool IsDefault(int index)
        {
            if (index < 0 || index >= DataList.Count) return true;
            return DataList[index] == 0;
        }

        /// <summary>
        /// Convert.ToInt64 accepts other numeric types and numeric strings, turns null into 0 and
        /// throws OverflowException for values outside the Int64 range.
        /// </summary>
        public override void SetObject(int index, object val)
        {
            DataList[index] = Convert.ToInt64(val);
        }

        public override void SetObject(int index, Int64 val)
        {
            DataList[index] = val;
        }

        public override void SetDefault()
        {
            for (int i = 0, count = DataList.Count; i < count; i++)
            {
                DataList[i] = 0;
            }
        }

        /// <summary>
        /// Copies rows in indexList order into a new list with the old capacity; an index outside
        /// the list throws.
        /// </summary>
        public override void Rearrange(List<int> indexList)
        {
            List<Int64> list = new List<Int64>(this.DataList.Capacity);
            foreach (int index in indexList)
            {
                list.Add(this.DataList[index]);
            }
            DataList = list;
        }
    }
}
