// Stand-in for DevExpress XtraTreeList TreeList: nodes (unbound, or built from a data source by key/parent
// fields or a virtual source) shown in a DataGridView with indentation, expand buttons and check boxes
// (written from the callers, no vendor code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList
{
    public class TreeListOptions : Dictionary<string, object> { }
    public class TreeListOptionsView
    {
        public bool ShowCheckBoxes { get; set; }
        public bool ShowIndicator { get; set; } = true;
        public bool ShowColumns { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
        public bool ShowSummaryFooter { get; set; }
        public bool ShowIndentAsRowStyle { get; set; }
        public bool AutoWidth { get; set; } = true;
        public bool ShowRoot { get; set; } = true;
        public bool ShowButtons { get; set; } = true;
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
    }
    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowExpandOnDblClick { get; set; } = true;
        public bool AllowIndeterminateCheckState { get; set; }
        public bool AllowRecursiveNodeChecking { get; set; }
        public bool AutoPopulateColumns { get; set; } = true;
        public bool PopulateServiceColumns { get; set; }
        public bool AutoNodeHeight { get; set; } = true;
        public bool AutoScrollOnSorting { get; set; } = true;
        public DefaultBoolean AllowPixelScrolling { get; set; }
        public DevExpress.XtraEditors.Controls.EditorShowMode EditorShowMode { get; set; }
    }
    public class TreeListOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public TreeListMultiSelectMode MultiSelectMode { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool SelectNodesOnRightClick { get; set; }
        public bool KeepSelectedOnClick { get; set; } = true;
        public bool UseIndicatorForSelection { get; set; }
    }
    public class TreeListOptionsLayout { public string LayoutVersion { get; set; } public bool AddNewColumns { get; set; } = true; public bool StoreAppearance { get; set; } }
    public class TreeListOptionsMenu { public bool EnableColumnMenu { get; set; } = true; public bool EnableFooterMenu { get; set; } = true; }
    public class TreeListOptionsFilter { public bool AllowFilterEditor { get; set; } = true; public bool AllowMRUFilterList { get; set; } = true; public bool AllowColumnMRUFilterList { get; set; } = true; public DefaultBoolean AllowAutoFilterConditionChange { get; set; } }
    public class TreeListOptionsFind { public bool AllowFindPanel { get; set; } = true; public bool AlwaysVisible { get; set; } }
    public class TreeListOptionsNavigation { public bool AutoFocusNewNode { get; set; } = true; public bool AutoMoveRowFocus { get; set; } }
    public class TreeListOptionsDragAndDrop { public DragNodesMode DragNodesMode { get; set; } public DropNodesMode DropNodesMode { get; set; } public bool ExpandNodeOnDrag { get; set; } = true; public bool CanCloneNodesOnDrop { get; set; } public bool AcceptOuterNodes { get; set; } }
    public class TreeListAppearances
    {
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject Empty { get; } = new AppearanceObject();
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
        public AppearanceObject FooterPanel { get; } = new AppearanceObject();
        public AppearanceObject HorzLine { get; } = new AppearanceObject();
        public AppearanceObject VertLine { get; } = new AppearanceObject();
        public AppearanceObject TreeLine { get; } = new AppearanceObject();
    }

    /// <summary>Filter of the tree: column filter strings and the tree's filter string.</summary>
    public class TreeListFilter
    {
        internal TreeList tree;
        internal readonly Dictionary<TreeListColumn, DevExpress.Data.Filtering.FilterCriteria> columns = new Dictionary<TreeListColumn, DevExpress.Data.Filtering.FilterCriteria>();
        public bool IsEmpty { get { return columns.Count == 0 && string.IsNullOrEmpty(tree?.ActiveFilterString); } }
        public void Clear() { columns.Clear(); tree?.OnFilterChanged(); }
        /// <summary>Sets the column's filter string; the tree shows only the nodes that fit it.</summary>
        public void Add(TreeListColumn column, TreeListColumnFilterInfo filterInfo)
        {
            var c = DevExpress.Data.Filtering.FilterCriteria.Parse(filterInfo?.FilterString);
            if (c == null) columns.Remove(column); else columns[column] = c;
            tree?.OnFilterChanged();
        }
        public void Remove(TreeListColumn column) { if (columns.Remove(column)) tree?.OnFilterChanged(); }
    }

    public class TreeListMultiSelection : IEnumerable<TreeListNode>
    {
        internal readonly List<TreeListNode> list = new List<TreeListNode>();
        public int Count { get { return list.Count; } }
        public TreeListNode this[int index] { get { return list[index]; } }
        public void Add(TreeListNode node) { tree?.SelectNode(node); }
        public void Remove(TreeListNode node) { tree?.UnselectNode(node); }
        public void Clear() { tree?.ClearSelection(); }
        internal TreeList tree;
        public bool Contains(TreeListNode node) { return list.Contains(node); }
        public IEnumerator<TreeListNode> GetEnumerator() { return list.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class TreeList : EditorContainer, ISupportInitialize
    {
        public interface IVirtualTreeListData
        {
            void VirtualTreeGetChildNodes(VirtualTreeGetChildNodesInfo info);
            void VirtualTreeGetCellValue(VirtualTreeGetCellValueInfo info);
            void VirtualTreeSetCellValue(VirtualTreeSetCellValueInfo info);
        }

        private const int Indent = 18;
        private readonly DataGridView grid;
        private List<TreeListNode> shown = new List<TreeListNode>();
        private TreeListNode focusedNode;
        private object dataSource;
        private IList list;
        private IBindingList boundList;
        private PropertyDescriptorCollection props;
        private int updateCount;
        private bool syncing, columnsDirty = true;
        internal readonly List<TreeListColumn> sortColumns = new List<TreeListColumn>();

        public TreeList()
        {
            Columns = new TreeListColumnCollection(this);
            Nodes = new TreeListNodes(this);
            Selection.tree = this;
            ActiveFilter.tree = this;
            ViewInfo = new TreeListViewInfo(this);
            grid = new DataGridView
            {
                Dock = DockStyle.Fill, VirtualMode = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, AutoGenerateColumns = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, BackgroundColor = SystemColors.Window, BorderStyle = System.Windows.Forms.BorderStyle.None, RowHeadersWidth = 24,
                EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2,
            };
            grid.RowTemplate.Height = 22;
            Controls.Add(grid);
            grid.CellValueNeeded += (s, e) => { var n = NodeAt(e.RowIndex); var c = ColumnAt(e.ColumnIndex); if (n != null && c != null) e.Value = GetNodeDisplayText(n, c); };
            grid.CellValuePushed += (s, e) => SetNodeValue(NodeAt(e.RowIndex), ColumnAt(e.ColumnIndex), e.Value);
            grid.CellBeginEdit += (s, e) => { var ce = new CancelEventArgs(); ShowingEditor?.Invoke(this, ce); e.Cancel = ce.Cancel; };
            grid.CellFormatting += OnCellFormatting;
            grid.CellPainting += OnCellPainting;
            grid.CurrentCellChanged += (s, e) => { if (!syncing && grid.CurrentCell != null) { FocusedColumn = ColumnAt(grid.CurrentCell.ColumnIndex); FocusedNode = NodeAt(grid.CurrentCell.RowIndex); } };
            grid.SelectionChanged += (s, e) => { if (syncing) return; Selection.list.Clear(); Selection.list.AddRange(grid.SelectedRows.Cast<DataGridViewRow>().Select(r => NodeAt(r.Index)).Where(n => n != null)); SelectionChanged?.Invoke(this, EventArgs.Empty); };
            grid.CellMouseClick += OnCellMouseClick;
            grid.CellMouseDoubleClick += (s, e) => { var n = NodeAt(e.RowIndex); if (n != null && e.ColumnIndex >= 0 && OptionsBehavior.AllowExpandOnDblClick && n.HasChildren) n.Expanded = !n.Expanded; };
            grid.ColumnHeaderMouseClick += (s, e) =>
            {
                var c = ColumnAt(e.ColumnIndex);
                if (e.Button != MouseButtons.Left || c == null || !c.OptionsColumn.AllowSort) return;
                var order = c.SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
                if (Control.ModifierKeys != Keys.Shift) ClearSortingCore();
                c.SortOrder = order;
            };
            // A filled column's width is the grid's share for it (squeezed while the grid is still small), not the column's own.
            grid.ColumnWidthChanged += (s, e) => { var c = ColumnAt(e.Column.Index); if (c != null && !syncing && e.Column.InheritedAutoSizeMode != DataGridViewAutoSizeColumnMode.Fill) { c.Width = e.Column.Width; ColumnWidthChanged?.Invoke(this, new ColumnChangedEventArgs(c)); } };
            grid.ColumnDisplayIndexChanged += (s, e) => { var c = e.Column.Tag as TreeListColumn; if (c != null && !syncing) { c.VisibleIndexSilent(e.Column.DisplayIndex); ColumnPositionChanged?.Invoke(c, EventArgs.Empty); } };
            grid.Scroll += (s, e) => { if (e.ScrollOrientation == ScrollOrientation.VerticalScroll) TopVisibleNodeIndexChanged?.Invoke(this, EventArgs.Empty); };
            grid.MouseDown += (s, e) => OnMouseDown(e);
            grid.MouseMove += (s, e) => OnMouseMove(e);
            grid.MouseUp += (s, e) =>
            {
                OnMouseUp(e);
                if (e.Button == MouseButtons.Right && PopupMenuShowing != null) PopupMenuShowing(this, new PopupMenuShowingEventArgs(CalcHitInfo(e.Location), new DXPopupMenu(), e.Location));
            };
            grid.MouseClick += (s, e) => OnClick(e);
            grid.MouseDoubleClick += (s, e) => OnDoubleClick(e);
            grid.KeyDown += (s, e) => OnKeyDown(e);
            grid.KeyUp += (s, e) => OnKeyUp(e);
            grid.KeyPress += (s, e) => OnKeyPress(e);
            grid.Paint += (s, e) =>
            {
                if (CustomDrawEmptyArea == null) return;
                var r = EmptyRowsBounds();
                if (r.Height > 0) CustomDrawEmptyArea(this, new CustomDrawEmptyAreaEventArgs(new GraphicsCache(e.Graphics), r, Appearance.Empty, r));
            };
        }
        /// <summary>The area below the last shown row.</summary>
        internal Rectangle EmptyRowsBounds()
        {
            int top = grid.ColumnHeadersVisible ? grid.ColumnHeadersHeight : 0;
            int first = Math.Max(0, grid.FirstDisplayedScrollingRowIndex);
            for (int i = first; i < Math.Min(grid.RowCount, first + grid.DisplayedRowCount(true)); i++) top = Math.Max(top, grid.GetRowDisplayRectangle(i, false).Bottom);
            return new Rectangle(0, top, grid.ClientSize.Width, Math.Max(0, grid.ClientSize.Height - top));
        }

        public TreeListColumnCollection Columns { get; private set; }
        public TreeListNodes Nodes { get; private set; }
        public TreeListMultiSelection Selection { get; } = new TreeListMultiSelection();
        public TreeListViewInfo ViewInfo { get; private set; }
        public TreeListFilter ActiveFilter { get; } = new TreeListFilter();
        private string filterString = "";
        private DevExpress.Data.Filtering.FilterCriteria filterCriteria;
        public string ActiveFilterString
        {
            get { return filterString; }
            set { filterString = value ?? ""; filterCriteria = DevExpress.Data.Filtering.FilterCriteria.Parse(filterString); OnFilterChanged(); }
        }
        internal void OnFilterChanged() { ColumnFilterChanged?.Invoke(this, EventArgs.Empty); RefreshView(); }
        public TreeListAppearances Appearance { get; } = new TreeListAppearances();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsLayout OptionsLayout { get; } = new TreeListOptionsLayout();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListOptionsFilter OptionsFilter { get; } = new TreeListOptionsFilter();
        public TreeListOptionsFind OptionsFind { get; } = new TreeListOptionsFind();
        public TreeListOptionsNavigation OptionsNavigation { get; } = new TreeListOptionsNavigation();
        public TreeListOptionsDragAndDrop OptionsDragAndDrop { get; } = new TreeListOptionsDragAndDrop();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public ToolTipController ToolTipController { get; set; }
        public IDXMenuManager MenuManager { get; set; }
        public DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
        public object ColumnsImageList { get; set; }
        public object SelectImageList { get; set; }
        public object StateImageList { get; set; }
        public string KeyFieldName { get; set; } = "ID";
        public string ParentFieldName { get; set; } = "ParentID";
        public string CheckBoxFieldName { get; set; }
        /// <summary>The bool field of a node's record named by CheckBoxFieldName, or null.</summary>
        internal PropertyDescriptor CheckBoxField(TreeListNode node)
        {
            var field = node.record == null || IsVirtual ? null : props?.Find(CheckBoxFieldName ?? "", false);
            return field?.PropertyType == typeof(bool) ? field : null;
        }
        public object RootValue { get; set; } = 0;
        public int RowHeight { get; set; } = -1;
        public int ColumnPanelRowHeight { get; set; } = -1;
        public int FooterPanelHeight { get; set; } = -1;
        public int FixedLineWidth { get; set; } = 2;
        public Rectangle CustomizationFormBounds { get; set; }
        public TreeListColumn FocusedColumn { get; set; }
        public TreeListState State { get { return grid.IsCurrentCellInEditMode ? TreeListState.Editing : TreeListState.Regular; } }
        public int VisibleNodesCount { get { return shown.Count; } }
        public int SortedColumnCount { get { return sortColumns.Count; } }
        private bool loaded;

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event BeforeExpandEventHandler BeforeExpand;
        public event BeforeCollapseEventHandler BeforeCollapse;
        public event NodeEventHandler AfterExpand, AfterCollapse, AfterCheckNode, AfterFocusNode;
        public event CheckNodeEventHandler BeforeCheckNode;
        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        public event CustomDrawNodeIndentEventHandler CustomDrawNodeIndent;
        public event CustomDrawFooterCellEventHandler CustomDrawFooterCell;
        public event EventHandler<CustomDrawColumnHeaderEventArgs> CustomDrawColumnHeader;
        public event EventHandler<CustomDrawEmptyAreaEventArgs> CustomDrawEmptyArea;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event EventHandler<CustomColumnSortEventArgs> CustomColumnSort;
        public event EventHandler<CustomRowFilterEventArgs> CustomRowFilter;
        public event EventHandler<CellValueChangedEventArgs> CellValueChanged;
        public event GetCustomSummaryValueEventHandler GetCustomSummaryValue;
        public event GetStateImageEventHandler GetStateImage;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event ColumnChangedEventHandler ColumnWidthChanged;
        public event EventHandler ColumnPositionChanged, SelectionChanged, TopVisibleNodeIndexChanged, ColumnFilterChanged, Load;
        public event CancelEventHandler ShowingEditor;
        public event VirtualTreeGetChildNodesEventHandler VirtualTreeGetChildNodes;
        public event VirtualTreeGetCellValueEventHandler VirtualTreeGetCellValue;

        // ---- data ----
        public object DataSource { get { return dataSource; } set { dataSource = value; LoadDataSource(); } }
        private void LoadDataSource()
        {
            if (boundList != null) boundList.ListChanged -= OnListChanged;
            object ds = dataSource is IListSource ls ? ls.GetList() : dataSource;
            list = ds as IList;
            boundList = list as IBindingList;
            if (boundList != null) boundList.ListChanged += OnListChanged;
            props = list != null ? ListBindingHelper.GetListItemProperties(list) : null;
            if (list != null && Columns.Count == 0 && OptionsBehavior.AutoPopulateColumns && !(dataSource is IVirtualTreeListData))
                foreach (PropertyDescriptor pd in props) if (pd.IsBrowsable && pd.Name != KeyFieldName && pd.Name != ParentFieldName) Columns.AddVisible(pd.Name, pd.DisplayName);
            BuildNodes();
        }
        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (IsHandleCreated && InvokeRequired) { BeginInvoke((Action)BuildNodes); return; }
            BuildNodes();
        }
        private void BuildNodes()
        {
            if (dataSource == null) return;
            var expanded = new HashSet<object>(AllNodes().Where(n => n.Expanded && n.record != null).Select(n => n.record));
            object focused = focusedNode?.record;
            Nodes.list.Clear();
            if (IsVirtual)
            {
                var root = new TreeListNode(null) { record = dataSource };
                root.nodes = Nodes;
                LoadVirtualChildren(root);
            }
            else if (list != null)
            {
                var key = props.Find(KeyFieldName ?? "", false);
                var parent = props.Find(ParentFieldName ?? "", false);
                var byKey = new Dictionary<object, TreeListNode>();
                var all = new List<TreeListNode>();
                foreach (var r in list)
                {
                    var n = new TreeListNode(null) { record = r };
                    all.Add(n);
                    if (key != null) { var k = key.GetValue(r); if (k != null && !byKey.ContainsKey(k)) byKey[k] = n; }
                }
                foreach (var n in all)
                {
                    var pk = parent?.GetValue(n.record);
                    TreeListNodes owner = key != null && parent != null && pk != null && !Equals(pk, RootValue) && byKey.TryGetValue(pk, out var p) && p != n ? p.nodes : Nodes;
                    n.Owner = owner; n.nodes.TreeList = this; owner.list.Add(n);
                }
            }
            foreach (var n in AllNodes()) if (n.record != null && expanded.Contains(n.record)) n.SetExpandedCore(true);
            focusedNode = null;
            RefreshView();
            var f = focused == null ? null : AllNodes().FirstOrDefault(n => n.record == focused);
            FocusedNode = f ?? (shown.Count > 0 ? shown[0] : null);
        }
        // Virtual mode: the data source answers for its nodes itself, or (any other non-list object) the VirtualTree* events do.
        private bool IsVirtual => dataSource is IVirtualTreeListData || list == null && VirtualTreeGetChildNodes != null;
        internal void LoadVirtualChildren(TreeListNode node)
        {
            var info = new VirtualTreeGetChildNodesInfo(node.record);
            if (node.record is IVirtualTreeListData v) v.VirtualTreeGetChildNodes(info);
            else VirtualTreeGetChildNodes?.Invoke(this, info);
            if (info.Children == null) return;
            foreach (var c in info.Children)
            {
                var n = new TreeListNode(node.nodes) { record = c, childrenLoaded = false };
                node.nodes.list.Add(n);
            }
        }
        public object GetDataRecordByNode(TreeListNode node) { return node?.record; }
        public object GetRow(int nodeId) { return FindNodeByID(nodeId)?.record; }
        public void RefreshDataSource() { if (dataSource != null) BuildNodes(); else RefreshView(); }
        public void ForceInitialize() { }

        internal object GetNodeValue(TreeListNode node, object column)
        {
            var c = column as TreeListColumn ?? (column is int i ? (i >= 0 && i < Columns.Count ? Columns[i] : null) : Columns.ColumnByFieldName(column as string) ?? Columns.ColumnByName(column as string));
            if (c == null) { var pd0 = props?.Find(column as string ?? "", false); return pd0 != null && node.record != null ? pd0.GetValue(node.record) : null; }
            if (node.values.TryGetValue(c, out var v)) return v;
            if (node.record == null) return null;
            if (node.record is IVirtualTreeListData vd || IsVirtual)
            {
                var info = new VirtualTreeGetCellValueInfo(node.record, c);
                if (node.record is IVirtualTreeListData vr) vr.VirtualTreeGetCellValue(info); else VirtualTreeGetCellValue?.Invoke(this, info);
                return info.CellData;
            }
            var pd = props?.Find(c.FieldName ?? "", false);
            return pd != null && c.UnboundType == Data.UnboundColumnType.Bound ? pd.GetValue(node.record) : null;
        }
        internal void SetNodeValue(TreeListNode node, object column, object value)
        {
            if (node == null) return;
            var c = column as TreeListColumn ?? (column is int i ? (i >= 0 && i < Columns.Count ? Columns[i] : null) : Columns.ColumnByFieldName(column as string) ?? Columns.ColumnByName(column as string));
            if (c == null) return;
            var pd = node.record == null || c.UnboundType != Data.UnboundColumnType.Bound ? null : props?.Find(c.FieldName ?? "", false);
            if (node.record is IVirtualTreeListData vr) vr.VirtualTreeSetCellValue(new VirtualTreeSetCellValueInfo(node.record, c, GetNodeValue(node, c), value));
            else if (pd != null && !pd.IsReadOnly) pd.SetValue(node.record, value == null || pd.PropertyType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, Nullable.GetUnderlyingType(pd.PropertyType) ?? pd.PropertyType));
            else node.values[c] = value;
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(node, c, value));
            InvalidateNode(node);
        }
        internal string GetNodeDisplayText(TreeListNode node, object column)
        {
            var c = column as TreeListColumn ?? Columns.ColumnByFieldName(column as string);
            object v = GetNodeValue(node, column);
            string text = v == null ? "" : c != null && (c.Format.FormatType != FormatType.None || !string.IsNullOrEmpty(c.Format.FormatString)) ? c.Format.GetDisplayText(v) : Convert.ToString(v);
            if (CustomColumnDisplayText != null && c != null) { var e = new CustomColumnDisplayTextEventArgs(node, c, v, text); CustomColumnDisplayText(this, e); text = e.DisplayText; }
            return text ?? "";
        }
        public string GetRowCellDisplayText(TreeListNode node, TreeListColumn column) { return GetNodeDisplayText(node, column); }
        public string GetFocusedDisplayText() { return focusedNode == null ? "" : GetNodeDisplayText(focusedNode, FocusedColumn ?? Columns.FirstOrDefault(c => c.Visible)); }
        public void SetRowCellValue(TreeListNode node, TreeListColumn column, object value) { SetNodeValue(node, column, value); }

        // ---- unbound nodes ----
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode) { return AppendNode(nodeData, parentNode, null); }
        public TreeListNode AppendNode(object nodeData, int parentNodeId) { return AppendNode(nodeData, FindNodeByID(parentNodeId), null); }
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, object tag)
        {
            var owner = parentNode == null ? Nodes : parentNode.nodes;
            var n = new TreeListNode(owner) { Tag = tag };
            if (nodeData is object[] vals) for (int i = 0; i < vals.Length && i < Columns.Count; i++) n.values[Columns[i]] = vals[i];
            else if (nodeData != null && !(nodeData is DBNull)) n.record = nodeData;
            owner.list.Add(n);
            RefreshView();
            return n;
        }
        internal void DeleteNode(TreeListNode node)
        {
            node.Owner.list.Remove(node);
            Selection.list.Remove(node);
            if (focusedNode == node || (focusedNode != null && focusedNode.HasAsParent(node))) FocusedNode = null;
            RefreshView();
        }
        public void DeleteSelectedNodes() { foreach (var n in Selection.ToList()) DeleteNode(n); }
        public void ClearNodes() { Nodes.list.Clear(); Selection.list.Clear(); focusedNode = null; RefreshView(); }
        public void BeginUnboundLoad() { BeginUpdate(); }
        public void EndUnboundLoad() { EndUpdate(); }
        public void BeginUpdate() { updateCount++; }
        public void EndUpdate() { if (--updateCount <= 0) { updateCount = 0; RefreshView(); } }
        public void BeginInit() { updateCount++; }
        public void EndInit() { EndUpdate(); }
        public void SetNodeIndex(TreeListNode node, int index)
        {
            var l = node.Owner.list;
            l.Remove(node);
            l.Insert(Math.Max(0, Math.Min(index, l.Count)), node);
            RefreshView();
        }
        public int GetNodeIndex(TreeListNode node) { return node.Owner.IndexOf(node); }
        public TreeListNode MoveNode(TreeListNode node, TreeListNode destinationNode, bool moveToChildren = false, int index = -1)
        {
            node.Owner.list.Remove(node);
            var owner = destinationNode == null ? Nodes : moveToChildren || node.ParentNode == destinationNode ? destinationNode.nodes : destinationNode.Owner;
            node.Owner = owner;
            if (index < 0 || index > owner.list.Count) owner.list.Add(node); else owner.list.Insert(index, node);
            RefreshView();
            return node;
        }

        // ---- finding ----
        public IEnumerable<TreeListNode> AllNodes() { return Flatten(Nodes, false); }
        private IEnumerable<TreeListNode> Flatten(TreeListNodes nodes, bool onlyExpanded)
        {
            foreach (var n in nodes.list)
            {
                yield return n;
                if ((!onlyExpanded || n.Expanded) && n.childrenLoaded)
                    foreach (var c in Flatten(n.nodes, onlyExpanded)) yield return c;
            }
        }
        public TreeListNode FindNodeByID(int id) { return AllNodes().FirstOrDefault(n => n.Id == id); }
        public TreeListNode FindNodeByFieldValue(string fieldName, object value) { return AllNodes().FirstOrDefault(n => Equals(GetNodeValue(n, fieldName), value)); }
        public TreeListNode FindNodeByKeyID(object keyId) { var pd = props?.Find(KeyFieldName ?? "", false); return pd == null ? null : AllNodes().FirstOrDefault(n => n.record != null && Equals(pd.GetValue(n.record), keyId)); }
        public List<TreeListNode> GetAllCheckedNodes() { return AllNodes().Where(n => n.Checked).ToList(); }
        public TreeListNode GetNodeByVisibleIndex(int index) { return index >= 0 && index < shown.Count ? shown[index] : null; }
        public int GetVisibleIndexByNode(TreeListNode node) { return shown.IndexOf(node); }
        public TreeListColumn GetSortColumn(int index) { return sortColumns[index]; }
        public void ClearSorting() { ClearSortingCore(); RefreshView(); }
        private void ClearSortingCore() { foreach (var c in sortColumns) c.ClearSortSilent(); sortColumns.Clear(); }
        public void FilterNodes() { RefreshView(); }
        public void ClearColumnsFilter() { ActiveFilter.Clear(); }
        public List<TreeListNode> GetNodeList() { return AllNodes().ToList(); }

        // ---- expand, check, focus, selection ----
        internal void SetExpanded(TreeListNode node, bool value)
        {
            if (value)
            {
                var e = new BeforeExpandEventArgs(node);
                BeforeExpand?.Invoke(this, e);
                if (!e.CanExpand) return;
                node.SetExpandedCore(true);
                RefreshView();
                AfterExpand?.Invoke(this, new NodeEventArgs(node));
            }
            else
            {
                var e = new BeforeCollapseEventArgs(node);
                BeforeCollapse?.Invoke(this, e);
                if (!e.CanCollapse) return;
                node.SetExpandedCore(false);
                RefreshView();
                AfterCollapse?.Invoke(this, new NodeEventArgs(node));
            }
        }
        public void ExpandAll() { BeginUpdate(); foreach (var n in AllNodes().ToList()) n.Expanded = true; EndUpdate(); }
        public void CollapseAll() { BeginUpdate(); foreach (var n in AllNodes().ToList()) n.Expanded = false; EndUpdate(); }
        public void ExpandToLevel(int level) { BeginUpdate(); foreach (var n in AllNodes().ToList()) n.Expanded = n.Level < level; EndUpdate(); }
        // A check set in code raises no Before/AfterCheckNode: DevExpress raises those for the user's clicks only (CheckByUser).
        public void SetNodeCheckState(TreeListNode node, CheckState state, bool recursive = false)
        {
            node.CheckState = state;
            if (recursive) foreach (var c in node.Nodes) SetNodeCheckState(c, state, true);
            InvalidateNodes();
        }
        private void CheckByUser(TreeListNode node, CheckState state)
        {
            var e = new CheckNodeEventArgs(node, node.CheckState, state);
            BeforeCheckNode?.Invoke(this, e);
            if (!e.CanCheck) return;
            SetNodeCheckState(node, e.State, OptionsBehavior.AllowRecursiveNodeChecking);
            AfterCheckNode?.Invoke(this, new NodeEventArgs(node));
        }
        public TreeListNode FocusedNode
        {
            get { return focusedNode; }
            set
            {
                if (value == focusedNode) return;
                var old = focusedNode;
                focusedNode = value;
                for (var p = value?.ParentNode; p != null; p = p.ParentNode) if (!p.Expanded) { p.SetExpandedCore(true); RefreshView(); }
                SyncFocus();
                FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, value));
                if (value != null) AfterFocusNode?.Invoke(this, new NodeEventArgs(value));
            }
        }
        public void SetFocusedNode(TreeListNode node) { FocusedNode = node; }
        public void SelectNode(TreeListNode node) { if (node != null && !Selection.Contains(node)) { Selection.list.Add(node); SyncSelection(); } }
        public void UnselectNode(TreeListNode node) { if (Selection.list.Remove(node)) SyncSelection(); }
        public void SelectAll() { Selection.list.Clear(); Selection.list.AddRange(shown); SyncSelection(); }
        public void ClearSelection() { Selection.list.Clear(); SyncSelection(); }
        public void BeginSelection() { }
        public void EndSelection() { }
        private void SyncSelection()
        {
            syncing = true;
            grid.ClearSelection();
            foreach (var n in Selection.list) { int i = shown.IndexOf(n); if (i >= 0 && i < grid.RowCount) grid.Rows[i].Selected = true; }
            syncing = false;
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
        public int TopVisibleNodeIndex
        {
            get { return Math.Max(0, grid.FirstDisplayedScrollingRowIndex); }
            set { if (value >= 0 && value < grid.RowCount) { grid.FirstDisplayedScrollingRowIndex = value; TopVisibleNodeIndexChanged?.Invoke(this, EventArgs.Empty); } }
        }
        public void MakeNodeVisible(TreeListNode node) { int i = shown.IndexOf(node); if (i >= 0 && !grid.Rows[i].Displayed) TopVisibleNodeIndex = i; }
        public void EndCurrentEdit() { grid.EndEdit(); }
        public void CloseEditor() { grid.EndEdit(); }
        public void PostEditor() { grid.EndEdit(); }

        // ---- view ----
        internal void LayoutChanged() { columnsDirty = true; RefreshView(); }
        internal void InvalidateNodes() { grid.Invalidate(); }
        public void InvalidateNode(TreeListNode node) { int i = shown.IndexOf(node); if (i >= 0 && i < grid.RowCount) grid.InvalidateRow(i); }
        public void InvalidateColumnHeader(TreeListColumn column) { grid.Invalidate(); }
        public void InvalidateSummaryFooterPanel() { grid.Invalidate(); }
        public void RefreshNode(TreeListNode node) { InvalidateNode(node); }
        private TreeListNode NodeAt(int row) { return row >= 0 && row < shown.Count ? shown[row] : null; }
        private TreeListColumn ColumnAt(int index) { return index >= 0 && index < grid.Columns.Count ? grid.Columns[index].Tag as TreeListColumn : null; }
        internal int DisplayedRowCount() { return grid.DisplayedRowCount(false); }
        internal Rectangle ColumnBounds(TreeListColumn c) { foreach (DataGridViewColumn gc in grid.Columns) if (gc.Tag == c) return grid.GetColumnDisplayRectangle(gc.Index, false); return Rectangle.Empty; }

        internal void RefreshView()
        {
            if (updateCount > 0) return;
            shown = VisibleChildren(Nodes).ToList();
            syncing = true;
            try
            {
                if (columnsDirty)
                {
                    columnsDirty = false;
                    grid.Columns.Clear();
                    foreach (var c in Columns.Where(x => x.Visible).OrderBy(x => x.VisibleIndex))
                    {
                        var gc = new DataGridViewTextBoxColumn
                        {
                            Tag = c, Name = c.Name, HeaderText = c.OptionsColumn.ShowCaption ? c.Caption : "", ToolTipText = c.ToolTip, Width = Math.Max(5, c.Width),
                            MinimumWidth = Math.Max(2, c.MinWidth), SortMode = DataGridViewColumnSortMode.Programmatic, Frozen = c.Fixed == DevExpress.XtraGrid.Columns.FixedStyle.Left,
                            ReadOnly = !(OptionsBehavior.Editable && !OptionsBehavior.ReadOnly && c.OptionsColumn.AllowEdit && !c.OptionsColumn.ReadOnly),
                        };
                        gc.FillWeight = gc.Width;
                        grid.Columns.Add(gc);
                    }
                }
                grid.ColumnHeadersVisible = OptionsView.ShowColumns;
                grid.RowHeadersVisible = OptionsView.ShowIndicator;
                grid.MultiSelect = OptionsSelection.MultiSelect;
                if (RowHeight > 0) grid.RowTemplate.Height = RowHeight;
                grid.RowCount = 0;
                if (grid.Columns.Count > 0) grid.RowCount = shown.Count;
                foreach (DataGridViewColumn gc in grid.Columns)
                {
                    var c = (TreeListColumn)gc.Tag;
                    gc.HeaderCell.SortGlyphDirection = c.SortOrder;
                    // Auto width may be switched off after the columns were made (the client's tree helpers do so).
                    var mode = OptionsView.AutoWidth ? DataGridViewAutoSizeColumnMode.Fill : DataGridViewAutoSizeColumnMode.None;
                    if (gc.AutoSizeMode != mode) { gc.AutoSizeMode = mode; if (mode == DataGridViewAutoSizeColumnMode.None) gc.Width = Math.Max(5, c.Width); }
                }
            }
            finally { syncing = false; }
            SyncFocus();
            grid.Invalidate();
        }
        private IEnumerable<TreeListNode> VisibleChildren(TreeListNodes nodes)
        {
            IEnumerable<TreeListNode> items = nodes.list.Where(n => n.Visible && IsShownByFilter(n));
            if (sortColumns.Count > 0) items = items.OrderBy(n => n, Comparer<TreeListNode>.Create(CompareNodes)).ToList();
            foreach (var n in items)
            {
                yield return n;
                if (n.Expanded) foreach (var c in VisibleChildren(n.Nodes)) yield return c;
            }
        }
        private bool IsShownByFilter(TreeListNode n)
        {
            bool fit = IsFitFilter(n);
            if (CustomRowFilter == null) return fit;
            var e = new CustomRowFilterEventArgs(n, fit);
            CustomRowFilter(this, e);
            return e.Handled ? e.Visible : fit;
        }
        private bool IsFitFilter(TreeListNode n)
        {
            Func<string, object> value = f => GetNodeValue(n, f);
            Func<string, string> text = f => GetNodeDisplayText(n, f);
            if (filterCriteria != null && !filterCriteria.Fit(value, text)) return false;
            foreach (var c in ActiveFilter.columns.Values) if (!c.Fit(value, text)) return false;
            return true;
        }
        private int CompareNodes(TreeListNode a, TreeListNode b)
        {
            foreach (var c in sortColumns)
            {
                object v1 = GetNodeValue(a, c), v2 = GetNodeValue(b, c);
                int r;
                if (c.SortMode == DevExpress.XtraGrid.ColumnSortMode.Custom && CustomColumnSort != null)
                {
                    var e = new CustomColumnSortEventArgs(a, b, c, v1, v2, c.SortOrder);
                    CustomColumnSort(this, e);
                    r = e.Result;
                }
                else r = ColumnView.CompareValues(v1, v2);
                if (r != 0) return c.SortOrder == SortOrder.Descending ? -r : r;
            }
            return a.Owner.IndexOf(a).CompareTo(b.Owner.IndexOf(b));
        }
        private void SyncFocus()
        {
            if (syncing) return;
            int i = focusedNode == null ? -1 : shown.IndexOf(focusedNode);
            syncing = true;
            try
            {
                if (i < 0 || grid.Columns.Count == 0 || i >= grid.RowCount) { grid.ClearSelection(); return; }
                if (grid.CurrentCell == null || grid.CurrentCell.RowIndex != i) grid.CurrentCell = grid.Rows[i].Cells[grid.CurrentCell?.ColumnIndex ?? 0];
                if (!OptionsSelection.MultiSelect) { grid.ClearSelection(); grid.Rows[i].Selected = true; Selection.list.Clear(); Selection.list.Add(focusedNode); }
            }
            catch (InvalidOperationException) { }
            finally { syncing = false; }
        }

        public TreeListHitInfo CalcHitInfo(Point pt)
        {
            var hi = new TreeListHitInfo { MousePoint = pt };
            var ht = grid.HitTest(pt.X, pt.Y);
            switch (ht.Type)
            {
                case DataGridViewHitTestType.Cell:
                    hi.Node = NodeAt(ht.RowIndex); hi.Column = ColumnAt(ht.ColumnIndex); hi.HitInfoType = HitInfoType.Cell;
                    if (ht.ColumnIndex == 0 && hi.Node != null)
                    {
                        int x = pt.X - ht.ColumnX - hi.Node.Level * Indent;
                        if (x >= 0 && x < Indent && hi.Node.HasChildren) hi.HitInfoType = HitInfoType.Button;
                        else if (OptionsView.ShowCheckBoxes && x >= Indent && x < 2 * Indent) hi.HitInfoType = HitInfoType.NodeCheckBox;
                    }
                    break;
                case DataGridViewHitTestType.RowHeader: hi.Node = NodeAt(ht.RowIndex); hi.HitInfoType = HitInfoType.RowIndicator; break;
                case DataGridViewHitTestType.ColumnHeader: hi.Column = ColumnAt(ht.ColumnIndex); hi.HitInfoType = HitInfoType.Column; break;
                default:
                    hi.HitInfoType = grid.ClientRectangle.Contains(pt) ? HitInfoType.Empty : HitInfoType.None;
                    int first = Math.Max(0, grid.FirstDisplayedScrollingRowIndex);
                    for (int i = first; i < Math.Min(grid.RowCount, first + grid.DisplayedRowCount(true)); i++)
                    {
                        var r = grid.GetRowDisplayRectangle(i, false);
                        if (pt.Y >= r.Top && pt.Y < r.Bottom) hi.Node = NodeAt(i);
                    }
                    break;
            }
            return hi;
        }
        private void OnCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            var n = NodeAt(e.RowIndex);
            if (n == null || e.ColumnIndex != 0 || e.Button != MouseButtons.Left) return;
            int x = e.X - n.Level * Indent;
            if (x >= 0 && x < Indent && n.HasChildren) n.Expanded = !n.Expanded;
            else if (OptionsView.ShowCheckBoxes && x >= Indent && x < 2 * Indent)
                CheckByUser(n, n.CheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked);
        }

        private AppearanceObject CellAppearance(TreeListNode n, TreeListColumn c)
        {
            var a = new AppearanceObject();
            a.Assign(Appearance.Row);
            if (c.AppearanceCell.Options.UseForeColor) a.ForeColor = c.AppearanceCell.ForeColor;
            if (c.AppearanceCell.Options.UseBackColor) a.BackColor = c.AppearanceCell.BackColor;
            if (c.AppearanceCell.Options.UseFont) a.Font = c.AppearanceCell.Font;
            if (c.AppearanceCell.Options.UseTextOptions) { a.TextOptions.HAlignment = c.AppearanceCell.TextOptions.HAlignment; a.Options.UseTextOptions = true; }
            NodeCellStyle?.Invoke(this, new GetCustomNodeCellStyleEventArgs(n, c, a));
            return a;
        }
        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var n = NodeAt(e.RowIndex); var c = ColumnAt(e.ColumnIndex);
            if (n == null || c == null) return;
            var a = CellAppearance(n, c);
            if (a.Options.UseBackColor && !a.BackColor.IsEmpty) e.CellStyle.BackColor = a.BackColor;
            if (a.Options.UseForeColor && !a.ForeColor.IsEmpty) e.CellStyle.ForeColor = a.ForeColor;
            if (a.Options.UseFont) e.CellStyle.Font = a.Font;
            if (a.Options.UseTextOptions)
                e.CellStyle.Alignment = a.TextOptions.HAlignment == HorzAlignment.Far ? DataGridViewContentAlignment.MiddleRight
                    : a.TextOptions.HAlignment == HorzAlignment.Center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft;
            int pad = e.ColumnIndex == 0 ? (n.Level + 1) * Indent + (OptionsView.ShowCheckBoxes ? Indent : 0) : 0;
            e.CellStyle.Padding = new Padding(pad, 0, 0, 0);
        }
        private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            var cache = new GraphicsCache(e.Graphics);
            var c = ColumnAt(e.ColumnIndex);
            if (e.RowIndex == -1)
            {
                if (c != null && CustomDrawColumnHeader != null)
                {
                    var h = new CustomDrawColumnHeaderEventArgs(cache, e.CellBounds, c.AppearanceHeader, c, () => e.Paint(e.ClipBounds, DataGridViewPaintParts.All));
                    CustomDrawColumnHeader(this, h);
                    e.Handled = h.Handled;
                }
                return;
            }
            var n = NodeAt(e.RowIndex);
            if (n == null || c == null) return;
            bool sel = (e.State & DataGridViewElementStates.Selected) != 0;
            var a = new AppearanceObject { BackColor = sel ? e.CellStyle.SelectionBackColor : e.CellStyle.BackColor, ForeColor = sel ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor, Font = e.CellStyle.Font };
            var text = Convert.ToString(e.FormattedValue);
            var args = new CustomDrawNodeCellEventArgs(cache, e.CellBounds, a, n, c, GetNodeValue(n, c), text);
            // The row's background (the selection's in a selected row) is under what a handler draws.
            e.Paint(e.ClipBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border | DataGridViewPaintParts.SelectionBackground);
            CustomDrawNodeCell?.Invoke(this, args);
            if (args.Handled) { e.Handled = true; return; }
            if (e.ColumnIndex != 0 && args.CellText == text) return;
            var r = e.CellBounds;
            int x = r.X;
            if (e.ColumnIndex == 0)
            {
                x += n.Level * Indent;
                var ind = new CustomDrawNodeIndentEventArgs(cache, new Rectangle(r.X, r.Y, x - r.X, r.Height), a, n);
                CustomDrawNodeIndent?.Invoke(this, ind);
                if (n.HasChildren)
                {
                    var box = new Rectangle(x + 4, r.Y + (r.Height - 9) / 2, 9, 9);
                    e.Graphics.DrawRectangle(Pens.Gray, box);
                    e.Graphics.DrawLine(Pens.Black, box.Left + 2, box.Top + 4, box.Right - 2, box.Top + 4);
                    if (!n.Expanded) e.Graphics.DrawLine(Pens.Black, box.Left + 4, box.Top + 2, box.Left + 4, box.Bottom - 2);
                }
                x += Indent;
                if (OptionsView.ShowCheckBoxes)
                {
                    CheckBoxRenderer.DrawCheckBox(e.Graphics, new Point(x + 2, r.Y + (r.Height - 13) / 2), n.CheckState == CheckState.Checked ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal
                        : n.CheckState == CheckState.Indeterminate ? System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
                    x += Indent;
                }
            }
            var tr = new Rectangle(x, r.Y, Math.Max(0, r.Right - x), r.Height);
            var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | (e.CellStyle.Alignment == DataGridViewContentAlignment.MiddleRight ? TextFormatFlags.Right : e.CellStyle.Alignment == DataGridViewContentAlignment.MiddleCenter ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
            TextRenderer.DrawText(e.Graphics, args.CellText, a.Font, tr, a.ForeColor, flags);
            e.Handled = true;
        }

        internal void BestFitColumn(TreeListColumn c)
        {
            int w = TextRenderer.MeasureText(c.Caption ?? "", Font).Width + 20;
            foreach (var n in shown) w = Math.Max(w, TextRenderer.MeasureText(GetNodeDisplayText(n, c), Font).Width + 10 + (c.VisibleIndex == 0 ? (n.Level + 1) * Indent : 0));
            c.Width = w;
            foreach (DataGridViewColumn gc in grid.Columns) if (gc.Tag == c) gc.Width = w;
        }
        public void BestFitColumns() { foreach (var c in Columns.Where(x => x.Visible)) BestFitColumn(c); }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (loaded) return;
            loaded = true;
            Load?.Invoke(this, EventArgs.Empty);
        }

        // ---- layout and export ----
        public void SaveLayoutToXml(string file) { SaveLayoutToXml(file, null); }
        public void SaveLayoutToXml(string file, OptionsLayoutBase options)
        {
            new System.Xml.Linq.XElement("Layout", Columns.Select(c => new System.Xml.Linq.XElement("Column", new System.Xml.Linq.XAttribute("Name", c.Name ?? ""),
                new System.Xml.Linq.XAttribute("VisibleIndex", c.VisibleIndex), new System.Xml.Linq.XAttribute("Width", c.Width)))).Save(file);
        }
        public void RestoreLayoutFromXml(string file) { using (var s = File.OpenRead(file)) RestoreLayoutFromStream(s); }
        public void RestoreLayoutFromStream(Stream stream, OptionsLayoutBase options) { RestoreLayoutFromStream(stream); }
        public void RestoreLayoutFromStream(Stream stream)
        {
            var x = System.Xml.Linq.XElement.Load(stream);
            BeginUpdate();
            foreach (var e in x.Elements("Column"))
            {
                var c = Columns.ColumnByName((string)e.Attribute("Name"));
                if (c == null) continue;
                c.VisibleIndex = (int)e.Attribute("VisibleIndex");
                c.Width = (int)e.Attribute("Width");
            }
            columnsDirty = true;
            EndUpdate();
        }
        public void ExportToCsv(string fileName, object options = null)
        {
            var cols = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
            DevExpress.Data.TextExport.Write(fileName, cols.Select(c => c.Caption).ToArray(), cols.Select(c => c.FieldName).ToArray(),
                shown.Select(n => cols.Select(c => (object)GetNodeDisplayText(n, c)).ToArray()), options, ",");
        }
    }

    public delegate void VirtualTreeGetChildNodesEventHandler(object sender, VirtualTreeGetChildNodesInfo e);
    public delegate void VirtualTreeGetCellValueEventHandler(object sender, VirtualTreeGetCellValueInfo e);
}
