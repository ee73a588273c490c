/*
 * Stores chart data column by column, with each row identified by a double key. dateKeys maps keys
 * to row indexes and indexKeys maps indexes back to keys, while every column holds one list kept
 * at the row count by NewRow or AppendDefault. Rows stay in arrival order, so an out-of-order key
 * sets isRequireSort until SortedByDateTimeAsc reorders all columns and renumbers dateKeys.
 * Readers get shared ITBRow objects, adds and overwrites raise DataSourceChanged, and lastValKeys
 * keeps the newest value per field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SELREREX.TradeChart {

  //数据行修改事件委托
  public delegate void DataSourceChangedDelete(ListChangedType listChangedType, int index);

  public class CTable : IDisposable {
    //主键对列
    private TBTableIndex indexKeys;
    //主键（日期）=》行索引
    private Dictionary<double, int> dateKeys = new Dictionary<double, int>();
    //列集合
    private Dictionary<string, ITBColumn> columns = new Dictionary<string, ITBColumn>();
    //X轴标签键
    private Dictionary<string, double> labelKeys = new Dictionary<string, double>();

    //最后一个值的集合
    private Dictionary<string, LastValue> lastValKeys = new Dictionary<string, LastValue>();
    //此表的最大容量
    private int capacity = 2048;
    private bool isRequireSort;

    public event DataSourceChangedDelete DataSourceChanged;

    public CTable() {
      indexKeys = new TBTableIndex(this);
      emptyRow = new EmptyTBRow(columns);
      normalRow = new NormalTBRow(columns);
    }

    #region pubilc
    //主键
    public string PrimaryKey { get; private set; }
    //主键列
    public ITBColumn PrimaryColumn { get; set; }

    public void SetPrimaryKey(string primaryKey) {
      PrimaryKey = primaryKey;
      if (columns.ContainsKey(primaryKey)) {
        PrimaryColumn = columns[PrimaryKey];
        indexKeys.SetKeyColumn(PrimaryColumn);
      }
    }

    //行数
    public int RowCount {
      get { return dateKeys.Count; }
    }

    //容量，如果指定大于当前容量，按指定的大小加2048重新分配
    public int Capacity {
      get { return capacity; }
      // Grows only: with capacity 2048, setting 3000 gives 5048 while setting 1000 changes
      // nothing, and setting exactly 2048 still grows it to 4096. dateKeys is rebuilt with the
      // larger initial size and each column is given the new capacity.
      set {
        if (capacity <= value) {
          capacity = value + 2048;
          Dictionary<double, int> dateKeyTemp = new Dictionary<double, int>(capacity);
          foreach (KeyValuePair<double, int> pair in dateKeys) {
            dateKeyTemp.Add(pair.Key, pair.Value);
          }
          dateKeys = dateKeyTemp;
          foreach (KeyValuePair<string, ITBColumn> pair in columns) {
            pair.Value.Capacity = capacity;
          }
        }
      }
    }

    //是否需要排序
    public bool IsRequireSort {
      get { return isRequireSort; }
    }

    public bool ContainsColumn(string fieldName) {
      return columns.ContainsKey(fieldName);
    }

    public void CopyColumns(CTable src) {
      foreach (var item in src.columns) {
        AddColumn(item.Key, EColumnDataType.Object);
      }
    }

    //增加列
    public void AddColumn(string fieldName, EColumnDataType dataType = EColumnDataType.Object) {
      // New columns are pre-filled to the current row count (5 rows give 5 empty cells) and take
      // the first column's capacity, which can exceed this.Capacity because columns grow on their
      // own.
      if (!columns.ContainsKey(fieldName)) {
        int capacity = this.Capacity;
        int length = dateKeys.Count;
        if (columns.Count > 0) {
          capacity = columns.First().Value.Capacity;
        }
        columns.Add(fieldName, TBColumnFactory.CreateTBColumn(dataType, capacity, length));
      }
    }

    public ITBColumn EnsureCloumns(string fieldName, EColumnDataType dataType = EColumnDataType.Object) {
      if (!columns.ContainsKey(fieldName)) {
        AddColumn(fieldName, dataType);
      }
      return columns[fieldName];
    }

    //移除列
    public void RemoveColumn(string fieldName) {
      columns.Remove(fieldName);
      lastValKeys.Remove(fieldName);
    }

    //清除列下面的数据
    public void ClearColumnData(string fieldName) {
      if (columns.ContainsKey(fieldName)) {
        columns[fieldName].SetDefault();
      }
      if (lastValKeys.ContainsKey(fieldName)) {
        lastValKeys.Remove(fieldName);
      }
    }

    ITBRow normalRow;

    //获取指定行的数据，注意ITBRow放回后只是一个引用，重绘前需要重新GetRow
    public ITBRow GetRow(int index) {
      ITBRow row;
      // Indexes outside 0 to RowCount - 1, including -1 from a failed key lookup, get the shared
      // empty row with every column set to null.
      if (index >= 0 && index <= RowCount - 1) {
        // The same normalRow object is returned for every valid index, so setting RowIndex here
        // moves any row a caller kept from an earlier call.
        normalRow.RowIndex = index;
        row = normalRow;
      } else {
        row = EmptyRowData();
      }
      return row;
    }

    public bool TryGetRow(string fieldName, int rowIndex, out ITBRow dataRow) {
      dataRow = GetRow(rowIndex);
      if (!dataRow.ContainsKey(fieldName) || dataRow[fieldName] == null || string.IsNullOrEmpty(dataRow[fieldName].ToString())) {
        return false;
      }
      return true;
    }

    ITBRow emptyRow;

    private ITBRow EmptyRowData() {
      foreach (string key in this.columns.Keys) {
        emptyRow[key] = null;
      }
      return emptyRow;
    }

    //根据主键（日期）获取指定行数据，注意ITBRow放回后只是一个引用，重绘前需要重新GetRow
    public ITBRow GetRow(double dt) {
      int index = -1;
      if (dateKeys.ContainsKey(dt)) {
        index = dateKeys[dt];
      }
      return GetRow(index);
    }

    //增加一行，指定列名与数值，注意，不改变最后更新值
    public KeyValuePair<double, ITBRow> AddRow(double dt, string field, object value) {
      int index;
      ITBRow row;
      if (dateKeys.ContainsKey(dt)) {
        index = dateKeys[dt];
        // The field must already be a column, or the dictionary indexer throws
        // KeyNotFoundException; only this field changes and the row's other cells keep their
        // values.
        columns[field].SetObject(index, value);
        row = GetRow(index);
        RaiseDataSourceChanged(ListChangedType.ItemChanged, index);
        return new KeyValuePair<double, ITBRow>(dt, row);
      } else {
        index = RowCount;
        // Appends one null to every column first so the row exists in all of them before the field
        // is set; NumbericColumn stores that null as NaN.
        NewRow();
        columns[field].SetObject(index, value);
        dateKeys.Add(dt, index);
        int rowCount = dateKeys.Count;
        // Compares with the key of the preceding row: after keys 10 and 20, adding 15 sets the
        // sort flag.
        if (!isRequireSort && rowCount > 1 && dt < indexKeys[rowCount - 2]) {
          isRequireSort = true;
        }
        RaiseDataSourceChanged(ListChangedType.ItemAdded, index);
        return new KeyValuePair<double, ITBRow>(dt, GetRow(index));
      }
    }
    //移除数据行
    public void RemoveRow(string shapeID, int startIndex, int endIndex) {
      // Removes cells from the named column only, at each position from startIndex to endIndex,
      // and ClearNullRowData then drops rows left empty in every column.
      for (int i = startIndex; i <= endIndex; i++) {
        if (columns.ContainsKey(shapeID)) {
          columns[shapeID].Remove(i);
        }
      }
      ClearNullRowData();
    }
    //移除数据行
    public void ClearAllRow(string shapeID) {
      RemoveRow(shapeID, 0, RowCount - 1);
    }

    //根据主键创建数据行，不存在创建
    public bool ContainKey(double dt) {
      return dateKeys.ContainsKey(dt);
    }

    public int CreateKey(double dt) {
      if (!dateKeys.ContainsKey(dt)) {
        // dateKeys gains the key before AppendDefault runs, so RowCount already counts the new
        // row: with 3 rows, AppendDefault pads each column from 3 to 4 cells.
        int index = RowCount;
        dateKeys.Add(dt, index);
        indexKeys[index] = dt;
        AppendDefault();
        if (!isRequireSort && index > 0 && dt < indexKeys[index - 1]) {
          isRequireSort = true;
        }
        RaiseDataSourceChanged(ListChangedType.ItemAdded, index);
        return index;
      } else {
        return dateKeys[dt];
      }
    }

    public void SortedByDateTimeAsc() {
      var dateList = new List<double>(this.Capacity);
      foreach (var dateTime in dateKeys.Keys) {
        dateList.Add(dateTime);
      }
      dateList.Sort((dt1, dt2) => dt1.CompareTo(dt2));
      // ReRange reads each key's old index, so it must run before dateKeys is cleared. Example:
      // keys 30→0, 10→1, 20→2 sort to [10, 20, 30], ReRange moves old rows 1, 2, 0 to positions 0,
      // 1, 2, and the loop below rebuilds dateKeys as 10→0, 20→1, 30→2.
      ReRange(dateList);
      this.dateKeys.Clear();
      this.labelKeys.Clear();
      for (int i = 0; i < dateList.Count; i++) {
        this.dateKeys.Add(dateList[i], i);
      }
      isRequireSort = false;
    }
    private void ReRange(List<double> dateTimeList) {
      List<int> indexList = new List<int>();
      for (int i = 0; i < dateTimeList.Count; i++) {
        indexList.Add(this.dateKeys[dateTimeList[i]]);
      }
      foreach (var pair in columns) { pair.Value.Rearrange(indexList); }
    }
    public void ClearNullRowData() {
      List<KeyValuePair<double, int>> removeList = new List<KeyValuePair<double, int>>();
      foreach (KeyValuePair<double, int> pair in this.dateKeys) {
        if (IsNullDataRow(pair.Value)) {
          removeList.Add(pair);
        }
      }
      if (removeList.Count == 0) {
        return;
      }
      foreach (KeyValuePair<double, int> pair in removeList) {
        this.dateKeys.Remove(pair.Key);
      }
      // Sorting also compacts the columns because Rearrange keeps only listed indexes: rows 0, 1,
      // 2 with row 1 empty leave indexes [0, 2], so each column shrinks to 2 cells and the keys
      // are renumbered 0 and 1.
      SortedByDateTimeAsc();
    }

    //根据列名与主键获取单元格的值
    public object GetRowValue(string field, double dt) {
      if (dateKeys.ContainsKey(dt)) {
        int index = dateKeys[dt];
        if (columns.ContainsKey(field)) {
          return columns[field].ReadObject(index);
        }
      }
      return null;
    }

    public bool SetCellValue(double dt, string field, object value) {
      if (dateKeys.ContainsKey(dt)) {
        int index = dateKeys[dt];
        if (columns.ContainsKey(field)) {
          columns[field].SetObject(index, value);
          return true;
        }
      }
      return false;
    }

    public void SetLastValue(double dt, string field, object value) {
      if (lastValKeys.ContainsKey(field)) {
        // An existing record is replaced only by a non-null value at a time no earlier than its
        // own: with a stored time of 100, a call at 90 is ignored and one at 100 is accepted.
        if (lastValKeys[field].lastTime <= dt && value != null) {
          var item = lastValKeys[field];
          item.lastTime = dt;
          item.index = dateKeys[dt];
          item.value = value;
        }
      } else if (dateKeys.ContainsKey(dt)) {
        lastValKeys.Add(field, new LastValue() {
          field = field,
          lastTime = dt,
          value = value,
          index = dateKeys[dt]
        });
      }
    }

    public void SetLastValue(int index, string field, object value) {
      double dt = this.indexKeys[index];
      SetLastValue(dt, field, value);
    }

    public object GetLastValue(string field) {
      object ret = null;
      if (lastValKeys.ContainsKey(field)) {
        ret = lastValKeys[field].value;
      }
      return ret;
    }

    public int FindRowIndex(double dt) {
      if (dateKeys.ContainsKey(dt)) {
        return dateKeys[dt];
      }
      return -1;
    }

    public double GetPrimaryKeyValue(int index) {
      return this.indexKeys[index];
    }

    /// <summary>
    /// An exact key returns its row index; otherwise the result is -1 unless findGreater is set,
    /// which returns the position, in dateKeys enumeration order, of the first key greater than
    /// locateTime. With keys enumerated 10, 20, 30, locating 15 gives 1 and locating 40 gives -1.
    /// </summary>
    public int LocateRowIndex(double locateTime, bool findGreater = false) {
      int location = -1;
      if (dateKeys.ContainsKey(locateTime)) {
        location = dateKeys[locateTime];
      } else {
        if (!findGreater) {
          return location;
        }
        int idx = -1;
        foreach (double dt in dateKeys.Keys) {
          idx++;
          if (dt > locateTime) {
            location = idx;
            break;
          }
        }
      }
      return location;
    }

    public void Clear() {
      // Removes the columns themselves, not just their data, so columns must be added again before
      // rows are written.
      columns.Clear();
      dateKeys.Clear();
      labelKeys.Clear();
      lastValKeys.Clear();
    }
    #endregion

    #region Internal
    public int Count {
      get { return this.columns.Count; }
    }


    public bool IsNullDataRow(int rowIndex) {
      bool isNullRow = true;
      foreach (KeyValuePair<string, ITBColumn> pair in this.columns) {
        // Key and NULL typed columns are ignored, so a row is empty when all other columns are
        // default there, and a table without such columns reports every row empty. For
        // NumbericColumn a zero counts as default as well as NaN.
        if (pair.Value.DataType != EColumnDataType.Key && pair.Value.DataType != EColumnDataType.NULL) {
          if (!pair.Value.IsDefault(rowIndex)) {
            isNullRow = false;
            break;
          }
        }
      }
      return isNullRow;
    }

    public int GetLastIndexNollData() {
      var index = -1;
      // Returns -1 when there are no rows or every row is empty.
      for (int i = this.RowCount - 1; i >= 0; i--) {
        if (!IsNullDataRow(i)) {
          index = i;
          break;
        }
      }

      return index;
    }

    internal double AddXLabel(string xLabel) {
      if (this.labelKeys.ContainsKey(xLabel)) {
        return this.labelKeys[xLabel];
      }
      double dt = this.RowCount;
      labelKeys.Add(xLabel, dt);
      return dt;
    }

    #region Dispose
    private bool disposedValue = false; // 要检测冗余调用
    /// <summary>
    /// 释放对象
    /// </summary>
    /// <param name="disposing">指示表示是否释放此实例,当为True是释放所占用的资源</param>
    protected virtual void Dispose(bool disposing) {
      // Nulls the key, label and column dictionaries, so most members throw NullReferenceException
      // after disposal; disposedValue makes repeated calls do nothing.
      if (!disposedValue) {
        if (disposing) {
          this.dateKeys.Clear();
          this.dateKeys = null;
          this.labelKeys.Clear();
          this.labelKeys = null;
          this.columns.Clear();
          this.columns = null;
        }

        this.disposedValue = true;
      }
    }
    /// <summary>
    /// 释放资源
    /// </summary>
    public void Dispose() {
      // 请勿更改此代码。将清理代码放入上面的 Dispose(bool disposing) 中。
      this.Dispose(true);
    }
    #endregion

    internal void RaiseDataSourceChanged(ListChangedType listChangedType, int index) {
      if (DataSourceChanged != null) {
        DataSourceChanged(listChangedType, index);
      }
    }

    private void AppendDefault() {
      foreach (var pair in this.columns) {
        // Pads each column up to RowCount rather than adding one cell, so a column already at that
        // length is left alone.
        pair.Value.AppendDefault(this.RowCount);
      }
    }
    //创建一个新行，并填充null
    private void NewRow() {
      foreach (var pair in this.columns) {
        pair.Value.AppendObject((object)null);
      }
    }
    #endregion



  }
}
