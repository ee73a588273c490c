/*
 * Holds one chart drawing item: its settings, a set of nested shape items, and buffers of plot and
 * table data. Clone copies the settings, clones nested shapes without their data, and copies the
 * data only on request. CopyDataTo appends this item's data to a target and merges column settings
 * through UpdateColumnInfo. CopyDataFrom puts a source item's data in front of this item's own and
 * then empties the source, so data moves rather than being duplicated. CacheColModel and
 * DynamicColumnModel are the per-column entries these merges work on.
 */
using System;
using System.Collections.Generic;
using SELREREX.TradeChart;
using SELREREX.TradeChart.Common;
using SELREREX.TradeChart.Enums;
using BriviVik.Modules.Entities;
using torsafen;

namespace BriviVik.Modules.KChart.Plot
{
    /// <summary>
    /// One drawing item: either a paint or a shape of one, with its style, layout, table columns
    /// and data buffers.
    /// </summary>
    public class WrapTBPlotItem
    {
        /// <summary>
        /// Backing field for OverridePlotDic; it stays null until the property is read, and Clone
        /// checks this field so that cloning does not create an empty list on the source.
        /// </summary>
        private List<long> overridePlotDic;
        /// <summary>
        /// Backing field for Shapes; it stays null until the property is read, and Clone reads this
        /// field so that cloning an item with no shapes allocates nothing on either side.
        /// </summary>
        private Dictionary<string, WrapTBPlotItem> shapes;

        /// <summary>
        /// Copied by Clone; the default applies to items that never set it.
        /// </summary>
        public XScaleType XType { get; set; } = XScaleType.Date;

        /// <summary>
        /// Uses the same XScaleType enumeration as XType and also defaults to Date; copied by
        /// Clone.
        /// </summary>
        public XScaleType YType { get; set; } = XScaleType.Date;

        /// <summary>
        /// Coordinate buffer: CopyDataTo appends these values to the target, and CopyDataFrom
        /// inserts the source's values in front of these and then clears the source.
        /// </summary>
        public List<double> DX { get; set; } = new List<double>();

        public List<double> DY { get; set; } = new List<double>();

        /// <summary>
        /// When false, HasFigureGroup and IsZeroGroup are both false whatever GroupID holds.
        /// </summary>
        public bool IsFigure { get; set; } = false;

        public OverriedCoordinateType BottomOcType { get; set; } = OverriedCoordinateType.Value;

        public OverriedCoordinateType TopOcType { get; set; } = OverriedCoordinateType.Value;
        
        /// <summary>
        /// Column settings and dynamic columns, keyed by column name.
        /// </summary>
        public Dictionary<string, DynamicColumnModel> DynamicColumnInfo = new Dictionary<string, DynamicColumnModel>();
        /// <summary>
        /// A public field, so it can be replaced or set to null; UpdateColumnInfo and CopyDataFrom
        /// both allow for that. In a merge, an existing target entry only takes the settings that
        /// are set in the source entry.
        /// </summary>
        public Dictionary<string, CacheColModel> ColumnInfo = new Dictionary<string, CacheColModel>();

        /// <summary>
        /// Created on first read, so this is never null.
        /// </summary>
        public List<Int64> OverridePlotDic
        {
            get
            {
                // Lazy creation, so callers can add to the list without a null check.
                if (overridePlotDic == null)
                {
                    overridePlotDic = new List<long>();
                }
                return overridePlotDic;
            }
        }

        /// <summary>
        /// IsPaint can be true only when this is PlotType_UnKnown.
        /// </summary>
        public NativeTBPlotItemType PlotType { get; set; }

        /// <summary>
        /// 指标控制类型
        /// </summary>
        public PlotControlType ControlType { get; set; }

        /// <summary>
        /// Written after GroupID in FigureGroupID.
        /// </summary>
        public long PaintID { get; set; }

        /// <summary>
        /// Null means no group. A value of 0 on a figure makes IsZeroGroup true.
        /// </summary>
        public int? GroupID { get; set; }

