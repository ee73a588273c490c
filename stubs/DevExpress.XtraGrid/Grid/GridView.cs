// Stand-in for DevExpress XtraGrid GridView: shows a ColumnView's rows in the GridControl's DataGridView
// (virtual mode) and raises the view's events from it (written from the callers, no vendor code).
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridViewAppearances
    {
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
        public AppearanceObject Empty { get; } = new AppearanceObject();
        public AppearanceObject Preview { get; } = new AppearanceObject();
        public AppearanceObject HorzLine { get; } = new AppearanceObject();
        public AppearanceObject VertLine { get; } = new AppearanceObject();
        public AppearanceObject FixedLine { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject FooterPanel { get; } = new AppearanceObject();
        public AppearanceObject GroupPanel { get; } = new AppearanceObject();
    }

    public class GridOptionsView
    {
        public bool ShowGroupPanel { get; set; } = true;
        public bool ColumnAutoWidth { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowFooter { get; set; }
        public bool ShowColumnHeaders { get; set; } = true;
        public DefaultBoolean ShowVerticalLines { get; set; }
        public DefaultBoolean ShowHorizontalLines { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public bool EnableAppearanceEvenRow { get; set; }
        public bool RowAutoHeight { get; set; }
        public int BestFitMaxRowCount { get; set; } = -1;
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowDetailButtons { get; set; } = true;
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
    }
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }
    public class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AutoPopulateColumns { get; set; } = true;
        public bool KeepFocusedRowOnUpdate { get; set; } = true;
        public bool ImmediateUpdateRowPosition { get; set; } = true;
        public bool AutoScrollOnSorting { get; set; } = true;
        public DefaultBoolean AllowPixelScrolling { get; set; }
        public DefaultBoolean AllowDeleteRows { get; set; }
        public DefaultBoolean AllowAddRows { get; set; }
        public EditorShowMode EditorShowMode { get; set; }
    }
    public class GridOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public GridMultiSelectMode MultiSelectMode { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool EnableAppearanceHideSelection { get; set; } = true;
        public bool UseIndicatorForSelection { get; set; } = true;
        public DefaultBoolean ShowCheckBoxSelectorInColumnHeader { get; set; }
        public int CheckBoxSelectorColumnWidth { get; set; }
    }
    public class GridOptionsCustomization
    {
        public bool AllowGroup { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowColumnResizing { get; set; } = true;
        public bool AllowQuickHideColumns { get; set; } = true;
    }
    public class GridOptionsDetail { public bool EnableMasterViewMode { get; set; } = true; public bool ShowDetailTabs { get; set; } = true; }
    public class GridOptionsFind
    {
        public bool AllowFindPanel { get; set; } = true;
        public bool AlwaysVisible { get; set; }
        public bool ShowFindButton { get; set; } = true;
        public bool ShowClearButton { get; set; } = true;
        public bool ShowCloseButton { get; set; } = true;
        public bool HighlightFindResults { get; set; } = true;
        public string FindNullPrompt { get; set; }
        public int FindDelay { get; set; } = 1000;
    }
    public class GridOptionsMenu { public bool EnableColumnMenu { get; set; } = true; public bool EnableFooterMenu { get; set; } = true; public bool EnableGroupPanelMenu { get; set; } = true; }
    public class GridOptionsClipboard { public DefaultBoolean CopyColumnHeaders { get; set; } public DefaultBoolean AllowCopy { get; set; } }
    public class GridOptionsPrint { public bool ShowPrintExportProgress { get; set; } = true; public bool AutoWidth { get; set; } = true; }
    public class GridOptionsFilter { public bool AllowFilterEditor { get; set; } = true; public bool AllowMRUFilterList { get; set; } = true; public bool AllowColumnMRUFilterList { get; set; } = true; }
    public class GridOptionsNavigation { public bool AutoMoveRowFocus { get; set; } }
    public class OptionsColumnLayout { public bool AddNewColumns { get; set; } = true; }
    public class OptionsLayoutGrid : OptionsLayoutBase { public OptionsColumnLayout Columns { get; } = new OptionsColumnLayout(); }

    public class GridView : ColumnView
    {
        private DataGridView grid;
        private bool syncing;
        public GridView() { }
        public GridView(GridControl ownerGrid) { GridControl = ownerGrid; }

        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        public GridOptionsFind OptionsFind { get; } = new GridOptionsFind();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsClipboard OptionsClipboard { get; } = new GridOptionsClipboard();
        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();
        public GridOptionsFilter OptionsFilter { get; } = new GridOptionsFilter();
        public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();
        public OptionsLayoutGrid OptionsLayout { get; } = new OptionsLayoutGrid();
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public GridColumn AutoFillColumn { get; set; }
        public int IndicatorWidth { get; set; } = -1;
        public int RowHeight { get; set; } = -1;
        public int ColumnPanelRowHeight { get; set; } = -1;
        public int FooterPanelHeight { get; set; } = -1;
        public int FixedLineWidth { get; set; } = 2;
        public string ViewCaption { get; set; }
        protected override bool OptionsBehaviorAutoPopulate { get { return OptionsBehavior.AutoPopulateColumns; } }

        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event ColumnHeaderCustomDrawEventHandler CustomDrawColumnHeader;
        public event FooterCellCustomDrawEventHandler CustomDrawFooterCell;
        public event RowIndicatorCustomDrawEventHandler CustomDrawRowIndicator;
        public event RowCellStyleEventHandler RowCellStyle;
        public event RowStyleEventHandler RowStyle;
        public event RowClickEventHandler RowClick;
        public event RowCellClickEventHandler RowCellClick;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event CustomRowCellEditEventHandler CustomRowCellEdit, CustomRowCellEditForEditing;
        public event EventHandler AsyncCompleted, Layout;

        // ---- host grid ----
        internal void Attach(DataGridView g)
        {
            if (grid == g) return;
            grid = g;
            g.CellValueNeeded += (s, e) => { var c = ColumnAt(e.ColumnIndex); if (c != null) e.Value = g.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn ? (object)(GetRowCellValue(e.RowIndex, c) as bool? ?? false) : g.Columns[e.ColumnIndex] is DataGridViewImageColumn ? GetRowCellValue(e.RowIndex, c) : GetRowCellDisplayText(e.RowIndex, c); };
            g.CellValuePushed += (s, e) => SetRowCellValue(e.RowIndex, ColumnAt(e.ColumnIndex), e.Value);
            g.CellBeginEdit += (s, e) => { e.Cancel = !RaiseShowingEditor(); };
            g.CellFormatting += OnCellFormatting;
            g.CellPainting += OnCellPainting;
            g.CurrentCellChanged += (s, e) =>
            {
                if (syncing || g.CurrentCell == null || GridControl?.rebinding == true) return;
                // Both come from the cell the user moved to; the view must not move the grid back in between.
                int row = g.CurrentCell.RowIndex;
                var column = ColumnAt(g.CurrentCell.ColumnIndex);
                syncing = true;
                try { FocusedColumn = column; FocusedRowHandle = row; }
                finally { syncing = false; }
            };
            // A grid being disposed clears its selection: that is not relayed.
            g.SelectionChanged += (s, e) => { if (!syncing && OptionsSelection.MultiSelect && GridControl?.Disposing != true) SetSelection(g.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index)); };
            g.ColumnHeaderMouseClick += (s, e) => { var c = ColumnAt(e.ColumnIndex); if (e.Button == MouseButtons.Left && c != null && OptionsCustomization.AllowSort) MouseSortColumn(c, Control.ModifierKeys); };
            // A filled column's width is the grid's share for it (squeezed while the grid is still small), not the column's own.
            g.ColumnWidthChanged += (s, e) => { var c = ColumnAt(e.Column.Index); if (c != null && !syncing && e.Column.InheritedAutoSizeMode != DataGridViewAutoSizeColumnMode.Fill) { c.Width = e.Column.Width; RaiseColumnWidthChanged(c); } };
            g.ColumnDisplayIndexChanged += (s, e) => { var c = e.Column.Tag as GridColumn; if (c != null && !syncing) { c.VisibleIndexSilent(e.Column.DisplayIndex); RaiseColumnPositionChanged(c); } };
            DataGridViewCellMouseEventHandler rowClick = (s, e) =>
            {
                if (e.RowIndex < 0) return;
                var me = new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
                var c = ColumnAt(e.ColumnIndex);
                var cellClick = new RowCellClickEventArgs(me, e.RowIndex, c, GetRowCellValue(e.RowIndex, c));
                // Raised once the grid has handled its click (Mono's reads the clicked cell again after this event), so a
                // handler may remove the clicked row, as on Windows.
                g.BeginInvoke((Action)(() =>
                {
                    RowCellClick?.Invoke(this, cellClick);
                    RowClick?.Invoke(this, new RowClickEventArgs(me, e.RowIndex));
                    // A cell that shows only its editor's button (登录/登出): a left click on it is a click of that button.
                    if (e.Button == MouseButtons.Left && e.Clicks == 1 && c?.ColumnEdit is RepositoryItemButtonEdit be && be.TextEditStyle == TextEditStyles.HideTextEditor)
                    {
                        var button = be.Buttons.Cast<EditorButton>().FirstOrDefault(b => b.Visible && b.Enabled);
                        if (button != null) be.RaiseButtonClick(GridControl, button);
                    }
                }));
            };
            g.CellMouseClick += rowClick;
            // Mono raises the second click of a double click only as CellMouseDoubleClick: it is a row click with two clicks.
            g.CellMouseDoubleClick += rowClick;
            g.Scroll += (s, e) => { if (e.ScrollOrientation == ScrollOrientation.VerticalScroll) RaiseTopRowChanged(); };
            g.MouseDown += (s, e) => RaiseMouseDown(DXMouseEventArgs.GetMouseArgs(e));
            g.MouseMove += (s, e) => RaiseMouseMove(DXMouseEventArgs.GetMouseArgs(e));
            g.MouseUp += (s, e) =>
            {
                RaiseMouseUp(DXMouseEventArgs.GetMouseArgs(e));
                if (e.Button == MouseButtons.Right && PopupMenuShowing != null)
                    PopupMenuShowing(this, new PopupMenuShowingEventArgs(CalcHitInfo(e.Location), new DXPopupMenu(), e.Location));
            };
            g.MouseClick += (s, e) => RaiseClick(DXMouseEventArgs.GetMouseArgs(e));
            g.MouseDoubleClick += (s, e) => RaiseDoubleClick(DXMouseEventArgs.GetMouseArgs(e));
            g.KeyDown += (s, e) => RaiseKeyDown(e);
            g.KeyUp += (s, e) => RaiseKeyUp(e);
            g.KeyPress += (s, e) => RaiseKeyPress(e);
            g.GotFocus += (s, e) => RaiseGotFocus();
            g.LostFocus += (s, e) => RaiseLostFocus();
            columnsDirty = true;
            OnDataSourceChanged();
        }

        private GridColumn ColumnAt(int index) { return grid != null && index >= 0 && index < grid.Columns.Count ? grid.Columns[index].Tag as GridColumn : null; }
        private int GridIndexOf(GridColumn c) { if (grid == null) return -1; foreach (DataGridViewColumn gc in grid.Columns) if (gc.Tag == c) return gc.Index; return -1; }

        protected override void OnColumnsChanged() { if (grid != null) OnRowsChanged(); }
        private void SyncColumns()
        {
            columnsDirty = false;
            grid.Columns.Clear();
            bool editable = OptionsBehavior.Editable && !OptionsBehavior.ReadOnly;
            foreach (var c in VisibleColumns)
            {
                var t = Nullable.GetUnderlyingType(c.ColumnType) ?? c.ColumnType;
                DataGridViewColumn gc = t == typeof(bool) || c.ColumnEdit is RepositoryItemCheckEdit ? (DataGridViewColumn)new DataGridViewCheckBoxColumn()
                    // A picture (an image or its bytes) is drawn, not written as its type name.
                    : IsPicture(c) ? new DataGridViewImageColumn { ImageLayout = DataGridViewImageCellLayout.Zoom, DefaultCellStyle = { NullValue = null } }
                    : new DataGridViewTextBoxColumn();
                gc.Tag = c;
                gc.Name = c.Name;
                gc.HeaderText = c.OptionsColumn.ShowCaption ? c.Caption : "";
                gc.ToolTipText = c.ToolTip;
                gc.Width = Math.Max(c.Width, 5);
                gc.MinimumWidth = Math.Max(c.MinWidth, 2);
                gc.Frozen = c.Fixed == FixedStyle.Left;
                gc.SortMode = DataGridViewColumnSortMode.Programmatic;
                gc.ReadOnly = !(editable && c.OptionsColumn.AllowEdit && !c.OptionsColumn.ReadOnly) || (c.ColumnEdit as RepositoryItemButtonEdit)?.TextEditStyle == TextEditStyles.HideTextEditor;
                gc.Resizable = c.OptionsColumn.AllowSize && !c.OptionsColumn.FixedWidth ? DataGridViewTriState.True : DataGridViewTriState.False;
                gc.FillWeight = gc.Width;
                grid.Columns.Add(gc);
            }
        }

        private static bool IsPicture(GridColumn c)
        {
            var t = Nullable.GetUnderlyingType(c.ColumnType) ?? c.ColumnType;
            return t == typeof(byte[]) || typeof(Image).IsAssignableFrom(t) || c.ColumnEdit is RepositoryItemPictureEdit;
        }

        protected override void OnRowsChanged()
        {
            if (grid == null) return;
            syncing = true;
            try
            {
                // A column given its picture editor after the columns were made is made again.
                if (columnsDirty || grid.Columns.Cast<DataGridViewColumn>().Any(gc => gc.Tag is GridColumn c && (gc is DataGridViewImageColumn) != IsPicture(c))) SyncColumns();
                grid.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
                grid.RowHeadersVisible = OptionsView.ShowIndicator;
                if (IndicatorWidth > 0) grid.RowHeadersWidth = IndicatorWidth;
                if (RowHeight > 0) grid.RowTemplate.Height = RowHeight;
                grid.MultiSelect = OptionsSelection.MultiSelect;
                grid.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
                grid.ReadOnly = !OptionsBehavior.Editable || OptionsBehavior.ReadOnly;
                if (grid.Columns.Count == 0) grid.RowCount = 0;
                else if (grid.RowCount != RowCount) { grid.RowCount = 0; grid.RowCount = RowCount; }
                foreach (DataGridViewColumn gc in grid.Columns)
                {
                    var c = (GridColumn)gc.Tag;
                    // Auto width may be switched off after the columns were made (the client's grid helpers do so).
                    var mode = OptionsView.ColumnAutoWidth && (c == AutoFillColumn || AutoFillColumn == null) ? DataGridViewAutoSizeColumnMode.Fill : DataGridViewAutoSizeColumnMode.None;
                    if (gc.AutoSizeMode != mode) { gc.AutoSizeMode = mode; if (mode == DataGridViewAutoSizeColumnMode.None) gc.Width = Math.Max(c.Width, 5); }
                    gc.HeaderCell.SortGlyphDirection = c.SortOrder == ColumnSortOrder.Ascending ? SortOrder.Ascending : c.SortOrder == ColumnSortOrder.Descending ? SortOrder.Descending : SortOrder.None;
                }
                grid.Invalidate();
            }
            finally { syncing = false; }
            (grid.Parent as GridControl)?.InvalidateFooter();
        }

        protected internal override void SyncFocus()
        {
            if (grid == null || syncing) return;
            syncing = true;
            try
            {
                if (!IsValidRowHandle(FocusedRowHandle) || grid.Columns.Count == 0 || FocusedRowHandle >= grid.RowCount) { grid.ClearSelection(); return; }
                int ci = Math.Max(0, GridIndexOf(FocusedColumn));
                if (grid.CurrentCell == null || grid.CurrentCell.RowIndex != FocusedRowHandle || grid.CurrentCell.ColumnIndex != ci)
                    grid.CurrentCell = grid.Rows[FocusedRowHandle].Cells[ci];
                if (!OptionsSelection.MultiSelect) { grid.ClearSelection(); grid.Rows[FocusedRowHandle].Selected = true; }
            }
            catch (InvalidOperationException) { }
            finally { syncing = false; }
        }

        public override void RefreshRow(int rowHandle) { if (grid != null && rowHandle >= 0 && rowHandle < grid.RowCount) grid.InvalidateRow(rowHandle); }
        public override void Invalidate() { grid?.Invalidate(); }
        public override void LayoutChanged() { columnsDirty = true; RefreshData(); }
        public void InvalidateColumnHeader(GridColumn column) { grid?.Invalidate(); }
        public void InvalidateFooter() { (grid?.Parent as GridControl)?.InvalidateFooter(); }
        public void UpdateTotalSummary() { InvalidateFooter(); }
        public void InvalidateRowIndicator(int rowHandle) { RefreshRow(rowHandle); }
        public override void SelectAll() { base.SelectAll(); if (grid != null && OptionsSelection.MultiSelect) { syncing = true; grid.SelectAll(); syncing = false; } }

        public int TopRowIndex
        {
            get { return grid == null ? 0 : Math.Max(0, grid.FirstDisplayedScrollingRowIndex); }
            set { InternalSetTopRowIndex(value); }
        }
        protected virtual void InternalSetTopRowIndex(int newTopRowIndex)
        {
            if (grid == null || newTopRowIndex < 0 || newTopRowIndex >= grid.RowCount) return;
            try { grid.FirstDisplayedScrollingRowIndex = newTopRowIndex; } catch (InvalidOperationException) { }
            RaiseTopRowChanged();
        }
        public void MakeRowVisible(int rowHandle) { MakeRowVisible(rowHandle, false); }
        public void MakeRowVisible(int rowHandle, bool invalidate)
        {
            if (grid == null || rowHandle < 0 || rowHandle >= grid.RowCount || grid.Rows[rowHandle].Displayed) return;
            TopRowIndex = rowHandle;
        }
        public RowVisibleState IsRowVisible(int rowHandle)
        {
            if (grid == null || rowHandle < 0 || rowHandle >= grid.RowCount) return RowVisibleState.Hidden;
            var r = grid.GetRowDisplayRectangle(rowHandle, false);
            return r.Height == 0 ? RowVisibleState.Hidden : r.Height < grid.Rows[rowHandle].Height ? RowVisibleState.Partially : RowVisibleState.Visible;
        }
        internal IEnumerable<int> DisplayedRowHandles()
        {
            if (grid == null) yield break;
            int top = Math.Max(0, grid.FirstDisplayedScrollingRowIndex), n = grid.DisplayedRowCount(true);
            for (int i = top; i < Math.Min(grid.RowCount, top + n); i++) yield return i;
        }
        public GridViewInfo GetViewInfo() { return ViewInfo; }
        /// <summary>Non-public: 023's GridControlExtensions binds its getter by reflection.</summary>
        internal GridViewInfo ViewInfo { get { return new GridViewInfo(this); } }
        public bool CanResizeColumn(GridColumn column) { return column != null && column.OptionsColumn.AllowSize && OptionsCustomization.AllowColumnResizing; }

        public void BeginSort() { BeginDataUpdate(); }
        public void EndSort() { EndDataUpdate(); }

        /// <summary>Writes the shown columns and rows as text (CSV or tab-separated); other targets are not written.</summary>
        public void Export(DevExpress.XtraPrinting.ExportTarget target, string filePath, object options)
        {
            if (target != DevExpress.XtraPrinting.ExportTarget.Csv && target != DevExpress.XtraPrinting.ExportTarget.Text)
                throw new NotSupportedException("Export to " + target + " is not available.");
            var cols = VisibleColumns;
            var rowsText = Enumerable.Range(0, RowCount).Select(h => cols.Select(c => (object)GetRowCellDisplayText(h, c)).ToArray());
            TextExport.Write(filePath, cols.Select(c => c.Caption).ToArray(), cols.Select(c => c.FieldName).ToArray(), rowsText, options, target == DevExpress.XtraPrinting.ExportTarget.Text ? "\t" : ",");
        }
        public void ExportToCsv(string filePath) { Export(DevExpress.XtraPrinting.ExportTarget.Csv, filePath, null); }
        /// <summary>An XLS export writes the shown rows as tab-separated text.</summary>
        public void ExportToXls(Stream stream)
        {
            string file = Path.GetTempFileName();
            Export(DevExpress.XtraPrinting.ExportTarget.Text, file, null);
            using (var source = File.OpenRead(file)) source.CopyTo(stream);
            File.Delete(file);
        }

        public void BestFitColumns() { foreach (var c in VisibleColumns) BestFitColumn(c); }
        internal void BestFitColumn(GridColumn column)
        {
            column.Width = CalcBestWidth(column);
            int i = GridIndexOf(column);
            if (i >= 0) grid.Columns[i].Width = column.Width;
        }
        internal int CalcBestWidth(GridColumn column)
        {
            int w = TextRenderer.MeasureText(column.Caption ?? "", grid?.ColumnHeadersDefaultCellStyle.Font ?? Control.DefaultFont).Width + 20;
            int n = OptionsView.BestFitMaxRowCount > 0 ? Math.Min(RowCount, OptionsView.BestFitMaxRowCount) : RowCount;
            for (int h = 0; h < n; h++) w = Math.Max(w, TextRenderer.MeasureText(GetRowCellDisplayText(h, column), grid?.DefaultCellStyle.Font ?? Control.DefaultFont).Width + 10);
            return w;
        }

        protected override BaseHitInfo CalcHitInfoCore(Point pt) { return CalcHitInfo(pt); }
        public new GridHitInfo CalcHitInfo(Point pt)
        {
            var hi = new GridHitInfo { HitPoint = pt };
            if (grid == null) return hi;
            var p = grid.PointToClient((grid.Parent ?? grid).PointToScreen(pt));
            var ht = grid.HitTest(p.X, p.Y);
            switch (ht.Type)
            {
                case DataGridViewHitTestType.Cell: hi.HitTest = GridHitTest.RowCell; hi.RowHandle = ht.RowIndex; hi.Column = ColumnAt(ht.ColumnIndex); break;
                case DataGridViewHitTestType.RowHeader: hi.HitTest = GridHitTest.RowIndicator; hi.RowHandle = ht.RowIndex; break;
                case DataGridViewHitTestType.ColumnHeader: hi.HitTest = GridHitTest.Column; hi.Column = ColumnAt(ht.ColumnIndex); break;
                case DataGridViewHitTestType.TopLeftHeader: hi.HitTest = GridHitTest.ColumnPanel; break;
                default: hi.HitTest = grid.ClientRectangle.Contains(p) ? GridHitTest.EmptyRow : GridHitTest.None; break;
            }
            return hi;
        }
        public GridHitInfo CalcHitInfo(int x, int y) { return CalcHitInfo(new Point(x, y)); }

        public GridCell[] GetSelectedCells()
        {
            if (grid == null) return new GridCell[0];
            return grid.SelectedCells.Cast<DataGridViewCell>().Select(c => new GridCell(c.RowIndex, ColumnAt(c.ColumnIndex))).ToArray();
        }

        // ---- styling and drawing ----
        private AppearanceObject CellAppearance(int rowHandle, GridColumn c)
        {
            var a = new AppearanceObject();
            a.Assign(Appearance.Row);
            if (OptionsView.EnableAppearanceEvenRow && rowHandle % 2 == 0) Merge(a, Appearance.EvenRow);
            if (OptionsView.EnableAppearanceOddRow && rowHandle % 2 == 1) Merge(a, Appearance.OddRow);
            Merge(a, c.AppearanceCell);
            if (RowStyle != null) RowStyle(this, new RowStyleEventArgs(rowHandle, a));
            if (RowCellStyle != null) RowCellStyle(this, new RowCellStyleEventArgs(rowHandle, c, GetRowCellValue(rowHandle, c), a));
            return a;
        }
        private static void Merge(AppearanceObject to, AppearanceObject from)
        {
            if (from.Options.UseBackColor && !from.BackColor.IsEmpty) to.BackColor = from.BackColor;
            if (from.Options.UseForeColor && !from.ForeColor.IsEmpty) to.ForeColor = from.ForeColor;
            if (from.Options.UseFont) to.Font = from.Font;
            if (from.Options.UseTextOptions) { to.TextOptions.HAlignment = from.TextOptions.HAlignment; to.Options.UseTextOptions = true; }
        }
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<byte[], Image> pictures = new System.Runtime.CompilerServices.ConditionalWeakTable<byte[], Image>();
        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var c = ColumnAt(e.ColumnIndex);
            if (c == null || e.RowIndex < 0) return;
            if (grid.Columns[e.ColumnIndex] is DataGridViewImageColumn)
            {
                // A picture's bytes are drawn as the picture; anything else shows nothing.
                e.Value = e.Value as Image ?? (e.Value is byte[] bytes && bytes.Length > 0 ? pictures.GetValue(bytes, b => Image.FromStream(new MemoryStream(b))) : null);
                e.FormattingApplied = true;
            }
            var a = CellAppearance(e.RowIndex, c);
            if (a.Options.UseBackColor && !a.BackColor.IsEmpty) e.CellStyle.BackColor = a.BackColor;
            if (a.Options.UseForeColor && !a.ForeColor.IsEmpty) e.CellStyle.ForeColor = a.ForeColor;
            if (a.Options.UseFont) e.CellStyle.Font = a.Font;
            if (a.Options.UseTextOptions)
                e.CellStyle.Alignment = a.TextOptions.HAlignment == HorzAlignment.Far ? DataGridViewContentAlignment.MiddleRight
                    : a.TextOptions.HAlignment == HorzAlignment.Center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft;
            var fr = Appearance.FocusedRow;
            if (fr.Options.UseBackColor && !fr.BackColor.IsEmpty) e.CellStyle.SelectionBackColor = fr.BackColor;
            if (fr.Options.UseForeColor && !fr.ForeColor.IsEmpty) e.CellStyle.SelectionForeColor = fr.ForeColor;
        }
        private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            var cache = new GraphicsCache(e.Graphics);
            var c = ColumnAt(e.ColumnIndex);
            if (e.RowIndex >= 0 && c != null && CustomDrawCell != null)
            {
                var a = new AppearanceObject { BackColor = e.CellStyle.BackColor, ForeColor = e.CellStyle.ForeColor, Font = e.CellStyle.Font };
                if ((e.State & DataGridViewElementStates.Selected) != 0) { a.BackColor = e.CellStyle.SelectionBackColor; a.ForeColor = e.CellStyle.SelectionForeColor; }
                string text = Convert.ToString(e.FormattedValue);
                var args = new RowCellCustomDrawEventArgs(cache, e.CellBounds, a, e.RowIndex, c, GetRowCellValue(e.RowIndex, c), text) { defaultDraw = () => e.Paint(e.ClipBounds, DataGridViewPaintParts.All) };
                CustomDrawCell(this, args);
                if (!args.Handled && args.cell != null && args.cell.HasViewInfo)
                {
                    e.Paint(e.ClipBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);
                    args.cell.ViewInfo.Draw(e.Graphics, a.Font, a.ForeColor);
                    args.Handled = true;
                }
                if (!args.Handled && args.DisplayText != text)
                {
                    e.Paint(e.ClipBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);
                    TextRenderer.DrawText(e.Graphics, args.DisplayText, a.Font, e.CellBounds, a.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
                    args.Handled = true;
                }
                e.Handled = args.Handled;
            }
            else if (e.RowIndex == -1 && c != null && CustomDrawColumnHeader != null)
            {
                var info = new HeaderObjectInfoArgs { Bounds = e.CellBounds, Cache = cache, Caption = c.Caption, CaptionRect = e.CellBounds, Column = c };
                var args = new ColumnHeaderCustomDrawEventArgs(cache, e.CellBounds, c.AppearanceHeader, c, info, () => e.Paint(e.ClipBounds, DataGridViewPaintParts.All));
                CustomDrawColumnHeader(this, args);
                e.Handled = args.Handled;
            }
            else if (e.ColumnIndex == -1 && e.RowIndex >= 0 && CustomDrawRowIndicator != null)
            {
                var args = new RowIndicatorCustomDrawEventArgs(cache, e.CellBounds, new AppearanceObject { ForeColor = e.CellStyle.ForeColor, BackColor = e.CellStyle.BackColor }, e.RowIndex);
                args.defaultDraw = () =>
                {
                    e.Paint(e.ClipBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);
                    if (args.Info.DisplayText != null) TextRenderer.DrawText(e.Graphics, args.Info.DisplayText, e.CellStyle.Font, e.CellBounds, e.CellStyle.ForeColor);
                };
                CustomDrawRowIndicator(this, args);
                if (!args.Handled) args.DefaultDraw();
                e.Handled = true;
            }
        }
        internal void DrawFooterCell(GraphicsCache cache, Rectangle bounds, GridColumn c, GridSummaryItem item, object value)
        {
            var info = new FooterCellInfoArgs { Bounds = bounds, Cache = cache, Value = value, SummaryItem = item, DisplayText = item.GetDisplayText(value, true) };
            var a = new AppearanceObject();
            a.Assign(Appearance.FooterPanel);
            var args = new FooterCellCustomDrawEventArgs(cache, bounds, a, c, info);
            CustomDrawFooterCell?.Invoke(this, args);
            if (!args.Handled) TextRenderer.DrawText(cache.Graphics, info.DisplayText, a.Font, bounds, a.ForeColor.IsEmpty ? SystemColors.ControlText : a.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
        }
        internal Rectangle ColumnBounds(GridColumn c)
        {
            int i = GridIndexOf(c);
            return i < 0 ? Rectangle.Empty : grid.GetColumnDisplayRectangle(i, false);
        }

        /// <summary>Total of a summary item over the rows the view shows.</summary>
        internal object CalcSummary(GridColumn c, GridSummaryItem item)
        {
            var col = Columns.ColumnByFieldName(item.FieldName) ?? c;
            if (item.SummaryType == SummaryItemType.Custom)
            {
                var e = new CustomSummaryEventArgs(-1, true, CustomSummaryProcess.Start, item, null);
                RaiseCustomSummary(e);
                for (int h = 0; h < RowCount; h++) { e.RowHandle = h; e.Row = GetRow(h); e.SummaryProcess = CustomSummaryProcess.Calculate; e.FieldValue = GetRowCellValue(h, col); RaiseCustomSummary(e); }
                e.SummaryProcess = CustomSummaryProcess.Finalize;
                RaiseCustomSummary(e);
                return item.SummaryValue = e.TotalValue;
            }
            var vals = Enumerable.Range(0, RowCount).Select(h => GetRowCellValue(h, col)).Where(v => v != null && !(v is DBNull)).ToList();
            Func<object, decimal> num = v => { try { return Convert.ToDecimal(v); } catch (Exception) { return 0; } };
            object r = null;
            switch (item.SummaryType)
            {
                case SummaryItemType.Count: r = vals.Count; break;
                case SummaryItemType.Sum: r = vals.Sum(num); break;
                case SummaryItemType.Average: r = vals.Count == 0 ? 0 : vals.Average(num); break;
                case SummaryItemType.Min: r = vals.Count == 0 ? null : vals.OrderBy(v => v, Comparer<object>.Create(CompareValues)).First(); break;
                case SummaryItemType.Max: r = vals.Count == 0 ? null : vals.OrderBy(v => v, Comparer<object>.Create(CompareValues)).Last(); break;
            }
            return item.SummaryValue = r;
        }
    }

    public class GridCell
    {
        public GridCell(int rowHandle, GridColumn column) { RowHandle = rowHandle; Column = column; }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
    }
}
