/*
 * Keeps a DataTable of quote rows whose first column, named by two spaces, holds each row's key,
 * and fills it from batches of strategy quote data. AddData first drains a bounded number of
 * queued plot items: control entries go to Config callbacks, and data items bring in their cached
 * column layout, new columns and cell values. It then applies declared columns and keyed row
 * updates, and finally runs any clear requests. m_dtColIndex must stay aligned with the table's
 * columns, and m_dtRowData maps each non-empty key to its row. CRowColIndexManager pins titled
 * rows to fixed positions and tracks the empty placeholder rows that pad the table up to those
 * positions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Interfaces.Rpt;
namespace ZenleTec.Modules.Rpt.Services
{
    [Export(typeof(IQuantReadTapeService)), PartCreationPolicy(CreationPolicy.NonShared)]
    public class QuantReadTapeService : IQuantReadTapeService
    {
        /// <summary>
        /// Supplies the cached column layout for each plot item through GetSltStgCacheData.
        /// </summary>
        private readonly IQuantReadTapeManagerService m_managerService;
        /// <summary>
        /// Row key, then column key, mapped to true when the latest double rose against the
        /// previous value and false when it fell; only checkUpdateDouble writes it.
        /// </summary>
        public Dictionary<string, Dictionary<string, bool>> DicUpOrDownCells { get; private set; }
        = new Dictionary<string, Dictionary<string, bool>>();
        /// <summary>
        /// Row key to row wrapper. Rows created with an empty key are never stored here, so later
        /// data cannot update them.
        /// </summary>
        private Dictionary<string, CDataRowDtSID> m_dtRowData = new Dictionary<string, CDataRowDtSID>();
        /// <summary>
        /// Column name to DataTable ordinal. Every add here is paired with a Columns.Add, and the
        /// new ordinal is the current Count, so both stay in step; the key column entry at 0 is
        /// always present.
        /// </summary>
        private Dictionary<string, int> m_dtColIndex = new Dictionary<string, int>();
        private CRowColIndexManager m_RowIndexManager = new CRowColIndexManager();
        [ImportingConstructor]
        public QuantReadTapeService(IQuantReadTapeManagerService managerService)
        {
            // Column 0 holds the row key; the same two-space name is registered at ordinal 0 in
            // m_dtColIndex.
            DataTableItems = new DataTable();
            m_dtColIndex.Add("  ", 0);
            DataTableItems.Columns.Add("  ", typeof(string));
            // Config points back to this service and is registered with the manager before the
            // reference is stored.
            Config = new QuantReadTapeConfig {  Name = "量化看盘", ServiceObj = this};
            managerService.AddService(Config);
            this.m_managerService = managerService;
        }
        public DataTable DataTableItems { get; private set; }
        public QuantReadTapeConfig Config { get; set; }
        /// <summary>
        /// Returns the row's own solution ID when col is the key column, otherwise the ID recorded
        /// for that column. Returns -1 when the row or column is unknown, or when the row never
        /// received an ID, since the wrapper starts at -1.
        /// </summary>
        public int GetSolutionID(string row, string col)
        {
            if (m_dtRowData.ContainsKey(row))
            {
                var dataRow = m_dtRowData[row];
                if (col.Equals("  "))
                {
                    return dataRow.SolutionID;
                }
                if (dataRow.DtColSIDs.ContainsKey(col))
                {
                    return dataRow.DtColSIDs[col];
                }
            }
            return -1;
        }
        private void RefreshTotalRowCount()
        {
            // Does nothing unless a UI callback is attached; otherwise it passes a label followed
            // by the current row count.
            if (Config == null || Config.RefreshTotalRowCountAction == null)
            {
                return;
            }
            Config.RefreshTotalRowCountAction($@"总行数：{DataTableItems.Rows.Count}");
        }
        /// <summary>
        /// Caps each pass of AddData so that wide tables process fewer items. 10000 is divided by
        /// the column count with integer division, then clamped to 100..1000. For example, 5
        /// columns give 2000, clamped to 1000; 50 give 200; 200 give 50, raised to 100. The count
        /// is never zero because the key column is always registered.
        /// </summary>
        private int GetMaxLoopCount()
        {
            var interval = (10000 / m_dtColIndex.Count);
            if (interval < 100)
            {
                return 100;
            }
            if (interval > 1000)
            {
                return 1000;
            }
            return interval;
        }
        public void AddData(CStrategyQuoteDtData data)
        {
            var bHaveNewRow = false;
            var loopCount = GetMaxLoopCount();
            // The first phase may consume at most loopCount data-carrying items.
            var itemCount = Math.Min(data.PlotDataCount, loopCount);
            CStrategyQuotePlotData plotData = null;
            var currentSingleCount = 0;
            var lsFinished = new List<CStrategyQuoteFinishedData>();
            // Only items with Data count toward the budget. Finished, toolbar and rerun entries
            // are consumed without counting, so a run of them is drained until the queue is empty
            // or a data item is found.
            while (currentSingleCount < itemCount)
            {
                if (!data.PlotDatas.TryDequeue(out plotData))
                {
                    break;
                }
                // Only the first matching case applies, in the order FinishedData, ToolBarCtrl,
                // IsRerun. Finished markers are held until the end of the call, so they fire after
                // every row in this batch has been written.
                if (plotData.FinishedData != null)
                {
                    lsFinished.Add(plotData.FinishedData);
                    continue;
                }
                else if (plotData.ToolBarCtrl != null)
                {
                    Config.AddToolBarAction?.Invoke(plotData.ToolBarCtrl);
                    continue;
                }
                else if (plotData.IsRerun)
                {
                    Config.RemoveToolBarCsAction?.Invoke(plotData.CreateSource);
                    continue;
                }

                // May set bHaveNewRow through the ref when a plot creates rows.
                AddPlotData(plotData, ref bHaveNewRow);
                if (plotData.Data!=null)
                {
                    ++currentSingleCount;
                }
            }

            // Declared columns are added once. Names already registered are skipped, and DtCols is
            // cleared so the same declarations are not applied again on the next call.
            if (data.DtCols.Count > 0)
            {
                var dicAddColumn = new Dictionary<string, Type>();
                foreach (var sp in data.DtCols)
                {
                    if (m_dtColIndex.ContainsKey(sp.Key))
                    {
                        continue;
                    }
                    m_dtColIndex.Add(sp.Key, m_dtColIndex.Count);
                    DataTableItems.Columns.Add(sp.Key, sp.Value);
                    dicAddColumn.Add(sp.Key, sp.Value);
                }
                data.DtCols.Clear();
                Config.RstFstColVsbCapAction?.Invoke(Config.KeyColumnInt.IsVisible, string.Empty, false);
                if (dicAddColumn.Count > 0)
                {
                    Config.AddColsAction?.Invoke(dicAddColumn);
                }
            }
            CDataRowDtSID dataRow = null;
            // Gives the keyed-row phase the budget left over from the first phase. For example,
            // with loopCount 200 and 150 data items consumed, up to 50 row keys are dequeued.
            itemCount = Math.Min(loopCount - currentSingleCount, loopCount);
            var rowKey = string.Empty;
            // Local function that reads the captured dataRow and rowKey. A negative SolutionID
            // leaves the stored ID unchanged. Non-double values are written through the
            // m_dtColIndex indexer, so the column must already be registered or the lookup throws.
            void setRowData()
            {
                var rowData = data.DtDatas[rowKey];
                if (rowData.SolutionID >= 0)
                {
                    dataRow.SolutionID = rowData.SolutionID;
                }
                foreach (var sp in rowData.DtDatas)
                {
                    if (sp.Value.Value is double)
                    {
                        // Doubles go through checkUpdateDouble so that the rise or fall is
                        // recorded; unknown columns are skipped there.
                        checkUpdateDouble(dataRow.Row, sp.Key,sp.Value.Value);
                    }
                    else
                    {
                        dataRow.Row[m_dtColIndex[sp.Key]] = sp.Value.Value;
                    }
                    if (sp.Value.SolutionID >= 0)
                    {
                        dataRow.DtColSIDs[sp.Key] = sp.Value.SolutionID;
                    }
                }
            }
            if (data.RowCount > 0)
            {
                Config.RstFstColVsbCapAction?.Invoke(Config.KeyColumnInt.IsVisible, string.Empty, false);
            }            
            currentSingleCount = 0;
            for (; currentSingleCount < itemCount; ++currentSingleCount)
            {
                if (data.RowCount < 1)
                {
                    break;
                }
                // Each dequeued key must have an entry in data.DtDatas, because setRowData indexes
                // it directly.
                rowKey = data.QueueRows.Dequeue();
                if (m_dtRowData.ContainsKey(rowKey))
                {
                    dataRow = m_dtRowData[rowKey];
                    setRowData();
                }
                else
                {
                    // The new row gets its key and values before CheckAddOrInsertRow places it, so
                    // it enters the table already filled.
                    DataRow row = DataTableItems.NewRow();
                    row[0] = rowKey;
                    dataRow = new CDataRowDtSID {Row = row };
                    m_dtRowData.Add(rowKey, dataRow);
                    setRowData();
                    CheckAddOrInsertRow(dataRow.Row, rowKey);
                    bHaveNewRow = true;
                }                
            }
            // Rows created in either phase trigger one row count refresh and one sort request for
            // the whole call.
            if (bHaveNewRow)
            {
                RefreshTotalRowCount();
                Config.CheckSortAction?.Invoke();
            }
            // Clear requests run only once IsEmpty reports true for the batch.
            if (data.IsEmpty() && data.ClearPlotData != null)
            {
                foreach (var sp in data.ClearPlotData.ClearInfo)
                {
                    ClearByPlotSeq(sp);
                }
            }
            lsFinished.ForEach(x => x.FinishedOne());
        }

        /// <summary>
        /// Records the direction only when the old value is non-zero and differs from the new one,
        /// as judged by the IsZero check with tolerance 1e-06. A non-double old value, such as a
        /// DBNull, counts as 0, so the first write never marks a direction. For example, old 10.5
        /// and new 10.7 store true; old 0 stores nothing. The new value is written in every case
        /// where the column is known.
        /// </summary>
        private void checkUpdateDouble(DataRow dataRow, string colKey, object data)
        {
            if (m_dtColIndex.TryGetValue(colKey, out int index))
            {
                var newVal = (double)data;
                var oldVal = dataRow[index] is double o ? o : 0;
                if (!CyvaNix.Common.NormalCommon.IsZero(oldVal, 1e-06) && !CyvaNix.Common.NormalCommon.IsZero(oldVal - newVal, 1e-06))
                {
                    var rowKey = dataRow[0] as string;
                    if (!DicUpOrDownCells.TryGetValue(rowKey, out var dtCol))
                    {
                        DicUpOrDownCells.Add(rowKey, dtCol = new Dictionary<string, bool>());
                    }
                    dtCol[colKey] = newVal > oldVal;                   
                }
                dataRow[index] = data;
            }
        }

        private void AddPlotData(CStrategyQuotePlotData plotData, ref bool bHaveNewRow)
        {
            // A null cache means the layout is unknown. The item is logged and dropped entirely,
            // and no columns or values are applied.
            var cacheData = m_managerService.GetSltStgCacheData(plotData, false);
            if (cacheData == null)
            {
                CyvaNix.Log.Logger.Info($@"LoopData AddPlotData cache null");
                return;
            }
            Config.CheckResetConfigIntValue(Config.CiDigit, ((CStrategyQuotePlotColumn)cacheData).Digit,true);
            Config.CheckResetConfigIntValue(Config.CiWidth, ((CStrategyQuotePlotColumn)cacheData).Width,  true);
            Config.CheckResetColumnValue(string.Empty, cacheData.KeyColumnInt,  true);
            // Keys are copied with ToList, so the loop walks a snapshot of the dictionary.
            foreach (var sp in cacheData.DtColumnInts.Keys.ToList())
            {
                Config.CheckResetColumnValue(sp, cacheData.DtColumnInts[sp],  true);
            }
            // Registers each cached title at its fixed row position. SetIndexTitle keeps titles
            // and positions one-to-one.
            foreach (var sp in cacheData.DtRowIndexs.Keys.ToList())
            {
                m_RowIndexManager.SetIndexTitle(cacheData.DtRowIndexs[sp], sp);
            }

            // Moves existing rows to the positions the plot now requests. Sorting by target index
            // places lower positions first, so later inserts do not disturb rows that are already
            // placed. Negative targets, and keys without an existing row, are skipped; new rows
            // find their position later through CheckAddOrInsertRow.
            if (plotData.DtRowIndexs.Count > 0)
            {
                var lsSp = plotData.DtRowIndexs.ToList();
                lsSp.Sort((KeyValuePair<string, int> a, KeyValuePair<string, int> b) => { return a.Value.CompareTo(b.Value); });
                CDataRowDtSID dtItem = null;
                foreach (var sp in lsSp)
                {
                    if (sp.Value < 0)
                    {
                        continue;
                    }
                    if (!m_dtRowData.TryGetValue(sp.Key, out dtItem) || dtItem == null || dtItem.Row == null)
                    {
                        continue;
                    }
                    var curRowInt = DataTableItems.Rows.IndexOf(dtItem.Row);
                    if (curRowInt == sp.Value)
                    {
                        continue;
                    }
                    if (curRowInt >= 0)
                    {
                        // The removed row cannot stay in use, so its values are copied into a
                        // fresh row and the wrapper is repointed. m_dtRowData then refers to the
                        // row that is actually in the table.
                        var values = dtItem.Row.ItemArray;
                        DataTableItems.Rows.RemoveAt(curRowInt);
                        dtItem.Row = DataTableItems.NewRow();
                        dtItem.Row.ItemArray = values;
                    }
                    dtItem.Row[0] = sp.Key;
                    InsertRowToIndex(dtItem.Row, sp.Value);
                }
            }

            var keyCol = cacheData.KeyCol;
            if (!string.IsNullOrEmpty(keyCol))
            {
                Config.RstFstColVsbCapAction?.Invoke(Config.KeyColumnInt.IsVisible, keyCol, false);
            }
            // One type applies to all columns added from this item. Numeric data gives double,
            // integer data gives long with a zero-digit column config, and anything else gives
            // string. Existing columns keep their type. The key column is skipped because its
            // value lives in column 0.
            Type type = typeof(string);
            var dicAddc = new Dictionary<string, Type>();
            if (plotData.Data != null)
            {
                CStrategyQuotePlotColumn colConfig = null;
                if (plotData.Data.type == torsafen.NativeTBLDataType.DataType_Numeric 
                    || plotData.Data.type == torsafen.NativeTBLDataType.DataType_Numeric2DArray )
                {
                    type = typeof(double);
                }
                else if (plotData.Data.type == torsafen.NativeTBLDataType.DataType_Integer
                    || plotData.Data.type == torsafen.NativeTBLDataType.DataType_Integer2DArray)
                {
                    type = typeof(long);
                    colConfig = new CStrategyQuotePlotColumn{Digit = 0};
                }
                foreach (var sp in cacheData.Columns)
                {
                    if (string.Compare(keyCol, sp) == 0)
                    {
                        continue;
                    }
                    if (!m_dtColIndex.ContainsKey(sp))
                    {
                        m_dtColIndex.Add(sp, m_dtColIndex.Count);
                        DataTableItems.Columns.Add(sp, type);
                        dicAddc.Add(sp, type);
                        if (colConfig != null)
                        {
                            Config.CheckResetColumnValue(sp, colConfig,  false);
                        }

                    }
                }
            }
            // New columns are announced in one callback for the whole item.
            if (dicAddc.Count > 0)
            {
                Config.AddColsAction?.Invoke(dicAddc);
            }
            if (plotData.Data != null)
            {
                AddPlotData(plotData, cacheData, ref bHaveNewRow);
            }         
        }
        private void AddPlotData(CStrategyQuotePlotData plotData, CStrategyQuotePlotData cacheData, ref bool bHaveNewRow)
        {
            var keyCol = cacheData.KeyCol;
            // Position of the key column within the cached column list, or -1 when none is set.
            // With Columns [code, price] and KeyCol "code", this is 0.
            var keyColInt = string.IsNullOrEmpty(keyCol) ? -1 : cacheData.Columns.IndexOf(keyCol);
            var nTblPlotdata = plotData.Data;
            // BeginLoadData suspends notifications, index maintenance and constraints while many
            // cells are written. EndLoadData below restores them.
            DataTableItems.BeginLoadData();
            // One-dimensional content fills one row; two-dimensional content fills one row per
            // inner list. The row key is the element at keyColInt, with doubles formatted by the
            // key column's numeric format. The key is empty when keyColInt is -1 or out of range,
            // and an empty key always yields a new unkeyed row.
            switch (nTblPlotdata.type)
            {
                case torsafen.NativeTBLDataType.DataType_String:
                    if (nTblPlotdata.content is List<string> ls && ls.Count > 0)
                    {
                        AddPlotData(plotData, cacheData,
                            (keyColInt >= 0 && keyColInt < ls.Count) ? ls[keyColInt] : string.Empty,
                            keyColInt, ls, ref bHaveNewRow);
                    }
                    break;
                case torsafen.NativeTBLDataType.DataType_Numeric:
                    if (nTblPlotdata.content is List<double> lsDouble && lsDouble.Count > 0)
                    {
                        AddPlotData(plotData, cacheData,
                            (keyColInt >= 0 && keyColInt < lsDouble.Count) ? lsDouble[keyColInt].ToString(Config.GetNumricColumnFormatStr(keyCol)) : string.Empty,
                            keyColInt, lsDouble, ref bHaveNewRow);
                    }
                    break;
                case torsafen.NativeTBLDataType.DataType_Integer:
                    if (nTblPlotdata.content is List<long> lsLong && lsLong.Count > 0)
                    {
                        AddPlotData(plotData, cacheData,
                            (keyColInt >= 0 && keyColInt < lsLong.Count) ? lsLong[keyColInt].ToString() : string.Empty,
                            keyColInt, lsLong, ref bHaveNewRow);
                    }
                    break;
                case torsafen.NativeTBLDataType.DataType_String2DArray:
                    if (nTblPlotdata.content is List<List<string>> listStr2D)
                    {
                        CyvaNix.Log.Logger.Info($@"LoopData AddPlotData string2d count {listStr2D.Count}");
                        foreach (var sp in listStr2D)
                        {
                            if (sp != null && sp.Count>0)
                            {
                                AddPlotData(plotData, cacheData,
                                  (keyColInt >= 0 && keyColInt < sp.Count) ? sp[keyColInt] : string.Empty,
                                  keyColInt, sp, ref bHaveNewRow);
                            }
                            else
                            {
                                CyvaNix.Log.Logger.Info($@"LoopData AddPlotData 2d null");
                            }
                        }
                    }
                    else
                    {
                        CyvaNix.Log.Logger.Info($@"LoopData AddPlotData not string2d");
                        CyvaNix.Log.Logger.Info($@"LoopData AddPlotData {nTblPlotdata.content.GetType()}");
                    }
                    break;
                case torsafen.NativeTBLDataType.DataType_Numeric2DArray:
                    if (nTblPlotdata.content is List<List<double>> listDouble2D)
                    {
                        foreach (var sp in listDouble2D)
                        {
                            if (sp != null && sp.Count > 0)
                            {
                                AddPlotData(plotData, cacheData,
                                 (keyColInt >= 0 && keyColInt < sp.Count) ? sp[keyColInt].ToString(Config.GetNumricColumnFormatStr(keyCol)) : string.Empty,
                                 keyColInt, sp, ref bHaveNewRow);
                            }
                        }
                    }
                    break;
                case torsafen.NativeTBLDataType.DataType_Integer2DArray:
                    if (nTblPlotdata.content is List<List<long>> listLong2D)
                    {
                        foreach (var sp in listLong2D)
                        {
                            if (sp != null && sp.Count > 0)
                            {
                                AddPlotData(plotData, cacheData,
                                   (keyColInt >= 0 && keyColInt < sp.Count) ? sp[keyColInt].ToString() : string.Empty,
                                   keyColInt, sp, ref bHaveNewRow);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            DataTableItems.EndLoadData();
            // The key column caption is reapplied only when rows were added and a key column is
            // set.
            if (bHaveNewRow && !string.IsNullOrEmpty(keyCol))
            {
              Config.RstFstColVsbCapAction?.Invoke(Config.KeyColumnInt.IsVisible, keyCol, false);
            }
        }
        private void AddPlotData<T>(CStrategyQuotePlotData plotData, CStrategyQuotePlotData cacheData,
            string rowKey,int colKeyIndex, List<T> lsDatas, ref bool bHaveNewRow)
        {
            // Values beyond the column list are ignored, and columns beyond the values are left
            // untouched. For example, 3 values against 5 columns fill only the first 3.
            int dataCount = Math.Min(lsDatas.Count, cacheData.Columns.Count);
            if (dataCount < 1)
            {
                return;
            }
            CDataRowDtSID dataRow = null;
            // Unlike setRowData, this overwrites the row-level SolutionID unconditionally. Every
            // non-key column written here records the plot's solution ID.
            void updateRow()
            {
                dataRow.SolutionID = plotData.SolutionID;
                for (int i = 0; i < dataCount; ++i)
                {
                    if (i != colKeyIndex)
                    {
                        var colKey = cacheData.Columns[i];
                        if (lsDatas[i] is double val)
                        {
                            checkUpdateDouble(dataRow.Row, colKey, val);
                        }
                        else
                        {
                            // Cached columns were registered by the first overload before this
                            // runs, so the lookup finds them.
                            dataRow.Row[m_dtColIndex[colKey]] = lsDatas[i];
                        }
                        dataRow.DtColSIDs[colKey] = plotData.SolutionID;
                    }
                }
            }
            // An empty key never matches, so each such item appends a new anonymous row.
            if (!string.IsNullOrEmpty(rowKey) && m_dtRowData.ContainsKey(rowKey))
            {
                dataRow = m_dtRowData[rowKey];
                updateRow();
            }
            else
            {
                DataRow row = DataTableItems.NewRow();
                row[0] = rowKey;
                dataRow = new CDataRowDtSID { Row = row };
                if (!string.IsNullOrEmpty(rowKey))
                {
                    m_dtRowData.Add(rowKey, dataRow);
                }
                updateRow();                
                CheckAddOrInsertRow(dataRow.Row, rowKey);
                bHaveNewRow = true;
            }
        }

        /// <summary>
        /// A row whose key has a pinned position goes to that position. Otherwise it replaces the
        /// lowest placeholder row, or it is appended. For example, with placeholders {2, 5}, an
        /// unpinned row takes position 2.
        /// </summary>
        private void CheckAddOrInsertRow(DataRow row, string rowKey)
        {          
            var currentIndex = m_RowIndexManager.GetIndex(rowKey);
            if (currentIndex >= 0)
            {
                InsertRowToIndex(row, currentIndex);
                return;
            }
            if (m_RowIndexManager.TryDequeueFirstNullIndex(out currentIndex))
            {
                DataTableItems.Rows.RemoveAt(currentIndex);
                DataTableItems.Rows.InsertAt(row, currentIndex);
            }
            else
            {
                DataTableItems.Rows.Add(row);
            }            
        }
        private void InsertRowToIndex(DataRow row, int index)
        {
            // Inside the table, inserting shifts later rows down by one. Removing the first
            // placeholder at or after index cancels that shift for rows past it. The placeholder
            // found is at or above index, so removing it first does not move the insert target,
            // and the recorded placeholder positions stay correct.
            if (index < DataTableItems.Rows.Count)
            {
                if (m_RowIndexManager.TryRemoveFirstNullIndex(index, out int removedIndex))
                {
                    DataTableItems.Rows.RemoveAt(removedIndex);
                }                
                DataTableItems.Rows.InsertAt(row, index);
            }
            else
            {
                // Beyond the end, the gap is padded with empty placeholder rows. For example, with
                // 3 rows and index 6, placeholders go to 3, 4 and 5, and the row is appended at 6.
                for (int i = DataTableItems.Rows.Count; i < index; ++i)
                {
                    m_RowIndexManager.HsNullIndex.Add(i);
                    DataTableItems.Rows.Add(DataTableItems.NewRow());
                }
                DataTableItems.Rows.Add(row);
            }
        }

        private void ClearByPlotSeq(CStrategyQuotePlotClearSeq clearSeq)
        {
            // Each flag is true when that bound is unset. Row bounds are 1-based table rows.
            // Column bounds are 1-based data column numbers from GetDtSeqCols, which leave out the
            // key column.
            var isRowBeginSeq = CStrategyQuotePlotClearSeq.IsNotSeq(clearSeq.BeginRowSeq);
            var isRowEndSeq = CStrategyQuotePlotClearSeq.IsNotSeq(clearSeq.EndRowSeq);
            var isColBeginSeq = CStrategyQuotePlotClearSeq.IsNotSeq(clearSeq.BeginColSeq);
            var isColEndSeq = CStrategyQuotePlotClearSeq.IsNotSeq(clearSeq.EndColSeq);
            if (isRowBeginSeq && isRowEndSeq && isColBeginSeq && isColEndSeq)
            {//清空所有
                ClearDatas();
                return;
            }
            var rowMaxCount = DataTableItems.Rows.Count - 1;
            if (isColBeginSeq && isColEndSeq)
            {//整行删除                
                if (rowMaxCount < 0)
                {
                    return;
                }
                // Converts to 0-based row indexes clamped to the table. An unset end runs to the
                // last row. For example, BeginRowSeq 2 and EndRowSeq 4 cover indexes 1 to 3.
                var realBeginRow = Math.Max(clearSeq.BeginRowSeq.Value - 1, 0);
                var realEndRow = isRowEndSeq ? rowMaxCount : Math.Min(clearSeq.EndRowSeq.Value - 1, rowMaxCount);
                if (realBeginRow <= realEndRow)
                {
                    var removedIndex = -1;
                    // Rows are deleted from the bottom up, so indexes still to be visited keep
                    // pointing at the same rows.
                    for (int i = realEndRow; i >= realBeginRow; i--)
                    {                        
                        // Placeholder rows are skipped. For a real row, deleting it shifts the
                        // rows above the next placeholder up by one, and a new empty row is
                        // inserted just below that placeholder. Rows past it therefore keep their
                        // positions. For example, with rows 0..5 and placeholder {4}, deleting row
                        // 1 moves rows 2 and 3 to 1 and 2, adds a placeholder at 3, and the old
                        // one returns to 4.
                        if (m_RowIndexManager.TryRemoveRowWithNullIndex(i, out removedIndex))
                        {
                            var row = DataTableItems.Rows[i];
                            var key = row[0] as string;
                            if (!string.IsNullOrEmpty(key))
                            {
                                m_dtRowData.Remove(key);
                            }
                            DataTableItems.Rows.Remove(row);
                            if (removedIndex >= 0)
                            {
                                m_RowIndexManager.HsNullIndex.Add(removedIndex);
                                DataTableItems.Rows.InsertAt(DataTableItems.NewRow(), removedIndex);
                            }
                        }
                    }
                    RefreshTotalRowCount();
                }
                return;
            }
            var colMaxCount = DataTableItems.Columns.Count - 1;
            if (isRowBeginSeq && isRowEndSeq)
            {//整列删除
                return;
            }
            // Cell range clear. colMaxCount equals the number of data columns, so at least one
            // must exist. Column numbers start at 1 because 0 would be the key column.
            if (rowMaxCount >= 0 && colMaxCount >= 1)
            {//指定范围内                                
                ClearCellDatas(Math.Max(clearSeq.BeginRowSeq.Value-1, 0),
                    isRowEndSeq? rowMaxCount : Math.Min(clearSeq.EndRowSeq.Value-1, rowMaxCount),
                    Math.Max(clearSeq.BeginColSeq.Value, 1),
                    isColEndSeq? colMaxCount: Math.Min(clearSeq.EndColSeq.Value, colMaxCount));
            }            
        }
        /// <summary>
        /// Blanks cells by column type: string becomes empty, long becomes 0, and any other type
        /// becomes 0.0. Writes bypass checkUpdateDouble, so no direction is recorded. Placeholder
        /// rows in the range are blanked too, and row indexes past the table end stop the inner
        /// loop.
        /// </summary>
        private void ClearCellDatas(int beginRowIndex, int endRowIndex, int beginColSeq, int endColSeq)
        {
            if (beginRowIndex > endRowIndex || beginColSeq > endColSeq)
            {
                return;
            }
            var dtSeqCol =  GetDtSeqCols();
            var colName = string.Empty;
            int dcInt = -1;
            var strType = typeof(string);
            var longType = typeof(long);
            object setVal = null;
            for (int i = beginColSeq; i <= endColSeq; ++i)
            {
                if (dtSeqCol.TryGetValue(i, out colName)
                    && m_dtColIndex.TryGetValue(colName, out dcInt)
                    && dcInt < DataTableItems.Columns.Count)
                {
                   
                    var dataColumn = DataTableItems.Columns[dcInt];
                    if (dataColumn.DataType == strType)
                    {
                        setVal = string.Empty;
                    }
                    else if (dataColumn.DataType == longType)
                    {
                        setVal = (long)0;
                    }
                    else
                    {
                        setVal = (double)0;
                    }
                    for (int j = beginRowIndex; j<= endRowIndex; ++j)
                    {
                        if (j >= DataTableItems.Rows.Count)
                        {
                            break;
                        }
                        DataTableItems.Rows[j][dcInt] = setVal;
                    }
                }
            }
        }
        /// <summary>
        /// Numbers the data columns from 1 in display order. Columns with a configured Index above
        /// 0 are inserted, in ascending Index order, at position Index-1 among the unconfigured
        /// columns, or appended when that is past the end. For example, unconfigured [a, b, c] with
        /// x at Index 2 and y at Index 10 gives 1:a, 2:x, 3:b, 4:c, 5:y.
        /// </summary>
        private Dictionary<int, string> GetDtSeqCols()
        {
            var lsStr = new List<string>();
            var lsSpotConfig = new List<KeyValuePair<string, int>>();
            var lsKeys = m_dtColIndex.Keys.ToList();
            // Drops the first enumerated key so that the key column, registered first, is left out
            // of the numbering.
            lsKeys.RemoveAt(0);
            foreach (var key in lsKeys)
            {
                if (Config.DtConfigColumns.TryGetValue(key, out var config) && config!=null && config.Index>0)
                {
                    lsSpotConfig.Add(new KeyValuePair<string, int>(key, config.Index));
                }
                else
                {
                    lsStr.Add(key);
                }
            }
            lsSpotConfig.Sort((KeyValuePair<string,int> a, KeyValuePair<string, int> b) => { return a.Value.CompareTo(b.Value); });
            foreach (var sp in lsSpotConfig)
            {
                var index = sp.Value - 1;
                if (index < lsStr.Count)
                {
                    lsStr.Insert(index, sp.Key);
                }
                else
                {
                    lsStr.Add(sp.Key);
                }
            }
            var dicReturn = new Dictionary<int, string>();
            for (int i = 0; i < lsStr.Count; ++i)
            {
                dicReturn.Add(i + 1, lsStr[i]);
            }
            return dicReturn;
        }

        /// <summary>
        /// Removes the given rows and forgets their keys, so later data with the same key creates a
        /// new row.
        /// </summary>
        public void DeleteRows(List<DataRow> rows)
        {
             foreach (var sp in rows)
            {
                var key = sp[0] as string;
                if (!string.IsNullOrEmpty(key))
                {
                    m_dtRowData.Remove(key);
                }
                DataTableItems.Rows.Remove(sp);
            }
            RefreshTotalRowCount();
        }
        /// <summary>
        /// Resets the service to its just-constructed shape: no rows, only the key column, and a
        /// fresh column map holding the key entry at ordinal 0. Rows are cleared before columns are
        /// removed, and the key column caption callback is told to reset.
        /// </summary>
        public void ClearDatas()
        {
            Config.RefreshData.dtChangeCells.Clear();
            Config.RefreshData.GetCurrent();
            m_RowIndexManager.ClearDatas();
            DataTableItems.Rows.Clear();
            RefreshTotalRowCount();
            while (DataTableItems.Columns.Count>1)
            {
                DataTableItems.Columns.RemoveAt(1);
            }
            m_dtRowData = new Dictionary<string, CDataRowDtSID>();
            m_dtColIndex = new Dictionary<string, int>();
            m_dtColIndex.Add("  ", 0);
            Config.ClearPlotColumnConfigs();
            Config.RstFstColVsbCapAction?.Invoke(false, string.Empty, true);
        }
        /// <summary>
        /// Pairs a table row with the solution ID of the whole row and of each column; -1 means no
        /// ID.
        /// </summary>
        internal class CDataRowDtSID
        {
            public Dictionary<string, int> DtColSIDs { get; set; }
             = new Dictionary<string, int>();
            public CDataRowDtSID()
            {
                SolutionID = -1;
            }
            public DataRow Row { get; set; }
            public int SolutionID { get; set; }
        }
        /// <summary>
        /// Two-way map between row titles and pinned positions, plus the sorted positions of
        /// placeholder rows, kept in step with the table by the row methods above.
        /// </summary>
        internal class CRowColIndexManager
        {
            private Dictionary<int, string> m_dtIndex = new Dictionary<int, string>();
            private Dictionary<string, int> m_dtTitle = new Dictionary<string, int>();
            public SortedSet<int> HsNullIndex { get; private set; } = new SortedSet<int>();
            public void ClearDatas()
            {
                m_dtIndex.Clear();
                m_dtTitle.Clear();
                HsNullIndex.Clear();
            }
            /// <summary>
            /// Returns false when index already holds this title. Otherwise any old title at index
            /// loses its reverse entry, and any old position of the title is dropped. For example,
            /// {1:"A"} followed by SetIndexTitle(2, "A") leaves only {2:"A"}.
            /// </summary>
            public bool SetIndexTitle(int index, string title)
            {
                if (m_dtIndex.TryGetValue(index, out string val))
                {
                    if (string.Compare(val, title) == 0)
                    {
                        return false;
                    }
                    m_dtTitle.Remove(val);
                }
                m_dtIndex[index] = title;
                if (m_dtTitle.TryGetValue(title, out int oldIndex))
                {
                    m_dtIndex.Remove(oldIndex);
                }
                m_dtTitle[title] = index;
                return true;
            }
            public int GetIndex(string title)
            {
                if (m_dtTitle.TryGetValue(title, out int val))
                {
                    return val;
                }
                return -1;
            }
            public string GetTitle(int index)
            {
                if (m_dtIndex.TryGetValue(index, out string val))
                {
                    return val;
                }
                return string.Empty;
            }
            /// <summary>
            /// Takes the lowest placeholder position; SortedSet.First returns the minimum.
            /// </summary>
            public bool TryDequeueFirstNullIndex(out int index)
            {
                if (HsNullIndex.Count > 0)
                {
                    index = HsNullIndex.First();
                    HsNullIndex.Remove(index);
                    return true;
                }
                index = -1;
                return false;
            }
            public bool TryRemoveFirstNullIndex(int beginIndex, out int removedIndex)
            {
                // FirstOrDefault yields 0 when nothing matches. The comparison below can only tell
                // a real match from that default when beginIndex is above 0, so 0 and below take
                // the plain dequeue instead.
                if (beginIndex <= 0)
                {
                    return TryDequeueFirstNullIndex(out removedIndex);
                }
                var val = HsNullIndex.FirstOrDefault(c => c >= beginIndex);
                if (val >= beginIndex)
                {
                    HsNullIndex.Remove(val);
                    removedIndex = val;
                    return true;
                }
                removedIndex = -1;
                return false;
            }
            /// <summary>
            /// Returns false when index is itself a placeholder. Otherwise newNullIndex is one less
            /// than the smallest placeholder above index, which is where a new placeholder must be
            /// inserted after the row is removed, or -1 when there is none. The FirstOrDefault
            /// default of 0 never passes the check below for a non-negative index.
            /// </summary>
            public bool TryRemoveRowWithNullIndex(int index, out int newNullIndex)
            {
                newNullIndex = -1;
                if (HsNullIndex.Contains(index))
                {
                    return false;
                }
                var min = HsNullIndex.FirstOrDefault(c => c > index);
                if (min > index)
                {
                    newNullIndex = min - 1;
                }
                return true;
            }
        }
    }
}
