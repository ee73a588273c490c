/*
 * Describes one chart plot item: its type, axes, style, layout, nested shapes and several parallel
 * data buffers for text, numbers, integers and bars. Clone rebuilds the configuration, clones each
 * nested shape, and then calls CopyDataTo to append the data into the new item. CopyDataFrom works
 * the other way: it puts another item's data in front of this item's data and then empties the
 * other item. The helper classes below each copy themselves through Clone or CopyTo. DataClearInfo
 * holds an optional range that travels with the data.
 */
using System.Collections.Generic;
using System.Drawing;
using SELREREX.TradeChart.Enums;
using BriviVik.Entities.Enums;
using ZenleTec.Modules.Entities.Tactic;
using torsafen;
using LineDisplay = BriviVik.Entities.Enums.ELineDisplay;

namespace BriviVik.Modules.KChart.Models
{
    public class WrapTBPlotItem
    {
        public bool IsFigure { get; set; }

        /// <summary>
        /// The backing field stays null until OverridePlotDic is first read. Clone checks the field
        /// directly, so an item that never used the list does not make its copy allocate one.
        /// </summary>
        private List<long> overridePlotDic;

        public List<long> OverridePlotDic
        {
            get
            {
                return overridePlotDic ?? (overridePlotDic = new List<long>());
            }
        }
    

        public NativeTBPlotItemType PlotType { get; set; }
        public long PaintID { get; set; }
        public int? GroupID { get; set; }
        public long Seq { get; set; }
        public long LayerId { get; set; }

        public string Legend { get; set; }
        /// <summary>
        /// Both axes default to Rationalization.
        /// </summary>
        public XScaleType XType { get; set; }= XScaleType.Rationalization;
        public XScaleType YType { get; set; } = XScaleType.Rationalization;

        /// <summary>
        /// Both the top and bottom coordinate types default to BottomAxis.
        /// </summary>
        public OverriedCoordinateType BottomOcType { get; set; } = OverriedCoordinateType.BottomAxis;

        public OverriedCoordinateType TopOcType { get; set; } = OverriedCoordinateType.BottomAxis;

        public float? MaringinTop { get; set; }
        public float? MaringinBottom { get; set; }

        public List<string> Titles { get; set; }

        public List<double> DX { get; set; } = new List<double>();

        public List<double> DY { get; set; } = new List<double>();

        public List<double> Locator { get; set; } = new List<double>();

        public string KeyColumn { get; set; }

        public NativeTBLDataType DataType { get; set; }

        /// <summary>
        /// This is a public field rather than a property. CopyDataFrom swaps in a new dictionary,
        /// so a reference taken to it before that call ends up pointing at the old, emptied
        /// dictionary.
        /// </summary>
        public Dictionary<string, DynamicColumnModel> DynamicColumnInfo = new Dictionary<string, DynamicColumnModel>();

        /// <summary>
        /// This is a public field that CopyDataFrom replaces with a new dictionary, just as it does
        /// DynamicColumnInfo.
        /// </summary>
        public Dictionary<string, CacheColModel> ColumnInfo = new Dictionary<string, CacheColModel>();

        /// <summary>
        /// String类型数据
        /// </summary>
        public List<List<string>> Str2Data { get; set; } = new List<List<string>>();
        /// <summary>
        /// double类型数据
        /// </summary>
        public List<List<double>> Num2Data { get; set; } = new List<List<double>>();
        /// <summary>
        /// int类型数据
        /// </summary>
        public List<List<int>> Int2Data { get; set; } = new List<List<int>>();

        /// <summary>
        /// Starts with all four bounds null, so IsEmpty is true until a range is set.
        /// </summary>
        public DataClearInfo ClearData { get; set; } = new DataClearInfo();

        public List<string> Str1DData { get; set; }
        
        public List<NativeBar> NavBar1Data { get; set; }

        public TBPlotItemStyle PlotItemStyle { get; set; } = new TBPlotItemStyle();

        public TBPlotShowStatusInfo PlotShowStatusInfo { get; set; }

        public TBPlotLayout PlotLayout { get; set; }

        public bool? DataPagination { get; set; }

