/*
 * Stores one ExtensionMarkData reference per row in a list, with null as the empty value; the
 * constructor fills length null slots, appends and sets write into that list, and Rearrange swaps
 * in a reordered copy.
 */
using System.Collections.Generic;

namespace SELREREX.TradeChart
{
    public class ExtensionColumn : ColumnBase
    {
        public ExtensionColumn(int capacity, int length)
        {
            DataType = EColumnDataType.Extentions;
            DataList = new List<ExtensionMarkData>(capacity);

            // Pre-fills length null rows so Count equals length straight after construction, while
            // capacity only reserves space.
            for (int i = 0; i < length; i++)
            {
                DataList.Add(null);
            }
        }

        public List<ExtensionMarkData> DataList { get; private set; }

        public override int Capacity
        {
            get
            {
                return DataList.Capacity;
            }
            // Only grows: a value at or below the current capacity is ignored, e.g. capacity 100
            // set to 50 stays 100.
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

        /// <summary>
        /// Casts, so a value of another type throws InvalidCastException, while null is added as an
        /// empty row.
        /// </summary>
        public override void AppendObject(object val)
        {
            DataList.Add((ExtensionMarkData)val);
        }

        public override void AppendObject(ExtensionMarkData val)
        {
            DataList.Add(val);
        }

        public override void AppendDefault(int count)
        {
            while (this.Count < count)
            {
                DataList.Add(null);
            }
        }

        public override bool IsDefault(int index)
        {
            if (index < 0 || index >= DataList.Count) return true;
            return DataList[index] == null;
        }

        public override ExtensionMarkData ReadExtension(int index)
        {
            return DataList[index];
        }

        /// <summary>
        /// Uses as, unlike AppendObject(object): a value of another type is stored as null instead
        /// of throwing.
        /// </summary>
        public override void SetObject(int index, object val)
        {
            DataList[index] = val as ExtensionMarkData;
        }

        public override void SetObject(int index, ExtensionMarkData val)
        {
            DataList[index] = val;
        }

        public override void SetDefault()
        {
            for (int i = 0, count = DataList.Count; i < count; i++)
            {
                DataList[i] = null;
            }
        }

        /// <summary>
        /// Builds a new list in the order of indexList, e.g. rows [a,b,c] with [2,0] give [c,a];
        /// the result has one row per entry, a repeated index copies a row twice and an
        /// out-of-range index throws.
        /// </summary>
        public override void Rearrange(List<int> indexList)
        {
            List<ExtensionMarkData> list = new List<ExtensionMarkData>(this.DataList.Capacity);
            foreach (int index in indexList)
            {
                list.Add(this.DataList[index]);
            }
            DataList = list;
        }
    }
}