        public long Seq { get; set; }

        public long LayerId { get; set; }

        /// <summary>
        /// Each inner list is one row. CopyDataTo gives the target new row lists, while
        /// CopyDataFrom inserts the source's row lists themselves. The same holds for Num2Data and
        /// Int2Data.
        /// </summary>
        public List<List<string>> Str2Data { get; set; } = new List<List<string>>();

        public List<List<double>> Num2Data { get; set; } = new List<List<double>>();

        public List<List<int>> Int2Data { get; set; } = new List<List<int>>();

        public string Legend { get; set; }

        public string EventName { get; set; }

        public float? MaringinTop { get; set; }

        public float? MaringinBottom { get; set; }
        /// <summary>
        /// May be null. CopyDataTo skips titles the target already has, while CopyDataFrom prepends
        /// all of them, duplicates included.
        /// </summary>
        public List<string> Titles { get; set; }

        public string TableTitle { get; set; }

        public string KeyColumn { get; set; }

        public NativeTBLDataType DataType { get; set; }

        /// <summary>
        /// May be null; the copy methods create it on the target when there is data to add.
        /// </summary>
        public List<string> Str1DData { get; set; }

        public string StrData { get; set; }

        /// <summary>
        /// Clone and the data copy methods do not carry this value over; the same is true of
        /// StrData, EventName and Tooltip.
        /// </summary>
        public int SelectIndex { get; set; }

        /// <summary>
        /// May be null. CopyDataTo fills a new NativeBar for each entry, while CopyDataFrom inserts
        /// the source's entries as they are.
        /// </summary>
        public List<NativeBar> NavBar1Data { get; set; }

        /// <summary>
        /// Clone appends these values to the new item's own list, so the two lists are separate.
        /// </summary>
        public List<double> Locator { get; set; } = new List<double>();

        public TBPlotShowStatusInfo PlotShowStatusInfo { get; set; }

        public List<string> Tooltip { get; set; } = new List<string>();

        public TBPlotLayout PlotLayout { get; set; }

        /// <summary>
        /// 窗体分页数据
        /// </summary>
        public bool? DataPagination { get; set; }

        /// <summary>
        /// Never null by default. CopyDataTo copies it only when it is not IsEmpty, while
        /// CopyDataFrom copies it in every case and then clears the source's.
        /// </summary>
        public DataClearInfo ClearData { get; set; } = new DataClearInfo();


        /// <summary>
        /// 图元样式
        /// </summary>
        public TBPlotItemStyle PlotItemStyle { get; set; } = new TBPlotItemStyle();

        /// <summary>
        /// 若 Legend为以$_开头 _$结尾，则为paint图元，否则为Shape
        /// </summary>
        public Dictionary<string, WrapTBPlotItem> Shapes
        {
            get
            {
                // Lazy creation on first read; Clone adds the nested shape clones through this
                // property.
                return this.shapes ?? (this.shapes = new Dictionary<string, WrapTBPlotItem>());
            }
        }
        /// <summary>
        /// 是否为paint图元 
        /// </summary>
        public bool IsPaint
        {
            get
            {
                // Needs a non-null Legend when PlotType is blpUnknown; for example "$_K_$" is a
                // paint.
                return PlotType == NativeTBPlotItemType.PlotType_UnKnown && Legend.StartsWith("$_") && Legend.EndsWith("_$");
            }
        }
        /// <summary>
        /// 是否有组信息
        /// </summary>
        public bool HasFigureGroup
        {
            get
            {
                if (IsFigure)
                {
                    return GroupID.HasValue;
                }
                return false;
            }
        }
        /// <summary>
        /// 组ID信息
        /// </summary>
        public string FigureGroupID
        {
            get
            {
                // A figure with no GroupID, or any item that is not a figure, gets an empty
                // string.
                if (!HasFigureGroup)
                {
                    return string.Empty;
                }
                // The group and paint IDs are concatenated with no separator; for example group 1
                // with PaintID 23 gives "123".
                return $"{GroupID.Value}{PaintID}";
            }
        }