        /// <summary>
        /// The backing field is null until Shapes is read. Clone tests it so that an item with no
        /// shapes skips the loop.
        /// </summary>
        private Dictionary<string, WrapTBPlotItem> shapes;

        public Dictionary<string, WrapTBPlotItem> Shapes
        {
            get { return shapes ?? (shapes = new Dictionary<string, WrapTBPlotItem>()); }
        }

        /// <summary>
        /// True only for a 2D line whose legend has both markers, for example "$_ma_$" with type
        /// i_plot2dline.
        /// </summary>
        public bool IsPaint
        {
            get { return Legend.StartsWith("$_") && Legend.EndsWith("_$") && PlotType==NativeTBPlotItemType.i_plot2dline; }
        }

        /// <summary>
        /// CopyDataTo sets this flag on the target to its requireStoreData argument. CopyDataFrom
        /// resets it to false on the item it drains.
        /// </summary>
        public bool HasStoreData { get; set; } = false;

        /// <summary>
        /// Copies the settings first and the data last. The new item's buffers start empty, so
        /// CopyDataTo's appends produce a plain copy. requireStoreData passes through to the new
        /// item's HasStoreData.
        /// </summary>
        public WrapTBPlotItem Clone(bool requireStoreData = false)
        {
            var newPlotItem = new WrapTBPlotItem();
            newPlotItem.IsFigure = IsFigure;
            // The list is copied only when it has entries, so an empty source leaves the copy's
            // backing field unallocated.
            if (overridePlotDic != null && overridePlotDic.Count>0)
            {
                newPlotItem.OverridePlotDic.AddRange(overridePlotDic);
            } 
            newPlotItem.PlotType = PlotType;
            newPlotItem.PaintID = PaintID;
            newPlotItem.GroupID = GroupID;
            newPlotItem.Seq = Seq;
            newPlotItem.LayerId = LayerId;
            newPlotItem.Legend = Legend;
            newPlotItem.XType = XType;
            newPlotItem.YType = YType;
            newPlotItem.BottomOcType = BottomOcType;
            newPlotItem.TopOcType = TopOcType;
            newPlotItem.MaringinTop = MaringinTop;
            newPlotItem.MaringinBottom = MaringinBottom;
            newPlotItem.KeyColumn = KeyColumn;
            newPlotItem.Locator.AddRange(Locator);

            newPlotItem.DataType = DataType;

            // Style, show status and layout are cloned rather than shared, so later edits to the
            // copy do not reach this item.
            newPlotItem.PlotItemStyle = PlotItemStyle.Clone() as TBPlotItemStyle;
            if (PlotShowStatusInfo != null)
            {
                newPlotItem.PlotShowStatusInfo = PlotShowStatusInfo.Clone() as TBPlotShowStatusInfo;
            }
            if (PlotLayout != null)
            {
                newPlotItem.PlotLayout = PlotLayout.Clone() as TBPlotLayout;
            }
            newPlotItem.DataPagination = DataPagination;
            // Each shape is cloned recursively under the same key with requireStoreData false.
            // Nested shapes in the copy therefore always end up with HasStoreData false.
            if (shapes != null)
            {
                foreach (var shapeKey in shapes.Keys)
                {
                    newPlotItem.Shapes.Add(shapeKey, shapes[shapeKey].Clone(false));
                }
            }
            CopyDataTo(newPlotItem, requireStoreData);
            return newPlotItem;
        }

