/*
 * Shows the view model's MixFuncs in a multi-select formula grid fed by an instant-feedback PLinq
 * source, beside a group grid bound to ShowMixGroupCheckItems, and turns grid events into view
 * model calls. Focus and selection changes in the formula grid send the selected CFuncModel list
 * through SelectedChangedCommand and set SelectedItem. Enter or a left double-click on a row runs
 * OpenCommand with that row. The host calls RefrshUIData to reload. Because the source reloads in
 * the background, focus is restored from 50 ms UI timers, and the same pattern moves focus to the
 * first matching row after a find. The constructor needs the service locator to be set up, and
 * OnLoad needs the control to be on a form.
 */
namespace ZenleTec.Modules.Tactic.Views.TacticManagerSubItems
{
    using System;
    using System.ComponentModel;
    using System.Reflection;
    using System.Windows.Forms;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;
    using System.Collections.Generic;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.Utils;
    using System.Drawing;
    using BriviVik.Modules.Common;
    using ZenleTec.Modules.Entities.Trade;
    using ZenleTec.Modules.Entities.Tactic;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Controls;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid.Views.Base;
    using Microsoft.Practices.ServiceLocation;
    using DevExpress.XtraEditors.Repository;
    using Properties;

    /// <summary>
    /// Formula list with a find box, beside a group checklist whose header check box toggles every
    /// group. Selection changes are pushed to the view model.
    /// </summary>
    public class FuncsUC : UserControl
    {
        /// <summary>
        /// Set by the first OnLoad and never cleared, so the form hook and the find-panel timer are
        /// set up once per instance.
        /// </summary>
        private bool bLoaded;
        private IContainer components;
        private GridControl gcFuncs;
        private GridView gdView;
        private GridColumn colCode;
        private GridColumn colName;
        private GridColumn colStrIsCompile;
        private GridColumn colTypeDescEx;
        private GridColumn colStrIsEncry;
        private GridColumn colModifiedTimeDesc;
        private GridColumn colGroupName;
        private RepositoryItemTextEdit repTextCodeEdit;
        private GridColumn colCreateTime;
        private GridControl gcGroup;
        private GridView gvGroup;
        private GridColumn colCategorySelect;
        private RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private GridColumn colCategory;
        private SplitterControl splitter1;
        private DevExpress.Data.PLinq.PLinqInstantFeedbackSource pLinqInstantFeedbackSource;
        private Panel panel1;
        private GridColumn colAuthor;

        /// <summary>
        /// List-source row to focus once a filter pass ends; -1 means nothing is pending.
        /// </summary>
        private int RelocatedListSourceRow = -1;
        public FuncsUC()
        {
            this.InitializeComponent();
            // The formula grid's column header context menu is turned off.
            this.gdView.OptionsMenu.EnableColumnMenu = false;
            // BindData reads the view model, so it must be resolved first.
            this.ViewModel = ServiceLocator.Current.GetInstance<FuncsViewModel>();
            if (!this.DesignMode)
            {
                this.BindData();
            }
        }

        /// <summary>
        /// BindData captures the view model's group list and header callback, so replacing
        /// ViewModel after construction leaves the grids bound to the old instance.
        /// </summary>
        public FuncsViewModel ViewModel { get; set; }

        /// <summary>
        /// The getter reads whatever text the grid's find filter currently holds, which can be
        /// empty before the user types.
        /// </summary>
        public string FilterText
        {
            get
            {
                return this.gdView.FindFilterText;
            }
            // The find panel is looked up here because the setter can run before OnLoad's deferred
            // lookup. Focusing the editor before SetFilterText lets the text go through the panel
            // itself.
            set
            {
                this.ReadFindPanel();
                if (this.FindPanel != null)
                {
                    this.FindPanel.FocusFindEdit();
                    this.FindPanel.SetFilterText(value);
                }
                else
                {
                    this.gdView.FindFilterText = value;
                }
            }
        }
        /// <summary>
        /// Runs once from the constructor. Formula grid events are wired here, while Enter and
        /// double-click on the formula grid are wired in InitializeComponent.
        /// </summary>
        private void BindData()
        {
            this.colGroupName.OptionsFilter.AllowFilter = false;
            // Off, so focus can be set explicitly after a refresh.
            this.gdView.OptionsBehavior.KeepFocusedRowOnUpdate = false;
            // Focus and selection changes both reach FireSelectedItemsChanged, so one click can
            // send the selected list twice.
            this.gdView.FocusedRowObjectChanged += this.GdView_FocusedRowObjectChanged;
            this.gdView.SelectionChanged += this.GdView_SelectionChanged;
            this.gcFuncs.ProcessGridKey += this.GcFuncs_ProcessGridKey;
            // The rows come from MixFuncs through GetEnumerable, so a data-source row index is
            // also an index into MixFuncs.
            this.gcFuncs.DataSource = this.pLinqInstantFeedbackSource;
            // The gvGroup settings below come after the shared helper call, so they are the values
            // in effect even if the helper sets the same options.
            DevWfHelper.InitGridControl(this.gcGroup, false, "", "", false, true, null, null);
            this.gvGroup.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.gvGroup.OptionsView.ShowFooter = false;
            this.gvGroup.OptionsView.ColumnAutoWidth = true;
            // The view is editable so the check column can be toggled. colCategory has AllowEdit
            // off, so only the check cells take input.
            this.gvGroup.OptionsBehavior.Editable = true;
            this.gvGroup.OptionsBehavior.ReadOnly = false;
            this.gvGroup.OptionsBehavior.KeepFocusedRowOnUpdate = false;
            // The double-click handler indexes this same list by position when it writes the flags
            // back.
            this.gcGroup.DataSource = this.ViewModel.ShowMixGroupCheckItems;
            this.gvGroup.CustomDrawColumnHeader += this.GvGroup_CustomDrawColumnHeader;
            this.gvGroup.Click += this.GvGroup_Click;
            this.gcGroup.MouseDoubleClick += this.GcGroup_MouseDoubleClick;
            this.repositoryItemCheckEdit1.EditValueChanged += this.RiceGroupSelect_EditValueChanged;
            // Lets the view model repaint the header check box when AllGroupSelect changes.
            this.ViewModel.RefreshGroupSelectAllAction = this.SetGroupCheckdState;
        }

