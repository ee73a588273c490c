/*
 * Sets up DevExpress GridView and TreeList controls for read-only list display and links their
 * column-resize, column-move and context-menu events to the GridControlTag that
 * AttachLayoutChangedEvent stores in the control's Tag. The event handlers and menu items read
 * that tag back from the control, call its save, restore or column-editor actions, and skip saving
 * while the tag's IsIgnoreLayout flag is set. AdjustColumn pushes a TBLayoutConfig onto the
 * columns under that flag, and UpdateColumn copies the live columns back into the same config with
 * widths divided by ScaleX. The remaining helpers add columns, count the rows on screen, number
 * rows in the indicator, draw right-aligned multi-part cell text, export a grid to a temporary
 * Excel file, read the grid's non-public view info, and apply find-panel text when the find box
 * loses focus.
 */
namespace DevExpress.XtraGrid.Views.Grid
{
    #region

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using DevExpress.Data;
    using DevExpress.LookAndFeel;
    using DevExpress.Printing.ExportHelpers;
    using DevExpress.Utils;
    using DevExpress.Utils.Drawing;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Container;
    using DevExpress.XtraEditors.Popup;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Controls;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Base.ViewInfo;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Data;
    using BriviVik.Modules.Common;
    using ZenleTec.Modules.Entities.TradeUnit;
    using CyvaNix;
    using CyvaNix.Common;
    using Font = System.Drawing.Font;
    using Point = System.Drawing.Point;

    #endregion



    public static class GridControlExtensions
    {
        /// <summary>
        /// Gap in pixels that DrawString leaves between the rightmost part and the cell's right
        /// edge; at 0 the last part ends exactly at e.Bounds.Right.
        /// </summary>
        private const double RightSpace = 0;

        /// <summary>
        /// Open-instance delegate over GridView's non-public ViewInfo getter, built once in the
        /// static constructor so that GetOwnViewInfo does not go through reflection on each call.
        /// </summary>
        private static readonly Func<GridView, GridViewInfo> viewInfoGetter;

        /// <summary>
        /// Only ever widens visible, resizable columns that have no MaxWidth; it never narrows a
        /// column, and any exception is logged instead of reaching the caller.
        /// </summary>
        public static void BestFitColumnContentWidth(this GridView gridView)
        {
            try
            {
                if (gridView == null || gridView.RowCount == 0)
                {
                    return;
                }
                var gridViewInfo = gridView.GetOwnViewInfo();
                if (gridViewInfo == null)
                {
                    return;
                }
                // Tracks whether any column grew, so the view info recalculation and layout
                // refresh run only when something changed.
                bool widened = false;
                foreach (GridColumn col in gridView.Columns)
                {
                    if (!col.Visible)
                    {
                        continue;
                    }
                    if (col.MaxWidth > 0)
                    {
                        Debug.WriteLine($"Grid Column: {col.Caption}['{col.FieldName}'] had max width({col.MaxWidth}), it will not calculate.");
                        continue;
                    }
                    if (!gridView.CanResizeColumn(col))
                    {
                        Debug.WriteLine($"Grid Column: {col.Caption}['{col.FieldName}'] can’t be resized, it will be ignore.");
                        continue;
                    }
                    int bestWidth;
                    string caption = col.Caption;
                    // The two lambdas set the caption to "*" for the measurement and put the saved
                    // caption back, so a long header text does not drive the computed width; only
                    // the one-character placeholder is measured with the cells.
                    using (DisposeMaker.Make(() => col.Caption = "*", () => col.Caption = caption))
                    {
                        bestWidth = gridViewInfo.CalcColumnBestWidth(col);
                    }
                    // Example: a column 80 wide with a best width of 120 becomes 120, while a best
                    // width of 60 leaves it at 80; a result of 0 is ignored.
                    if (bestWidth != 0 && bestWidth > col.Width)
                    {
                        col.Width = bestWidth;
                        widened = true;
                    }
                }
                if (widened)
                {
                    // Widths were set directly on the columns, so the view info is recalculated
                    // and the layout refreshed once, after the loop.
                    gridViewInfo.RecalcColumnWidthes();
                    gridView.LayoutChanged();
                }
            }
            catch (Exception exception)
            {
                // Errors are swallowed after logging; a failed best fit leaves whatever widths
                // were already applied.
                CyvaNix.Log.Logger.Error(exception.ToString());
            }
        }

