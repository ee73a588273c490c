// Stand-in for DevExpress XtraGrid event arguments, handlers and hit info (written from the callers, no vendor code).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle; }
        public int PrevFocusedRowHandle { get; private set; }
        public int FocusedRowHandle { get; private set; }
    }
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class FocusedRowObjectChangedEventArgs : EventArgs
    {
        public FocusedRowObjectChangedEventArgs(int rowHandle, object row) { RowHandle = rowHandle; FocusedRowHandle = rowHandle; Row = row; }
        public int RowHandle { get; private set; }
        public int FocusedRowHandle { get; private set; }
        public object Row { get; private set; }
    }
    public delegate void FocusedRowObjectChangedEventHandler(object sender, FocusedRowObjectChangedEventArgs e);

    public class FocusedColumnChangedEventArgs : EventArgs
    {
        public FocusedColumnChangedEventArgs(GridColumn prev, GridColumn focused) { PrevFocusedColumn = prev; FocusedColumn = focused; }
        public GridColumn PrevFocusedColumn { get; private set; }
        public GridColumn FocusedColumn { get; private set; }
    }
    public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);

    public class ColumnEventArgs : EventArgs
    {
        public ColumnEventArgs(GridColumn column) { Column = column; }
        public GridColumn Column { get; private set; }
    }
    public delegate void ColumnEventHandler(object sender, ColumnEventArgs e);

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) { RowHandle = rowHandle; Column = column; Value = value; }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object Value { get; private set; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(GridColumn column, int listSourceRowIndex, object value, string displayText) { Column = column; ListSourceRowIndex = listSourceRowIndex; Value = value; DisplayText = displayText; }
        public GridColumn Column { get; private set; }
        public int ListSourceRowIndex { get; private set; }
        public object Value { get; private set; }
        public string DisplayText { get; set; }
        public bool IsForGroupRow { get { return false; } }
    }
    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

    public class CustomColumnDataEventArgs : EventArgs
    {
        public CustomColumnDataEventArgs(GridColumn column, int listSourceRowIndex, object row, object value, bool isGetData) { Column = column; ListSourceRowIndex = listSourceRowIndex; Row = row; Value = value; IsGetData = isGetData; }
        public GridColumn Column { get; private set; }
        public int ListSourceRowIndex { get; private set; }
        public object Row { get; private set; }
        public object Value { get; set; }
        public bool IsGetData { get; private set; }
        public bool IsSetData { get { return !IsGetData; } }
    }
    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);

    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(GridColumn column, object value1, object value2, int row1, int row2, object rowObject1, object rowObject2, ColumnSortOrder sortOrder)
        { Column = column; Value1 = value1; Value2 = value2; ListSourceRowIndex1 = row1; ListSourceRowIndex2 = row2; RowObject1 = rowObject1; RowObject2 = rowObject2; SortOrder = sortOrder; }
        public GridColumn Column { get; private set; }
        public object Value1 { get; private set; }
        public object Value2 { get; private set; }
        public int ListSourceRowIndex1 { get; private set; }
        public int ListSourceRowIndex2 { get; private set; }
        public object RowObject1 { get; private set; }
        public object RowObject2 { get; private set; }
        public ColumnSortOrder SortOrder { get; private set; }
        public int Result { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    public class RowFilterEventArgs : EventArgs
    {
        public RowFilterEventArgs(int listSourceRow, bool visible) { ListSourceRow = listSourceRow; Visible = visible; }
        public int ListSourceRow { get; private set; }
        public bool Visible { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void RowFilterEventHandler(object sender, RowFilterEventArgs e);

    /// <summary>Arguments of the custom-draw events: where to draw, with what, and whether the handler drew it.</summary>
    public class CustomDrawEventArgs : EventArgs
    {
        internal Action defaultDraw;
        public CustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance) { Cache = cache; Bounds = bounds; Appearance = appearance; }
        public GraphicsCache Cache { get; private set; }
        public Graphics Graphics { get { return Cache.Graphics; } }
        public Rectangle Bounds { get; private set; }
        public AppearanceObject Appearance { get; private set; }
        public bool Handled { get; set; }
        public void DefaultDraw() { defaultDraw?.Invoke(); Handled = true; }
    }

    public class RowCellCustomDrawEventArgs : CustomDrawEventArgs
    {
        public RowCellCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, int rowHandle, GridColumn column, object cellValue, string displayText)
            : base(cache, bounds, appearance) { RowHandle = rowHandle; Column = column; CellValue = cellValue; DisplayText = displayText; }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object CellValue { get; private set; }
        public string DisplayText { get; set; }
        internal DevExpress.XtraGrid.Views.Grid.GridCellInfo cell;
        public DevExpress.XtraGrid.Views.Grid.GridCellInfo Cell
        {
            get { return cell ?? (cell = new DevExpress.XtraGrid.Views.Grid.GridCellInfo { RowHandle = RowHandle, Column = Column, Bounds = Bounds, value = CellValue, displayText = DisplayText }); }
        }
    }
    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    public class FooterCellCustomDrawEventArgs : CustomDrawEventArgs
    {
        public FooterCellCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, GridColumn column, FooterCellInfoArgs info)
            : base(cache, bounds, appearance) { Column = column; Info = info; }
        public GridColumn Column { get; private set; }
        public FooterCellInfoArgs Info { get; private set; }
    }

    public class FooterCellInfoArgs : ObjectInfoArgs
    {
        public string DisplayText { get; set; }
        public object Value { get; set; }
        public GridSummaryItem SummaryItem { get; set; }
    }

    public class StringFormats
    {
        public static StringFormat DrawGridCell { get { return new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap }; } }
        public static StringFormat Far { get { return new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center }; } }
    }

    public class GridMenuCreatorEventArgs : EventArgs { }
    public class BarItemLink { }
}