        /// <summary>
        /// Only Ctrl with no other modifier matches. All other keys, and Ctrl+A when the focused
        /// view is not a GridView, go to the grid's default handling.
        /// </summary>
        private void GcFuncs_ProcessGridKey(object sender, KeyEventArgs e)
        {
            var grid = sender as GridControl;
            // MoveLast comes first so that, after SelectAll, the focused row and SelectedItem are
            // the last row. Handled stops the grid's own Ctrl+A.
            if (e.Modifiers == Keys.Control && e.KeyCode == Keys.A)
            {
                var view = grid.FocusedView as GridView;
                if (view != null)
                {
                    view.MoveLast();
                    view.SelectAll();
                    var dataIndex = view.GetDataSourceRowIndex(view.FocusedRowHandle);
                    // The index is negative when there is no data row to focus, for example an
                    // empty list. SelectedItem then keeps its old value.
                    if (dataIndex >= 0)
                    {
                        this.ViewModel.SelectedItem = this.ViewModel.MixFuncs[dataIndex];
                    }
                    e.Handled = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Only the header is invalidated. The repaint goes through GvGroup_CustomDrawColumnHeader,
        /// which reads AllGroupSelect at that time.
        /// </summary>
        private void SetGroupCheckdState()
        {
            this.gvGroup.InvalidateColumnHeader(this.colCategorySelect);
        }

        /// <summary>
        /// Only a left double-click counts. A hit on a cell or on empty space does nothing here.
        /// </summary>
        private void GcGroup_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            var model = this.ViewModel;
            if (model == null)
                return;
            var info = this.gvGroup.CalcHitInfo(e.Location);
            // A double-click on the indicator or the header checks only the focused group. The
            // loop writes the new flags back into the grid by list index, so the cells match the
            // model.
            if (info.HitTest == GridHitTest.RowIndicator || info.HitTest == GridHitTest.Column)
            {
                var item = this.gvGroup.GetRow(this.gvGroup.FocusedRowHandle) as CTacticGroupCheckItem;
                if (item == null)
                    return;
                model.GroupOnlyCheckOne(item);
                for (var i = 0; i < ViewModel.ShowMixGroupCheckItems.Count; i++)
                {
                    // GetRowHandle maps the list index to the grid's handle, so each flag reaches
                    // the right row even if the group grid is sorted by name.
                    int rowHandle = gvGroup.GetRowHandle(i);
                    gvGroup.SetRowCellValue(rowHandle, colCategorySelect, ViewModel.ShowMixGroupCheckItems[i].IsSelected);
                }
                this.gvGroup.InvalidateColumnHeader(this.colCategorySelect);
            }
        }

        /// <summary>
        /// Raised by the in-place check editor, so the focused row is the row being toggled. The
        /// editor's new value is read before it is posted to the row.
        /// </summary>
        private void RiceGroupSelect_EditValueChanged(object sender, EventArgs e)
        {
            // The flag is set on the row before running the command. The command gets null, so the
            // row is where the new state has to be.
            var item = this.gvGroup.GetRow(this.gvGroup.FocusedRowHandle) as CTacticGroupCheckItem;
            if (item == null)
                return;
            var editor = sender as CheckEdit;
            if (editor == null)
                return;
            if ((bool)editor.EditValue)
            {
                item.IsSelected = true;
                this.ViewModel.GroupCheckedCommand.Execute(null);
            }
            else
            {
                item.IsSelected = false;
                this.ViewModel.GroupUnCheckedCommand.Execute(null);
            }
        }

        /// <summary>
        /// The cursor position is read when the event is handled and converted into grid client
        /// coordinates before hit testing.
        /// </summary>
        private void GvGroup_Click(object sender, EventArgs e)
        {
            var point = this.gvGroup.GridControl.PointToClient(System.Windows.Forms.Control.MousePosition);
            var info = this.gvGroup.CalcHitInfo(point);
            // A click on the check column header flips every group. RefreshData repaints the row
            // check boxes.
            if (info.InColumn && info.Column == this.colCategorySelect)
            {
                // The new state is the opposite of the current one. For example, if every group is
                // selected (AllGroupSelect true), one header click clears them all. AllowSort is
                // off on this column, so the click does not also sort.
                this.ViewModel.SetAllGroupSelect(!this.ViewModel.AllGroupSelect);
                this.gvGroup.RefreshData();
            }
        }

        /// <summary>
        /// Headers of other columns keep the default drawing because Handled stays false for them.
        /// </summary>
        private void GvGroup_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            if (e.Column == this.colCategorySelect)
            {
                // The normal header is painted first, then the check box is drawn over it.
                e.Painter.DrawObject(e.Info);
                DevWfHelper.DrawCheckBox(e, this.ViewModel.AllGroupSelect);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Runs for every selection change, including those made by SelectAll, ClearSelection and
        /// SelectRow in the relocation timers.
        /// </summary>
        private void GdView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            this.FireSelectedItemsChanged();
            this.ViewModel.SelectedItem = this.ViewModel.SelectedItem;
        }

        private void GdView_FocusedRowObjectChanged(object sender, FocusedRowObjectChangedEventArgs e)
        {
            // The selected list is sent before SelectedItem changes, so the view model has the new
            // selection when the focused item is set.
            this.FireSelectedItemsChanged();
            // GetRow is null for a handle without a data row, so SelectedItem can become null.
            var model = this.SourceRow(e.FocusedRowHandle) as CFuncModel;
            this.ViewModel.SelectedItem = model;
        }

        /// <summary>
        /// FindForm is used without a null check, so the control must already be on a form when it
        /// loads.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The handlers and the timer must be attached only once, even if OnLoad runs again.
            if (bLoaded)
                return;
            bLoaded = true;

            var form = this.FindForm();
            // KeyPreview lets the form see Enter while the find editor has focus.
            form.KeyPreview = true;
            // Enter is acted on when the key is released, not when it is pressed.
            form.KeyUp += Form_KeyDown;
            // The 50 ms delay lets the grid create its find panel before it is looked up.
            var _timer = new Timer();
            // Timer resolves to the Windows Forms timer, so the tick runs on the UI thread and can
            // touch the grid directly.
            _timer.Interval = 50;
            _timer.Tick += (obj, ev) =>
            {
                _timer.Stop();
                // If the panel still is not there at this point, FindPanel stays null, and the
                // FilterText setter tries the lookup again later.
                this.ReadFindPanel();
                _timer.Enabled = false;
                _timer.Dispose();
            };
            _timer.Start();
        }

        private void ReadFindPanel()
        {
            // The panel is cached after the first success.
            if (this.FindPanel != null)
                return;
            // FindPanel is not public, so it is read by reflection. If the property is missing,
            // FindPanel stays null.
            var propertyInfo = this.gdView.GetType().GetProperty("FindPanel", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetProperty);
            if (propertyInfo != null)
            {
                // The as-cast gives null when the value is not a FindControl. Nothing is cached in
                // that case, so the next call repeats the lookup.
                this.FindPanel = propertyInfo.GetValue(this.gdView, null) as FindControl;
                if (this.FindPanel != null)
                {
                    // The panel is shrunk by 18 but kept at least 53 high; e.g. 80 becomes 62, and
                    // 60 becomes 53. Hiding and showing it again makes the grid lay it out at the
                    // new height.
                    this.FindPanel.Height -= 18;
                    if (this.FindPanel.Height < 53)
                    {
                        this.FindPanel.Height = 53;
                    }
                    this.gdView.HideFindPanel();
                    this.gdView.ShowFindPanel();
                }
            }
        }

        private FindControl FindPanel { get; set; }

        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            // This handler is attached to KeyUp.
            if (e.Modifiers == Keys.None && e.KeyCode == Keys.Return)
            {
                //如果在查找中，按回车运行当前公式
                if (this.ActiveControl is FindControl)
                {
                    // The source row is passed as it is, not cast, so the command can get null or
                    // an object that is not a CFuncModel.
                    this.ViewModel.OpenCommand.Execute(this.SourceRow(this.gdView.FocusedRowHandle));
                }
            }
        }