        // 因为有工作区的概念，所以需要使用事件作为切换工作区的动作，不然报表布局将出现异常
        public static void AttachLayoutChangedEvent(this GridControl gridControl, bool isPopupMenu, GridControlTag tag)
        {
            // The tag must be on the control before any handler fires, because every handler and
            // menu item below reads its actions and IsIgnoreLayout from Control.Tag.
            gridControl.Tag = tag;

            var gv = gridControl.MainView as GridView;
            if (gv != null)
            {
                if (isPopupMenu)
                {
                    // Removing the handler before adding it keeps repeated calls from subscribing
                    // twice, so one column change triggers one save.
                    gv.PopupMenuShowing -= GridView_PopupMenuShowing;
                    gv.PopupMenuShowing += GridView_PopupMenuShowing;
                }

                gv.ColumnWidthChanged -= GridView_ColumnWidthChanged;
                gv.ColumnWidthChanged += GridView_ColumnWidthChanged;
                gv.ColumnPositionChanged -= GridView_ColumnPositionChanged;
                gv.ColumnPositionChanged += GridView_ColumnPositionChanged;

                // The column menu is enabled only when the tag carries a menu host;
                // GridView_PopupMenuShowing builds nothing unless tag.Tag is a BarManager.
                gv.OptionsMenu.EnableColumnMenu = tag.Tag != null;

                gv.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                gv.OptionsView.ShowIndicator = false;
                gv.OptionsSelection.MultiSelect = true;
                gv.OptionsView.ColumnAutoWidth = false;
                gv.OptionsView.RowAutoHeight = false;
                gv.OptionsView.ShowGroupPanel = false;
                gv.OptionsDetail.EnableMasterViewMode = false;

                // Don't set it to zero, it's will cause horizent scroll bar fail.
                gv.FixedLineWidth = 1;

                gv.OptionsBehavior.Editable = false;
                gv.OptionsBehavior.ReadOnly = true;
                gv.OptionsBehavior.KeepFocusedRowOnUpdate = true;
                gv.OptionsBehavior.ImmediateUpdateRowPosition = false;
                gv.OptionsBehavior.AllowPixelScrolling = DefaultBoolean.False;
                gv.OptionsFind.AllowFindPanel = false;
                gv.OptionsSelection.EnableAppearanceHideSelection = false;
                gv.OptionsSelection.EnableAppearanceFocusedCell = false;

                // Header, footer and row heights are 24 scaled by the vertical DPI factor; with
                // ScaleY 1.5 each becomes 36 pixels.
                gv.ColumnPanelRowHeight = (int)(24 * Win32Helper.ScaleY);
                gv.FooterPanelHeight = (int)(24 * Win32Helper.ScaleY);
                gv.RowHeight = (int)(24 * Win32Helper.ScaleY);
            }
        }

        /// <summary>
        /// Replaces the built-in menu with a custom one: the default items are always cleared, rows
        /// and the filter panel get no items, and elsewhere a new PopupMenu is built on the tag's
        /// BarManager and shown at the clicked point.
        /// </summary>
        private static void GridView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            GridView gv = sender as GridView;
            if (e.Menu == null || gv == null) return;
            e.Menu.Items.Clear();
            if (e.HitInfo.InRow || e.HitInfo.HitTest == GridHitTest.FilterPanel) return;

            if (!(((Control)gv.GridControl).Tag is GridControlTag tag)) return;
            if (!(tag.Tag is BarManager barManager)) return;

            var m = new PopupMenu {Manager = barManager};
            DevWfHelper.AddGridViewPopupMenuShowColumns(gv, m);
            AddGridViewPopupMenuBastFitAllColumn(gv.GridControl, m, false);
            AddGridViewPopupMenuSaveDefLayout(gv.GridControl, m);
            m.ShowPopup(gv.GridControl.PointToScreen(e.Point));
        }

        /// <summary>
        /// Saves the display layout after a user resize; AdjustColumn's width changes are skipped
        /// through the IsIgnoreLayout check.
        /// </summary>
        private static void GridView_ColumnWidthChanged(object sender, ColumnEventArgs e)
        {
            if (!(sender is GridView gv)) return;
            var tg = gv.GridControl.Tag as GridControlTag;
            if (tg == null || tg.IsIgnoreLayout) return;
            tg.SaveDisplayLayoutAction?.Invoke();
        }

