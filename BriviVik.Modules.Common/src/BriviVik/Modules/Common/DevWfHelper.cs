/*
 * Configures DevExpress GridControl/GridView and TreeList controls, saves and restores their
 * column layouts as XML files, builds their right-click menus, and creates columns and menu items
 * for them. InitGridControl and InitTreeList store a GridControlTag on the control's Tag: layout
 * file paths, restore flag, BarManager, layout version and callbacks. The menu and layout handlers
 * read that tag and return early when the Tag is something else. Width, position and header-click
 * events end in SaveGridControlLayout, which writes the XML and caches the file bytes in a
 * process-wide dictionary. Load events and the menu's restore item read layouts back through that
 * cache. The popup menus toggle columns, best-fit widths and save or restore a default layout, and
 * each of these saves the layout again.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Async.Helpers;
using DevExpress.Data.PLinq;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;

using BriviVik.Common;
using BriviVik.Common.CustomQuote;
using BriviVik.Modules.Common.Model;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Model;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.Common
{
    /// <summary>
    /// Holds only static members; the layout cache below is shared by every control in the process
    /// and keyed by layout file path.
    /// </summary>
    public static class DevWfHelper
    {
        #region 定义常量

        /// <summary>
        /// 以此开始命名的菜单项为动态生成，清除时使用 <see cref="ClearPopupMenuItem"/>
        /// </summary>
        private const string POPMENU_ITEM = @"_POPUPMENU_";

        #endregion

        /// <summary>
        /// Maps a layout file path to the XML bytes last saved or read for it. It is a concurrent
        /// dictionary because GetLayoutStream writes to it from a thread-pool task while UI code
        /// reads it. Entries are only added or replaced through CacheLayoutStream and never
        /// removed, so once a path is cached, restores read memory rather than the file until a
        /// save or a default restore here overwrites it.
        /// </summary>
        private static ConcurrentDictionary<string, byte[]> layoutStreamDic = new ConcurrentDictionary<string, byte[]>();

        #region GridControl函数

        /// <summary>
        /// 初始化GridControl
        /// 1.添加右键时的主菜单
        /// 2.是否保存及还原布局
        /// </summary>
        /// <param name="gridControl"></param>
        /// <param name="restoreLayout"></param>
        /// <param name="layoutFile"></param>
        /// <param name="defaultLayoutFile"></param>
        /// <param name="isShowTotalSummary">是否显示默认总计</param>
        /// <param name="isPopupMenu">True:默认弹出菜单；False: 不显示菜单</param>
        public static void InitGridControl(this GridControl gridControl, bool restoreLayout = false, string layoutFile = "",
            string defaultLayoutFile = "", bool isShowTotalSummary = false, bool isPopupMenu = true, object menuBarManager = null, Action afterRestoreLayoutAction = null)
        {
            // A new tag always replaces whatever Tag the control had. Without a layout file it
            // only carries menuBarManager, which GridView_PopupMenuShowing later casts to
            // BarManager.
            GridControlTag tag = new GridControlTag { Tag = menuBarManager };

            // Load-time restore is wired only when a layout file is given. An empty layoutFile
            // also makes SaveGridControlLayout return without writing anything, so such a grid
            // never persists its layout.
            if (!string.IsNullOrEmpty(layoutFile))
            {
                tag = new GridControlTag
                {
                    LayoutFile = layoutFile,
                    DefaultLayoutFile = defaultLayoutFile,
                    RestoreLayout = restoreLayout,
                    Tag = menuBarManager,
                    AfterRestoreLayoutAction = afterRestoreLayoutAction,
                };

                // Detaching before attaching stops repeated InitGridControl calls on the same
                // control from stacking handlers, so one Load event never restores twice.
                gridControl.Load -= GridControl_Load;
                gridControl.Load += GridControl_Load;
            }
            gridControl.Tag = tag;

            // Event wiring and view options apply only when the main view is a GridView; with any
            // other view type only the Tag is set.
            if (gridControl.MainView is GridView gv)
            {
                if (isPopupMenu)
                {
                    // With isPopupMenu false the custom menu handler is not attached.
                    gv.PopupMenuShowing -= GridView_PopupMenuShowing;
                    gv.PopupMenuShowing += GridView_PopupMenuShowing;
                }

                // Width, position and header-click changes each end in SaveGridControlLayout, so
                // the layout file follows what the user does without an explicit save step.
                gv.ColumnWidthChanged -= GridView_ColumnWidthChanged;
                gv.ColumnWidthChanged += GridView_ColumnWidthChanged;

                gv.ColumnPositionChanged -= GridView_ColumnPositionChanged;
                gv.ColumnPositionChanged += GridView_ColumnPositionChanged;

                gv.MouseUp -= GridView_MouseUp;
                gv.MouseUp += GridView_MouseUp;

                // The built-in column menu is enabled only when a menuBarManager was passed, which
                // is also the condition GridView_PopupMenuShowing needs before it builds its own
                // menu.
                gv.OptionsMenu.EnableColumnMenu = menuBarManager != null;
                gv.BorderStyle = BorderStyles.NoBorder;
                gv.OptionsView.ShowIndicator = false;
                gv.OptionsSelection.MultiSelect = true;
                gv.OptionsView.ColumnAutoWidth = false;
                gv.OptionsView.RowAutoHeight = false;
                gv.OptionsView.ShowGroupPanel = false;
                gv.OptionsDetail.EnableMasterViewMode = false;
                gv.FixedLineWidth = 1;
                // Editable false together with ReadOnly true makes the grid display-only.
                // KeepFocusedRowOnUpdate and ImmediateUpdateRowPosition false keep the focused row
                // in place while the data changes underneath.
                gv.OptionsBehavior.Editable = false;
                gv.OptionsBehavior.ReadOnly = true;
                gv.OptionsBehavior.KeepFocusedRowOnUpdate = true;
                gv.OptionsBehavior.ImmediateUpdateRowPosition = false;
                gv.OptionsBehavior.AllowPixelScrolling = DefaultBoolean.False;
                gv.OptionsFind.AllowFindPanel = false;
                gv.OptionsSelection.EnableAppearanceHideSelection = false;
                gv.OptionsSelection.EnableAppearanceFocusedCell = false;

                #region 调整GridControl显示大小
                // Header, footer and row heights are 24 pixels times Win32Helper.ScaleY, truncated
                // to int: with ScaleY 1.25 each becomes 30, with 1.5 each becomes 36.
                gv.ColumnPanelRowHeight = (int)(24 * Win32Helper.ScaleY);
                gv.FooterPanelHeight = (int)(24 * Win32Helper.ScaleY);
                gv.RowHeight = (int)(24 * Win32Helper.ScaleY);
                #endregion
            }
        }

        /// <summary>
        /// 初始化TreeList
        /// </summary>
        public static void InitTreeList(TreeList treeList, bool restoreLayout, string layoutFile = "",
            string defaultLayoutFile = "", bool isShowTotalSummary = false, bool isPopupMenu = true, object menuBarManager = null, string layoutversion = "")
        {
            // Same tag scheme as InitGridControl, except that a LayoutVersion is stored and no
            // after-restore action is set, so RestoreLayout's callback is null for trees set up
            // here.
            GridControlTag tag = new GridControlTag { Tag = menuBarManager };

            if (!string.IsNullOrEmpty(layoutFile))
            {
                tag = new GridControlTag
                {
                    LayoutFile = layoutFile,
                    DefaultLayoutFile = defaultLayoutFile,
                    RestoreLayout = restoreLayout,
                    Tag = menuBarManager,
                    LayoutVersion = layoutversion
                };

                // The tree reuses GridControl_Load; RestoreLayout accepts any EditorContainer, so
                // the same handler restores either control type.
                treeList.Load -= GridControl_Load;
                treeList.Load += GridControl_Load;
            }
            treeList.Tag = tag;

            if (isPopupMenu)
            {
                treeList.PopupMenuShowing -= TreeList_PopupMenuShowing;
                treeList.PopupMenuShowing += TreeList_PopupMenuShowing;
            }

            // Width, position and filter changes all go to one handler that saves the tree's
            // layout, so a column filter change is also written to the layout file.
            treeList.ColumnWidthChanged -= TreeList_ColumnPositionChanged;
            treeList.ColumnWidthChanged += TreeList_ColumnPositionChanged;

            treeList.ColumnPositionChanged -= TreeList_ColumnPositionChanged;
            treeList.ColumnPositionChanged += TreeList_ColumnPositionChanged;

            treeList.ColumnFilterChanged -= TreeList_ColumnPositionChanged;
            treeList.ColumnFilterChanged += TreeList_ColumnPositionChanged;

            treeList.MouseUp -= GridView_MouseUp;
            treeList.MouseUp += GridView_MouseUp;

            treeList.OptionsMenu.EnableColumnMenu = menuBarManager != null;
            treeList.BorderStyle = BorderStyles.NoBorder;
            treeList.OptionsView.ShowIndicator = false;
            treeList.OptionsSelection.MultiSelect = true;
            treeList.OptionsSelection.MultiSelectMode = TreeListMultiSelectMode.RowSelect;
            treeList.OptionsSelection.EnableAppearanceFocusedCell = false;
            treeList.OptionsSelection.KeepSelectedOnClick = false;
            treeList.OptionsView.AutoWidth = false;
            treeList.OptionsView.ShowIndentAsRowStyle = true;
            treeList.FixedLineWidth = 1;
            treeList.OptionsBehavior.Editable = false;
            treeList.OptionsBehavior.ReadOnly = true;
            treeList.OptionsBehavior.AutoNodeHeight = false;
            treeList.OptionsBehavior.AutoScrollOnSorting = false;
            treeList.OptionsFind.AllowFindPanel = false;

            // The selected-row color is copied to the focused row and the focused cell, and the
            // focused cell keeps the normal row text color, so focus looks the same as selection.
            treeList.Appearance.SelectedRow.BackColor = Color.FromArgb(64, 1, 115, 199);
            treeList.Appearance.FocusedRow.BackColor = treeList.Appearance.SelectedRow.BackColor;
            treeList.Appearance.FocusedCell.BackColor = treeList.Appearance.FocusedRow.BackColor;
            treeList.Appearance.FocusedCell.ForeColor = treeList.Appearance.Row.ForeColor;
            treeList.Appearance.Row.Options.UseForeColor = true;

            #region 调整GridControl显示大小
            // Same 24-pixel heights scaled by Win32Helper.ScaleY as for grids.
            treeList.ColumnPanelRowHeight = (int)(24 * Win32Helper.ScaleY);
            treeList.FooterPanelHeight = (int)(24 * Win32Helper.ScaleY);
            treeList.RowHeight = (int)(24 * Win32Helper.ScaleY);
            #endregion
        }

        /// <summary>
        /// 设置GridControl布局文件
        /// </summary>
        public static void SetGridControlLayoutFileName(EditorContainer gridControl, string layoutFile)
        {
            // A null control is ignored. A Tag of some other type is left untouched, so in that
            // case the file name is dropped.
            if (gridControl == null) return;

            if (gridControl.Tag == null)
            {
                gridControl.Tag = new GridControlTag { LayoutFile = layoutFile };
            }
            else
            {
                if (gridControl.Tag is GridControlTag)
                {
                    ((GridControlTag)gridControl.Tag).LayoutFile = layoutFile;
                }
            }
        }

        #region GridControl弹出菜单

        /// <summary>
        /// Replaces DevExpress's own context menu. Its items are always cleared first, so whenever
        /// this handler returns early the built-in menu has no items.
        /// </summary>
        private static void GridView_PopupMenuShowing(object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
        {
            GridView gv = sender as GridView;

            // 菜单项为空或者表控件为空，则返回
            if (e.Menu == null || gv == null) return;

            // 清除原有的任何菜单项
            e.Menu.Items.Clear();

            // 空行不需要弹出
            if (e.HitInfo.InRow || e.HitInfo.HitTest == GridHitTest.Footer) return;

            // The custom menu is only built for hits outside data rows and the footer, such as the
            // column header panel or blank space, and only when the tag carries a BarManager.
            GridControl gridControl = gv.GridControl;
            GridControlTag tag = gridControl.Tag as GridControlTag;
            if (tag == null) return;

            BarManager barManager = tag.Tag as BarManager;
            if (barManager == null) return;

            // A new PopupMenu is built on every right-click, bound to the tag's BarManager, and
            // filled in a fixed order: column toggles, best fit, then the default-layout pair.
            PopupMenu popupMenu = new PopupMenu { Manager = barManager };

            AddGridViewPopupMenuShowColumns(gv, popupMenu);
            AddGridViewPopupMenuBastFitAllColumn(gridControl, popupMenu, false);
            AddGridViewPopupMenuSaveDefLayout(gridControl, popupMenu);

            // e.Point is in grid client coordinates, so it is converted to screen coordinates for
            // ShowPopup.
            popupMenu.ShowPopup(gridControl.PointToScreen(e.Point));
        }

        /// <summary>
        /// 增加显示行菜单
        /// </summary>
        public static void AddGridViewPopupMenuShowColumns(GridView gv, PopupMenu popupMenu)
        {
            // The submenu is linked first and then filled; LoadColumnNameList adds one check item
            // per column that has a caption.
            BarSubItem bsiShowColumn = new BarSubItem { Caption = "显示列" };
            popupMenu.ItemLinks.Add(bsiShowColumn);

            LoadColumnNameList(bsiShowColumn, gv);
        }

        /// <summary>
        /// 增加显示行菜单
        /// </summary>
        public static void AddGridViewPopupMenuShowColumns(List<GridColumn> gridColumns, PopupMenu popupMenu)
        {
            // Overload for an explicit grid column list: no VisibleIndex stamping or reordering
            // happens, so the list order is the menu order.
            BarSubItem bsiShowColumn = new BarSubItem { Caption = "显示列" };
            popupMenu.ItemLinks.Add(bsiShowColumn);

            LoadColumnNameList(bsiShowColumn, gridColumns);
        }

        /// <summary>
        /// 增加显示行菜单
        /// </summary>
        public static void AddGridViewPopupMenuShowColumns(List<TreeListColumn> columns, PopupMenu popupMenu)
        {
            // Tree counterpart; the TreeListColumn overload of LoadColumnNameList matches columns
            // by Caption when toggled.
            BarSubItem bsiShowColumn = new BarSubItem { Caption = "显示列" };
            popupMenu.ItemLinks.Add(bsiShowColumn);

            LoadColumnNameList(bsiShowColumn, columns);
        }

        /// <summary>
        /// 增加调整所有列宽菜单
        /// </summary>
        public static void AddGridViewPopupMenuBastFitAllColumn(EditorContainer xtraControl, PopupMenu popupMenu, bool showShortcut)
        {
            // The Alt + W text is only a display hint on the menu item; no key binding is created
            // here.
            BarButtonItem itemBestFitAllColumns = new BarButtonItem { Caption = "调整所有列宽" };
            if (showShortcut)
            {
                itemBestFitAllColumns.ShortcutKeyDisplayString = "Alt + W";
            }
            // Best fit is applied to whichever control type was passed, and the new widths are
            // written to the layout file right after.
            itemBestFitAllColumns.ItemClick += (o, eventArgs) =>
            {
                if (xtraControl is GridControl gc && gc.MainView is GridView gv)
                {
                    gv.OptionsView.BestFitMaxRowCount = 50; // 避免数据太多时卡死
                    gv.BestFitColumns();
                    // Setting -1 lets later best-fit calls consider every row again.
                    gv.OptionsView.BestFitMaxRowCount = -1;
                }
                else if (xtraControl is TreeList tl)
                {
                    tl.BestFitColumns();
                }

                // Goes through the tag-based save, so nothing is written when the control has no
                // GridControlTag or no layout file.
                SaveGridControlLayout(xtraControl);
            };
            popupMenu.ItemLinks.Add(itemBestFitAllColumns);
        }

        /// <summary>
        /// 增加保存默认布局菜单
        /// </summary>
        public static void AddGridViewPopupMenuSaveDefLayout(EditorContainer xtraControl, PopupMenu popupMenu)
        {
            // Without a DefaultLayoutFile in the tag neither the save item nor the restore item is
            // added.
            GridControlTag tag = xtraControl.Tag as GridControlTag;
            if (tag == null) return;

            if (!string.IsNullOrEmpty(tag.DefaultLayoutFile))
            {
                BarButtonItem itemSaveDefLayout = new BarButtonItem { Caption = @"保存为默认布局" };
                itemSaveDefLayout.ItemClick += (o, eventArgs) =>
                {
                    SaveDefGridLayout(xtraControl);
                };

                // The true argument begins a new link group, which draws a separator above the
                // save item.
                popupMenu.ItemLinks.Add(itemSaveDefLayout, true);

                BarButtonItem itemRestoreDefLayout = new BarButtonItem { Caption = @"恢复字段默认布局" };
                itemRestoreDefLayout.ItemClick += (o, eventArgs) =>
                {
                    // After restoring, the ShowColumnDelegate stored in the tag, if any, runs so
                    // the owner can react to the changed column set.
                    RestoreDefGridLayout(xtraControl);
                    InvokeColumnDelegate(xtraControl);
                };
                popupMenu.ItemLinks.Add(itemRestoreDefLayout);
            }
        }

        /// <summary>
        /// 将GridView的字段填充到右键的子菜单中
        /// </summary>
        public static void LoadColumnNameList(BarSubItem bsiShowColumn, GridView gv)
        {
            // 将当前的显示顺序放入临时属性，供排序
            foreach (GridColumn column in gv.Columns)
            {
                // Each column's current VisibleIndex is stamped into a TBColumnFilterCondition on
                // its Tag, reusing an existing one so its filter settings are kept. This runs on
                // every menu opening, so the stamp always reflects the grid at that moment.
                int visibleIndex = column.VisibleIndex;

                // 已经有筛选条件的字段不做处理
                if (column.Tag is TBColumnFilterCondition filterCondition)
                {
                    filterCondition.VisibleIndex = visibleIndex;
                }
                else
                {
                    filterCondition = new TBColumnFilterCondition { EnableFilter = false, VisibleIndex = visibleIndex };
                    column.Tag = filterCondition;
                }
            }

            // Ordering by the stamped index lists columns as they appear in the grid; hidden
            // columns carry -1 and so come first. The cast cannot fail because the loop above gave
            // every column such a tag.
            IOrderedEnumerable<GridColumn> newOrderCols = gv.Columns.OrderBy(it => ((TBColumnFilterCondition)it.Tag).VisibleIndex);
            LoadColumnNameList(bsiShowColumn, newOrderCols);
        }

        /// <summary>
        /// 为GridView或BandedGridView(暂不支持）动态添加右键菜单来实现显示隐藏列的功能
        /// </summary>
        public static void LoadColumnNameList(BarSubItem bsiShowColumn, IEnumerable<GridColumn> gridColumns)
        {
            // Menu paging: showCount counts captioned columns and showCount / MaxShowItem picks
            // the nesting level. Items 1 to 19 go straight into the top submenu; item 20 gives
            // level 1, finds no level-1 submenu, and creates a "更多..." submenu under the top one;
            // items 21 to 39 reuse it; item 40 creates the next "更多..." inside that one, and so
            // on.
            int showCount = 0, index = 0;
            const int MaxShowItem = 20;
            // subItems[k] is the submenu for level k; it grows by one each time
            // AddToShowMoreColumns reports that it created a submenu.
            List<BarSubItem> subItems = new List<BarSubItem> { bsiShowColumn };

            foreach (GridColumn gc in gridColumns)
            {
                GridColumn gridColum = gc;
                // Columns without a caption are skipped and not counted toward paging.
                if (!string.IsNullOrEmpty(gc.Caption))
                {
                    showCount++;
                    RepositoryItemCheckEdit repositoryColumn = new RepositoryItemCheckEdit
                    {
                        Caption = gc.Caption,
                        GlyphAlignment = HorzAlignment.Near
                    };
                    // EditValue starts as the column's current visibility, so the check mark
                    // matches the grid when the menu opens.
                    var bbiColumnShow = new BarEditItem
                    {
                        Edit = repositoryColumn,
                        CanOpenEdit = false,
                        EditWidth = 160,
                        EditValue = gc.Visible
                    };
                    // The click toggles the check mark in code: a bool value is negated and a null
                    // value becomes false. The grid column is then toggled by FieldName and the
                    // tag's ShowColumnDelegate, if any, is called.
                    bbiColumnShow.ItemClick += (o, e) =>
                    {
                        bool val = false;
                        if (bbiColumnShow.EditValue != null && bbiColumnShow.EditValue is IComparable)
                        {
                            val = !(bool)bbiColumnShow.EditValue;
                        }
                        bbiColumnShow.EditValue = val;

                        SwitchColumnsVisible(gc.View.GridControl, new[] { gridColum.FieldName });

                        InvokeColumnDelegate(gc.View.GridControl);
                    };

                    index = showCount / MaxShowItem;
                    if (index > 0)
                    {
                        // bsiParent is the existing submenu for this level, or null so that
                        // AddToShowMoreColumns creates one under the previous level.
                        var bsiParent = subItems.Count > index ? subItems[index] : null;
                        if (AddToShowMoreColumns(bbiColumnShow, subItems[index - 1], ref bsiParent)) subItems.Add(bsiParent);
                    }
                    else
                    {
                        bsiShowColumn.ItemLinks.Add(bbiColumnShow);
                    }
                }

            }
        }

        /// <summary>
        /// 为TreeList动态添加右键菜单来实现显示隐藏列的功能
        /// </summary>
        public static void LoadColumnNameList(BarSubItem bsiShowColumn, IEnumerable<TreeListColumn> gridColumns)
        {
            int showCount = 0, index = 0;
            const int MaxShowItem = 20;
            List<BarSubItem> subItems = new List<BarSubItem> { bsiShowColumn };

            foreach (TreeListColumn gc in gridColumns)
            {
                TreeListColumn gridColum = gc;
                if (!string.IsNullOrEmpty(gc.Caption))
                {
                    // Unlike the grid path, a tag is created only when missing, so the stored
                    // VisibleIndex is the one seen the first time the menu was built and is not
                    // refreshed on later openings.
                    TBColumnFilterCondition filterCondition = gridColum.Tag as TBColumnFilterCondition;
                    if (filterCondition == null)
                    {
                        filterCondition = new TBColumnFilterCondition { EnableFilter = false, VisibleIndex = gc.VisibleIndex };
                        gridColum.Tag = filterCondition;
                    }

                    showCount++;
                    RepositoryItemCheckEdit repositoryColumn = new RepositoryItemCheckEdit
                    {
                        Caption = gc.Caption,
                        GlyphAlignment = HorzAlignment.Near
                    };
                    var bbiColumnShow = new BarEditItem
                    {
                        Edit = repositoryColumn,
                        CanOpenEdit = false,
                        EditWidth = 160,
                        EditValue = gc.Visible
                    };
                    bbiColumnShow.ItemClick += (o, e) =>
                    {
                        bool val = false;
                        if (bbiColumnShow.EditValue != null && bbiColumnShow.EditValue is IComparable)
                        {
                            val = !(bool)bbiColumnShow.EditValue;
                        }
                        bbiColumnShow.EditValue = val;

                        // Tree columns are looked up by Caption, so when two columns share a
                        // caption the first one is toggled.
                        SwitchColumnsVisible(gc.TreeList, new[] { gridColum.Caption });

                        InvokeColumnDelegate(gc.TreeList);
                    };

                    index = showCount / MaxShowItem;
                    if (index > 0)
                    {
                        var bsiParent = subItems.Count > index ? subItems[index] : null;
                        if (AddToShowMoreColumns(bbiColumnShow, subItems[index - 1], ref bsiParent)) subItems.Add(bsiParent);
                    }
                    else
                    {
                        bsiShowColumn.ItemLinks.Add(bbiColumnShow);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the item to the given "more" submenu, creating that submenu under parentSubItem
        /// when it is null. Returns true only when it created one, which tells the caller to append
        /// the new submenu to its level list.
        /// </summary>
        private static bool AddToShowMoreColumns(BarEditItem bbiColumnShow, BarSubItem parentSubItem,
            ref BarSubItem bsiShowColumnMore)
        {
            bool isNew = false;
            if (bsiShowColumnMore == null)
            {
                bsiShowColumnMore = new BarSubItem { Caption = @"更多..." };
                parentSubItem.ItemLinks.Add(bsiShowColumnMore);
                isNew = true;
            }

            bsiShowColumnMore.ItemLinks.Add(bbiColumnShow);
            return isNew;
        }
        #endregion

        /// <summary>
        /// Runs the ShowColumnDelegate held in the tag's Extra; a null control, a missing tag, or
        /// an Extra of another type does nothing.
        /// </summary>
        private static void InvokeColumnDelegate(EditorContainer gridControl)
        {
            if (gridControl == null) return;

            var tag = gridControl.Tag as GridControlTag;

            if (tag == null) return;

            var act = tag.Extra as ShowColumnDelegate;

            act?.Invoke();
        }



        /// <summary>
        /// 载入GridControl布局
        /// </summary>
        private static void GridControl_Load(object sender, EventArgs e)
        {
            // Restoring is skipped whenever SysGlobals.GetControlLoadedFlag returns true for the
            // sender.
            if (SysGlobals.GetControlLoadedFlag(sender)) return;

            // A sender that is not an EditorContainer becomes null, which RestoreLayout ignores.
            RestoreLayout(sender as EditorContainer);
        }

        /// <summary>
        /// 恢复GridControl布局
        /// </summary>
        /// <param name="gridControl"></param>
        private static void RestoreLayout(EditorContainer gridControl)
        {
            if (gridControl == null) return;

            GridControlTag tag = gridControl.Tag as GridControlTag;
            // The after-restore action runs only when restore was requested. It runs even after a
            // failed restore, because RestoreGridControlLayout catches and logs its own
            // exceptions.
            if (tag != null && tag.RestoreLayout)
            {
                RestoreGridControlLayout(gridControl);
                tag.AfterRestoreLayoutAction?.Invoke();
            }
        }

        /// <summary>
        /// GridView显示列宽度改变后保存布局
        /// </summary>
        private static void GridView_ColumnWidthChanged(object sender, ColumnEventArgs e)
        {
            // The sender may be the view or one of its columns; both resolve to the GridView
            // before its grid's layout is saved.
            GridView gv = sender as GridView;
            if (gv == null)
            {
                GridColumn gridColumn = sender as GridColumn;
                if (gridColumn != null)
                {
                    gv = gridColumn.View as GridView;
                }
            }

            if (gv == null) return;

            SaveGridControlLayout(gv.GridControl);
        }

        /// <summary>
        /// GridView显示列位置改变后保存布局
        /// </summary>
        private static void GridView_ColumnPositionChanged(object sender, EventArgs e)
        {
            // Same resolution as the width handler: a view or a column sender both lead to the
            // owning grid being saved.
            GridView gv = sender as GridView;
            if (gv == null)
            {
                GridColumn gridColumn = sender as GridColumn;
                if (gridColumn != null)
                {
                    gv = gridColumn.View as GridView;
                }
            }

            if (gv == null) return;

            SaveGridControlLayout(gv.GridControl);
        }

        private static void GridView_EndSorting(object sender, EventArgs e)
        {
            GridView gv = sender as GridView;
            if (gv == null) return;

            // 排序结束后选中首行，保证排序后显示最高或最低行情
            gv.ClearSelection();
            gv.SelectRow(0);
            gv.TopRowIndex = 0;
        }

        private static void GridView_MouseUp(object sender, MouseEventArgs e)
        {
            GridView gv = sender as GridView;
            if (gv == null) return;
            // Only left-button releases over the column header panel count; other clicks never
            // save the layout.
            if (e.Button != MouseButtons.Left) return;

            GridHitInfo hi = gv.CalcHitInfo(new Point(e.X, e.Y));
            if (!hi.InColumnPanel) return; // 只有点击表头时，才响应保存布局的操作

            // BeginInvoke posts the work to the control's message loop, so the save and the row
            // reset run after the grid has finished handling this mouse event and see its outcome,
            // such as a new sort order.
            gv.GridControl.BeginInvoke(new Action(() =>
            {
                SaveGridControlLayout(gv.GridControl);
                if (hi.Column != null)
                {
                    // The selection is reset only when the clicked column is among the sorted
                    // columns.
                    if (gv.SortedColumns.Contains(hi.Column))
                    {
                        // 排序结束后选中首行，保证排序后显示最高或最低行情
                        gv.ClearSelection();
                        gv.SelectRow(0);
                        gv.TopRowIndex = 0;
                    }
                }
            }));
        }

        /// <summary>
        /// 导出CSV文件
        /// </summary>
        public static void ExportCSVFile(this EditorContainer xtraControl, CsvExportOptionsEx csvEox, string defaultFileName)
        {
            // Only a GridControl whose main view is a GridView, or a TreeList, can be exported;
            // anything else returns before the dialog opens.
            GridView gridView = null;
            TreeList treeList = null;

            if (xtraControl is GridControl)
            {
                gridView = (xtraControl as GridControl).MainView as GridView;
            }
            else if (xtraControl is TreeList)
            {
                treeList = xtraControl as TreeList;
            }

            if (gridView == null && treeList == null) return;

            string fileName = defaultFileName;

            SaveFileDialog sfDialog = new SaveFileDialog
            {
                FileName = fileName,
                Filter = @"CSV文件|*.csv",
                DefaultExt = @"*.csv",
                RestoreDirectory = true
            };

            // Cancelling the dialog returns without touching any column.
            if (sfDialog.ShowDialog() != DialogResult.OK) return;

            try
            {
                fileName = sfDialog.FileName;

                // The export runs between SetIsIgnoreLayout(true) and SetIsIgnoreLayout(false);
                // the reset sits in finally so it also happens after a failure.
                xtraControl.SetIsIgnoreLayout(true);
                if (gridView != null)
                {
                    // 导出时显示所有隐藏的列，导出后再隐藏
                    Dictionary<string, GridColumn> visibleDict = new Dictionary<string, GridColumn>();
                    // Hidden columns are recorded by FieldName as they are shown, so exactly those
                    // are hidden again after the file is written and the CSV contains every
                    // column.
                    foreach (GridColumn gc in gridView.Columns)
                    {
                        if (!gc.Visible)
                        {
                            gc.Visible = true;
                            visibleDict.Add(gc.FieldName, gc);
                        }
                    }

                    try
                    {
                        // The inner finally hides the columns again even when Export throws; the
                        // exception then reaches the outer catch, which shows the message box.
                        gridView.Export(ExportTarget.Csv, fileName, csvEox);
                    }
                    finally
                    {
                        foreach (GridColumn gc in visibleDict.Values)
                        {
                            gc.Visible = false;
                        }
                    }
                }
                else
                {
                    // 导出时显示所有隐藏的列，导出后再隐藏
                    Dictionary<string, TreeListColumn> visibleDict = new Dictionary<string, TreeListColumn>();
                    // Same show-export-hide sequence for tree columns, with ExportToCsv as the
                    // writer.
                    foreach (TreeListColumn gc in treeList.Columns)
                    {
                        if (!gc.Visible)
                        {
                            gc.Visible = true;
                            visibleDict.Add(gc.FieldName, gc);
                        }
                    }

                    try
                    {
                        treeList.ExportToCsv(fileName, csvEox);
                    }
                    finally
                    {
                        foreach (TreeListColumn gc in visibleDict.Values)
                        {
                            gc.Visible = false;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure, a locked target file among them, ends in an error message box with
                // the exception text instead of propagating to the caller.
                ClientMessage.ShowMessage(@"错误", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Error, @"导出文件失败, 请检查是否有其他程序正在使用该文件！" + Environment.NewLine + ex.Message);
            }
            finally
            {
                xtraControl.SetIsIgnoreLayout(false);
            }
        }

        #region GridControl布局
        /// <summary>
        /// 保存GridControl布局至指定文件
        /// </summary>
        public static void SaveGridControlLayout(this EditorContainer gridControl)
        {
            // Resolution order: a SaveDisplayLayoutAction in the tag replaces the file save
            // entirely and runs even while IsIgnoreLayout is set; otherwise the save needs a
            // non-blank LayoutFile and IsIgnoreLayout false.
            if (gridControl == null) return;

            GridControlTag tag = gridControl.Tag as GridControlTag;
            if (tag == null) return;

            if (tag.SaveDisplayLayoutAction != null)
            {
                tag.SaveDisplayLayoutAction.Invoke();
                return;
            }

            if (string.IsNullOrWhiteSpace(tag.LayoutFile) || tag.IsIgnoreLayout) return;

            //保存布局
            SaveGridControlLayout(gridControl, tag.LayoutFile, tag.LayoutVersion);
        }

        /// <summary>
        /// 保存GridControl布局至指定文件，提供给布局管理模块
        /// </summary>
        /// <param name="xtraControl"></param>
        /// <param name="layoutFile"></param>
        /// <param name="layoutversion"></param>
        public static void SaveGridControlLayout(this EditorContainer xtraControl, string layoutFile, string layoutversion)
        {
            // dirPath stays empty when GetDirectoryName throws on a malformed path, so that case
            // is logged and skipped. A bare file name such as "a.xml" also yields an empty
            // directory and returns without saving.
            string dirPath = string.Empty;
            try
            {
                dirPath = Path.GetDirectoryName(layoutFile);
            }
            catch
            {
                Logger.Info("无效的布局文件路径:" + layoutFile);
            }

            // Saving from a disposed control is skipped.
            if (string.IsNullOrWhiteSpace(dirPath) || xtraControl.IsDisposed)
            {
                return;
            }

            // The folder is created on demand, so the first save into a new layout directory
            // works.
            if (!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }

            // Trees save with the layout version when one is given; grids always save the main
            // view's layout without a version.
            if (xtraControl is TreeList)
            {
                if (string.IsNullOrEmpty(layoutversion))
                    (xtraControl as TreeList).SaveLayoutToXml(layoutFile);
                else
                    (xtraControl as TreeList).SaveLayoutToXml(layoutFile, new OptionsLayoutBase { LayoutVersion = layoutversion });
            }
            else if (xtraControl is GridControl)
            {
                (xtraControl as GridControl).MainView?.SaveLayoutToXml(layoutFile);
            }
            // The written file is read back and cached under the same path, so the next restore of
            // this path uses these bytes rather than older cached ones.
            byte[] bytes = FileHelper.FileToMemoryStream(layoutFile);
            CacheLayoutStream(layoutFile, bytes);
        }

        /// <summary>
        /// 恢复GridControl布局自指定文件，提供给布局管理模块
        /// </summary>
        /// <param name="xtraControl"></param>
        /// <param name="layoutFile"></param>
        public static void RestoreGridControlLayout(this EditorContainer xtraControl, string layoutFile)
        {
            // Restores from an existing file only: there is no default fallback, no layout version
            // and no filter reset, and a missing file returns silently.
            try
            {
                if (!File.Exists(layoutFile)) return;
                xtraControl.SetIsIgnoreLayout(true);

                // 布局存入内存，再读入，优化加载布局速度
                MemoryStream mso = new MemoryStream(GetLayoutStream(layoutFile));
                mso.Flush();

                if (xtraControl is TreeList)
                {
                    (xtraControl as TreeList).RestoreLayoutFromStream(mso);
                }
                else if (xtraControl is GridControl)
                {
                    (xtraControl as GridControl).MainView.RestoreLayoutFromStream(mso);
                }

                // SetIsIgnoreLayout(false) is reached here on success and in the catch on failure,
                // so the flag is cleared either way.
                mso.Dispose();
                xtraControl.SetIsIgnoreLayout(false);
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a bad layout file does not stop the
                // caller.
                Logger.Error(ex.Message);
                xtraControl?.SetIsIgnoreLayout(false);
            }
        }

        /// <summary>
        /// 按表格配置恢复GridControl布局
        /// </summary>
        public static void RestoreGridControlLayout(this EditorContainer gridControl)
        {
            try
            {
                // Uses the tag's layout file, default name and version; exceptions are logged so
                // callers such as the Load handler carry on.
                if (gridControl == null) return;

                GridControlTag tag = gridControl.Tag as GridControlTag;
                if (tag == null) return;

                RestoreGridControlLayout(gridControl, tag.LayoutFile, tag.DefaultLayoutFile, tag.LayoutVersion);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }


        /// <summary>
        /// 恢复GridControl布局自指定文件，提供给布局管理模块
        /// </summary>
        /// <param name="xtraControl"></param>
        /// <param name="layoutFile"></param>
        /// <param name="defaultLayoutFile"></param>
        /// <param name="layoutversion"></param>
        public static void RestoreGridControlLayout(this EditorContainer xtraControl, string layoutFile, string defaultLayoutFile, string layoutversion)
        {
            try
            {
                // A missing user layout is first seeded from the shipped default, a relative path
                // built as Resources\Layout\{defaultLayoutFile}.xml; for a default name QuoteList
                // that is Resources\Layout\QuoteList.xml.
                if (!File.Exists(layoutFile))
                {
                    FileHelper.FileCopy(string.Format(@"{0}\{1}.xml", @"Resources\Layout", defaultLayoutFile), layoutFile, false);
                }

                // If neither the user file nor a copied default exists, the control keeps its
                // designed layout.
                if (!File.Exists(layoutFile)) return;

                xtraControl.SetIsIgnoreLayout(true);

                // 布局存入内存，再读入，优化加载布局速度
                MemoryStream mso = new MemoryStream(GetLayoutStream(layoutFile));
                mso.Flush();

                if (xtraControl is TreeList)
                {
                    //从布局文件获取TreeList的页列状态
                    Dictionary<string, object> columnDic = new Dictionary<string, object>((xtraControl as TreeList).Columns.Count);
                    // 保留列的Tag，原因是从布局文件读取tag时，存放的是对应的key值，无法对应枚举
                    foreach (TreeListColumn column in (xtraControl as TreeList).Columns)
                    {
                        // Only non-null Tags are kept, so a column whose Tag was null keeps
                        // whatever the restore gave it.
                        if (column.Tag != null)
                            columnDic[column.FieldName] = column.Tag;
                    }

                    //恢复页布局
                    if (string.IsNullOrEmpty(layoutversion))
                        (xtraControl as TreeList).RestoreLayoutFromStream(mso);
                    else
                        (xtraControl as TreeList).RestoreLayoutFromStream(mso, new OptionsLayoutBase { LayoutVersion = layoutversion });


                    //从布局文件获取TreeList的列状态
                    HashSet<string> distinctSet = new HashSet<string>();
                    // Columns are collected here and removed after the loop, because removing them
                    // inside the foreach would change the collection being enumerated.
                    List<TreeListColumn> needremove = new List<TreeListColumn>();

                    foreach (TreeListColumn column in (xtraControl as TreeList).Columns)
                    {
                        if (columnDic.ContainsKey(column.FieldName))
                        {
                            // Saved Tags are put back by FieldName before deduplication, so a
                            // field whose column is duplicated gets the Tag on each copy.
                            column.Tag = columnDic[column.FieldName];
                        }

                        //列可能会被恢复布局的时候恢复为两份，这里进行去重
                        if (distinctSet.Contains(column.FieldName))
                            needremove.Add(column);
                        else
                            distinctSet.Add(column.FieldName);

                    }
                    //删除重复的列
                    foreach (TreeListColumn column in needremove)
                    {
                        (xtraControl as TreeList).Columns.Remove(column);
                    }

                    (xtraControl as TreeList).ClearColumnsFilter();
                }
                else if (xtraControl is GridControl)
                {
                    (xtraControl as GridControl).MainView.RestoreLayoutFromStream(mso);
                    // After a grid restore the group panel is hidden again and filters are
                    // cleared, since the saved layout carries its own settings for both.
                    if ((xtraControl as GridControl).MainView is GridView gridView)
                    {
                        gridView.OptionsView.ShowGroupPanel = false;
                        gridView.ClearColumnsFilter();//RestoreLayoutFromStream方法会覆盖筛选条件，所以需要重新clear
                    }
                }

                mso.Dispose();

                xtraControl.SetIsIgnoreLayout(false);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                xtraControl?.SetIsIgnoreLayout(false);
            }
        }

        /// <summary>
        /// Returns the cached bytes when present. Otherwise it reads the file now and caches the
        /// bytes on a thread-pool task, so the caller gets them without waiting for the dictionary
        /// write. A null read is not cached, and the callers' new MemoryStream(null) then throws
        /// ArgumentNullException, which their catch blocks log.
        /// </summary>
        private static byte[] GetLayoutStream(string layoutName)
        {
            byte[] layoutBytes = null;
            // ContainsKey and the indexer are two separate reads; a concurrent AddOrUpdate between
            // them can only swap in newer bytes, since nothing here removes entries.
            if (layoutStreamDic.ContainsKey(layoutName) && layoutStreamDic[layoutName] != null)
            {
                layoutBytes = layoutStreamDic[layoutName];
            }
            else
            {
                layoutBytes = FileHelper.FileToMemoryStream(layoutName);
                Task.Run(() =>
                {
                    if (layoutBytes == null)
                    {
                        return;
                    }
                    CacheLayoutStream(layoutName, layoutBytes);
                });
            }

            return layoutBytes;
        }

        /// <summary>
        /// Inserts or overwrites with the given array, so the last writer for a path wins.
        /// </summary>
        private static void CacheLayoutStream(string layoutName, byte[] layoutBytes)
        {
            layoutStreamDic.AddOrUpdate(layoutName, layoutBytes, (key, value) => { return layoutBytes; });
        }
        /// <summary>
        /// 恢复GridControl布局自默认文件，提供给布局管理模块
        /// </summary>
        /// <param name="gridControl"></param>
        public static void RestoreDefGridLayout(EditorContainer gridControl)
        {
            try
            {
                // A control without a tag or without a default layout name is left unchanged.
                GridControlTag tag = gridControl.Tag as GridControlTag;
                if (tag == null) return;
                if (string.IsNullOrEmpty(tag.DefaultLayoutFile)) return;

                // 默认布局放在EXE的Resources\Layout\目录下
                string defaultLayoutFileName = string.Format(@"{0}\{1}.xml", @"Resources\Layout", tag.DefaultLayoutFile);

                // 用户保存的默认布局
                string saveFileName = string.Format(@"{0}\{1}.xml", SystemConfig.UserDefaultLayoutFilePath, tag.DefaultLayoutFile);

                // A default the user saved with SaveDefGridLayout takes precedence over the
                // shipped one.
                if (File.Exists(saveFileName))
                {
                    defaultLayoutFileName = saveFileName;
                }

                // The current layout file is deleted and replaced by a copy of the chosen default,
                // so later loads also start from the default.
                FileHelper.DeleteFile(tag.LayoutFile);
                FileHelper.FileCopy(defaultLayoutFileName, tag.LayoutFile, false);                      //布局恢复后，复制到新的布局文件
                // The default's bytes are cached under the layout path itself, so the restore
                // below reads the default rather than the stale cache entry that path already had.
                byte[] bytes = FileHelper.FileToMemoryStream(defaultLayoutFileName);                     //缓存默认布局
                CacheLayoutStream(tag.LayoutFile, bytes);

                // Restoring through the tag also resets filters and, for trees, restores Tags and
                // removes duplicate columns, just as a load-time restore does.
                RestoreGridControlLayout(gridControl);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// 保存GridControl布局至默认文件
        /// </summary>
        /// <param name="xtraControl"></param>
        public static void SaveDefGridLayout(EditorContainer xtraControl)
        {
            try
            {
                // Writes the current layout to
                // {UserDefaultLayoutFilePath}\{DefaultLayoutFile}.xml, the place
                // RestoreDefGridLayout looks first, and caches it under that path; the tag's own
                // LayoutFile is not touched. A missing tag or default name does nothing, and
                // errors are logged.
                GridControlTag tag = xtraControl.Tag as GridControlTag;
                if (tag == null) return;
                if (string.IsNullOrEmpty(tag.DefaultLayoutFile)) return;

                // 用户保存的默认布局
                string saveFileName = string.Format(@"{0}\{1}.xml", SystemConfig.UserDefaultLayoutFilePath, tag.DefaultLayoutFile);

                SaveGridControlLayout(xtraControl, saveFileName, tag.LayoutVersion);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }
        #endregion

        #region 处理TreeList事件
        private static void TreeList_PopupMenuShowing(object sender, DevExpress.XtraTreeList.PopupMenuShowingEventArgs e)
        {
            TreeList tree = sender as TreeList;

            // 菜单项为空或者表控件为空，则返回
            if (e.Menu == null || tree == null) return;

            // 清除原有的任何菜单项
            e.Menu.Items.Clear();

            // The hit is computed from e.Point: cells, footer and total-summary areas get no
            // custom menu, while the column header and blank space do.
            TreeListHitInfo info = tree.CalcHitInfo(e.Point);

            // 空行不需要弹出
            if (info.HitInfoType == HitInfoType.Cell || info.HitInfoType == HitInfoType.Footer ||
                info.HitInfoType == HitInfoType.TotalSummary) return;

            GridControlTag tag = tree.Tag as GridControlTag;
            if (tag == null) return;

            BarManager barManager = tag.Tag as BarManager;
            if (barManager == null) return;

            PopupMenu popupMenu = new PopupMenu { Manager = barManager };

            // Tree columns go through the TreeListColumn overload, whose toggles match columns by
            // Caption.
            AddGridViewPopupMenuShowColumns(tree.Columns.ToList(), popupMenu);
            AddGridViewPopupMenuBastFitAllColumn(tree, popupMenu, false);
            AddGridViewPopupMenuSaveDefLayout(tree, popupMenu);

            popupMenu.ShowPopup(tree.PointToScreen(e.Point));
        }

        private static void TreeList_ColumnPositionChanged(object sender, EventArgs e)
        {
            // Width, position and filter events all arrive here and end in one layout save.
            HandleColumnChangeEvent(sender);
        }

        /// <summary>
        /// The sender is a column when a column property changed, otherwise the tree itself; either
        /// way the owning tree's layout is saved.
        /// </summary>
        private static void HandleColumnChangeEvent(object sender)
        {
            TreeList treeList = null;

            TreeListColumn column = sender as TreeListColumn; // 列属性改变
            if (column != null)
            {
                treeList = column.TreeList;
            }
            else
            {
                treeList = sender as TreeList;
            }

            if (treeList == null) return;

            SaveGridControlLayout(treeList);
        }
        #endregion
        #endregion

        #region 处理GridView手动点击行或列事件
        /// <summary>
        /// 判断鼠标位置是否在GridView行或列中
        /// </summary>
        /// <param name="gridControl"></param>
        /// <param name="rowHandle">获取GridView的行号</param>
        /// <param name="column">列所在的GridView列号</param>
        /// <returns></returns>
        public static bool IsGridConrol(GridControl gridControl, ref int rowHandle, ref GridColumn column)
        {
            // Uses the mouse position at the time of the call, not an event point. Returns true
            // over a data row or a column header; on a header rowHandle becomes -1 and column is
            // the header's column. When false, rowHandle and column keep their incoming values.
            bool sucess = false;
            // 左键点击
            System.Drawing.Point pt = gridControl.PointToClient(Control.MousePosition);

            // 找出当前鼠标点击的位置信息，如列名，行位置，单元格的边框位置等辅助信息。
            GridHitInfo info = (GridHitInfo)gridControl.MainView.CalcHitInfo(pt);
            if (info.InRow || info.InColumn)
            {
                // 获取行号
                rowHandle = info.InRow ? info.RowHandle : -1;

                // 获取列名
                column = info.Column;
                sucess = true;
            }

            return sucess;
        }

        /// <summary>
        /// 左键单击GridView的checkbox列是否成功
        /// </summary>
        public static bool ClickGridCheckBox(GridView gridView, string fieldName, bool currentStatus)
        {
            // Only a click on the header of the named column counts; other positions and a null
            // view return false.
            if (gridView != null)
            {
                // 左键点击
                System.Drawing.Point pt = gridView.GridControl.PointToClient(Control.MousePosition);

                // 找出当前鼠标点击的位置信息，如列名，行位置，单元格的边框位置等辅助信息。
                GridHitInfo info = gridView.CalcHitInfo(pt);

                if (info.InColumn && info.Column != null && info.Column.FieldName == fieldName)
                {
                    for (int i = 0; i < gridView.RowCount; i++)
                    {
                        // Writes !currentStatus into the field for row handles 0 to RowCount - 1:
                        // with currentStatus true every row becomes false. Nothing is stored here,
                        // so the caller must keep and flip currentStatus itself.
                        gridView.SetRowCellValue(i, fieldName, !currentStatus);
                    }
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 鼠标是否在表格中某列
        /// </summary>
        public static bool InColumn(GridView gridView, System.Drawing.Point pt, string fieldName)
        {
            bool res = false;

            // 找出当前鼠标点击的位置信息，如列名，行位置，单元格的边框位置等辅助信息。
            GridHitInfo info = gridView.CalcHitInfo(pt);
            // info.Column is read only after InColumn is true; a header hit on a different field
            // returns false.
            if (info != null && info.InColumn && info.Column.FieldName == fieldName)
            {
                res = true;
            }

            return res;
        }
        #endregion

        #region 对Grid控件的字段加载
        /// <summary>
        /// 切换指定字段名的列的显示状态
        /// </summary>
        public static void SwitchColumnsVisible(GridControl gridControl, string[] columnNames)
        {
            // Only the first column whose FieldName is in columnNames is toggled, even when
            // several names are passed; no match returns without saving.
            ColumnView cv = gridControl.MainView as GridView;
            // orderedCols is a lazy query, evaluated only when a hidden column has to be appended
            // at the end.
            IOrderedEnumerable<GridColumn> orderedCols = cv.Columns.OrderBy(it => it.VisibleIndex);
            IEnumerable<GridColumn> columns = cv.Columns.Where(it => columnNames.Contains(it.FieldName));
            if (columns == null || columns.Count() <= 0) return;

            GridColumn firstColumn = columns.FirstOrDefault();
            if (firstColumn.Tag is TBColumnFilterCondition filterCondition)
            {
                // Showing a hidden column: a stored VisibleIndex other than -1 puts it back at
                // that position, which shows it; -1 makes it visible and places it one past the
                // last column in VisibleIndex order. LoadColumnNameList stamps -1 on grid columns
                // that are hidden when the menu opens, so a column switched on from that menu
                // takes the -1 branch.
                if (firstColumn.Visible == false)
                {
                    if (filterCondition.VisibleIndex != -1)
                    {
                        firstColumn.VisibleIndex = filterCondition.VisibleIndex;
                    }
                    else
                    {
                        firstColumn.Visible = true;
                        firstColumn.VisibleIndex = orderedCols.Last().VisibleIndex + 1;
                    }
                }
                else
                {
                    // Hiding only flips Visible; the stored index is left as it was.
                    firstColumn.Visible = !firstColumn.Visible;
                }
            }
            else
            {
                firstColumn.Visible = !firstColumn.Visible;
            }

            // Every toggle, show or hide, ends in a layout save.
            SaveGridControlLayout(gridControl);
        }

        /// <summary>
        /// 切换指定标题的列的显示状态
        /// </summary>
        public static void SwitchColumnsVisible(TreeList treeList, string[] columnNames)
        {
            // Tree version matches by Caption instead of FieldName. Its stored index comes from
            // when the tag was first created, so a position other than -1 recorded then is reused
            // when the column is shown again.
            IOrderedEnumerable<TreeListColumn> orderedCols = treeList.Columns.OrderBy(it => it.VisibleIndex);
            IEnumerable<TreeListColumn> columns = treeList.Columns.Where(it => columnNames.Contains(it.Caption));

            if (columns == null || columns.Count() <= 0) return;

            TreeListColumn firstColumn = columns.FirstOrDefault();
            if (firstColumn.Tag is TBColumnFilterCondition filterCondition)
            {
                if (firstColumn.Visible == false)
                {
                    if (filterCondition.VisibleIndex == -1)
                    {
                        firstColumn.Visible = true;
                        firstColumn.VisibleIndex = orderedCols.Last().VisibleIndex + 1;
                    }
                    else
                    {
                        firstColumn.VisibleIndex = filterCondition.VisibleIndex;
                    }
                }
                else
                {
                    firstColumn.Visible = !firstColumn.Visible;
                }
            }
            else
            {
                firstColumn.Visible = !firstColumn.Visible;
            }

            // The tree's layout is saved after each toggle, as for grids.
            SaveGridControlLayout(treeList);
        }
        #endregion
        #region 类型转化
        /// <summary>
        /// Builds a sort list in the view's sort priority order: a Price column descending then a
        /// Code column ascending gives "Price DESC, Code ASC"; a view with no sorted columns gives
        /// an empty string.
        /// </summary>
        public static string GetSortExpression(GridView gridView)
        {
            string strSort = string.Empty;

            foreach (GridColumn gc in gridView.SortedColumns)
            {
                if (gc.SortOrder != ColumnSortOrder.None)
                {
                    if (!string.IsNullOrEmpty(strSort))
                    {
                        strSort += ", ";
                    }
                    // The separator goes in before every entry except the first, so the result
                    // never starts or ends with a comma.
                    strSort += string.Format("{0} {1}", gc.FieldName, gc.SortOrder == ColumnSortOrder.Descending ? "DESC" : "ASC");
                }
            }
            return strSort;
        }

        /// <summary>
        /// 获取Grid的数据源
        /// </summary>
        public static System.Data.DataTable GetDataTable<T>(GridView gridView)
        {
            // The first column, "DataObject" of type T, holds each row object; then one column per
            // distinct FieldName, typed by the grid column's ColumnType. A FieldName already
            // present, including "DataObject", is not added twice.
            System.Data.DataTable dt = new System.Data.DataTable();
            string dataObjectName = "DataObject";
            dt.Columns.Add(dataObjectName, typeof(T));
            List<GridColumn> cols = gridView.Columns.ToList();
            foreach (GridColumn col in cols)
            {
                if (!dt.Columns.Contains(col.FieldName))
                {
                    dt.Columns.Add(col.FieldName, col.ColumnType);
                }
            }

            // Rows are taken by handle 0 to RowCount - 1, so the table follows the view's current
            // filtering and sorting rather than the whole data source.
            for (int i = 0; i < gridView.RowCount; i++)
            {
                System.Data.DataRow row = dt.NewRow();
                row[dataObjectName] = gridView.GetRow(i);
                foreach (GridColumn col in cols)
                {
                    row[col.FieldName] = gridView.GetRowCellValue(i, col.FieldName);
                }
                dt.Rows.Add(row);
            }
            return dt;
        }

        /// <summary>
        /// 转换对齐方式
        /// </summary>
        public static HorzAlignment ConvertHAligment(EHeaderHorzAlignment headerHorzAlignment)
        {
            // Values without a case map to HorzAlignment.Default.
            HorzAlignment ha = HorzAlignment.Default;
            switch (headerHorzAlignment)
            {
                case EHeaderHorzAlignment.Center:
                    ha = HorzAlignment.Center;
                    break;
                case EHeaderHorzAlignment.Near:
                    ha = HorzAlignment.Near;
                    break;
                case EHeaderHorzAlignment.Far:
                    ha = HorzAlignment.Far;
                    break;
            }

            return ha;
        }

        /// <summary>
        /// 转换到Grid的固定样式
        /// </summary>
        public static FixedStyle ConvertFixedStyle(EFixedStyle fixedStyle)
        {
            // Values without a case map to FixedStyle.None.
            FixedStyle fs = FixedStyle.None;
            switch (fixedStyle)
            {
                case EFixedStyle.None:
                    fs = FixedStyle.None;
                    break;
                case EFixedStyle.Left:
                    fs = FixedStyle.Left;
                    break;
                case EFixedStyle.Right:
                    fs = FixedStyle.Right;
                    break;
            }

            return fs;
        }

        /// <summary>
        /// Detaches the handlers InitGridControl attached; the Tag and the view options stay as
        /// they are. Removing a handler that was never attached has no effect, so this can run more
        /// than once.
        /// </summary>
        public static void ClearEventHandle(this GridControl gridControl)
        {
            if (gridControl == null) return;

            GridView gv = gridControl.MainView as GridView;

            gridControl.Load -= GridControl_Load;

            if (gv != null)
            {
                gv.PopupMenuShowing -= GridView_PopupMenuShowing;
                gv.ColumnWidthChanged -= GridView_ColumnWidthChanged;
            }

            if (gridControl.MainView is ColumnView cv)
            {
                cv.ColumnPositionChanged -= GridView_ColumnPositionChanged;
                cv.MouseUp -= GridView_MouseUp;
            }
        }

        /// <summary>
        /// 创建GridColumn对象
        /// </summary>
        public static GridColumn CreateGridColumn(string fieldname, string caption, int visibleindex, int width)
        {
            // Name is "col" plus the field name, so field Price gives "colPrice"; the header text
            // is centered and the column can be neither edited nor moved.
            GridColumn col = new GridColumn
            {
                Caption = caption,
                FieldName = fieldname,
                Name = string.Format("col{0}", fieldname),
                Visible = true,
                VisibleIndex = visibleindex++,
                Width = width,
                OptionsColumn =
                {
                    AllowEdit = false,
                    AllowMove = false,
                    ReadOnly = true
                },
                AppearanceHeader =
                {
                    TextOptions =
                    {
                        HAlignment = HorzAlignment.Center
                    },
                    Options =
                    {
                        UseTextOptions = true
                    }
                }
            };

            return col;
        }

        /// <summary>
        /// 创建GridColumn对象
        /// </summary>
        public static GridColumn CreateGridColumnOnRpt(string fieldname, string caption, int visibleindex, int width)
        {
            // Same settings as CreateGridColumn, plus sorting, the auto-filter row and the filter
            // menu are all turned off for the column.
            GridColumn col = new GridColumn
            {
                Caption = caption,
                FieldName = fieldname,
                Name = string.Format("col{0}", fieldname),
                Visible = true,
            };

            col.VisibleIndex = visibleindex++;
            col.Width = width;
            col.OptionsColumn.AllowEdit = false;
            col.OptionsColumn.AllowMove = false;
            col.OptionsColumn.ReadOnly = true;
            col.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            col.AppearanceHeader.Options.UseTextOptions = true;
            col.OptionsColumn.AllowSort = DefaultBoolean.False;
            col.OptionsFilter.AllowAutoFilter = false;
            col.OptionsFilter.AllowFilter = false;

            return col;
        }

        /// <summary>
        /// 创建GridColumn对象
        /// </summary>
        public static GridColumn CreateGridColumn(string fieldname, string caption, int visibleindex, int width, bool allowedit, HorzAlignment horzAlignment)
        {
            // allowedit drives AllowEdit, AllowFocus and the inverse of ReadOnly together, so a
            // read-only column cannot take focus either; cell text uses the given alignment while
            // the header stays centered.
            GridColumn col = new GridColumn
            {
                Caption = caption,
                FieldName = fieldname,
                Name = string.Format("col{0}", fieldname),
                Visible = true,
            };

            col.VisibleIndex = visibleindex++;
            col.Width = width;
            col.OptionsColumn.AllowEdit = allowedit;
            col.OptionsColumn.AllowFocus = allowedit;
            col.OptionsColumn.AllowMove = false;
            col.OptionsColumn.ReadOnly = !allowedit;
            col.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            col.AppearanceHeader.Options.UseTextOptions = true;
            col.AppearanceCell.TextOptions.HAlignment = horzAlignment;
            col.AppearanceCell.Options.UseTextOptions = true;

            return col;
        }

        /// <summary>
        /// 创建GridColumn对象
        /// </summary>
        public static GridColumn CreateGridColumn(string fieldname, string caption, int visibleindex, int width, bool allowedit, HorzAlignment horzAlignment, string displayFormat)
        {
            GridColumn col = new GridColumn
            {
                Caption = caption,
                FieldName = fieldname,
                Name = string.Format("col{0}", fieldname),
                Visible = true,
            };

            col.VisibleIndex = visibleindex++;
            col.Width = width;
            // displayFormat is always applied as a numeric format string: "N2" shows 1234.5 as
            // 1,234.50 under an English culture.
            col.DisplayFormat.FormatString = displayFormat;
            col.DisplayFormat.FormatType = FormatType.Numeric;
            col.OptionsColumn.AllowEdit = allowedit;
            col.OptionsColumn.AllowFocus = allowedit;
            col.OptionsColumn.AllowMove = false;
            col.OptionsColumn.ReadOnly = !allowedit;
            col.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            col.AppearanceHeader.Options.UseTextOptions = true;
            col.AppearanceCell.TextOptions.HAlignment = horzAlignment;
            col.AppearanceCell.Options.UseTextOptions = true;

            return col;
        }

        /// <summary>
        /// 清除GridView字段的筛选与排序
        /// </summary>
        public static GridColumn ClearGridColumnSortAndFilter(GridColumn gridColumn)
        {
            gridColumn.OptionsFilter.AllowFilter = false;  //默认不能通过自动筛选菜单（鼠标悬浮于行首的时候显示）
            gridColumn.OptionsColumn.AllowSort = DefaultBoolean.False;  //默认不能通过点击列名进行排序
            // Returns the same column so the call can be chained.
            return gridColumn;
        }

        /// <summary>
        /// Applies view options like InitGridControl's without wiring any event or Tag, adds the
        /// shared selection color and row-select mode, turns the column menu off, and copies to the
        /// clipboard without column headers.
        /// </summary>
        public static void InitGridViewOptions(this GridView viewOutput)
        {
            viewOutput.OptionsDetail.EnableMasterViewMode = false;
            viewOutput.Appearance.Row.Options.UseForeColor = true;
            viewOutput.OptionsMenu.EnableColumnMenu = false;

            viewOutput.OptionsView.ShowIndicator = false;
            viewOutput.OptionsSelection.MultiSelect = true;
            viewOutput.OptionsView.ColumnAutoWidth = false;
            viewOutput.OptionsView.ShowGroupPanel = false;
            viewOutput.FixedLineWidth = 1;
            viewOutput.OptionsBehavior.Editable = false;
            viewOutput.OptionsBehavior.ReadOnly = true;
            viewOutput.OptionsBehavior.KeepFocusedRowOnUpdate = true;
            viewOutput.OptionsBehavior.ImmediateUpdateRowPosition = false;
            viewOutput.OptionsFind.AllowFindPanel = false;
            viewOutput.OptionsSelection.EnableAppearanceHideSelection = false;
            viewOutput.OptionsSelection.EnableAppearanceFocusedCell = false;

            // 产品要求修改选中行的颜色
            viewOutput.Appearance.SelectedRow.BackColor = Color.FromArgb(64, 1, 115, 199);
            // The focused row and cell reuse the selected-row color, and the focused cell keeps
            // the row's normal text color, so focus and selection look alike.
            viewOutput.Appearance.FocusedRow.BackColor = viewOutput.Appearance.SelectedRow.BackColor;
            viewOutput.Appearance.FocusedCell.BackColor = viewOutput.Appearance.FocusedRow.BackColor;
            viewOutput.Appearance.FocusedCell.ForeColor = viewOutput.Appearance.Row.ForeColor;

            viewOutput.OptionsBehavior.ReadOnly = false;
            viewOutput.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
            viewOutput.OptionsClipboard.CopyColumnHeaders = DefaultBoolean.False;
        }

        /// <summary>
        /// The source row of a row that an instant-feedback grid hands out as a read-only proxy;
        /// any other row is returned as it is.
        /// </summary>
        public static object SourceRow(object row)
        {
            ReadonlyThreadSafeProxyForObjectFromAnotherThread proxy = row as ReadonlyThreadSafeProxyForObjectFromAnotherThread;
            // Rows of any other type, and null, pass through unchanged.
            return proxy != null ? proxy.OriginalRow : row;
        }

        /// <summary>
        /// 刷新GridView的数据源(适用于服务器模式，如果在PLinqInstantFeedbackSource调用BeginUpdate、EndUpdate而刷新gridview则不需使用该函数)
        /// 处理GridView当前行选中的行引用丢失问题
        /// </summary>
        /// <param name="gridView">GridView</param>
        /// <param name="rowCount">行总数</param>
        /// <param name="pLinqInstantFeedbackSource"></param>
        public static void HandleGridRefreshOnServerMode(GridView gridView, int rowCount, PLinqInstantFeedbackSource pLinqInstantFeedbackSource)
        {
            // 获得当前焦点数据行
            int focusedRowHandle = gridView.FocusedRowHandle;
            // The focused handle is clamped to the last row of the new count: rowCount 10 with
            // focus on 12 gives 9; rowCount 0 gives -1, and focus is then left to the refresh.
            if (rowCount <= focusedRowHandle)
            {
                focusedRowHandle = rowCount - 1;
            }

            // 获得当前已经选中的行
            int[] selectedRows = gridView.GetSelectedRows();

            // 刷新数据
            pLinqInstantFeedbackSource.Refresh();

            // 设置焦点行
            if (focusedRowHandle >= 0)
            {
                gridView.FocusedRowHandle = focusedRowHandle;
            }

            // 设置选择行
            gridView.BeginSelection();
            // Old selected handles at or beyond rowCount are dropped; the rest are reselected by
            // handle, not by data, so they mark whatever rows now sit at those positions.
            foreach (int row in selectedRows)
            {
                if (row < rowCount)
                {
                    gridView.SelectRow(row);
                }
            }
            // 确保选中焦点行
            gridView.SelectRow(gridView.FocusedRowHandle);
            // The selection changes made since BeginSelection are applied together here.
            gridView.EndSelection();
        }

        /// <summary>
        /// 隐藏Grid所有的可控列
        /// </summary>
        public static void HideGridAllColumns(this GridView gridView)
        {
            // Columns fixed to the left or right stay visible; every other column is hidden.
            foreach (GridColumn col in gridView.Columns)
            {
                if (col.Fixed == FixedStyle.None)
                {
                    col.Visible = false;
                }
            }
        }

        /// <summary>
        /// 设置自动设置列位置
        /// </summary>
        /// <param name="col">待设置的列</param>
        /// <param name="index">-1表示显示在当前最后，0-N是显示在对应的位置</param>
        public static void SetGridColVisible(this GridColumn col, int index, string caption = "")
        {
            // A negative index leaves VisibleIndex unchanged, and an empty caption leaves the
            // caption unchanged.
            if (index >= 0)
            {
                col.VisibleIndex = index;
            }

            if (!string.IsNullOrEmpty(caption))
            {
                col.Caption = caption;
            }
        }

        /// <summary>
        /// 在列头中间画复选框(全选), 返回复选框所占区域
        /// </summary>
        public static Rectangle DrawCheckBox(this CustomDrawEventArgs e, bool isChecked)
        {
            // The glyph is centered in e.Bounds with integer division: bounds 100 by 24 and a 13
            // by 13 glyph give offsets 43 and 5. The returned rectangle is where the box was
            // drawn, for hit-testing later clicks.
            Size size = CheckBoxRenderer.GetGlyphSize(e.Graphics, System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
            Rectangle rect = new Rectangle(e.Bounds.X + (e.Bounds.Width - size.Width) / 2, e.Bounds.Y + (e.Bounds.Height - size.Height) / 2, size.Width, size.Height);
            CheckBoxRenderer.DrawCheckBox(e.Graphics, rect.Location, isChecked ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
            return rect;
        }

        public static TreeListColumn CreateTreeColumn(string filename, string caption, int visibleindex, int width, bool allowedit, HorzAlignment horzAlignment)
        {
            // Name is "col" plus the field name; editing and read-only follow allowedit, moving is
            // blocked, and cell text uses the given alignment.
            TreeListColumn col = new TreeListColumn
            {
                Caption = caption,
                FieldName = filename,
                Name = string.Format("col{0}", filename),
                OptionsColumn =
                {
                    AllowEdit = allowedit,
                    ReadOnly = !allowedit,
                    AllowMove = false
                },
                Visible = true
            };

            col.VisibleIndex = visibleindex++;
            col.Width = width;
            col.AppearanceCell.TextOptions.HAlignment = horzAlignment;
            col.AppearanceCell.Options.UseTextOptions = true;

            return col;
        }

        /// <summary>
        /// Display-only tree setup without Tag or events: right-click does not select nodes, column
        /// and footer menus are off, and the summary footer is hidden.
        /// </summary>
        public static void InitTreeListOptions(TreeList tree)
        {
            tree.OptionsBehavior.ReadOnly = true;
            tree.OptionsView.AutoWidth = false;
            tree.OptionsSelection.KeepSelectedOnClick = false;
            tree.OptionsSelection.MultiSelectMode = TreeListMultiSelectMode.RowSelect;
            tree.OptionsSelection.MultiSelect = true;
            tree.OptionsSelection.EnableAppearanceFocusedCell = false;
            tree.OptionsSelection.SelectNodesOnRightClick = false;
            tree.OptionsMenu.EnableColumnMenu = false;
            tree.OptionsMenu.EnableFooterMenu = false;
            tree.OptionsView.ShowIndicator = false;
            tree.OptionsView.ShowSummaryFooter = false;
            tree.OptionsBehavior.AutoScrollOnSorting = false;
        }
        #endregion

        /// <summary>
        /// 创建工具菜单子项
        /// </summary>
        public static BarButtonItem CreateBarButtonMenuItem(string caption, string shortcutKeyDisplayString = null,
            string hint = null)
        {
            // The name is POPMENU_ITEM followed by the caption's hash code, which is how
            // ClearPopupMenuItem later finds items built here; equal captions produce equal names.
            var item = new BarButtonItem
            {
                Name = string.Format("{0}{1}", POPMENU_ITEM, caption.GetHashCode()),
                Caption = caption,
                ShortcutKeyDisplayString = shortcutKeyDisplayString,
                Hint = hint
            };

            return item;
        }

        public static ToolStripMenuItem CreateMenuItem(string caption, string shortcutKeyDisplayString = null, string hint = null)
        {
            // ToolStrip counterpart with the same naming scheme; ClearPopupMenuItem only scans a
            // BarManager's items, so it does not remove these.
            var item = new ToolStripMenuItem
            {
                Name = string.Format("{0}{1}", POPMENU_ITEM, caption.GetHashCode()),
                Text = caption,
                ShortcutKeyDisplayString = shortcutKeyDisplayString,
                ToolTipText = hint,
            };

            return item;
        }

        /// <summary>
        /// 创建工具菜单子项
        /// </summary>
        public static BarSubItem CreateBarSubMenuItem(string caption)
        {
            // Submenu named with the POPMENU_ITEM scheme so ClearPopupMenuItem can remove it with
            // the other generated items.
            var item = new BarSubItem
            {
                Name = string.Format("{0}{1}", POPMENU_ITEM, caption.GetHashCode()),
                Caption = caption
            };
            return item;
        }

        /// <summary>
        /// 创建工具菜单Edit子项
        /// </summary>
        public static BarEditItem CreateBarEditMenuItem(string caption, object editValue)
        {
            RepositoryItemCheckEdit repositoryColumn = new RepositoryItemCheckEdit
            {
                Caption = caption,
                GlyphAlignment = HorzAlignment.Near
            };
            // EditValue sets the initial check state; CanOpenEdit is false, so the value has to be
            // changed in code on click, as the column toggles in LoadColumnNameList do.
            var item = new BarEditItem
            {
                Name = string.Format("{0}{1}", POPMENU_ITEM, caption.GetHashCode()),
                Edit = repositoryColumn,
                CanOpenEdit = false,
                EditValue = editValue,
                EditWidth = 60
            };
            return item;
        }

        /// <summary>
        /// 创建工具菜单CheckBox子项
        /// </summary>
        public static ToolStripMenuItem CreateBarCheckMenuItem(string caption, bool isChecked, object tag = null, int groupIndex = 0)
        {
            // Check state and Tag come from the arguments; the name follows the POPMENU_ITEM
            // scheme.
            ToolStripMenuItem item = new ToolStripMenuItem
            {
                Name = string.Format("{0}{1}", POPMENU_ITEM, caption.GetHashCode()),
                Text = caption,
                Checked = isChecked,
                Tag = tag,
            };

            return item;
        }

        /// <summary>
        /// 清除PopupMenu以前动态生成的菜单项
        /// </summary>
        public static void ClearPopupMenuItem(PopupMenu popupMenu)
        {
            // Matching items are gathered first and removed afterwards, because removing from
            // Manager.Items while the foreach walks it would break the enumeration.
            List<BarItem> menus = new List<BarItem>();

            // 收集菜单
            foreach (BarItem menuItem in popupMenu.Manager.Items)
            {
                if (menuItem.Name.StartsWith(POPMENU_ITEM))
                {
                    menus.Add(menuItem);
                }
            }

            // 清除菜单
            menus.ForEach(x =>
            {
                // Each item is taken out of the manager, then its two appearance objects and the
                // item itself are disposed.
                popupMenu.Manager.Items.Remove(x);
                x.ItemAppearance.Dispose();
                x.ItemInMenuAppearance.Dispose();
                x.Dispose();
            });

            // ClearLinks then empties the menu of every link, including links to items this method
            // did not remove.
            popupMenu.ClearLinks();
        }
        /// <summary>
        /// 添加到自定义行情右键菜单的菜单项
        /// </summary>
        /// <param name="popupMenu">右键菜单</param>
        /// <param name="addToCustomQuote">点击添加动作</param>
        /// <param name="excludeIDList">排除行情的列表，不传为不排除</param>
        /// <returns>菜单项生成成功返回true，否则返回false</returns>
        public static bool LoadCustomQuoteMenuItem(PopupMenu popupMenu, Action<CustomQuoteItem> addToCustomQuote, List<string> excludeIDList = null)
        {
            // The groups are fetched once without exclusions only to decide whether to add the
            // submenu at all; with no groups nothing is added and false is returned.
            List<CustomQuoteGroup> customQuoteGroups = CustomQuoteHelper.GetMenuCustomQuoteGroupList(null);
            if (customQuoteGroups.Count <= 0) return false;

            BarSubItem barAddToCustomQuote = CreateBarSubMenuItem("添加到自定义行情");
            // The true argument starts a new link group, separating the submenu from earlier
            // items.
            popupMenu.ItemLinks.Add(barAddToCustomQuote, true);

            // Filling is left to the BarSubItem overload, which fetches the groups again, this
            // time with the exclusions.
            return LoadCustomQuoteMenuItem(barAddToCustomQuote, addToCustomQuote, excludeIDList);
        }

        /// <summary>
        /// 添加到自定义行情菜单项
        /// </summary>
        /// <param name="itemAddToCustomQuote">添加到自定义行情菜单项</param>
        /// <param name="addToCustomQuote">点击添加动作</param>
        /// <param name="excludeIDList">排除行情的列表，不传为不排除</param>
        /// <returns>菜单项生成成功返回true，否则返回false</returns>
        public static bool LoadCustomQuoteMenuItem(BarSubItem itemAddToCustomQuote, Action<CustomQuoteItem> addToCustomQuote, List<string> excludeIDList = null)
        {
            // Existing links are cleared first, so the same submenu can be rebuilt each time the
            // menu opens without duplicates.
            itemAddToCustomQuote.ItemLinks.Clear();

            List<CustomQuoteGroup> customQuoteGroups = CustomQuoteHelper.GetMenuCustomQuoteGroupList(excludeIDList);
            if (customQuoteGroups.Count <= 0) return false;

            foreach (CustomQuoteGroup group in customQuoteGroups)
            {
                BarSubItem barQuoteGroup = CreateBarSubMenuItem(group.Name);
                foreach (CustomQuoteItem cq in group.CustomQuoteItems)
                {
                    // An item whose ID is in excludeIDList is skipped even if the group list still
                    // contains it; a null list skips nothing.
                    if (excludeIDList?.Contains(cq.ID) == true) continue;

                    BarButtonItem barButtonItem = CreateBarButtonMenuItem(cq.Title);
                    barButtonItem.Tag = cq;
                    // cq is a fresh variable for each foreach iteration, so each button passes its
                    // own item to addToCustomQuote.
                    barButtonItem.ItemClick += (o, e) =>
                    {
                        addToCustomQuote?.Invoke(cq);
                    };
                    barQuoteGroup.ItemLinks.Add(barButtonItem);

                    // Buttons are also registered with the submenu's BarManager when it has one;
                    // the group submenus are only linked.
                    itemAddToCustomQuote.Manager?.Items?.Add(barButtonItem);
                }
                // A group is linked even when all of its items were skipped, which leaves it as an
                // empty submenu.
                itemAddToCustomQuote.ItemLinks.Add(barQuoteGroup);
            }
            return true;
        }

        /// <summary>
        /// 添加到自定义行情右键菜单的菜单项
        /// </summary>
        /// <param name="popupMenu">右键菜单</param>
        /// <param name="addToCustomQuote">点击添加动作</param>
        /// <param name="excludeIDList">排除行情的列表，不传为不排除</param>
        /// <returns>菜单项生成成功返回true，否则返回false</returns>
        public static bool LoadCustomQuoteMenuItem(ContextMenuStrip popupMenu, Action<CustomQuoteItem> addToCustomQuote, List<string> excludeIDList = null)
        {
            // Same preliminary check without exclusions; then a separator is added, the item is
            // filled, and the item is appended after the separator.
            List<CustomQuoteGroup> customQuoteGroups = CustomQuoteHelper.GetMenuCustomQuoteGroupList(null);
            if (customQuoteGroups.Count <= 0) return false;

            ToolStripMenuItem barAddToCustomQuote = CreateMenuItem("添加到自定义行情");
            popupMenu.Items.Add(new ToolStripSeparator());

            var result = LoadCustomQuoteMenuItem(barAddToCustomQuote, addToCustomQuote, excludeIDList);
            // The item is appended whatever the inner call returned, so a false result still
            // leaves an empty entry in the menu.
            popupMenu.Items.Add(barAddToCustomQuote);

            return result;
        }

        /// <summary>
        /// 添加到自定义行情菜单项
        /// </summary>
        /// <param name="itemAddToCustomQuote">添加到自定义行情菜单项</param>
        /// <param name="addToCustomQuote">点击添加动作</param>
        /// <param name="excludeIDList">排除行情的列表，不传为不排除</param>
        /// <returns>菜单项生成成功返回true，否则返回false</returns>
        public static bool LoadCustomQuoteMenuItem(ToolStripMenuItem itemAddToCustomQuote, Action<CustomQuoteItem> addToCustomQuote, List<string> excludeIDList = null)
        {
            // ToolStrip counterpart of the BarSubItem overload: drop-down items are cleared and
            // rebuilt with the same exclusion and per-item click rules, and nothing is registered
            // with a manager.
            itemAddToCustomQuote.DropDownItems.Clear();

            List<CustomQuoteGroup> customQuoteGroups = CustomQuoteHelper.GetMenuCustomQuoteGroupList(excludeIDList);
            if (customQuoteGroups.Count <= 0) return false;

            foreach (CustomQuoteGroup group in customQuoteGroups)
            {
                ToolStripMenuItem barQuoteGroup = CreateMenuItem(group.Name);
                foreach (CustomQuoteItem cq in group.CustomQuoteItems)
                {
                    if (excludeIDList?.Contains(cq.ID) == true) continue;

                    ToolStripMenuItem barButtonItem = CreateMenuItem(cq.Title);
                    barButtonItem.Tag = cq;
                    barButtonItem.Click += (o, e) =>
                    {
                        addToCustomQuote?.Invoke(cq);
                    };
                    barQuoteGroup.DropDownItems.Add(barButtonItem);
                }
                itemAddToCustomQuote.DropDownItems.Add(barQuoteGroup);
            }
            return true;
        }
    }


}
