// Stand-in for DevExpress XtraTreeList event arguments, enums and hit info (written from the callers, no vendor code).
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public enum FilterPopupMode { Default, List, CheckedList, Date }
    public enum HitInfoType { None, Empty, Cell, Column, ColumnEdge, ColumnPanel, Button, ExpandButton, ToggleExpandButton, RowIndicator, Row, SelectImage, StateImage, PreviewButton, RightEdgeCell, FilterPanel, Footer, SummaryFooter, TotalSummary, NodeCheckBox }
    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }
    public enum TreeListMultiSelectMode { RowSelect, CellSelect }
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }
    public enum AutoFilterCondition { Default, Like, Equals, Contains, BeginsWith }
    public enum TreeListState { DragTargetNodes = -1, Regular, Editing, ColumnSizing, ColumnDragging, NodeDragging, Selection }
    public enum DragNodesMode { None, Single, Multiple }
    public enum DropNodesMode { Default, Standard, Advanced }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; private set; }
    }
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { OldNode = oldNode; }
        public TreeListNode OldNode { get; private set; }
    }

    public class BeforeExpandEventArgs : NodeEventArgs
    {
        public BeforeExpandEventArgs(TreeListNode node) : base(node) { }
        public bool CanExpand { get; set; } = true;
    }
    public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);

    public class BeforeCollapseEventArgs : NodeEventArgs
    {
        public BeforeCollapseEventArgs(TreeListNode node) : base(node) { }
        public bool CanCollapse { get; set; } = true;
    }
    public delegate void BeforeCollapseEventHandler(object sender, BeforeCollapseEventArgs e);

    public class CheckNodeEventArgs : NodeEventArgs
    {
        public CheckNodeEventArgs(TreeListNode node, CheckState prevState, CheckState state) : base(node) { PrevState = prevState; State = state; }
        public CheckState PrevState { get; private set; }
        public CheckState State { get; set; }
        public bool CanCheck { get; set; } = true;
    }
    public delegate void CheckNodeEventHandler(object sender, CheckNodeEventArgs e);

    public class GetCustomNodeCellStyleEventArgs : NodeEventArgs
    {
        public GetCustomNodeCellStyleEventArgs(TreeListNode node, TreeListColumn column, AppearanceObject appearance) : base(node) { Column = column; Appearance = appearance; }
        public TreeListColumn Column { get; private set; }
        public AppearanceObject Appearance { get; private set; }
    }
    public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);

    public class CustomDrawNodeCellEventArgs : CustomDrawEventArgs
    {
        public CustomDrawNodeCellEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node, TreeListColumn column, object cellValue, string cellText)
            : base(cache, bounds, appearance) { Node = node; Column = column; CellValue = cellValue; CellText = cellText; }
        public TreeListNode Node { get; private set; }
        public TreeListColumn Column { get; private set; }
        public object CellValue { get; private set; }
        public string CellText { get; set; }
    }
    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);

    public class CustomDrawNodeIndentEventArgs : CustomDrawEventArgs
    {
        public CustomDrawNodeIndentEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node) : base(cache, bounds, appearance) { Node = node; }
        public TreeListNode Node { get; private set; }
    }
    public delegate void CustomDrawNodeIndentEventHandler(object sender, CustomDrawNodeIndentEventArgs e);

    public class CustomDrawFooterCellEventArgs : CustomDrawEventArgs
    {
        public CustomDrawFooterCellEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListColumn column, string text) : base(cache, bounds, appearance) { Column = column; Text = text; }
        public TreeListColumn Column { get; private set; }
        public string Text { get; set; }
    }
    public delegate void CustomDrawFooterCellEventHandler(object sender, CustomDrawFooterCellEventArgs e);

    public class CustomDrawEmptyAreaEventArgs : CustomDrawEventArgs
    {
        public CustomDrawEmptyAreaEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, Rectangle emptyRows) : base(cache, bounds, appearance) { EmptyRows = emptyRows; }
        /// <summary>The area below the last row.</summary>
        public Rectangle EmptyRows { get; private set; }
    }

    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);
    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(TreeListNode node, TreeListColumn column, object value, string displayText) { Node = node; Column = column; Value = value; DisplayText = displayText; }
        public TreeListNode Node { get; private set; }
        public TreeListColumn Column { get; private set; }
        public object Value { get; private set; }
        public string DisplayText { get; set; }
    }

    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(TreeListNode node1, TreeListNode node2, TreeListColumn column, object value1, object value2, SortOrder sortOrder)
        { Node1 = node1; Node2 = node2; Column = column; Value1 = value1; Value2 = value2; SortOrder = sortOrder; }
        public TreeListNode Node1 { get; private set; }
        public TreeListNode Node2 { get; private set; }
        public TreeListColumn Column { get; private set; }
        public object Value1 { get; private set; }
        public object Value2 { get; private set; }
        public object RowObject1 { get { return Node1?.TreeList?.GetDataRecordByNode(Node1); } }
        public object RowObject2 { get { return Node2?.TreeList?.GetDataRecordByNode(Node2); } }
        public SortOrder SortOrder { get; private set; }
        public int Result { get; set; }
    }

    public class CustomRowFilterEventArgs : NodeEventArgs
    {
        public CustomRowFilterEventArgs(TreeListNode node, bool isFitDefaultFilter) : base(node) { IsFitDefaultFilter = isFitDefaultFilter; Visible = isFitDefaultFilter; }
        /// <summary>Whether the node passes the tree's own filter.</summary>
        public bool IsFitDefaultFilter { get; private set; }
        public bool Visible { get; set; }
        public bool Handled { get; set; }
    }

    public class ColumnChangedEventArgs : EventArgs
    {
        public ColumnChangedEventArgs(TreeListColumn column) { Column = column; }
        public TreeListColumn Column { get; private set; }
    }
    public delegate void ColumnChangedEventHandler(object sender, ColumnChangedEventArgs e);

    public class CellValueChangedEventArgs : NodeEventArgs
    {
        public CellValueChangedEventArgs(TreeListNode node, TreeListColumn column, object value) : base(node) { Column = column; Value = value; }
        public TreeListColumn Column { get; private set; }
        public object Value { get; private set; }
    }

    public class GetCustomSummaryValueEventArgs : EventArgs
    {
        public GetCustomSummaryValueEventArgs(TreeListColumn column, TreeListNodes nodes) { Column = column; Nodes = nodes; }
        public TreeListColumn Column { get; private set; }
        public TreeListNodes Nodes { get; private set; }
        public bool IsSummaryFooter { get { return true; } }
        public object CustomValue { get; set; }
    }
    public delegate void GetCustomSummaryValueEventHandler(object sender, GetCustomSummaryValueEventArgs e);

    public class GetStateImageEventArgs : NodeEventArgs
    {
        public GetStateImageEventArgs(TreeListNode node) : base(node) { }
        public int NodeImageIndex { get; set; } = -1;
    }
    public delegate void GetStateImageEventHandler(object sender, GetStateImageEventArgs e);

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(TreeListHitInfo hitInfo, DXPopupMenu menu, Point point) { HitInfo = hitInfo; Menu = menu; Point = point; }
        public TreeListHitInfo HitInfo { get; private set; }
        public DXPopupMenu Menu { get; set; }
        public Point Point { get; private set; }
        public bool Allow { get; set; } = true;
    }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class TreeListHitTest
    {
        public HitInfoType HitInfoType { get; internal set; }
        /// <summary>The row under the point, null off the rows.</summary>
        public DevExpress.XtraTreeList.ViewInfo.RowInfo RowInfo { get; internal set; }
        public TreeListColumn Column { get; internal set; }
        public TreeListNode Node { get; internal set; }
        public Point MousePoint { get; internal set; }
    }

    public class TreeListHitInfo
    {
        public HitInfoType HitInfoType { get; set; }
        public TreeListNode Node { get; set; }
        public TreeListColumn Column { get; set; }
        public Point MousePoint { get; set; }
        public TreeListHitTest HitTest { get { return new TreeListHitTest { HitInfoType = HitInfoType, RowInfo = Node == null ? null : new DevExpress.XtraTreeList.ViewInfo.RowInfo(Node), Column = Column, Node = Node, MousePoint = MousePoint }; } }
        public bool InRow { get { return Node != null; } }
        public bool InRowCell { get { return HitInfoType == HitInfoType.Cell; } }
        public bool InColumn { get { return HitInfoType == HitInfoType.Column; } }
    }

    public class VirtualTreeGetCellValueInfo
    {
        public VirtualTreeGetCellValueInfo(object node, TreeListColumn column) { Node = node; Column = column; }
        public object Node { get; private set; }
        public TreeListColumn Column { get; private set; }
        public object CellData { get; set; }
    }
    public class VirtualTreeGetChildNodesInfo
    {
        public VirtualTreeGetChildNodesInfo(object node) { Node = node; }
        public object Node { get; private set; }
        public IList Children { get; set; }
    }
    public class VirtualTreeSetCellValueInfo
    {
        public VirtualTreeSetCellValueInfo(object node, TreeListColumn column, object oldCellData, object newCellData) { Node = node; Column = column; OldCellData = oldCellData; NewCellData = newCellData; }
        public object Node { get; private set; }
        public TreeListColumn Column { get; private set; }
        public object OldCellData { get; private set; }
        public object NewCellData { get; set; }
        public bool Cancel { get; set; }
    }

    public static class TreeListDragExtensions
    {
        /// <summary>Where a drag over the tree would drop: the node under the mouse.</summary>
        public static DXDragEventArgs GetDXDragEventArgs(this DragEventArgs e, TreeList tree)
        {
            var hi = tree.CalcHitInfo(tree.PointToClient(new Point(e.X, e.Y)));
            return new DXDragEventArgs(e, hi.Node);
        }
    }
    public class DXDragEventArgs
    {
        public DXDragEventArgs(DragEventArgs e, TreeListNode targetNode) { Args = e; TargetNode = targetNode; }
        public DragEventArgs Args { get; private set; }
        public TreeListNode TargetNode { get; private set; }
        public IDataObject Data { get { return Args.Data; } }
        public DragDropEffects Effect { get { return Args.Effect; } set { Args.Effect = value; } }
    }
}