        private static void GridView_ColumnPositionChanged(object sender, EventArgs e)
        {
            // For this event the sender is the moved GridColumn, so the view and then the control
            // are reached through the column.
            if (!(sender is GridColumn fc)) return;
            if (!(fc.View is GridView gv)) return;
            if (!(((Control)gv.GridControl).Tag is GridControlTag tg)) return;
            if (tg.IsIgnoreLayout) return;
            tg.SaveDisplayLayoutAction?.Invoke();
        }

        /// <summary>
        /// Adds a menu item that best-fits every column of either a GridControl or a TreeList and
        /// then saves the layout; it adds nothing when the control has no GridControlTag.
        /// </summary>
        private static void AddGridViewPopupMenuBastFitAllColumn(EditorContainer xtraControl
            , PopupMenu popupMenu, bool showShortcut)
        {
            if (!(((Control)xtraControl).Tag is GridControlTag tag)) return;

            BarButtonItem barBestFitColumn;
            barBestFitColumn = new BarButtonItem {Caption = "调整所有列宽"};
            if (showShortcut)
                barBestFitColumn.ShortcutKeyDisplayString = "Alt + W";
            barBestFitColumn.ItemClick += (o, eventArgs) =>
            {
                if (xtraControl is GridControl control)
                {
                    if (control.MainView is GridView view)
                    {
                        // Best fit looks at no more than 50 rows for this command, and the setting
                        // is put back to -1 afterwards so the cap does not stay on the view.
                        view.OptionsView.BestFitMaxRowCount = 50;
                        view.BestFitColumns();
                        view.OptionsView.BestFitMaxRowCount = -1;
                    }
                }
                else if (xtraControl is TreeList list)
                {
                    list.BestFitColumns();
                }

                // The tag captured when the menu was built is used, so the resulting widths are
                // saved to the same tag that created the item.
                tag.SaveDisplayLayoutAction?.Invoke();
            };
            popupMenu.ItemLinks.Add(barBestFitColumn);
        }

        /// <summary>
        /// Adds three items that call the tag's save, restore and column-editor actions; a missing
        /// action simply does nothing because of the null-conditional calls.
        /// </summary>
        private static void AddGridViewPopupMenuSaveDefLayout(EditorContainer xtraControl
            , PopupMenu popupMenu)
        {
            if (!(((Control) xtraControl).Tag is GridControlTag tag)) return;

            BarButtonItem itemSaveDflLayt;
            itemSaveDflLayt = new BarButtonItem {Caption = "保存为默认布局"};
            itemSaveDflLayt.ItemClick += (o, eventArgs) =>
            {
                tag.SaveDisplayLayoutAction?.Invoke();
            };
            // The true argument starts a new group, separating these layout items from the items
            // added before them.
            popupMenu.ItemLinks.Add(itemSaveDflLayt, true);

            BarButtonItem itemRestDflLayt;
            itemRestDflLayt = new BarButtonItem {Caption = "恢复当前风格字段默认布局"};
            itemRestDflLayt.ItemClick += (o, eventArgs) => { tag.RestoreDisplayLayoutAction?.Invoke(); };
            popupMenu.ItemLinks.Add(itemRestDflLayt);

            BarButtonItem itemFieldEditor;
            itemFieldEditor = new BarButtonItem {Caption = "字段管理器"};
            itemFieldEditor.ItemClick += (o, eventArgs) => { tag.PopColumnEditorAction?.Invoke(); };
            popupMenu.ItemLinks.Add(itemFieldEditor);
        }

