/*
 * Shows a searchable, multi-select grid of formula rows next to a grid of group checkboxes, both
 * fed by a view model taken from the service locator. The formula grid reads ViewModel.MixFormuals
 * through an instant-feedback PLINQ source, so every row handle is unwrapped with SourceRow before
 * its object reaches the view model. Focus and selection changes, Enter and double-click become
 * SelectedItem updates, SelectedChangedCommand calls and OpenCommand calls. After a data reload or
 * a find-panel search, focus and selection are restored from a one-shot 50 ms timer rather than at
 * once. Group checks go to the view model's commands, and the all-select header repaints when the
 * view model calls back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.PLinq;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Trade;
using Microsoft.Practices.ServiceLocation;

namespace ZenleTec.Modules.Tactic.Views.TacticManagerSubItems
{
    public partial class FormualsUC : UserControl
    {
        /// <summary>
        /// Filled in the constructor and used by every handler without a null check, except the
        /// group double-click; BindData binds the group grid to this instance's collection and
        /// gives this instance the header-repaint callback.
        /// </summary>
        public FormualsViewModel ViewModel { get; set; }

        public FormualsUC()
        {
            InitializeComponent();
            gdView.OptionsMenu.EnableColumnMenu = false;
            ViewModel = ServiceLocator.Current.GetInstance<FormualsViewModel>();

            if (!DesignMode)
            {
                BindData();
            }
        }

        /// <summary>
        /// Set on the first OnLoad so the form KeyDown subscription and the find-panel timer are
        /// added only once, even if Load is raised again.
        /// </summary>
        private bool bLoaded = false;

        /// <summary>
        /// The setter first tries to get the find panel through ReadFindPanel, so the text goes
        /// through the visible editor and that editor takes focus; it writes FindFilterText
        /// directly only when no panel can be found.
        /// </summary>
        public String FilterText
        {
            get
            {
                return gdView.FindFilterText;
            }
            set
            {
                ReadFindPanel();
                if (FindPanel != null)
                {
                    FindPanel.FocusFindEdit();
                    FindPanel.SetFilterText(value);
                }
                else
                {
                    gdView.FindFilterText = value;
                }
            }
        }

        /// <summary>
        /// Hooks up both grids after InitializeComponent. The formula grid is bound to the PLINQ
        /// source, which gets its rows from MixFormuals in
        /// pLinqInstantFeedbackSource_GetEnumerable. The group grid is bound directly to
        /// ShowMixGroupCheckItems and made editable so its check column can be toggled.
        /// </summary>
        private void BindData()
        {
            colGroupName.OptionsFilter.AllowFilter = false;
            gdView.OptionsBehavior.KeepFocusedRowOnUpdate = false;
            gdView.FocusedRowObjectChanged += GdView_FocusedRowObjectChanged;
            gdView.SelectionChanged += GdView_SelectionChanged;
            gcFormuals.ProcessGridKey += GcFormuals_ProcessGridKey;
            gcFormuals.DataSource = pLinqInstantFeedbackSource;

            gcGroup.InitGridControl(false);
            gvGroup.BorderStyle = BorderStyles.Default;
            gvGroup.OptionsView.ShowFooter = false;
            gvGroup.OptionsView.ColumnAutoWidth = true;
            gvGroup.OptionsBehavior.Editable = true;
            gvGroup.OptionsBehavior.ReadOnly = false;
            gvGroup.OptionsBehavior.KeepFocusedRowOnUpdate = false;

            gcGroup.DataSource = ViewModel.ShowMixGroupCheckItems;
            gvGroup.CustomDrawColumnHeader += GvGroup_CustomDrawColumnHeader;
            gvGroup.Click += GvGroup_Click;

            gcGroup.MouseDoubleClick += GcGroup_MouseDoubleClick;
            repositoryItemCheckEdit1.EditValueChanged += RiceGroupSelect_EditValueChanged;

            // Lets the view model request a repaint of the all-select header after it changes
            // group selection itself.
            ViewModel.RefreshGroupSelectAllAction = SetGroupCheckdState;
        }

        /// <summary>
        /// Ctrl+A focuses the last row before selecting all rows, so the focused row maps to a
        /// MixFormuals entry. For example, with ten rows whose last one is source index 9,
        /// SelectedItem becomes MixFormuals[9]. Any index outside the list is skipped, and Handled
        /// keeps the grid from acting on the keys itself.
        /// </summary>
        private void GcFormuals_ProcessGridKey(object sender, KeyEventArgs e)
        {
            var grid = sender as GridControl;

            // 处理Ctrl+A -- 选择所有行
            if (e.Modifiers == Keys.Control && e.KeyCode == Keys.A)
            {
                var view = grid.FocusedView as GridView;

                if (view != null)
                {
                    view.MoveLast();
                    view.SelectAll();
                    int visibleIndex = view.GetDataSourceRowIndex(view.FocusedRowHandle);
                    if (visibleIndex >= 0 && visibleIndex < ViewModel.MixFormuals.Count)
                    {
                        ViewModel.SelectedItem = ViewModel.MixFormuals[visibleIndex];
                    }

                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Repaints only the check column's header, where GvGroup_CustomDrawColumnHeader draws the
        /// AllGroupSelect state.
        /// </summary>
        private void SetGroupCheckdState()
        {
            gvGroup.InvalidateColumnHeader(colCategorySelect);
        }

        /// <summary>
        /// A left double-click on a group row or cell asks the view model to leave only that group
        /// checked. It reads the focused row, which the preceding click set, rather than
        /// hitInfo.RowHandle.
        /// </summary>
        private void GcGroup_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            FormualsViewModel tacticManagerViewModel = ViewModel;

            if (tacticManagerViewModel == null)
            {
                return;
            }

            GridHitInfo hitInfo = gvGroup.CalcHitInfo(e.Location);
            if (hitInfo.HitTest != GridHitTest.Row && hitInfo.HitTest != GridHitTest.RowCell)
            {
                return;
            }

            CTacticGroupCheckItem item = gvGroup.GetRow(gvGroup.FocusedRowHandle) as CTacticGroupCheckItem;

            if (item == null)
            {
                return;
            }

            tacticManagerViewModel.GroupOnlyCheckOne(item);

            // Copies each item's IsSelected back into the grid. GetRowHandle turns list index i
            // into the row handle, so each value lands on its own item even when the rows are
            // sorted.
            for (int i = 0; i < ViewModel.ShowMixGroupCheckItems.Count; ++i)
            {
                int rowHandle = gvGroup.GetRowHandle(i);
                gvGroup.SetRowCellValue(rowHandle, colCategorySelect, ViewModel.ShowMixGroupCheckItems[i].IsSelected);

            }

            gvGroup.InvalidateColumnHeader(colCategorySelect);
        }

        /// <summary>
        /// Writes the new check state onto the focused group item before running the checked or
        /// unchecked command, so the command runs after the item has changed.
        /// </summary>
        private void RiceGroupSelect_EditValueChanged(object sender, EventArgs e)
        {
            CTacticGroupCheckItem checkItem = gvGroup.GetRow(gvGroup.FocusedRowHandle) as CTacticGroupCheckItem;
            if (checkItem == null)
            {
                return;
            }

            CheckEdit checkEdit = sender as CheckEdit;
            if (checkEdit == null)
            {
                return;
            }

            if ((bool) checkEdit.EditValue)
            {
                checkItem.IsSelected = true;
                ViewModel.GroupCheckedCommand.Execute(null);
            }
            else
            {
                checkItem.IsSelected = false;
                ViewModel.GroupUnCheckedCommand.Execute(null);
            }
        }

        /// <summary>
        /// A click on the check column's header flips the all-groups selection; RefreshData then
        /// redraws each row's check box from the updated items.
        /// </summary>
        private void GvGroup_Click(object sender, EventArgs e)
        {
            Point point = gvGroup.GridControl.PointToClient(MousePosition);
            GridHitInfo hitInfo = gvGroup.CalcHitInfo(point);
            if (hitInfo.InColumn && hitInfo.Column == colCategorySelect)
            {
                ViewModel.SetAllGroupSelect(!ViewModel.AllGroupSelect);
                gvGroup.RefreshData();
            }
        }

        /// <summary>
        /// Paints the normal header background first and then overlays a check box showing
        /// AllGroupSelect; Handled stops the default header drawing from covering it.
        /// </summary>
        private void GvGroup_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            if (e.Column == colCategorySelect)
            {
                e.Painter.DrawObject(e.Info);
                DevWfHelper.DrawCheckBox(e, ViewModel.AllGroupSelect);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Sends the new selection list first. Then it assigns SelectedItem its current value,
        /// which runs the property setter again without changing the value.
        /// </summary>
        private void GdView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FireSelectedItemsChanged();

            ViewModel.SelectedItem = ViewModel.SelectedItem;
        }

        /// <summary>
        /// SelectedItem becomes null when the focused handle does not unwrap to a CFuncModel, for
        /// example when no row is focused.
        /// </summary>
        private void GdView_FocusedRowObjectChanged(object sender, FocusedRowObjectChangedEventArgs e)
        {
            FireSelectedItemsChanged();

            CFuncModel selectedItem =
                SourceRow(e.FocusedRowHandle) as CFuncModel;

            ViewModel.SelectedItem = selectedItem;
        }

        /// <summary>
        /// KeyPreview lets the form see Enter while the find panel has focus, and Form_KeyDown
        /// handles it there. The find panel is looked for among the grid's child controls. The
        /// timer runs ReadFindPanel once, 50 ms later, then stops and disposes itself.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (bLoaded)
            {
                return;
            }

            bLoaded = true;
            Form form = this.FindForm();
            form.KeyPreview = true;
            form.KeyDown += Form_KeyDown;

            FindPanel = gcFormuals.Controls.OfType<FindControl>().SingleOrDefault();
            Timer _timer = new Timer();
            _timer.Interval = 50;
            _timer.Tick += (obj, ev) =>
            {
                _timer.Stop();
                ReadFindPanel();
                _timer.Enabled = false;
                _timer.Dispose();
            };
            _timer.Start();
        }

        /// <summary>
        /// Does nothing once FindPanel is known. So when OnLoad's child-control search has already
        /// found it, the height is left as it is. Otherwise the view's non-public FindPanel
        /// property is read by reflection. The height shrinks by 18 with a floor of 53, so 80
        /// becomes 62 and 65 becomes 53. Hiding and showing the panel makes the grid lay it out
        /// again.
        /// </summary>
        private void ReadFindPanel()
        {
            if (FindPanel != null)
            {
                return;
            }

            Type type = gdView.GetType();
            PropertyInfo propertyInfo = type.GetProperty("FindPanel", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetProperty);
            if (propertyInfo != null)
            {
                FindPanel = propertyInfo.GetValue(gdView, null) as FindControl;
                if (FindPanel != null)
                {
                    FindPanel.Height -= 18;
                    if (FindPanel.Height < 53)
                    {
                        FindPanel.Height = 53;
                    }

                    gdView.HideFindPanel();
                    gdView.ShowFindPanel();
                }
            }
        }

        /// <summary>
        /// Null until OnLoad or ReadFindPanel finds the grid's find control.
        /// </summary>
        private FindControl FindPanel { get; set; }

        /// <summary>
        /// Enter with no modifiers opens the focused row only while this control's active control
        /// is the find panel; Enter inside the grid is handled by gcFormuals_KeyDown.
        /// </summary>
        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Modifiers == Keys.None && e.KeyCode == Keys.Enter)
            {
                if (ActiveControl is FindControl)
                {
                    ViewModel.OpenCommand.Execute(SourceRow(gdView.FocusedRowHandle));
                }

            }
        }

        private void gcFormuals_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Modifiers == Keys.None && e.KeyCode == Keys.Enter)
            {
                ViewModel.OpenCommand.Execute(SourceRow(gdView.FocusedRowHandle));
            }
        }

        /// <summary>
        /// Opens the row under the mouse, not the focused row, and only for a left double-click on
        /// a row or one of its cells.
        /// </summary>
        private void gcFormuals_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            GridHitInfo hitInfo = gdView.CalcHitInfo(e.Location);
            if (hitInfo.InRow || hitInfo.InRowCell)
            {
                CFuncModel selectedRow = SourceRow(hitInfo.RowHandle) as CFuncModel;
                ViewModel.OpenCommand.Execute(selectedRow);
            }
        }

        /// <summary>
        /// Gathers the unwrapped CFuncModel of each selected handle and skips any that do not
        /// unwrap; the command is run even when the list is empty.
        /// </summary>
        public void FireSelectedItemsChanged()
        {
            List<CFuncModel> selectedItems = new List<CFuncModel>();
            foreach (int selectedRow in gdView.GetSelectedRows())
            {
                CFuncModel row;
                if ((row = SourceRow(selectedRow) as CFuncModel) != null)
                    selectedItems.Add(row);
            }
            ViewModel.SelectedChangedCommand.Execute(selectedItems);
        }

        /// <summary>
        /// Runs one of two refresh paths. When RefreshUIData reports new data, the focused object
        /// and its source index are saved before Refresh, because row handles change afterwards.
        /// When relocation is requested, the search runs backward from index+1, capped at the last
        /// entry. For example, with focus at source index 4 it checks 5, 4, 3 and so on, and takes
        /// the row handle where the same object now sits.
        /// </summary>
        public void RefrshUIData()
        {
            ViewModel.RefreshGroupUIData();
            if (ViewModel.RefreshUIData())
            {
                bool relocateFormuls = ViewModel.ReadRelocateFormulasStatus();

                int oriFocusedRowHandle = gdView.FocusedRowHandle;
                CFuncModel oriFocusedItem = null;
                if (oriFocusedRowHandle >= 0)
                {
                    oriFocusedItem = SourceRow(oriFocusedRowHandle) as CFuncModel;
                }

                int oriFocusedindex = gdView.GetDataSourceRowIndex(oriFocusedRowHandle);

                pLinqInstantFeedbackSource.Refresh();

                if (relocateFormuls && oriFocusedRowHandle >= 0 && ViewModel.MixFormuals.Count > 0)
                {
                    int index = oriFocusedindex + 1;
                    if (index >= ViewModel.MixFormuals.Count)
                    {
                        index = ViewModel.MixFormuals.Count - 1;
                    }

                    CFuncModel tmpModel = null;

                    for (int i = index; i >= 0 && i < ViewModel.MixFormuals.Count; --i)
                    {
                        tmpModel = ViewModel.MixFormuals[i];

                        if (oriFocusedItem == tmpModel)
                        {
                            oriFocusedRowHandle = gdView.GetRowHandle(i);
                            break;
                        }
                    }

                    // Holds the object only when the search found it; otherwise the delayed step
                    // sets SelectedItem from whatever row the saved handle points at.
                    CFuncModel tmpSelectItem = tmpModel == oriFocusedItem ? tmpModel : null;
                    // Restoring focus and selection is put off by a 50 ms timer, so it runs after
                    // the refreshed data has been assigned.
                    Timer _timer = new Timer { Interval = 50 };
                    _timer.Tick += (a, b) =>
                    {
                        _timer.Stop();
                        gdView.ClearSelection();
                        gdView.FocusedRowHandle = oriFocusedRowHandle;
                        gdView.SelectRow(gdView.FocusedRowHandle);
                        ViewModel.SelectedItem = tmpSelectItem ?? SourceRow(gdView.FocusedRowHandle) as CFuncModel;
                    };
                    _timer.Start();
                }
            }
            else if (ViewModel.ItemPropertyChanged && ViewModel.TacticManagerService.CompileStateFlag == ECompileStateFlag.Null)
            {
                // Second path, with no new data but a changed item and CompileStateFlag Null. The
                // flag is cleared first so later calls skip this path, and the same row handle and
                // object are focused and selected again.
                ViewModel.ItemPropertyChanged = false;

                int focusRowHandle = gdView.FocusedRowHandle;
                CFuncModel selectedItem = SourceRow(focusRowHandle) as CFuncModel;

                pLinqInstantFeedbackSource.Refresh();

                Timer _timer = new Timer { Interval = 50 };
                _timer.Tick += (a, b) =>
                {
                    _timer.Stop();
                    gdView.ClearSelection();
                    gdView.FocusedRowHandle = focusRowHandle;
                    gdView.SelectRow(gdView.FocusedRowHandle);
                    ViewModel.SelectedItem = selectedItem;
                };
                _timer.Start();
            }
        }

        /// <summary>
        /// After any sort, focus moves to the first row.
        /// </summary>
        private void gdView_EndSorting(object sender, EventArgs e)
        {
            gdView.MoveFirst();
        }

        /// <summary>
        /// Reads the view's non-public IsFindFilterFocused by reflection and returns false when no
        /// such property exists.
        /// </summary>
        private bool ReadIsFindFilterFocused()
        {
            bool ret = false;

            Type type = gdView.GetType();
            PropertyInfo propertyInfo = type.GetProperty("IsFindFilterFocused", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetProperty);
            if (propertyInfo != null)
            {
                ret = (bool)propertyInfo.GetValue(gdView, null);
            }

            return ret;
        }

        private bool IsFindFilterFocused { get; set; }

        /// <summary>
        /// Holds -1 when no relocation is pending; otherwise it is the list-source row that the
        /// delayed step should focus.
        /// </summary>
        private int RelocatedListSourceRow = -1;

        /// <summary>
        /// Runs for each list-source row during filtering. Row 0 starts a pass: the flag is set
        /// when find text is present, otherwise it is read from the view. While the flag is set,
        /// the first row reported visible is recorded and the flag is cleared, so later rows keep
        /// that row. At the last row of MixFormuals, a timer focuses and selects the recorded row.
        /// For example, if "ma" matches rows 3 and 7 of ten, row 3 is recorded and focused once row
        /// 9 has been checked.
        /// </summary>
        private void gdView_CustomRowFilter(object sender, RowFilterEventArgs e)
        {
            if (e.ListSourceRow == 0)
            {
                if (string.IsNullOrEmpty(gdView.FindFilterText))
                {
                    IsFindFilterFocused = ReadIsFindFilterFocused();
                }
                else
                {
                    IsFindFilterFocused = true;
                }
            }

            if (IsFindFilterFocused)
            {
                if (e.Visible)
                {
                    RelocatedListSourceRow = e.ListSourceRow;
                    IsFindFilterFocused = false;
                }

                Console.WriteLine("gdView_CustomRowFilter, Handled:{0}, ListSourceRow:{1}, Visible: {2}", e.Handled, e.ListSourceRow, e.Visible);
            }

            if (e.ListSourceRow == ViewModel.MixFormuals.Count - 1 && RelocatedListSourceRow != -1)
            {
                Timer _timer = new Timer();
                _timer.Interval = 50;
                _timer.Tick += (obj, ev) =>
                {
                    _timer.Stop();
                    gdView.ClearSelection();
                    gdView.FocusedRowHandle = gdView.GetRowHandle(RelocatedListSourceRow);
                    gdView.SelectRow(gdView.FocusedRowHandle);
                    CFuncModel selectedItem = SourceRow(gdView.FocusedRowHandle) as CFuncModel;
                    ViewModel.SelectedItem = selectedItem;
                    RelocatedListSourceRow = -1;

                    _timer.Enabled = false;
                    _timer.Dispose();
                };
                _timer.Start();
            }
        }

        private void pLinqInstantFeedbackSource_GetEnumerable(object sender, GetEnumerableEventArgs e)
        {
            // Called whenever the instant-feedback source loads, including after each Refresh, so
            // the grid always reads the current MixFormuals.
            e.Source = ViewModel.MixFormuals;
        }

        /// <summary>
        /// The instant-feedback grid hands out a read-only proxy of each row; this returns the source row.
        /// </summary>
        private object SourceRow(int rowHandle)
        {
            return DevWfHelper.SourceRow(gdView.GetRow(rowHandle));
        }
    }
}
