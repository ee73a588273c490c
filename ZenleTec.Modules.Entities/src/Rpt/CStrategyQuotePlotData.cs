/*
 * Holds one plot update for a strategy table and builds it from a native plot item. GetPlotData
 * sorts an item into one of three outcomes. A reset item gives an IsRerun marker, a button item
 * that passes its checks gives a toolbar control, and a table item is walked entry by entry. For a
 * table it fills the caption, raw data, header columns, formats for the key column and for named
 * columns, row indexes, the change cell and clear rectangles. Column-specific entries use
 * "name=number" text split at the last '=', and an empty name targets KeyColumnInt.
 * CheckCopyCacheData lays another instance's settings over this one, copying only values that are
 * set, with -1 meaning an unset number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using torsafen;
using BriviVik.Modules.Entities;

namespace ZenleTec.Modules.Entities.Rpt
{
    /// <summary>
    /// 처리해야할 Plot 데이터
    /// </summary>
    public class CStrategyQuotePlotData : CStrategyQuotePlotColumn
    {
        /// <summary>
        /// These item names are matched exactly, including case, by GetPlotData's switch on each
        /// entry's name. An entry whose name matches none of them is ignored.
        /// </summary>
        public const string PlotCaption = "caption";

        /// <summary>
        /// TB_PLT_IT_TABLE인 경우 데이터 영역 이름
        /// </summary>
        public const string PlotTableData = "data";

        /// <summary>
        /// TBControl인 경우 선택 이름
        /// </summary>
        public const string PlotCtrlSelect = "select";

        /// <summary>
        /// 열의 제목 글씨색
        /// </summary>
        public const string PlotTitleColor = "title-color";

        /// <summary>
        /// The background color is parsed as an integer. It becomes -1 when the entry's content is
        /// missing or is not an integer.
        /// </summary>
        public const string PlotBgColor = "bgcolor";

        /// <summary>
        /// Precision is capped at 6, so "9" is stored as 6, and a missing or non-integer value
        /// becomes -1.
        /// </summary>
        public const string PlotDigit = "precision";

        public const string PlotWidth = "width";

        public const string PlotColumnFontSize = "column-font-size";

        /// <summary>
        /// Column precision has the form "name=digits" and is capped at 6. An empty name such as
        /// "=2" applies to the key column.
        /// </summary>
        public const string PlotColumnDigit = "column-precision";

        /// <summary>
        /// Column alignment has the form "name=member", where member is an EStrategyQuoteColAlign
        /// name. Unlike the other column entries, the text must split into exactly two parts, so
        /// "a=b=left" is rejected.
        /// </summary>
        public const string PlotColumnAlign = "column-align";

        public const string PlotColumnWidth = "column-width";

        /// <summary>
        /// For column-hide, the whole content is the column name, with no '=' part.
        /// </summary>
        public const string PlotColumnHide = "column-hide";

        public const string PlotColumnColor = "column-color";

        /// <summary>
        /// 열 제목 목록
        /// </summary>
        public const string PlotColumnHeader = "x-title";

        /// <summary>
        /// The page size becomes -1 when the entry is missing or is not an integer.
        /// </summary>
        public const string PlotPageSize = "page-size";

        /// <summary>
        /// 최근에 변경되어 화면에 표시해야 할 Key열 이름
        /// </summary>
        public const string PlotChangeCol = "change-col";

        /// <summary>
        /// 최근에 변경되어 표시해야 할 데이타
        /// </summary>
        public const string PlotChangeData = "change-data";

        /// <summary>
        /// 최근에 변경되어 표시해야 할 Key행 이름
        /// </summary>
        public const string PlotChangeRow = "change-row";

        /// <summary>
        /// 해당 열번호 / 열이름 : 열번호
        /// </summary>
        public const string PlotColumnIndex = "column-index";

        /// <summary>
        /// 해당 행번호 / 열1의 이름 : 행번호
        /// </summary>
        public const string PlotRowIndex = "row-index";

        /// <summary>
        /// clear sequence
        /// </summary>
        public const string PlotClearBeginX = "clear-begin-x";
        /// <summary>
        /// The X coordinates fill the row bounds and the Y coordinates fill the column bounds of a
        /// CStrategyQuotePlotClearSeq.
        /// </summary>
        public const string PlotClearBeginY = "clear-begin-y";
        public const string PlotClearEndX = "clear-end-x";
        public const string PlotClearEndY = "clear-end-y";

        /// <summary>
        /// This is the name of the item that carries a toolbar button's event. A button with no
        /// event item is not turned into a control.
        /// </summary>
        public const string PlotEventName = "$_event_name_$";

        /// <summary>
        /// 열번호/열이름/열번호 이런 식으로 넘어오므로 결국 split의 문자는 "="로 처리해야 함
        /// </summary>
        public const char PlotColumnSplitChar = '=';

        /// <summary>
        /// Header names. Their positions line up with the values in each data row, and MergeData
        /// looks up KeyCol's position here.
        /// </summary>
        public List<string> Columns
        {
            get;
            set;
        } = new List<string>();

        /// <summary>
        /// key column의 출력 내용
        /// </summary>
        public CStrategyQuotePlotColumn KeyColumnInt
        {
            // Format settings for the key column. Column entries whose name part is empty are
            // written here.
            get;
            set;
        } = new CStrategyQuotePlotColumn();
        
        /// <summary>
        /// Format settings per column name. Entries are created on first mention and merged by
        /// CheckCopyCacheData.
        /// </summary>
        public ConcurrentDictionary<string, CStrategyQuotePlotColumn> DtColumnInts
        {
            get;
            set;
        } = new ConcurrentDictionary<string, CStrategyQuotePlotColumn>();

        /// <summary>
        /// Maps a row name to a zero-based row index. The input is one-based, so "r1=3" is stored
        /// as 2.
        /// </summary>
        public ConcurrentDictionary<string, int> DtRowIndexs
        {
            get;
            set;
        } = new ConcurrentDictionary<string, int>();

        /// <summary>
        /// Completed clear rectangles in the order their fourth coordinate arrived.
        /// </summary>
        public List<CStrategyQuotePlotClearSeq> ClearInfo
        {
            get;
            set;
        } = new List<CStrategyQuotePlotClearSeq>();

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="data"></param>
        public CStrategyQuotePlotData(CStrategyQuoteFinishedData data)
        {
            // This constructor sets only FinishedData. TitleColor, BgColor, PageSize and
            // SolutionID stay at 0 rather than the -1 "unset" marker.
            FinishedData = data;
        }

        public CStrategyQuotePlotData(int sid, string strategy)
        {
            SolutionID = sid;
            Strategy = strategy;
            // The create source is resolved once here. It stays an empty string when
            // GetCreateSource finds no trade solution for sid.
            CreateSource = GetCreateSource(sid, strategy);
            // -1 marks these numbers as unset, so CheckCopyCacheData's ">= 0" checks will not copy
            // them into another instance.
            TitleColor = -1;
            BgColor = -1;
            PageSize = -1;
        }

        public int SolutionID
        {
            get;
            set;
        }

        public string Strategy
        {
            get;
            set;
        }

        public string CreateSource
        {
            get;
            set;
        }

        public string Caption
        {
            get;
            set;
        }

        /// <summary>
        /// This is the raw "data" entry. MergeData reads its type and content, and AddPlotData sets
        /// it back to null after it has used it.
        /// </summary>
        public NativeTBPlotData Data
        {
            get;
            set;
        }

        /// <summary>
        /// Within this code it is set only by GetPlotData's toolbar path. Such an instance carries
        /// nothing else apart from sid, strategy and create source.
        /// </summary>
        public CStrategyToolBarCtrl ToolBarCtrl
        {
            get;
            set;
        }

        public CStrategyQuoteFinishedData FinishedData
        {
            get;
            set;
        }

        /// <summary>
        /// 타이틀 색
        /// </summary>
        public int TitleColor
        {
            get;
            set;
        }

        /// <summary>
        /// 배경색
        /// -1 이면 미정의
        /// </summary>
        public int BgColor
        {
            get;
            set;
        }

        public int PageSize
        {
            get;
            set;
        }

        /// <summary>
        /// 최근에 변경되어 화면에 표시해야 할 Key열 이름
        /// </summary>
        public string ChangeCol
        {
            get;
            set;
        }

        /// <summary>
        /// 최근에 변경되어 표시해야 할 데이타
        /// </summary>
        public object ChangeRow
        {
            // When it comes from GetPlotData, this value is always a string or null.
            get;
            set;
        }

        /// <summary>
        /// 최근에 변경되어 표시해야 할 데이타
        /// </summary>
        public object ChangeData
        {
            get;
            set;
        }

        /// <summary>
        /// Set when a column-index entry gives some column the index 0, or copied over by
        /// CheckCopyCacheData.
        /// </summary>
        public string KeyCol
        {
            get;
            set;
        }

        /// <summary>
        /// reset 해야 함
        /// </summary>
        public bool IsRerun
        {
            // True only for the marker GetPlotData returns for a reset item, which carries no
            // other table content.
            get;
            set;
        }


        #region method
        /// <summary>
        /// 실데이터가 있는지 체크함
        /// </summary>
        /// <returns></returns>
        public bool IsHaveRealData()
        {
            // The instance counts as having content if any of these hold: the inherited check, a
            // data payload, key-column formatting, per-column formats, row indexes or clear
            // rectangles.
            return IsRealData()
                || Data != null
                || KeyColumnInt.IsRealData()
                || DtColumnInts.Count > 0
                || DtRowIndexs.Count > 0
                || ClearInfo.Count > 0;
        }

        /// <summary>
        /// cache와 비교하여 실데이터가 있으면 속성을 복제함
        /// </summary>
        /// <param name="src"></param>
        public void CheckCopyCacheData(CStrategyQuotePlotData src)
        {
            // Copying into a new list means that later changes to src's header list do not show up
            // here.
            if (src.Columns.Count > 0)
            {
                Columns = new List<string>(src.Columns);
            }

            if (!string.IsNullOrEmpty(src.KeyCol))
            {
                KeyCol = src.KeyCol;
            }

            // Only non-negative values are copied, because -1 means unset. A value of 0 from src
            // is still copied.
            if (src.TitleColor >= 0)
            {
                TitleColor = src.TitleColor;
            }

            if (src.BgColor >= 0)
            {
                BgColor = src.BgColor;
            }

            if (src.PageSize >= 0)
            {
                PageSize = src.PageSize;
            }

            CheckCopyRealData(src);

            KeyColumnInt.CheckCopyRealData(src.KeyColumnInt);

            var colIntTmp = default(CStrategyQuotePlotColumn);
            // This uses KeyCol after any copy above, so a column-specific format that src holds
            // under the key column's name also flows into KeyColumnInt. Example: KeyCol "time" and
            // src.DtColumnInts["time"] with a width set merges that width into KeyColumnInt.
            if (!string.IsNullOrEmpty(KeyCol)
                && src.DtColumnInts.TryGetValue(KeyCol, out colIntTmp))
            {
                 KeyColumnInt.CheckCopyRealData(colIntTmp);
            }

            // Each column entry from src is merged into an existing entry or a new one. Entries
            // that only this instance has are kept unchanged.
            foreach (var item in src.DtColumnInts)
            {
                if (!DtColumnInts.TryGetValue(item.Key, out colIntTmp))
                {
                    DtColumnInts[item.Key] = colIntTmp = new CStrategyQuotePlotColumn();
                }
                colIntTmp.CheckCopyRealData(item.Value);
            }

            // Row indexes from src replace this instance's index for the same key. Keys found only
            // here are kept. Data, Caption, the change fields, ClearInfo and ToolBarCtrl are not
            // copied.
            foreach(var item in src.DtRowIndexs)
            {
                DtRowIndexs[item.Key] = item.Value;
            }
        }
        #endregion

        #region static method
        /// <summary>
        /// NativeTBPLotItem을 현재값으로 변경함
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="strategy"></param>
        /// <param name="plotItem"></param>
        public static CStrategyQuotePlotData GetPlotData(int sid, string strategy, NativeTBPlotItem plotItem)
        {
            // 초기화도 처리함
            if (plotItem == null) return null;
            // A reset item returns at once with an IsRerun marker, and its entries are not read.
            if (plotItem.nType == NativeTBPlotItemType.PlotType_Reset)
            {
                CyvaNix.Log.Logger.Debug("GetPlotData reset");
                return new CStrategyQuotePlotData(sid, strategy) { IsRerun = true };
            }

            // The toolbar check runs before the table-format check, so a button item that forms a
            // valid control never goes through table parsing.
            var toolBarCtrlLocal = getToolBarCtrl();
            if (toolBarCtrlLocal != null)
            {
                return new CStrategyQuotePlotData(sid, strategy) { ToolBarCtrl = toolBarCtrlLocal };
            }

            // 포맷이 다르면 무시함
            if ((plotItem.nType != NativeTBPlotItemType.PlotType_Table
                    && plotItem.nType != NativeTBPlotItemType.PlotType_UnKnown)
                || (plotItem.item == null || plotItem.item.Count < 1))
            {
                // Only Table or UnKnown items with at least one entry are parsed. A Button item
                // that failed the toolbar checks also ends here and returns null.
                CyvaNix.Log.Logger.Debug(string.Format("GetPlotData not table:{0}", plotItem.nType));
                return null;
            }

            #region table 타입의 내용을 받아서 정리하기
            // intTmp is passed by ref through every CheckPlotColData call in the loop, and
            // plotClear carries a partly filled clear rectangle from one entry to the next.
            var result = new CStrategyQuotePlotData(sid, strategy);
            var intTmp = -1;
            var intKeyCol = false;
            CStrategyQuotePlotColumn plotCollumn = null;
            CStrategyQuotePlotClearSeq plotClear = null;
            // Entries are applied in order, so a later scalar entry with the same name overwrites
            // an earlier one.
            foreach (var item in plotItem.item)
            {
                switch (item.name)
                #region item code
                {
                    #region title
                    // Caption
                    case PlotCaption:
                        // Content that is not a string leaves Caption null.
                        result.Caption = item.content as string;
                        break;
                    #endregion

                    #region data
                    // Table Data
                    case PlotTableData:
                        // The whole entry is kept because MergeData needs both its type and its
                        // content.
                        result.Data = item;
                        break;
                    #endregion

                    #region toolbar
                    // 툴바를 가져가는 경우

                    // TitleColor
                    case PlotTitleColor:
                        result.TitleColor = GetPlotDataNumber(item) ?? -1;
                        break;

                    // BgColor
                    case PlotBgColor:
                        result.BgColor = GetPlotDataNumber(item) ?? -1;
                        break;

                    // Digit
                    case PlotDigit:
                        // Example: content 9 gives min(6, 9) = 6, and a missing value gives min(6,
                        // -1) = -1.
                        result.Digit = Math.Min(6, GetPlotDataNumber(item) ?? -1);
                        break;

                    // Width
                    case PlotWidth:
                        result.Width = GetPlotDataNumber(item) ?? -1;
                        break;

                    // 개별 컬럼별 속성
                    // color, align, header(제목), width, digit(해상력)
                    case PlotColumnAlign:
                        // Enum.TryParse is case-sensitive here and also accepts numeric text, and
                        // the value "none" is ignored. Example: "price=right" sets Align on the
                        // "price" column, and "=right" sets it on the key column.
                        var strAlign = (item.content as string)?.Split(PlotColumnSplitChar);
                        if (strAlign == null || strAlign.Length != 2
                            || !Enum.TryParse(strAlign[1].Trim(), out EStrategyQuoteColAlign eColAlign)
                            || eColAlign == EStrategyQuoteColAlign.none)
                        {
                            break;
                        }
                        var strColAlign = strAlign[0].Trim();
                        if (string.IsNullOrEmpty(strColAlign))
                        {
                            result.KeyColumnInt.Align = eColAlign;
                            break;
                        }
                        if (!result.DtColumnInts.TryGetValue(strColAlign, out plotCollumn))
                        {
                            // The dictionary was only just created inside this call, so TryAdd
                            // succeeds, and the local plotCollumn then points at the stored entry.
                            result.DtColumnInts.TryAdd(strColAlign, plotCollumn = new CStrategyQuotePlotColumn());
                        }
                        plotCollumn.Align = eColAlign;
                        break;

                    case PlotColumnDigit:
                        // Example: "price=8" returns "price" with intTmp 8, which is capped to 6.
                        // "=2" sets intKeyCol and gives the key column a precision of 2.
                        var numColDigit = CheckPlotColData(item, out intKeyCol, ref intTmp);
                        intTmp = Math.Min(6, intTmp);
                        if (intKeyCol)
                        {
                            result.KeyColumnInt.Digit = intTmp;
                            break;
                        }
                        if (string.IsNullOrEmpty(numColDigit))
                        {
                            break;
                        }
                        if (!result.DtColumnInts.TryGetValue(numColDigit, out plotCollumn))
                        {
                            result.DtColumnInts.TryAdd(numColDigit, plotCollumn = new CStrategyQuotePlotColumn());
                        }
                        plotCollumn.Digit = intTmp;
                        break;

                    case PlotColumnWidth:
                        // The rule is the same as for precision but without a cap: "qty=120" sets
                        // the width of "qty" to 120.
                        var widthCol = CheckPlotColData(item, out intKeyCol, ref intTmp);
                        if (intKeyCol)
                        {
                            result.KeyColumnInt.Width = intTmp;
                            break;
                        }
                        if (string.IsNullOrEmpty(widthCol))
                        {
                            break;
                        }
                        if (!result.DtColumnInts.TryGetValue(widthCol, out plotCollumn))
                        {
                            result.DtColumnInts.TryAdd(widthCol, plotCollumn = new CStrategyQuotePlotColumn());
                        }
                        plotCollumn.Width = intTmp;
                        break;

                    case PlotColumnHide:
                        // Any non-empty string marks that column as hidden. There is no entry that
                        // unhides a column.
                        var strHide = item.content as string;
                        if (string.IsNullOrEmpty(strHide))
                            break;
                        if (!result.DtColumnInts.TryGetValue(strHide, out plotCollumn))
                        {
                            result.DtColumnInts.TryAdd(strHide, plotCollumn = new CStrategyQuotePlotColumn());
                        }
                        plotCollumn.IsHide = true;
                        break;

                    case PlotColumnFontSize:
                        var colFontSize = CheckPlotColData(item, out intKeyCol, ref intTmp);
                        if (intKeyCol)
                        {
                            result.KeyColumnInt.FontSize = intTmp;
                            break;
                        }
                        if (string.IsNullOrEmpty(colFontSize))
                        {
                            break;
                        }
                        if (!result.DtColumnInts.TryGetValue(colFontSize, out plotCollumn))
                        {
                            result.DtColumnInts.TryAdd(colFontSize, plotCollumn = new CStrategyQuotePlotColumn());
                        }
                        plotCollumn.FontSize = intTmp;
                        break;

                    case PlotColumnHeader:
                        // Only a List<string> is accepted, and it is stored by reference, not
                        // copied.
                        if (!(item.content is List<string> lsHeader))
                        {
                            break;
                        }
                        result.Columns = lsHeader;
                        break;

                    case PlotPageSize:
                        result.PageSize = GetPlotDataNumber(item) ?? -1;
                        break;

                    case PlotChangeCol:
                        result.ChangeCol = item.content as string;
                        break;

                    case PlotChangeData:
                        result.ChangeData = item.content;
                        break;

                    case PlotChangeRow:
                        // Non-string content is stored as its ToString text. For example, the
                        // number 3 becomes "3".
                        result.ChangeRow = item.content is string
                            ? item.content as string
                            : item.content?.ToString();
                        break;

                    case PlotColumnIndex:
                        // An entry with an empty name is ignored here even when bNullName is set.
                        // Example: "time=0" records index 0 and makes "time" the KeyCol, while
                        // "qty=2" only records the index. A later index-0 entry replaces KeyCol.
                        var strIndex = CheckPlotColData(item, out intKeyCol, ref intTmp);
                        if (string.IsNullOrEmpty(strIndex))
                        {
                            break;
                        }
                        if (!result.DtColumnInts.TryGetValue(strIndex, out plotCollumn))
                        {
                            result.DtColumnInts.TryAdd(strIndex, plotCollumn = new CStrategyQuotePlotColumn());
                        }
                        plotCollumn.Index = intTmp;
                        if (intTmp != 0)
                        {
                            break;
                        }
                        result.KeyCol = strIndex;
                        break;

                    case PlotRowIndex:
                        var rowIndex = CheckPlotColData(item, out intKeyCol, ref intTmp);
                        // The index is one-based. Zero is rejected here, and negative values are
                        // already rejected by CheckPlotColData, so an empty name string from it
                        // also lands here.
                        if (intTmp <= 0 || string.IsNullOrEmpty(rowIndex))
                        {
                            break;
                        }
                        result.DtRowIndexs[rowIndex] = intTmp - 1;
                        break;

                    case PlotClearBeginX:
                    case PlotClearBeginY:
                    case PlotClearEndX:
                    case PlotClearEndY:
                        // The four coordinates may arrive as separate entries. The rectangle is
                        // stored once all four are set, and then a new one is started. A repeated
                        // coordinate before completion overwrites the earlier one, a non-integer
                        // value leaves its field null, and a set that is still incomplete when the
                        // items run out is dropped.
                        if (plotClear == null)
                        {
                            plotClear = new CStrategyQuotePlotClearSeq();
                        }
                        switch (item.name)
                        {
                            case PlotClearBeginX:
                                plotClear.BeginRowSeq = GetPlotDataNumber(item);
                                break;
                            case PlotClearBeginY:
                                plotClear.BeginColSeq = GetPlotDataNumber(item);
                                break;
                            case PlotClearEndX:
                                plotClear.EndRowSeq = GetPlotDataNumber(item);
                                break;
                            case PlotClearEndY:
                                plotClear.EndColSeq = GetPlotDataNumber(item);
                                break;
                            default:
                                break;
                        }
                        if (plotClear.IsAllHasValue())
                        {
                            result.ClearInfo.Add(plotClear);
                            plotClear = null;
                        }
                        break;
                    #endregion
                }
                #endregion
            }
            #endregion 

            return result;

            #region function
            // This local function uses plotItem, sid and strategy from the enclosing method. Only
            // PlotType_Button can produce a control. Every other type, and every failed check,
            // returns null.
            CStrategyToolBarCtrl getToolBarCtrl()
            {
                // TB_PLT_IT_CONTROL가 반드시 있어야 한다
                var ctrlType = default(PlotControlType);
                // The control type is read from the "toolbar_ctl_type" entry's text. When that
                // entry is absent, the enum's default value is used.
                var ctrlTypeItem = plotItem.item?.Find(no => no.name == "toolbar_ctl_type");
                if (ctrlTypeItem != null && ctrlTypeItem.content != null)
                {
                    ctrlType = ctrlTypeItem.content.ToString().ConvertToPlotCtronlType();
                }

                // TB_PLT_IT_CONTROL의 내용을 전체 확인함
                switch (plotItem.nType)
                {
                    case NativeTBPlotItemType.PlotType_Button:
                        #region TB_PLT_IT_CONTROL
                        // 키가 비어있으면 중단함
                        if (string.IsNullOrEmpty(plotItem.key?.legend))
                        {
                            break;
                        }

                        // CreateSource가 비어 있으면 중단함
                        var createSource = GetCreateSource(sid, strategy);
                        // The create source is looked up again here. Without one, no control is
                        // built.
                        if (string.IsNullOrEmpty(createSource))
                        {
                            break;
                        }

                        // 이벤트가 비어있으면 중단함
                        var evtName = plotItem.item?.FirstOrDefault(np => PlotEventName.Equals(np.name));
                        if (string.IsNullOrEmpty(evtName?.content as string))
                        {
                            break;
                        }

                        // 컨트롤 항목이 비어있으면 중단함
                        var ctrlValue = plotItem.item?.FirstOrDefault(nq => PlotTableData.Equals(nq.name));
                        if (ctrlValue == null)
                        {
                            return null;
                        }

                        // An Input control takes a single non-empty string. Other control types
                        // take a List<string> with empty strings removed, so ["A","","B"] becomes
                        // ["A","B"]. An empty result gives null.
                        var tLst = new List<string>();
                        if (ctrlType == PlotControlType.Input)
                        {
                            if (!string.IsNullOrEmpty(ctrlValue.content as string))
                            {
                                tLst.Add(ctrlValue.content as string);
                            }
                        }
                        else if (ctrlValue.content is List<string> tLstContent)
                        {
                            tLst.AddRange(
                                tLstContent.Where(nr => !string.IsNullOrEmpty(nr)));
                        }
                        if (tLst.Count == 0)
                        {
                            return null;
                        }

                        // group 타입 리턴
                        var ctrlResult = new CStrategyToolBarCtrl()
                        {
                            CtrlKey = plotItem.key.legend
                            , CtrlEvent = evtName?.content as string
                            , PlotType = plotItem.nType
                            , ControlType = ctrlType
                            , CtrlValues = tLst
                            , CreateSources = new List<string> { createSource }
                        };
                        // The selection must be boxed as a long and must fall within the value
                        // list. Example: with 3 values, 2 is accepted, while 3 leaves
                        // CtrlSelectIndex at 0.
                        var ctrlSelectIndex = plotItem.item.FirstOrDefault(ns => PlotCtrlSelect.Equals(ns.name));
                        if (ctrlSelectIndex?.content is long lCtrlSelectIndex)
                        {
                            if (lCtrlSelectIndex >= 0 && lCtrlSelectIndex < tLst.Count)
                            {
                                ctrlResult.CtrlSelectIndex = (int)lCtrlSelectIndex;
                            }
                        }

                        return ctrlResult;
                        #endregion
                }
                return null;
            }
            #endregion
        }

        /// <summary>
        /// 객체 참조 카운드만큼 소멱자 호출해줘야 함
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="strategy"></param>
        /// <returns></returns>
        public static string GetCreateSource(int sid, string strategy)
        {
            // Returns an empty string when no trade solution is found for sid. The handle is
            // disposed straight after the create source has been read.
            var result = string.Empty;

            var ts = CNativeTradeSolution.GetTradeSolution(sid);
            if (ts != null)
            {
                result = ts.GetCreateSource(strategy);
                ts.Dispose();
                ts = null;
            }

            return result;
        }

        /// <summary>
        /// 정수형으로 변환된 결과를 리턴함
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private static int? GetPlotDataNumber(NativeTBPlotData item)
        {
            // Parsing works on the content's ToString text. For example, 12L gives 12, and 1.5,
            // "abc" or null content give null.
            return item.content != null && int.TryParse(item.content.ToString(), out int tInt)
                ? (int?)tInt
                : null;
        }

        /// <summary>
        /// crl_name = numric/
        /// </summary>
        /// <param name="item"></param>
        /// <param name="bNullName">name의 정보가 비어있던 것인지 여부</param>
        /// <returns></returns>
        private static string CheckPlotColData(NativeTBPlotData item, out bool bNullName, ref int numric)
        {
            // Parses "name=number" text, splitting at the last '='. "a=b=4" gives the name "a=b"
            // and 4. The number goes into numric, and bNullName reports an empty name.
            bNullName = false;
            if (item.content == null)
            {
                return string.Empty;
            }

            var strColumn = item.content as string;

            if (string.IsNullOrEmpty(strColumn))
            {
                return string.Empty;
            }

            var iLen = strColumn.Length;
            var iSplit = strColumn.LastIndexOf(PlotColumnSplitChar);

            // Text with no '=' or ending in '=', such as "price=", returns empty and leaves numric
            // unchanged.
            if (iSplit < 0 || iSplit >= iLen - 1)
            {
                return string.Empty;
            }

            // Key 정보
            var strName = iSplit == 0
                ? string.Empty
                : strColumn.Substring(0, iSplit)?.Trim();
            // Both "=5" and "  =5" count as a key-column entry.
            if (string.IsNullOrEmpty(strName))
            {
                bNullName = true;
            }

            // value 정보
            if (int.TryParse(strColumn.Substring(iSplit + 1)?.Trim(), out numric) && numric >= 0)
            {
                return strName;
            }

            // Clearing the flag means a rejected number is not taken for a key-column entry.
            bNullName = false;
            return string.Empty;
        }
        #endregion
    }
}
