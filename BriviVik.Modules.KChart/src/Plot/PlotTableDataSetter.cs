/*
 * Fills a table shape from one plot item. SetPlotData looks up the shape by name and, only if it
 * is a TableShape, first builds the columns: titles, the key column, numbered columns sized to the
 * first data row, then dynamic columns. It then appends the rows and dynamic cell values, and last
 * applies per-column settings. Settings are matched by ColumnText, so the columns must exist
 * first. The item's own settings are applied before those held in the TBPlotItemCache for the same
 * PaintID and Legend, so cached values win where both give one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using SELREREX.TradeChart;
using SELREREX.TradeChart.Common;

using torsafen;

namespace BriviVik.Modules.KChart.Plot
{
    /// <summary>
    /// 表格数据设置
    /// </summary>
    public class PlotTableDataSetter : PlotDataSetter
    {
        /// <summary>
        /// Cache of earlier plot items, looked up by PaintID and Legend to reuse their column
        /// settings.
        /// </summary>
        private TBPlotItemCache plotCache;

        public PlotTableDataSetter(TradeChart tradeChart, TBPlotItemCache plotCache) : base(tradeChart)
        {
            this.plotCache = plotCache;
        }

        public override void SetPlotData(WrapTBPlotItem plotItem, string shapeName, InitShapeRet initShapeRet)
        {
            // A missing shape, or one of another kind, is skipped without error.
            TableShape ts = tradeChart.GetShape(shapeName) as TableShape;
            if (ts != null) {
                AddTableColumns(ts, plotItem);
                AddTableRows(tradeChart, shapeName, ts, plotItem);

                UpdateColumnInfo(ts, plotItem);
            }
        }

        private void AddTableColumns(TableShape ts, WrapTBPlotItem plotItem)
        {
            // Title columns are added first, and AddAutoColumn counts them when deciding how many
            // numbered columns are still missing.
            AddTableTitles(ts, plotItem);

            //创建主键列
            if (!String.IsNullOrEmpty(plotItem.KeyColumn)) {
                // The key column is added with the flag set to true. When it is a different column
                // from the current key, it is moved to the first visible position and made the
                // key; when it equals the current key, nothing moves.
                var tblKeyCol = ts.AddTableColunn(plotItem.KeyColumn, true, -1);
                //非空且与已存在的KeyColumn不一样时
                if (tblKeyCol != null && !tblKeyCol.Equals(ts.KeyColumn)) {
                    ts.SwitchVisibleIndex(tblKeyCol, 0);
                    ts.KeyColumn = tblKeyCol;
                }
            
            }

            //key作为动态列的DataIndex传过来了
            if (plotItem.DynamicColumnInfo.Keys.Count > 0) {
                TableColumn TbColumn = null;
                var keyType = plotItem.DynamicColumnInfo[plotItem.DynamicColumnInfo.Keys?.FirstOrDefault()].RowValueType;
                // A "*" key column is created only when the table still has no columns at this
                // point, that is, when no titles and no key column were added. Otherwise TbColumn
                // stays null and the block below does nothing.
                if (ts.Columns.Count == 0)
                {
                    TbColumn = ts.AddTableColunn("*", true, -1);
                    ts.KeyColumn = TbColumn;
                }
                
                if (TbColumn != null)
                {
                    TbColumn.ValueType = ConvertValueType(keyType);//改成动态列实际的类型，而不是*(string)
                    TbColumn.DataIndex = 0;
                    TbColumn.VisibleIndex = 0;
                }
            }

            // Auto columns are added before dynamic ones, so dynamic columns get data and visible
            // indexes after them.
            AddAutoColumn(ts, plotItem);
            AddDynamicColumn(ts, plotItem);
        }

        /// <summary>
        /// 动态增加列，并更新列显示参数
        /// </summary>
        /// <param name="ts"></param>
        /// <param name="plotItem"></param>
        private void AddAutoColumn(TableShape ts, WrapTBPlotItem plotItem)
        {
            // The width of the first row of the 2D data decides how many columns are needed; other
            // data kinds, or empty data, give 0 and add nothing.
            int autoColumnCount = 0;
            switch (plotItem.DataType) {
                case NativeTBLDataType.DataType_String2DArray:
                    if (plotItem.Str2Data != null && plotItem.Str2Data.Count > 0) autoColumnCount = plotItem.Str2Data[0].Count;
                    break;

                case NativeTBLDataType.DataType_Numeric2DArray:
                    if (plotItem.Num2Data != null && plotItem.Num2Data.Count > 0) autoColumnCount = plotItem.Num2Data[0].Count;
                    break;

                case NativeTBLDataType.DataType_Integer2DArray:
                    if (plotItem.Int2Data != null && plotItem.Int2Data.Count > 0) autoColumnCount = plotItem.Int2Data[0].Count;
                    break;
            }

            // New columns follow the current last one: with 2 columns and a first row of 5 values,
            // 3 columns titled "(1)", "(2)" and "(3)" are added, with data indexes after the
            // largest existing one and visible indexes 2, 3 and 4.
            var originalCount = ts.Columns.Count;
            if (originalCount < autoColumnCount) {
                var deviation = autoColumnCount - originalCount;
                int dataIndex = -1;
                int visibleIndex = -1;
                if (ts.Columns.Count > 0) {
                    dataIndex = ts.Columns.Max(it => it.DataIndex);
                    visibleIndex = ts.Columns.Count - 1;
                }

                for (int i = 0; i < deviation; i++) {
                    var colTitle = String.Format("({0})", i + 1);
                    var tblColTemp = ts.AddTableColunn(colTitle, false, -1);
                    // The counters move only when a column was actually created, so a null result
                    // leaves no gap in the indexes.
                    if (tblColTemp != null) {
                        tblColTemp.ValueType = ConvertValueType(plotItem.DataType);
                        tblColTemp.DataIndex = dataIndex + 1;
                        tblColTemp.SetVisibleIndex(visibleIndex + 1);
                        dataIndex++;
                        visibleIndex++;
                    }
                }
            }
        }

        private void AddTableRows(TradeChart tryTradeChart, string shapeName, TableShape ts, WrapTBPlotItem plotItem)
        {
            // Only the 2D data kinds produce rows. Each inner list becomes one row, placed at the
            // data source's current RowCount, which is read again before every row.
            NativeTBLDataType dataType = plotItem.DataType;
            switch (dataType) {
                case NativeTBLDataType.DataType_String2DArray: {
                    // When the matching 2D list is null, the method returns at once, which also
                    // skips the dynamic values below.
                    if (plotItem.Str2Data == null) {
                        return;
                    }

                    for (int i = 0; i < plotItem.Str2Data.Count; i++) {
                        TableDataRow row = new TableDataRow();
                        row.UpdateStringListData(plotItem.Str2Data[i]);

                        var row_num = tryTradeChart.DataSource.Default.RowCount;
                        tryTradeChart.SetTableValue(shapeName, row, row_num);
                    }
                    break;
                }

                case NativeTBLDataType.DataType_Numeric2DArray: {
                    if (plotItem.Num2Data == null) {
                        return;
                    }

                    for (int i = 0; i < plotItem.Num2Data.Count; i++) {
                        TableDataRow row = new TableDataRow();
                        row.UpdateNumericListData(plotItem.Num2Data[i]);

                        var row_num = tryTradeChart.DataSource.Default.RowCount;
                        tryTradeChart.SetTableValue(shapeName, row, row_num);
                    }
                    break;
                }

                case NativeTBLDataType.DataType_Integer2DArray: {
                    if (plotItem.Int2Data == null) {
                        return;
                    }

                    for (int i = 0; i < plotItem.Int2Data.Count; i++) {
                        TableDataRow row = new TableDataRow();
                        row.UpdateIntListData(plotItem.Int2Data[i]);

                        var row_num = tryTradeChart.DataSource.Default.RowCount;
                        tryTradeChart.SetTableValue(shapeName, row, row_num);
                    }
                    break;
                }
            }

            //key作为动态列的DataIndex传过来了
            foreach (string colName in plotItem.DynamicColumnInfo.Keys) {
                var colModel = plotItem.DynamicColumnInfo[colName];
                tryTradeChart.SetTableDynamicValue(shapeName, colName, colModel.DynamicColData, colModel.DynamicRowData);
            }
        }

        /// <summary>
        /// 添加列
        /// </summary>
        /// <param name="ts"></param>
        /// <param name="plotItem"></param>
        private void AddTableTitles(TableShape ts, WrapTBPlotItem plotItem)
        {
            // Each title becomes a column whose data index is its position in Titles and whose
            // visible index follows the columns already present: with 2 existing columns and
            // titles A and B, they get data indexes 0 and 1 and visible indexes 2 and 3.
            if (plotItem.Titles != null) {
                int originalCount = ts.Columns.Count;
                for (int i = 0; i < plotItem.Titles.Count; i++) {
                    string title = plotItem.Titles[i];
                    TableColumn tblColTemp = ts.AddTableColunn(title, false, -1);
                    if (tblColTemp != null) {
                        //数据类型
                        tblColTemp.ValueType = ConvertValueType(plotItem.DataType);
                        //数据索引
                        tblColTemp.DataIndex = i;
                        //列索引
                        tblColTemp.SetVisibleIndex(originalCount + i);
                    }
                }
            }

            if (plotItem.PlotItemStyle != null) {
                // The title color is changed only when the style sets one.
                if (plotItem.PlotItemStyle.TitleColor.HasValue) {
                    ts.TitleColor = plotItem.PlotItemStyle.TitleColor.Value;
                }
            }
        }

        private void UpdateColumnInfo(TableShape ts, WrapTBPlotItem plotItem)
        {
            // The key column is moved before the other settings are applied, so a VisibleIndex
            // given in the column settings can still override its place.
            UpdateKeyColumn(ts, plotItem);

            // Settings are matched by column text and skipped when no column has that text.
            foreach (var key in plotItem.ColumnInfo.Keys) {
                var col = ts.Columns.Where(it => it.ColumnText == key).ToList();
                UpdateColumn(ts, col.FirstOrDefault(), plotItem.ColumnInfo[key]);
            }

            UpdateAllColumnInfo(ts, plotItem.PaintID, plotItem.Legend);

            //设置数据集的分页大小
            if (plotItem.DataPagination != null) {
                // Pagination is changed only when the item gives a value; null leaves the table's
                // setting as it is.
                ts.DataPagination = plotItem.DataPagination ?? false;
            }
        }

        void UpdateColumn(TableShape ts, TableColumn col, CacheColModel colInfo)
        {
            // Only the exact strings "asc" and "desc" map to a direction; any other value,
            // including other casing, gives None.
            SortOrder ConvertToSortOrder(string sortOrder)
            {
                SortOrder order = SortOrder.None;
                if (!String.IsNullOrEmpty(sortOrder)) {
                    switch (sortOrder) {
                        case "asc":
                            order = SortOrder.Ascending;
                            break;

                        case "desc":
                            order = SortOrder.Descending;
                            break;
                    }
                }
                return order;
            }

            if (col == null) {
                return;
            }

            if (colInfo.Width != null) {
                col.ColumnWidth = colInfo.Width.Value;
            }

            if (colInfo.Precision != null) {
                col.Precision = colInfo.Precision.Value;
            }

            // A VisibleIndex of -1 means the column keeps its current position.
            if (colInfo.VisibleIndex != -1) {
                col.VisibleIndex = colInfo.VisibleIndex;
            }

            if (colInfo.IsFixed != null) {
                if (col.Frozen != colInfo.IsFixed.Value) {
                    col.Frozen = colInfo.IsFixed.Value;
                }
            }

            if (colInfo.FontSize != null) {
                col.FontSize = colInfo.FontSize.Value;
            }

            // The format is copied into the column's own format object, which is created on first
            // use.
            if (colInfo.ColumnFormat != null) {
                if (col.ColumnFormat == null) {
                    col.ColumnFormat = new ColumnFormatInfo();
                }
                colInfo.ColumnFormat.CopyTo(col.ColumnFormat);
            }

            // Any non-empty sort order turns on realtime sorting, even one that maps to None. The
            // column becomes a default sort column only when its direction differs from the
            // current one.
            if (!String.IsNullOrEmpty(colInfo.SortOrder)) {
                SortOrder colSortOrder = ConvertToSortOrder(colInfo.SortOrder);
                ts.RealtimeSorted = true;
                if (colSortOrder != col.SortOrder) {
                    ts.AddDefSortColumn(col, colSortOrder);
                }
            }
        }

        private void UpdateAllColumnInfo(TableShape ts, long pid, string shapeName)
        {
            // The caller passes the Legend here, and it is used as the shape name for the cache
            // lookup; when nothing is cached, no settings are applied.
            WrapTBPlotItem plotItemCache = this.plotCache.GetCachePlotItem(pid, shapeName);
            if (plotItemCache == null) {
                return;
            }

            foreach (var key in plotItemCache.ColumnInfo.Keys) {
                var col = ts.Columns.Where(it => it.ColumnText == key).ToList();
                UpdateColumn(ts, col.FirstOrDefault(), plotItemCache.ColumnInfo[key]);
            }
        }

        /// <summary>
        /// 更新主键信息
        /// </summary>
        /// <param name="ts"></param>
        /// <param name="plotItem"></param>
        private void UpdateKeyColumn(TableShape ts, WrapTBPlotItem plotItem)
        {
            var keyColumn = ts.Columns.Find(it => it.ColumnText == plotItem.KeyColumn);
            if (keyColumn != null) {
                // Example: if the list holds A, B and the key column at visible indexes 0, 1 and
                // 2, then A and B shift to 1 and 2 and the key column takes 0. When the key column
                // is not in the list, IndexOf gives -1, nothing shifts, and the key column still
                // takes the first entry's index.
                List<TableColumn> sortCols = ts.Columns.GetSortColumnsByVisibleIndex();
                if (sortCols.Count > 0) {
                    int keyIndex = sortCols.FirstOrDefault().VisibleIndex;
                    for (int i = 0; i < sortCols.IndexOf(keyColumn); i++) {
                        sortCols[i].VisibleIndex += 1;
                    }
                    keyColumn.VisibleIndex = keyIndex;
                }
            }
        }

        private void AddDynamicColumn(TableShape ts, WrapTBPlotItem plotItem)
        {
            // Each dynamic key names a column. A column is created only when no column has that
            // text yet; otherwise the existing column just gets a value type if it has none.
            foreach (string key in plotItem.DynamicColumnInfo.Keys) {
                var tbColumns = ts.Columns.Where(it => it.ColumnText == key);
                if (tbColumns.Count() <= 0) {
                    // The indexes are read before the column is added, which places the new column
                    // after all others; on an empty table it gets data index 0 and visible index
                    // 0.
                    int dataIndex = -1;
                    int visibleIndex = -1;
                    if (ts.Columns.Count > 0) {
                        dataIndex = ts.Columns.Max(it => it.DataIndex);
                        visibleIndex = ts.Columns.Count - 1;
                    }

                    TableColumn tbCol = ts.AddTableColunn(key, false, -1);
                    if (tbCol == null) {
                        continue;
                    }

                    tbCol.ValueType = ConvertValueType(plotItem.DynamicColumnInfo[key].ValueType);
                    tbCol.DataIndex = dataIndex + 1;
                    tbCol.SetVisibleIndex(visibleIndex + 1);

                    // Saved settings for this column in the cached item are applied only to newly
                    // created columns, so existing columns keep their own.
                    var cacheColModel = GetCacheColModel(plotItem.PaintID, plotItem.Legend, key);

                    if (cacheColModel != null) {
                        if (cacheColModel.Width.HasValue) tbCol.ColumnWidth = cacheColModel.Width.Value;
                        if (cacheColModel.Precision.HasValue) tbCol.Precision = cacheColModel.Precision.Value;
                        if (cacheColModel.IsFixed.HasValue) tbCol.Frozen = cacheColModel.IsFixed.Value;
                        if (cacheColModel.FontSize.HasValue) tbCol.FontSize = cacheColModel.FontSize.Value;
                        if (cacheColModel.ColumnFormat != null) {
                            if (tbCol.ColumnFormat == null) {
                                tbCol.ColumnFormat = new ColumnFormatInfo();
                            }
                            cacheColModel.ColumnFormat.CopyTo(tbCol.ColumnFormat);
                        }
                    }
                } else {
                    TableColumn tbColumn = tbColumns.First();
                    if (tbColumn.ValueType == null) {
                        tbColumn.ValueType = ConvertValueType(plotItem.DynamicColumnInfo[key].ValueType);
                    }
                }

                // The key column takes its type from the dynamic entry's RowValueType; once it is
                // typed, later keys leave it alone.
                if (!String.IsNullOrEmpty(plotItem.KeyColumn) && ts.KeyColumn != null && ts.KeyColumn.ValueType == null) {
                    ts.KeyColumn.ValueType = ConvertValueType(plotItem.DynamicColumnInfo[key].RowValueType);
                }
            }
        }

        private CacheColModel GetCacheColModel(long pid, string shapeName, string colName)
        {
            // Returns null when nothing is cached for the item or when the column is not in the
            // cached settings.
            CacheColModel result = null;

            WrapTBPlotItem plotItemCache = this.plotCache.GetCachePlotItem(pid, shapeName);
            if (plotItemCache != null && plotItemCache.ColumnInfo.ContainsKey(colName)) {
                result = plotItemCache.ColumnInfo[colName];
            }

            return result;
        }

        /// <summary>
        /// Maps data kinds to column value types; kinds not listed give null, leaving the column
        /// untyped.
        /// </summary>
        private Type ConvertValueType(NativeTBLDataType dataType)
        {
            // Integer kinds map to double, as the numeric ones do.
            Type valueType = null;
            switch (dataType) {
                case NativeTBLDataType.DataType_NumericArray:
                case NativeTBLDataType.DataType_IntegerArray:
                case NativeTBLDataType.DataType_Numeric2DArray:
                case NativeTBLDataType.DataType_Integer2DArray:
                    valueType = typeof(double);
                    break;

                case NativeTBLDataType.DataType_String2DArray:
                case NativeTBLDataType.DataType_StringArray:
                    valueType = typeof(string);
                    break;
            }
            return valueType;
        }
    }
}