        #region 重写函数
        // ReSharper disable once InconsistentNaming
        // ReSharper disable once UnusedMember.Global
        public static void AdjustColumn(this GridView gridView, TBLayoutConfig layoutConfig)
        {
            // The query is deferred, so it is sorted again at each foreach; the renumbering below
            // keeps the relative order, so both passes see the same sequence.
            var metadatas = from it in layoutConfig.Metadatas orderby it.VisibleIndex select it;

            // Closes the gaps among non-negative indexes while keeping negative (hidden) ones; -1,
            // 2, 5, 9 become -1, 0, 1, 2. This rewrites the metadata objects held in the config
            // itself.
            var idx = 0;
            foreach (var c in metadatas)
                if (c.VisibleIndex >= 0)
                    c.VisibleIndex = idx++;

            // Maps FieldName to the first column that has it; later columns with the same field
            // are hidden and never receive metadata.
            var cols = new Dictionary<string, GridColumn>(gridView.Columns.Count);
            try
            {
                // SetIsIgnoreLayout brackets the rebuild, and the change handlers skip saving
                // while the tag's IsIgnoreLayout is set; the finally block clears it even if
                // applying the layout throws.
                gridView.GridControl.SetIsIgnoreLayout(true);
                gridView.BeginUpdate();

                // Every column starts hidden, so only the fields listed with a non-negative index
                // end up visible.
                foreach (GridColumn col in gridView.Columns)
                {
                    if (!cols.ContainsKey(col.FieldName))
                        cols.Add(col.FieldName, col);
                    col.Visible = false;
                }

                // The metadata is walked in ascending VisibleIndex order, so each column is placed
                // after the ones before it; entries for fields the view lacks are skipped.
                foreach (TreeListColumnMetadata item in metadatas)
                    if (cols.ContainsKey(item.FieldName))
                    {
                        var col = cols[item.FieldName];
                        col.Caption = item.Caption;
                        if (item.VisibleIndex >= 0)
                            col.VisibleIndex = item.VisibleIndex;
                        // Widths are stored without DPI scaling by UpdateColumn and come back
                        // through DpiW here.
                        col.Width = Win32Helper.DpiW(item.Width);
                    }
            }
            finally
            {
                gridView.EndUpdate();
                gridView.GridControl.SetIsIgnoreLayout(false);
            }
        }

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once UnusedMember.Global
        public static void UpdateColumn(this GridView gridView, TBLayoutConfig layoutConfig)
        {
            // ToDictionary throws if the config lists the same FieldName twice, so the metadata
            // must have unique field names.
            var meta = layoutConfig.Metadatas.ToDictionary(c => c.FieldName);
            // Only the first column of a FieldName is read, the one AdjustColumn maps, so a field
            // missing from the config is appended once.
            foreach (GridColumn col in gridView.Columns.Cast<GridColumn>().GroupBy(c => c.FieldName).Select(g => g.First()))
                if (meta.ContainsKey(col.FieldName))
                {
                    TreeListColumnMetadata c = meta[col.FieldName];
                    c.Visible = col.Visible;
                    c.VisibleIndex = col.VisibleIndex;
                    // The pixel width is stored unscaled and truncated: 151 pixels at ScaleX 1.5
                    // is saved as 100.
                    c.Width = (int)(col.Width / Win32Helper.ScaleX);
                }
                else
                {
                    // A field the config does not know is logged and appended with its current
                    // caption, visibility, index and unscaled width, so the next save includes it.
                    CyvaNix.Log.Logger.Warn($"Account Layout Column:{col.FieldName}({col.Caption}) don't exist in layout config file.");
                    layoutConfig.Metadatas.Add(new TreeListColumnMetadata
                    {
                        Caption = col.Caption,
                        FieldName = col.FieldName,
                        Visible = col.Visible,
                        VisibleIndex = col.VisibleIndex,
                        Width = (int)(col.Width / Win32Helper.ScaleX)
                    });
                }
        }