namespace DevExpress.XtraGrid.Views.Base.ViewInfo
{
    public class BaseViewInfo { }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    using DevExpress.XtraGrid.Views.Base;

    public enum GridMultiSelectMode { RowSelect, CellSelect, CheckBoxRowSelect }
    public enum RowVisibleState { Hidden, Visible, Partially }
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
    public enum GridMenuType { User, Column, Group, Summary, Row }

    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, object cellValue, AppearanceObject appearance) { RowHandle = rowHandle; Column = column; CellValue = cellValue; Appearance = appearance; }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object CellValue { get; private set; }
        public AppearanceObject Appearance { get; private set; }
    }
    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    public class RowStyleEventArgs : EventArgs
    {
        public RowStyleEventArgs(int rowHandle, AppearanceObject appearance) { RowHandle = rowHandle; Appearance = appearance; }
        public int RowHandle { get; private set; }
        public AppearanceObject Appearance { get; private set; }
        public bool HighPriority { get; set; }
    }
    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);

    public class RowClickEventArgs : DXMouseEventArgs
    {
        public RowClickEventArgs(MouseEventArgs me, int rowHandle) : base(me.Button, me.Clicks, me.X, me.Y, me.Delta) { RowHandle = rowHandle; }
        public int RowHandle { get; private set; }
    }

    public class RowCellClickEventArgs : DXMouseEventArgs
    {
        public RowCellClickEventArgs(MouseEventArgs me, int rowHandle, GridColumn column, object cellValue) : base(me.Button, me.Clicks, me.X, me.Y, me.Delta) { RowHandle = rowHandle; Column = column; CellValue = cellValue; }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object CellValue { get; private set; }
    }
    public delegate void RowCellClickEventHandler(object sender, RowCellClickEventArgs e);

    public class ColumnHeaderCustomDrawEventArgs : CustomDrawEventArgs
    {
        public ColumnHeaderCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, GridColumn column, HeaderObjectInfoArgs info, Action draw)
            : base(cache, bounds, appearance) { Column = column; Info = info; Painter = new HeaderObjectPainter(draw); defaultDraw = draw; }
        public GridColumn Column { get; private set; }
        public HeaderObjectInfoArgs Info { get; private set; }
        public HeaderObjectPainter Painter { get; private set; }
        public void DrawCheckBox(GraphicsCache cache, Rectangle bounds, bool check) { CheckBoxRenderer.DrawCheckBox(cache.Graphics, bounds.Location, check ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal); }
    }
    public delegate void ColumnHeaderCustomDrawEventHandler(object sender, ColumnHeaderCustomDrawEventArgs e);

    public class HeaderObjectInfoArgs : ObjectInfoArgs
    {
        public string Caption { get; set; }
        public Rectangle CaptionRect { get; set; }
        public GridColumn Column { get; set; }
    }

    /// <summary>Draws a header the default way (the host grid's own header painting).</summary>
    public class HeaderObjectPainter
    {
        private readonly Action draw;
        public HeaderObjectPainter(Action draw) { this.draw = draw; }
        public void DrawObject(ObjectInfoArgs info) { draw?.Invoke(); }
    }

    public class RowIndicatorCustomDrawEventArgs : CustomDrawEventArgs
    {
        public RowIndicatorCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, int rowHandle)
            : base(cache, bounds, appearance) { RowHandle = rowHandle; Info = new IndicatorObjectInfoArgs { Bounds = bounds, Cache = cache, IsRowIndicator = rowHandle >= 0 }; }
        public int RowHandle { get; private set; }
        public IndicatorObjectInfoArgs Info { get; private set; }
    }
    public delegate void RowIndicatorCustomDrawEventHandler(object sender, RowIndicatorCustomDrawEventArgs e);

    public class IndicatorObjectInfoArgs : ObjectInfoArgs
    {
        public string DisplayText { get; set; }
        public bool IsRowIndicator { get; set; }
    }

    public delegate void FooterCellCustomDrawEventHandler(object sender, FooterCellCustomDrawEventArgs e);

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(GridHitInfo hitInfo, DXPopupMenu menu, Point point) { HitInfo = hitInfo; Menu = menu; Point = point; }
        public GridHitInfo HitInfo { get; private set; }
        public DXPopupMenu Menu { get; set; }
        public Point Point { get; private set; }
        public GridMenuType MenuType { get { return HitInfo.InColumnPanel ? GridMenuType.Column : HitInfo.InRow ? GridMenuType.Row : GridMenuType.User; } }
        public bool Allow { get; set; } = true;
    }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class CustomRowCellEditEventArgs : EventArgs
    {
        public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem item) { RowHandle = rowHandle; Column = column; RepositoryItem = item; }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public RepositoryItem RepositoryItem { get; set; }
    }
    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

    public class GridCellInfo
    {
        private DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo viewInfo;
        internal object value;
        internal string displayText;
        internal bool HasViewInfo { get { return viewInfo != null; } }
        /// <summary>What the cell's editor shows; a custom-draw handler may change it, and the cell is then drawn from it.</summary>
        public DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo ViewInfo
        {
            get
            {
                if (viewInfo != null) return viewInfo;
                var item = Column?.ColumnEdit;
                viewInfo = item is RepositoryItemButtonEdit b ? new DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo(b) : new DevExpress.XtraEditors.ViewInfo.TextEditViewInfo(item);
                viewInfo.Bounds = Bounds;
                viewInfo.EditValue = value;
                viewInfo.SetDisplayText(displayText);
                return viewInfo;
            }
        }
        public int RowHandle { get; set; }
        public GridColumn Column { get; set; }
        public Rectangle Bounds { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    using DevExpress.XtraGrid.Views.Grid;

    public enum GridHitTest { None, Column, ColumnEdge, ColumnFilterButton, ColumnButton, ColumnPanel, RowIndicator, Row, RowCell, RowPreview, RowEdge, EmptyRow, EmptyGridSpace, Footer, FooterCell, FilterPanel, GroupPanel, GroupPanelColumn, ViewCaption, TopNewRow, BottomNewRow }

    public class GridHitInfo : DevExpress.XtraGrid.Views.Base.BaseHitInfo
    {
        public GridHitTest HitTest { get; set; }
        public int RowHandle { get; set; } = int.MinValue;
        public GridColumn Column { get; set; }
        public Point HitPoint { get; set; }
        public bool InRow { get { return HitTest == GridHitTest.Row || HitTest == GridHitTest.RowCell || HitTest == GridHitTest.RowIndicator; } }
        public bool InRowCell { get { return HitTest == GridHitTest.RowCell; } }
        public bool InColumn { get { return HitTest == GridHitTest.Column; } }
        public bool InColumnPanel { get { return HitTest == GridHitTest.Column || HitTest == GridHitTest.ColumnPanel; } }
        public bool InFooter { get { return HitTest == GridHitTest.Footer || HitTest == GridHitTest.FooterCell; } }
        public bool IsValid { get { return HitTest != GridHitTest.None; } }
    }

    public delegate void RowClickEventHandler(object sender, RowClickEventArgs e);

    /// <summary>What the view shows now: its visible rows and column widths.</summary>
    public class GridViewInfo : DevExpress.XtraGrid.Views.Base.ViewInfo.BaseViewInfo
    {
        private readonly GridView view;
        internal GridViewInfo(GridView view) { this.view = view; }
        public GridRowInfoCollection RowsInfo { get { var r = new GridRowInfoCollection(); foreach (var h in view.DisplayedRowHandles()) r.Add(new GridDataRowInfo { RowHandle = h }); return r; } }
        public int CalcColumnBestWidth(GridColumn column) { return view.CalcBestWidth(column); }
        public void RecalcColumnWidthes() { }
    }
    public class GridRowInfo { public int RowHandle { get; set; } }
    public class GridDataRowInfo : GridRowInfo { }
    public class GridRowInfoCollection : System.Collections.ObjectModel.Collection<GridRowInfo> { }
}

namespace DevExpress.XtraGrid.Views.Grid.EditForm.Helpers { internal static class NamespaceMarker { } } // callers import this namespace; it needs a type to exist
namespace DevExpress.XtraGrid.Menu { internal static class NamespaceMarker { } } // callers import this namespace; it needs a type to exist
namespace DevExpress.XtraGrid.Scrolling { internal static class NamespaceMarker { } } // callers import this namespace; it needs a type to exist
namespace DevExpress.XtraGrid.Export { internal static class NamespaceMarker { } } // callers import this namespace; it needs a type to exist
namespace DevExpress.XtraGrid.Views.Layout { internal static class NamespaceMarker { } } // callers import this namespace; it needs a type to exist
namespace DevExpress.XtraGrid.Views.Layout.ViewInfo { internal static class NamespaceMarker { } } // callers import this namespace; it needs a type to exist
namespace DevExpress.XtraGrid.Views.Layout.Events { internal static class NamespaceMarker { } } // callers import this namespace; it needs a type to exist
namespace DevExpress.XtraGrid.Views.Card { internal static class NamespaceMarker { } } // callers import this namespace; it needs a type to exist
namespace DevExpress.XtraGrid.Views.BandedGrid { internal static class NamespaceMarker { } } // callers import this namespace; it needs a type to exist