        /// <summary>
        /// Merges this item's data into the target without clearing the target first. Calling it
        /// twice on the same target appends the rows twice.
        /// </summary>
        public void CopyDataTo(WrapTBPlotItem toPlotItem,bool requireStoreData = false)
        {
            // Values go after whatever the target already holds. For example, a target DX of [1]
            // and a source DX of [2,3] gives [1,2,3].
            if (DX.Count > 0)
            {
                toPlotItem.DX.AddRange(DX);
            }
            if (DY.Count > 0)
            {
                toPlotItem.DY.AddRange(DY);
            }

            if (DynamicColumnInfo != null && DynamicColumnInfo.Count > 0)
            {
                if (toPlotItem.DynamicColumnInfo == null)
                {
                    toPlotItem.DynamicColumnInfo = new Dictionary<string, DynamicColumnModel>();
                }
                foreach (var key in DynamicColumnInfo.Keys)
                {
                    // A key the target lacks gets a clone. The clone's row and column payload
                    // objects are still the same references as this item's.
                    if (!toPlotItem.DynamicColumnInfo.ContainsKey(key))
                    {
                        toPlotItem.DynamicColumnInfo[key] = DynamicColumnInfo[key].Clone() as DynamicColumnModel;
                    }
                    else
                    {
                        // A key the target already has gets all four fields overwritten in place
                        // through CopyTo.
                        var cpDynamicColModel = toPlotItem.DynamicColumnInfo[key];
                        DynamicColumnInfo[key].CopyTo(cpDynamicColModel);
                    }
                }
            }

            if (ColumnInfo != null && ColumnInfo.Count > 0)
            {
                if (toPlotItem.ColumnInfo == null)
                {
                    toPlotItem.ColumnInfo = new Dictionary<string, CacheColModel>();
                }
                foreach (var key in ColumnInfo.Keys)
                {
                    if (!toPlotItem.ColumnInfo.ContainsKey(key))
                    {
                        toPlotItem.ColumnInfo[key] = ColumnInfo[key].Clone() as CacheColModel;
                    }
                    else
                    {
                        // Only values that are set on the source overwrite the target, and
                        // FrozenIndex is never changed here. A source of Width 80 with Precision
                        // null turns a target of Width 50, Precision 2 into Width 80, Precision 2.
                        var cpCacheColModel = toPlotItem.ColumnInfo[key];
                        if (ColumnInfo[key].Precision.HasValue)
                        {
                            cpCacheColModel.Precision = ColumnInfo[key].Precision;
                        }
                        if (ColumnInfo[key].IsFixed.HasValue)
                        {
                            cpCacheColModel.IsFixed = ColumnInfo[key].IsFixed;
                        }
                        if (ColumnInfo[key].Width.HasValue)
                        {
                            cpCacheColModel.Width = ColumnInfo[key].Width;
                        }
                    }
                }
            }
            if (Titles != null && Titles.Count > 0)
            {
                if (toPlotItem.Titles == null)
                {
                    toPlotItem.Titles = new List<string>();
                }
                // A title is added only if the target lacks it. A target of [A] and a source of
                // [A,B] gives [A,B].
                foreach (var title in Titles)
                {
                    if (toPlotItem.Titles.Find(it => it == title) == null)
                    {
                        toPlotItem.Titles.Add(title);
                    }
                }
            }
            
            if (Str2Data != null && Str2Data.Count > 0)
            {
                // Each row is copied into a new list, so the target never shares a row list with
                // this item. The copied rows are appended after the target's own rows.
                for (var i = 0; i < Str2Data.Count; i++)
                {
                    var str2 = new List<string>();
                    str2.AddRange(Str2Data[i]);
                    toPlotItem.Str2Data.Add(str2);
                }
            }

            if (Num2Data != null && Num2Data.Count > 0)
            {
                for (var i = 0; i < Num2Data.Count; i++)
                {
                    var num2 = new List<double>();
                    num2.AddRange(Num2Data[i]);
                    toPlotItem.Num2Data.Add(num2);
                }
            }

            if (Int2Data != null && Int2Data.Count > 0)
            {
                for (var i = 0; i < Int2Data.Count; i++)
                {
                    var int2 = new List<int>();
                    int2.AddRange(Int2Data[i]);
                    toPlotItem.Int2Data.Add(int2);
                }
            }

            // The target list is created on demand, and the values are appended after any it
            // already holds.
            if (Str1DData != null && Str1DData.Count > 0)
            {
                if (toPlotItem.Str1DData == null)
                {
                    toPlotItem.Str1DData = new List<string>();
                }
                toPlotItem.Str1DData.AddRange(Str1DData);
            }

            if (NavBar1Data != null && NavBar1Data.Count > 0)
            {
                if (toPlotItem.NavBar1Data == null)
                {
                    toPlotItem.NavBar1Data = new List<NativeBar>();
                }
                // Each target bar is a new NativeBar filled field by field through CopyNativeBar
                // rather than the source bar itself.
                for (var i = 0; i < NavBar1Data.Count; i++)
                {
                    var nativeBar = new NativeBar();
                    CopyNativeBar(NavBar1Data[i],nativeBar);
                    toPlotItem.NavBar1Data.Add(nativeBar);
                }
            }

            // An empty range is skipped, so the target keeps its own clear range in that case.
            if (!this.ClearData.IsEmpty)
            {
                toPlotItem.ClearData.CopyFrom(this.ClearData);
            }
            // The flag is set even when no data was copied.
            toPlotItem.HasStoreData = requireStoreData;
        }

