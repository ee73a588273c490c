// Stand-in for DevExpress XtraGrid columns, summaries and sort info (written from the callers, no vendor code).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public enum ColumnFilterMode { Value, DisplayText }
    public enum ColumnSortMode { Default, Value, DisplayText, Custom }

    public class GridSummaryItem
    {
        public GridSummaryItem() { }
        public GridSummaryItem(SummaryItemType summaryType, string fieldName, string displayFormat) { SummaryType = summaryType; FieldName = fieldName; DisplayFormat = displayFormat; }
        public SummaryItemType SummaryType { get; set; }
        public string FieldName { get; set; }
        public string DisplayFormat { get; set; }
        public object Tag { get; set; }
        public object SummaryValue { get; internal set; }
        public string GetDisplayText(object value, bool isTotalSummary)
        {
            return string.IsNullOrEmpty(DisplayFormat) ? Convert.ToString(value) : string.Format(DisplayFormat, value);
        }
    }

    public class GridColumnSummaryItem : GridSummaryItem
    {
        public GridColumnSummaryItem() { }
        public GridColumnSummaryItem(SummaryItemType summaryType, string fieldName, string displayFormat) : base(summaryType, fieldName, displayFormat) { }
    }

    public class GridColumnSummaryItemCollection : Collection<GridSummaryItem>
    {
        public void AddRange(GridSummaryItem[] items) { foreach (var i in items) Add(i); }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public enum AutoFilterCondition { Default, Like, Equals, Contains, BeginsWith }
    public enum FixedStyle { None, Left, Right }
    public enum FilterPopupMode { Default, List, CheckedList, DateSmart, Date }

    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool AllowShowHide { get; set; } = true;
        public DefaultBoolean AllowSort { get; set; }
        public DefaultBoolean AllowGroup { get; set; }
        public bool ReadOnly { get; set; }
        public bool FixedWidth { get; set; }
        public bool ShowCaption { get; set; } = true;
    }

    public class OptionsColumnFilter
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowAutoFilter { get; set; } = true;
        public AutoFilterCondition AutoFilterCondition { get; set; }
        public FilterPopupMode FilterPopupMode { get; set; }
    }

    public class OptionsEditForm { public void Reset() { } }

    /// <summary>A column's filter: a filter string over the view's fields and the text shown for it.</summary>
    public class ColumnFilterInfo
    {
        public ColumnFilterInfo(string filterString, string displayText) { FilterString = filterString; DisplayText = displayText; }
        public string FilterString { get; private set; }
        public string DisplayText { get; private set; }
    }

    public class GridColumn
    {
        private bool visible;
        private int visibleIndex = -1;
        private ColumnSortOrder sortOrder;
        internal ColumnView view;
        public GridColumn()
        {
            AppearanceCell = new AppearanceObjectEx();
            AppearanceHeader = new AppearanceObjectEx();
            DisplayFormat = new FormatInfo();
            Summary = new GridColumnSummaryItemCollection();
        }
        public string Name { get; set; } = "";
        public string FieldName { get; set; } = "";
        public string Caption { get; set; } = "";
        public string ToolTip { get; set; }
        public object Tag { get; set; }
        public int Width { get; set; } = 75;
        public int MinWidth { get; set; } = 20;
        public int MaxWidth { get; set; }
        public int GroupIndex { get; set; } = -1;
        public Image Image { get; set; }
        public StringAlignment ImageAlignment { get; set; }
        public FixedStyle Fixed { get; set; }
        public ColumnFilterMode FilterMode { get; set; }
        public ColumnSortMode SortMode { get; set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public UnboundColumnType UnboundType { get; set; }
        public string UnboundExpression { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public AppearanceObjectEx AppearanceCell { get; private set; }
        public AppearanceObjectEx AppearanceHeader { get; private set; }
        public FormatInfo DisplayFormat { get; private set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public OptionsEditForm OptionsEditForm { get; } = new OptionsEditForm();
        public GridColumnSummaryItemCollection Summary { get; private set; }
        public GridSummaryItem SummaryItem { get { if (Summary.Count == 0) Summary.Add(new GridColumnSummaryItem { FieldName = FieldName }); return Summary[0]; } }
        public ColumnView View { get { return view; } }
        public int AbsoluteIndex { get { return view == null ? -1 : view.Columns.IndexOf(this); } }
        public Type ColumnType { get { return view?.GetColumnType(this) ?? typeof(object); } }
        internal object AutoFilterValue;
        internal AutoFilterCondition AutoFilterCond;

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible == value) return;
                visible = value;
                if (value && visibleIndex < 0) visibleIndex = view == null ? 0 : view.VisibleColumnCount();
                if (!value) visibleIndex = -1;
                view?.ColumnsChanged();
            }
        }
        public int VisibleIndex
        {
            get { return visibleIndex; }
            set { visibleIndex = value; visible = value >= 0; view?.ColumnsChanged(); }
        }
        public ColumnSortOrder SortOrder
        {
            get { return sortOrder; }
            set
            {
                if (sortOrder == value) return;
                sortOrder = value;
                if (view == null) return;
                view.SortInfo.Remove(this);
                if (value != ColumnSortOrder.None) view.SortInfo.Add(new GridColumnSortInfo(this, value));
                else view.RefreshData();
            }
        }
        internal void SetSortOrderSilent(ColumnSortOrder order) { sortOrder = order; }
        internal void VisibleIndexSilent(int index) { visibleIndex = index; }
        public void BestFit() { (view as DevExpress.XtraGrid.Views.Grid.GridView)?.BestFitColumn(this); }
        public override string ToString() { return Caption; }
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        private readonly ColumnView view;
        public GridColumnCollection(ColumnView view) { this.view = view; }
        public GridColumn this[string fieldName] { get { return ColumnByFieldName(fieldName); } }
        public GridColumn ColumnByFieldName(string fieldName)
        {
            foreach (var c in this) if (c.FieldName == fieldName) return c;
            return null;
        }
        public GridColumn ColumnByName(string name)
        {
            foreach (var c in this) if (c.Name == name) return c;
            return null;
        }
        public GridColumn AddField(string fieldName) { var c = new GridColumn { FieldName = fieldName, Caption = fieldName, Name = "col" + fieldName }; Add(c); return c; }
        public GridColumn AddVisible(string fieldName, string caption = null) { var c = AddField(fieldName); c.Caption = caption ?? fieldName; c.Visible = true; return c; }
        public void AddRange(GridColumn[] columns) { foreach (var c in columns) Add(c); }
        protected override void InsertItem(int index, GridColumn item) { base.InsertItem(index, item); item.view = view; view.ColumnsChanged(); }
        protected override void RemoveItem(int index) { this[index].view = null; base.RemoveItem(index); view.ColumnsChanged(); }
        protected override void ClearItems() { foreach (var c in this) c.view = null; base.ClearItems(); view.ColumnsChanged(); }
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        public GridColumn Column { get; private set; }
        public ColumnSortOrder SortOrder { get; private set; }
    }

    public class GridColumnSortInfoCollection : Collection<GridColumnSortInfo>
    {
        private readonly ColumnView view;
        public GridColumnSortInfoCollection(ColumnView view) { this.view = view; }
        public void AddRange(GridColumnSortInfo[] infos) { foreach (var i in infos) Items.Add(Set(i)); view.RefreshData(); }
        public void Remove(GridColumn column)
        {
            for (int i = Count - 1; i >= 0; i--) if (Items[i].Column == column) Items.RemoveAt(i);
        }
        private GridColumnSortInfo Set(GridColumnSortInfo i) { Remove(i.Column); i.Column.SetSortOrderSilent(i.SortOrder); return i; }
        protected override void InsertItem(int index, GridColumnSortInfo item) { Set(item); base.InsertItem(Math.Min(index, Count), item); view.RefreshData(); }
        protected override void ClearItems() { foreach (var i in this) i.Column.SetSortOrderSilent(ColumnSortOrder.None); base.ClearItems(); view.RefreshData(); }
    }
}

namespace DevExpress.XtraGrid.Columns.Info { }