namespace DevExpress.XtraTreeList.ViewInfo
{
    using DevExpress.XtraTreeList.Columns;

    public class ColumnInfo
    {
        public TreeListColumn Column { get; internal set; }
        /// <summary>Position of the column among the shown columns, left to right.</summary>
        public int CellIndex { get; internal set; }
        public Rectangle Bounds { get; internal set; }
    }
    public class TreeListViewInfo
    {
        private readonly TreeList tree;
        internal TreeListViewInfo(TreeList tree) { this.tree = tree; }
        public int VisibleRowCount { get { return tree.DisplayedRowCount(); } }
        public ColumnInfoCollection ColumnsInfo
        {
            get
            {
                var r = new ColumnInfoCollection();
                foreach (var c in tree.Columns.Where(x => x.Visible).OrderBy(x => x.VisibleIndex)) r.Add(new ColumnInfo { Column = c, Bounds = tree.ColumnBounds(c), CellIndex = r.Count });
                return r;
            }
        }
        public TreeListHitTest GetHitTest(Point pt) { return tree.CalcHitInfo(pt).HitTest; }
    }
    public class RowInfo
    {
        internal RowInfo(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; private set; }
    }
    public class ColumnInfoCollection : System.Collections.ObjectModel.Collection<ColumnInfo>
    {
        public ColumnInfo this[TreeListColumn column] { get { foreach (var i in this) if (i.Column == column) return i; return null; } }
        public ColumnInfoCollection Columns { get { return this; } }
    }
    public class TreeListCellToolTipInfo
    {
        public TreeListCellToolTipInfo(TreeListNode node, TreeListColumn column, object obj) { Node = node; Column = column; Object = obj; }
        public TreeListNode Node { get; private set; }
        public TreeListColumn Column { get; private set; }
        public object Object { get; private set; }
    }
}