        /// <summary>
        /// Copies the bar's time, price, turnover, volume, open interest, rollover and last-time
        /// fields.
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
        /// Puts the source's data before this item's data and then empties the source. Unlike
        /// CopyDataTo, it moves references instead of copying rows, bars or column models.
        /// </summary>
        public void CopyDataFrom(WrapTBPlotItem fromPlotItem)
        {

            // A DX of [3,4] with a source DX of [1,2] becomes [1,2,3,4].
            if (fromPlotItem.DX.Count > 0)
            {
                this.DX.InsertRange(0, fromPlotItem.DX);
            }
            if (fromPlotItem.DY.Count > 0)
            {
                this.DY.InsertRange(0, fromPlotItem.DY);
            }
            if (fromPlotItem.DynamicColumnInfo != null && fromPlotItem.DynamicColumnInfo.Count>0)
            {
                // The source entries are added first and this item's entries second. On a shared
                // key, this item's model wins.
                var newDynamicColInfo = new Dictionary<string, DynamicColumnModel>();
                foreach (var key in fromPlotItem.DynamicColumnInfo.Keys)
                {
                    newDynamicColInfo[key] = fromPlotItem.DynamicColumnInfo[key];
                }
                foreach (var key in this.DynamicColumnInfo.Keys)
                {
                    newDynamicColInfo[key] = this.DynamicColumnInfo[key];
                }
                // The old dictionary is emptied before it is replaced, so any outside reference to
                // it now sees no entries.
                this.DynamicColumnInfo.Clear();
                this.DynamicColumnInfo = newDynamicColInfo;
            }
            
            if (fromPlotItem.ColumnInfo != null && fromPlotItem.ColumnInfo.Count > 0)
            {
                var newColumnInfo = new Dictionary<string, CacheColModel>();
                foreach (var key in fromPlotItem.ColumnInfo.Keys)
                {
                    newColumnInfo[key] = fromPlotItem.ColumnInfo[key];
                }
                foreach (var key in this.ColumnInfo.Keys)
                {
                    newColumnInfo[key] = this.ColumnInfo[key];
                }
                this.ColumnInfo.Clear();
                this.ColumnInfo = newColumnInfo;
            }
            
            // Titles are inserted with no duplicate check, unlike CopyDataTo. A non-null but empty
            // source list still creates this item's Titles.
            if (fromPlotItem.Titles!=null)
            {
                if (Titles == null)
                {
                    Titles=new List<string>();
                }
                Titles.InsertRange(0,fromPlotItem.Titles);
            }
            
            // The source's row lists themselves are inserted, not copies, so this item now owns
            // those row objects.
            if (fromPlotItem.Str2Data != null && fromPlotItem.Str2Data.Count>0)
            {
                Str2Data.InsertRange(0,fromPlotItem.Str2Data);
            }

            if (fromPlotItem.Num2Data != null && fromPlotItem.Num2Data.Count>0)
            {
                Num2Data.InsertRange(0, fromPlotItem.Num2Data);
            }

            if (fromPlotItem.Int2Data != null && fromPlotItem.Int2Data.Count>0)
            {
                Int2Data.InsertRange(0, fromPlotItem.Int2Data);
            }

            if(fromPlotItem.Str1DData!=null && fromPlotItem.Str1DData.Count>0)
            {
                if (Str1DData == null)
                {
                    Str1DData = new List<string>();
                }
                Str1DData.InsertRange(0, fromPlotItem.Str1DData);
            }

            // The same bar objects move across and are not copied.
            if (fromPlotItem.NavBar1Data != null && fromPlotItem.NavBar1Data.Count > 0)
            {
                if (NavBar1Data == null)
                {
                    NavBar1Data = new List<NativeBar>();
                }
                NavBar1Data.InsertRange(0,fromPlotItem.NavBar1Data);
            }

            // The range is copied unconditionally. An empty source range therefore resets this
            // item's range to empty.
            this.ClearData.CopyFrom(fromPlotItem.ClearData);
            fromPlotItem.HasStoreData = false;
            // This must run after the inserts. It empties only the source's outer lists and
            // dictionaries, so rows and bars already moved into this item survive.
            ClearCopyData();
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
    }
    

