/*
 * Implements an owner-drawn Windows Forms grid that shows rows from a data source under column
 * headers, with a row-header strip, an optional summary row, scrolling, row selection, column
 * resizing and relocation by drag, sorting and JSON save and restore of column layout.
 * ComputeLayout divides the client area into the rectangles held in LayoutInfoData, and
 * LayoutScrollBars then takes space for the scroll bars and sets their ranges; Draw paints into an
 * off-screen buffer using those rectangles. Most changes do not repaint at once: they set
 * requireComputeLayout or requireInvalidate, and a 50 ms timer applies both, layout first. Scroll
 * position is kept twice, as pixel offsets (VerticalOffset, HorizontalOffset, NegativeOffset) and
 * as first shown row and column indexes, and the scrolling methods update both together. Mouse
 * gestures run as a small state machine in the TableControlOperators bit flags: mouse down and
 * move set them, and mouse up or leave clears them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Linq;

using CyvaNix.Common;
using CyvaNix.Log;
using LanroVik.TableControl.Element;
using LanroVik.TableControl.Data;
using LanroVik.TableControl.Utils;
using LanroVik.TableControl.Model;
using Newtonsoft.Json;
using LanroVik.Core;
namespace LanroVik.TableControl
{
    /// <summary>
    /// Painting is fully custom: the control erases nothing itself and draws every pixel in Draw.
    /// Rows, columns and cells are addressed by integer handles, with -1 meaning none throughout.
    /// </summary>
    public class TableControl : Control
    {
        #region events
        /// <summary>
        /// Each key is a distinct object used only for its identity, so that each public event
        /// keeps its delegate in the inherited Events list under its own entry; two events sharing
        /// one key would share handlers.
        /// </summary>
        private static readonly Object CellFormattingDisplayTextEventKey = new Object();
        private static readonly Object RowCellStyleEventKey = new Object();
        private static readonly Object RowCellCustomDrawEventKey = new Object();
        private static readonly Object CustomSummaryCalculateEventKey = new Object();
        private static readonly Object StartSortingEventKey = new Object();
        private static readonly Object CustomSortEventKey = new Object();
        private static readonly Object EscSortingEventKey = new Object();
        private static readonly Object EndSortingEventKey = new Object();
        private static readonly Object ManualColumnPositionChangedKey = new Object();
        private static readonly Object ManualColumnWidthChangedKey = new Object();

        private static readonly Object TopRowChangedKey = new Object();
        private static readonly Object FocusedRowChangedKey = new Object();
        #endregion

        #region const parameters
        /// <summary>
        /// Half-width and height in pixels of the V-shaped marker drawn at the top of the insertion
        /// line while a column is dragged to a new position.
        /// </summary>
        private const int relocateTranggleH = 7;
        private const int relocateTranggleW = 7;

        /// <summary>
        /// Starting thickness of both scroll bars; the vertical one uses its value as a width.
        /// </summary>
        private const int horizScrollBarDefaultHeight = 15;
        private const int vertScrollBarDefaultHeight = 15;
        /// <summary>
        /// Distance in pixels from a header edge inside which CalcHitInfo reports a resize hit
        /// instead of a plain header hit; BestFitColumn also adds its DPI-scaled value to a sorted
        /// column's header width to leave room for the sort arrow.
        /// </summary>
        private const int ColumnResizeZone = 10;
        /// <summary>
        /// Horizontal drag distance from the mouse-down point that turns a press on a header into a
        /// column relocate, so a slightly shaky click still sorts instead of moving the column.
        /// </summary>
        private const int ColumnRelocateMoveZone = 6;
        #endregion

        #region operators const
        /// <summary>
        /// Bit masks for TableControlOperators. Each is a distinct power of two so several can be
        /// set at once, and indexing the BitVector32 with a mask returns true only when all of that
        /// mask's bits are set.
        /// </summary>
        private const int TableControlOperators_ColWidthResize = 1;
        private const int TableControlOperators_ColPositionRelocate = 2;
        private const int TableControlOperators_ColPositionInsert = 4;
        private const int TableControlOperators_RowSelect = 8;

        /// <summary>
        /// RowHeadersResize marks a drag of the row-header width, FlagMouseDown marks that a mouse
        /// button is held, and SetCursor records that the cursor has been swapped to the sizing
        /// cursor and must be put back later.
        /// </summary>
        private const int TableControlOperators_RowHeadersResize = 0x0100;
        private const int TableControlOperators_FlagMouseDown = 0x40;
        private const int TableControlOperators_SetCursor = 0x1000000;
        /// <summary>
        /// Combines the drag operations that own the mouse; MouseOptBehaviorIsActive tests for any
        /// of them so that a header click does not sort and a new relocate does not start while one
        /// is running.
        /// </summary>
        private const int TableControlOperators_MouseOptMask = 
            TableControlOperators_ColWidthResize
            | TableControlOperators_ColPositionRelocate
            | TableControlOperators_RowHeadersResize;

        /// <summary>
        /// Handle of the column being resized or relocated, or -1 when no column drag is in
        /// progress.
        /// </summary>
        private int trackColHandle = -1;

        /// <summary>
        /// Mouse X where a column or row-header resize began; the width change on release is the
        /// release X minus this value.
        /// </summary>
        private int trackColHandleX = -1;
        /// <summary>
        /// Column after which a relocated column would be inserted; -1 means in front of the first
        /// column.
        /// </summary>
        private int targetColHandleLeft = -1;
        /// <summary>
        /// X of the vertical guide line shown while resizing; PaintTable draws it only when this is
        /// not -1.
        /// </summary>
        private int currentRresizeColHandleX = -1;
        /// <summary>
        /// Previous guide line X, kept so UpdateColumnResize can invalidate the strip where the old
        /// line was drawn.
        /// </summary>
        private int lastCurrentRresizeColHandleX = -1;
        /// <summary>
        /// X of the floating header shadow during a relocate; -1 means no shadow is drawn.
        /// </summary>
        private int lastColumnShadowX = -1;
        /// <summary>
        /// X of the last mouse press, reset to -1 when the state is cleared; it drives both the
        /// relocate start threshold and the left/right direction test in IsRelocateLeft.
        /// </summary>
        private int lastMouseDownX = -1;

        /// <summary>
        /// Holds the mouse-operation bits defined above; cleared mostly in ResetStateInfo and the
        /// End methods.
        /// </summary>
        private BitVector32 TableControlOperators = new BitVector32(0);

        /// <summary>
        /// Row and column that a Shift-click range extends from; updated only by clicks made
        /// without Shift.
        /// </summary>
        private int anchorRowHandle = -1;
        private int anchorCellRandle = -1;

        /// <summary>
        /// Row where a drag selection started and the row it currently reaches (-1 until the drag
        /// leaves the start row); OnMouseMoveRowSelect uses both to select or deselect only the
        /// rows that changed.
        /// </summary>
        private int trackRowHandle = -1;
        private int trackRowHandleEnd = -1;
        /// <summary>
        /// Handles added whenever SetRowSelected selects a row and removed when it deselects one;
        /// ClearMulSelectedRowIndexes uses it to undo selections, and HasMulSelectedRow reads more
        /// than one entry as a multiple selection.
        /// </summary>
        private List<int> mulSelectedRowIndexes = new List<int>();

        /// <summary>
        /// Fires every 50 ms for the control's whole life and performs any pending layout or
        /// repaint, so many change requests in a burst cost one layout and one paint.
        /// </summary>
        private Timer invalidateTimer;
        private bool requireInvalidate;
        private bool requireComputeLayout;
        private Cursor lastCursor;
        /// <summary>
        /// Runs only during a column relocate, every 300 ms, to auto-scroll the columns while the
        /// cursor is held outside the column area.
        /// </summary>
        private Timer scrollTimer;

        #endregion

        #region dataMember about appearance

        /// <summary>
        /// Fills the whole clip area before anything else is drawn; BackgroundColor reads and
        /// writes this brush's color directly.
        /// </summary>
        private SolidBrush backgroundBrush = new SolidBrush(Color.Black);
        [DefaultValue(typeof(Color), "96, 96, 96")]
        public Color SortArrowColor { get; set; } = Color.FromArgb(96, 96, 96);
        #endregion

        #region datamember about Layout
        /// <summary>
        /// Layout inputs read by ComputeLayout; changing them takes effect on the next layout pass.
        /// </summary>
        private int columnHeadersHeight = 25;
        private bool columnHeaderVisible = true;

        private int rowHeadersWidth =40;
        private bool rowHeaderVisible = true;
        #endregion

        #region dataMember about state
        /// <summary>
        /// All three start at -1, meaning nothing focused or hovered.
        /// </summary>
        private int focusedRowHandle = -1;
        private int hoverTrackColHandle= -1;
        private int focusedCellHandle = -1;
        [DefaultValue(25)]
        public int DataRowHeight { get; set;} = 25;

        /// <summary>
        /// Single argument objects reused for every TopRowChanged and FocusedRowChanged raise;
        /// SetArgs overwrites old and new values each time, so a handler that keeps a reference
        /// will later see different values.
        /// </summary>
        private RowChangedEventArgs topRowChangedEventArgs = new RowChangedEventArgs(-1, -1);
        private RowChangedEventArgs focusedRowChangedEventArgs = new RowChangedEventArgs(-1, -1);
        #endregion
        #region dataMember about behavior
        [DefaultValue(ScrollBars.Both)]
        public ScrollBars ScrollBars { get; set; } = ScrollBars.Both;
        /// <summary>
        /// Behaviour switches read by the mouse and layout code; their setters only store the value
        /// and request nothing.
        /// </summary>
        private bool allowColumnRelocate = true;
        private bool allowRowHeadersWidthResize;
        private bool multiSelect;
        private bool displaySummary;
        private LanroVik.TableControl.Element.TableColumnSortInfoCollection sortInfo;
        [DefaultValue(true)]
        public bool DrawColumnHeaderLine { get; set; } = true;
        #endregion
        /// <summary>
        /// Fits every column that allows best fit to its header and visible cell text, but never
        /// narrows a column.
        /// </summary>
        public bool BestFitColumnsContentWidth()
        {
            return BestFitColumns(true, true);
        }

        /// <summary>
        /// Returns true when at least one column's width changed; columns with AllowBestFit false
        /// are left alone because forceBestFit is not passed.
        /// </summary>
        public bool BestFitColumns(bool calcHeader = true, bool onlyIncreaseWidth = false)
        {
            bool hasChanged = false;
            foreach (TableColumn column in Columns)
            {
                if (BestFitColumn(column, calcHeader, onlyIncreaseWidth))
                {
                    hasChanged = true;
                }
            }
            this.RequireInvalidate();
            return hasChanged;
        }

        /// <summary>
        /// Fits every column, including those with AllowBestFit false, and may shrink them;
        /// addWidth is added only for columns that allow best fit, as BestFitColumn applies it only
        /// in that case.
        /// </summary>
        public void BestFitAllColumns(int addWidth = 0)
        {
            foreach (var column in Columns)
            {
                BestFitColumn(column, true, false, true, addWidth);
            }
            this.RequireInvalidate();

        }
        
        /// <summary>
        /// Out-of-range handles return false with no repaint; otherwise the fit is forced and may
        /// narrow the column.
        /// </summary>
        public bool BestFitColumn(int colHandle, bool calcHeader)
        {
            if (colHandle < 0 || colHandle >= Columns.Count)
            {
                return false;
            }
            bool r = BestFitColumn(Columns[colHandle], calcHeader, false, true);
            RequireInvalidate();
            return r;
        }

        /// <summary>
        /// Sizes one column from its header text and the text of the rows now in view only, so rows
        /// scrolled out of sight do not affect the result. Returns whether the width changed.
        /// </summary>
        public bool BestFitColumn(TableColumn column, bool calcHeader, bool onlyIncreaseWidth, bool forceBestFit = false, int addWidth = 0)
        {
            if (!column.AllowBestFit && !forceBestFit)
            {
                return false;
            }
            // With no rows the width is left unchanged, even when the header text alone would need
            // more room.
            if (this.Rows.RowCount == 0)
            {
                return false;
            }
            using (Graphics g = CreateGraphics())
            {
                // 计算当前显示的行数
                int rowCount = this.DisplayRowCount;
                // The loop runs from the top row to top plus DisplayRowCount, capped at the last
                // row. For example, top 10 with 5 rows shown and 100 rows measures rows 10 through
                // 15.
                int firstDisplayedScrollRowIndex = FirstDisplayedScrollRowIndex;
                int maxRowHandle = Math.Min(firstDisplayedScrollRowIndex + rowCount, this.Rows.RowCount - 1);

                // Font used for body text; the header text below is measured with the header
                // appearance font instead.
                int orgWidth = column.ColumnWidth;
                int width = 0;
                Font font = column.GetCellFont();
                if (calcHeader)
                {
                    // The measured float width is truncated and one pixel added so the text is not
                    // clipped by rounding.
                    width = (int)g.MeasureString(column.ColumnText, column.AppearanceHeader.Font).Width + 1;
                    // Sorted columns draw an arrow in the header, so their header width gets the
                    // resize-zone width on top.
                    if (column.SortOrder != SortOrder.None)
                    {
                        width += Win32Helper.GetDpiAwareX(ColumnResizeZone);
                    }
                }
                // Padding is applied only to columns that allow best fit, so a forced fit of any
                // other column gets no padding.
                if (column.AllowBestFit)
                {
                    width += addWidth;
                }
                for (int rowHandle = firstDisplayedScrollRowIndex; rowHandle <= maxRowHandle; rowHandle++)
                {
                    // Guards against a negative top row index, which appears while no data source
                    // has been laid out yet.
                    if (rowHandle >= 0 && rowHandle < this.Rows.RowCount)
                    {
                        TableDataRow row = this.Rows[rowHandle];
                        // The text comes only from the CellFormattingDisplayText handlers,
                        // starting from an empty string with a null value; with no handler every
                        // measured text is empty.
                        string displayText = this.OnCellFormattingDisplayText(row.RowHandle, row.ListSourceIndex, column, null, string.Empty);
                        // Each candidate width is truncated plus one pixel like the header, and
                        // the largest of header and cells wins.
                        SizeF newDisplaySize = g.MeasureString(displayText, font);
                        int newWidth = (int)newDisplaySize.Width + 1;
                        if (newWidth > width)
                        {
                            width = newWidth;
                        }
                    }
                }

                // Example: a 120 px column whose content needs 90 px stays 120 when only
                // increasing, and becomes 90 otherwise.
                width = onlyIncreaseWidth ? Math.Max(orgWidth, width) : width;
                bool hasChanged = (width != column.ColumnWidth);
                column.ColumnWidth = width;
                return hasChanged;
            }
        }
        #region public property

        #region metadata
        /// <summary>
        /// Reads and writes the color of the brush used to fill the background.
        /// </summary>
        public Color BackgroundColor
        {
            get
            {
                return backgroundBrush.Color;
            }
            set
            {
                backgroundBrush.Color = value;
            }
        }

        private int borderWidth;
        /// <summary>
        /// Inner border thickness; ComputeLayout insets every area by it and Draw outlines the
        /// control with it when above zero. The setter requests no layout, so the new value shows
        /// after the next layout pass.
        /// </summary>
        public int BorderWidth
        {
            get
            {
                return borderWidth;
            }
            set
            {
                borderWidth = value;
            }
        }

        private ToolTipController toolTipController;
        /// <summary>
        /// Created in the constructor and disposed in Dispose; the setter replaces the instance
        /// without disposing the old one.
        /// </summary>
        public ToolTipController ToolTipController
        {
            get
            {
                return toolTipController;
            }
            set
            {
                toolTipController = value;
            }
        }

        private TableControl.LayoutInfoData layoutData;
        /// <summary>
        /// Created on first access so that layout can be read before the first ComputeLayout; all
        /// rectangles start empty.
        /// </summary>
        internal TableControl.LayoutInfoData LayoutData
        {
            get
            {
                if (layoutData == null)
                {
                    layoutData = new TableControl.LayoutInfoData();
                }
                return layoutData;
            }
        }

        [AttributeProvider(typeof(IListSource))
            , RefreshProperties(RefreshProperties.Repaint), DefaultValue("(none)")
            , TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
        public Object DataSource
        {
            get
            {
                return dataSource;
            }
            set
            {
                dataSource = value;
                dsManager.SetDataSource(dataSource);
                this.OnDataSourceChanged(EventArgs.Empty);
            }
        }


        [Browsable(false)]
        public int RowCount
        {
            get { return this.Rows.RowCount; }
        }

        /// <summary>
        /// True only when more than one row is tracked in mulSelectedRowIndexes.
        /// </summary>
        internal bool HasMulSelectedRow
        {
            get { return this.mulSelectedRowIndexes != null && this.mulSelectedRowIndexes.Count > 1; }
        }
        /// <summary>
        /// Created in the constructor and maps between row handles and indexes in the bound list,
        /// including any order set by sorting through Record.
        /// </summary>
        internal DataSourceManager dsManager;
        private Object dataSource;

        private LanroVik.TableControl.Element.TableAppearances appearances;

        /// <summary>
        /// Set up once by InitAppearances; only the fonts are disposed with the control.
        /// </summary>
        public LanroVik.TableControl.Element.TableAppearances Appearances
        {
            get { return appearances; }
        }

        #endregion
        #region property decorate  LeftUp Column Header area

        private LanroVik.TableControl.Element.TableLeftTopHeaderCell leftTopHeaderCell;
        /// <summary>
        /// Created on first access and tied back to this control as owner so it can read its
        /// appearance when painting.
        /// </summary>
        public LanroVik.TableControl.Element.TableLeftTopHeaderCell LeftTopHeaderCell
        {
            get
            {
                if (leftTopHeaderCell == null)
                {
                    leftTopHeaderCell = new TableLeftTopHeaderCell();
                    leftTopHeaderCell.Owner = this;
                }
                return leftTopHeaderCell;
            }
        }

        private LanroVik.TableControl.Element.TableColumnCollection columns;

        /// <summary>
        /// Created on first access; the constructor touches it to subscribe to CollectionChanged,
        /// so adding or removing columns always requests a layout and rebuilds rows.
        /// </summary>
        public LanroVik.TableControl.Element.TableColumnCollection Columns
        {
            get
            {
                if (columns == null)
                {
                    columns = new LanroVik.TableControl.Element.TableColumnCollection(this);
                }
                return columns;
            }
        }

        [DefaultValue(25)]
        public int ColumnHeadersHeight
        {
            get { return columnHeadersHeight; }
            set { columnHeadersHeight = value; }
        }

        [DefaultValue(true)]
        public bool ColumnHeaderVisible
        {
            get { return columnHeaderVisible; }
            set { columnHeaderVisible = value; }
        }

        /// <summary>
        /// Uses the focused cell handle as a column index, so it follows header clicks and
        /// Left/Right key moves.
        /// </summary>
        public LanroVik.TableControl.Element.TableColumn FocusColumn
        {
            get { return Columns[FocusedCellHandle]; }
        }
        #endregion

        #region property decoration data cell rows

        private LanroVik.TableControl.Element.TableDataRowCollection rows;
        /// <summary>
        /// Created on first access; row objects are rebuilt wholesale by RefreshRows from the data
        /// source count.
        /// </summary>
        public LanroVik.TableControl.Element.TableDataRowCollection Rows
        {
            get
            {
                if (rows == null)
                {
                    rows = new LanroVik.TableControl.Element.TableDataRowCollection(this);
                }
                return rows;
            }
        }

        private LanroVik.TableControl.Element.TableSummaryDataRow summaryDataRow;

        /// <summary>
        /// Created on first access with this control as owner; its RowHeight is taken off the data
        /// area when DisplaySummary is on.
        /// </summary>
        public LanroVik.TableControl.Element.TableSummaryDataRow SummaryDataRow
        {
            get
            {
                if(summaryDataRow == null)
                {
                    summaryDataRow = new TableSummaryDataRow();
                    summaryDataRow.Owner = this;
                }
                return summaryDataRow;
            }
        }

        /// <summary>
        /// Only a real change requests a new layout, which the timer applies on its next tick.
        /// </summary>
        public int RowHeadersWidth
        {
            get
            {
                return rowHeadersWidth;
            }
            set
            {
                if (value != rowHeadersWidth)
                {
                    rowHeadersWidth = value;
                    RequireComputeLayout();
                }
            }
        }

        /// <summary>
        /// Width the row-header strip actually takes, 0 when it is hidden.
        /// </summary>
        public int RowHeadersWidthInternal
        {
            get
            {
                if (!this.RowHeaderVisible)
                {
                    return 0;
                }
                return this.RowHeadersWidth;
            }
        }

        [DefaultValue(true)]
        public bool RowHeaderVisible
        {
            get { return rowHeaderVisible; }
            set { rowHeaderVisible = value; }
        }

        /// <summary>
        /// Setting a different value records old and new in the shared args, stores it, brings the
        /// row into view if it lies outside the shown rows, and raises FocusedRowChanged. No range
        /// check is made here; callers clamp it.
        /// </summary>
        public int FocusedRowHandle
        {
            get { return focusedRowHandle; }
            set
            {
                if (focusedRowHandle == value)
                {
                    return;
                }

                focusedRowChangedEventArgs.SetArgs(focusedRowHandle, value);
                focusedRowHandle = value;

                // Example: top row 20 with 11 rows shown covers 20 to 30, so 31 or 19 triggers a
                // scroll.
                if (focusedRowHandle < FirstDisplayedScrollRowIndex
                    || focusedRowHandle >= FirstDisplayedScrollRowIndex + DisplayRowCount
                    )
                {
                    // ScrollViewToRow scrolls so that the focused row becomes the top row, within
                    // the limits ScrollRowsByCount applies.
                    ScrollViewToRow(focusedRowHandle);
                }
                // The handler is looked up at raise time, so handlers added or removed during
                // earlier raises are respected.
                RowChangedHandler eh = this.Events[FocusedRowChangedKey] as RowChangedHandler;
                eh?.Invoke(this, focusedRowChangedEventArgs);
            }
        }

        public int HoverTrackColHandle
        {
            get
            {
                return hoverTrackColHandle;
            }
            internal set
            {
                hoverTrackColHandle = value;
            }
        }

        #endregion
        /// <summary>
        /// Scrolls the target row into view.
        /// </summary>
        /// <param name="rowHandle"></param>
        public void ScrollViewToRow(int rowHandle)
        {
            // The row offset from the current top is scrolled by count: top 5 and target 12
            // scrolls down 7, target 2 scrolls up 3.
            int offset = rowHandle - FirstDisplayedScrollRowIndex;
            ScrollRowsByCount(offset);
        }

        /// <summary>
        /// Gets or sets the handle of the focused cell.
        /// </summary>
        public int FocusedCellHandle { get => focusedCellHandle; set => focusedCellHandle = value; }
        #region property vertival scroll bar
        /// <summary>
        /// Created hidden in the constructor; LayoutScrollBars decides visibility, bounds and range
        /// on each layout.
        /// </summary>
        private TBVScrollBar vscrollBar;

        public TBVScrollBar VerticalScrollBar
        {
            get { return vscrollBar; }
        }
        //垂直方向的视野起点，如果首行刚刚好占满，则verticalOffset为0
        //VerticalOffset的范围为[0,(DataRow.Count-1)*DataRowHeight]
        private int verticalOffset = 0;
        /// <summary>
        /// Gets the position in pixels of the table's vertical scroll bar.
        /// The first visible data row begins at the VerticalOffset coordinates
        /// in pixels. The VerticalOffset combined with  high of visible data cells region 
        /// determine the FirstDisplayedScrollRowIndex.
        /// </summary>
        public int VerticalOffset
        {
            // Pixel height of the rows scrolled off above the top row.
            get { return verticalOffset; }
            set
            {
                // Negative values are treated as 0 and values past the bottom are clamped by
                // GetVerticalOffset.
                if (value < 0)
                {
                    value = 0;
                }

                value = GetVerticalOffset(value);
                if (value == verticalOffset)
                {
                    return;
                }
                // The bar is only moved when enabled, so a disabled bar keeps its reset value of
                // 0.
                if (VerticalScrollBar.Enabled)
                {
                    VerticalScrollBar.Value = value;
                }

                // The field is not assigned here: ScrollRowsByHeight moves the top row to a row
                // boundary and adjusts verticalOffset by the height it passed, so the stored
                // offset can differ from the value set.
                int offsetRowHeight = value - verticalOffset;
                // Example with 25 px rows at offset 0: setting 30 passes row 0 (25 ≤ 30) and stops
                // at row 1 (50 > 30), so row 1 becomes the top row.
                ScrollRowsByHeight(offsetRowHeight);
            }
        }
        #endregion

        /// <summary>
        /// Hosts the horizontal scroll bar; its container can also hold other controls, which keeps
        /// the panel shown even when the bar itself is not needed.
        /// </summary>
        private TBHScrollBarPanel horizontalScrollBarPanel;

        public TBHScrollBarPanel HorizontalScrollBarPanel
        {
            get
            {
                return horizontalScrollBarPanel;
            }
            set
            {
                horizontalScrollBarPanel = value;
            }
        }
        // 水平方向的视野起点，如果刚好第一例占满，则horizontalOffset为0
        // HorizontalOffset的范围[0,(Column.Count-1)*width]
        private int horizontalOffset;

        /// <summary>
        /// Pixel width of the scrollable (non-frozen) columns scrolled off to the left.
        /// </summary>
        public int HorizontalOffset
        {
            get { return horizontalOffset; }
            set
            {
                if (value < 0)
                {
                    // Values are clamped to between 0 and the total visible column width minus the
                    // data area width.
                    value = 0;
                }

                // Example: 800 px of visible columns in a 500 px data area gives a maximum of 300.
                // When columns fit, the maximum is zero or negative and no upper clamp is applied.
                int maxOffset = Columns.GetColumnsWidth(ETableElementStates.Visible) - LayoutData.DataCellRect.Width;
                if (maxOffset > 0 && value > maxOffset)
                {
                    value = maxOffset;
                }

                if (value == horizontalOffset)
                {
                    return;
                }

                if (HorizontalScrollBarPanel.HorizontalScrollBar.Enabled)
                {
                    HorizontalScrollBarPanel.HorizontalScrollBar.Value = value;
                }
                horizontalOffset = value;
                // Re-derives the first shown column and NegativeOffset from the new offset; -1
                // means no scrollable visible column exists, and the old index is kept then.
                int firstDisplayedScrollColumnIndex = ReCalcFirstDisplayedScrollColumnIndex();
                if (firstDisplayedScrollColumnIndex != -1)
                {
                    FirstDisplayedScrollColumnIndex = firstDisplayedScrollColumnIndex;
                }
            }
        }
        /// <summary>
        /// Pixels of the first shown scrollable column that are hidden off its left edge.
        /// </summary>
        private int negativeOffset = 0;

        /// <summary>
        /// 由于Sender的存在，因此FirstDisplayedScrollColumnIndex的宽度有可能不能全部显示，
        /// negativeOffset就表示这个不能显示的部分。
        /// </summary>
        internal int NegativeOffset
        {
            get { return negativeOffset; }
            // Clamped at 0 so it never widens the first column.
            private set
            {
                negativeOffset = Math.Max(0, value);
            }
        }

        public int VScrollWidth
        {
            get
            {
                if (!VerticalScrollBar.Visible)
                {
                    return 0;
                }
                return VerticalScrollBar.Width;
            }
        }
        /// <summary>
        /// ColumnIndex of the first scrollable column shown after the frozen ones, or -1; plain
        /// property with no event, kept in step with HorizontalOffset by the scroll methods.
        /// </summary>
        public int FirstDisplayedScrollColumnIndex { get; set; } = 0;
        /// <summary>
        /// Handle of the top data row; -1 after a data source change until layout puts it back to
        /// 0.
        /// </summary>
        private int firstDisplayedScrollRowIndex = 0;
        /// <summary>
        /// Gets or sets the index of the first data row displayed in the data region.
        /// </summary>
        public int FirstDisplayedScrollRowIndex
        {
            get { return firstDisplayedScrollRowIndex; }
            // Only a real change updates the shared args and raises TopRowChanged.
            set {
                if (value == firstDisplayedScrollRowIndex)
                {
                    return;
                }
                int orgFirstDisplayedScrollRowIndex = firstDisplayedScrollRowIndex;
                firstDisplayedScrollRowIndex = value;

                topRowChangedEventArgs.SetArgs(orgFirstDisplayedScrollRowIndex, firstDisplayedScrollRowIndex);
                RowChangedHandler eh = this.Events[TopRowChangedKey] as RowChangedHandler;
                eh?.Invoke(this, topRowChangedEventArgs);
            }
        }

        /// <summary>
        /// Same index as FirstDisplayedScrollRowIndex, but setting it scrolls through
        /// VerticalOffset so the pixel offset and scroll bar stay in step.
        /// </summary>
        public int TopRowIndex
        {
            get { return FirstDisplayedScrollRowIndex; }
            set
            {
                if (value == this.FirstDisplayedScrollRowIndex)
                {
                    return;
                }

                int rowHandle = value;
                // Adjusts the requested row so that rows near the end still fill the view: with
                // 100 rows of 25 px in 273 px, asking for row 95 yields row 90.
                rowHandle = GetCalcDisplayRowInfos(rowHandle);

                // Converts the row to the pixel height of the rows above it and lets the
                // VerticalOffset setter do the scroll.
                this.VerticalOffset = CalcHeightOfScrollOffRows(rowHandle);
            }
        }
        /// <summary>
        /// Set by CalcDisplayRowCount; the getter hides negative values as 0.
        /// </summary>
        private int displayRowCount = 0;
        /// <summary>
        /// The number of data cell that you can fully display from top to bottom vertically,
        /// and include 半行.
        /// </summary>
        public int DisplayRowCount
        {
            get
            {
                if (displayRowCount >= 0)
                {
                    return displayRowCount;
                }
                return 0;
            }
            set
            {
                displayRowCount = value;
            }
        }
        private int displayRowCountWithout = 0;
        /// <summary>
        /// The number of data cell that you can fully display from top to bottom vertically,
        /// and not include 半行.
        /// </summary>
        public int DisplayRowCountWithout
        {
            get
            {
                if (displayRowCountWithout >= 0)
                {
                    return displayRowCountWithout;
                }
                return 0;
            }
            set
            {
                displayRowCountWithout = value;
            }
        }

        /// <summary>
        /// True for a bottom remainder from 1 up to six pixels less than a row: with 25 px rows a
        /// leftover of 1 to 19 px counts as a half row, while 20 to 24 px is treated as nearly
        /// whole.
        /// </summary>
        public bool HasHalfRow
        {
            get { return this.RowHeightRemain > 0 && this.RowHeightRemain < this.DataRowHeight-5; }
        }

        /// <summary>
        /// Remainder of the data area height after whole rows of DataRowHeight, set only by
        /// CalcDisplayRowCount.
        /// </summary>
        private int rowHeightRemain = 0;
        /// <summary>
        /// When the GridHeight Cannot be Divided by RowHeight, 
        /// the RowHeightRemain indicats the height 为一至行高减一 of last row.
        /// </summary>
        internal int RowHeightRemain
        {
            get { return rowHeightRemain; }
            private set { rowHeightRemain = value; }
        }

        #endregion

        private Rectangle gridRegion;
        /// <summary>
        /// Built from Bounds, which is in the parent's coordinates, minus Margin on each side; the
        /// shared field is refilled on every read.
        /// </summary>
        public Rectangle GridRegion
        {
            get
            {
                gridRegion.X = this.Bounds.X + this.Margin.Left;
                gridRegion.Y = this.Bounds.Y + this.Margin.Top;
                gridRegion.Width = this.Bounds.Width - this.Margin.Left - this.Margin.Right;
                gridRegion.Height = this.Bounds.Height - this.Margin.Top - this.Margin.Bottom;
                return gridRegion;
            }
        }

        [DefaultValue(false)]
        public bool AllowRowHeadersWidthResize
        {
            get { return allowRowHeadersWidthResize; }
            set { allowRowHeadersWidthResize = value; }
        }

        [DefaultValue(true)]
        public bool AllowColumnReLocate
        {
            get { return allowColumnRelocate; }
            set { allowColumnRelocate = value; }
        }
        [DefaultValue(false)]
        public bool MultiSelect
        {
            get { return multiSelect; }
            set { multiSelect = value; }
        }
        [DefaultValue(false)]
        public bool DisplaySummary
        {
            get {
                return displaySummary;
            }
            set
            {
                displaySummary = value;
            }
        }
        /// <summary>
        /// Built anew on every read from SortInfo in sort priority order.
        /// </summary>
        public LanroVik.TableControl.Element.TableSortColumnCollection SortedColumns
        {
            get
            {
                TableSortColumnCollection sortedColumns = new TableSortColumnCollection(this);
                foreach (TableColumnSortInfo item in SortInfo)
                {
                    sortedColumns.AddCore(item.Column);
                }
                return sortedColumns;
            }
        }
        /// <summary>
        /// Created on first access; its changes call back into
        /// OnTableColumnSortInfoCollectionChanged, which re-sorts unless updates are locked.
        /// </summary>
        public LanroVik.TableControl.Element.TableColumnSortInfoCollection SortInfo
        {
            get
            {
                if (sortInfo == null)
                {
                    sortInfo = new TableColumnSortInfoCollection(this);
                }
                return sortInfo;
            }
        }
        public bool IsSorted
        {
            get { return SortInfo.Count > 0; }
        }

        /// <summary>
        /// Makes OnKeyDown skip key handling; ProcessKeyDown still works when called directly.
        /// </summary>
        public bool DisableKeyDown { get; set; }
        #region Constructor
        /// <summary>
        /// Setup order matters: appearances and scroll bars must exist before the first layout, and
        /// the timer starts last, after everything it touches has been created.
        /// </summary>
        public TableControl()
        {
            this.SetStyle(ControlStyles.UserPaint 
                | ControlStyles.Opaque 
                | ControlStyles.ResizeRedraw 
                | ControlStyles.UserMouse
                | ControlStyles.OptimizedDoubleBuffer, true);
            // Must run before anything reads Appearances, since painting and DisposeAppearances
            // use those objects.
            InitAppearances();
            toolTipController = new ToolTipController();
            // Registers this control with the tool-tip controller created just above.
            toolTipController.AddControlCore(this);

            TableControlOperators = new BitVector32(0);
            // Must exist before DataSource can be set, since the setter calls into it.
            dsManager = new DataSourceManager(this);

            // Hidden until LayoutScrollBars finds the rows taller than the data area.
            vscrollBar = new TBVScrollBar() { Visible = false, Width = vertScrollBarDefaultHeight };
            vscrollBar.Scroll += VscrollBar_Scroll;
            horizontalScrollBarPanel = new TBHScrollBarPanel()
            {
                Height = horizScrollBarDefaultHeight 
            };
            horizontalScrollBarPanel.HorizontalScrollBar.Height = horizScrollBarDefaultHeight;
            // Starts hidden; LayoutScrollBars shows it when columns overflow.
            horizontalScrollBarPanel.SetVisible(false, false);

            horizontalScrollBarPanel.HorizontalScrollBar.Scroll += HscrollBar_Scroll;
            this.Controls.Add(vscrollBar);
            this.Controls.Add(horizontalScrollBarPanel);
            // First touch of Columns: creates the collection and makes every column add or remove
            // request a layout and rebuild the rows.
            Columns.CollectionChanged += Columns_CollectionChanged;
            InitTimer();
        }

        /// <summary>
        /// The repaint timer runs from construction on; the scroll timer is created stopped and
        /// started only by BeginColumnRelocate.
        /// </summary>
        private void InitTimer()
        {
            this.invalidateTimer = new Timer() { Enabled = false, Interval = 50 };
            this.invalidateTimer.Tick += InvalidateTimer_Tick;
            this.invalidateTimer.Start();

            this.scrollTimer = new Timer() { Enabled = false, Interval = 300 };
            this.scrollTimer.Tick += ScrollTimer_Tick;
        }

        /// <summary>
        /// Layout runs before the repaint so the paint uses the new rectangles; ComputeLayout
        /// clears its own flag.
        /// </summary>
        private void InvalidateTimer_Tick(object sender, EventArgs e)
        {
            if (this.requireComputeLayout)
            {
                ComputeLayout();
            }
            if (this.requireInvalidate)
            {
                this.requireInvalidate = false;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Polls the cursor because holding the mouse still outside the column area produces no
        /// mouse-move events, yet the columns should keep scrolling.
        /// </summary>
        private void ScrollTimer_Tick(object sender, EventArgs e)
        {
            Point clent = PointToClient(Control.MousePosition);
            SetRelocateScrollFlagInfo(clent);
        }

        /// <summary>
        /// Stops both timers first so no tick runs against the objects released below.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.invalidateTimer.Stop();
            this.invalidateTimer.Dispose();
            this.scrollTimer.Stop();
            this.scrollTimer.Dispose();

            // Releases the data source link, the child scroll bars and the fonts, then empties
            // columns and rows before the base class disposes the control.
            dsManager.Dispose();
            vscrollBar?.Dispose();
            horizontalScrollBarPanel?.Dispose();

            DisposeAppearances();
            Columns.Clear();
            Rows.ClearCore();
            if (summaryDataRow != null)
            {
                summaryDataRow.ClearCells();
            }
            this.ToolTipController.Dispose();

            base.Dispose(disposing);
        }
        #endregion

        #region draw methods
        /// <summary>
        /// Paints everything into an off-screen buffer and copies it to the screen in one step,
        /// which avoids flicker.
        /// </summary>
        private void Draw(PaintEventArgs e)
        {
            BufferedGraphics bufGraphics = null;
            Graphics bufG = null;
            try
            {
                // Re-entrant paints are logged with the stack trace and skipped rather than
                // drawing into a buffer already in use.
                if (isDrawing)
                {
                    Logger.Error("TableControl.Draw(...) "
                        + Environment.StackTrace);
                    return;
                }
                isDrawing = true;
                // Buffer covering the display rectangle; everything below draws into bufG and
                // appears only at Render.
                bufGraphics = BufferedGraphicsManager.Current.Allocate(e.Graphics, this.DisplayRectangle);
                bufG = bufGraphics.Graphics;
                // Saves the current clip and limits drawing to the grid area, so cells cannot
                // paint over the border or scroll-bar corner.
                using (Region region = bufG.Clip)
                {
                    Rectangle clipRect = e.ClipRectangle;
                    var gridRect = this.GetGridRect();
                    bufG.SetClip(gridRect);
                    PaintTableBackgroud(bufG, clipRect);
                    PaintTable(bufG, clipRect, gridRect);
                    bufG.Clip = region;
                }
                if (this.BorderWidth > 0)
                {
                    // Uses the paint clip rectangle shrunk by one pixel so the right and bottom
                    // border lines fall inside it.
                    var borderRect = e.ClipRectangle;
                    borderRect.Height -= 1;
                    borderRect.Width -= 1;
                    using (Pen borderPen = new Pen(Appearances.BorderColor, BorderWidth))
                    {
                        bufG.DrawRectangle(borderPen, borderRect);
                    }
                }
                
                //draw left top reszie box
                using (SolidBrush resizeBoxBrush = new SolidBrush(Appearances.LeftTopCell.BackColor))
                {
                    bufG.FillRectangle(resizeBoxBrush, LayoutData.ResizeBoxRect);
                }
                // Copies the finished buffer to the screen in one operation.
                bufGraphics.Render();

            }
            catch (Exception ex)
            {
                // Logs every paint failure, but the message box appears only for the first failure
                // of this control because the flag is never cleared.
                Logger.FatalError(string.Format("TableControl.Draw.{0}, DisplayRectangle:{1}",
                    "OnPaint", this.DisplayRectangle), ex);
                if (!isSendedException)
                {
                    isSendedException = true;
                    MessageBox.Show(ex.ToString(), Process.GetCurrentProcess().ProcessName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                // Clears the re-entry guard and releases the buffer whether painting succeeded or
                // not.
                isDrawing = false;
                bufGraphics?.Dispose();
                bufG?.Dispose();
            }
        }
        private void PaintTableBackgroud(Graphics g, Rectangle clipRect)
        {
            // Fills only the invalid part of the grid; everything else is painted over it
            // afterwards.
            g.FillRectangle(backgroundBrush, clipRect);
        }
        /// <summary>
        /// 绘制LeftHeader和ColumnHeader
        /// </summary>
        /// <param name="g"></param>
        /// <param name="clipRect"></param>
        /// <param name="gridRect"></param>
        private void PaintTable(Graphics g, Rectangle clipRect, Rectangle gridRect)
        {
            // Drawing order matters: headers, then data rows, then summary, then the resize guide
            // and relocate shadow, so the drag indicators stay on top.
            Rectangle rect = gridRect;

            // The top-left cell exists only when both header strips are shown, otherwise its
            // rectangle is empty.
            if (LayoutData.LeftTopHeaderRect.Width > 0)
            {
                using (Region region = g.Clip)
                {
                    g.SetClip(LayoutData.LeftTopHeaderRect);
                    this.DrawLeftTopCell(g);
                    g.Clip = region;
                }
            }

            Rectangle headerBounds = LayoutData.ColumnHeadersRect;

            using (Region region = g.Clip)
            {
                // Headers are clipped to their band so the last column or the fill space cannot
                // spill into the data area.
                g.SetClip(headerBounds);
                this.DrawHeaders(g, headerBounds);
                g.Clip = region;

                // When per-column header lines are turned off, only a top and a bottom line are
                // drawn across the whole header band.
                if (!this.DrawColumnHeaderLine)
                {
                    using (Pen borderPen0 = new Pen(Appearances.HeaderColumn.BorderColor))
                    {
                        g.DrawLine(borderPen0, headerBounds.X, headerBounds.Y,
                            headerBounds.Right, headerBounds.Y
                            );
                        g.DrawLine(borderPen0, headerBounds.X, headerBounds.Bottom - 1,
                            headerBounds.Right, headerBounds.Bottom - 1
                            );
                    }
                }
               
            }
            // Moves the area below the header band before painting data rows.
            rect.Y += LayoutData.ColumnHeadersRect.Height;
            rect.Height -= LayoutData.ColumnHeadersRect.Height - LayoutData.SummaryRect.Height;
            if (rect.Height > 0)
            {
                this.DrawDataRows(g, clipRect, rect);
            }

            // The summary row starts where the data area ends, below the last data row.
            if (this.DisplaySummary)
            {
                rect.Y = LayoutData.DataCellRect.Bottom;
                rect.Height = LayoutData.SummaryRect.Height;
                if (rect.Height > 0)
                {
                    this.DrawSummaryDataRows(g, clipRect, rect);
                }
            }

            #region draw column resize pen
            // The resize guide is a vertical line across header and data rows at the mouse X.
            if (currentRresizeColHandleX != -1)
            {
                Rectangle penRect = GetColumnWidthResizeRect(currentRresizeColHandleX);
                using (Pen resizePen = new Pen(Appearances.BorderColor))
                {
                    g.DrawLine(resizePen, penRect.X, penRect.Y, penRect.X, penRect.Bottom);
                }
            }
            #endregion

            // The relocate shadow is drawn only while a header is dragged.
            if (lastColumnShadowX != -1)
            {
                DrawColumnRelocatteShadow(g);
            }
        }

        /// <summary>
        /// Draws a translucent copy of the dragged header at the cursor and, when the drop would
        /// move the column, a vertical insertion line with a V marker at the drop position.
        /// </summary>
        private void DrawColumnRelocatteShadow(Graphics g)
        {
            Rectangle shadowRect = GetColumnRelocatteShadowRect(lastColumnShadowX);
            shadowRect.Inflate(-1, -1);
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            ColumnRelocatteShadowShape(g, shadowRect);
            if (TableControlOperators[TableControlOperators_ColPositionInsert])
            {
                // Left X of the target column; the insertion line goes at its right edge, or at
                // the left edge of the first column when the target is -1.
                int targetX = GetColumnXLeftByColHandle(targetColHandleLeft);
                int relocateTranggleH = TableControl.relocateTranggleH;
                int relocateTranggleW = TableControl.relocateTranggleW;
                if (targetColHandleLeft == -1)
                {
                    targetX = GetColumnXLeftByColHandle(0);
                }
                else
                {
                    targetX += Columns[targetColHandleLeft].ColumnWidth;
                }
                // The union covers header band and data area, so the insertion line runs their
                // full height.
                Rectangle shadowRectUnionhHeaderData =
                    Rectangle.Union(LayoutData.ColumnHeadersRect, LayoutData.DataCellRect);
                // p4 and p5 are the top corners of the V, 7 px either side of the line, and p3 its
                // tip 7 px down. Example: targetX 200 and top 0 give strokes from (193,0) and
                // (207,0) to (200,7), then a line from (200,7) down to the bottom.
                Point p1 = new Point() { X = targetX, Y = shadowRectUnionhHeaderData.Y + relocateTranggleH };
                Point p2 = new Point() { X = targetX, Y = shadowRectUnionhHeaderData.Y + shadowRectUnionhHeaderData.Height };
                Point p3 = new Point() { X = targetX, Y = p1.Y };
                Point p4 = new Point() { X = targetX - relocateTranggleW, Y = shadowRectUnionhHeaderData.Y };
                Point p5 = new Point() { X = targetX + relocateTranggleW, Y = shadowRectUnionhHeaderData.Y };
                using (Pen linePen = new Pen(Appearances.BorderColor, 2)
                {
                    DashStyle = System.Drawing.Drawing2D.DashStyle.Solid
                })
                {
                    g.DrawLine(linePen, p4, p3);
                    g.DrawLine(linePen, p5, p3);
                    g.DrawLine(linePen, p1, p2);
                }
            }
        }

        /// <summary>
        /// The shadow follows the cursor X rather than the column's own left edge, as wide as the
        /// dragged column and as tall as the header band; with no tracked column it stays 2 px
        /// wide.
        /// </summary>
        private Rectangle GetColumnRelocatteShadowRect(
            int currentColumnShadowX)
        {
            Rectangle shadowRect = new Rectangle(0, 0, 2, 2);
            shadowRect.X = currentColumnShadowX;
            shadowRect.Y = LayoutData.ColumnHeadersRect.Y;

            if (trackColHandle != -1)
            {
                shadowRect.Width = Columns[trackColHandle].ColumnWidth;
            }

            shadowRect.Height = LayoutData.ColumnHeadersRect.Height;
            return shadowRect;
        }

        private void ColumnRelocatteShadowShape(Graphics g, Rectangle shadowRect)
        {
            // Alpha 128 makes the shadow half transparent so the headers under it stay visible.
            using (SolidBrush backgroundBrush0 =
                new SolidBrush(Color.FromArgb(128, Appearances.RowHeaderCell.BackColor)))
            using (Pen borderPen0 = new Pen(Appearances.BorderColor, 1)
            {
                DashStyle = System.Drawing.Drawing2D.DashStyle.Solid
            })
            {
                g.FillRectangle(backgroundBrush0, shadowRect);
                g.DrawRectangle(borderPen0, shadowRect);
            }
            // Draws the dragged column's header text inside the shadow; the null checks skip it
            // when no column or header cell is found.
            Columns[trackColHandle]?.HeaderCell?.DrawText(g, shadowRect, shadowRect);
        }

        /// <summary>
        /// Paint left top header resize box
        /// </summary>
        /// <param name="g"></param>
        private void DrawLeftTopCell(Graphics g)
        {
            // The cell is painted at its full configured size but clipped to the laid-out
            // rectangle.
            Rectangle bounds = LayoutData.LeftTopHeaderRect;
            bounds.Width = RowHeadersWidth;
            bounds.Height = ColumnHeadersHeight;
            LeftTopHeaderCell.Paint(g, LayoutData.LeftTopHeaderRect, bounds,
                -1, -1);
        }

        /// <summary>
        /// Draws frozen headers first from the left edge of the header band, then the scrollable
        /// headers from FirstDisplayedScrollColumnIndex, shifted left by NegativeOffset, then fills
        /// any empty space to the right.
        /// </summary>
        private void DrawHeaders(Graphics g, Rectangle clipRect)
        {
            if (this.Columns == null || this.Columns.Count <= 0)
            {
                return;
            }

            Rectangle cellRect = LayoutData.ColumnHeadersRect;
            Rectangle cellBorderRect = LayoutData.ColumnHeadersRect;
            Rectangle scrollClipRect = LayoutData.ColumnHeadersRect;
            int displayIndex = 0;
            int preColsWidth = 0;
            int lastVisibleDataColDisplayIndex = -1;
            ////绘制Frezon列
            for (var column = this.Columns.GetFirstColumn(ETableElementStates.Visible | ETableElementStates.Frozen); column != null;)
            {
                // Frozen headers are laid edge to edge with no horizontal scroll applied.
                cellRect.X = LayoutData.ColumnHeadersRect.X + preColsWidth;
                cellRect.Width = column.ColumnWidth;
                column.PaintCore(g, clipRect, cellRect);
                lastVisibleDataColDisplayIndex = displayIndex;
                displayIndex++;
                column = Columns.GetNextColumn(column, ETableElementStates.Visible | ETableElementStates.Frozen, ETableElementStates.None);
                preColsWidth += cellRect.Width;
            }
            // Shifting the scroll area left by NegativeOffset lets the first scrollable column
            // start partly hidden: with NegativeOffset 30 its first 30 px fall off the left edge.
            cellBorderRect.X -= this.NegativeOffset;
            cellBorderRect.Width += NegativeOffset;
            // The scrollable part is drawn only when the index is valid, the frozen headers leave
            // room, and the index lies past the frozen columns.
            if (FirstDisplayedScrollColumnIndex >= 0
                && FirstDisplayedScrollColumnIndex < this.Columns.Count
                && preColsWidth < cellBorderRect.Width
                && this.FirstDisplayedScrollColumnIndex > lastVisibleDataColDisplayIndex
                )
            {
                Region savedClip = null;
                // With a partly hidden first column, the clip is limited to the area right of the
                // frozen headers so its hidden part does not draw over them.
                if (NegativeOffset > 0)
                {
                    savedClip = g.Clip;
                    scrollClipRect.X += preColsWidth;
                    scrollClipRect.Width -= preColsWidth;
                    g.SetClip(scrollClipRect);
                }
                //绘制OffSet右边的列
                for (var col = Columns[this.FirstDisplayedScrollColumnIndex];
                    col != null;
                    col = this.Columns.GetNextColumn(col, ETableElementStates.Visible, ETableElementStates.None))
                {
                    // Each scrollable header starts where the previous one ended; the loop draws
                    // to the last visible column and leaves the rest to the clip.
                    cellRect.X = cellBorderRect.X + preColsWidth;
                    cellRect.Width = col.ColumnWidth;
                    col.PaintCore(g, clipRect, cellRect);
                    preColsWidth += col.ColumnWidth;
                }
                //fill rest header space
                if(cellRect.X + cellRect.Width < LayoutData.InBorderSide.Right)
                {
                    DrawColumnFillSpace();
                }
                if (NegativeOffset > 0)
                {
                    if (savedClip != null)
                    {
                        // Restores the clip saved before the scroll area was drawn and releases
                        // the saved region.
                        g.Clip = savedClip;
                        savedClip.Dispose();
                    }
                }
            }
            

            #region local method (绘制元素区域的剩余空间 edge header)
            void DrawColumnFillSpace()
            {
                // Runs from the end of the last header to the inner width, drawn in header
                // background with a border.
                cellRect.X += cellRect.Width;
                cellRect.Width = LayoutData.InBorderSide.Width - cellRect.X;
                using (SolidBrush backgroundBrush = new SolidBrush(this.Appearances.HeaderColumn.BackColor))
                using (Pen borderPen = new Pen(this.Appearances.BorderColor))
                {
                    g.FillRectangle(backgroundBrush, cellRect);
                    g.DrawRectangle(borderPen, cellRect);
                }
            }
            #endregion
        }

        /// <summary>
        /// Stacks rows from the top of the data area, each at its own height, for the
        /// DisplayRowCount rows from the top row; handles past the last row are skipped.
        /// </summary>
        private void DrawDataRows(Graphics g, Rectangle clipRect, Rectangle rowBoundRect)
        {
            if (this.Rows.Count <= 0)
            {
                return;
            }
            Rectangle rect = rowBoundRect;
            int rowDisplayIndex = 0;
            int tempDisplayRowCount = this.DisplayRowCount;
            if (FirstDisplayedScrollRowIndex >= 0)
            {
                for (int i = FirstDisplayedScrollRowIndex;
                    i <= FirstDisplayedScrollRowIndex + tempDisplayRowCount - 1; i++)
                {
                    if (i <= this.Rows.Count - 1)
                    {
                        LanroVik.TableControl.Element.TableDataRow row = this.Rows[i];
                        rect.Y = rowBoundRect.Y + rowDisplayIndex;
                        rect.Height = row.GetRowHeight();
                        row.Paint(g, clipRect, rect);
                        rowDisplayIndex += rect.Height;
                    }
                }
            }
        }

        /// <summary>
        /// Paints the single summary row at the top of the given area and its own height.
        /// </summary>
        private void DrawSummaryDataRows(Graphics g, Rectangle clipRect, Rectangle summaryRowBoundRect)
        {
            Rectangle rect = summaryRowBoundRect;
            int rowDisplayIndex = 0;
            var row = SummaryDataRow;
            rect.Y = summaryRowBoundRect.Y + rowDisplayIndex;
            rect.Height = row.GetRowHeight();
            row.Paint(g, clipRect, rect);
            rowDisplayIndex += rect.Height;
        }
        #endregion

        #region fire UIEvent
        /// <summary>
        /// Each event stores its handlers in Events under its own key; the matching On methods look
        /// them up there when raising.
        /// </summary>
        public event CellFormattingDisplayTextEventHandler CellFormattingDisplayText
        {
            add
            {
                Events.AddHandler(CellFormattingDisplayTextEventKey, value);
            }
            remove
            {
                Events.RemoveHandler(CellFormattingDisplayTextEventKey, value);
            }
        }

        public event RowCellStyleEventHandler RowCellStyle
        {
            add
            {
                Events.AddHandler(RowCellStyleEventKey, value);
            }
            remove
            {
                Events.RemoveHandler(RowCellStyleEventKey, value);
            }
        }

        /// <summary>
        /// Raised through OnRowCellCustomDraw with the same shared args as RowCellStyle.
        /// </summary>
        public event RowCellCustomDrawEventHandler CustomDrawCell
        {
            add
            {
                Events.AddHandler(RowCellCustomDrawEventKey, value);
            }
            remove
            {
                Events.RemoveHandler(RowCellCustomDrawEventKey, value);
            }
        }
        public event CustomSummaryCalculateEventHandler CustomSummaryCalculate
        {
            add
            {
                this.Events.AddHandler(CustomSummaryCalculateEventKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(CustomSummaryCalculateEventKey, value);
            }
        }

        public event CustomSortEventHandler CustomSort
        {
            add
            {
                this.Events.AddHandler(CustomSortEventKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(CustomSortEventKey, value);
            }
        }

        /// <summary>
        /// Raised by SubSortColumnInternal after a Ctrl-click removes a column from the sort.
        /// </summary>
        public event EventHandler EscSorting
        {
            add
            {
                this.Events.AddHandler(EscSortingEventKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(EscSortingEventKey, value);
            }
        }

        /// <summary>
        /// StartSorting and EndSorting bracket every Sort call, including those from RefreshSort.
        /// </summary>
        public event EventHandler StartSorting
        {
            add
            {
                this.Events.AddHandler(StartSortingEventKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(StartSortingEventKey, value);
            }
        }

        public event EventHandler EndSorting
        {
            add
            {
                this.Events.AddHandler(EndSortingEventKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(EndSortingEventKey, value);
            }
        }

        /// <summary>
        /// Raised only when a header drag really moves a column, not for programmatic DisplayIndex
        /// changes.
        /// </summary>
        public event EventHandler ManualColumnPositionChanged
        {
            add
            {
                this.Events.AddHandler(ManualColumnPositionChangedKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(ManualColumnPositionChangedKey, value);
            }
        }

        /// <summary>
        /// Raised after a drag resize changes the width, with the resized column in the args.
        /// </summary>
        public event ColumnEventHandler ManualColumnWidthChanged
        {
            add
            {
                this.Events.AddHandler(ManualColumnWidthChangedKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(ManualColumnWidthChangedKey, value);
            }
        }
        /// <summary>
        /// Raised from the FirstDisplayedScrollRowIndex setter whenever the top row changes.
        /// </summary>
        public event RowChangedHandler TopRowChanged
        {
            add
            {
                this.Events.AddHandler(TopRowChangedKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(TopRowChangedKey, value);
            }
        }

        public event RowChangedHandler FocusedRowChanged
        {
            add
            {
                this.Events.AddHandler(FocusedRowChangedKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(FocusedRowChangedKey, value);
            }
        }
        #endregion

        #region method init dispose object

        /// <summary>
        /// Fills every appearance slot with its default colours and a 9-point default font, so
        /// later code can read them without null checks.
        /// </summary>
        private void InitAppearances()
        {
            appearances = new LanroVik.TableControl.Element.TableAppearances();
            appearances.HeaderColumn.BackColor = Color.FromArgb(240, 240, 240);
            appearances.HeaderColumn.BorderColor = Color.FromArgb(160, 160, 160);
            appearances.HeaderColumn.FocusBackColor = Color.FromArgb(197, 197, 197);
            appearances.HeaderColumn.ForeColor = Color.FromArgb(0, 0, 0);
            appearances.HeaderColumn.Font = TableUtil.GetDefaultFont(9);

            appearances.RowHeaderCell.BackColor = Color.FromArgb(240, 240, 240);
            appearances.RowHeaderCell.FocusBackColor = Color.FromArgb(224, 255, 255);
            appearances.RowHeaderCell.BorderColor = Color.FromArgb(160, 160, 160);
            appearances.RowHeaderCell.FocusBorderColor = Color.Yellow;
            appearances.RowHeaderCell.ForeColor = Color.FromArgb(0, 0, 0);
            appearances.RowHeaderCell.Font = TableUtil.GetDefaultFont(9);

            appearances.Row.BackColor = Color.FromArgb(0, 0, 0);
            appearances.Row.ForeColor = Color.FromArgb(255, 255, 120);
            appearances.Row.Font = TableUtil.GetDefaultFont(9);

            appearances.SummaryRow.BackColor = Color.FromArgb(255, 255, 255);
            appearances.SummaryRow.ForeColor = Color.FromArgb(0, 0, 0);
            appearances.SummaryRow.Font = TableUtil.GetDefaultFont(9);

            appearances.SelectedRow.BackColor = Color.FromArgb(0, 0, 0);
            appearances.SelectedRow.FocusBorderColor = Color.Yellow;
            appearances.SelectedRow.ForeColor = Color.FromArgb(255, 255, 120);
            appearances.SelectedRow.Font = TableUtil.GetDefaultFont(9);

            appearances.FocusedRow.BackColor = Color.FromArgb(51, 88, 121);
            appearances.FocusedRow.ForeColor = Color.FromArgb(255, 255, 120);
            appearances.FocusedRow.Font = TableUtil.GetDefaultFont(9);

            appearances.FocusedCell.BackColor = Color.FromArgb(0, 0, 0);
            appearances.FocusedCell.ForeColor = Color.FromArgb(255, 255, 120);
            appearances.FocusedCell.Font = TableUtil.GetDefaultFont(9);

            appearances.LeftTopCell.BackColor = Color.FromArgb(240, 240, 240);
            appearances.LeftTopCell.ForeColor = Color.FromArgb(0, 0, 0);
            appearances.LeftTopCell.Font = TableUtil.GetDefaultFont(9);
        }

        /// <summary>
        /// Releases the fonts of the header, row-header, row, selected-row, focused-row,
        /// focused-cell and top-left slots.
        /// </summary>
        private void DisposeAppearances()
        {
            this.appearances.HeaderColumn.Font.Dispose();
            this.appearances.RowHeaderCell.Font.Dispose();
            this.appearances.Row.Font.Dispose();
            this.appearances.SelectedRow.Font.Dispose();
            this.appearances.FocusedRow.Font.Dispose();
            this.appearances.FocusedCell.Font.Dispose();
            this.appearances.LeftTopCell.Font.Dispose();
        }

        /// <summary>
        /// Defers the layout to the next timer tick.
        /// </summary>
        internal void RequireComputeLayout()
        {
            this.requireComputeLayout = true;
        }

        /// <summary>
        /// Carves the inner client area into header band, top-left cell, row-header strip, optional
        /// summary row and data area, then fixes scroll state and counts. Example: a 500x300 client
        /// with border 1, header 25 and row headers 40 yields header (41,1,458,25), top-left
        /// (1,1,40,25), row headers (1,26,40,273) and data area (41,26,458,273) before scroll bars
        /// are taken out.
        /// </summary>
        internal void ComputeLayout()
        {
            #region Local Funtion 
            void ResetFlag()
            {
                this.requireComputeLayout = false;
            }
            #endregion

            // Clearing the flag first means a layout request made during this pass is not lost and
            // runs on the next tick.
            ResetFlag();

            this.LayoutData.ClientRect = this.ClientRectangle;
            this.LayoutData.InBorderSide = this.ClientRectangle;
            // Negative inflation shrinks the area by the border width on every side.
            this.LayoutData.InBorderSide.Inflate(-this.BorderWidth, -this.BorderWidth);

            // Clamps a control smaller than twice the border to zero size instead of a negative
            // one.
            if (this.LayoutData.InBorderSide.Width < 0)
            {
                this.LayoutData.InBorderSide.Width = 0;
            }
            if (this.LayoutData.InBorderSide.Height <= 0)
            {
                this.LayoutData.InBorderSide.Height = 0;
            }

            Rectangle bounds = this.LayoutData.InBorderSide;

            if (this.ColumnHeaderVisible)
            {
                // The header band first takes the full inner width; the top-left cell is cut from
                // its left end below.
                this.LayoutData.ColumnHeadersRect = this.LayoutData.InBorderSide;
                LayoutData.ColumnHeadersRect.Height = this.ColumnHeadersHeight;
                bounds.Y += this.LayoutData.ColumnHeadersRect.Height;
                bounds.Height -= layoutData.ColumnHeadersRect.Height;
            }
            else
            {
                LayoutData.ColumnHeadersRect = Rectangle.Empty;
            }
            // The row-header strip starts as the whole area below the headers and is narrowed to
            // RowHeadersWidth next.
            this.LayoutData.RowHeadersRect = bounds;
            Rectangle lefttTopHeaderRect = this.LayoutData.ColumnHeadersRect;
            if (this.RowHeaderVisible)
            {
                this.LayoutData.RowHeadersRect.Width = this.RowHeadersWidth;
                if (this.ColumnHeaderVisible)
                {
                    bounds.X += this.LayoutData.RowHeadersRect.Width;
                    lefttTopHeaderRect.Width = RowHeadersWidth;
                    this.LayoutData.ColumnHeadersRect.X += lefttTopHeaderRect.Width;
                    this.LayoutData.ColumnHeadersRect.Width -= lefttTopHeaderRect.Width;
                    this.LayoutData.LeftTopHeaderRect = lefttTopHeaderRect;
                }
                else
                {
                    this.LayoutData.LeftTopHeaderRect = Rectangle.Empty;
                }
                bounds.Width -= this.LayoutData.RowHeadersRect.Width;
            }
            else
            {
                this.LayoutData.RowHeadersRect = Rectangle.Empty;
                this.LayoutData.LeftTopHeaderRect = Rectangle.Empty;
            }

            // The summary row is taken from the bottom of the data area and is as wide as the data
            // columns.
            if(DisplaySummary)
            {
                bounds.Height -= SummaryDataRow.RowHeight;
                this.LayoutData.SummaryRect.Y = bounds.Bottom;
                this.LayoutData.SummaryRect.X = bounds.X;
                this.LayoutData.SummaryRect.Height = SummaryDataRow.RowHeight;
                this.LayoutData.SummaryRect.Width = bounds.Width;
            }
            else
            {
                this.LayoutData.SummaryRect = Rectangle.Empty;

            }


            this.LayoutData.DataCellRect = bounds;
            // First column and row are fixed before LayoutScrollBars, which reads
            // FirstDisplayedScrollRowIndex to place the vertical thumb.
            FirstDisplayedScrollColumnIndex = ReCalcFirstDisplayedScrollColumnIndex();
            FirstDisplayedScrollRowIndex = ReCalcFirstDisplayedScrollRowIndex();
            // LayoutScrollBars shrinks DataCellRect for the bars, so the row counts must be
            // computed after it.
            this.LayoutScrollBars();
            CalcDisplayRowCount();
        }

        /// <summary>
        /// Drops a pending repaint; later RequireInvalidate calls are not blocked and still
        /// repaint.
        /// </summary>
        public void BeginUpdate()
        {
            this.requireInvalidate = false;
        }

        /// <summary>
        /// Marks a repaint for the next timer tick.
        /// </summary>
        public void EndUpdate()
        {
            this.requireInvalidate = true;
        }
        public void RequireInvalidate()
        {
            this.requireInvalidate = true;
        }

        /// <summary>
        /// First-failure flag for the paint error box and re-entry guard for Draw.
        /// </summary>
        bool isSendedException = false;
        bool isDrawing = false;
        #endregion
        #region method more People will ues this kind of method
        /// <summary>
        /// Decides which scroll bars are needed, takes their space from the data area and sets
        /// their bounds and ranges. Horizontal is decided first because it reduces the height the
        /// vertical test depends on.
        /// </summary>
        internal void LayoutScrollBars()
        {
            SuspendLayout();
            var layoutData = this.LayoutData;
            bool hscrollBarVisible = false;
            bool hscrollBarPanelVisible = false;
            bool vscrollBarVisible = false;

            int columnCount = this.Columns.GetColumnCount(ETableElementStates.Visible);
            int columnsWidth = this.Columns.GetColumnsWidth(ETableElementStates.Visible);
            int rowHeight = this.Rows.GetRowHeight();

            int frosenColumnWidth = this.Columns.GetColumnsWidth(ETableElementStates.Visible | ETableElementStates.Frozen);
            #region test need show hscrollbar && disparea DataRegion to show hscorllbar
            if (ScrollBars == ScrollBars.Both || ScrollBars == ScrollBars.Horizontal)
            {
                // The horizontal bar is needed only if columns overflow the data width, the frozen
                // columns alone do not, and the panel fits in the data height.
                hscrollBarVisible = (columnsWidth > layoutData.DataCellRect.Width)
                    && (frosenColumnWidth < layoutData.DataCellRect.Width)
                    && (!(this.HorizontalScrollBarPanel.Height > layoutData.DataCellRect.Height))
                    ;
                // The panel keeps its space when it hosts other controls, even with no horizontal
                // overflow.
                if (hscrollBarVisible
                    || this.HorizontalScrollBarPanel.ContainerControl.Controls.Count > 0)
                {
                    layoutData.DataCellRect.Height -= this.HorizontalScrollBarPanel.Height;
                    hscrollBarPanelVisible = true;
                }

                // The row-header strip is shortened too, so it ends where the data rows end above
                // the panel.
                if (hscrollBarPanelVisible && this.RowHeaderVisible)
                {
                    layoutData.RowHeadersRect.Height -= this.HorizontalScrollBarPanel.Height;
                }
            }
            #endregion

            // Re-checks the top row against the new data height before the vertical test.
            CalcDisplayRowInfos();

            #region test need show vscrollbar && disparea DataRegion to show vscorllbar
            if (ScrollBars == System.Windows.Forms.ScrollBars.Both || ScrollBars == System.Windows.Forms.ScrollBars.Vertical)
            {
                // Height of the last rows that fit entirely; a vertical bar is needed when all
                // rows together are taller than this. Example: 100 rows of 25 px in 273 px gives
                // 250, and 2500 > 250 shows the bar.
                int tailRowsHeight = this.CalcHeightOfTailScrollRows();
                if ((rowHeight > tailRowsHeight) && (this.VerticalScrollBar.Width <= layoutData.DataCellRect.Width))
                {
                    layoutData.DataCellRect.Width -= this.VerticalScrollBar.Width;
                    vscrollBarVisible = true;
                }
            }
            #endregion

            if (hscrollBarPanelVisible && vscrollBarVisible)
            {
                // The corner box is one pixel larger than the gap each way so it overlaps both bar
                // edges.
                this.LayoutData.ResizeBoxRect = new Rectangle(this.LayoutData.DataCellRect.Right - 1,
                    this.LayoutData.DataCellRect.Bottom + this.LayoutData.SummaryRect.Height - 1, this.VerticalScrollBar.Width + 1, this.HorizontalScrollBarPanel.Height + 1);
            }
            else
            {
                LayoutData.ResizeBoxRect = Rectangle.Empty;
            }

            // Recomputed after the vertical bar may have narrowed the data area.
            CalcDisplayColumnInfos();

            #region layout hscrollbarPanel
            this.HorizontalScrollBarPanel.SetVisible(false, hscrollBarVisible);
            if (hscrollBarPanelVisible && columnCount > 0)
            {
                // Pixel width of columns that do not fit. Maximum is the scrollable (non-frozen)
                // width and LargeChange works out to the data width minus frozen width: 800 px
                // total, 100 frozen and 500 data give 700 and 400.
                int effectiveWidth = columnsWidth - this.LayoutData.DataCellRect.Width;
                Rectangle hscrollBarPanelBounds = new Rectangle()
                {
                    X = this.LayoutData.InBorderSide.X,
                    Y = this.LayoutData.DataCellRect.Bottom + this.LayoutData.SummaryRect.Height,
                    Width = vscrollBarVisible ? this.LayoutData.InBorderSide.Width - this.VerticalScrollBar.Width :
                        this.LayoutData.InBorderSide.Width,
                    Height = this.HorizontalScrollBarPanel.Height
                };
                this.HorizontalScrollBarPanel.SetEnabled(this.Enabled);
                this.HorizontalScrollBarPanel.Bounds = hscrollBarPanelBounds;
                this.HorizontalScrollBarPanel.HorizontalScrollBar.Minimum = 0;
                this.HorizontalScrollBarPanel.HorizontalScrollBar.Maximum = columnsWidth - frosenColumnWidth;
                this.HorizontalScrollBarPanel.HorizontalScrollBar.SmallChange = 1;
                this.HorizontalScrollBarPanel.HorizontalScrollBar.LargeChange = Math.Max(columnsWidth- frosenColumnWidth - effectiveWidth, 0);
                this.HorizontalScrollBarPanel.SetVisible(true, hscrollBarVisible);
            }
            else
            {
                // With no horizontal scrolling the bar is disabled with a minimal range and the
                // view snaps back to the first column.
                var hscrollBarPanelBounds = new Rectangle()
                {
                    X = this.LayoutData.InBorderSide.X,
                    Y = this.LayoutData.DataCellRect.Bottom + this.LayoutData.SummaryRect.Height - this.HorizontalScrollBarPanel.Height,
                    Width = vscrollBarVisible ? this.LayoutData.InBorderSide.Width - this.VerticalScrollBar.Width :
                    this.LayoutData.InBorderSide.Width,
                    Height = this.HorizontalScrollBarPanel.Height
                };
                this.HorizontalScrollBarPanel.SetEnabled(false);
                this.HorizontalScrollBarPanel.Bounds = hscrollBarPanelBounds;
                this.HorizontalScrollBarPanel.HorizontalScrollBar.Minimum = 0;
                this.HorizontalScrollBarPanel.HorizontalScrollBar.Maximum = 1;
                this.HorizontalScrollBarPanel.HorizontalScrollBar.SmallChange = 1;
                this.HorizontalScrollBarPanel.HorizontalScrollBar.LargeChange = 1;

                this.HorizontalOffset = 0;
                this.HorizontalScrollBarPanel.HorizontalScrollBar.Value = 0;
            }
            #endregion

            #region layout vScrollBar    
            // Hidden first, then shown only once its bounds and range are final.
            this.VerticalScrollBar.Visible = false;
            if (vscrollBarVisible)
            {
                int vscrollBarTop = this.LayoutData.DataCellRect.Y;
                int vscrollBarHeight = layoutData.DataCellRect.Height;
                if (this.ColumnHeaderVisible)
                {
                    vscrollBarTop = this.LayoutData.ColumnHeadersRect.Bottom;
                }
                Rectangle vscrollBarBounds = new Rectangle()
                {
                    X = this.LayoutData.DataCellRect.Right,
                    Y = vscrollBarTop,
                    Width = this.VerticalScrollBar.Width,
                    Height = vscrollBarHeight
                };
                this.VerticalScrollBar.Enabled = this.Enabled;
                this.VerticalScrollBar.Bounds = vscrollBarBounds;
                this.VerticalScrollBar.Minimum = 0;
                // Range covers the total row height; the thumb sits at the height of the rows
                // above the top row, one click moves one row height and one page the data height.
                this.VerticalScrollBar.Maximum = rowHeight;
                this.VerticalScrollBar.Value = CalcHeightOfScrollOffRows(FirstDisplayedScrollRowIndex);
                this.VerticalScrollBar.SmallChange = this.DataRowHeight;
                this.VerticalScrollBar.LargeChange = layoutData.DataCellRect.Height;
                this.VerticalScrollBar.Visible = true;
                // Synced straight to the field so no scroll or TopRowChanged is triggered during
                // layout.
                this.verticalOffset = this.VerticalScrollBar.Value;
            }
            else
            {
                // Without a bar the view is back at offset 0 and the bar is disabled with a
                // minimal range.
                this.VerticalScrollBar.Enabled = false;
                this.VerticalScrollBar.Minimum = 0;
                this.VerticalScrollBar.Maximum = 1;
                this.VerticalScrollBar.SmallChange = 1;
                this.VerticalScrollBar.LargeChange = 1;
                this.VerticalScrollBar.Value = 0;
                this.verticalOffset = 0;
            }
            #endregion
            // ResumeLayout(false) avoids a new layout pass, which would call ComputeLayout again
            // through OnLayout.
            InvalidateScrollBar();
            ResumeLayout(false);
        }
        /// <summary>
        /// 计算扣除滚除的行后的高度
        /// sum height of scroll off rows
        /// </summary>
        /// <param name="flagFirstDisplayedScrollRowIndex"></param>
        /// <returns></returns>
        private int CalcHeightOfScrollOffRows(int flagFirstDisplayedScrollRowIndex)
        {
            // Sums row heights from row 0 up to but not including the given row: with 25 px rows,
            // row 4 gives 100; a negative row gives 0.
            int height = 0;
            int rowHandle = 0;
            if (flagFirstDisplayedScrollRowIndex >= 0)
            {
                while (flagFirstDisplayedScrollRowIndex != rowHandle)
                {
                    height += this.Rows[rowHandle].GetRowHeight();
                    rowHandle = this.Rows.GetNextRow(rowHandle);
                }
            }
            return height;
        }

        /// <summary>
        /// 计算从末行扣除的行的高度
        /// </summary>
        /// <returns></returns>
        private int CalcHeightOfTailScrollRows()
        {
            // Walks back from the last row adding whole rows while they fit in the data height:
            // 273 px with 25 px rows fits 10 rows, 250 px, since an eleventh would make 275. With
            // no rows it returns 0. The bar maximum minus this is the largest vertical offset.
            int tailScrollRowHeight = 0;
            int eachRowHeight = 0;
            int currRowHandle = this.Rows.Count - 1;
            if (!this.Rows.IsValidRowHandle(currRowHandle))
            {
                return tailScrollRowHeight;
            }

            eachRowHeight = this.Rows[currRowHandle].GetRowHeight();
            while (this.Rows.IsValidRowHandle(currRowHandle)
                && (tailScrollRowHeight + eachRowHeight) <= LayoutData.DataCellRect.Height
                )
            {
                tailScrollRowHeight += eachRowHeight;
                currRowHandle = this.Rows.GetPreViousRow(currRowHandle);
                if (this.Rows.IsValidRowHandle(currRowHandle))
                {
                    eachRowHeight = this.Rows[currRowHandle].GetRowHeight();
                }
            }
            return tailScrollRowHeight;
        }

        /// <summary>
        /// Any column add or remove requests a layout and rebuilds the row objects.
        /// </summary>
        internal void Columns_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            this.RequireComputeLayout();
            RefreshTableInfos();
        }

        // 计算扣除了表头及其它东西后的显示区域的行数
        internal void CalcDisplayRowCount()
        {
            if (DataRowHeight != 0)
            {
                int Height = this.LayoutData.DataCellRect.Height;
                RowHeightRemain = Height % DataRowHeight;
                DisplayRowCountWithout = Height / DataRowHeight;
                if (RowHeightRemain > 0)
                {

                    DisplayRowCount = DisplayRowCountWithout + 1;
                }
                else
                {
                    DisplayRowCount = DisplayRowCountWithout;
                }
            }
        }

        /// <summary>
        /// Arrow clicks scroll by whole columns and other moves by pixel delta; NewValue is
        /// rewritten so the thumb shows the clamped offset actually used. EndScroll is ignored.
        /// </summary>
        private void HscrollBar_Scroll(object sender, ScrollEventArgs se)
        {
            if (se.Type == ScrollEventType.SmallDecrement 
                || se.Type == ScrollEventType.SmallIncrement)
            {
                int widthDiff = 0;
                switch (se.Type)
                {
                    case ScrollEventType.SmallDecrement:
                        widthDiff = -1;
                        break;
                    case ScrollEventType.SmallIncrement:
                        widthDiff = 1;
                        break;
                    default:
                        break;
                }
                this.ScrollColumnByCount(widthDiff, se.Type);
                se.NewValue = HorizontalOffset;
            }
            else if (se.Type != ScrollEventType.EndScroll)
            {
                int width = 0;
                // A bar whose minimum and maximum are equal has nothing to scroll, so the delta
                // stays 0.
                if (this.HorizontalScrollBarPanel.HorizontalScrollBar.Maximum - this.HorizontalScrollBarPanel.HorizontalScrollBar.Minimum!=0)
                {
                    width = se.NewValue - se.OldValue;
                }
                ScrollColumnByWidth(width, se.Type);
                se.NewValue = this.HorizontalOffset;
            }

            this.RequireInvalidate();
        }

        /// <summary>
        /// Arrow clicks scroll by one row, page clicks by the data height through VerticalOffset,
        /// and thumb drags set the offset directly; NewValue is rewritten to the offset used.
        /// </summary>
        private void VscrollBar_Scroll(object sender, ScrollEventArgs se)
        {
            switch (se.Type)
            {
                case ScrollEventType.SmallDecrement:
                    {
                        // At the top the up arrow does nothing.
                        if (this.VerticalScrollBar.Value != this.VerticalScrollBar.Minimum)
                        {
                            ScrollRowsByCount(-1);
                        }
                        se.NewValue = this.VerticalOffset;

                        break;
                    }
                case ScrollEventType.SmallIncrement:
                    {
                        // The down arrow scrolls only while the top row can pass without going
                        // beyond the last offset: maximum 2500 and tail 250 allow up to 2250, so
                        // from 2225 a 25 px row scrolls and from 2250 it does not.
                        int tailScrollOffScreenRowHeight = this.VerticalScrollBar.Maximum - CalcHeightOfTailScrollRows();
                        int firstDisplayedRowHeight = Rows[FirstDisplayedScrollRowIndex].GetRowHeight();
                        if ((this.VerticalScrollBar.Value + firstDisplayedRowHeight) <= tailScrollOffScreenRowHeight)
                        {
                            ScrollRowsByCount(1);
                        }
                        se.NewValue = this.VerticalOffset;

                        break;
                    }
                case ScrollEventType.LargeDecrement:
                    {
                        this.VerticalOffset -= VerticalScrollBar.LargeChange;
                        se.NewValue = this.VerticalOffset;
                        break;
                    }
                case ScrollEventType.LargeIncrement:
                    {
                        this.VerticalOffset += VerticalScrollBar.LargeChange;
                        se.NewValue = this.VerticalOffset;
                        break;
                    }
                case ScrollEventType.ThumbPosition:
                case ScrollEventType.ThumbTrack:
                    {
                        // Dragging the thumb to the end snaps to the largest offset that still
                        // fills the view with whole rows.
                        if (se.NewValue >= this.VerticalScrollBar.GetScrollMaximum())
                        {
                            int offScrollRowsHeight = CalcHeightOfTailScrollRows();
                            this.VerticalOffset = this.VerticalScrollBar.Maximum - offScrollRowsHeight;
                        }
                        else
                        {
                            this.VerticalOffset = se.NewValue;
                        }
                        break;
                    }
            }
            this.RequireInvalidate();
        }

        /// <summary>
        /// Caps an offset at the bar maximum minus the tail height, so the last row ends at the
        /// bottom of the data area instead of leaving blank space.
        /// </summary>
        private int GetVerticalOffset(int value)
        {
            int offScrollRowsHeight = CalcHeightOfTailScrollRows();
            if (value > (this.VerticalScrollBar.Maximum - offScrollRowsHeight))
            {
                value = this.VerticalScrollBar.Maximum - offScrollRowsHeight;
            }

            return value;
        }

        /// <summary>
        /// Moves the first shown scrollable column by a number of visible non-frozen columns, then
        /// sets HorizontalOffset to the total width before that column so it starts exactly at the
        /// left edge.
        /// </summary>
        private void ScrollColumnByCount(int cols, ScrollEventType scrollEventType)
        {
            TableColumn active = null;
            if (cols > 0)
            {
                TableColumn displayCol = Columns[FirstDisplayedScrollColumnIndex];

                for (int count = 0; count < cols && displayCol != null; count++)
                {
                    displayCol = Columns.GetNextColumn(displayCol, ETableElementStates.Visible, ETableElementStates.Frozen);
                }

                active = displayCol;
            }
            else
            {
                TableColumn displayCol = Columns[FirstDisplayedScrollColumnIndex];

                int offset = Math.Abs(cols);
                // handle negative Offset
                if (this.NegativeOffset > 0)
                {
                    offset--;
                }
                for (int count = offset; count > 0 && displayCol != null; count--)
                {
                    displayCol = Columns.GetPreviousColumn(displayCol, ETableElementStates.Visible, ETableElementStates.Frozen);
                }

                active = displayCol;
            }


            if (active != null)
            {
                int offSet = 0;
                // Sums the widths of scrollable columns in display order until it reaches the
                // target column, compared by reference.
                for (TableColumn col = Columns.GetFirstColumn(
                    ETableElementStates.Visible, ETableElementStates.Frozen);
                    (object)col != (object)active; col = Columns.GetNextColumn(
                        col, ETableElementStates.Visible, ETableElementStates.None)
                )
                {
                    offSet += col.ColumnWidth;
                }
                HorizontalOffset = offSet;
            }
        }

        private void ScrollColumnByWidth(int width, ScrollEventType scrollEventType)
        {
            // The setter clamps the new offset and re-derives the first column, which is read
            // again below from the clamped value.
            int offsetWidth = this.HorizontalOffset + width;
            this.HorizontalOffset = offsetWidth;
            int firstDisplayedScrollColumnIndex = ReCalcFirstDisplayedScrollColumnIndex();
            if (firstDisplayedScrollColumnIndex != -1)
            {
                FirstDisplayedScrollColumnIndex = firstDisplayedScrollColumnIndex;
            }
        }

        /// <summary>
        /// 从 hleftOffset 计算处在横坐标起始点的FirstDisplayedScrollColumnIndex
        /// </summary>
        /// <returns></returns>
        private int ReCalcFirstDisplayedScrollColumnIndex()
        {
            // Finds the scrollable column that contains the offset and how much of it is hidden.
            // Example with widths 100, 150, 200 and offset 120: the sums are 100 and 250, so the
            // second column is first and NegativeOffset is 150 - (250 - 120) = 20. An offset of
            // exactly 100 picks the second column with NegativeOffset 0.
            int ret = -1;
            int offset = 0;
            TableColumn DisplayedColumn = this.Columns.GetFirstColumn(ETableElementStates.Visible, ETableElementStates.Frozen);

            // At offset 0 the first scrollable column is shown whole, or -1 when there is none.
            if (HorizontalOffset == 0)
            {
                NegativeOffset = 0;
                return DisplayedColumn == null ? -1 : DisplayedColumn.ColumnIndex;
            }

            while (DisplayedColumn != null)
            {
                offset += DisplayedColumn.ColumnWidth;
                if (offset > HorizontalOffset)
                {
                    break;
                }
                DisplayedColumn = this.Columns.GetNextColumn(DisplayedColumn, ETableElementStates.Visible, ETableElementStates.None);
            }
            if (DisplayedColumn != null)
            {
                NegativeOffset = DisplayedColumn.ColumnWidth - (offset - HorizontalOffset);
                ret = DisplayedColumn.ColumnIndex;
            }
            else
            {
                NegativeOffset = 0;
                ret = 0;
            }
            return ret;
        }

        /// <summary>
        /// 计算当前horizontalOffset偏移下Columns的显示情况
        /// </summary>
        /// <returns></returns>
        private void CalcDisplayColumnInfos()
        {
            int displayedScrollColumnIndex = FirstDisplayedScrollColumnIndex;
            int totalWidth = 0;
            int dataCellWidth = LayoutData.DataCellRect.Width;
            int visibleColCount = this.Columns.GetColumnCount(ETableElementStates.Visible);
            TableColumn col = null;
            if (dataCellWidth <= 0 || visibleColCount == 0)
            {
                return;
            }

            // Frozen columns
            col = this.Columns.GetFirstColumn(ETableElementStates.Visible);
            for (; col != null; 
                col = this.Columns.GetNextColumn(col, ETableElementStates.None, ETableElementStates.None))
            {
                if (!col.Frozen && col.Visible)
                {
                    break;
                }
                if (col.Visible)
                {
                    // With no first scrollable column set yet, the first frozen column's index is
                    // used.
                    if (displayedScrollColumnIndex < 0)
                    {
                        displayedScrollColumnIndex = col.ColumnIndex;
                    }
                    totalWidth += col.ColumnWidth;
                    if (totalWidth >= dataCellWidth)
                    {
                        break;
                    }
                }
            }
            
            // scrollable columns
            if (totalWidth < dataCellWidth && displayedScrollColumnIndex >= 0)
            {
                //取得第一个可视列
                col = Columns[displayedScrollColumnIndex];

                // The hidden part of the first scrollable column does not count toward the filled
                // width.
                totalWidth -= NegativeOffset;
                // The empty loop body is intended: the header adds each column's width until the
                // data width is filled or the columns run out.
                for (; totalWidth < dataCellWidth && col != null;
                    totalWidth += col.ColumnWidth,
                    col = this.Columns.GetNextColumn(col, ETableElementStates.Visible, ETableElementStates.None)
                )
                {
                }
                if (totalWidth < dataCellWidth)
                {
                    // handle NegativeOffset
                    if (NegativeOffset > 0)
                    {
                        // The gap is first closed by revealing the hidden part of the first
                        // column. With NegativeOffset 20, a 170 px gap reveals all 20 px and a 10
                        // px gap reveals 10 px, reducing the offset by the same amount.
                        int offsetWidth = dataCellWidth - totalWidth;
                        if (offsetWidth > NegativeOffset)
                        {
                            totalWidth += NegativeOffset;
                            HorizontalOffset -= NegativeOffset;
                            NegativeOffset = 0;
                        }
                        else
                        {
                            HorizontalOffset -= offsetWidth;
                            NegativeOffset -= offsetWidth;
                            totalWidth = dataCellWidth;
                        }
                    }
                    // handle HorizontalOffset
                    if (totalWidth < dataCellWidth && HorizontalOffset > 0)
                    {
                        // If a gap remains, earlier columns that still fit whole are brought back
                        // in by moving the first index left.
                        col = Columns.GetPreviousColumn(col, ETableElementStates.Visible, ETableElementStates.Frozen);
                        while (col != null && (totalWidth + col.ColumnWidth) < dataCellWidth)
                        {
                            totalWidth += col.ColumnWidth;
                            displayedScrollColumnIndex = col.ColumnIndex;
                            col = Columns.GetPreviousColumn(col, ETableElementStates.Visible, ETableElementStates.Frozen);
                        }
                    }
                }
            }
            // Stores the result even when an early return above left it unchanged.
            this.FirstDisplayedScrollColumnIndex = displayedScrollColumnIndex;
        }

        // 进行修正
        private int ReCalcFirstDisplayedScrollRowIndex()
        {
            // A -1 top row becomes 0 once rows exist; otherwise the value is kept.
            int index = FirstDisplayedScrollRowIndex;
            if (this.Rows.Count > 0 && index < 0)
            {
                index = 0;
            }
            return index;
        }

        /// <summary>
        /// Scrolls the displayed rows by the given number of rows.
        /// </summary>
        /// <param name="rows">positive scrolls down, negative scrolls up</param>
        private void ScrollRowsByCount(int rows)
        {
            int scrolledHeight = 0;
            int scrolledCount = rows;
            int rowHandle = FirstDisplayedScrollRowIndex;
            if (rows > 0)
            {
                for (int count = rows; count > 0; count--)
                {
                    // Stops advancing once the handle leaves the valid range, so asking for more
                    // rows than remain does not go past the end.
                    if (rowHandle >= 0 && rowHandle < RowCount)
                    {
                        TableDataRow row = Rows[rowHandle];
                        scrolledHeight -= row.GetRowHeight();
                        rowHandle = Rows.GetNextRow(rowHandle);
                    }
                }
                if (rowHandle != -1)
                {
                    int orgFirstDisplayedScrollRowIndex = FirstDisplayedScrollRowIndex;
                    FirstDisplayedScrollRowIndex = rowHandle;
                    CalcDisplayRowInfos();
                    // If CalcDisplayRowInfos moved the top row back to or before where it started,
                    // nothing scrolled and the offset is left alone.
                    if (FirstDisplayedScrollRowIndex > orgFirstDisplayedScrollRowIndex)
                    {
                        Tuple<int, int> heightAndCount = Rows.GetRowsHeightOrCount(orgFirstDisplayedScrollRowIndex, FirstDisplayedScrollRowIndex);
                        scrolledHeight = -heightAndCount.Item1;
                        scrolledCount = heightAndCount.Item2;
                    }
                    else
                    {
                        scrolledCount = 0;
                    }
                }
            }
            else
            {
                // Walks up one row at a time; if the walk ends before the first row, the top row
                // and offset are left unchanged.
                for (int count = rows; count < 0; count++)
                {
                    rowHandle = Rows.GetPreViousRow(rowHandle);
                    if (rowHandle != -1)
                    {
                        TableDataRow row = Rows[rowHandle];
                        scrolledHeight += row.GetRowHeight();
                    }
                }
                if (rowHandle != -1)
                {
                    FirstDisplayedScrollRowIndex = rowHandle;
                    CalcDisplayRowInfos();
                }
            }

            if (rowHandle != -1 && scrolledCount != 0)
            {
                // The field is changed directly, not through the setter, which would scroll a
                // second time; the bar is then synced when enabled.
                verticalOffset -= scrolledHeight;
                if (VerticalScrollBar.Enabled)
                {
                    VerticalScrollBar.Value = VerticalOffset;
                }
            }
        }

        /// <summary>
        /// Scrolls the displayed rows by the given height in pixels.
        /// </summary>
        /// <param name="scrollHeight">positive scrolls down, negative scrolls up</param>
        private void ScrollRowsByHeight(int scrollHeight)
        {
            // Converts a pixel scroll into whole rows and changes the top row. Downward, rows are
            // passed while the running height including the current top stays within the request;
            // upward, rows above are taken while the running negative height stays at or above it.
            // Example with 25 px rows: -30 takes the row above (-25) and one more (-50), moving up
            // two rows.
            int orgFirstDisplayedScrollRowIndex = FirstDisplayedScrollRowIndex;
            int targetRowHandle = FirstDisplayedScrollRowIndex;
            int passedHeight = 0;
            int scrolledHeight = 0;
            int nextRowHandle = -1;
            if (scrollHeight > 0 && Rows.IsValidRowHandle(orgFirstDisplayedScrollRowIndex))
            {
                passedHeight = Rows[orgFirstDisplayedScrollRowIndex].GetRowHeight();
                while (passedHeight <= scrollHeight)
                {
                    nextRowHandle = Rows.GetNextRow(targetRowHandle);
                    if (nextRowHandle == -1)
                    {
                        break;
                    }
                    targetRowHandle = nextRowHandle;
                    passedHeight += Rows[targetRowHandle].GetRowHeight();
                }
            }
            else
            {
                nextRowHandle = Rows.GetPreViousRow(orgFirstDisplayedScrollRowIndex);
                if (nextRowHandle == -1)
                {
                    return;
                }
                targetRowHandle = nextRowHandle;
                passedHeight = -Rows[targetRowHandle].GetRowHeight();
                while (passedHeight >= scrollHeight)
                {
                    nextRowHandle = Rows.GetPreViousRow(targetRowHandle);
                    if (nextRowHandle == -1)
                    {
                        break;
                    }
                    targetRowHandle = nextRowHandle;
                    passedHeight -= Rows[targetRowHandle].GetRowHeight();
                }
            }

            // Raises TopRowChanged when the top row moved.
            FirstDisplayedScrollRowIndex = targetRowHandle;
            if (FirstDisplayedScrollRowIndex > orgFirstDisplayedScrollRowIndex)
            {
                // Rows passed downward raise the offset by their height; rows passed upward lower
                // it.
                Tuple<int, int> heightAndCount = Rows.GetRowsHeightOrCount(orgFirstDisplayedScrollRowIndex, FirstDisplayedScrollRowIndex);
                scrolledHeight = -heightAndCount.Item1;
            }
            else
            {
                Tuple<int, int> heightAndCount = Rows.GetRowsHeightOrCount(FirstDisplayedScrollRowIndex, orgFirstDisplayedScrollRowIndex);
                scrolledHeight = heightAndCount.Item1;
            }
            verticalOffset -= scrolledHeight;
        }

        #endregion

        #region FirstDisplayedScrollRowIndex translate and calc display scroll rows infos

        /// <summary>
        /// Renumbers DisplayIndex from 0 with no gaps: frozen columns first by FrozenIndex, then
        /// the rest in their current display order. Example: frozen C and unfrozen A at 0 and B at
        /// 2 become C=0, A=1, B=2.
        /// </summary>
        public void ResetVisibleIndex()
        {
            int visibleIndex = 0;
            var frozen = this.Columns.Where(it => it.Frozen).OrderBy(it => it.FrozenIndex).ToList();
            var unfrozen = this.Columns.Where(it => !it.Frozen).OrderBy(it => it.DisplayIndex).ToList();
            foreach (var it in frozen)
            {
                it.DisplayIndex = visibleIndex;
                visibleIndex++;
            }

            foreach (var it in unfrozen)
            {
                it.DisplayIndex = visibleIndex;
                visibleIndex++;
            }
        }

        public void RefreshTableInfos()
        {
            // Rebuilding rows from the data source is all a refresh needs here.
            this.RefreshRows();
        }

        /// <summary>
        /// Scans every row and returns the selected handles in ascending order, or an empty array.
        /// </summary>
        public int[] GetSelectedRows()
        {
            List<int> selectedRows = new List<int>();
            for (int i = 0; i < this.Rows.Count; i++)
            {
                TableDataRow row = this.Rows[i];
                if (row != null && TableUtil.IsIncludeByState(row.State, ETableElementStates.Selected))
                {
                    selectedRows.Add(row.RowHandle);
                }
            }
            return selectedRows.ToArray();
        }

        public Object GetRow(int rowHandle)
        {
            // Translates the handle through dsManager, which follows any sort order, and returns
            // null for an empty list or an index outside it.
            Object rtn = null;
            if (dsManager.List == null || dsManager.List.Count == 0)
            {
                return rtn;
            }
            int listIndex = GetListSourceIndex(rowHandle);
            if (listIndex >= 0 && listIndex < this.dsManager.List.Count)
            {
                rtn = this.dsManager.List[listIndex];
            }
            return rtn;
        }
        public int GetListSourceIndex(int rowHandle)
        {
            return dsManager.GetListSourceIndex(rowHandle);
        }

        public int GetDataRowIndex(int listSourceIndex)
        {
            return dsManager.GetDataRowIndex(listSourceIndex);
        }

        /// <summary>
        /// With no rows, SelectRow clears the selection instead.
        /// </summary>
        public void SelectAll()
        {
            SelectRow(0, RowCount - 1, true);
        }

        public void SelectRow(int rowHandle)
        {
            SelectRow(rowHandle, rowHandle, true);
        }

        /// <summary>
        /// Both ends negative or no rows clears the selection. Row state events are suppressed per
        /// row and one repaint is requested at the end.
        /// </summary>
        public void SelectRow(int startRowHandle, int endRowHandle, bool isSelect, bool isClear = true)
        {
            if ((startRowHandle < 0 && endRowHandle < 0)
                || Rows.Count == 0)
            {
                ClearSelection();
                return;
            }
            // A reversed range after clamping selects nothing and also leaves the existing
            // selection alone.
            if (!CorrectSelectStartAndEndIndex(ref startRowHandle, ref endRowHandle))
            {
                return;
            }

            if (isClear)
            {
                ClearSelection();
            }
            for (int rowHandle = startRowHandle;
                rowHandle <= endRowHandle; rowHandle++)
            {
                SetRowSelected(rowHandle, isSelect, false);
            }
            RequireInvalidate();
        }

        /// <summary>
        /// Clears once, then adds each handle without clearing; null leaves nothing selected.
        /// </summary>
        public void SelectRows(int[] rows)
        {
            ClearSelection();
            if (rows == null)
            {
                return;
            }
            foreach (int row in rows)
            {
                SelectRow(row, row, true, false);
            }
        }

        private bool CorrectSelectStartAndEndIndex(ref int startRowHandle, ref int endRowHandle)
        {
            // Negative ends clamp to 0, and a start after the end fails: (-2, 3) becomes (0, 3),
            // (5, 2) fails, and (3, -1) becomes (3, 0) and fails.
            int startIndex = startRowHandle;
            int endIndex = endRowHandle;
            if (startRowHandle < 0)
            {
                startIndex = 0;
            }
            if (endIndex < 0)
            {
                endIndex = 0;
            }
            if (startIndex > endIndex)
            {
                return false;
            }
            startRowHandle = startIndex;
            endRowHandle = endIndex;
            return true;
        }

        /// <summary>
        /// Invalid handles are skipped, and already selected rows are not selected again, so they
        /// are not added to the tracking list twice.
        /// </summary>
        private void SelectRowByRange(int startRowHandle, int endRowHandle, bool isSelect)
        {
            if (isSelect)
            {
                for (int i = startRowHandle; i <= endRowHandle; i++)
                {
                    if (this.Rows.IsValidRowHandle(i) && !Rows[i].Selected)
                    {
                        SetRowSelected(i, true);
                    }
                }
            }
            else
            {
                for (int rowHandle = startRowHandle; rowHandle <= endRowHandle; rowHandle++)
                {
                    if (Rows.IsValidRowHandle(rowHandle))
                    {
                        SetRowSelected(rowHandle, false);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps mulSelectedRowIndexes and the row's Selected state in step; every selection change
        /// made through this method updates both.
        /// </summary>
        private void SetRowSelected(int rowHandle, bool isSelect
            , bool isRaiseStateEvent = true)
        {
            SetMulSelectedRowIndexes(rowHandle, isSelect);
            Rows.SetRowState(rowHandle, ETableElementStates.Selected, isSelect, isRaiseStateEvent);
        }

        private void ClearMulSelectedRowIndexes(int excludeRowHandle = -1)
        {
            // Runs backwards because SetRowSelected removes entries from the list during the loop.
            for (int i = mulSelectedRowIndexes.Count - 1; i >= 0; i--)
            {
                if (excludeRowHandle == -1 || mulSelectedRowIndexes[i] != excludeRowHandle)
                {
                    SetRowSelected(mulSelectedRowIndexes[i], false);
                }
            }
        }

        private void SetMulSelectedRowIndexes(int rowHandle, bool isSelect)
        {
            if (isSelect)
            {
                mulSelectedRowIndexes.Add(rowHandle);
            }
            else
            {
                mulSelectedRowIndexes.Remove(rowHandle);
            }
        }

        /// <summary>
        /// Undoes tracked selections through SetRowSelected, which raises state events, then clears
        /// the Selected flag directly on rows without events. With a negative exclude every row is
        /// cleared; otherwise only rows flagged Selected are touched.
        /// </summary>
        public void ClearSelection(int excludeRowHandle = -1)
        {
            if (this.Rows == null)
            {
                return;
            }
            ClearMulSelectedRowIndexes(excludeRowHandle);
            for (int i = 0; i < this.Rows.Count; i++)
            {
                TableDataRow row = this.Rows[i];
                if (excludeRowHandle < 0
                    || TableUtil.IsIncludeByState(row.State, ETableElementStates.Selected))
                {
                    row.State &= ~ETableElementStates.Selected;
                }
            }
        }
        /// <summary>
        /// Rebuilds one row object per list item, then selects the focused row alone, since
        /// SelectRow clears any other selection first.
        /// </summary>
        internal void RefreshRows()
        {
            var wasVisible = this.Visible;
            try
            {
                Rows.ClearCore();
                int srcListCount = dsManager.List == null ? 0 : dsManager.List.Count;
                this.Rows.BatchAddDataRows(srcListCount);
                // Reapplies the focused row's selection after the rebuild created fresh rows.
                SelectRow(FocusedRowHandle);
            }
            finally
            {
                if (wasVisible)
                {
                    RequireInvalidate();
                }
            }

        }

        internal void AddNewDataRow()
        {
            Rows.AddDataRowCore();
        }

        /// <summary>
        /// Counts the partly visible bottom row as visible.
        /// </summary>
        public bool IsRowVisible(int i)
        {
            return i >= FirstDisplayedScrollRowIndex && i < FirstDisplayedScrollRowIndex + DisplayRowCount;
        }

        public int[] GetVisibleRows()
        {
            // Example: top row 95 with 11 rows shown and 100 rows gives min(11, 100) = 11 and 100
            // - 95 = 5, so rows 95 to 99.
            int end = Math.Max(0, Math.Min(Math.Min(DisplayRowCount, this.Rows.RowCount), this.Rows.RowCount - FirstDisplayedScrollRowIndex));
            // Enumerable.Range takes a count, so this yields at most DisplayRowCount handles
            // starting at the first shown row, stopping at the last existing row.
            return Enumerable.Range(FirstDisplayedScrollRowIndex, end).ToArray();
        }

        /// <summary>
        /// Everything above the top row and everything from top plus DisplayRowCount on: 100 rows
        /// with top 20 and 11 shown gives 0 to 19 and 31 to 99.
        /// </summary>
        public int[] GetHiddenRows()
        {
            int visStart = FirstDisplayedScrollRowIndex + DisplayRowCount;

            IEnumerable<int> hidPre = Enumerable.Range(0, Math.Max(0, FirstDisplayedScrollRowIndex));
            IEnumerable<int> hidNext = Enumerable.Range(visStart, Math.Max(0, this.RowCount - visStart));

            List<int> ret = hidPre.ToList();
            ret.AddRange(hidNext);
            return ret.ToArray();
        }

        public void CalcDisplayRowInfos()
        {
            // Re-checks the top row and raises TopRowChanged if it changes.
            FirstDisplayedScrollRowIndex = GetCalcDisplayRowInfos(FirstDisplayedScrollRowIndex);
        }

        /// <summary>
        /// 从 firstDisplayedScrollRowIndex 计算出当前显示区域的实际行数
        /// </summary>
        /// <param name="orgFirstDisplayedScrollRowIndex"></param>
        /// <returns></returns>
        public int GetCalcDisplayRowInfos(int orgFirstDisplayedScrollRowIndex)
        {
            int totalHeight = 0;
            int dataCellHeight = LayoutData.DataCellRect.Height;
            int visibleRowCount = this.Rows.RowCount;
            int lastVisibleDataRowIndex = 0;
            int rowHandle = 0;
            if (dataCellHeight <= 0 || visibleRowCount == 0)
            {
                return -1;
            }

            for (rowHandle = 0; rowHandle < visibleRowCount; rowHandle++)
            {
                //before First
                TableDataRow row = this.Rows[rowHandle];
                if (!TableUtil.IsIncludeByState(row.State, ETableElementStates.Frozen)
                    && TableUtil.IsIncludeByState(row.State, ETableElementStates.Visible)
                    )
                {
                    break;
                }
                if (TableUtil.IsIncludeByState(row.State, ETableElementStates.Visible)
                    )
                {
                    totalHeight += row.GetRowHeight();
                    lastVisibleDataRowIndex++;
                }
            }
            // The adjustment runs only while space remains and at least one non-frozen row exists.
            if (totalHeight < dataCellHeight && visibleRowCount > 0 && rowHandle < visibleRowCount)
            {
                // With no top row yet, the first non-frozen row is used.
                if (orgFirstDisplayedScrollRowIndex < 0)
                {
                    orgFirstDisplayedScrollRowIndex = rowHandle;
                }

                for (int j = orgFirstDisplayedScrollRowIndex; j < visibleRowCount; j++)
                {
                    TableDataRow row = this.Rows[j];
                    if (TableUtil.IsIncludeByState(row.State, ETableElementStates.Visible))
                    {
                        totalHeight += row.GetRowHeight();
                    }
                    if (totalHeight >= dataCellHeight)
                    {
                        break;
                    }
                }
                if (totalHeight < dataCellHeight)
                {
                    // The backward walk never enters the rows counted as frozen at the top.
                    for (int j = orgFirstDisplayedScrollRowIndex - 1;
                        j >= lastVisibleDataRowIndex && this.Rows.IsValidRowHandle(j); j--)
                    {
                        TableDataRow row = this.Rows[j];
                        if (TableUtil.IsIncludeByState(row.State, ETableElementStates.Visible))
                        {
                            int rh = row.GetRowHeight();
                            if ((totalHeight + rh) > dataCellHeight)
                            {
                                break;
                            }
                            totalHeight += rh;
                            orgFirstDisplayedScrollRowIndex = j;
                        }
                    }
                }
            }
            return orgFirstDisplayedScrollRowIndex;
        }
        #endregion

        #region Call OnEvent Method
        /// <summary>
        /// Resets both first indexes to -1 so the next layout starts at the top-left, then rebuilds
        /// rows and lays out at once instead of waiting for the timer.
        /// </summary>
        private void OnDataSourceChanged(EventArgs args)
        {
            this.FirstDisplayedScrollRowIndex = -1;
            this.FirstDisplayedScrollColumnIndex = -1;
            VerticalOffset = 0;
            RefreshTableInfos();
            ComputeLayout();
            RequireInvalidate();
        }

        #endregion

        #region key process

        /// <summary>
        ///  FirstDisplayedScrollRowIndex has top half of row pos to viewRect
        ///     a half row
        ///  FirstDisplayedScrollRowIndex
        ///     second DisplayedRow
        ///  there may has half row
        /// DisplayRowCountWithout
        /// </summary>
        /// <param name="keyCode"></param>
        /// <returns></returns>
        public bool ProcessTableKey(Keys keyCode)
        {
            if(ModifierKeys == Keys.None)
            {
                switch (keyCode)
                {
                    case Keys.Prior:
                    case Keys.Up:
                        return this.ProcessUpKey(keyCode);
                    case Keys.Next:
                    case Keys.Down:
                        return this.ProcessDownKey(keyCode);
                    case Keys.Left:
                        return this.ProcessLeftKey(keyCode);
                    case Keys.Right:
                        return this.ProcessRightKey(keyCode);
                }
            }
            return false;
        }

        /// <summary>
        /// Up moves focus one row and PageUp moves it DisplayRowCount rows, clamped at row 0, then
        /// selects only the focused row. Because the move goes through the setter, moving past the
        /// top first assigns a negative handle, which raises FocusedRowChanged, and then 0.
        /// </summary>
        private bool ProcessUpKey(Keys keyData)
        {
            int displayRow = this.DisplayRowCount;
            int row = keyData == Keys.Up ? 1 : displayRow;
            FocusedRowHandle -= row;
            if (FocusedRowHandle < 0)
            {
                FocusedRowHandle = 0;
            }
            if (displayRow > 0)
            {
                var firstRowIdx = FirstDisplayedScrollRowIndex;
                // Scrolls back by the same count when the focused row ends above the top row and
                // there are more rows than fit.
                if (FocusedRowHandle < firstRowIdx && this.Rows.Count > displayRow)
                {
                    ScrollRowsByCount(-row);
                }
            }
            // Keyboard moves always leave just the focused row selected.
            SelectRow(FocusedRowHandle, FocusedRowHandle, true);
            return true;
        }

        private bool ProcessDownKey(Keys keyData)
        {
            // PageDown moves one row less when there is a half row, so that row is not skipped:
            // 260 px with 25 px rows leaves 10 px, so it moves 10 rows instead of 11.
            int displayRow = keyData == Keys.Down ? 1 : (HasHalfRow ? this.DisplayRowCount - 1 : this.DisplayRowCount);

            FocusedRowHandle += displayRow;
            if (FocusedRowHandle > (this.Rows.Count - 1))
            {
                FocusedRowHandle = this.Rows.Count - 1;
            }

            if (DisplayRowCount > 0)
            {
                // Last row that fits entirely; scrolling starts once focus goes below it.
                var lastRowIdx = FirstDisplayedScrollRowIndex + DisplayRowCountWithout - 1;
                if (FocusedRowHandle > lastRowIdx && this.Rows.Count > DisplayRowCountWithout)
                {
                    ScrollRowsByCount(displayRow);
                }
            }
            SelectRow(FocusedRowHandle, FocusedRowHandle, true);
            return true;
        }

        /// <summary>
        /// Moves focus to the previous visible column and scrolls it into view; it reports the key
        /// as handled even when there is no column to move to, and focus then stays unchanged.
        /// </summary>
        private bool ProcessLeftKey(Keys keyCode)
        {
            int currentRowHandle = this.FocusedRowHandle;
            int afterfocusedCellHandle = -1;
            // 如果return true需要手动设置cell的focus

            if (!ScrollColumnIntoViewByLeftOrRight(keyCode, this.FocusedCellHandle, out afterfocusedCellHandle))
            {
                return true;
            }
            SetCurrentAnchorCell(currentRowHandle, afterfocusedCellHandle, false);
            return true;

        }

        /// <summary>
        /// Finds the neighbouring visible column of cellHandle and scrolls it into view; fails when
        /// the handle is -1, no neighbour exists, or the column is invalid. The neighbour's index
        /// is returned through the out parameter.
        /// </summary>
        private bool ScrollColumnIntoViewByLeftOrRight(Keys keyCode, int cellHandle, out int afterVisbleColumnIndex)
        {
            afterVisbleColumnIndex = -1;
            if (cellHandle != -1)
            {
                TableColumn currentCol = Columns[cellHandle];
                TableColumn afterFocusedColumn = null;

                if (keyCode == Keys.Left)
                {
                    afterFocusedColumn = this.Columns.GetPreviousColumn(currentCol, ETableElementStates.Visible, ETableElementStates.None);
                }
                else
                {
                    afterFocusedColumn = this.Columns.GetNextColumn(currentCol, ETableElementStates.Visible, ETableElementStates.None);
                }
                if (afterFocusedColumn != null)
                {
                    afterVisbleColumnIndex = afterFocusedColumn.ColumnIndex;
                }
            }
            if (afterVisbleColumnIndex == -1)
            {
                return false;
            }
            if (!ScrollColumnIntoView(afterVisbleColumnIndex))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same as the left-key path but toward the next visible column.
        /// </summary>
        private bool ProcessRightKey(Keys keyCode)
        {
            int currentRowHandle = this.FocusedRowHandle;
            int afterfocusedCellHandle = -1;
            // 如果return true需要手动设置cell的focus
            if (!ScrollColumnIntoViewByLeftOrRight(keyCode, this.FocusedCellHandle, out afterfocusedCellHandle))
            {
                return true;
            }
            SetCurrentAnchorCell(currentRowHandle, afterfocusedCellHandle, false);
            return true;
        }

        /// <summary>
        /// Scrolls horizontally just enough to show a column in full. Columns left of the first
        /// shown one, or the first one when partly hidden, are brought to the left edge; columns to
        /// the right scroll until their right edge fits. Returns false only for an invalid handle.
        /// </summary>
        private bool ScrollColumnIntoView(int columnIndex)
        {
            if (!this.Columns.IsValidColumnHandle(columnIndex))
            {
                return false;
            }

            int colCount = 0;

            if (FirstDisplayedScrollColumnIndex >= 0)
            {
                if ((columnIndex != FirstDisplayedScrollColumnIndex)
                    || NegativeOffset > 0)
                {
                    #region Column < FirstDisplayedScrollColumnIndex
                    if (Columns.IsLessthanByDisplay(columnIndex, FirstDisplayedScrollColumnIndex))
                    {
                        colCount = this.Columns.GetColumnCount(ETableElementStates.Visible, columnIndex, FirstDisplayedScrollColumnIndex);

                        // A partly hidden first column needs one extra step, since
                        // ScrollColumnByCount uses that step to reveal it.
                        if (NegativeOffset > 0)
                        {
                            colCount++;
                        }

                        this.ScrollColumnByCount(-colCount, ScrollEventType.SmallDecrement);
                    }
                    else if ((columnIndex == FirstDisplayedScrollColumnIndex)
                        && NegativeOffset > 0)
                    {
                        // One backward step with a partly hidden first column reveals that column
                        // without changing the first index.
                        colCount = 1;
                        ScrollColumnByCount(-colCount, ScrollEventType.SmallDecrement);
                    }
                    #endregion
                    #region Column > FirstDisplayedScrollColumnIndex 
                    else
                    {
                        int x = 0;
                        int lastVisibleDataColDisplayIndex = FirstDisplayedScrollColumnIndex;
                        // Right edge of the target column; leftmost columns are dropped until it
                        // fits.
                        x = GetColumnXLeftByColHandle(columnIndex) + this.Columns[columnIndex].ColumnWidth;

                        // Each leftmost column scrolled off moves the target left by its width,
                        // less the already hidden part for the first one. Example: right edge 500,
                        // target edge 620 and first column 150 wide with 20 hidden gives 620 - 150
                        // + 20 = 490, so one column.
                        while (x > LayoutData.DataCellRect.Right)
                        {
                            x -= this.Columns[lastVisibleDataColDisplayIndex].ColumnWidth;
                            if(lastVisibleDataColDisplayIndex == FirstDisplayedScrollColumnIndex)
                            {
                                x += NegativeOffset;
                            }
                            colCount++;

                            TableColumn tableCol = Columns[lastVisibleDataColDisplayIndex];
                            tableCol = this.Columns.GetNextColumn(tableCol, ETableElementStates.Visible, ETableElementStates.None);
                            if (tableCol != null)
                            {
                                lastVisibleDataColDisplayIndex = tableCol.ColumnIndex;
                            }
                        }
                        if(colCount!=0)
                        ScrollColumnByCount(colCount, ScrollEventType.SmallIncrement);
                    }
                    #endregion
                }
            }
            return true;
        }

        /// <summary>
        /// Gets the index of the last column displayed in the data region.
        /// </summary>
        /// <returns></returns>
        internal int GetLastDisplayedScrollColumnIndex()
        {
            int x = 0;
            int lastDisplayIndex = -1;
            TableColumn col = this.Columns[this.FirstDisplayedScrollColumnIndex];
            if (col == null)
            {
                return lastDisplayIndex;
            }
            lastDisplayIndex = col.ColumnIndex;
            x = GetColumnXLeftByColHandle(lastDisplayIndex) + col.ColumnWidth;
            while (col != null && x <= LayoutData.DataCellRect.Right)
            {
                col = Columns.GetNextColumn(col, ETableElementStates.Visible, ETableElementStates.None);
                if (col != null)
                {
                    lastDisplayIndex = col.ColumnIndex;
                    x = GetColumnXLeftByColHandle(lastDisplayIndex) + this.Columns[lastDisplayIndex].ColumnWidth;
                }
            }
            return lastDisplayIndex;
        }
        #endregion

        #region method get layout rect
        /// <summary>
        /// Union of data area, header band and row-header strip; Draw clips to it so nothing paints
        /// outside the grid.
        /// </summary>
        Rectangle GetGridRect()
        {
            var unionRect = LayoutData.DataCellRect;

            if (this.ColumnHeaderVisible)
            {
                unionRect = Rectangle.Union(unionRect, LayoutData.ColumnHeadersRect);
            }
            if (this.RowHeaderVisible)
            {
                unionRect = Rectangle.Union(unionRect, LayoutData.RowHeadersRect);
            }

            return unionRect;
        }
        #endregion

        #region method Calc Cursor Point Layout Node Type
        public HitTestInfo CalcHitInfo(Point pt)
        {
            return CalcHitInfo(pt.X, pt.Y);
        }

        /// <summary>
        /// Checks areas in a fixed order: outside the inner border, top-left cell, header band, row
        /// headers, data area. The first match decides the type, so the top-left cell takes
        /// priority over the header band where they meet.
        /// </summary>
        public HitTestInfo CalcHitInfo(int x, int y)
        {
            HitTestInfo info = new HitTestInfo();
            info.HitPoint = new Point(x, y);
            if (!LayoutData.InBorderSide.Contains(x, y))
            {
                return info;
            }
            if (this.LayoutData.LeftTopHeaderRect.Contains(x, y))
            {
                info.Type = HitTestType.TopLeftHeader;

                // Within ColumnResizeZone of the top-left cell's right edge, and only if
                // row-header resizing is allowed.
                if ((this.LayoutData.LeftTopHeaderRect.Right - x < TableControl.ColumnResizeZone)
                    && AllowRowHeadersWidthResize
                    )
                {
                    info.DetailType = HitTestDetailType.TopLeftHeaderRisizeLeft;
                }
                return info;
            }

            if (this.LayoutData.ColumnHeadersRect.Contains(x, y))
            {
                Tuple<int, int> hitCol = GetColHandleByX(x);

                if (hitCol.Item1 < 0)
                {
                    return info;
                }

                info.ColHandle = hitCol.Item1;
                info.Type = HitTestType.ColumnHeader;
                info.DetailType = HitTestDetailType.ColumnHeader;
                info.ColStart = hitCol.Item2;
                int orgWidth = this.Columns[info.ColHandle].ColumnWidth;
                // Example: a column starting at 100 and 80 wide. At x 175 it is 5 px from its
                // right edge and reports a right resize; at x 105 it reports a left resize of the
                // previous column, or of the row headers when it is the first column.
                if ((info.ColStart + orgWidth - x) < TableControl.ColumnResizeZone)
                {
                    info.DetailType = HitTestDetailType.ColumnRisizeRight;
                }
                else if ((x - info.ColStart) < TableControl.ColumnResizeZone)
                {
                    TableColumn pre = null;
                    if (Columns.IsValidColumnHandle(info.ColHandle))
                    {
                        pre = Columns.GetPreviousColumn(this.Columns[info.ColHandle], ETableElementStates.Visible, ETableElementStates.None);
                    }

                    if (pre != null)
                    {
                        info.AdjacentColHandle = pre.ColumnIndex;
                        info.DetailType = HitTestDetailType.ColumnRisizeLeft;
                    }
                    else if (this.RowHeaderVisible && AllowRowHeadersWidthResize)
                    {
                        info.DetailType = HitTestDetailType.TopLeftHeaderRisizeRight;
                    }
                }
                return info;
            }

            // Inside the row-header strip the row is resolved but the column stays -1.
            if (this.LayoutData.RowHeadersRect.Contains(x, y))
            {
                info.Type = HitTestType.RowHeader;
                Tuple<int, int> hitRow = GetRowHandleByY(y);

                if (hitRow.Item1 >= 0)
                {
                    info.RowHandle = hitRow.Item1;
                }
                return info;
            }

            //不考虑最右边和最下边
            if (this.LayoutData.DataCellRect.Contains(x, y))
            {
                // Data-area hits carry both handles; either is -1 when the point is past the last
                // row or column.
                Tuple<int, int> hitRow = GetRowHandleByY(y);
                Tuple<int, int> hitCol = GetColHandleByX(x);

                if (hitRow.Item1 >= 0)
                {
                    info.RowHandle = hitRow.Item1;
                }

                if (hitCol.Item1 >= 0)
                {
                    info.ColHandle = hitCol.Item1;
                }

                info.Type = HitTestType.Cell;
                info.DetailType = HitTestDetailType.Cell;
                return info;
            }

            return info;
        }

        /// <summary>
        /// Returns the column under an X and its left edge. Frozen columns are tested from the data
        /// area's left edge, then scrollable columns shifted left by NegativeOffset; (-1, -1) means
        /// no column. The data area's X is also used for header hits, since both share the same
        /// horizontal layout.
        /// </summary>
        Tuple<int, int> GetColHandleByX(int x)
        {
            int totalX = 0;
            int outLeft = 0;
            TableColumn col = this.Columns.GetFirstColumn(ETableElementStates.Visible | ETableElementStates.Frozen);
            if (this.Columns.Count == 0)
            {
                return new Tuple<int, int>(-1, -1);
            }
            totalX = LayoutData.DataCellRect.X;
            while (col != null)
            {
                totalX += col.ColumnWidth;
                if (x < totalX)
                {
                    outLeft = totalX - col.ColumnWidth;
                    return new Tuple<int, int>(col.ColumnIndex, outLeft);
                }
                col = Columns.GetNextColumn(col, ETableElementStates.Visible | ETableElementStates.Frozen, ETableElementStates.None);
            }

            totalX -= this.NegativeOffset;
            if (this.FirstDisplayedScrollColumnIndex >= 0)
            {
                col = this.Columns[this.FirstDisplayedScrollColumnIndex];
                while (col != null)
                {
                    totalX += col.ColumnWidth;
                    if (x < totalX)
                    {
                        outLeft = totalX - col.ColumnWidth;
                        return new Tuple<int, int>(col.ColumnIndex, outLeft);
                    }
                    col = Columns.GetNextColumn(col, ETableElementStates.Visible, ETableElementStates.None);
                }
            }
            return new Tuple<int, int>(-1, -1);
        }

        /// <summary>
        /// Returns a column's on-screen left X using the same layout as GetColHandleByX. Columns
        /// scrolled off to the left are found by walking back from the first scrollable column,
        /// which gives positions left of the data area.
        /// </summary>
        int GetColumnXLeftByColHandle(int colHandle)
        {
            int x = 0;
            int svx = 0;
            x = LayoutData.DataCellRect.X;
            TableColumn tableColumn = Columns.GetFirstColumn(ETableElementStates.Visible | ETableElementStates.Frozen);
            for (; tableColumn != null;
                tableColumn = Columns.GetNextColumn(tableColumn, ETableElementStates.Visible | ETableElementStates.Frozen, ETableElementStates.None)
                )
            {
                if (tableColumn.ColumnIndex == colHandle)
                {
                    return x;
                }
                x += tableColumn.ColumnWidth;
            }

            x -= this.NegativeOffset;
            svx = x;
            if (this.FirstDisplayedScrollColumnIndex >= 0)
            {
                tableColumn = Columns[FirstDisplayedScrollColumnIndex];
                for (; tableColumn != null;
                    tableColumn = this.Columns.GetNextColumn(tableColumn, ETableElementStates.Visible, ETableElementStates.None)
                    )
                {
                    if (tableColumn.ColumnIndex == colHandle)
                    {
                        return x;
                    }
                    x += tableColumn.ColumnWidth;
                }

                x = svx;
                tableColumn = Columns[this.FirstDisplayedScrollColumnIndex];
                for (; tableColumn != null;
                    tableColumn = this.Columns.GetPreviousColumn(tableColumn, ETableElementStates.Visible, ETableElementStates.Frozen)
                    )
                {
                    if (tableColumn.ColumnIndex == colHandle)
                    {
                        return x;
                    }
                    x -= tableColumn.ColumnWidth;
                }
            }
            return x;
        }


        /// <summary>
        /// Returns the row under a Y and its top, checking only the rows now painted; (-1, -1) when
        /// no row is hit.
        /// </summary>
        Tuple<int, int> GetRowHandleByY(int y)
        {
            int totalY = 0;
            int outTop = 0;
            int height = 0;
            if (this.Rows.Count == 0)
            {
                return new Tuple<int, int>(-1, -1);
            }

            if (FirstDisplayedScrollRowIndex >= 0)
            {
                int tempDisplayRowCount = DisplayRowCount;
                totalY = LayoutData.DataCellRect.Y;
                TableDataRow row;
                for (int i = FirstDisplayedScrollRowIndex;
                    i <= FirstDisplayedScrollRowIndex + tempDisplayRowCount - 1; i++)
                {
                    if (i <= this.Rows.Count - 1)
                    {
                        row = Rows[i];
                        height = row.GetRowHeight();
                        totalY += height;
                        if (y < totalY)
                        {
                            outTop = totalY - height;
                            return new Tuple<int, int>(row.RowHandle, outTop);
                        }
                    }
                }
            }
            return new Tuple<int, int>(-1, -1);
        }
        #endregion


        #region method Cursor Capture
        /// <summary>
        /// Captures the mouse and confines the cursor to the given client rectangle, converted to
        /// screen coordinates.
        /// </summary>
        private void SetCursorCapture(Rectangle clipRect)
        {
            this.Capture = true;
            Cursor.Clip = this.RectangleToScreen(clipRect);
        }

        private void RestoreCursorCapture()
        {
            // Releases capture and, by setting Rectangle.Empty, lets the cursor move freely again.
            this.Capture = false;
            Cursor.Clip = Rectangle.Empty;
        }
        #endregion

        #region mehtod UpdateClientState
        /// <summary>
        /// Negative handles leave the matching focus or anchor value unchanged. The anchor moves
        /// only when asked, which is what keeps a Shift range fixed to its starting row. Repaints
        /// at once rather than through the timer.
        /// </summary>
        internal void SetCurrentAnchorCell(int rowHandle, int colHandle, bool isSetAnchorCell)
        {
            if (rowHandle >= 0)
            {
                FocusedRowHandle = rowHandle;
            }
            if (colHandle >= 0)
            {
                FocusedCellHandle = colHandle;
            }
            if (isSetAnchorCell)
            {
                if (rowHandle >= 0)
                {
                    anchorRowHandle = rowHandle;
                }
                if (colHandle >= 0)
                {
                    anchorCellRandle = colHandle;
                }
            }
            this.Invalidate();
        }

        /// <summary>
        /// Hover tracking stops while a button is held, so a drag keeps its highlighted header.
        /// Resize zones clear the hover, and leaving the header band clears it only once.
        /// </summary>
        private void UpdateHoverTrackColHandle(HitTestInfo hitTestInfo)
        {
            if (!TableControlOperators[TableControlOperators_FlagMouseDown])
            {
                if (hitTestInfo.Type == HitTestType.ColumnHeader)
                {
                    if (hitTestInfo.DetailType == HitTestDetailType.ColumnRisizeLeft
                        || hitTestInfo.DetailType == HitTestDetailType.ColumnRisizeRight)
                    {
                        this.ResetHoverTrackColHandle();
                        return;
                    }
                    if (hitTestInfo.ColHandle == HoverTrackColHandle)
                    {
                        return;
                    }
                    HoverTrackColHandle = hitTestInfo.ColHandle;
                    Invalidate();
                }
                else
                {
                    if (HoverTrackColHandle < 0)
                    {
                        return;
                    }
                    ResetHoverTrackColHandle();
                }
            }
        }

        /// <summary>
        /// Auto-scroll step for a relocate: when the cursor is left or right of the column area,
        /// scrolls one column toward the side the drag went, judged from the mouse-down X.
        /// </summary>
        private void SetRelocateScrollFlagInfo(Point location)
        {
            var gridRecColumnRegion = LayoutData.InBorderSide;
            gridRecColumnRegion.X += LayoutData.RowHeadersRect.Width;
            // Column area is the inner border minus the row-header strip and the vertical bar.
            gridRecColumnRegion.Width -= LayoutData.RowHeadersRect.Width + VScrollWidth;
            if ((location.X < gridRecColumnRegion.X || location.X > gridRecColumnRegion.Right))
            {
                if ((this.TableControlOperators.Data & TableControlOperators_ColPositionRelocate) != 0)
                {
                    Keys keyCode = Keys.Left;
                    int cellHandle = this.FirstDisplayedScrollColumnIndex;
                    if (!IsRelocateLeft(location.X))
                    {
                        keyCode = Keys.Right;
                        cellHandle = this.GetLastDisplayedScrollColumnIndex();
                    }
                    int afterColumnIndex = -1;
                    ScrollColumnIntoViewByLeftOrRight(keyCode, cellHandle, out afterColumnIndex);
                    Invalidate();
                }
            }
        }

        private bool IsRelocateLeft(int x)
        {
            // A cursor at or left of the press point counts as moving left.
            return (x - lastMouseDownX) <= 0;
        }

        private void ResetHoverTrackColHandle()
        {
            this.HoverTrackColHandle = -1;
            this.Invalidate();
        }

        /// <summary>
        /// Row-header resizing reuses the column resize guide fields, so the same guide line is
        /// drawn.
        /// </summary>
        private void BeginRowHeadersResize(int mouseX)
        {
            this.TableControlOperators[TableControlOperators_RowHeadersResize] = true;
            this.trackColHandleX = mouseX;
            this.currentRresizeColHandleX = mouseX;
            this.Invalidate(this.GetColumnWidthResizeRect(mouseX));
        }
        private void EndRowHeadersResize(int mouseX)
        {
            int resizeWidth = 0;
            this.TableControlOperators[TableControlOperators_RowHeadersResize] = false;
            // Example: press at 40 and release at 70 widens the row headers by 30; the setter then
            // requests a layout.
            resizeWidth = mouseX - trackColHandleX;
            currentRresizeColHandleX = -1;
            if (trackColHandleX != mouseX && resizeWidth != 0)
            {
                this.RowHeadersWidth += resizeWidth;
            }

            this.RequireInvalidate();
        }

        /// <summary>
        /// Records the column and start X and paints the guide line strip at once.
        /// </summary>
        private void BeginColumnResize(int mouseX, int col)
        {
            this.TableControlOperators[TableControlOperators_ColWidthResize] = true;
            this.trackColHandle = col;
            this.trackColHandleX = mouseX;
            this.currentRresizeColHandleX = mouseX;
            this.Invalidate(this.GetColumnWidthResizeRect(mouseX));
        }

        private void UpdateColumnResize(int mouseX)
        {
            this.lastCurrentRresizeColHandleX = currentRresizeColHandleX;
            this.currentRresizeColHandleX = mouseX;
            // Invalidates both the old and new guide strips so the old line is erased.
            this.Invalidate(GetColumnWidthResizeRect(lastCurrentRresizeColHandleX));
            this.Invalidate(GetColumnWidthResizeRect(this.currentRresizeColHandleX));
            this.RequireInvalidate();
        }
        private void EndColumnResize(int mouseX)
        {
            int resizeWidth = 0;
            this.TableControlOperators[TableControlOperators_ColWidthResize] = false;
            // Example: press at 200 and release at 230 adds 30 to the column; a release at the
            // press point changes nothing and raises no event.
            resizeWidth = mouseX - trackColHandleX;
            currentRresizeColHandleX = -1;
            if (trackColHandleX != mouseX && resizeWidth != 0)
            {
                TableColumn column = this.Columns[trackColHandle];
                column.ColumnWidth += resizeWidth;
                OnManualColumnWidthChanged(column);
            }

            this.RequireInvalidate();
        }

        /// <summary>
        /// Stop OperatorsLeftHeaderColPositionInsert And
        /// Start OperatorsLeftHeaderColPositionInsert(Shaedow...) 
        /// </summary>
        /// <param name="x"></param>
        /// <param name="colHandle"></param>
        private void BeginColumnRelocate(int x, int colHandle)
        {
            this.scrollTimer.Start();
            this.TableControlOperators[TableControlOperators_ColPositionRelocate] = true;
            this.TableControlOperators[TableControlOperators_ColPositionInsert] = false;
            this.trackColHandle = colHandle;
            this.Invalidate(LayoutData.ColumnHeadersRect);
        }

        private void UpdateColumnRelocate(MouseEventArgs e, HitTestInfo hitTestInfo)
        {
            // The shadow follows the cursor, and the drop target and insert flag are recomputed on
            // every move.
            lastColumnShadowX = e.X;
            var relocateTestResult = ColumnRelocateToTarget(e, hitTestInfo);
            this.TableControlOperators[TableControlOperators_ColPositionInsert] = relocateTestResult.Item1;
            targetColHandleLeft = relocateTestResult.Item2;
            this.RequireInvalidate();
        }
        /// <summary>
        /// Applies a valid drop by setting the dragged column's DisplayIndex, raises
        /// ManualColumnPositionChanged, then clears the relocate state and lays out at once.
        /// Capture is released even if this throws.
        /// </summary>
        private void EndColumnRelocate(MouseEventArgs e, HitTestInfo hitTestInfo)
        {
            try
            {
                var relocateToTargetResult = ColumnRelocateToTarget(e, hitTestInfo);
                if (relocateToTargetResult.Item1)
                {
                    int columnHandleLeft = relocateToTargetResult.Item2;
                    if (columnHandleLeft == -1)
                    {
                        Columns[trackColHandle].DisplayIndex = 0;
                    }
                    else
                    {
                        var orgDisplayIndex = Columns[trackColHandle].DisplayIndex;
                        var tartgetDisplayIndex = Columns[columnHandleLeft].DisplayIndex;
                        // When dragging left while scrolled, a drop after the last frozen column
                        // uses that column's display index as the target.
                        if (IsRelocateLeft(e.X) && HorizontalOffset > 0)
                        {
                            var beforeFocusedColumn = Columns.GetLastColumn(ETableElementStates.Frozen, ETableElementStates.None);
                            if (beforeFocusedColumn != null
                                && columnHandleLeft == beforeFocusedColumn.ColumnIndex)
                            {
                                tartgetDisplayIndex = beforeFocusedColumn.DisplayIndex;
                            }
                        }

                        // Moving left places the column just after the target; moving right takes
                        // the target's own index, because the columns between shift down by one.
                        // Example: from 5 after target 2 gives 3; from 1 after target 4 gives 4.
                        if (orgDisplayIndex > tartgetDisplayIndex)
                        {
                            Columns[trackColHandle].DisplayIndex = tartgetDisplayIndex + 1;
                        }
                        else
                        {
                            Columns[trackColHandle].DisplayIndex = tartgetDisplayIndex;
                        }
                    }
                    this.OnManualColumnPositionChanged();
                }

                this.TableControlOperators[TableControlOperators_ColPositionRelocate] = false;
                this.TableControlOperators[TableControlOperators_ColPositionInsert] = false;
                if (this.trackColHandle != -1)
                {
                    lastMouseDownX = -1;
                    this.trackColHandle = -1;
                    lastColumnShadowX = -1;
                    ComputeLayout();
                    RequireInvalidate();
                }
            }
            finally
            {
                this.RestoreCursorCapture();
            }

        }

        /// <summary>
        /// get targetHandleLeft
        /// </summary>
        /// <param name="e"></param>
        /// <param name="hitTestInfo"></param>
        /// <returns>trackColHandle is not targetHandleLeft && _trackColHandle is not relocateColHandeLeft</returns>
        private Tuple<bool, int> ColumnRelocateToTarget(MouseEventArgs e, HitTestInfo hitTestInfo)
        {
            int columnHandleLeft = -1;
            if (hitTestInfo.DetailType == HitTestDetailType.ColumnHeader
                || hitTestInfo.DetailType == HitTestDetailType.ColumnRisizeLeft
                || hitTestInfo.DetailType == HitTestDetailType.ColumnRisizeRight
                )
            {
                int trackColInSender = GetColumnXLeftByColHandle(hitTestInfo.ColHandle);
                int trackColWidth = this.Columns[hitTestInfo.ColHandle].ColumnWidth;

                if (e.X > (trackColInSender + trackColWidth / 2))
                {
                    columnHandleLeft = hitTestInfo.ColHandle;
                }
                else
                {
                    TableColumn previousColumn = Columns.GetPreviousColumn(this.Columns[hitTestInfo.ColHandle], ETableElementStates.Visible, ETableElementStates.None);
                    if (previousColumn != null)
                    {
                        columnHandleLeft = previousColumn.ColumnIndex;
                    }
                }

                TableColumn afterFocusedColumn = null;
                if (columnHandleLeft != -1)
                {
                    afterFocusedColumn = this.Columns.GetNextColumn(Columns[columnHandleLeft], ETableElementStates.Visible, ETableElementStates.None);
                }

                if (this.trackColHandle != columnHandleLeft
                    && this.CanRelocate(this.trackColHandle, columnHandleLeft + 1)
                    && hitTestInfo.ColHandle != trackColHandle)
                {
                    if (afterFocusedColumn == null
                    || (trackColHandle != afterFocusedColumn.ColumnIndex))
                    {
                        return new Tuple<bool, int>(true, columnHandleLeft);
                    }
                }

            }
            return new Tuple<bool, int>(false, columnHandleLeft);

        }

        /// <summary>
        /// Both handles must be valid and share the same frozen state, so frozen and scrollable
        /// columns never swap groups by dragging.
        /// </summary>
        private bool CanRelocate(int orgColHandle, int targetColHandle)
        {
            if (!Columns.IsValidColumnHandle(orgColHandle)
                || !Columns.IsValidColumnHandle(targetColHandle))
            {
                return false;
            }
            if (Columns[orgColHandle].Frozen
                != Columns[targetColHandle].Frozen)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Two-pixel vertical strip at the mouse X over the header band and data area, used for
        /// both drawing and invalidating the guide line.
        /// </summary>
        private Rectangle GetColumnWidthResizeRect(int mouseX)
        {
            var rect = Rectangle.Union(LayoutData.ColumnHeadersRect, LayoutData.DataCellRect);
            var r = new Rectangle()
            {
                Y = rect.Y,
                X = mouseX,
                Width = 2,
                Height = rect.Height
            };
            return r;
        }

        /// <summary>
        /// Clears all drag tracking after mouse up or leave. RowHeadersResize, FlagMouseDown and
        /// SetCursor are not touched here, and the insert flag is cleared only when a shadow was
        /// shown.
        /// </summary>
        private void ResetStateInfo()
        {
            try
            {
                lastMouseDownX = -1;
                trackColHandleX = -1;
                targetColHandleLeft = -1;

                trackColHandle = -1;

                lastCurrentRresizeColHandleX = -1;
                currentRresizeColHandleX = -1;

                this.TableControlOperators[TableControlOperators_RowSelect] = false;
                this.TableControlOperators[TableControlOperators_ColWidthResize] = false;
                this.TableControlOperators[TableControlOperators_ColPositionRelocate] = false;
                if (lastColumnShadowX != -1)
                {
                    TableControlOperators[TableControlOperators_ColPositionInsert] = false;
                    lastColumnShadowX = -1;
                    this.RequireInvalidate();
                }
            }
            finally
            {
                RestoreCursorCapture();
            }
        }

        /// <summary>
        /// Scrolls to the top through the setter, then sets the top row to 0 directly.
        /// </summary>
        internal void ResetVerticalOffset()
        {
            this.VerticalOffset = 0;
            this.FirstDisplayedScrollRowIndex = 0;
        }

        /// <summary>
        /// Repaints the scroll bars now if asked, and the grid on the next tick.
        /// </summary>
        internal void InvalidateUI(bool updateScrollBar=true)
        {
            if (updateScrollBar)
            {
                InvalidateScrollBar();
            }
            RequireInvalidate();
        }

        private bool MouseOptBehaviorIsActive()
        {
            // True while any resize or relocate drag is active.
            return (this.TableControlOperators.Data & TableControlOperators_MouseOptMask) != 0;
        }

        /// <summary>
        /// Only visible bars are invalidated.
        /// </summary>
        internal void InvalidateScrollBar()
        {
            if (horizontalScrollBarPanel != null && horizontalScrollBarPanel.Visible)
            {
                horizontalScrollBarPanel.Invalidate();
            }
            if (vscrollBar != null && vscrollBar.Visible)
            {
                vscrollBar.Invalidate();
            }
        }
        #endregion
        #region method about Table OnMouse....
        /// <summary>
        /// Routes a mouse press by area: a single left click in a resize zone starts a column or
        /// row-header resize, and a press on a cell or row header changes selection and focus.
        /// </summary>
        private void OnCellMouseDown(HitTestInfo hitTestInfo, MouseEventArgs e)
        {
            #region  local field

            bool isShifDown = (ModifierKeys & Keys.Shift) == Keys.Shift;
            bool isCtrolDown = (ModifierKeys & Keys.Control) == Keys.Control;
            var type = hitTestInfo.Type;
            #endregion

            switch (type)
            {
                case HitTestType.ColumnHeader:
                    {
                        if (e.Button == MouseButtons.Left)
                        {
                            HitTestDetailType detailType = hitTestInfo.DetailType;
                            if ((detailType == HitTestDetailType.ColumnRisizeLeft ||
                                detailType == HitTestDetailType.ColumnRisizeRight)
                                && e.Clicks == 1
                                )
                            {
                                int colHandle = hitTestInfo.GetOkColHandle();
                                this.BeginColumnResize(e.X, colHandle);
                            }
                        }
                    }
                    break;
                case HitTestType.TopLeftHeader:
                    {
                        if (e.Button == MouseButtons.Left)
                        {
                            HitTestDetailType detailType = hitTestInfo.DetailType;
                            if ((detailType == HitTestDetailType.TopLeftHeaderRisizeLeft ||
                                detailType == HitTestDetailType.TopLeftHeaderRisizeRight)
                                && e.Clicks == 1
                                )
                            {
                                this.BeginRowHeadersResize(e.X);
                            }
                        }
                    }
                    break;
                case HitTestType.Cell:
                case HitTestType.RowHeader:
                    {
                        OnCellMouseDown(hitTestInfo, isShifDown, isCtrolDown, e);

                        if(HasHalfRow && FirstDisplayedScrollRowIndex >= 0)
                        {
                            // The row just past the last whole row is the half row; with top 10
                            // and 10 whole rows that is row 20. Focusing it scrolls one row so it
                            // shows completely.
                            var lastRowHandleInVisibleRectWithout = FirstDisplayedScrollRowIndex + DisplayRowCountWithout;
                            var lastRowHandle = Math.Min(lastRowHandleInVisibleRectWithout, RowCount - 1);
                            if (FocusedRowHandle == lastRowHandle && lastRowHandleInVisibleRectWithout <= RowCount-1)
                            {
                                ScrollRowsByCount(1);
                            }
                        }
                    }
                    break;

            }
        }

        /// <summary>
        /// Sets selection for a click. Ctrl-click on a selected row deselects it; Shift-click with
        /// a selected anchor selects anchor to click; otherwise the selection is cleared, except
        /// for Ctrl-clicks or right-clicks on an already selected row in multi-select mode, and the
        /// clicked row is added.
        /// </summary>
        private void OnCellMouseDown(HitTestInfo hitTestInfo
            , bool isShifDown, bool isCtrolDown
            , MouseEventArgs e)
        {
            # region local function
            // Decides whether this click keeps the current selection; without MultiSelect it
            // always clears when the click hit a row.
            void BatchRemoveMulSelectecRowIndexes()
            {
                if (MultiSelect && !isShifDown)
                {
                    if (isCtrolDown
                        || (e.Button != MouseButtons.Left && mulSelectedRowIndexes.Contains(hitTestInfo.RowHandle))
                        )
                    {
                        return;
                    }
                }
                if (Rows.IsValidRowHandle(hitTestInfo.RowHandle))
                {
                    ClearSelection();
                }
            }
            #endregion
            bool hasSelect = true;
            if (isCtrolDown
                && Rows.IsValidRowHandle(hitTestInfo.RowHandle)
                && Rows[hitTestInfo.RowHandle].Selected)
            {
                hasSelect = false;
            }
            if (hasSelect)
            {
                #region if not has selectd , select it
                bool getAnchoreCellId = false;
                trackRowHandle = hitTestInfo.RowHandle;
                trackRowHandleEnd = -1;
                // A range is taken only when the anchor row is still selected; otherwise the click
                // behaves like a plain click.
                if (MultiSelect && isShifDown && anchorRowHandle >= 0 
                    && rows.IsValidRowHandle(anchorRowHandle) 
                    && Rows[anchorRowHandle].Selected)
                {
                    getAnchoreCellId = true;
                }
                BatchRemoveMulSelectecRowIndexes();
                if (getAnchoreCellId)
                {
                    // trackRowHandle is anchorRowHandle Also
                    if (hitTestInfo.RowHandle >= anchorRowHandle)
                    {
                        SelectRow(anchorRowHandle, hitTestInfo.RowHandle, true);
                    }
                    else
                    {
                        SelectRow(hitTestInfo.RowHandle, anchorRowHandle, true);
                    }
                }
                else if (Rows.IsValidRowHandle(hitTestInfo.RowHandle) &&
                    !Rows[hitTestInfo.RowHandle].Selected)
                {
                    SetRowSelected(hitTestInfo.RowHandle, true);
                }

                // Drag selection is armed only in multi-select mode while the button is down;
                // OnMouseMove then extends it.
                if (MultiSelect && TableControlOperators[TableControlOperators_FlagMouseDown])
                {
                    this.TableControlOperators[TableControlOperators_RowSelect] = true;
                }
                #endregion
            }
            else
            {
                SetRowSelected(hitTestInfo.RowHandle, false);
            }

            // Shift-clicks leave the anchor alone, so repeated Shift-clicks all extend from the
            // same starting row.
            SetCurrentAnchorCell(hitTestInfo.RowHandle, hitTestInfo.ColHandle, !isShifDown);

        }

        /// <summary>
        /// Extends or shrinks a drag selection by only the rows between the previous end and the
        /// row under the cursor. Example from row 5: moving to 8 selects 6 to 8; moving back to 7
        /// deselects 8.
        /// </summary>
        private void OnMouseMoveRowSelect(HitTestInfo hitTestInfo)
        {
            #region local var defination
            int startIndex = -1;
            int endIndex = -1;
            #endregion

            if (hitTestInfo.RowHandle > trackRowHandle && trackRowHandleEnd == -1)
            {
                startIndex = Rows.GetNextRow(trackRowHandle);
                SelectRow(startIndex, hitTestInfo.RowHandle, true, false);
                trackRowHandleEnd = hitTestInfo.RowHandle;
            }
            else if (trackRowHandleEnd >= trackRowHandle
                && hitTestInfo.RowHandle > trackRowHandleEnd
                && trackRowHandleEnd >= 0)
            {
                startIndex = Rows.GetNextRow(trackRowHandleEnd);
                SelectRow(startIndex, hitTestInfo.RowHandle, true, false);
                trackRowHandleEnd = hitTestInfo.RowHandle;
            }
            else if (trackRowHandleEnd > trackRowHandle
                && hitTestInfo.RowHandle < trackRowHandleEnd
                && hitTestInfo.RowHandle >= trackRowHandle
                && trackRowHandleEnd >= 0)
            {
                startIndex = Rows.GetNextRow(hitTestInfo.RowHandle);
                SelectRow(startIndex, trackRowHandleEnd, false, false);
                trackRowHandleEnd = hitTestInfo.RowHandle;
            }
            else if (hitTestInfo.RowHandle < trackRowHandle && trackRowHandleEnd == -1)
            {
                endIndex = Rows.GetPreViousRow(trackRowHandle);
                SelectRow(hitTestInfo.RowHandle, endIndex, true, false);
                trackRowHandleEnd = hitTestInfo.RowHandle;
            }
            else if (trackRowHandleEnd <= trackRowHandle
                && hitTestInfo.RowHandle < trackRowHandleEnd
                && trackRowHandleEnd >= 0)
            {
                endIndex = Rows.GetPreViousRow(trackRowHandleEnd);
                SelectRow(hitTestInfo.RowHandle, endIndex, true, false);
                trackRowHandleEnd = hitTestInfo.RowHandle;
            }
            else if (trackRowHandleEnd < trackRowHandle
                && hitTestInfo.RowHandle > trackRowHandleEnd
                && hitTestInfo.RowHandle <= trackRowHandle
                && trackRowHandleEnd >= 0)
            {
                endIndex = Rows.GetPreViousRow(hitTestInfo.RowHandle);
                SelectRow(trackRowHandleEnd, endIndex, false, false);
                trackRowHandleEnd = hitTestInfo.RowHandle;
            }
        }
        #endregion
        #region call table data event

        internal void OnRowStateChanged(int rowHandle, ETableElementStates changedState)
        {
            this.RequireInvalidate();
        }

        internal void OnColumnStateChanged(int colHandle, ETableElementStates changedState)
        {
            // Showing, hiding, freezing or unfreezing a column changes the layout; other state
            // changes only need a repaint.
            if (changedState == ETableElementStates.Visible
                || changedState == ETableElementStates.Frozen)
            {
                this.RequireComputeLayout();
            }
            this.RequireInvalidate();
        }

        /// <summary>
        /// Fills one shared args object, raises the formatting event and returns the text a handler
        /// left in it, or the given text when there is none. A handler that calls back into this
        /// method overwrites the shared args.
        /// </summary>
        protected internal string OnCellFormattingDisplayText(int rowHandle, int listSourceIndex
            , TableColumn column, Object value, string displayText)
        {
            if (cellFormattingDisplayTextEventArgs == null)
            {
                cellFormattingDisplayTextEventArgs = new CellFormattingDisplayTextEventArgs();
            }
            cellFormattingDisplayTextEventArgs.SetArgs(rowHandle, listSourceIndex, column,
                value,displayText);
            OnCellFormattingDisplayText(cellFormattingDisplayTextEventArgs);
            return cellFormattingDisplayTextEventArgs.DisplayText;
        }

        protected internal virtual void OnCellFormattingDisplayText(CellFormattingDisplayTextEventArgs e)
        {
            CellFormattingDisplayTextEventHandler handler = (CellFormattingDisplayTextEventHandler)Events[TableControl.CellFormattingDisplayTextEventKey];
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Argument objects created on first use and reused for every raise instead of allocating
        /// per cell.
        /// </summary>
        CellFormattingDisplayTextEventArgs cellFormattingDisplayTextEventArgs;
        RowCellStyleEventArgs rowCellStyleEventArgs;
        CustomSummaryCalculateArgs customSummaryCalculateArgs;
        /// <summary>
        /// Resets the args' appearance from Appearances.Row before each raise, so a handler starts
        /// from the row style each time.
        /// </summary>
        protected internal RowCellStyleEventArgs OnRowCellStyle(int rowHandle, 
            int listSourceIndex, TableColumn column, 
            Object value, System.Drawing.Graphics g, Rectangle cellRect)
        {
            if(rowCellStyleEventArgs == null)
            {
                rowCellStyleEventArgs = new RowCellStyleEventArgs();
            }
            rowCellStyleEventArgs.SetAppearance(Appearances.Row);
            rowCellStyleEventArgs.SetArgs(rowHandle,
                listSourceIndex,
                column,
                value,
                g,
                cellRect);
            OnRowCellStyle(rowCellStyleEventArgs);
            return rowCellStyleEventArgs;
        }

        /// <summary>
        /// Reuses the same args as the style event but does not reset the appearance, so it carries
        /// what the last style raise left.
        /// </summary>
        protected internal RowCellStyleEventArgs OnRowCellCustomDraw(int rowHandle,
            int listSourceIndex, TableColumn column,
            Object value, System.Drawing.Graphics g, Rectangle cellRect)
        {
            if (rowCellStyleEventArgs == null)
            {
                rowCellStyleEventArgs = new RowCellStyleEventArgs();
            }
            rowCellStyleEventArgs.SetArgs(rowHandle,
                listSourceIndex,
                column,
                value,
                g,
                cellRect);
            OnRowCellCustomDraw(rowCellStyleEventArgs);
            return rowCellStyleEventArgs;
        }

        protected internal virtual void OnRowCellStyle(RowCellStyleEventArgs e)
        {
            RowCellStyleEventHandler handler = (RowCellStyleEventHandler)Events[TableControl.RowCellStyleEventKey];
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// A null column returns the shared args as the previous call left them, without raising
        /// the event.
        /// </summary>
        protected internal CustomSummaryCalculateArgs OnCustomSummaryCalculate(TableColumn column)
        {
            if (customSummaryCalculateArgs == null)
            {
                customSummaryCalculateArgs = new CustomSummaryCalculateArgs();
            }
            if (column != null)
            {
                // The summary text starts empty for each column; handlers fill it in.
                customSummaryCalculateArgs.SetArgs(column.ColumnIndex, column.FieldName, "");
                this.OnCustomSummaryCalculate(customSummaryCalculateArgs);
            }
            return customSummaryCalculateArgs;
        }

        protected internal virtual void OnRowCellCustomDraw(RowCellStyleEventArgs e)
        {
            RowCellCustomDrawEventHandler handler = (RowCellCustomDrawEventHandler)Events[TableControl.RowCellCustomDrawEventKey];
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected internal virtual void OnCustomSummaryCalculate(CustomSummaryCalculateArgs e)
        {
            CustomSummaryCalculateEventHandler handler = (CustomSummaryCalculateEventHandler)Events[TableControl.CustomSummaryCalculateEventKey];
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected internal void OnManualColumnPositionChanged()
        {
            // Raised with fresh empty args.
            OnManualColumnPositionChanged(new EventArgs());
        }

        protected internal virtual void OnManualColumnPositionChanged(EventArgs e)
        {
            EventHandler handler = (EventHandler)this.Events[ManualColumnPositionChangedKey];
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected internal void OnManualColumnWidthChanged(TableColumn column)
        {
            OnManualColumnWidthChanged(new ColumnEventArgs(column));
        }
        protected internal virtual void OnManualColumnWidthChanged(ColumnEventArgs e)
        {
            ColumnEventHandler handler = (ColumnEventHandler)this.Events[ManualColumnWidthChangedKey];
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Shifts the other columns to make room for the new display index. Example: moving from 5
        /// to 2 shifts 2, 3, 4 to 3, 4, 5; moving from 1 to 4 shifts 2, 3, 4 to 1, 2, 3.
        /// </summary>
        protected internal void OnColumnDisplayIndexChanging(TableColumn column, int newDisplayIndex)
        {
            Columns.ResetSortedColumnFlag();
            if (column.DisplayIndex > newDisplayIndex)
            {
                foreach (TableColumn col in Columns)
                {
                    if (col.DisplayIndex >= newDisplayIndex && col.DisplayIndex < column.DisplayIndex)
                    {
                        col.SetDisplayIndex(col.DisplayIndex + 1);
                    }
                }
            }
            else
            {
                foreach (TableColumn col in Columns)
                {
                    if (col.DisplayIndex > column.DisplayIndex && col.DisplayIndex <= newDisplayIndex)
                    {
                        col.SetDisplayIndex(col.DisplayIndex - 1);
                    }
                }
            }
        
        }

        protected internal void OnColumnWidthChanged(TableColumn column)
        {
            this.RequireComputeLayout();
        }

        /// <summary>
        /// Ctrl removes the column from the sort, Shift adds or flips it while keeping the others,
        /// and a plain click clears all sorting and then sorts by this column alone. The order
        /// toggles from none to ascending, ascending to descending, and descending to ascending.
        /// The modifier tests need an exact match, so Ctrl+Shift is treated as a plain click.
        /// </summary>
        protected internal void OnMouseClickColumnHeader(TableControlCellMouseEventArgs args)
        {
            SortOrder orgOrder = Columns[args.ColumnHandle].SortOrder;

            if (Control.ModifierKeys == Keys.Control)
            {

                SubSortColumnInternal(args.ColumnHandle);
            }
            else if (Control.ModifierKeys == Keys.Shift)
            {
                AddSortColumnInternal(args.ColumnHandle, orgOrder);
            }
            else
            {
                ClearSort();
                AddSortColumnInternal(args.ColumnHandle, orgOrder);
            }
        }
        #endregion

        #region override method Control,
        protected override void OnPaint(PaintEventArgs e)
        {
            // All painting goes through Draw.
            Draw(e);
        }

        public override void Refresh()
        {
            // A synchronous refresh paints now, so the pending timer repaint is dropped.
            this.requireInvalidate = false;
            base.Refresh();
        }


        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            
            // Repaints only when the client size really changed; the layout itself is left to
            // OnLayout.
            Rectangle oldC = this.LayoutData.ClientRect;
            this.LayoutData.ClientRect = this.ClientRectangle;
            if (this.LayoutData.ClientRect.Width != oldC.Width || this.LayoutData.ClientRect.Height != oldC.Height)
            {              
                InvalidateUI();
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // A left click on a header body sorts by that column unless a drag is active, and
            // moves the focused cell to that column.
            HitTestInfo hitTestInfo = this.CalcHitInfo(e.X, e.Y);
            HitTestType type = hitTestInfo.Type;
            switch(type)
            {
                case HitTestType.ColumnHeader:
                    HitTestDetailType detailType = hitTestInfo.DetailType;
                    if (detailType == HitTestDetailType.ColumnHeader)
                    {
                        // sort
                        if (e.Button == MouseButtons.Left
                            && !MouseOptBehaviorIsActive())
                        {
                            TableControlCellMouseEventArgs args = new TableControlCellMouseEventArgs(hitTestInfo.ColHandle, hitTestInfo.RowHandle, e.X, e.Y, e);
                            this.OnMouseClickColumnHeader(args);
                            
                        }
                        this.FocusedCellHandle = hitTestInfo.ColHandle;

                    }
                    break;
            }
        }
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // A double click on a resize zone forces a best fit with the header included; ignored
            // while a resize drag runs.
            if (!this.TableControlOperators[TableControlOperators_ColWidthResize])
            {
                HitTestInfo hitTestInfo = this.CalcHitInfo(e.X, e.Y);
                HitTestDetailType detailType = hitTestInfo.DetailType;
                if (detailType == HitTestDetailType.ColumnRisizeLeft
                || detailType == HitTestDetailType.ColumnRisizeRight)
                {
                    int colHandle = hitTestInfo.GetOkColHandle();
                    this.BestFitColumn(colHandle, true);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // FlagMouseDown is set before hit handling so the selection code knows a button is
            // held.
            this.TableControlOperators[TableControlOperators_FlagMouseDown] = true;
            this.lastMouseDownX = e.X;
            HitTestInfo hitTestInfo = this.CalcHitInfo(e.X, e.Y);
            OnCellMouseDown(hitTestInfo, e);

        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Ends whichever drag is active, then always stops auto-scroll and clears the state.
            this.TableControlOperators[TableControlOperators_FlagMouseDown] = false;
            HitTestInfo hitTestInfo = this.CalcHitInfo(e.X, e.Y);

            if (this.TableControlOperators[TableControlOperators_RowHeadersResize])
            {
                this.EndRowHeadersResize(e.X);
            }
            if (this.TableControlOperators[TableControlOperators_ColWidthResize])
            {
                this.EndColumnResize(e.X);
            }
            if (this.TableControlOperators[TableControlOperators_ColPositionRelocate])
            {
                this.EndColumnRelocate(e, hitTestInfo);
            }
            this.scrollTimer.Stop() ;
            this.ResetStateInfo();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Each move updates hover, may start a relocate, advances the active drag, swaps the
            // cursor over resize zones and extends a drag selection.
            HitTestInfo hitTestInfo = this.CalcHitInfo(e.X, e.Y);

            // handle HoverTrackColHandle
            UpdateHoverTrackColHandle(hitTestInfo);
            
            // start relocating a column when its header is dragged far enough
            if (hitTestInfo.DetailType == HitTestDetailType.ColumnHeader
                && !MouseOptBehaviorIsActive()
                && AllowColumnReLocate
                && lastMouseDownX >= 0
                && (Math.Abs(e.X - lastMouseDownX) >= TableControl.ColumnRelocateMoveZone)
                )
            {
                BeginColumnRelocate(e.X, hitTestInfo.ColHandle);
            }

            if (this.TableControlOperators[TableControlOperators_ColWidthResize])
            {
                UpdateColumnResize(e.X);
            }
            else if (this.TableControlOperators[TableControlOperators_ColPositionRelocate])
            {
                this.UpdateColumnRelocate(e, hitTestInfo);
            }
            else if (this.TableControlOperators[TableControlOperators_RowHeadersResize])
            {
                // Row-header resizing moves the same guide line as a column resize.
                UpdateColumnResize(e.X);            
            }

            if (this.TableControlOperators[TableControlOperators_ColWidthResize]
                || this.TableControlOperators[TableControlOperators_RowHeadersResize]
                || hitTestInfo.DetailType == HitTestDetailType.TopLeftHeaderRisizeLeft
                || hitTestInfo.DetailType == HitTestDetailType.TopLeftHeaderRisizeRight
                || hitTestInfo.DetailType == HitTestDetailType.ColumnRisizeLeft
                || hitTestInfo.DetailType == HitTestDetailType.ColumnRisizeRight)
            {
                if (!TableControlOperators[TableControlOperators_ColPositionRelocate])
                {
                    // The original cursor is saved only once per swap, so repeated moves over a
                    // resize zone do not save the sizing cursor as the original.
                    if (!TableControlOperators[TableControlOperators_SetCursor])
                    {
                        this.TableControlOperators[TableControlOperators_SetCursor] = true;
                        lastCursor = base.Cursor;
                    }

                    this.Cursor = Cursors.SizeWE;

                }
            }
            else if (this.TableControlOperators[TableControlOperators_SetCursor])
            {
                // Leaving every resize zone puts back the cursor saved before the swap.
                TableControlOperators[TableControlOperators_SetCursor] = false;
                this.Cursor = lastCursor;
            }

            // Extends the drag selection only while over a row.
            if (TableControlOperators[TableControlOperators_RowSelect]
                && hitTestInfo.RowHandle >= 0)
            {
                this.OnMouseMoveRowSelect(hitTestInfo);
            }
        }

        /// <summary>
        /// Scrolls vertically, or horizontally with Ctrl, unless another handler already marked the
        /// event handled or the target bar is disabled or hidden. Wheel down gives a negative
        /// delta, so one notch of -120 adds 120 px, which the row scrolling then turns into whole
        /// rows.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            HandledMouseEventArgs hme = e as HandledMouseEventArgs;
            if (hme != null && hme.Handled)
            {
                return;
            }
            bool isVerticalScroll = true;
            TBScrollBar scrollBar = null;
            if((Control.ModifierKeys & Keys.Control)==Keys.Control)
            {
                isVerticalScroll = false;
            }
            if (isVerticalScroll)
            {
                scrollBar = VerticalScrollBar;
            }
            else
            {
                scrollBar = HorizontalScrollBarPanel.HorizontalScrollBar;
            }
            if (scrollBar != null)
            {

                if (!scrollBar.Enabled || !scrollBar.Visible)
                {
                    return;
                }
            }
            if (isVerticalScroll)
            {
                this.VerticalOffset += -e.Delta;
            }
            else
            {
                this.HorizontalOffset += -e.Delta;
            }
            this.RequireInvalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            if (!this.TableControlOperators[TableControlOperators_FlagMouseDown])
            {
                ResetHoverTrackColHandle();
            }
            // Leaving the control ends any drag, but hover is kept while a button is down.
            ResetStateInfo();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Layout is done synchronously here instead of through the timer, so the control is
            // laid out before it is painted.
            ComputeLayout();
            base.OnLayout(levent);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Arrow keys would otherwise move focus between controls before reaching OnKeyDown.
            switch(keyData)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Skipped when DisableKeyDown is set; the base handlers still run first.
            if (!this.DisableKeyDown)
            {
                ProcessKeyDown(e);
            }
        }
        public bool ProcessKeyDown(KeyEventArgs e)
        {
            // Public so a host can forward keys; keys already handled are ignored.
            if (e.Handled)
            {
                return false;
            }
            switch(e.KeyCode)
            {
                case Keys.PageDown:
                case Keys.PageUp:
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    e.Handled = this.ProcessTableKey(e.KeyCode);
                    break;
            }
            return e.Handled;
        }
        #endregion

        #region Column Layout Restore
        /// <summary>
        /// Saves each column's name, caption, width, visibility, frozen state, display index and
        /// sort order as JSON to the file and returns the text. Errors are logged, not thrown; the
        /// return is empty if serialization failed, or the full text if only the write failed.
        /// </summary>
        public string SaveLayoutToJsonFile(string jsonFile)
        {
            var json =  string.Empty;
            try
            {
                TableLayoutSerializtionModel layoutModel = new TableLayoutSerializtionModel();
                foreach (var col in Columns)
                {
                    var columnModel = new SerializtionColumnModel();
                    columnModel.ColumnName = col.ColumnName;
                    columnModel.ColumnText = col.ColumnText;
                    columnModel.ColumnWidth = col.ColumnWidth;
                    columnModel.Visible = col.Visible;
                    columnModel.Frozen = col.Frozen;
                    columnModel.DisplayIndex = col.DisplayIndex;
                    columnModel.SortOrder = col.SortOrder;
                    layoutModel.SerializtionColumnList.Add(columnModel);
                }
                json = JsonConvert.SerializeObject(layoutModel);
                CyvaNix.Common.FileHelper.WriteStringToFile(json, jsonFile);
            }
            catch(Exception ex)
            {
                Logger.Error("保存网格布局出错：" + ex.ToString());
            }
            return json;
        }

        /// <summary>
        /// Read and parse errors are logged, and the current layout is left unchanged.
        /// </summary>
        public void RestoreLayoutFromJsonFile(String jsonFile)
        {
            try
            {
                String json = GetJsonFromFile(jsonFile);
                RestoreLayoutFromJson(json);
            }
            catch(Exception ex)
            {
                Logger.Error("读取网格布局文件出错：" + ex.ToString());
            }
        }
        /// <summary>
        /// A null result from deserializing is ignored; exceptions are logged.
        /// </summary>
        public void RestoreLayoutFromJson(String json)
        {
            try
            {
                var layoutModel = JsonHelper.DeserializeObject<TableLayoutSerializtionModel>(json);
                if (layoutModel != null)
                {
                    this.RestoreColumnInfo(layoutModel.SerializtionColumnList);
                }
            }
            catch(Exception ex)
            {
                Logger.Error("恢复网格布局出错：" + ex.ToString());
            }
        }
        /// <summary>
        /// Matches saved entries to columns by name and skips names not found. Sort updates are
        /// batched between BeginUpdate and EndUpdate so the sort change handler, which checks
        /// IsLockUpdate, does not re-sort for each column.
        /// </summary>
        void RestoreColumnInfo(IList<SerializtionColumnModel> columnInfos)
        {
            this.SortInfo.BeginUpdate();
            foreach (var columnInfo in columnInfos)
            {
                var column = this.Columns[columnInfo.ColumnName];
                if (column != null)
                {
                    column.ColumnName = columnInfo.ColumnName;
                    column.ColumnText = columnInfo.ColumnText;
                    column.ColumnWidth = columnInfo.ColumnWidth;
                    column.Visible = columnInfo.Visible;
                    column.Frozen = columnInfo.Frozen;
                    column.DisplayIndex = columnInfo.DisplayIndex;
                    column.SortOrder = columnInfo.SortOrder;
                }
            }
            this.SortInfo.EndUpdate();
        }

        public string GetJsonFromFile(string jsonFile)
        {
            return CyvaNix.Common.FileHelper.ReadStringFromFile(jsonFile);
        }
        #endregion

        #region Sort Model, Redo, data from source
        public void ClearSort()
        {
            // Always scrolls back to the top, even when nothing was sorted.
            ResetVerticalOffset();
            if (SortInfo == null || SortInfo.Count == 0)
            {
                return;
            }
            SortInfo.Clear();
        }
        /// <summary>
        /// Makes SortInfo match the column's current order: an existing entry takes the new order,
        /// even None, and a new entry is added only for a real order.
        /// </summary>
        internal void AddSortColumnCollectionInternal(TableColumn column)
        {
            TableColumnSortInfo info = SortInfo[column];
            if (info != null)
            {
                info.SortOrder = column.SortOrder;
            }
            else
            {
                if (column.SortOrder != SortOrder.None)
                {
                    SortInfo.Add(new TableColumnSortInfo(column, column.SortOrder));
                }
            }
        }

        /// <summary>
        /// Sets the column to unsorted, updates SortInfo and raises EscSorting.
        /// </summary>
        internal void SubSortColumnInternal(int colHandle)
        {
            if (colHandle == -1)
            {
                return;
            }
            TableColumn column = this.Columns[colHandle];
            column.SetSortOrder(SortOrder.None);
            AddSortColumnCollectionInternal(column);
            EventHandler handler = (EventHandler)Events[TableControl.EscSortingEventKey];
            handler?.Invoke(this, EventArgs.Empty);
        }
        internal void AddSortColumnInternal(int colHandle, SortOrder orgSortOrder)
        {
            if (colHandle == -1)
            {
                return;
            }
            TableColumn column = this.Columns[colHandle];
            AddSortColumnInternal(column, orgSortOrder);
        }

        /// <summary>
        /// Flips a column's order and records it: none becomes ascending, ascending becomes
        /// descending, descending becomes ascending.
        /// </summary>
        internal void AddSortColumnInternal(TableColumn column, SortOrder orgSortOrder)
        {
            if (orgSortOrder == SortOrder.None)
            {
                orgSortOrder = SortOrder.Ascending;
            }
            else
            {
                orgSortOrder = orgSortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            }
            column.SetSortOrder(orgSortOrder);
            AddSortColumnCollectionInternal(column);
        }

        /// <summary>
        /// Raises StartSorting, asks CustomSort handlers for the sorted list, maps it onto source
        /// indexes in dsManager.Record, rebuilds rows and raises EndSorting. The sorting itself is
        /// left to the handlers.
        /// </summary>
        public void Sort(TableControlCellMouseEventArgs e)
        {
            #region local function
            // Maps each sorted item to its source index by hash code, keeping the first index for
            // repeated codes: source A, B, C sorted as C, A, B gives 2, 0, 1. If a sorted item's
            // code is not found, it returns without touching Record. With no sort info or no list,
            // Record is set to null.
            void ProcessSortData(IEnumerable list)
            { 
                int[] sortRecord = null;
                if (SortInfo.Count > 0 && list != null 
                    && dsManager.List != null)
                {
                    var dic = new SortedList<int, int>();
                    int i = 0, j = 0;

                    foreach (object sourceItem in dsManager.List)
                    {
                        int key = sourceItem.GetHashCode();
                        if (!dic.TryGetValue(key, out j))
                        {
                            dic.Add(key, i);
                        }
                        i++;
                    }

                    i = 0;

                    sortRecord = new int[dsManager.List.Count];
                    foreach (object sortedItem in list)
                    {
                        int key = sortedItem.GetHashCode();
                        if (dic.ContainsKey(key))
                        {
                            sortRecord[i] = dic[key];
                        }
                        else
                        {
                            return;
                        }
                        i++;
                    }
                    dic.Clear();
                }
                dsManager.Record = sortRecord;
            }
            #endregion
            EventHandler handler;
            handler = (EventHandler)Events[TableControl.StartSortingEventKey];
            if (handler != null)
            {
                handler(this, e);
            }
            CustomSortEventArgs args = new CustomSortEventArgs();

            CustomSortEventHandler customSortHandler = (CustomSortEventHandler)Events[TableControl.CustomSortEventKey];
            if (customSortHandler != null)
            {
                customSortHandler(this, args);
            }
            ProcessSortData(args.SortedList);

            this.RefreshRows();

            handler = (EventHandler)Events[TableControl.EndSortingEventKey];
            if (handler != null)
            {
                handler(this, e);
            }
            RequireInvalidate();
        }

        public void RefreshSort()
        {
            // Re-runs the sort with empty args, as after sort settings change.
            TableControlCellMouseEventArgs args = new TableControlCellMouseEventArgs(-1, -1, 0, 0, null);
            Sort(args);
        }

        internal void DoTableColumnChangeSortOrder(TableColumn tableColumn, SortOrder sortOrder)
        {
            // Syncs SortInfo from the column's own SortOrder.
            AddSortColumnCollectionInternal(tableColumn);
        }

        protected internal void OnTableColumnSortInfoCollectionChanged(CollectionChangeEventArgs e)
        {
            // Skipped while the collection is locked for a batch update.
            if (this.SortInfo.IsLockUpdate)
                return;
            // Pushes each sort entry's order back to its column, then sorts again.
            UpdateColumnSort();
            RefreshSort();
        }

        private void UpdateColumnSort()
        {
            for (int i = 0; i < SortInfo.Count; i++)
            {
                SortInfo[i].UpdateColumn();
            }
        }
        #endregion

        /// <summary>
        /// Public fields rather than properties, so layout code can assign X, Width and other
        /// members of these Rectangle structs in place.
        /// </summary>
        internal class LayoutInfoData
        {
            public Rectangle ClientRect = Rectangle.Empty;
            public Rectangle InBorderSide = Rectangle.Empty;
            public Rectangle DataCellRect = Rectangle.Empty;
            public Rectangle LeftTopHeaderRect = Rectangle.Empty;
            public Rectangle ColumnHeadersRect = Rectangle.Empty;
            public Rectangle RowHeadersRect = Rectangle.Empty;
            public Rectangle ResizeBoxRect = Rectangle.Empty;
            public Rectangle SummaryRect = Rectangle.Empty;
        }
    }
}