        // 因为有工作区的概念，所以需要使用事件作为切换工作区的动作，不然报表布局将出现异常
        // ReSharper disable once UnusedMember.Global
        public static void AttachLayoutChangedEvent(this TreeList treeList, bool isPopupMenu, GridControlTag tag)
        {
            // Same setup as the GridControl overload, applied to a TreeList; the handlers find the
            // tag through the TreeList's own Tag.
            treeList.Tag = tag;

            if (isPopupMenu)
            {
                treeList.PopupMenuShowing-= TreeList_PopupMenuShowing;
                treeList.PopupMenuShowing += TreeList_PopupMenuShowing;
            }

            // Both resize and move events go to one handler, because HandleColumnChangeEvent
            // accepts either a column or the tree list as the sender.
            treeList.ColumnWidthChanged -= TreeList_ColumnPositionChanged;
            treeList.ColumnWidthChanged += TreeList_ColumnPositionChanged;
            treeList.ColumnPositionChanged -= TreeList_ColumnPositionChanged;
            treeList.ColumnPositionChanged += TreeList_ColumnPositionChanged;

            // As in the grid overload, the column menu is enabled only when the tag carries a
            // value for the popup handler to use as a BarManager.
            treeList.OptionsMenu.EnableColumnMenu = tag.Tag != null;

            treeList.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            treeList.OptionsView.ShowIndicator = false;
            treeList.OptionsSelection.MultiSelect = true;
            treeList.OptionsSelection.MultiSelectMode = TreeListMultiSelectMode.RowSelect;
            treeList.OptionsSelection.EnableAppearanceFocusedCell = false;
            treeList.OptionsSelection.KeepSelectedOnClick = false;
            treeList.OptionsView.AutoWidth = false;
            treeList.OptionsView.ShowIndentAsRowStyle = true;

            // Don't set it to zero, it's will cause horizent scroll bar fail.
            treeList.FixedLineWidth = 1;
            treeList.OptionsBehavior.Editable = false;
            treeList.OptionsBehavior.ReadOnly = true;
            treeList.OptionsBehavior.AutoNodeHeight = false;
            treeList.OptionsBehavior.AutoScrollOnSorting = false; // 不设置会导致数据加载的时候滚动条跳到最末行
            treeList.OptionsFind.AllowFindPanel = false;
            // Selected, focused row and focused cell share one back color with alpha 64, and the
            // focused cell keeps the normal row fore color.
            treeList.Appearance.SelectedRow.BackColor = Color.FromArgb(64, 1, 115, 199);
            treeList.Appearance.FocusedRow.BackColor = treeList.Appearance.SelectedRow.BackColor;
            treeList.Appearance.FocusedCell.BackColor = treeList.Appearance.FocusedRow.BackColor;
            treeList.Appearance.FocusedCell.ForeColor = treeList.Appearance.Row.ForeColor;
            treeList.Appearance.Row.Options.UseForeColor = true;

            // Material 布局下，需要调整头部高度为 24，否则无法将布局调整完整
            treeList.ColumnPanelRowHeight = (int)(24 * Win32Helper.ScaleY);
            treeList.FooterPanelHeight = (int)(24 * Win32Helper.ScaleY);
            treeList.RowHeight = (int)(24 * Win32Helper.ScaleY);
        }

        private static void TreeList_PopupMenuShowing(object sender, DevExpress.XtraTreeList.PopupMenuShowingEventArgs e)
        {
            if (!(sender is TreeList tl)) return;
            if (e.Menu == null || tl == null) return;
            e.Menu.Items.Clear();

            // Unlike the grid handler, the custom menu is suppressed on the column header, filter
            // panel and footer and is shown elsewhere in the list.
            var hi = tl.CalcHitInfo(e.Point);
            if (hi.HitInfoType == HitInfoType.ColumnPanel
                || hi.HitInfoType == HitInfoType.FilterPanel
                || hi.HitInfoType == HitInfoType.Footer)
                return;

            if (!(((Control)tl).Tag is GridControlTag tag)) return;
            if (!(tag.Tag is BarManager barManager)) return;

            var m = new PopupMenu {Manager = barManager};
            // The column overload of the show-columns helper is given a list copy of the tree
            // list's columns.
            DevWfHelper.AddGridViewPopupMenuShowColumns(tl.Columns.ToList(), m);
            AddGridViewPopupMenuBastFitAllColumn(tl, m, false);
            AddGridViewPopupMenuSaveDefLayout(tl, m);
            m.ShowPopup(tl.PointToScreen(e.Point));
        }

        private static void TreeList_ColumnPositionChanged(object sender, EventArgs e)
        {
            HandleColumnChangeEvent(sender);
        }

        private static void HandleColumnChangeEvent(object sender)
        {
            // 1.TreeListColumn 的 view 属性总是为空，无法取到 TreeList 对象，所以需要单独处理
            TreeList tl = null;
            // The sender may be the changed column or the tree list itself; for a column the
            // owning TreeList is taken from fc.TreeList.
            if (!(sender is TreeListColumn fc))
            {
                tl = sender as TreeList;
            }
            else
            {
                tl = fc.TreeList;
            }

            if (tl == null) return;
            if (!(((Control) tl).Tag is GridControlTag tag)) return;
            if (tag.IsIgnoreLayout) return;
            tag.SaveDisplayLayoutAction?.Invoke();
        }

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once UnusedMember.Global
        public static void AdjustColumn(this TreeList treeList, TBLayoutConfig layoutConfig)
        {
            // Unlike the grid overload, metadata indexes are applied as stored, without first
            // closing gaps between them.
            var metadatas = from it in layoutConfig.Metadatas orderby it.VisibleIndex select it;

            // As in the grid overload, only the first column for each FieldName is mapped;
            // duplicates are hidden and left untouched.
            var cols = new Dictionary<string, TreeListColumn>(treeList.Columns.Count);
            try
            {
                treeList.SetIsIgnoreLayout(true);
                treeList.BeginUpdate();

                foreach (TreeListColumn col in treeList.Columns)
                {
                    if (!cols.ContainsKey(col.FieldName))
                        cols.Add(col.FieldName, col);
                    col.Visible = false;
                }

                foreach (TreeListColumnMetadata item in metadatas)
                    if (cols.ContainsKey(item.FieldName))
                    {
                        var col = cols[item.FieldName];
                        col.Caption = item.Caption;
                        if (item.VisibleIndex >= 0)
                            col.VisibleIndex = item.VisibleIndex;
                        col.Width = Win32Helper.DpiW(item.Width);
                    }
            }
            finally
            {
                treeList.EndUpdate();
                treeList.SetIsIgnoreLayout(false);
            }
        }