    /// <summary>
    /// Holds column display settings. Width, Precision and IsFixed are nullable, and CopyDataTo
    /// merges them into an existing entry only when they are set.
    /// </summary>
    public class CacheColModel:System.ICloneable
    {
        public int? Width { get; set; }

        public int? Precision { get; set; }

        public bool? IsFixed { get; set; }

        public int FrozenIndex { get; set; }

        /// <summary>
        /// Copies all four values, including FrozenIndex, which the merge in CopyDataTo leaves
        /// untouched.
        /// </summary>
        public object Clone()
        {
            return new CacheColModel
            {
                Width = Width,
                Precision = Precision,
                IsFixed = IsFixed,
                FrozenIndex = FrozenIndex,
            };
        }
    }

    /// <summary>
    /// Holds the value types and untyped row and column payloads for one dynamic column.
    /// </summary>
    public class DynamicColumnModel:System.ICloneable
    {
        public NativeTBLDataType RowValueType { get; set; }

        public NativeTBLDataType ValueType { get; set; }

        public object DynamicRowData { get; set; }

        public object DynamicColData { get; set; }

        /// <summary>
        /// The clone gets its own object, but DynamicRowData and DynamicColData are the same
        /// references as the original's.
        /// </summary>
        public object Clone()
        {
            return new DynamicColumnModel
            {
                RowValueType = RowValueType,
                ValueType = ValueType,
                DynamicRowData = DynamicRowData,
                DynamicColData = DynamicColData
            };
        }

        public void CopyTo(DynamicColumnModel toDynamicColumnModel)
        {
            toDynamicColumnModel.RowValueType = RowValueType;
            toDynamicColumnModel.ValueType = ValueType;
            toDynamicColumnModel.DynamicRowData = DynamicRowData;
            toDynamicColumnModel.DynamicColData = DynamicColData;
        }
    }

    public enum TBPlotShowStatusType
    {
        None,
        Paint,
        Shape,
        Kline,
        DataSource
    }

    public class TBPlotShowStatusInfo:System.ICloneable
    {
        public TBPlotShowStatusType ShowStatusType { get; set; }
        public string Legend { get; set; }

        public bool IsHide { get; set; }

        /// <summary>
        /// Builds an empty instance and fills all three fields through CopyTo.
        /// </summary>
        public object Clone()
        {
            var newModel = new TBPlotShowStatusInfo();
            this.CopyTo(newModel);
            return newModel;
        }

        public void CopyTo(TBPlotShowStatusInfo toPlotShowStatusInfo)
        {
            toPlotShowStatusInfo.ShowStatusType = this.ShowStatusType;
            toPlotShowStatusInfo.Legend = this.Legend;
            toPlotShowStatusInfo.IsHide = this.IsHide;
        }
    }

    public class TBPlotItemStyle:System.ICloneable
    {
        public Color? Color { get; set; }

        public Color? TitleColor { get; set; }

        public List<int> GridColumns { get; set; }
        public List<int> GridRows { get; set; }

        public ETacticsLineStyle? Style { get; set; }

        public ETacticsLineType? LineType { get; set; }

        public ZenleTec.Modules.Entities.TradeUnit.EKLineType KlineStyle { get; set; } = 
            ZenleTec.Modules.Entities.TradeUnit.EKLineType.Entity;

        public int? Width { get; set; }

        public BriviVik.Entities.Enums.ELineDisplay? LineDisplay { get; set; }

