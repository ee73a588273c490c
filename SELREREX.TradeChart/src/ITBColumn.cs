/*
 * Contract for one typed column of a row store, addressed by integer row index. Values enter
 * through the AppendObject overloads, AppendTableDataRow or AppendDefault, are read back by
 * type-specific Read methods, and are overwritten in place by the SetObject overloads. Rearrange
 * takes a list of indexes and Remove takes one row index. DataType reports which EColumnDataType
 * the column holds, and ReadDateTime returns a double rather than a DateTime.
 */
using System;
using System.Collections.Generic;

namespace SELREREX.TradeChart
{
    public interface ITBColumn
    {
        int Capacity { get; set; }

        int Count { get; }

        EColumnDataType DataType { get; }

        void AppendDefault(int count);

        void SetDefault();

        bool IsDefault(int index);

        void Rearrange(List<int> indexList);

        void Remove(int rowIndex);

        void AppendObject(object val);

        void AppendObject(double val);

        void AppendObject(int val);

        void AppendObject(long val);

        void AppendObject(DateTime val);

        void AppendObject(ExtensionMarkData val);

        void AppendTableDataRow(SELREREX.TradeChart.Common.TableDataRow val);

        object ReadObject(int index);

        double ReadDouble(int index);

        int ReadInt32(int index);

        long ReadLong(int index);

        double ReadDateTime(int index);

        ExtensionMarkData ReadExtension(int index);

        SELREREX.TradeChart.Common.TableDataRow ReadTableDataRow(int index);

        void SetObject(int index, object val);

        void SetObject(int index, double val);

        void SetObject(int index, int val);

        void SetObject(int index, long val);

        void SetObject(int index, DateTime val);

        void SetObject(int index, ExtensionMarkData val);

        void SetTableDataRow(int index, SELREREX.TradeChart.Common.TableDataRow val);
    }
}