        // ReSharper disable once InconsistentNaming
        // ReSharper disable once UnusedMember.Global
        public static void UpdateColumn(this TreeList treeList, TBLayoutConfig layoutConfig)
        {
            // Same rules as the grid UpdateColumn: unique field names are required, widths are
            // divided by ScaleX and truncated, and unknown fields are appended.
            var meta = layoutConfig.Metadatas.ToDictionary(c => c.FieldName);
            foreach (TreeListColumn col in treeList.Columns.Cast<TreeListColumn>().GroupBy(c => c.FieldName).Select(g => g.First()))
                if (meta.ContainsKey(col.FieldName))
                {
                    TreeListColumnMetadata c = meta[col.FieldName];
                    c.Visible = col.Visible;
                    c.VisibleIndex = col.VisibleIndex;
                    c.Width = (int)(col.Width / Win32Helper.ScaleX);
                }
                else
                {
                    CyvaNix.Log.Logger.Warn($"Account Layout Column:{col.FieldName}({col.Caption}) don't exist in layout config file.");
                    layoutConfig.Metadatas.Add(new TreeListColumnMetadata
                    {
                        Caption = col.Caption,
                        FieldName = col.FieldName,
                        Visible = col.Visible,
                        VisibleIndex = col.VisibleIndex,
                        Width = (int)(col.Width / Win32Helper.ScaleX)
                    });
                }
        }

        #endregion

        #region Basic Grid

        /// <summary>
        /// The column is added hidden; use the overload with a visible flag or CreateGridColumn for
        /// a visible one.
        /// </summary>
        public static GridColumn AddColumn(this GridView gridView, string title, string fieldName)
        {
            return AddColumn(gridView, title, false, fieldName);
        }

        public static GridColumn AddColumn(this GridView gridView, string title, string fieldName, string name)
        {
            var col = AddColumn(gridView, title, false, fieldName);
            col.Name = name;
            return col;
        }

        /// <summary>
        /// Alignment is set on both cell and header, and UseTextOptions is switched on for each so
        /// the alignment is applied instead of the appearance default.
        /// </summary>
        public static GridColumn AddColumn(this GridView gridView, string title, string fieldName, HorzAlignment horzAlignment)
        {
            var col = AddColumn(gridView, title, false, fieldName);
            col.AppearanceCell.TextOptions.HAlignment = horzAlignment;
            col.AppearanceCell.Options.UseTextOptions = true;
            col.AppearanceHeader.TextOptions.HAlignment = horzAlignment;
            col.AppearanceHeader.Options.UseTextOptions = true;
            return col;
        }

        /// <summary>
        /// The column's index is the current column count, so when visible it goes after every
        /// existing column.
        /// </summary>
        public static GridColumn AddColumn(this GridView gridView, string title, bool visible, string fieldName)
        {
            var col = CreateColumn(title, visible, gridView.Columns.Count, fieldName);
            gridView.Columns.Add(col);
            return col;
        }

        /// <summary>
        /// Builds a visible column but does not add it to the view; its VisibleIndex is the column
        /// count at the time of the call.
        /// </summary>
        public static GridColumn CreateGridColumn(this GridView gridView, string title, string fieldName)
        {
            return CreateColumn(title, true, gridView.Columns.Count, fieldName);
        }

        /// <summary>
        /// Shared factory: filtering works on display text with a Contains auto-filter and a
        /// checked-list popup, and sorting is allowed.
        /// </summary>
        private static GridColumn CreateColumn(string title, bool visible, int index, string fieldName)
        {
            GridColumn col = new GridColumn
            {
                Caption = title,
                FieldName = fieldName,
                FilterMode = ColumnFilterMode.DisplayText,
                Visible = visible
            };
            if (visible)
                col.VisibleIndex = index; // VisibleIndex 属性，为可见状态时才设置有效.
            col.OptionsColumn.AllowSort = DefaultBoolean.True;
            col.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            col.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            return col;
        }

