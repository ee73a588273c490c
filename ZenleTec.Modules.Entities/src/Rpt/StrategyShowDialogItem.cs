/*
 * Lays out a strategy's dialog controls on a sparse row and column grid and carries the dialog's
 * result back to the caller. The constructor first turns each property's typed data into a list of
 * strings. It then reserves cells for properties with a fixed row, gives free rows to the rest,
 * derives the grid size and finally widens each property rightward into empty cells.
 * AddToDtRowCols, autoExtentCrossCol and getDialogProRows share the DtProRowCols grid and also
 * rewrite the row, col and span fields of the property objects themselves. SetResult hands a
 * result to the callback given at construction, and GetCtlRetData with the ctl_ parsers turns the
 * strings a control returns into typed data.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using torsafen;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Entities.Rpt
{
    public class StrategyShowDialogItem
    {
        /// <summary>
        /// Collects each distinct property in the grid once, since a property spanning several
        /// cells is stored in every one of them.
        /// </summary>
        public HashSet<NativeShowDialogPro> GetAllHsPros()
        {
            var hs = new HashSet<NativeShowDialogPro>();

            foreach (var kv1 in DtProRowCols)
            {
                foreach (var kv2 in kv1.Value)
                {
                    if (!hs.Contains(kv2.Value))
                        hs.Add(kv2.Value);
                }
            }

            return hs;
        }

        public string GroupName { get; private set; }
        public string UnitName { get; private set; }
        public string TitleText { get; private set; }
        public string StrategyName { get; private set; }


        public int RowCounts { get; private set; }
        public int ColCounts { get; private set; }

        /// <summary>
        /// Maps row index to column index to the property occupying that cell; sorted so rows and
        /// columns enumerate in index order.
        /// </summary>
        public SortedDictionary<long, SortedDictionary<long, NativeShowDialogPro>> DtProRowCols { get; private set; } = new SortedDictionary<long, SortedDictionary<long, NativeShowDialogPro>>();
        /// <summary>
        /// Display values for each accepted property, kept as strings whatever the source data
        /// type.
        /// </summary>
        public Dictionary<NativeShowDialogPro, List<string>> DtProValues { get; private set; } = new Dictionary<NativeShowDialogPro, List<string>>();
        /// <summary>
        /// Column index to width, filled from dialog options whose key and value are both
        /// non-negative.
        /// </summary>
        public Dictionary<long, long> DtColWidth { get; private set; } = new Dictionary<long, long>();

        private int m_unitID;
        private Action<int, NativeShowDialogResult> m_setDataAction;

        /// <summary>
        /// Places a property in the first run of columns, starting at its own column (or 0 if
        /// negative), that is free in every row it spans, then writes the final position back into
        /// the property. Example: a property at row 2, crossRow 2, col 1, crossCol 2, where row 3
        /// already holds column 2. Start 1 collides at column 2, start 2 collides, start 3 fits, so
        /// columns 3 and 4 of rows 2 and 3 point to it.
        /// </summary>
        private void AddToDtRowCols(NativeShowDialogPro pptItem)
        {
            var lsRows = getDialogProRows(pptItem);
            lsRows.ForEach(x =>
            {
                // Spanned rows are created first so the occupancy checks below can index
                // DtProRowCols without a missing-key exception.
                if (!DtProRowCols.ContainsKey(x))
                    DtProRowCols.Add(x, new SortedDictionary<long, NativeShowDialogPro>());
            });

            var iCol = Math.Max(0, pptItem.col);
            var crossCol = getDialogProCrossCol(pptItem);

            while (true)
            {
                var bExist = false;
                for (long nCrossCol = 0; nCrossCol < crossCol; nCrossCol++)
                {
                    if (lsRows.Any(x => DtProRowCols[x].ContainsKey(iCol + nCrossCol)))
                    {
                        bExist = true;
                        break;
                    }
                }

                if (!bExist)
                {
                    lsRows.ForEach(x =>
                    {
                        var row = DtProRowCols[x];
                        for (long i = 0; i < crossCol; i++)
                            row[iCol + i] = pptItem;
                    });

                    pptItem.row = lsRows.First();
                    // Spans are normalized to at least 1, because getDialogProRows returns a
                    // single row for a crossRow of 1 or less.
                    pptItem.crossRow = lsRows.Count;
                    pptItem.col = iCol;
                    pptItem.crossCol = crossCol;

                    break;
                }


                ++iCol;
            }
        }


        /// <summary>
        /// Grows a property's column span one column at a time into cells that are free in all its
        /// rows, stopping at the first occupied cell or at ColCounts, so it never widens the grid.
        /// Example: with ColCounts 4, a property at column 1 with span 1 in otherwise empty rows
        /// takes columns 2 and 3 and ends with span 3.
        /// </summary>
        private void autoExtentCrossCol(NativeShowDialogPro pro)
        {
            var lsRows = getDialogProRows(pro);
            for (long crossCol = pro.crossCol + 1; pro.col + crossCol <= ColCounts; crossCol++)
            {
                // nCol is the column just right of the current span.
                var nCol = pro.col + crossCol - 1;
                if (lsRows.Any(x => DtProRowCols[x].ContainsKey(nCol)))
                    break;
                else
                {
                    pro.crossCol = crossCol;
                    lsRows.ForEach(x => DtProRowCols[x][nCol] = pro);
                }
            }
        }

        /// <summary>
        /// Returns the consecutive row indices from row through row + crossRow - 1; a crossRow of 1
        /// or less yields just the start row.
        /// </summary>
        List<long> getDialogProRows(NativeShowDialogPro pro)
        {
            var lsRows = new List<long>() { pro.row };
            if (pro.crossRow <= 1)
                return lsRows;

            for (int i = 1; i < pro.crossRow; i++)
                lsRows.Add(pro.row + i);

            return lsRows;
        }

        private long getDialogProCrossCol(NativeShowDialogPro pro)
        {
            return Math.Max(1, pro.crossCol);
        }

        public const long MinCustomRow = 0;
        public const long MinCustomCol = 0;
        public const string StrControlLabel = "label";
        public const string StrControlCombbox = "combbox";
        public const string StrControlCheckbox = "checkbox";
        public const string StrControlRadio = "radio";
        public const string StrControlInput = "input";
        public const string StrControlDate = "date";
        public const string StrControlDatetime = "datetime";
        public const string StrControlIndustryids = "industryids";
        public const string StrControlSymbol = "symbol";
        public const string StrControlBasicData = "dic";

        public StrategyShowDialogItem(NativeGroupKey grk, NativeShowDialogProperty property, int unitid, Action<int, NativeShowDialogResult> setDataAction)
        {
            m_unitID = unitid;
            m_setDataAction = setDataAction;

            GroupName = grk.group_name;
            UnitName = grk.unit_name;
            // Falls back to a generated title built from the workspace, group and unit names when
            // the property gives no dialog name.
            TitleText = string.IsNullOrEmpty(property.dialogName) ? $"策略交互 {UnitNameBaseModel.GetShowName(grk.workspace_name, UnitNameBaseModel.GetShowName(grk.group_name, grk.unit_name))}" : property.dialogName;
            StrategyName = property.strategyName;

            if (property.dialogProperty != null && property.dialogProperty.Count > 0)
            {
                List<string> vals = null;
                foreach (var cfgProperty in property.dialogProperty)
                {
                    // Properties with an empty type are skipped and never appear in the grid.
                    if (string.IsNullOrEmpty(cfgProperty.type))
                        continue;

                    vals = null;
                    // Array contents are cast to the expected list type; a mismatch yields null
                    // and the property is dropped by the check below. Scalar Integer and Numeric
                    // contents are unboxed directly, so they must hold a boxed long or double. Any
                    // other data type becomes a single empty string.
                    switch (cfgProperty.data.type)
                    {
                        case NativeTBLDataType.DataType_BoolArray: vals = (cfgProperty.data.content as List<bool>)?.Select(c => c.ToString()).ToList(); break;
                        case NativeTBLDataType.DataType_StringArray: vals = cfgProperty.data.content as List<string>; break;
                        case NativeTBLDataType.DataType_IntegerArray: vals = (cfgProperty.data.content as List<long>)?.Select(c => c.ToString()).ToList(); break;
                        case NativeTBLDataType.DataType_NumericArray: vals = (cfgProperty.data.content as List<double>)?.Select(c => c.ToString()).ToList(); break;
                        case NativeTBLDataType.DataType_String: vals = new List<string> { cfgProperty.data.content as string }; break;
                        case NativeTBLDataType.DataType_Integer: vals = new List<string> { ((long)cfgProperty.data.content).ToString() }; break;
                        case NativeTBLDataType.DataType_Numeric: vals = new List<string> { ((double)cfgProperty.data.content).ToString() }; break;
                        default: vals = new List<string> { ""/*转换失败则置为空字符串*/ }; break;
                    }

                    // Null or empty value lists keep the property out of DtProValues, and
                    // therefore out of the layout.
                    if (vals != null && vals.Count > 0)
                    {
                        DtProValues.Add(cfgProperty, vals);
                    }
                }

                if (DtProValues.Count > 0)
                {
                    // Fixed-row properties are placed first, so auto-placed ones can only take
                    // rows left over.
                    foreach (var ppt in DtProValues.Keys)   //1.先预占已定义好[row, col]的配置项
                    {
                        if (ppt.row >= 0)
                            AddToDtRowCols(ppt);
                    }

                    //2.或自动分配[row, col]
                    long rowIndex = 0;
                    foreach (var ppt in DtProValues.Keys)
                    {
                        if (ppt.row >= 0)
                            continue;

                        // Example: with rows 0 and 2 taken, a property with crossRow 2 gets row 1,
                        // moves to row 2 because that span hits row 2, then settles on row 3 (rows
                        // 3 and 4 are free). rowIndex ends at 5, so the next auto-placed property
                        // starts below it.
                        while (DtProRowCols.ContainsKey(rowIndex))
                            rowIndex++;
                        ppt.row = rowIndex++;


                        if (ppt.crossRow > 1)
                        {
                            var lsrows = getDialogProRows(ppt);
                            while (lsrows.Any(x => DtProRowCols.ContainsKey(x)))
                            {
                                ppt.row = rowIndex++;
                                lsrows = getDialogProRows(ppt);
                            }

                            rowIndex += ppt.crossRow - 1;
                        }

                        AddToDtRowCols(ppt);
                    }

                    // Both counts are the highest used index plus one. Every placed property adds
                    // a cell to each row it spans, so neither Max runs on an empty sequence.
                    // Column spans are extended only after ColCounts is fixed.
                    RowCounts = (int)DtProRowCols.Keys.Max() + 1;
                    ColCounts = (int)DtProRowCols.Values.Max(c => c.Keys.Max()) + 1;

                    //3.自动延伸配置项的跨越列
                    GetAllHsPros().ForEach(c => autoExtentCrossCol(c));
                }

            }


            if (property.dialogOptions != null)
            {
                // A later option with the same key overwrites an earlier one.
                property.dialogOptions.Where(x => x.optKey >= 0 && x.optValue >= 0).ForEach(x =>
                {
                    DtColWidth[x.optKey] = x.optValue;
                });
            }
        }


        /// <summary>
        /// 反馈对话框结果
        /// </summary>
        public void SetResult(NativeShowDialogResult result)
        {
            // Does nothing when no callback was given; the unit id from construction is passed
            // along with the result.
            m_setDataAction?.Invoke(m_unitID, result);
        }



        /// <summary>
        /// A single shared instance whose dialogRet array is empty.
        /// </summary>
        public static readonly NativeShowDialogResult CancelResult = new NativeShowDialogResult() { type = NativeShowDialogRetType.Dlg_Result_Cancel, dialogRet = new NativeShowDialogRet[] { } };


        /// <summary>
        /// 获取空间的返回值（支持单望还是多挂）
        /// </summary>
        /// <param name="lsRetStrs">字符串返回</param>
        /// <returns></returns>
        public static NativeAnyData GetCtlRetData(bool isSingleRet, NativeTBLDataType aryType, List<string> lsRetStrs)
        {
            var data = new NativeAnyData();
            // A null list passes through as null content with the requested type.
            if (lsRetStrs == null)
            {
                data.type = aryType;
                data.content = lsRetStrs;
            }
            else
            {
                // In single mode only the first string is used, and array types collapse to their
                // scalar type: IntegerArray with ["12", "7"] gives Integer 12. Types without a
                // bool or numeric case come back as String.
                if (isSingleRet)
                {
                    if (lsRetStrs.Count == 0)
                    {
                        data.type = aryType; data.content = null;
                    }
                    else
                    {
                        var strVal = lsRetStrs[0];
                        switch (aryType)
                        {
                            case NativeTBLDataType.DataType_Bool:
                            case NativeTBLDataType.DataType_BoolArray:
                                data.type = NativeTBLDataType.DataType_Bool; data.content = ctl_bool(strVal); break;
                            case NativeTBLDataType.DataType_Numeric:
                            case NativeTBLDataType.DataType_NumericArray:
                                data.type = NativeTBLDataType.DataType_Numeric; data.content = ctl_double(strVal); break;
                            case NativeTBLDataType.DataType_Integer:
                            case NativeTBLDataType.DataType_IntegerArray:
                                data.type = NativeTBLDataType.DataType_Integer; data.content = ctl_long(strVal); break;
                            default:
                                data.type = NativeTBLDataType.DataType_String; data.content = strVal; break;
                        }
                    }
                }
                else
                {
                    // In multi mode the requested type is kept and each string is converted; types
                    // without a case keep the string list itself.
                    data.type = aryType;
                    switch (aryType)
                    {
                        case NativeTBLDataType.DataType_BoolArray: data.content = lsRetStrs.Select(c => ctl_bool(c)).ToList(); break;
                        case NativeTBLDataType.DataType_NumericArray: data.content = lsRetStrs.Select(c => ctl_double(c)).ToList(); break;
                        case NativeTBLDataType.DataType_IntegerArray: data.content = lsRetStrs.Select(c => ctl_long(c)).ToList(); break;
                        default: data.content = lsRetStrs; break;
                    }
                }
            }

            return data;
        }

        #region private func
        /// <summary>
        /// Returns false when the text is not a bool literal, since TryParse leaves its output at
        /// the default on failure.
        /// </summary>
        internal static bool ctl_bool(string str)
        {
            bool.TryParse(str, out var val);

            return val;
        }

        /// <summary>
        /// Unparsable text becomes 0. Parsing uses the current culture, as do the ToString calls
        /// that build the display values.
        /// </summary>
        internal static double ctl_double(string str)
        {
            double.TryParse(str, out var val);

            return val;
        }

        /// <summary>
        /// Unparsable or out-of-range text becomes 0.
        /// </summary>
        internal static long ctl_long(string str)
        {
            long.TryParse(str, out var val);

            return val;
        }

        #endregion
    }

}
