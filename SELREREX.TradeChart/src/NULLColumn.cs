/*
 * Acts as a column that holds nothing: each read returns null or 0 for any index, appends and sets
 * are ignored, and IsDefault reports true, so code can treat a missing column like any other
 * column.
 */
using System.Collections.Generic;
using System;
using SELREREX.TradeChart.Common;

namespace SELREREX.TradeChart
{
    public class NULLColumn : ColumnBase
    {
        public NULLColumn()
        {
            DataType = EColumnDataType.NULL;
            // Nothing in this class adds to this list, so Count stays 0 unless outside code
            // changes DataList.
            DataList = new List<object>(1);
        }

        public List<object> DataList { get; private set; }

        public override int Capacity
        {
            get
            {
                return DataList.Capacity;
            }
            // Ignores value and sets capacity to 1; a list's Capacity can't go below its Count, so
            // this throws ArgumentOutOfRangeException if DataList ever holds more than one item.
            set
            {
                DataList.Capacity = 1;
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
        /// Returns null without checking index, so even an index beyond Count doesn't throw; the
        /// typed reads below do the same with 0 or null.
        /// </summary>
        public override object ReadObject(int index)
        {
            return null;
        }

        public override double ReadDouble(int index)
        {
            return 0;
        }

        public override Int64 ReadLong(int index)
        {
            return 0;
        }

        public override Int32 ReadInt32(int index)
        {
            return 0;
        }

        public override ExtensionMarkData ReadExtension(int index)
        {
            return null;
        }

        public override void AppendObject(object val)
        {
        }

        public override void AppendObject(double val)
        {
        }

        public override void AppendObject(Int64 val)
        {
        }

        public override void AppendObject(Int32 val)
        {
        }

        public override void AppendObject(ExtensionMarkData val)
        {
        }

        public override void AppendObject(DateTime val)
        {
        }

        public override void AppendDefault(int count)
        {
        }

        /// <summary>
        /// Every index, in range or not, counts as default.
        /// </summary>
        public override bool IsDefault(int index)
        {
            return true;
        }

        public override void SetObject(int index, object val)
        {
        }

        public override void SetObject(int index, DateTime val)
        {
        }

        public override void SetObject(int index, double val)
        {
        }

        public override void SetObject(int index, Int64 val)
        {
        }

        public override void SetObject(int index, int val)
        {
        }

        public override void SetObject(int index, ExtensionMarkData val)
        {
        }

        /// <summary>
        /// SetDefault and Rearrange have nothing to reset or reorder.
        /// </summary>
        public override void SetDefault()
        {
        }

        public override void Rearrange(List<int> indexList)
        {
        }
    }
}
