/*
 * Collects table rows for a strategy quote grid in the order their keys first appear. QueueRows
 * holds each new row key once, DtDatas maps a row key to its cells, and DtCols maps each column
 * name to the type of the first value stored under it. The AddData overloads load nested
 * dictionaries or native key/value lists. MergeData takes a plot update together with a cached
 * plot that supplies the header names and the key column; it turns each data row into a table row
 * keyed by the key column's text, then applies one optional change cell. Nothing here removes rows
 * or columns, and IsEmpty also counts pending plot updates.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using torsafen;
using CyvaNix;

namespace ZenleTec.Modules.Entities.Rpt
{
    /// <summary>
    /// 들어온 순서에 맞춰 보관해야 정리가 가능함
    /// 순서를 맞추기 위해 queue/dictionary 1세트 3개로 보관하기로 함
    /// 정해진 순서대로 Queue를 가져가면서 Dictionary에서 찾아내 Output에 넣어주면 됨
    /// </summary>
    public class CStrategyQuoteDtData
    {
        /// <summary>
        /// Numeric key values are formatted with three decimals under the current culture, so the
        /// same number always gives the same row key: 2 gives "2.000" and 1.5 gives "1.500".
        /// MergeData uses this both for key-column values and for a double ChangeRow, so the two
        /// can find the same row.
        /// </summary>
        public const string KeyColNumricFormatStr = "N3";

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="dataVersion"></param>
        public CStrategyQuoteDtData(ulong dataVersion)
        {
            // DataVersion is only assigned here and is never changed afterwards.
            DataVersion = dataVersion;
            // The three collections together form the table. A key is enqueued only when it is
            // first added to DtDatas, so the queue never holds the same key twice while that row
            // is still stored.
            QueueRows = new Queue<string>();
            DtCols = new Dictionary<string, System.Type>();
            DtDatas = new Dictionary<string, CStrategyQuoteRowData>();
            PlotDatas = new ConcurrentQueue<CStrategyQuotePlotData>();
        }

        /// <summary>
        /// 데이터 버전
        /// </summary>
        public ulong DataVersion
        {
            get;
            private set;
        }

        /// <summary>
        /// 4개보류
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param>
        public void AddData<T>(
            Dictionary<string, Dictionary<string, T>> dt)
        {
            // Each outer key is a row and each inner key is a column. Example: adding {"r1": {"a":
            // 1.0}} and then {"r1": {"a": 2.0, "b": 3.0}} leaves one row r1 with a = 2.0 and b =
            // 3.0, and columns a and b. Rows and cells made here keep SolutionID -1.
            var tRow = default(CStrategyQuoteRowData);
            var tyNum = typeof(T);
            var dtQueueRow = QueueRows;
            var dtItems = DtDatas;
            var dtCols = DtCols;

            foreach (var tRows in dt)
            {
                var keyRow = tRows.Key;
                if (!dtItems.ContainsKey(keyRow))
                {
                    dtItems.Add(keyRow, new CStrategyQuoteRowData());
                    dtQueueRow.Enqueue(keyRow);
                }

                tRow = dtItems[keyRow];
                foreach (var tCols in tRows.Value)
                {
                    var keyCol = tCols.Key;
                    if (!dtCols.ContainsKey(keyCol))
                    {
                        // A column's type is fixed by whichever call adds it first. A later call
                        // with a different T does not change the stored type.
                        dtCols.Add(keyCol, tyNum);
                    }

                    // The indexer replaces any earlier cell for this column, so the last value
                    // written wins.
                    tRow.DtDatas[keyCol] = new CStrategyQuoteCellData(tCols.Value);
                }
            }
        }

        /// <summary>
        /// 2dKeyValue에 맞춰 데이터 입력
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="lsDatas"></param>
        public void AddData(
            int sid, List<Native2dKeyValue4Numeric> lsDatas)
        {
            // Works like the generic overload, but the columns are typed double. The row and every
            // cell written in this call take sid as their SolutionID, replacing any earlier id on
            // a row that already exists.
            var tRow = default(CStrategyQuoteRowData);
            var tyNum = typeof(double);
            var dtQueueRow = QueueRows;
            var dtItems = DtDatas;
            var dtCols = DtCols;

            foreach (var tRows in lsDatas)
            {
                var keyRow = tRows.name;
                if (!dtItems.ContainsKey(keyRow))
                {
                    dtItems.Add(keyRow, new CStrategyQuoteRowData());
                    dtQueueRow.Enqueue(keyRow);
                }

                tRow = dtItems[keyRow];
                tRow.SolutionID = sid;
                foreach (var tCols in tRows.value)
                {
                    var keyCol = tCols.key;
                    if (!dtCols.ContainsKey(keyCol))
                    {
                        dtCols.Add(keyCol, tyNum);
                    }

                    tRow.DtDatas[keyCol] = new CStrategyQuoteCellData(sid, tCols.value);

                }
            }
        }


        /// <summary>
        /// 2dKeyValue에 맞춰 데이터 입력
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="lsDatas"></param>
        public void AddData(
            int sid, List<Native2dKeyValue4String> lsDatas)
        {
            // This is the string counterpart of the numeric overload. New columns are recorded as
            // string, and rows and cells take sid as their SolutionID.
            var tRow = default(CStrategyQuoteRowData);
            var tyNum = typeof(string);
            var dtQueueRow = QueueRows;
            var dtItems = DtDatas;
            var dtCols = DtCols;

            foreach (var tRows in lsDatas)
            {
                var keyRow = tRows.name;
                if (!dtItems.ContainsKey(keyRow))
                {
                    dtItems.Add(keyRow, new CStrategyQuoteRowData());
                    dtQueueRow.Enqueue(keyRow);
                }

                tRow = dtItems[keyRow];
                tRow.SolutionID = sid;

                foreach (var tCols in tRows.value)
                {
                    var keyCol = tCols.key;
                    if (!dtCols.ContainsKey(keyCol))
                    {
                        dtCols.Add(keyCol, tyNum);
                    }

                    tRow.DtDatas[keyCol] = new CStrategyQuoteCellData(sid, tCols.value);

                }
            }
        }

        /// <summary>
        /// 차트 데이터와 이전 데이터를 합침
        /// </summary>
        /// <param name="plotData"></param>
        /// <param name="cacheData"></param>
        public void MergeData(CStrategyQuotePlotData plotData
            , CStrategyQuotePlotData cacheData)
        {
            // Data can be null, for example when the update only carries a change cell. In that
            // case the row-building step is skipped and only the change cell below is applied.
            var plotItem = plotData.Data;
            if (plotItem != null)
            {
                var keyCol = cacheData.KeyCol;
                // The key column's position is looked up in the cached headers, not in plotData's
                // own. Example: with Columns ["time","price","qty"] and KeyCol "time" this gives
                // 0. If KeyCol is empty or not among the headers, the result is -1 and no data
                // rows are added.
                var intKeyCol = string.IsNullOrEmpty(keyCol)
                    ? -1
                    : cacheData.Columns.IndexOf(keyCol);
                if (intKeyCol >= 0)
                {
                    switch (plotItem.type)
                    {
                        // Reference content types fall through without adding any rows.
                        case NativeTBLDataType.DataType_StringRef:
                        case NativeTBLDataType.DataType_NumericRef:
                            break;
                        case NativeTBLDataType.DataType_String:
                            // A flat list is a single row. Its value at the key index becomes the
                            // row key, and it is used only if that index lies inside the list.
                            var lsItemsStr = plotItem.content as List<string>;
                            if (lsItemsStr != null && lsItemsStr.Count > 0 && intKeyCol < lsItemsStr.Count)
                            {
                                AddPlotData(plotData, cacheData
                                    , lsItemsStr[intKeyCol], intKeyCol, lsItemsStr);
                            }
                            break;
                        case NativeTBLDataType.DataType_Numeric:
                            // Example: headers ["time","price","qty"], key index 0 and the row
                            // [1.0, 10.5, 3.0] give row key "1.000" with cells price = 10.5 and
                            // qty = 3.0. The key column itself is not stored as a cell.
                            var lsItemsDbl = plotItem.content as List<double>;
                            if (lsItemsDbl != null && lsItemsDbl.Count > 0 && intKeyCol < lsItemsDbl.Count)
                            {
                                AddPlotData(plotData
                                    , cacheData
                                    , lsItemsDbl[intKeyCol].ToString(KeyColNumricFormatStr)
                                    , intKeyCol
                                    , lsItemsDbl);
                            }
                            break;
                        case NativeTBLDataType.DataType_Integer:
                            var lsItemsLng = plotItem.content as List<long>;
                            if (lsItemsLng != null && lsItemsLng.Count > 0 && intKeyCol < lsItemsLng.Count)
                            {
                                AddPlotData(plotData
                                    , cacheData
                                    , lsItemsLng[intKeyCol].ToString()
                                    , intKeyCol
                                    , lsItemsLng);
                            }
                            break;
                        case NativeTBLDataType.DataType_String2DArray:
                            // In a 2D payload each inner list becomes its own row. Inner lists
                            // that are null, empty or too short to reach the key index are skipped
                            // one by one.
                            var lsItemsStrAry = plotItem.content as List<List<string>>;
                            if (lsItemsStrAry == null)
                            {
                                CyvaNix.Log.Logger.Debug("ergeData temData not string2d");
                                CyvaNix.Log.Logger.Debug(string.Format("ergeData temData {0}", plotItem.content?.GetType()));
                            }
                            else
                            {
                                CyvaNix.Log.Logger.Debug(string.Format("MergeData temData count {0}", lsItemsStrAry.Count));
                                // AddPlotData clears plotData.Data after the first row it adds.
                                // This loop still reaches every inner list because it works from
                                // the local list reference taken before the loop.
                                foreach (var tArray in lsItemsStrAry)
                                {
                                    if (tArray != null && tArray.Count > 0 && intKeyCol < tArray.Count)
                                    {
                                        AddPlotData(plotData, cacheData
                                            , tArray[intKeyCol], intKeyCol, tArray);
                                    }
                                    else
                                    {
                                        CyvaNix.Log.Logger.Debug("DataType_String2DArray not add");
                                    }
                                }
                            }
                            break;
                        case NativeTBLDataType.DataType_Numeric2DArray:
                            // Numeric 2D rows get their key with the same three-decimal format as
                            // single numeric rows.
                            var lsItemsDblAry = plotItem.content as List<List<double>>;
                            if (lsItemsDblAry != null)
                            {
                                foreach (var tArray in lsItemsDblAry)
                                {
                                    if (tArray != null && tArray.Count > 0 && intKeyCol < tArray.Count)
                                    {
                                        AddPlotData(plotData, cacheData
                                            , tArray[intKeyCol].ToString(KeyColNumricFormatStr), intKeyCol, tArray);
                                    }
                                }
                            }
                            break;
                        case NativeTBLDataType.DataType_Integer2DArray:
                            var lsItemsLngAry = plotItem.content as List<List<long>>;
                            if (lsItemsLngAry != null)
                            {
                                foreach (var tArray in lsItemsLngAry)
                                {
                                    if (tArray != null && tArray.Count > 0 && intKeyCol < tArray.Count)
                                    {
                                        AddPlotData(plotData, cacheData
                                            , tArray[intKeyCol].ToString(), intKeyCol, tArray);
                                    }
                                }
                            }
                            break;
                    }
                }
                else
                {
                    CyvaNix.Log.Logger.Debug(string.Format("MergeData temData {0} {1} {2}"
                        , cacheData.Columns.Count, keyCol, intKeyCol));
                }
            }

            // The change row is turned into text the same way key-column values are (double with
            // N3, long plain, anything else by ToString), so it can match a row key created from
            // data.
            var keyRow = string.Empty;
            if (plotData.ChangeRow is double)
            {
                keyRow = ((double)plotData.ChangeRow).ToString(KeyColNumricFormatStr);
            }
            else if (plotData.ChangeRow is long)
            {
                keyRow = ((long)plotData.ChangeRow).ToString();
            }
            else if (plotData.ChangeRow != null)
            {
                keyRow = plotData.ChangeRow.ToString();
            }

            // A change is applied only if a change column is named, that column is not the cached
            // key column (the key column is never stored as a cell), and the row key is not empty.
            var hasChange = !string.IsNullOrEmpty(plotData.ChangeCol)
                && string.Compare(cacheData.KeyCol, plotData.ChangeCol) != 0
                && !string.IsNullOrEmpty(keyRow);
            if (!hasChange)
            {
                return;
            }

            // A null ChangeData records the column as string. Otherwise the column takes the
            // value's runtime type, but only if the column is new.
            var tyCell = plotData.ChangeData == null ? typeof(string) : plotData.ChangeData.GetType();
            var tRow = default(CStrategyQuoteRowData);

            // If the change row does not exist yet, it is created and enqueued just like a data
            // row, so a change can add a row on its own.
            if (!DtDatas.ContainsKey(keyRow))
            {
                DtDatas.Add(keyRow, new CStrategyQuoteRowData());
                QueueRows.Enqueue(keyRow);
            }
                
            tRow = DtDatas[keyRow];
            tRow.SolutionID = plotData.SolutionID;

            var keyCol2 = plotData.ChangeCol;
            if (!DtCols.ContainsKey(keyCol2))
            {
                DtCols.Add(keyCol2, tyCell);
            }

            tRow.DtDatas[keyCol2] = new CStrategyQuoteCellData(plotData.SolutionID, plotData.ChangeData);
        }

        /// <summary>
        /// Plot 1열을 추가함
        /// 맨 앞열을 Keycom으로하여 1행을 만들어줌
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="plotData"></param>
        /// <param name="cacheData"></param>
        /// <param name="rowKey"></param>
        /// <param name="colKeyIndex"></param>
        /// <param name="lsDatas"></param>
        private void AddPlotData<T>(
            CStrategyQuotePlotData plotData
            , CStrategyQuotePlotData cacheData
            , string rowKey
            , int colKeyIndex
            , List<T> lsDatas)
        {

            // Every cell and the row itself are stamped with plotData's SolutionID.
            var dataVersion = plotData.SolutionID;
            var lsCols = cacheData.Columns;
            // Values beyond the header count, or headers beyond the value count, are ignored.
            // Example: 4 values with 3 headers write only positions 0 to 2. With no headers
            // nothing is written.
            var intCols = System.Math.Min(lsDatas.Count, lsCols.Count);
            if (intCols < 1)
            {
                return;
            }

            // The type of the first element is used for every new column this row adds, or T when
            // that element is null.
            var cellType = lsDatas[0] == null ? typeof(T) : lsDatas[0].GetType();
            var tRow = default(CStrategyQuoteRowData);
            if (!DtDatas.ContainsKey(rowKey))
            {
                DtDatas.Add(rowKey, new CStrategyQuoteRowData());
                QueueRows.Enqueue(rowKey);
            }

            tRow = DtDatas[rowKey];

            tRow.SolutionID = dataVersion;

            // The key index is skipped because its value already serves as the row key.
            for (int i = 0; i < intCols; ++i)
            {
                if (i == colKeyIndex)
                {
                    continue;
                }

                var keyCol = lsCols[i];
                if (!DtCols.ContainsKey(keyCol))
                {
                    DtCols.Add(keyCol, cellType);
                }

                tRow.DtDatas[keyCol] = new CStrategyQuoteCellData(dataVersion, lsDatas[i]);
            }
            // Clearing Data marks the plot's payload as used up. Callers that check plotData.Data
            // afterwards will see null once at least one row was added.
            plotData.Data = null;
        }

        /// <summary>
        /// 만들어진 행의 수
        /// </summary>
        public int RowCount
        {
            // This counts the keys still waiting in the public QueueRows. If a consumer dequeues
            // keys, RowCount drops while DtDatas keeps those rows, and a key that is still in
            // DtDatas will not be enqueued again.
            get { return QueueRows.Count; }
        }

        /// <summary>
        /// 순서를 유지시키기 위해 필요함
        /// </summary>
        public Dictionary<string, System.Type> DtCols
        {
            // This holds column names with the type recorded when each column was first seen. It
            // is shared by all rows, so a row may lack a cell for some of the columns.
            get;
            private set;
        }

        /// <summary>
        /// 순서대로 접근하기 위해 필요함
        /// </summary>
        public Queue<string> QueueRows
        {
            // Row keys in the order they were first added. Consumers read this queue and look each
            // key up in DtDatas.
            get;
            private set;
        }

        /// <summary>
        /// 순서대로 접근하기 위해 필요함
        /// </summary>
        public Dictionary<string, CStrategyQuoteRowData> DtDatas
        {
            // Maps each row key to its cells. Entries are added by AddData, MergeData and
            // AddPlotData but never removed here.
            get;
            private set;
        }

        /// <summary>
        /// Plot 대기열
        /// </summary>
        public int PlotDataCount
        {
            get { return PlotDatas.Count; }
        }

        /// <summary>
        /// Plot 대기열
        /// </summary>
        public ConcurrentQueue<CStrategyQuotePlotData> PlotDatas
        {
            // Pending plot updates. This class only reads its count, through PlotDataCount and
            // IsEmpty.
            get;
            private set;
        }

        /// <summary>
        /// CLear 데이터
        /// </summary>
        public CStrategyQuotePlotData ClearPlotData
        {
            get;
            set;
        }

        /// <summary>
        /// 대기열을 포함하여 비어있는지 여부
        /// </summary>
        public bool IsEmpty()
        {
            // Empty means no queued row keys and no pending plot updates. Rows that were dequeued
            // but are still in DtDatas do not count.
            return RowCount == 0 && PlotDataCount == 0;
        }
    }
}