        #endregion

        #region Grid Row

        public static int GetVisibleRowCount(this GridView gv)
        {
            // Starts counting from the row handle shown at the top of the view.
            return GetVisibleRowCount(gv, gv.GetVisibleRowHandle(gv.TopRowIndex));
        }

        private static int GetVisibleRowCount(this GridView gv, int topRowHandle)
        {
            int count = topRowHandle;
            // The top row is counted without being tested; with top handle 10 and rows 11 to 29
            // visible, count stops at 30 and 20 is returned.
            while (gv.IsRowVisible(++count) == RowVisibleState.Visible) { }
            return count - topRowHandle;
        }

        public static int GetMaxVisibleRowHandle(this GridView gv)
        {
            // Example: top handle 10 with 20 visible rows gives 10 + 20 - 1 = 29, the last handle
            // on screen.
            int maxRowHandle = gv.GetVisibleRowHandle(gv.TopRowIndex);
            int visiRowCount = GetVisibleRowCount(gv, maxRowHandle);
            return maxRowHandle + visiRowCount - 1;
        }

        #endregion

        #region Draw Extension

        /// <summary>
        /// Numbers rows in the indicator column and resizes it as the top row changes; the event
        /// subscriptions in Listen keep the instance alive with the view.
        /// </summary>
        private class CustomDrawRowIndicator
        {
            private readonly GridView gv;

            /// <summary>
            /// Turns the indicator on and sets its starting width before any scrolling has
            /// happened.
            /// </summary>
            public CustomDrawRowIndicator(GridView gv, int width)
            {
                this.gv = gv;
                gv.OptionsView.ShowIndicator = true;
                gv.IndicatorWidth = width;
            }

            public void Listen()
            {
                gv.TopRowChanged += Gv_TopRowChanged;
                gv.CustomDrawRowIndicator += Gv_CustomDrawRowIndicator;
            }

            private void Gv_TopRowChanged(object sender, EventArgs e)
            {
                // Adds one because the indicator shows handle + 1, so this is the largest number
                // on screen; the width for it is scaled by ScaleX and set only when it differs.
                var maxVisibleRowHandle = gv.GetMaxVisibleRowHandle() + 1;
                var width = (int)(Win32Helper.ScaleX * NormalCommon.GetGridIndicatorWidthByRowCount(maxVisibleRowHandle));
                if (gv.IndicatorWidth != width)
                {
                    gv.IndicatorWidth = width;
                }
            }

            private void Gv_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
            {
                // Row handle 0 shows 1; negative handles, such as group rows, keep their default
                // indicator text.
                if (e.RowHandle >= 0)
                    e.Info.DisplayText = (e.RowHandle + 1).ToString();
            }
        }