        /// <summary>
        /// Wired in InitializeComponent. Only a plain Enter, with no modifier, opens the focused
        /// row.
        /// </summary>
        private void gcFuncs_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Modifiers == Keys.None && e.KeyCode == Keys.Return)
            {
                //如果在列表框中，按回车运行当前公式
                this.ViewModel.OpenCommand.Execute(this.SourceRow(this.gdView.FocusedRowHandle));
            }
        }

        private void gcFuncs_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            var info = this.gdView.CalcHitInfo(e.Location);
            // Only hits on a row or a row cell open anything. Headers, the find panel and empty
            // space are ignored.
            if (info.InRow || info.InRowCell)
            {
                // OpenCommand can get null if the row is not a CFuncModel.
                var model = this.SourceRow(info.RowHandle) as CFuncModel;
                this.ViewModel.OpenCommand.Execute(model);
                return;
            }
        }

        /// <summary>
        /// Rows that are not a CFuncModel are skipped. An empty list is still sent when nothing is
        /// selected.
        /// </summary>
        public void FireSelectedItemsChanged()
        {
            // The list follows the order of the handles that GetSelectedRows returns, not the
            // order of MixFuncs.
            List<CFuncModel> list = new List<CFuncModel>();
            var selectedRows = this.gdView.GetSelectedRows();
            foreach (var r in selectedRows)
            {
                CFuncModel fun;
                if ((fun = this.SourceRow(r) as CFuncModel) != null)
                {
                    list.Add(fun);
                };
            }
            this.ViewModel.SelectedChangedCommand.Execute(list);

        }

        /// <summary>
        /// The group data is refreshed every time. The formula grid is reloaded only when
        /// RefreshUIData returns true, or by the else branch when an item property changed.
        /// </summary>
        public void RefrshUIData()
        {
            this.ViewModel.RefreshGroupUIData();
            if (this.ViewModel.RefreshUIData())
            {
                //需要定位公式
                var relocateStatus = this.ViewModel.ReadRelocateFuncsStatus();
                // The focused model and its data index are captured before Refresh, because
                // handles change after it.
                var focusedHandle = this.gdView.FocusedRowHandle;
                CFuncModel model = null;
                CFuncModel newFunctionModel = null;
                // A negative handle leaves model null. The relocation block below is then skipped,
                // because it also needs focusedHandle >= 0.
                if (focusedHandle >= 0)
                {
                    model = this.SourceRow(focusedHandle) as CFuncModel;
                }
                var dataIndex = this.gdView.GetDataSourceRowIndex(focusedHandle);
                this.pLinqInstantFeedbackSource.Refresh();
                if (relocateStatus && focusedHandle >= 0 && ViewModel.MixFuncs.Count > 0)
                {
                    // The search starts one past the old index and walks down to 0, so it finds
                    // the model if one row was inserted above it or any rows were removed above
                    // it. Example: the model was at 4 and one row is inserted above it; it is now
                    // at 5, where the search starts. The comparison uses ==. If nothing matches,
                    // focus stays on the old handle.
                    var start = dataIndex + 1;
                    // The start index is clamped when the list has shrunk. Example: the old index
                    // was 5 and MixFuncs now holds 3 items; start would be 6 and becomes 2.
                    if (start >= ViewModel.MixFuncs.Count)
                    {
                        start = ViewModel.MixFuncs.Count - 1;
                    }
                    for (var i = start; i >= 0 && i < ViewModel.MixFuncs.Count; i--)
                    {
                        if (model == ViewModel.MixFuncs[i])
                        {
                            newFunctionModel = ViewModel.MixFuncs[i];
                            focusedHandle = this.gdView.GetRowHandle(i);
                            break;
                        }
                    }

                    // The instant-feedback source reloads in the background, so focus and
                    // selection are restored after a short delay.
                    Timer _timer = new Timer { Interval = 50 };
                    _timer.Tick += (a, b) =>
                    {
                        _timer.Stop();
                        this.gdView.ClearSelection();
                        this.gdView.FocusedRowHandle = focusedHandle;
                        this.gdView.SelectRow(this.gdView.FocusedRowHandle);
                        // The ?? applies to the whole cast result. If the search found nothing,
                        // SelectedItem becomes whatever CFuncModel sits at the refocused handle
                        // once the reload is done.
                        this.ViewModel.SelectedItem = newFunctionModel ?? this.SourceRow(this.gdView.FocusedRowHandle) as CFuncModel;
                    };
                    _timer.Start();
                }
            }
            else if (this.ViewModel.ItemPropertyChanged
                    && this.ViewModel.TacticManagerService.CompileStateFlag == ECompileStateFlag.Null)//公式编译，切去前，不刷新
            {
                // The flag is cleared before the refresh so the same change does not trigger a
                // second one. The same handle is focused again after the reload.
                this.ViewModel.ItemPropertyChanged = false;
                var focusedHandle = this.gdView.FocusedRowHandle;
                // The object is captured before the reload. The tick assigns it to SelectedItem as
                // it is, even if a different row now sits at the old handle.
                CFuncModel focusedFunction = this.SourceRow(focusedHandle) as CFuncModel;
                this.pLinqInstantFeedbackSource.Refresh();
                Timer _timer = new Timer { Interval = 50 };
                _timer.Tick += (a, b) =>
                {
                    _timer.Stop();
                    this.gdView.ClearSelection();
                    this.gdView.FocusedRowHandle = focusedHandle;
                    this.gdView.SelectRow(this.gdView.FocusedRowHandle);
                    this.ViewModel.SelectedItem = focusedFunction;
                };
                _timer.Start();
            }

        }

        /// <summary>
        /// Wired in InitializeComponent. Focus moves to the first row after every sort, whatever
        /// row was focused before.
        /// </summary>
        private void gdView_EndSorting(object sender, EventArgs e)
        {
            // After a sort, focus moves to the first row.
            this.gdView.MoveFirst();
        }

        /// <summary>
        /// The property is not public. The result is false when the property is missing.
        /// </summary>
        private bool ReadIsFindFilterFocused()
        {
            // The reflected value is cast straight to bool, so the property must return a bool
            // when it exists.
            var isFocused = false;
            var propertyInfo = this.gdView.GetType().GetProperty("IsFindFilterFocused", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetProperty);
            if (propertyInfo != null)
            {
                isFocused = (bool)propertyInfo.GetValue(this.gdView, null);
            }
            return isFocused;
        }

        /// <summary>
        /// Carries the jump request from row 0 of a filter pass to that pass's first visible row.
        /// It is cleared once that row is recorded.
        /// </summary>
        private bool IsFindFilterFocused { get; set; }

        /// <summary>
        /// This handler treats list row 0 as the start of a pass and list row MixFuncs.Count - 1 as
        /// its end. A pass that does not reach the last row leaves the recorded row waiting for a
        /// later pass.
        /// </summary>
        private void gdView_CustomRowFilter(object sender, RowFilterEventArgs e)
        {
            // Row 0 starts a filter pass. A non-empty find text, or a focused find box, means
            // focus should jump to the first visible row.
            if (e.ListSourceRow == 0)
            {
                if (string.IsNullOrEmpty(this.gdView.FindFilterText))
                {
                    this.IsFindFilterFocused = this.ReadIsFindFilterFocused();
                }
                else
                {
                    this.IsFindFilterFocused = true;
                }
            }
            if (this.IsFindFilterFocused)
            {
                if (e.Visible)
                {
                    // Only the first visible row of the pass is recorded.
                    this.RelocatedListSourceRow = e.ListSourceRow;
                    this.IsFindFilterFocused = false;
                }

                // A trace line is written to the console for each row checked while the flag is
                // set.
                Console.WriteLine($"gdView_CustomRowFilter, Handled:{e.Handled}, ListSourceRow:{e.ListSourceRow}, Visible: {e.Visible}");
            }

            // At the last row of the pass, a focus change on the recorded row is scheduled, and
            // the marker is reset to -1.
            if (e.ListSourceRow == this.ViewModel.MixFuncs.Count - 1 && this.RelocatedListSourceRow != -1)
            {
                var _timer = new Timer();
                _timer.Interval = 50;
                _timer.Tick += (obj, ev) =>
                {
                    _timer.Stop();
                    this.gdView.ClearSelection();
                    // The field is read when the timer fires, not when the timer is started.
                    this.gdView.FocusedRowHandle = this.gdView.GetRowHandle(this.RelocatedListSourceRow);
                    this.gdView.SelectRow(this.gdView.FocusedRowHandle);
                    this.RelocatedListSourceRow = -1;
                    _timer.Enabled = false;
                    _timer.Dispose();
                };
                _timer.Start();
            }
        }

        private void pLinqInstantFeedbackSource_GetEnumerable(object sender, DevExpress.Data.PLinq.GetEnumerableEventArgs e)
        {
            // The feedback source asks for this collection again on every Refresh. Data-source row
            // indexes therefore follow the current order of MixFuncs.
            e.Source = this.ViewModel.MixFuncs;
        }

        /// <summary>
        /// The instant-feedback grid hands out a read-only proxy of each row; this returns the source row.
        /// </summary>
        private object SourceRow(int rowHandle)
        {
            return DevWfHelper.SourceRow(this.gdView.GetRow(rowHandle));
        }

        protected override void Dispose(bool disposing)
        {
            // The disposing check limits component cleanup to explicit Dispose calls, not
            // finalization.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docking follows reverse add order: panel1 takes the left edge, splitter1 sits next to
        /// it, and gcFuncs fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            GridLevelNode gridLevelNode1 = new GridLevelNode();
            this.gcFuncs = new GridControl();
            this.gdView = new GridView();
            this.colCode = new GridColumn();
            this.repTextCodeEdit = new RepositoryItemTextEdit();
            this.colName = new GridColumn();
            this.colStrIsCompile = new GridColumn();
            this.colTypeDescEx = new GridColumn();
            this.colStrIsEncry = new GridColumn();
            this.colCreateTime = new GridColumn();
            this.colModifiedTimeDesc = new GridColumn();
            this.colGroupName = new GridColumn();
            this.colAuthor = new GridColumn();
            this.gcGroup = new GridControl();
            this.gvGroup = new GridView();
            this.colCategorySelect = new GridColumn();
            this.repositoryItemCheckEdit1 = new RepositoryItemCheckEdit();
            this.colCategory = new GridColumn();
            this.splitter1 = new SplitterControl();
            this.pLinqInstantFeedbackSource = new DevExpress.Data.PLinq.PLinqInstantFeedbackSource();
            this.panel1 = new Panel();
            ((ISupportInitialize)(this.gcFuncs)).BeginInit();
            ((ISupportInitialize)(this.gdView)).BeginInit();
            ((ISupportInitialize)(this.repTextCodeEdit)).BeginInit();
            ((ISupportInitialize)(this.gcGroup)).BeginInit();
            ((ISupportInitialize)(this.gvGroup)).BeginInit();
            ((ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gcFuncs
            // 
            this.gcFuncs.Dock = DockStyle.Fill;
            this.gcFuncs.EmbeddedNavigator.Margin = new Padding(2);
            this.gcFuncs.Location = new Point(203, 0);
            this.gcFuncs.MainView = this.gdView;
            this.gcFuncs.Margin = new Padding(2);
            this.gcFuncs.Name = "gcFuncs";
            this.gcFuncs.RepositoryItems.AddRange(new RepositoryItem[] {
            this.repTextCodeEdit});
            this.gcFuncs.Size = new Size(384, 302);
            this.gcFuncs.TabIndex = 0;
            this.gcFuncs.ViewCollection.AddRange(new BaseView[] {
            this.gdView});
            this.gcFuncs.KeyDown += new KeyEventHandler(this.gcFuncs_KeyDown);
            this.gcFuncs.MouseDoubleClick += new MouseEventHandler(this.gcFuncs_MouseDoubleClick);
            // 
            // gdView
            // 
            this.gdView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gdView.Columns.AddRange(new GridColumn[] {
            this.colCode,
            this.colName,
            this.colStrIsCompile,
            this.colTypeDescEx,
            this.colStrIsEncry,
            this.colCreateTime,
            this.colModifiedTimeDesc,
            this.colGroupName,
            this.colAuthor});
            this.gdView.GridControl = this.gcFuncs;
            this.gdView.Name = "gdView";
            this.gdView.OptionsBehavior.Editable = false;
            this.gdView.OptionsBehavior.ReadOnly = true;
            this.gdView.OptionsDetail.EnableMasterViewMode = false;
            this.gdView.OptionsFind.AlwaysVisible = true;
            this.gdView.OptionsFind.FindNullPrompt = "输入关键字搜索";
            this.gdView.OptionsFind.ShowCloseButton = false;
            this.gdView.OptionsFind.ShowFindButton = false;
            this.gdView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gdView.OptionsSelection.MultiSelect = true;
            this.gdView.OptionsView.ShowGroupPanel = false;
            this.gdView.OptionsView.ShowIndicator = false;
            this.gdView.EndSorting += new EventHandler(this.gdView_EndSorting);
            this.gdView.CustomRowFilter += new RowFilterEventHandler(this.gdView_CustomRowFilter);
            // 
            // colCode
            // 
            this.colCode.AppearanceHeader.Options.UseTextOptions = true;
            this.colCode.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            this.colCode.Caption = "简称";
            this.colCode.ColumnEdit = this.repTextCodeEdit;
            this.colCode.FieldName = "Code";
            this.colCode.Name = "colCode";
            this.colCode.OptionsColumn.AllowEdit = false;
            this.colCode.OptionsColumn.AllowMove = false;
            this.colCode.OptionsColumn.ReadOnly = true;
            this.colCode.OptionsFilter.AllowAutoFilter = false;
            this.colCode.OptionsFilter.AllowFilter = false;
            this.colCode.Visible = true;
            this.colCode.VisibleIndex = 0;
            this.colCode.Width = 120;
            // 
            // repTextCodeEdit
            // 
            this.repTextCodeEdit.AutoHeight = false;
            this.repTextCodeEdit.ContextImageOptions.Image = Resources.FuncLogo;
            this.repTextCodeEdit.Name = "repTextCodeEdit";
            // 
            // colName
            // 
            this.colName.AppearanceHeader.Options.UseTextOptions = true;
            this.colName.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            this.colName.Caption = "名称";
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.OptionsColumn.AllowEdit = false;
            this.colName.OptionsColumn.AllowMove = false;
            this.colName.OptionsColumn.ReadOnly = true;
            this.colName.Visible = true;
            this.colName.VisibleIndex = 1;
            this.colName.Width = 110;
            // 
            // colStrIsCompile
            // 
            this.colStrIsCompile.AppearanceCell.Options.UseTextOptions = true;
            this.colStrIsCompile.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            this.colStrIsCompile.AppearanceHeader.Options.UseTextOptions = true;
            this.colStrIsCompile.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            this.colStrIsCompile.Caption = "编译";
            this.colStrIsCompile.FieldName = "strIsCompile";
            this.colStrIsCompile.Name = "colStrIsCompile";
            this.colStrIsCompile.OptionsColumn.AllowEdit = false;
            this.colStrIsCompile.OptionsColumn.AllowMove = false;
            this.colStrIsCompile.OptionsColumn.ReadOnly = true;
            this.colStrIsCompile.Visible = true;
            this.colStrIsCompile.VisibleIndex = 2;
            this.colStrIsCompile.Width = 36;
            // 
            // colTypeDescEx
            // 
            this.colTypeDescEx.AppearanceCell.Options.UseTextOptions = true;
            this.colTypeDescEx.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            this.colTypeDescEx.AppearanceHeader.Options.UseTextOptions = true;
            this.colTypeDescEx.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            this.colTypeDescEx.Caption = "类型";
            this.colTypeDescEx.FieldName = "TypeDescEx";
            this.colTypeDescEx.Name = "colTypeDescEx";
            this.colTypeDescEx.OptionsColumn.AllowEdit = false;
            this.colTypeDescEx.OptionsColumn.AllowMove = false;
            this.colTypeDescEx.OptionsColumn.ReadOnly = true;
            this.colTypeDescEx.Visible = true;
            this.colTypeDescEx.VisibleIndex = 3;
            this.colTypeDescEx.Width = 36;
            // 
            // colStrIsEncry
            // 
            this.colStrIsEncry.AppearanceCell.Options.UseTextOptions = true;
            this.colStrIsEncry.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            this.colStrIsEncry.AppearanceHeader.Options.UseTextOptions = true;
            this.colStrIsEncry.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            this.colStrIsEncry.Caption = "加锁";
            this.colStrIsEncry.FieldName = "strIsEncry";
            this.colStrIsEncry.Name = "colStrIsEncry";
            this.colStrIsEncry.OptionsColumn.AllowEdit = false;
            this.colStrIsEncry.OptionsColumn.AllowMove = false;
            this.colStrIsEncry.OptionsColumn.ReadOnly = true;
            this.colStrIsEncry.Visible = true;
            this.colStrIsEncry.VisibleIndex = 4;
            this.colStrIsEncry.Width = 36;
            // 
            // colCreateTime
            // 
            this.colCreateTime.Caption = "创建时间";
            this.colCreateTime.FieldName = "CreateTimeDesc";
            this.colCreateTime.Name = "colCreateTime";
            this.colCreateTime.OptionsColumn.AllowEdit = false;
            this.colCreateTime.OptionsColumn.AllowMove = false;
            this.colCreateTime.OptionsColumn.ReadOnly = true;
            this.colCreateTime.Visible = true;
            this.colCreateTime.VisibleIndex = 5;
            this.colCreateTime.Width = 96;
            // 
            // colModifiedTimeDesc
            // 
            this.colModifiedTimeDesc.AppearanceHeader.Options.UseTextOptions = true;
            this.colModifiedTimeDesc.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            this.colModifiedTimeDesc.Caption = "修改时间";
            this.colModifiedTimeDesc.FieldName = "ModifiedTimeDesc";
            this.colModifiedTimeDesc.Name = "colModifiedTimeDesc";
            this.colModifiedTimeDesc.OptionsColumn.AllowEdit = false;
            this.colModifiedTimeDesc.OptionsColumn.AllowMove = false;
            this.colModifiedTimeDesc.OptionsColumn.ReadOnly = true;
            this.colModifiedTimeDesc.Visible = true;
            this.colModifiedTimeDesc.VisibleIndex = 6;
            this.colModifiedTimeDesc.Width = 96;
            // 
            // colGroupName
            // 
            this.colGroupName.AppearanceHeader.Options.UseTextOptions = true;
            this.colGroupName.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            this.colGroupName.Caption = "分组";
            this.colGroupName.FieldName = "GroupName";
            this.colGroupName.Name = "colGroupName";
            this.colGroupName.OptionsColumn.AllowEdit = false;
            this.colGroupName.OptionsColumn.AllowMove = false;
            this.colGroupName.OptionsColumn.ReadOnly = true;
            this.colGroupName.Visible = true;
            this.colGroupName.VisibleIndex = 7;
            this.colGroupName.Width = 57;
            // 
            // colAuthor
            // 
            this.colAuthor.Caption = "来源";
            this.colAuthor.FieldName = "AuthorDesc";
            this.colAuthor.Name = "colAuthor";
            this.colAuthor.OptionsColumn.AllowEdit = false;
            this.colAuthor.OptionsColumn.AllowMove = false;
            this.colAuthor.OptionsColumn.ReadOnly = true;
            this.colAuthor.Visible = true;
            this.colAuthor.VisibleIndex = 8;
            // 
            // gcGroup
            // 
            this.gcGroup.Dock = DockStyle.Fill;
            gridLevelNode1.RelationName = "Level1";
            this.gcGroup.LevelTree.Nodes.AddRange(new GridLevelNode[] {
            gridLevelNode1});
            this.gcGroup.Location = new Point(0, 0);
            this.gcGroup.MainView = this.gvGroup;
            this.gcGroup.Name = "gcGroup";
            this.gcGroup.RepositoryItems.AddRange(new RepositoryItem[] {
            this.repositoryItemCheckEdit1});
            this.gcGroup.Size = new Size(200, 302);
            this.gcGroup.TabIndex = 4;
            this.gcGroup.ViewCollection.AddRange(new BaseView[] {
            this.gvGroup});
            // 
            // gvGroup
            // 
            this.gvGroup.Columns.AddRange(new GridColumn[] {
            this.colCategorySelect,
            this.colCategory});
            this.gvGroup.GridControl = this.gcGroup;
            this.gvGroup.Name = "gvGroup";
            this.gvGroup.OptionsCustomization.AllowColumnMoving = false;
            this.gvGroup.OptionsCustomization.AllowColumnResizing = false;
            this.gvGroup.OptionsCustomization.AllowFilter = false;
            this.gvGroup.OptionsCustomization.AllowGroup = false;
            this.gvGroup.OptionsDetail.EnableMasterViewMode = false;
            this.gvGroup.OptionsView.ShowGroupPanel = false;
            // 
            // colCategorySelect
            // 
            this.colCategorySelect.Caption = " ";
            this.colCategorySelect.ColumnEdit = this.repositoryItemCheckEdit1;
            this.colCategorySelect.FieldName = "IsSelected";
            this.colCategorySelect.Name = "colCategorySelect";
            this.colCategorySelect.OptionsColumn.AllowSort = DefaultBoolean.False;
            this.colCategorySelect.OptionsColumn.FixedWidth = true;
            this.colCategorySelect.OptionsFilter.AllowFilter = false;
            this.colCategorySelect.Visible = true;
            this.colCategorySelect.VisibleIndex = 0;
            this.colCategorySelect.Width = 28;
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // colCategory
            // 
            this.colCategory.AppearanceCell.Options.UseTextOptions = true;
            this.colCategory.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            this.colCategory.AppearanceHeader.Options.UseTextOptions = true;
            this.colCategory.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            this.colCategory.Caption = "分组";
            this.colCategory.FieldName = "Code";
            this.colCategory.Name = "colCategory";
            this.colCategory.OptionsColumn.AllowEdit = false;
            this.colCategory.OptionsColumn.ReadOnly = true;
            this.colCategory.OptionsFilter.AllowFilter = false;
            this.colCategory.Visible = true;
            this.colCategory.VisibleIndex = 1;
            this.colCategory.Width = 148;
            // 
            // splitter1
            // 
            this.splitter1.Location = new Point(200, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new Size(3, 302);
            this.splitter1.TabIndex = 5;
            this.splitter1.TabStop = false;
            // 
            // pLinqInstantFeedbackSource
            // 
            this.pLinqInstantFeedbackSource.GetEnumerable += new EventHandler<DevExpress.Data.PLinq.GetEnumerableEventArgs>(this.pLinqInstantFeedbackSource_GetEnumerable);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gcGroup);
            this.panel1.Dock = DockStyle.Left;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(200, 302);
            this.panel1.TabIndex = 6;
            // 
            // FuncsUC
            // 
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.gcFuncs);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panel1);
            this.Margin = new Padding(2);
            this.Name = "FuncsUC";
            this.Size = new Size(587, 302);
            ((ISupportInitialize)(this.gcFuncs)).EndInit();
            ((ISupportInitialize)(this.gdView)).EndInit();
            ((ISupportInitialize)(this.repTextCodeEdit)).EndInit();
            ((ISupportInitialize)(this.gcGroup)).EndInit();
            ((ISupportInitialize)(this.gvGroup)).EndInit();
            ((ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
