/*
 * Stores a column as a List<double> where NaN marks an empty cell. ReadObject turns NaN into null
 * and the object overloads of AppendObject and SetObject turn null into NaN, so CTable sees null
 * for empty numeric cells.
 */
using System;
using System.Collections.Generic;
namespace SELREREX.TradeChart {
  public class NumbericColumn : ColumnBase {
    public List<double> DataList { get; private set; }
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

    public NumbericColumn(int capacity, int length) {
      this.DataType = EColumnDataType.Numberic;
      this.DataList = new List<double>(capacity);
      // Pre-fills length NaN cells so a column added to a table that has rows matches its row
      // count.
      for (int i = 0; i < length; i++) {
        DataList.Add(double.NaN);
      }
    }

    public override object ReadObject(int index) {
      double val = DataList[index];
      if (double.IsNaN(val)) {
        return null;
      }
      return val;
    }
    public override double ReadDouble(int index) {
      return DataList[index];
    }

    public override long ReadLong(int index) {
      // Convert.ToInt64 rounds to nearest with halves to even (2.5 gives 2) and throws
      // OverflowException for NaN, so empty cells cannot be read this way.
      return Convert.ToInt64(this.DataList[index]);
    }

    public override int ReadInt32(int index) {
      return Convert.ToInt32(this.DataList[index]);
    }

    public override void AppendObject(object val) {
      if (val == null) {
        this.DataList.Add(double.NaN);
      } else {
        this.DataList.Add(Convert.ToDouble(val));
      }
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


    public override void AppendDefault(int count) {
      while (this.Count < count) {
        DataList.Add(double.NaN);
      }
    }

    public override bool IsDefault(int index) {
      if (index < 0 || index >= DataList.Count) {
        return true;
      }
      double val = DataList[index];
      // Zero counts as default as well as NaN, so a row of zeros is treated as empty by
      // CTable.IsNullDataRow; indexes outside the list also count as default.
      return CommonUtils.EqualsZero(val) || double.IsNaN(val);
    }

    public override void SetObject(int index, object val) {
      if (val == null) {
        DataList[index] = double.NaN;
      } else {
        DataList[index] = Convert.ToDouble(val);
      }
    }
    public override void SetObject(int index, double val) {
      DataList[index] = val;
    }
    public override void SetDefault() {
      for (int i = 0, len = DataList.Count; i < len; i++) {
        DataList[i] = double.NaN;
      }
    }

    public override void Rearrange(List<int> indexList) {
      List<double> dataList = new List<double>(DataList.Capacity);
      foreach (var index in indexList) {
        // An index outside the list throws ArgumentOutOfRangeException here, whereas ObjectColumn
        // skips it.
        dataList.Add(DataList[index]);
      }
      this.DataList = dataList;
    }
  }
}