        /// <summary>
        /// Draws text parts on one line, bottom-aligned and packed against the cell's right edge,
        /// with the last part rightmost; parts that run past the left edge are clipped and drawing
        /// stops.
        /// </summary>
        public static void DrawString(this RowCellCustomDrawEventArgs e, params DrawPart[] parts)
        {
            if (parts == null || parts.Length == 0)
                return;

            // Every part is measured first, because each x position needs the widths of all parts
            // to its right.
            foreach (var part in parts)
            {
                part.SetSize(e.Graphics);
            }

            for (int i = parts.Length - 1; i >= 0; i--)
            {
                //从右到左的顺序绘制, 如果一个绘制完毕后绘制到bounds的left了，则直接结束绘制
                var part = parts[i];
                // x is the right edge minus the widths of this part and those after it; with Right
                // 200 and OutWidths 40 and 30, the last part starts at 170 and the first at 130.
                var x = (int)Math.Floor(e.Bounds.Right -
                                        parts.Skip(i).Sum(p => p.OutWidth) -
                                        RightSpace);

                // Each part sits on the cell's bottom edge whatever its height.
                var y = e.Bounds.Bottom - part.Size.Height;

                var point = new Point(x, y);
                var partRect = new Rectangle(point, part.Size);
                // When the part's top-left corner falls outside the cell, it is drawn clipped to
                // the cell, and the loop ends after this part.
                bool continueDraw = e.Bounds.Contains(point);
                Rectangle drawBounds = continueDraw ? partRect : Rectangle.Intersect(e.Bounds, partRect);
                e.Cache.DrawString(part.Text, part.Font, part.Brush, drawBounds, StringFormats.DrawGridCell);

                if (!continueDraw)
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Runs synchronously and returns an already completed task holding the path of the new
        /// temporary .xls file; the caller owns that file.
        /// </summary>
        public static Task<string> ExportToXls(this GridControl control, CancellationToken token)
        {
            string GetRandomFile() => IOExtensions.GetTempFileName();

            // Cancellation is checked before the file is created and again before the export
            // writes to it.
            token.ThrowIfCancellationRequested();
            // Turns off the export progress display so the export does not show its own progress
            // UI.
            if (control.MainView is GridView gView)
                gView.OptionsPrint.ShowPrintExportProgress = false;

            var randomFile = GetRandomFile();
            using (FileStream stream = File.OpenWrite(randomFile))
            {
                token.ThrowIfCancellationRequested();
                control.ExportToXls(stream);
            }

            return Task.FromResult(randomFile);
        }

        public static void EnableCustomDrawRowIndicator(this GridView gv)
        {
            // Uses a starting indicator width of 30; the top-row handler adjusts it afterwards.
            new CustomDrawRowIndicator(gv, 30).Listen();
        }

        public static void EnableCustomDrawRowIndicator(this GridView gv, int width)
        {
            new CustomDrawRowIndicator(gv, width).Listen();
        }

        /// <summary>
        /// Finds the non-public ViewInfo property of type GridViewInfo and binds its getter; if the
        /// lookup returns null, the type initializer throws and every member of this class becomes
        /// unusable.
        /// </summary>
        static GridControlExtensions()
        {
            viewInfoGetter = (Func<GridView, GridViewInfo>)
                typeof(GridView)
                    .GetProperty("ViewInfo", BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(GridViewInfo), new Type[0], null)
                    .GetMethod.CreateDelegate(typeof(Func<GridView, GridViewInfo>));
        }


        /// <summary>
        /// Gives extension code the grid's internal layout info, which BestFitColumnContentWidth
        /// needs to measure and recalculate columns.
        /// </summary>
        public static GridViewInfo GetOwnViewInfo(this GridView gridView) =>
            viewInfoGetter.Invoke(gridView);

        public static void TraceFindTextChange(this ColumnView cv)
        {
            // The object does not need to be stored: the event handlers it subscribes keep it
            // reachable for as long as the grid holds them.
            new GridControlFindPanelLeaveCommitter(cv);
        }


        /// <summary>
        /// Applies the find panel's text as a filter when its edit box loses focus; it hooks the
        /// find control once, either at once or when the control is later added to the grid.
        /// </summary>
        private class GridControlFindPanelLeaveCommitter
        {
            private readonly ColumnView cv;
            private FindControl findControl;

            public GridControlFindPanelLeaveCommitter(ColumnView cv)
            {
                this.cv = cv;
                TryGetFindControl(cv.GridControl);
            }

            private void TryGetFindControl(GridControl gc)
            {
                FindControl fc() => gc.Controls.OfType<FindControl>().FirstOrDefault();
                // A loaded grid may already hold its FindControl; if it does not, or the grid is
                // not loaded, the code waits for the control to be added.
                if (gc.IsLoaded)
                {
                    var findControl = fc();
                    if (findControl != null)
                    {
                        SetFindControl(findControl);
                        return;
                    }
                }

                // The handler is declared first so that the lambda can unsubscribe itself after
                // the first FindControl arrives.
                ControlEventHandler handler = null;
                gc.ControlAdded += handler = (sender, e) =>
                {
                    if (e.Control is FindControl added)
                    {
                        gc.ControlAdded -= handler;
                        SetFindControl(added);
                    }
                };
            }

            private void SetFindControl(FindControl fc)
            {
                // Only the first FindControl is hooked, so the Leave handler is attached once at
                // most.
                if (findControl != null || fc == null)
                    return;
                findControl = fc;
                findControl.FindEdit.Leave += FindEdit_Leave;
            }

            private void FindEdit_Leave(object sender, EventArgs e)
            {
                // Uses the text in the find box at the moment focus leaves it, not on each
                // keystroke.
                cv.ApplyFindFilter(findControl.FindEdit.Text);
            }
        }
    }
}
