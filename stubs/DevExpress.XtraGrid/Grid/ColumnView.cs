// Stand-in for DevExpress XtraGrid base views (BaseView, ColumnView): the data side of a grid view —
// rows from the data source, sorting, filtering, focus, selection and cell values (written from the callers, no vendor code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }
    public enum SynchronizationMode { None, Full, Data, Visual }

    public abstract class BaseView : Component, ISupportInitialize
    {
        private GridControl gridControl;
        protected int initCount, updateCount;
        public string Name { get; set; } = "";
        public object Tag { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public GridControl GridControl
        {
            get { return gridControl; }
            set { gridControl = value; if (value != null && !value.ViewCollection.Contains(this)) value.ViewCollection.Add(this); }
        }
        public bool IsLoading { get { return initCount > 0; } }
        public virtual int RowCount { get { return 0; } }
        /// <summary>What lies under a point of the grid control.</summary>
        public BaseHitInfo CalcHitInfo(System.Drawing.Point pt) { return CalcHitInfoCore(pt); }
        protected virtual BaseHitInfo CalcHitInfoCore(System.Drawing.Point pt) { return new BaseHitInfo(); }
        public bool IsFocusedView { get { return gridControl != null && gridControl.ContainsFocus; } }
        public event EventHandler Click, DoubleClick, GotFocus, LostFocus, DataSourceChanged;
        public event MouseEventHandler MouseDown, MouseUp, MouseMove;
        public event KeyEventHandler KeyDown, KeyUp;
        public event KeyPressEventHandler KeyPress;
        internal void RaiseClick(EventArgs e) { Click?.Invoke(this, e); }
        internal void RaiseDoubleClick(EventArgs e) { DoubleClick?.Invoke(this, e); }
        internal void RaiseGotFocus() { GotFocus?.Invoke(this, EventArgs.Empty); }
        internal void RaiseLostFocus() { LostFocus?.Invoke(this, EventArgs.Empty); }
        internal void RaiseMouseDown(MouseEventArgs e) { MouseDown?.Invoke(this, e); }
        internal void RaiseMouseUp(MouseEventArgs e) { MouseUp?.Invoke(this, e); }
        internal void RaiseMouseMove(MouseEventArgs e) { MouseMove?.Invoke(this, e); }
        internal void RaiseKeyDown(KeyEventArgs e) { KeyDown?.Invoke(this, e); }
        internal void RaiseKeyUp(KeyEventArgs e) { KeyUp?.Invoke(this, e); }
        internal void RaiseKeyPress(KeyPressEventArgs e) { KeyPress?.Invoke(this, e); }
        protected void RaiseDataSourceChanged() { DataSourceChanged?.Invoke(this, EventArgs.Empty); }

        /// <summary>Holds the view's refreshes until EndInit; once its grid control is initialised, a BeginInit no longer holds them.</summary>
        public void BeginInit() { if (gridControl == null || !gridControl.initialized) initCount++; }
        public void EndInit() { if (--initCount <= 0) { initCount = 0; RefreshData(); } }
        public virtual void BeginUpdate() { updateCount++; }
        public virtual void EndUpdate() { if (--updateCount <= 0) { updateCount = 0; RefreshData(); } }
        public void BeginDataUpdate() { BeginUpdate(); }
        public void EndDataUpdate() { EndUpdate(); }
        protected void EndDataUpdateCore(bool sortOnly) { EndUpdate(); }
        protected void BeginSynchronization() { }
        protected void EndSynchronization() { }
        protected bool CanSynchronized { get { return false; } }
        protected void OnViewPropertiesChanged(SynchronizationMode mode) { }
        public virtual void RefreshData() { }
        public virtual void LayoutChanged() { RefreshData(); }
        public virtual void Invalidate() { }
        public void Focus() { gridControl?.Focus(); }
        public virtual void SaveLayoutToStream(Stream stream) { }
        public virtual void RestoreLayoutFromStream(Stream stream) { }
        public void SaveLayoutToXml(string file) { using (var fs = File.Create(file)) SaveLayoutToStream(fs); }
        public void SaveLayoutToXml(string file, OptionsLayoutBase options) { SaveLayoutToXml(file); }
        public void RestoreLayoutFromXml(string file) { using (var fs = File.OpenRead(file)) RestoreLayoutFromStream(fs); }
        public void RestoreLayoutFromXml(string file, OptionsLayoutBase options) { RestoreLayoutFromXml(file); }
        public void RestoreLayoutFromStream(Stream stream, OptionsLayoutBase options) { RestoreLayoutFromStream(stream); }
    }

    public class BaseHitInfo { }

    /// <summary>Filter set on the view's columns (auto-filter values, column filter strings, the filter string).</summary>
    public class ViewFilter
    {
        private readonly ColumnView view;
        internal readonly Dictionary<GridColumn, Data.Filtering.FilterCriteria> columns = new Dictionary<GridColumn, Data.Filtering.FilterCriteria>();
        internal ViewFilter(ColumnView view) { this.view = view; }
        public bool IsEmpty { get { return string.IsNullOrEmpty(view.ActiveFilterString) && columns.Count == 0 && !view.Columns.Any(c => c.AutoFilterValue != null); } }
        public void Clear() { columns.Clear(); view.ClearColumnsFilter(); }
        /// <summary>Sets the column's filter string; the view shows only the rows that fit it.</summary>
        public void Add(GridColumn column, ColumnFilterInfo filterInfo)
        {
            var c = Data.Filtering.FilterCriteria.Parse(filterInfo?.FilterString);
            if (c == null) columns.Remove(column); else columns[column] = c;
            view.OnColumnFilterChanged();
        }
        public void Remove(GridColumn column) { if (columns.Remove(column)) view.OnColumnFilterChanged(); }
        public override string ToString() { return view.ActiveFilterString; }
    }

    public class ColumnView : BaseView
    {
        public const int InvalidRowHandle = int.MinValue;
        private IList list;
        private IBindingList boundList;
        private object liveSource;
        private PropertyDescriptorCollection props;
        private readonly Dictionary<string, PropertyDescriptor> fields = new Dictionary<string, PropertyDescriptor>();
        private PropertyDescriptorCollection fieldsOf;
        /// <summary>The row property a column's field name names (dotted names go through nested properties).</summary>
        private PropertyDescriptor Field(string name)
        {
            if (fieldsOf != props) { fields.Clear(); fieldsOf = props; }
            PropertyDescriptor pd;
            if (!fields.TryGetValue(name ?? "", out pd)) fields[name ?? ""] = pd = FieldPath.Find(props, name);
            return pd;
        }
        internal List<int> rows = new List<int>();
        private static readonly SameRow sameRow = new SameRow();
        private readonly HashSet<object> selected = new HashSet<object>(sameRow);
        /// <summary>Rows are the same when they wrap the same object: a real-time source gives new snapshots of its rows on each change.</summary>
        private class SameRow : IEqualityComparer<object>
        {
            private static object Key(object row) { return (row as RealTimeProxyForObject)?.Row ?? row; }
            public new bool Equals(object a, object b) { return object.Equals(Key(a), Key(b)); }
            public int GetHashCode(object row) { return Key(row)?.GetHashCode() ?? 0; }
        }
        private int focusedRowHandle = InvalidRowHandle;
        private GridColumn focusedColumn;
        private string findText = "", filterString = "";
        private Data.Filtering.FilterCriteria filterCriteria;
        protected bool columnsDirty = true;

        public ColumnView()
        {
            Columns = new GridColumnCollection(this);
            SortInfo = new GridColumnSortInfoCollection(this);
            ActiveFilter = new ViewFilter(this);
        }

        public GridColumnCollection Columns { get; private set; }
        public GridColumnSortInfoCollection SortInfo { get; private set; }
        public ViewFilter ActiveFilter { get; private set; }
        public string ActiveFilterString { get { return filterString; } set { filterString = value ?? ""; filterCriteria = Data.Filtering.FilterCriteria.Parse(filterString); RefreshData(); } }
        public bool ActiveFilterEnabled { get; set; } = true;
        public object DataSource { get { return GridControl?.DataSource; } }
        public override int RowCount { get { return rows.Count; } }
        public int DataRowCount { get { return rows.Count; } }
        public bool IsEditing { get { return false; } }
        public BaseEdit ActiveEditor { get { return null; } }
        public IList<GridColumn> SortedColumns { get { return SortInfo.Select(s => s.Column).ToList(); } }
        public int SortedColumnCount { get { return SortInfo.Count; } }
        public int SelectedRowsCount { get { return GetSelectedRows().Length; } }

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event FocusedRowObjectChangedEventHandler FocusedRowObjectChanged;
        public event FocusedColumnChangedEventHandler FocusedColumnChanged;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event CustomColumnDataEventHandler CustomUnboundColumnData;
        public event CustomColumnSortEventHandler CustomColumnSort;
        public event RowFilterEventHandler CustomRowFilter;
        public event CellValueChangedEventHandler CellValueChanged, CellValueChanging;
        public event EventHandler ColumnPositionChanged, RowCountChanged, StartSorting, EndSorting, ShownEditor, TopRowChanged, ColumnFilterChanged;
        public event ColumnEventHandler ColumnWidthChanged;
        public event SelectionChangedEventHandler SelectionChanged;
        public event CancelEventHandler ShowingEditor;
        public event CustomSummaryEventHandler CustomSummaryCalculate;

        internal void ColumnsChanged() { columnsDirty = true; if (initCount == 0 && updateCount == 0) OnColumnsChanged(); }
        protected virtual void OnColumnsChanged() { }
        internal int VisibleColumnCount() { return Columns.Count(c => c.Visible); }
        public IList<GridColumn> VisibleColumns { get { return Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList(); } }
        internal void RaiseColumnPositionChanged(GridColumn c) { ColumnPositionChanged?.Invoke(c, EventArgs.Empty); }
        internal void RaiseColumnWidthChanged(GridColumn c) { ColumnWidthChanged?.Invoke(this, new ColumnEventArgs(c)); }
        internal void RaiseTopRowChanged() { TopRowChanged?.Invoke(this, EventArgs.Empty); }
        internal bool RaiseShowingEditor() { var e = new CancelEventArgs(); ShowingEditor?.Invoke(this, e); if (!e.Cancel) ShownEditor?.Invoke(this, EventArgs.Empty); return !e.Cancel; }
        internal void RaiseSelectionChanged() { SelectionChanged?.Invoke(this, new SelectionChangedEventArgs()); }
        internal bool HasCustomSummary { get { return CustomSummaryCalculate != null; } }
        internal void RaiseCustomSummary(CustomSummaryEventArgs e) { CustomSummaryCalculate?.Invoke(this, e); }

        // ---- data source ----
        internal void OnDataSourceChanged()
        {
            if (liveSource is RealTimeSource oldRts) oldRts.Changed -= OnLiveSourceChanged;
            if (liveSource is DevExpress.Data.PLinq.PLinqInstantFeedbackSource oldPl) oldPl.Changed -= OnLiveSourceChanged;
            liveSource = DataSource;
            if (liveSource is RealTimeSource rts) rts.Changed += OnLiveSourceChanged;
            if (liveSource is DevExpress.Data.PLinq.PLinqInstantFeedbackSource pl) pl.Changed += OnLiveSourceChanged;
            ReadList();
            if (list != null && Columns.Count == 0 && OptionsBehaviorAutoPopulate) PopulateColumns();
            RaiseDataSourceChanged();
            RefreshData();
        }
        private void ReadList()
        {
            if (boundList != null) boundList.ListChanged -= OnListChanged;
            if (boundList == null && list is System.Collections.Specialized.INotifyCollectionChanged oldNcc) oldNcc.CollectionChanged -= OnCollectionChanged;
            object ds = DataSource;
            if (ds is IListSource ls) ds = ls.GetList();
            list = ds as IList ?? (ds is IEnumerable en ? en.Cast<object>().ToList() : null);
            boundList = list as IBindingList;
            if (boundList != null) boundList.ListChanged += OnListChanged;
            // A list that tells its changes otherwise (ObservableCollection) is followed as well.
            else if (list is System.Collections.Specialized.INotifyCollectionChanged ncc) ncc.CollectionChanged += OnCollectionChanged;
            props = list == null ? null : ListBindingHelper.GetListItemProperties(list);
        }
        /// <summary>A real-time or instant-feedback source changed: its rows are read again (on the grid's thread).</summary>
        private void OnLiveSourceChanged(object sender, EventArgs e)
        {
            var c = GridControl;
            if (c != null && c.IsHandleCreated && c.InvokeRequired) { c.BeginInvoke((EventHandler)OnLiveSourceChanged, sender, e); return; }
            ReadList();
            RefreshData();
        }
        protected virtual bool OptionsBehaviorAutoPopulate { get { return true; } }
        private void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnListChanged(sender, new ListChangedEventArgs(ListChangedType.Reset, -1));
        }
        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            var c = GridControl;
            if (c != null && c.IsHandleCreated && c.InvokeRequired) { c.BeginInvoke((Action)RefreshData); return; }
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted)
                props = ListBindingHelper.GetListItemProperties(list);
            RefreshData();
        }
        public void PopulateColumns()
        {
            if (props == null) return;
            BeginUpdate();
            int i = 0;
            foreach (PropertyDescriptor pd in props)
                if (pd.IsBrowsable) { var c = Columns.AddField(pd.Name); c.Caption = pd.DisplayName; c.VisibleIndex = i++; }
            updateCount--;
        }
        internal Type GetColumnType(GridColumn col)
        {
            var pd = Field(col.FieldName);
            if (pd != null) return pd.PropertyType;
            switch (col.UnboundType)
            {
                case UnboundColumnType.Integer: return typeof(int);
                case UnboundColumnType.Decimal: return typeof(decimal);
                case UnboundColumnType.DateTime: return typeof(DateTime);
                case UnboundColumnType.String: return typeof(string);
                case UnboundColumnType.Boolean: return typeof(bool);
            }
            return typeof(object);
        }

        // ---- rows ----
        public override void RefreshData()
        {
            if (initCount > 0 || updateCount > 0) return;
            object focusedRow = GetFocusedRow();
            int oldCount = rows.Count;
            OnBeforeSorting();
            StartSorting?.Invoke(this, EventArgs.Empty);
            var newRows = new List<int>();
            if (list != null)
                for (int i = 0; i < list.Count; i++) if (IsDataRowVisible(i)) newRows.Add(i);
            if (SortInfo.Count > 0) newRows = newRows.OrderBy(r => r, Comparer<int>.Create(CompareRows)).ToList();
            rows = newRows;
            EndSorting?.Invoke(this, EventArgs.Empty);
            var present = new HashSet<object>(list?.Cast<object>() ?? Enumerable.Empty<object>(), sameRow);
            selected.RemoveWhere(o => !present.Contains(o));
            int newFocus = focusedRow == null ? InvalidRowHandle : FindRow(focusedRow);
            if (newFocus < 0 && rows.Count > 0) newFocus = Math.Max(0, Math.Min(focusedRowHandle, rows.Count - 1));
            if (rows.Count == 0) newFocus = InvalidRowHandle;
            OnRowsChanged();
            if (newFocus != focusedRowHandle) DoChangeFocusedRow(focusedRowHandle, newFocus, true);
            else SyncFocus();
            if (oldCount != rows.Count) RowCountChanged?.Invoke(this, EventArgs.Empty);
        }
        protected virtual void OnRowsChanged() { }
        protected internal virtual void SyncFocus() { }
        protected virtual void OnBeforeSorting() { }

        private bool IsDataRowVisible(int i)
        {
            bool fit = IsDataRowFitFilter(i);
            if (CustomRowFilter == null) return fit;
            var e = new RowFilterEventArgs(i, fit);
            CustomRowFilter(this, e);
            return e.Handled ? e.Visible : fit;
        }
        private bool IsDataRowFitFilter(int i)
        {
            if (ActiveFilterEnabled)
            {
                Func<string, GridColumn> col = f => Columns.ColumnByFieldName(f) ?? new GridColumn { FieldName = f, view = this };
                Func<string, object> value = f => GetListValue(i, col(f));
                Func<string, string> text = f => GetDisplayText(i, col(f));
                if (filterCriteria != null && !filterCriteria.Fit(value, text)) return false;
                foreach (var c in ActiveFilter.columns.Values) if (!c.Fit(value, text)) return false;
            }
            foreach (var c in Columns)
            {
                if (c.AutoFilterValue == null) continue;
                string text = GetDisplayText(i, c), want = Convert.ToString(c.AutoFilterValue);
                bool ok = c.AutoFilterCond == AutoFilterCondition.Equals ? string.Equals(text, want, StringComparison.OrdinalIgnoreCase) || Equals(GetListValue(i, c), c.AutoFilterValue)
                    : c.AutoFilterCond == AutoFilterCondition.BeginsWith ? text.StartsWith(want, StringComparison.OrdinalIgnoreCase)
                    : text.IndexOf(want, StringComparison.OrdinalIgnoreCase) >= 0;
                if (!ok) return false;
            }
            if (findText.Length > 0)
                return Columns.Where(c => c.Visible).Any(c => GetDisplayText(i, c).IndexOf(findText, StringComparison.OrdinalIgnoreCase) >= 0);
            return true;
        }

        private int CompareRows(int a, int b)
        {
            foreach (var s in SortInfo)
            {
                var c = s.Column;
                int r;
                object v1 = GetListValue(a, c), v2 = GetListValue(b, c);
                if (c.SortMode == ColumnSortMode.Custom && CustomColumnSort != null)
                {
                    var e = new CustomColumnSortEventArgs(c, v1, v2, a, b, list[a], list[b], s.SortOrder);
                    CustomColumnSort(this, e);
                    if (e.Handled) { if (e.Result != 0) return s.SortOrder == ColumnSortOrder.Descending ? -e.Result : e.Result; continue; }
                }
                r = c.SortMode == ColumnSortMode.DisplayText ? string.Compare(GetDisplayText(a, c), GetDisplayText(b, c), StringComparison.CurrentCulture) : CompareValues(v1, v2);
                if (r != 0) return s.SortOrder == ColumnSortOrder.Descending ? -r : r;
            }
            return a.CompareTo(b);
        }
        internal static int CompareValues(object v1, object v2)
        {
            if (v1 == null || v1 is DBNull) return v2 == null || v2 is DBNull ? 0 : -1;
            if (v2 == null || v2 is DBNull) return 1;
            if (v1.GetType() == v2.GetType() && v1 is IComparable cmp) return cmp.CompareTo(v2);
            if (v1 is IConvertible && v2 is IConvertible && !(v1 is string) && !(v2 is string))
                try { return Convert.ToDecimal(v1).CompareTo(Convert.ToDecimal(v2)); } catch (Exception) { }
            return string.Compare(v1.ToString(), v2.ToString(), StringComparison.CurrentCulture);
        }

        internal object GetListValue(int listIndex, GridColumn col)
        {
            if (list == null || listIndex < 0 || listIndex >= list.Count || col == null) return null;
            object row = list[listIndex];
            if (col.UnboundType != UnboundColumnType.Bound || Field(col.FieldName) == null)
            {
                if (CustomUnboundColumnData == null) return null;
                var e = new CustomColumnDataEventArgs(col, listIndex, row, null, true);
                CustomUnboundColumnData(this, e);
                return e.Value;
            }
            return Field(col.FieldName).GetValue(row);
        }
        private string GetDisplayText(int listIndex, GridColumn col)
        {
            object v = GetListValue(listIndex, col);
            string text = v == null ? "" : col.DisplayFormat.FormatType != FormatType.None || !string.IsNullOrEmpty(col.DisplayFormat.FormatString) ? col.DisplayFormat.GetDisplayText(v) : Convert.ToString(v);
            if (CustomColumnDisplayText != null)
            {
                var e = new CustomColumnDisplayTextEventArgs(col, listIndex, v, text);
                CustomColumnDisplayText(this, e);
                text = e.DisplayText;
            }
            return text ?? "";
        }

        // A row whose list item is gone (the list shrank before the view read it again) is no longer valid.
        public bool IsValidRowHandle(int rowHandle) { return rowHandle >= 0 && rowHandle < rows.Count && rows[rowHandle] < (list?.Count ?? 0); }
        public object GetRow(int rowHandle) { return IsValidRowHandle(rowHandle) ? list[rows[rowHandle]] : null; }
        public object GetFocusedRow() { return GetRow(focusedRowHandle); }
        public int GetDataSourceRowIndex(int rowHandle) { return IsValidRowHandle(rowHandle) ? rows[rowHandle] : -1; }
        public int GetRowHandle(int dataSourceIndex) { int h = rows.IndexOf(dataSourceIndex); return h < 0 ? InvalidRowHandle : h; }
        public int GetVisibleRowHandle(int visibleIndex) { return IsValidRowHandle(visibleIndex) ? visibleIndex : InvalidRowHandle; }
        public int GetVisibleIndex(int rowHandle) { return IsValidRowHandle(rowHandle) ? rowHandle : -1; }
        public int FindRow(object row)
        {
            if (list == null || row == null) return InvalidRowHandle;
            for (int i = 0; i < list.Count; i++) if (sameRow.Equals(list[i], row)) return GetRowHandle(i);
            return InvalidRowHandle;
        }
        public object GetRowCellValue(int rowHandle, GridColumn column) { return IsValidRowHandle(rowHandle) ? GetListValue(rows[rowHandle], column) : null; }
        public object GetRowCellValue(int rowHandle, string fieldName) { return GetRowCellValue(rowHandle, Columns.ColumnByFieldName(fieldName) ?? new GridColumn { FieldName = fieldName, view = this }); }
        public object GetFocusedRowCellValue(GridColumn column) { return GetRowCellValue(focusedRowHandle, column); }
        public object GetFocusedRowCellValue(string fieldName) { return GetRowCellValue(focusedRowHandle, fieldName); }
        public string GetRowCellDisplayText(int rowHandle, GridColumn column) { return IsValidRowHandle(rowHandle) ? GetDisplayText(rows[rowHandle], column) : ""; }
        public string GetRowCellDisplayText(int rowHandle, string fieldName) { var c = Columns.ColumnByFieldName(fieldName); return c == null ? Convert.ToString(GetRowCellValue(rowHandle, fieldName)) : GetRowCellDisplayText(rowHandle, c); }
        public string GetFocusedDisplayText() { return GetRowCellDisplayText(focusedRowHandle, focusedColumn ?? VisibleColumns.FirstOrDefault()); }
        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            if (!IsValidRowHandle(rowHandle) || column == null) return;
            int li = rows[rowHandle];
            CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
            var pd = Field(column.FieldName);
            if (column.UnboundType == UnboundColumnType.Bound && pd != null)
            {
                if (value != null && !pd.PropertyType.IsInstanceOfType(value))
                {
                    var t = Nullable.GetUnderlyingType(pd.PropertyType) ?? pd.PropertyType;
                    value = t.IsEnum ? Enum.Parse(t, value.ToString()) : Convert.ChangeType(value, t);
                }
                pd.SetValue(list[li], value);
            }
            else CustomUnboundColumnData?.Invoke(this, new CustomColumnDataEventArgs(column, li, list[li], value, false));
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
            RefreshRow(rowHandle);
        }
        public void SetRowCellValue(int rowHandle, string fieldName, object value) { SetRowCellValue(rowHandle, Columns.ColumnByFieldName(fieldName), value); }
        public void SetFocusedRowCellValue(GridColumn column, object value) { SetRowCellValue(focusedRowHandle, column, value); }
        public void SetFocusedRowCellValue(string fieldName, object value) { SetRowCellValue(focusedRowHandle, fieldName, value); }
        public virtual void RefreshRow(int rowHandle) { }
        public void RefreshRowCell(int rowHandle, GridColumn column) { RefreshRow(rowHandle); }
        public void InvalidateRow(int rowHandle) { RefreshRow(rowHandle); }
        public void InvalidateRowCell(int rowHandle, GridColumn column) { RefreshRow(rowHandle); }

        // ---- focus ----
        public int FocusedRowHandle
        {
            get { return focusedRowHandle; }
            set { if (value != focusedRowHandle) DoChangeFocusedRow(focusedRowHandle, IsValidRowHandle(value) ? value : InvalidRowHandle, true); }
        }
        protected virtual void DoChangeFocusedRow(int currentRowHandle, int newRowHandle, bool raiseUpdateCurrentRow)
        {
            focusedRowHandle = newRowHandle;
            SyncFocus();
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(currentRowHandle, newRowHandle));
            FocusedRowObjectChanged?.Invoke(this, new FocusedRowObjectChangedEventArgs(newRowHandle, GetRow(newRowHandle)));
        }
        public GridColumn FocusedColumn
        {
            get { return focusedColumn; }
            set { if (value == focusedColumn) return; var old = focusedColumn; focusedColumn = value; SyncFocus(); FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(old, value)); }
        }
        public void MoveFirst() { FocusedRowHandle = rows.Count > 0 ? 0 : InvalidRowHandle; }
        public void MoveLast() { FocusedRowHandle = rows.Count - 1; }
        public void MoveNext() { if (focusedRowHandle + 1 < rows.Count) FocusedRowHandle = focusedRowHandle + 1; }
        public void MovePrev() { if (focusedRowHandle > 0) FocusedRowHandle = focusedRowHandle - 1; }

        // ---- selection (kept by row object so it survives sorting) ----
        public int[] GetSelectedRows()
        {
            var r = new List<int>();
            for (int h = 0; h < rows.Count; h++) if (IsValidRowHandle(h) && selected.Contains(list[rows[h]])) r.Add(h);
            if (r.Count == 0 && IsValidRowHandle(focusedRowHandle)) r.Add(focusedRowHandle);
            return r.ToArray();
        }
        public bool IsRowSelected(int rowHandle) { return GetSelectedRows().Contains(rowHandle); }
        public void SelectRow(int rowHandle) { if (IsValidRowHandle(rowHandle) && selected.Add(GetRow(rowHandle))) { OnSelectionChangedCore(); } }
        public void UnselectRow(int rowHandle) { if (IsValidRowHandle(rowHandle) && selected.Remove(GetRow(rowHandle))) OnSelectionChangedCore(); }
        public void ClearSelection() { selected.Clear(); OnSelectionChangedCore(); }
        public virtual void SelectAll() { for (int h = 0; h < rows.Count; h++) selected.Add(GetRow(h)); OnSelectionChangedCore(); }
        internal void SetSelection(IEnumerable<int> handles) { selected.Clear(); foreach (var h in handles) if (IsValidRowHandle(h)) selected.Add(GetRow(h)); RaiseSelectionChanged(); }
        protected virtual void OnSelectionChangedCore() { RaiseSelectionChanged(); }
        public void BeginSelection() { }
        public void EndSelection() { }

        // ---- sorting ----
        public void ClearSorting() { SortInfo.Clear(); }
        protected bool CanSortColumn(GridColumn column) { return column != null && column.OptionsColumn.AllowSort != DefaultBoolean.False; }
        protected bool UpdateCurrentRow() { return true; }
        protected virtual void OnBeforeMouseSortColumn() { }
        protected virtual void DoMouseSortColumn(GridColumn column, Keys key)
        {
            if (!CanSortColumn(column)) return;
            var order = column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
            BeginDataUpdate();
            if (key != Keys.Shift && key != Keys.Control) ClearSorting();
            OnBeforeMouseSortColumn();
            column.SortOrder = order;
            EndDataUpdate();
        }
        internal void MouseSortColumn(GridColumn column, Keys key) { DoMouseSortColumn(column, key); }

        // ---- filtering ----
        public string FindFilterText { get { return findText; } set { findText = value ?? ""; RefreshData(); } }
        public void ApplyFindFilter(string text) { FindFilterText = text; }
        public void ShowFindPanel() { }
        public void HideFindPanel() { }
        public void SetAutoFilterValue(GridColumn column, object value, AutoFilterCondition condition)
        {
            column.AutoFilterValue = value is string s && s.Length == 0 ? null : value;
            column.AutoFilterCond = condition;
            ColumnFilterChanged?.Invoke(this, EventArgs.Empty);
            RefreshData();
        }
        public object GetAutoFilterValue(GridColumn column) { return column.AutoFilterValue; }
        internal void OnColumnFilterChanged() { ColumnFilterChanged?.Invoke(this, EventArgs.Empty); RefreshData(); }
        public void ClearColumnsFilter() { foreach (var c in Columns) c.AutoFilterValue = null; ActiveFilter.columns.Clear(); filterString = ""; filterCriteria = null; ColumnFilterChanged?.Invoke(this, EventArgs.Empty); RefreshData(); }
        public void ApplyColumnsFilter() { RefreshData(); }

        // ---- editing: cells are edited in place by the host grid, so there is no separate editor to close ----
        public bool CloseEditor() { return true; }
        public bool PostEditor() { return true; }
        public void ShowEditor() { }
        public void HideEditor() { }
        public void RefreshEditor(bool updateValue) { }

        // ---- layout: visible columns, order, widths and sorting by column name ----
        public override void SaveLayoutToStream(Stream stream)
        {
            new XElement("Layout", Columns.Select(c => new XElement("Column", new XAttribute("Name", c.Name ?? ""), new XAttribute("VisibleIndex", c.VisibleIndex),
                new XAttribute("Width", c.Width), new XAttribute("SortOrder", c.SortOrder)))).Save(stream);
        }
        public override void RestoreLayoutFromStream(Stream stream)
        {
            var x = XElement.Load(stream);
            BeginUpdate();
            foreach (var e in x.Elements("Column"))
            {
                var c = Columns.ColumnByName((string)e.Attribute("Name"));
                if (c == null) continue;
                c.VisibleIndex = (int)e.Attribute("VisibleIndex");
                c.Width = (int)e.Attribute("Width");
                c.SortOrder = (ColumnSortOrder)Enum.Parse(typeof(ColumnSortOrder), (string)e.Attribute("SortOrder"));
            }
            EndUpdate();
            ColumnsChanged();
        }
    }
}
