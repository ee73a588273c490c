/*
 * Keeps CTable instances under string keys, with one table created in the constructor under
 * "default" so the default lookup always finds an entry. AddTable creates or reuses a keyed table,
 * GetDS falls back to the default table for any key it lacks, and Clear and Dispose forward to
 * every held table.
 */
using System.Collections.Generic;

namespace SELREREX.TradeChart {
  public class CDataSource {
    #region Field
    string defSourceKey = "default";
    Dictionary<string, CTable> inneralTable = new Dictionary<string, CTable>();
    public CTable Default {
      get {
        return GetDS();
      }
    }
    #endregion

    #region Ctor
    public CDataSource() {

      CTable table = new CTable();

      inneralTable.Add(defSourceKey, table);
    }
    #endregion

    /// <summary>
    /// A null or empty key yields null rather than the default table, and an existing key returns
    /// that same table instead of a new one.
    /// </summary>
    public CTable AddTable(string sourceKey) {
      CTable retCTable = null;
      if (!string.IsNullOrEmpty(sourceKey)) {
        if (inneralTable.ContainsKey(sourceKey)) {
          retCTable = inneralTable[sourceKey];
        } else {
          retCTable = new CTable();
          inneralTable.Add(sourceKey, retCTable);
        }
      }
      return retCTable;
    }

    public CTable GetDS(string sourceKey = null) {
      CTable retCTable = null;
      if (string.IsNullOrEmpty(sourceKey) || !inneralTable.ContainsKey(sourceKey)) {
        retCTable = inneralTable[defSourceKey];
      } else {
        retCTable = inneralTable[sourceKey];
      }
      return retCTable;
    }
    /// <summary>
    /// Reads only from the default table, whatever the other keyed tables hold.
    /// </summary>
    public bool TryGetRow(string fieldName, int rowIndex, out ITBRow dataRow) {
      return Default.TryGetRow(fieldName, rowIndex, out dataRow);
    }

    public void Clear() {
      if (inneralTable == null)
        return;
      foreach (CTable table in inneralTable.Values) {
        table.Clear();
      }
    }

    public void Dispose() {
      if (inneralTable == null)
        return;
      foreach (CTable table in inneralTable.Values) {
        table.Dispose();
      }
    }
  }
}
