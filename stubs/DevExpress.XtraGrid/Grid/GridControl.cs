// Stand-in for DevExpress XtraGrid GridControl: a control that hosts a DataGridView for its main view and a
// footer strip for the column summaries (written from the callers, no vendor code).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : EditorContainer, ISupportInitialize
    {
        internal readonly DataGridView Grid;
        private readonly Panel footer;
        private BaseView mainView;
        private object dataSource;
        private bool loaded;
        internal bool initialized, rebinding;

        public GridControl()
        {
            Grid = new DataGridView
            {
                Dock = DockStyle.Fill, VirtualMode = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, AutoGenerateColumns = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, BackgroundColor = SystemColors.Window, BorderStyle = BorderStyle.None,
                EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2, RowHeadersWidth = 24,
            };
            Grid.RowTemplate.Height = 22;
            footer = new Panel { Dock = DockStyle.Bottom, Height = 22, Visible = false };
            footer.Paint += PaintFooter;
            Grid.ColumnWidthChanged += (s, e) => footer.Invalidate();
            Grid.Scroll += (s, e) => footer.Invalidate();
            Controls.Add(Grid);
            Controls.Add(footer);
            Grid.KeyDown += (s, e) => ProcessGridKey?.Invoke(this, e);
            // The grid control itself is clicked in DevExpress: a double click on its rows is its own.
            Grid.MouseDoubleClick += (s, e) => OnMouseDoubleClick(e);
        }

        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public ToolTipController ToolTipController { get; set; }
        public IDXMenuManager MenuManager { get; set; }
        public bool UseEmbeddedNavigator { get; set; }
        public Control EmbeddedNavigator { get; } = new Control();
        public GridLevelTree LevelTree { get; } = new GridLevelTree();
        public BaseView FocusedView { get { return mainView; } }
        public bool IsLoaded { get { return loaded; } }
        public event KeyEventHandler ProcessGridKey;
        public event EventHandler Load;

        /// <summary>Exports the main grid view's shown rows (as tab-separated text).</summary>
        public void ExportToXls(System.IO.Stream stream) { (MainView as DevExpress.XtraGrid.Views.Grid.GridView)?.ExportToXls(stream); }

        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                mainView = value;
                if (value == null) return;
                if (value.GridControl != this) value.GridControl = this;
                (value as GridView)?.Attach(Grid);
            }
        }

        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; (mainView as ColumnView)?.OnDataSourceChanged(); }
        }

        public void BeginInit() { }
        public void EndInit() { initialized = true; (mainView as ColumnView)?.RefreshData(); }
        public void BeginUpdate() { mainView?.BeginUpdate(); }
        public void EndUpdate() { mainView?.EndUpdate(); }
        public void RefreshDataSource() { mainView?.RefreshData(); }
        public void ForceInitialize() { }

        // Mono's grid moves its current cell to the first row when its binding context changes (the control is re-parented, as
        // when a page lays its docked components out again): the view keeps its focused row, as in DevExpress, and shows it again
        // once the grid is laid out in its new place (so that nothing scrolls).
        protected override void OnBindingContextChanged(EventArgs e)
        {
            rebinding = true;
            try { base.OnBindingContextChanged(e); }
            finally { rebinding = false; }
            Action show = () => (mainView as ColumnView)?.SyncFocus();
            if (IsHandleCreated) BeginInvoke(show); else show();
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (loaded) return;
            loaded = true;
            Load?.Invoke(this, EventArgs.Empty);
        }

        internal void InvalidateFooter()
        {
            var v = mainView as GridView;
            footer.Visible = v != null && v.OptionsView.ShowFooter;
            if (v != null && v.FooterPanelHeight > 0) footer.Height = v.FooterPanelHeight;
            footer.Invalidate();
        }

        private void PaintFooter(object sender, PaintEventArgs e)
        {
            var v = mainView as GridView;
            if (v == null) return;
            var cache = new GraphicsCache(e.Graphics);
            foreach (var c in v.VisibleColumns)
            {
                if (c.Summary.Count == 0) continue;
                var r = v.ColumnBounds(c);
                if (r.IsEmpty) continue;
                var item = c.Summary[0];
                v.DrawFooterCell(cache, new Rectangle(r.X, 0, r.Width, footer.Height), c, item, v.CalcSummary(c, item));
            }
        }
    }

    public class GridLevelNode
    {
        public string RelationName { get; set; }
        public BaseView LevelTemplate { get; set; }
        public GridLevelNodeCollection Nodes { get; } = new GridLevelNodeCollection();
    }
    public class GridLevelNodeCollection : System.Collections.ObjectModel.Collection<GridLevelNode>
    {
        public void AddRange(GridLevelNode[] nodes) { foreach (var n in nodes) Add(n); }
    }
    public class GridLevelTree : GridLevelNode { }
}

namespace DevExpress.XtraGrid.Controls
{
    public class FindControl : Control
    {
        public TextBox FindEdit { get; } = new TextBox();
        public void FocusFindEdit() { FindEdit.Focus(); }
        public void SetFilterText(string text) { FindEdit.Text = text; }
    }
}
