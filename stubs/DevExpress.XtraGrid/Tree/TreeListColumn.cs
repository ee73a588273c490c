// Stand-in for DevExpress XtraTreeList columns and nodes (written from the callers, no vendor code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Data
{
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool AllowShowHide { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool FixedWidth { get; set; }
        public bool ShowCaption { get; set; } = true;
        public bool AllowMoveToCustomizationForm { get; set; } = true;
    }

    public class TreeListOptionsColumnFilter
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowAutoFilter { get; set; } = true;
        public FilterPopupMode FilterPopupMode { get; set; }
        public AutoFilterCondition AutoFilterCondition { get; set; }
    }

    public class TreeListColumn
    {
        private bool visible;
        private int visibleIndex = -1;
        private SortOrder sortOrder;
        internal TreeList tree;
        public string Name { get; set; } = "";
        public string FieldName { get; set; } = "";
        public string Caption { get; set; } = "";
        public string ToolTip { get; set; }
        public object Tag { get; set; }
        public int Width { get; set; } = 75;
        public int MinWidth { get; set; } = 20;
        public int ImageIndex { get; set; } = -1;
        public DevExpress.XtraGrid.Columns.FixedStyle Fixed { get; set; }
        public ColumnFilterMode FilterMode { get; set; }
        public ColumnSortMode SortMode { get; set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public DevExpress.XtraTreeList.Data.UnboundColumnType UnboundType { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public FormatInfo Format { get; } = new FormatInfo();
        public AppearanceObjectEx AppearanceCell { get; } = new AppearanceObjectEx();
        public AppearanceObjectEx AppearanceHeader { get; } = new AppearanceObjectEx();
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public TreeListOptionsColumnFilter OptionsFilter { get; } = new TreeListOptionsColumnFilter();
        public SummaryItemType SummaryFooter { get; set; } = SummaryItemType.None;
        public string SummaryFooterStrFormat { get; set; }
        public bool AllNodesSummary { get; set; }
        public TreeList TreeList { get { return tree; } }
        public int AbsoluteIndex { get { return tree == null ? -1 : tree.Columns.IndexOf(this); } }
        public bool Visible
        {
            get { return visible; }
            set { if (visible == value) return; visible = value; visibleIndex = value ? (tree == null ? 0 : tree.Columns.Count(c => c.Visible) - 1) : -1; tree?.LayoutChanged(); }
        }
        public int VisibleIndex { get { return visibleIndex; } set { visibleIndex = value; visible = value >= 0; tree?.LayoutChanged(); } }
        internal void VisibleIndexSilent(int index) { visibleIndex = index; }
        public SortOrder SortOrder
        {
            get { return sortOrder; }
            set { sortOrder = value; if (tree == null) return; tree.sortColumns.Remove(this); if (value != SortOrder.None) tree.sortColumns.Add(this); tree.RefreshView(); }
        }
        public int SortIndex { get { return tree == null ? -1 : tree.sortColumns.IndexOf(this); } }
        internal void ClearSortSilent() { sortOrder = SortOrder.None; }
        public void BestFit() { tree?.BestFitColumn(this); }
        public override string ToString() { return Caption; }
    }

    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        private readonly TreeList tree;
        public TreeListColumnCollection(TreeList tree) { this.tree = tree; }
        public TreeListColumn this[string fieldName] { get { return ColumnByFieldName(fieldName); } }
        public TreeListColumn ColumnByFieldName(string fieldName) { return this.FirstOrDefault(c => c.FieldName == fieldName); }
        public TreeListColumn ColumnByName(string name) { return this.FirstOrDefault(c => c.Name == name); }
        public TreeListColumn Add() { var c = new TreeListColumn(); Add(c); return c; }
        public TreeListColumn Insert(int index) { var c = new TreeListColumn(); Insert(Math.Max(0, Math.Min(index, Count)), c); return c; }
        public TreeListColumn AddField(string fieldName) { var c = new TreeListColumn { FieldName = fieldName, Caption = fieldName }; Add(c); return c; }
        public TreeListColumn AddVisible(string fieldName, string caption = null) { var c = AddField(fieldName); c.Caption = caption ?? fieldName; c.Visible = true; return c; }
        public void AddRange(TreeListColumn[] columns) { foreach (var c in columns) Add(c); }
        protected override void InsertItem(int index, TreeListColumn item) { base.InsertItem(index, item); item.tree = tree; tree.LayoutChanged(); }
        protected override void RemoveItem(int index) { this[index].tree = null; base.RemoveItem(index); tree.LayoutChanged(); }
        protected override void ClearItems() { foreach (var c in this) c.tree = null; base.ClearItems(); tree.LayoutChanged(); }
    }

    /// <summary>A column's filter: a filter string over the tree's fields and the text shown for it.</summary>
    public class TreeListColumnFilterInfo
    {
        public TreeListColumnFilterInfo(string filterString, string displayText) { FilterString = filterString; DisplayText = displayText; }
        public string FilterString { get; private set; }
        public string DisplayText { get; private set; }
    }

    public class CustomDrawColumnHeaderEventArgs : DevExpress.XtraGrid.Views.Base.CustomDrawEventArgs
    {
        public CustomDrawColumnHeaderEventArgs(DevExpress.Utils.Drawing.GraphicsCache cache, System.Drawing.Rectangle bounds, AppearanceObject appearance, TreeListColumn column, Action draw) : base(cache, bounds, appearance)
        { Column = column; Caption = column?.Caption; CaptionRect = bounds; defaultDraw = draw; ObjectArgs = new DevExpress.Utils.Drawing.ObjectInfoArgs { Bounds = bounds, Cache = cache }; Painter = new DevExpress.Utils.Drawing.ObjectPainter(); }
        public TreeListColumn Column { get; private set; }
        public string Caption { get; set; }
        public System.Drawing.Rectangle CaptionRect { get; set; }
        public bool HotTrack { get; set; }
        public DevExpress.Utils.Drawing.ObjectInfoArgs ObjectArgs { get; private set; }
        public DevExpress.Utils.Drawing.ObjectPainter Painter { get; private set; }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    using DevExpress.XtraTreeList.Columns;

    public class TreeListNode
    {
        private static int nextId;
        private bool expanded;
        internal TreeListNodes nodes;
        internal object record;
        internal readonly Dictionary<TreeListColumn, object> values = new Dictionary<TreeListColumn, object>();
        internal bool childrenLoaded = true;
        public TreeListNode(int id, TreeListNodes owner) { Id = id; Owner = owner; nodes = new TreeListNodes(owner?.TreeList, this); }
        internal TreeListNode(TreeListNodes owner) : this(nextId++, owner) { }
        public int Id { get; private set; }
        public TreeListNodes Owner { get; internal set; }
        public TreeList TreeList { get { return Owner?.TreeList; } }
        public TreeListNode ParentNode { get { return Owner?.ParentNode; } }
        public TreeListNodes Nodes { get { if (!childrenLoaded) { childrenLoaded = true; TreeList?.LoadVirtualChildren(this); } return nodes; } }
        private bool hasChildren;
        public bool HasChildren { get { return hasChildren || Nodes.Count > 0; } set { hasChildren = value; } }
        public int Level { get { return ParentNode == null ? 0 : ParentNode.Level + 1; } }
        public object Tag { get; set; }
        public bool Visible { get; set; } = true;
        private CheckState checkState;
        /// <summary>With the tree's CheckBoxFieldName, a node's check is read from and written to that field of its record.</summary>
        public CheckState CheckState
        {
            get { var checkField = TreeList?.CheckBoxField(this); return checkField == null || checkState == CheckState.Indeterminate ? checkState : (bool)checkField.GetValue(record) ? CheckState.Checked : CheckState.Unchecked; }
            set { checkState = value; var checkField = TreeList?.CheckBoxField(this); if (checkField != null && value != CheckState.Indeterminate) checkField.SetValue(record, value == CheckState.Checked); }
        }
        public bool Checked { get { return CheckState == CheckState.Checked; } set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; TreeList?.InvalidateNodes(); } }
        public bool Selected { get { return TreeList != null && TreeList.Selection.Contains(this); } }
        public bool Focused { get { return TreeList != null && TreeList.FocusedNode == this; } }
        public TreeListNode FirstNode { get { return Nodes.FirstNode; } }
        public TreeListNode LastNode { get { return Nodes.LastNode; } }
        public TreeListNode NextNode { get { int i = Owner.IndexOf(this); return i + 1 < Owner.Count ? Owner[i + 1] : null; } }
        public TreeListNode PrevNode { get { int i = Owner.IndexOf(this); return i > 0 ? Owner[i - 1] : null; } }
        public TreeListNode RootNode { get { return ParentNode == null ? this : ParentNode.RootNode; } }
        public bool Expanded
        {
            get { return expanded; }
            set { if (expanded != value) { if (TreeList != null) TreeList.SetExpanded(this, value); else expanded = value; } }
        }
        internal void SetExpandedCore(bool value) { expanded = value; }
        public void Expand() { Expanded = true; }
        public void Collapse() { Expanded = false; }
        public void ExpandAll() { Expanded = true; foreach (var n in Nodes) n.ExpandAll(); }
        public bool HasAsParent(TreeListNode node) { for (var p = ParentNode; p != null; p = p.ParentNode) if (p == node) return true; return false; }
        public object GetValue(object column) { return TreeList?.GetNodeValue(this, column); }
        public void SetValue(object column, object value) { TreeList?.SetNodeValue(this, column, value); }
        public string GetDisplayText(object column) { return TreeList?.GetNodeDisplayText(this, column) ?? ""; }
        public object this[object column] { get { return GetValue(column); } set { SetValue(column, value); } }
    }

    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        internal readonly List<TreeListNode> list = new List<TreeListNode>();
        public TreeListNodes(TreeList treeList, TreeListNode parentNode = null) { TreeList = treeList; ParentNode = parentNode; }
        public TreeList TreeList { get; internal set; }
        public TreeListNode ParentNode { get; private set; }
        public int Count { get { return list.Count; } }
        public TreeListNode this[int index] { get { return list[index]; } }
        public TreeListNode FirstNode { get { return list.FirstOrDefault(); } }
        public TreeListNode LastNode { get { return list.LastOrDefault(); } }
        public int IndexOf(TreeListNode node) { return list.IndexOf(node); }
        public bool Contains(TreeListNode node) { return list.Contains(node); }
        public TreeListNode Add(object nodeData) { return TreeList.AppendNode(nodeData, ParentNode); }
        public void Remove(TreeListNode node) { TreeList?.DeleteNode(node); }
        public void Clear() { foreach (var n in list.ToList()) Remove(n); }
        public IEnumerator<TreeListNode> GetEnumerator() { return list.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);
}

namespace DevExpress.XtraTreeList.Nodes.Operations { internal static class NamespaceMarker { } }
namespace DevExpress.XtraTreeList.Handler { internal static class NamespaceMarker { } }