        /// <summary>
        /// True only for a figure whose GroupID is exactly 0; a null GroupID gives false.
        /// </summary>
        public bool IsZeroGroup
        {
            get
            {
                if (IsFigure)
                {
                    if (GroupID.HasValue)
                    {
                        return GroupID.Value == 0;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// 临时数据是否存储
        /// </summary>
        public bool HasStoreData { get; set; }

        /// <summary>
        /// Data buffers are copied only when requireStoreData is true; nested shapes are always
        /// cloned without data.
        /// </summary>
        public WrapTBPlotItem Clone(bool requireStoreData = false)
        {
            // The new item starts with the default empty lists, an empty ClearData and a default
            // style, which is replaced below.
            WrapTBPlotItem plotItem = new WrapTBPlotItem();
            plotItem.IsFigure = IsFigure;
            // Reading the field rather than the property keeps the source from getting an empty
            // list it never had.
            if (overridePlotDic != null && overridePlotDic.Count > 0)
            {
                plotItem.OverridePlotDic.AddRange(overridePlotDic);
            }

            plotItem.Legend = this.Legend;
            plotItem.PlotType = PlotType;
            plotItem.ControlType = ControlType;
            plotItem.PaintID = PaintID;
            plotItem.GroupID = GroupID;
            plotItem.Seq = Seq;
            plotItem.LayerId = LayerId;

            plotItem.Legend = Legend;

            plotItem.XType = XType;
            plotItem.YType = YType;

            plotItem.BottomOcType = BottomOcType;
            plotItem.TopOcType = TopOcType;

            plotItem.MaringinTop = MaringinTop;
            plotItem.MaringinBottom = MaringinBottom;

            plotItem.TableTitle = TableTitle;  //表格列头
            plotItem.KeyColumn = KeyColumn;

            plotItem.Locator.AddRange(Locator);
            plotItem.DataType = DataType;

            // The copy gets the result of the style's own Clone rather than a shared reference to
            // the source style.
            plotItem.PlotItemStyle = PlotItemStyle.Clone() as TBPlotItemStyle;

            // A null status or layout on the source stays null on the clone.
            if (PlotShowStatusInfo != null)
            {
                plotItem.PlotShowStatusInfo = PlotShowStatusInfo.Clone();
            }
            if (PlotLayout != null)
            {
                plotItem.PlotLayout = PlotLayout.Clone() as TBPlotLayout;
            }
            plotItem.DataPagination = DataPagination;


            // Every nested shape is cloned with Clone(false), even when requireStoreData is true,
            // so shape data is never copied. The recursion reaches shapes nested at any depth.
            if (shapes != null)
            {
                foreach (var key in shapes.Keys)
                {
                    plotItem.Shapes.Add(key, shapes[key].Clone(false));
                }
            }

            // Both branches merge column settings, because CopyDataTo calls UpdateColumnInfo
            // itself. Only the true branch also copies the buffers and sets HasStoreData.
            if (requireStoreData)
            {
                this.CopyDataTo(plotItem, requireStoreData);
            }
            else
            {
                // Column settings are not data: the cache reads them from the cloned shape.
                this.UpdateColumnInfo(plotItem);
            }
            return plotItem;
        }

        /// <summary>
        /// 拷贝数据
        /// </summary>
        /// <param name="toPlotItem">cache</param>
        public void CopyDataTo(WrapTBPlotItem toPlotItem, bool requireStoreData = false)
        {

            // Values are appended after whatever the target already holds; for example, a target
            // DX of [5] and a source DX of [1,2] give [5,1,2].
            if (this.DX.Count > 0)
            {
                toPlotItem.DX.AddRange(DX);
            }
            if (this.DY.Count > 0)
            {
                toPlotItem.DY.AddRange(DY);
            }

            // DynamicColumnInfo is a public field, so either side may be null.
            if (this.DynamicColumnInfo != null && DynamicColumnInfo.Count > 0)
            {
                if (toPlotItem.DynamicColumnInfo == null)
                {
                    toPlotItem.DynamicColumnInfo = new Dictionary<string, DynamicColumnModel>();
                }
                foreach (var name in DynamicColumnInfo.Keys)
                {
                    if (!toPlotItem.DynamicColumnInfo.ContainsKey(name))
                    {
                        // New columns are cloned; existing ones are overwritten field by field.
                        toPlotItem.DynamicColumnInfo[name] = DynamicColumnInfo[name].Clone() as DynamicColumnModel;
                    }
                    else
                    {
                        // The target keeps its existing entry object and only its four fields are
                        // overwritten; the row and column data objects become shared with the
                        // source.
                        DynamicColumnModel c = toPlotItem.DynamicColumnInfo[name];
                        DynamicColumnInfo[name].CopyTo(c);
                    }
                }
            }
            // Runs on every call, so column settings are merged even when this item has no
            // buffered data.
            UpdateColumnInfo(toPlotItem);
            if (Titles != null && Titles.Count > 0)
            {
                if (toPlotItem.Titles == null)
                {
                    toPlotItem.Titles = new List<string>();
                }
                foreach (var title in Titles)
                {
                    // A list of strings uses Find returning null to mean "not present".
                    if (toPlotItem.Titles.Find(it => it == title) == null)
                    {
                        toPlotItem.Titles.Add(title);
                    }
                }
            }
            // Each row goes into a new list, so later edits to a row on one item do not change the
            // other. For example, 2 source rows added to 3 target rows give 5 rows, with the
            // source rows at indexes 3 and 4.
            if (Str2Data != null && Str2Data.Count > 0)
            {
                for (int i = 0; i < Str2Data.Count; i++)
                {
                    List<string> rowList = new List<string>();
                    rowList.AddRange(Str2Data[i]);
                    toPlotItem.Str2Data.Add(rowList);
                }
            }
            if (Num2Data != null && Num2Data.Count > 0)
            {
                for (int i = 0; i < Num2Data.Count; i++)
                {
                    List<double> rowList = new List<double>();
                    rowList.AddRange(Num2Data[i]);
                    toPlotItem.Num2Data.Add(rowList);
                }
            }
            if (Int2Data != null && Int2Data.Count > 0)
            {
                for (int i = 0; i < Int2Data.Count; i++)
                {
                    List<int> rowList = new List<int>();
                    rowList.AddRange(Int2Data[i]);
                    toPlotItem.Int2Data.Add(rowList);
                }
            }

            // Appended without a duplicate check, unlike Titles.
            if (Str1DData != null && Str1DData.Count > 0)
            {
                if (toPlotItem.Str1DData == null)
                {
                    toPlotItem.Str1DData = new List<string>();
                }
                toPlotItem.Str1DData.AddRange(this.Str1DData);
            }

            if (NavBar1Data != null && NavBar1Data.Count > 0)
            {
                if (toPlotItem.NavBar1Data == null)
                {
                    toPlotItem.NavBar1Data = new List<NativeBar>();
                }
                for (int i = 0; i < NavBar1Data.Count; i++)
                {
                    // A new bar is created and filled field by field, so the target's bars are not
                    // the source's objects.
                    NativeBar nativeBar = new NativeBar();
                    CopyNativeBar(NavBar1Data[i], nativeBar);
                    toPlotItem.NavBar1Data.Add(nativeBar);
                }
            }

            if (!ClearData.IsEmpty)
            {
                toPlotItem.ClearData.CopyFrom(ClearData);
            }
            // Records whether the target now holds stored data. Clone(true) passes true here; a
            // direct call with the default passes false.
            toPlotItem.HasStoreData = requireStoreData;
        }

        /// <summary>
        /// Copies the ten bar fields one by one: date, the four prices, turnover, volume, open
        /// interest, rollover and last date.
        /// </summary>
        private void CopyNativeBar(NativeBar fromNativeBar,NativeBar toNativeBar)
        {
            toNativeBar.dateTime = fromNativeBar.dateTime;
            toNativeBar.open = fromNativeBar.open;
            toNativeBar.high = fromNativeBar.high;
            toNativeBar.low = fromNativeBar.low;
            toNativeBar.close = fromNativeBar.close;
            toNativeBar.turnOver = fromNativeBar.turnOver;
            toNativeBar.volume = fromNativeBar.volume;
            toNativeBar.openInt = fromNativeBar.openInt;
            toNativeBar.rollover = fromNativeBar.rollover;
            toNativeBar.lastDateTime = fromNativeBar.lastDateTime;        
        }

        /// <summary>
        /// 拷贝数据
        /// </summary>
        /// <param name="fromPlotItem">cache fromItem</param>
        public void CopyDataFrom(WrapTBPlotItem fromPlotItem)
        {
            // Source data goes in front of this item's own; for example, a source DX of [1,2] and
            // this DX of [3] give [1,2,3]. The source is emptied at the end of the method.
            if (fromPlotItem.DX.Count > 0)
            {
                this.DX.InsertRange(0, fromPlotItem.DX);
            }
            if (fromPlotItem.DY.Count > 0)
            {
                this.DY.InsertRange(0, fromPlotItem.DY);
            }
            // When the source has no dynamic columns, this item's dictionary is left as it is.
            // Otherwise a merged dictionary replaces it, with this item's entries winning on equal
            // names.
            if (fromPlotItem.DynamicColumnInfo != null && fromPlotItem.DynamicColumnInfo.Count > 0)
            {
                // Source entries are added first and then overwritten by this item's own, so this
                // item's values take precedence.
                var items = new Dictionary<string, DynamicColumnModel>();
                foreach (var name in fromPlotItem.DynamicColumnInfo.Keys)
                {
                    items[name] = fromPlotItem.DynamicColumnInfo[name];
                }
                foreach (var name in this.DynamicColumnInfo.Keys)
                {
                    items[name] = this.DynamicColumnInfo[name];
                }
                // The old dictionary object is cleared before it is replaced, so any other
                // reference to it sees it empty.
                this.DynamicColumnInfo.Clear();
                this.DynamicColumnInfo = items;
            }
            // Same merge as above: entries are shared by reference, not cloned. The source's
            // ColumnInfo is not cleared afterwards, so both items keep the same CacheColModel
            // objects.
            if (fromPlotItem.ColumnInfo != null && fromPlotItem.ColumnInfo.Count > 0)
            {
                var items = new Dictionary<string, CacheColModel>();
                foreach (var name in fromPlotItem.ColumnInfo.Keys)
                {
                    items[name] = fromPlotItem.ColumnInfo[name];
                }
                foreach (var name in this.ColumnInfo.Keys)
                {
                    items[name] = this.ColumnInfo[name];
                }
                this.ColumnInfo.Clear();
                this.ColumnInfo = items;
            }
            // Runs whenever the source list is non-null, even if it is empty, and does not skip
            // duplicates.
            if (fromPlotItem.Titles != null)
            {
                if (this.Titles == null)
                {
                    this.Titles = new List<string>();
                }
                this.Titles.InsertRange(0, fromPlotItem.Titles);
            }

            // Inserts the source's row lists themselves. Clearing the source afterwards only
            // empties its outer list, so these rows stay intact.
            if (fromPlotItem.Str2Data != null && fromPlotItem.Str2Data.Count > 0)
            {
                this.Str2Data.InsertRange(0, fromPlotItem.Str2Data);
            }
            if (fromPlotItem.Num2Data != null && fromPlotItem.Num2Data.Count > 0)
            {
                this.Num2Data.InsertRange(0, fromPlotItem.Num2Data);
            }
            if (fromPlotItem.Int2Data != null && fromPlotItem.Int2Data.Count > 0)
            {
                this.Int2Data.InsertRange(0, fromPlotItem.Int2Data);
            }
            if (fromPlotItem.Str1DData != null && fromPlotItem.Str1DData.Count > 0)
            {
                if (this.Str1DData == null)
                {
                    this.Str1DData = new List<string>();
                }
                this.Str1DData.InsertRange(0, fromPlotItem.Str1DData);
            }
            if (fromPlotItem.NavBar1Data != null && fromPlotItem.NavBar1Data.Count > 0)
            {
                if (this.NavBar1Data == null)
                {
                    this.NavBar1Data = new List<NativeBar>();
                }
                this.NavBar1Data.InsertRange(0, fromPlotItem.NavBar1Data);
            }
            // Copied with no IsEmpty check, unlike CopyDataTo.
            this.ClearData.CopyFrom(fromPlotItem.ClearData);
            // The source no longer holds the data it gave up.
            fromPlotItem.HasStoreData = false;
            // The row lists are moved rather than copied, so the source only clears its outer
            // lists.
            ClearCopyData();

            // A local function over fromPlotItem. Clearing the source's DynamicColumnInfo does not
            // affect this item, which by then holds a new dictionary whenever the source had
            // entries.
            void ClearCopyData()
            {
                fromPlotItem.DX.Clear();
                fromPlotItem.DY.Clear();
                fromPlotItem.DynamicColumnInfo.Clear();
                if (fromPlotItem.Titles != null)
                {
                    fromPlotItem.Titles.Clear();
                }
                fromPlotItem.Str2Data.Clear();
                fromPlotItem.Num2Data.Clear();
                fromPlotItem.Int2Data.Clear();
                if (fromPlotItem.Str1DData != null)
                {
                    fromPlotItem.Str1DData.Clear();
                }

                if (fromPlotItem.NavBar1Data != null)
                {
                    fromPlotItem.NavBar1Data.Clear();
                }
                fromPlotItem.ClearData.Clear();
            }
        }

        /// <summary>
        /// Adds missing columns as clones. Existing columns take only the fields that are set; a
        /// VisibleIndex of -1 means "unset".
        /// </summary>
        public void UpdateColumnInfo(WrapTBPlotItem toPlotItem)
        {
            // With no source settings there is nothing to merge, and the target is left unchanged.
            if (this.ColumnInfo == null)
            {
                return;
            }
            // The target dictionary is created if needed so that new entries can be added.
            if (toPlotItem.ColumnInfo == null)
            {
                toPlotItem.ColumnInfo = new Dictionary<string, CacheColModel>();
            }
            foreach (var name in ColumnInfo.Keys)
            {
                if (!toPlotItem.ColumnInfo.ContainsKey(name))
                {
                    // A new entry is a clone, but it still shares its ColumnFormat object with the
                    // source entry.
                    toPlotItem.ColumnInfo[name] = ColumnInfo[name].Clone() as CacheColModel;
                }
                else
                {
                    CacheColModel c = toPlotItem.ColumnInfo[name];
                    if (ColumnInfo[name].Precision != null)
                    {

                        // Wrapping the value in a new nullable gives the same result as a direct
                        // assignment; a null source leaves the target's precision as it was.
                        c.Precision = new int?((ColumnInfo[name].Precision).Value);
                    }
                    if (ColumnInfo[name].IsFixed != null)
                    {
                        c.IsFixed = new bool?(ColumnInfo[name].IsFixed.Value);
                    }
                    if (ColumnInfo[name].FontSize != null)
                    {
                        c.FontSize = new int?(ColumnInfo[name].FontSize.Value);
                    }
                    // The format is merged into the target's own format object, which is created
                    // if missing, rather than being replaced by the source's object.
                    if (ColumnInfo[name].ColumnFormat != null)
                    {
                        if (c.ColumnFormat == null)
                        {
                            c.ColumnFormat = new ColumnFormatInfo();
                        }
                        ColumnInfo[name].ColumnFormat.UpdateColumnInfoTo(c.ColumnFormat);
                    }
                    if (ColumnInfo[name].Width != null)
                    {
                        c.Width = new int?(ColumnInfo[name].Width.Value);
                    }
                    // For example, a source VisibleIndex of -1 leaves a target value of 3
                    // unchanged, while a source value of 0 sets the target to 0.
                    if (ColumnInfo[name].VisibleIndex != -1)
                    {
                        c.VisibleIndex = ColumnInfo[name].VisibleIndex;
                    }
                    // A null or empty source SortOrder cannot clear the target's sort order.
                    if (!string.IsNullOrEmpty(ColumnInfo[name].SortOrder))
                    {
                        c.SortOrder = ColumnInfo[name].SortOrder;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing without a source layout. A missing target layout is created from the source
        /// row, column and span values before the update.
        /// </summary>
        public void UpdatePlotLayoutInfo(WrapTBPlotItem toPlotItem)
        {
            if (this.PlotLayout == null)
            {
                return;
            }
            if (toPlotItem.PlotLayout == null)
            {
                // The new layout takes the source's row, column and span values; the layout's own
                // UpdatePlotLayoutInfo then merges in the rest.
                toPlotItem.PlotLayout = new TBPlotLayout(PlotLayout.Row, PlotLayout.Column, PlotLayout.CrossCellRow, PlotLayout.CrossCellColumn);
            }
            PlotLayout.UpdatePlotLayoutInfo(toPlotItem.PlotLayout);
        }

    }

    /// <summary>
    /// A setting left null, or -1 for VisibleIndex, is treated as unset when merging.
    /// </summary>
    public class CacheColModel : ICloneable
    {

        /// <summary>
        /// Defaults to -1, which UpdateColumnInfo treats as unset.
        /// </summary>
        public int VisibleIndex
        {
            get;
            set;
        } = -1;


        /// <summary>
        /// Null means unset, here and for the other nullable settings; a null value never
        /// overwrites a target setting during a merge.
        /// </summary>
        public int? Width { get; set; }

        public int? Precision { get; set; }

        public bool? IsFixed { get; set; }

        public int? FontSize { get; set; }

        public ColumnFormatInfo ColumnFormat { get; set; }


        public string SortOrder { get; set; }

        /// <summary>
        /// Returns object, because of ICloneable, so callers cast the result to CacheColModel.
        /// </summary>
        public object Clone()
        {
            // The clone shares ColumnFormat with the original.
            CacheColModel colModel = new CacheColModel
            {
                Width = this.Width,
                Precision = this.Precision,
                IsFixed = this.IsFixed,
                FontSize = this.FontSize,
                ColumnFormat = this.ColumnFormat,
                VisibleIndex = this.VisibleIndex,
                SortOrder = this.SortOrder
            };
            return colModel;
        }
    }

    /// <summary>
    /// One dynamic column: the value types plus untyped row and column data. Both Clone and CopyTo
    /// pass the data objects on by reference.
    /// </summary>
    public class DynamicColumnModel : ICloneable
    {
        public NativeTBLDataType RowValueType { get; set; }

        public NativeTBLDataType ValueType { get; set; }

        /// <summary>
        /// Untyped payloads; nothing shown here reads them, they are only passed along by
        /// reference.
        /// </summary>
        public object DynamicRowData { get; set; }

        public object DynamicColData { get; set; }

        public object Clone()
        {
            // The row and column data objects are shared, not copied.
            DynamicColumnModel model = new DynamicColumnModel
            {
                RowValueType = this.RowValueType,
                ValueType = this.ValueType,
                DynamicRowData = this.DynamicRowData,
                DynamicColData = this.DynamicColData
            };
            return model;
        }

        /// <summary>
        /// Overwrites all four fields, null values included; unlike the column-setting merge, this
        /// method has no notion of an unset field.
        /// </summary>
        public void CopyTo(DynamicColumnModel toDynamicColumnModel)
        {
            toDynamicColumnModel.RowValueType = this.RowValueType;
            toDynamicColumnModel.ValueType = this.ValueType;
            toDynamicColumnModel.DynamicRowData = this.DynamicRowData;
            toDynamicColumnModel.DynamicColData = this.DynamicColData;
        }
    }

}
