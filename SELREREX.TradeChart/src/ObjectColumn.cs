/*
 * Stores a column as a List<object> where null marks an empty cell, and value types are boxed on
 * append or set. Writes to an index outside the list are ignored rather than thrown, and only null
 * counts as default, so a stored 0 keeps a row non-empty.
 */
using System;
using System.Collections.Generic;
namespace SELREREX.TradeChart {
  public class ObjectColumn : ColumnBase {
    public List<object> DataList { get; private set; }
    public override int Capacity {
      get { return DataList.Capacity; }
      set {
        // Capacity only grows; a smaller value is ignored.
        if (DataList.Capacity < value) {
          DataList.Capacity = value;
        }
      }
    }
    public override int Count { get { return DataList.Count; } }

    public ObjectColumn(int capacity, int length) {
      this.DataType = EColumnDataType.Object;
      this.DataList = new List<object>(capacity);
      // Pre-fills length nulls so the column matches the table's current row count.
      for (int i = 0; i < length; i++) {
        DataList.Add(null);
      }
    }

    public override object ReadObject(int index) {
      return this.DataList[index];
    }

    public override long ReadLong(int index) {
      // Convert.ToInt64 returns 0 for null and throws for values it cannot convert, such as
      // non-numeric strings.
      return Convert.ToInt64(this.DataList[index]);
    }

    public override int ReadInt32(int index) {
      return Convert.ToInt32(this.DataList[index]);
    }

    public override void AppendObject(object val) {
      this.DataList.Add(val);
    }

    public override void AppendObject(DateTime val) {
      this.DataList.Add(val);
    }
    public override void AppendObject(double val) {
      this.DataList.Add(val);
    }
    public override void AppendObject(long val) {
      this.DataList.Add(val);
    }

    public override void AppendObject(int val) {
      this.DataList.Add(val);
    }

    public override void AppendObject(ExtensionMarkData val) {
      this.DataList.Add(val);
    }

    public override void AppendDefault(int count) {
      // Adds nulls until Count reaches count; a list that is already that long is unchanged.
      while (this.Count < count) {
        DataList.Add(null);
      }
    }

    public override bool IsDefault(int index) {
      if (index < 0 || index >= DataList.Count) {
        return true;
      }
      return this.DataList[index] == null;
    }

    public override void SetObject(int index, object val) {
      // Out-of-range indexes return silently, so a write to a row that does not exist loses the
      // value without an error.
      if (index < 0 || index >= DataList.Count) {
        return;
      }
      this.DataList[index] = val;
    }

    public override void SetObject(int index, DateTime val) {
      if (index < 0 || index >= DataList.Count) {
        return;
      }
      this.DataList[index] = val;
    }
    public override void SetObject(int index, double val) {
      if (index < 0 || index >= DataList.Count) {
        return;
      }
      this.DataList[index] = val;
    }

    public override void SetObject(int index, long val) {
      if (index < 0 || index >= DataList.Count) {
        return;
      }
      this.DataList[index] = val;
    }

    public override void SetObject(int index, int val) {
      if (index < 0 || index >= DataList.Count) {
        return;
      }
      this.DataList[index] = val;
    }

    public override void SetObject(int index, ExtensionMarkData val) {
      if (index < 0 || index >= DataList.Count) {
        return;
      }
      this.DataList[index] = val;
    }

    public override void SetDefault() {
      for (int i = 0, len = DataList.Count; i < len; i++) {
        DataList[i] = null;
      }
    }

    public override void Rearrange(List<int> indexList) {
      List<object> dataList = new List<object>(DataList.Capacity);
      foreach (var index in indexList) {
        // Out-of-range indexes are skipped, so the result can be shorter than indexList; the order
        // of indexList sets the new row order.
        if (index >= 0 && index < DataList.Count) {
          dataList.Add(DataList[index]);
        }
      }
      this.DataList = dataList;
    }

  }
}