        /// <summary>
        /// Starts from a fresh instance whose nullable fields are all null, so CopyTo's checks
        /// yield a full copy.
        /// </summary>
        public object Clone()
        {
            var newModel = new TBPlotItemStyle();
            this.CopyTo(newModel);
            return newModel;
        }

        /// <summary>
        /// Nullable settings are copied only when set, so a target keeps its own colour, width and
        /// similar settings wherever this style leaves them null.
        /// </summary>
        public void CopyTo(TBPlotItemStyle toTBPlotItemStyle)
        {
            if (this.Color.HasValue)
            {
                toTBPlotItemStyle.Color = this.Color;
            }
            if (this.TitleColor.HasValue)
            {
                toTBPlotItemStyle.TitleColor = this.TitleColor;
            }
            // Grid lists get new lists holding the same numbers, so the two styles do not share a
            // list.
            if (this.GridColumns!=null)
            {
                toTBPlotItemStyle.GridColumns = new List<int>();
                toTBPlotItemStyle.GridColumns.AddRange(this.GridColumns);
            }
            if (this.GridRows != null)
            {
                toTBPlotItemStyle.GridRows = new List<int>();
                toTBPlotItemStyle.GridRows.AddRange(this.GridRows);
            }
            if (this.Style.HasValue)
            {
                toTBPlotItemStyle.Style = this.Style;
            }
            if (this.LineType.HasValue)
            {
                toTBPlotItemStyle.LineType = this.LineType;
            }
            // KlineStyle is not nullable and is always copied. It defaults to Entity.
            toTBPlotItemStyle.KlineStyle = this.KlineStyle;
            if (this.Width.HasValue)
            {
                toTBPlotItemStyle.Width = this.Width;
            }
            if (this.LineDisplay.HasValue)
            {
                toTBPlotItemStyle.LineDisplay = this.LineDisplay;
            }
        }
    }

    public class TBPlotLayout:System.ICloneable
    {
        public TBPlotLayout(int? row,int? column,int? crossCellRow,int? crossCellColumn)
        {
            this.Row = row;
            this.Column = column;
            this.CrossCellRow = crossCellRow;
            this.CrossCellColumn = crossCellColumn;
        }

        public int? Row { get; set; }

        public int? Column { get; set; }

        public int? CrossCellRow { get; set; }

        public int? CrossCellColumn { get; set; }

        public double? SizeWeightRow { get; set; }

        public double? SizeWeightColumn { get; set; }

        /// <summary>
        /// Copies the four cell positions through the constructor and the two size weights through
        /// the initializer.
        /// </summary>
        public object Clone()
        {
            return new TBPlotLayout(this.Row, this.Column, this.CrossCellRow, this.CrossCellColumn)
            {
                SizeWeightRow = SizeWeightRow,
                SizeWeightColumn = SizeWeightColumn
            };
        }
    }

    /// <summary>
    /// Holds an optional clear range given by two X and two Y bounds, where any bound may be null.
    /// </summary>
    public class DataClearInfo
    {
        public double? X1 { get; set; }

        public double? Y1 { get; set; }

        public double? X2 { get; set; }

        public double? Y2 { get; set; }

        public bool IsEmpty
        {
            get
            {
                return !X1.HasValue && !Y1.HasValue && !X2.HasValue && !Y2.HasValue;
            }
        }

        /// <summary>
        /// Lifted comparisons are false when a value is null. X1=0 with X2=-1 gives true, while
        /// X1=0 with X2 null gives false.
        /// </summary>
        public bool IsClearAll
        {
            get
            {
                return X1 == 0 && X2 == -1;
            }
        }

        /// <summary>
        /// Null bounds are copied as well, so copying from an empty range empties this one.
        /// </summary>
        public void CopyFrom(DataClearInfo dataClearInfo)
        {
            X1 = dataClearInfo.X1;
            Y1 = dataClearInfo.Y1;
            X2 = dataClearInfo.X2;
            Y2 = dataClearInfo.Y2;
        }

        public void Clear()
        {
            X1 = null;
            Y1 = null;
            X2 = null;
            Y2 = null;
        }
    }
}
