/*
 * Lets the user narrow a list of trade units by ticking items in three check lists, and shows the
 * result in a nested TradeUnitView. Ticks change through the checkbox editor, a double-click on a
 * row, or a click on the checkbox column's header; the group and category lists then notify the
 * model's FilterService. The three check models' OnFilter events and the nested view's callback
 * all lead to HandleTradeUnitsFilter, which reads the visible trade units from FilterService and
 * passes them to the nested view. The constructor must add the view and bind the grids before the
 * model is initialised and the handlers are attached. Cleanup undoes that wiring and nulls
 * ControlModel, after which the workspace methods return early. Workspace settings hold the ticked
 * items and the nested view's settings in one XML string.
 */
using System;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System.Drawing;
using System.Windows.Forms;
using BriviVik.Common.Interface;
using BriviVik.Common;
using BriviVik.Modules.Common.DevExpressEx;
using BriviVik.Modules.Common.Forms;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using TradeUnitView = BriviVik.Modules.TradeUnit.Views.TradeUnitView;
using BriviVik.Modules.Common;
using CyvaNix.Log;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using BriviVik.Modules.TradeUnit.ViewModels;

namespace BriviVik.Modules.TradeUnit.Views.TacticRunItems
{
    /// <summary>
    /// Panel with three check lists (groups, categories, instruments) stacked in a 200 px left
    /// column, and a TradeUnitView spanning all three rows on the right. As an IWorkspacePart, it
    /// saves the ticked items together with the nested view's own settings.
    /// </summary>
    public class TacticGroupUC : BaseUserControl, IWorkspacePart
    {
        /// <summary>
        /// Init binds the three grids to this instance's CheckItems lists. If a different model is
        /// assigned after construction, the grids stay bound to the old lists.
        /// </summary>
        public TacticGroupViewModel ControlModel { get; set; } = new TacticGroupViewModel();

        /// <summary>
        /// Created by the field initializer, so it exists before the constructor body runs. Dock
        /// Fill makes it fill plContainer, the panel that spans all three rows.
        /// </summary>
        private TradeUnitView tradeUnitView = new TradeUnitView() { Dock = DockStyle.Fill };

        public TacticGroupUC()
        {
            InitializeComponent();
            // When DesignMode is true, only the designer layout is built: no nested view is added
            // and no model or handler is wired.
            if (!DesignMode)
            {
                tradeUnitView.UsedOnTacticRunManager = true;
                // The nested view calls this back when it wants the check-list filter reapplied.
                tradeUnitView.LoadFilterOnTacticRunManager = LoadFilterOnTacticRunManager;
                // The view goes into plContainer, not into this control directly, so it takes the
                // right-hand cell of the table layout.
                plContainer.Controls.Add(tradeUnitView);
                // Init reads the CheckItems lists and sets the RefreshSelectAllAction callbacks of
                // the model that the property initializer created, so that model must already
                // exist here.
                Init();

                // Init has already bound the grids. The model is then initialised with the same
                // ProgramTradeService instance the nested view uses.
                ControlModel.Init(tradeUnitView.ViewModel.ProgramTradeService);
                // The three subscriptions route to the same refresh. Cleanup removes these same
                // three handlers.
                ControlModel.GroupCheckModel.OnFilter += GroupCheckModel_OnFilter;
                ControlModel.GoodsCheckModel.OnFilter += GoodsCheckModel_OnFilter;
                ControlModel.CodeTypeCheckModel.OnFilter += CodeTypeCheckModel_OnFilter;

                AutoSize = true;
            }
        }

        /// <summary>
        /// The callback is handed straight to the nested view; this control never invokes it
        /// itself.
        /// </summary>
        public void SetActiveFunctionPageAction(Action<ETacticRunFunction> activeFunctionPageAction)
        {
            tradeUnitView.ActiveFunctionPage = activeFunctionPageAction;
        }

        /// <summary>
        /// Read from the nested view's view model on each access rather than cached here.
        /// </summary>
        public IProgramTradeService ProgramTradeService => tradeUnitView.ViewModel.ProgramTradeService;

        /// <summary>
        /// Takes the same path as the three OnFilter handlers, so a request from the nested view is
        /// throttled the same way.
        /// </summary>
        private void LoadFilterOnTacticRunManager()
        {
            HandleTradeUnitsFilter();
        }

        /// <summary>
        /// The three OnFilter handlers are identical. They ignore sender and arguments, and each
        /// one makes the whole visible list be read again.
        /// </summary>
        private void CodeTypeCheckModel_OnFilter(object sender, EventArgs e)
        {
           HandleTradeUnitsFilter();
        }

        private void GoodsCheckModel_OnFilter(object sender, EventArgs e)
        {
           HandleTradeUnitsFilter();
        }

        private void GroupCheckModel_OnFilter(object sender, EventArgs e)
        {
            HandleTradeUnitsFilter();
        }

        /// <summary>
        /// WinForms timer, so Tick is raised on the UI thread. Null means no refresh is pending;
        /// non-null means a Tick is already scheduled.
        /// </summary>
        private Timer filterTimer;

        /// <summary>
        /// On the UI thread the filter is applied at once. Calls from other threads are marshalled
        /// with BeginInvoke and coalesced: while a 100 ms timer is pending, further calls are
        /// dropped, so a burst of filter events causes a single refresh.
        /// </summary>
        private void HandleTradeUnitsFilter()
        {
            // Calls made on the UI thread skip the timer entirely, so each such call reads and
            // applies the list at once, with no coalescing.
            if (!InvokeRequired)
            {
                // The filter service decides which trade units are visible; this control only
                // hands its result to the nested view.
                var tradeUnits = ControlModel.FilterService.ReadTradeUnitVisibleList();
                tradeUnitView.FilterTradeUnit(tradeUnits);
                return;
            }
            BeginInvoke(new Action(() =>
            {
                // This check runs inside the BeginInvoke delegate, on the UI thread, so
                // filterTimer is only read and written on that thread and needs no lock.
                if (filterTimer != null)
                {
                    return;
                }
                // Example: three filter events arrive from a worker thread within 100 ms. The
                // first queued delegate creates this timer, the next two find it non-null and
                // return, and one Tick about 100 ms later applies the filter once.
                filterTimer = new Timer()
                {
                    Interval = 100,
                };
                filterTimer.Tick += FilterTimer_Tick;
                filterTimer.Start();
            }));
        }

        /// <summary>
        /// Tick runs on the UI thread, the same thread that sets filterTimer, so the stop-and-clear
        /// cannot interleave with the delegate in HandleTradeUnitsFilter.
        /// </summary>
        private void FilterTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped and cleared before filtering, so a filter event raised while
            // the list is being read arms a new timer instead of being lost.
            filterTimer.Stop();
            filterTimer = null;
            // Uses the same two calls as the immediate path, reading the list at the time of the
            // Tick rather than at the time of the event.
            var tradeUnits = ControlModel.FilterService.ReadTradeUnitVisibleList();
            tradeUnitView.FilterTradeUnit(tradeUnits);
        }

        public override void Cleanup()
        {
            // Handlers and refresh callbacks are detached so the check models no longer reach into
            // this control's grids after cleanup.
            base.Cleanup();
            // A pending timer is stopped and disposed so that no Tick reaches ControlModel after
            // it is set to null further down.
            if (filterTimer != null)
            {
                filterTimer.Stop();
                filterTimer.Dispose();
                filterTimer = null;
            }
            // Cleared so the nested view can no longer call back into this control's filter
            // refresh.
            tradeUnitView.LoadFilterOnTacticRunManager = null;
            ControlModel.GroupCheckModel.OnFilter -= GroupCheckModel_OnFilter;
            ControlModel.GoodsCheckModel.OnFilter -= GoodsCheckModel_OnFilter;
            ControlModel.CodeTypeCheckModel.OnFilter -= CodeTypeCheckModel_OnFilter;
            ControlModel.GroupCheckModel.RefreshSelectAllAction = null;
            ControlModel.GoodsCheckModel.RefreshSelectAllAction = null;
            ControlModel.CodeTypeCheckModel.RefreshSelectAllAction = null;
        
            if (ControlModel != null)
            {
                // ControlModel is nulled here, which is why the workspace and double-click
                // handlers test it for null.
                ControlModel.ManualClose();
                ControlModel = null;
            }
        }

        /// <summary>
        /// Only the nested view's state is consulted; ticking items in the three lists does not by
        /// itself mark the workspace as changed.
        /// </summary>
        public bool WorkspaceIsChanged => tradeUnitView.WorkspaceIsChanged;

        /// <summary>
        /// Builds one TacticRunSerializer from the current items of the group, category and goods
        /// lists. The nested view's own setting is stored in it as a string, and the whole object
        /// is serialised to XML.
        /// </summary>
        public string GetWorkspaceSetting(string workspaceName)
        {
            // After Cleanup there is no model, and an empty string is written for this part.
            if (ControlModel == null)
            {
                return string.Empty;
            }
            Logger.Info("TacticGroup_TacticRunSerializer Begin...");
            TacticRunSerializer ret = new TacticRunSerializer();
            // Each list's current items are added to the serializer's matching collection.
            // LoadConfig receives them back through the deserialised object.
            ret.GroupCheckItems.AddRange(ControlModel.GroupCheckModel.CheckItems);
            ret.CodeTypeCheckItems.AddRange(ControlModel.CodeTypeCheckModel.CheckItems);
            ret.GoodsCheckItems.AddRange(ControlModel.GoodsCheckModel.CheckItems);

            // The nested view's settings travel inside the same XML document as the check items,
            // and LoadWorkspaceSetting unpacks them in the same pairing.
            ret.TradeSettingsXml = tradeUnitView.GetWorkspaceSetting(workspaceName);
            Logger.Info("TacticGroup_TacticRunSerializer Prepare...");
            // The returned XML string is the whole setting for this part, including the nested
            // view's embedded setting.
            string xml = Serializer.XmlSerializer<TacticRunSerializer>(ret);
            Logger.Info("TacticGroup_TacticRunSerializer End");

            return xml;
        }

        public void LoadWorkspaceSetting(string settingsXml)
        {
            // A null or empty setting, or XML that deserialises to null, leaves the current
            // selections unchanged.
            if (ControlModel == null || string.IsNullOrEmpty(settingsXml))
            {
                return;
            }
            Logger.Info("TacticGroup_TacticRunDeserializer Begin...");
            // Logging wraps only the deserialisation; LoadConfig and the nested view's load are
            // not logged.
            var config = Serializer.XmlDeserializer<TacticRunSerializer>(settingsXml);
            Logger.Info("TacticGroup_TacticRunDeserializer End");
            if (config == null)
            {
                return;
            }
            // The check lists are restored before the nested view loads its settings.
            ControlModel.LoadConfig(config);
            // Whatever string was stored in TradeSettingsXml is passed on unchanged. The nested
            // view decides how to treat a null or empty value.
            tradeUnitView.LoadWorkspaceSetting(config.TradeSettingsXml);
        }

        /// <summary>
        /// Has no body. This part's settings are produced only through GetWorkspaceSetting and
        /// restored through LoadWorkspaceSetting.
        /// </summary>
        public void SaveWorkspaceSetting(string workspaceName)
        {
        }

        /// <summary>
        /// Applies the same setup to all three grids: InitGridControl with identical arguments,
        /// default border, no footer, auto column width, and editing enabled. It then binds each
        /// grid to its model's CheckItems list, attaches the header-paint, click, double-click and
        /// checkbox-change handlers, and registers the header repaint callback. Each list's
        /// handlers touch only that list's own model and grid.
        /// </summary>
        private void Init()
        {
            #region 品种分组

            gridGroup.InitGridControl(false, "", "", false, true, null);
            viewGroup.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            viewGroup.OptionsView.ShowFooter = false;
            viewGroup.OptionsView.ColumnAutoWidth = true;
            // The grids must be editable for the checkbox column to take clicks; the caption
            // columns are set non-editable in the designer, so only the tick can change.
            viewGroup.OptionsBehavior.Editable = true;
            viewGroup.OptionsBehavior.ReadOnly = false;

            // Rows show each item's Caption and IsSelected fields through the designer's two
            // columns.
            gridGroup.DataSource = ControlModel.GroupCheckModel.CheckItems;
            viewGroup.CustomDrawColumnHeader += viewGroup_CustomDrawColumnHeader;
            viewGroup.Click += viewGroup_Click;
            gridGroup.MouseDoubleClick += gridGroup_MouseDoubleClick;
            riceGroupSelect.EditValueChanged += RiceGroupSelect_EditValueChanged;

            // The model invokes this callback to repaint the header checkbox. Cleanup sets it back
            // to null.
            ControlModel.GroupCheckModel.RefreshSelectAllAction = SetGroupCheckdState;

            #endregion

            #region 品种类型

            // Same setup as the group grid, bound to the category model's list.
            gridCodeType.InitGridControl(false, "", "", false, true, null);
            viewCodeType.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            viewCodeType.OptionsView.ShowFooter = false;
            viewCodeType.OptionsView.ColumnAutoWidth = true;
            viewCodeType.OptionsBehavior.Editable = true;
            viewCodeType.OptionsBehavior.ReadOnly = false;

            gridCodeType.DataSource = ControlModel.CodeTypeCheckModel.CheckItems;
            viewCodeType.CustomDrawColumnHeader += viewCodeType_CustomDrawColumnHeader;
            viewCodeType.Click += viewCodeType_Click;
            gridCodeType.MouseDoubleClick += gridCodeType_MouseDoubleClick;
            riceCodeTypeSelect.EditValueChanged += RiceCodeTypeSelect_EditValueChanged;

            ControlModel.CodeTypeCheckModel.RefreshSelectAllAction = SetCodeTypeCheckdState;

            #endregion

            #region 品种

            // Same setup as the other two grids, bound to the goods model's list.
            gridGoods.InitGridControl(false, "", "", false, true, null);
            viewGoods.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            viewGoods.OptionsView.ShowFooter = false;
            viewGoods.OptionsView.ColumnAutoWidth = true;
            viewGoods.OptionsBehavior.Editable = true;
            viewGoods.OptionsBehavior.ReadOnly = false;

            gridGoods.DataSource = ControlModel.GoodsCheckModel.CheckItems;
            viewGoods.CustomDrawColumnHeader += viewGoods_CustomDrawColumnHeader;
            viewGoods.Click += viewGoods_Click;
            gridGoods.MouseDoubleClick += gridGoods_MouseDoubleClick;
            riceGoodsSelect.EditValueChanged += RiceGoodsSelect_EditValueChanged;

            ControlModel.GoodsCheckModel.RefreshSelectAllAction = SetGoodsCheckdState;

            #endregion
        }

        #region Group
        private void viewGroup_Click(object sender, EventArgs e)
        {
            // Click carries no mouse position, so the hit is computed from the current cursor
            // position. Only a click on the checkbox column's header toggles select-all.
            Point clientPoint = gridGroup.PointToClient(MousePosition);
            GridHitInfo info = viewGroup.CalcHitInfo(clientPoint);
            // InColumn is true for a hit on a column header, so a click on a cell does not toggle
            // select-all.
            if (info.InColumn)
            {
                if (info.Column == colGroupSelected)
                {
                    ControlModel.GroupCheckModel.AllSelect = !ControlModel.GroupCheckModel.AllSelect;
                    // Runs after AllSelect has been flipped, so the filter service sees the new
                    // state.
                    ControlModel.FilterService.FireFilterItemChanged(true, true);
                    // Rows are refreshed so each row's checkbox shows the new state after
                    // AllSelect changed.
                    viewGroup.RefreshData();
                }
            }
        }

        /// <summary>
        /// The checkbox column's caption is a single space in the designer, so the painted checkbox
        /// is the only visible content of that header.
        /// </summary>
        private void viewGroup_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            if (e.Column == colGroupSelected)
            {
                // The standard header is painted first, then the select-all checkbox on top.
                // Handled stops the grid from painting the header again over it.
                e.Painter.DrawObject(e.Info);
                // AllSelect is read on every paint, so an InvalidateColumnHeader call is enough to
                // show a changed state.
                DevWfHelper.DrawCheckBox(e, ControlModel.GroupCheckModel.AllSelect);
                e.Handled = true;
            }
        }

        private void gridGroup_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            // ControlModel is copied to a local because Cleanup can set it to null.
            var controlModel = ControlModel;
            if (controlModel == null) return;
            GridHitInfo hi = viewGroup.CalcHitInfo(e.Location);
            if (hi.HitTest == GridHitTest.RowPreview || hi.HitTest == GridHitTest.RowCell)
            {
                // The focused row is used rather than the hit row; the first click of the
                // double-click has already focused the row under the cursor.
                var model = viewGroup.GetRow(viewGroup.FocusedRowHandle) as NormalCheckItem;
                if (model == null)
                {
                    return;
                }
                // A double-click on a row leaves that item as the only ticked one in the list.
                controlModel.GroupCheckModel.OnlyCheckOne(model);
                ControlModel.FilterService.FireFilterItemChanged(true, true);
                viewGroup.RefreshData();
            }
        }

        private void RiceGroupSelect_EditValueChanged(object sender, EventArgs e)
        {
            // The grid has not yet posted the editor value to the row, so IsSelected is set here
            // directly. That way the commands and the filter see the new tick.
            if (!(viewGroup.GetRow(viewGroup.FocusedRowHandle) is NormalCheckItem model))
            {
                return;
            }
            if (!(sender is CheckEdit check))
            {
                return;
            }
            // The value comes from the checkbox editor in the grid cell. True ticks the focused
            // row's item and runs the checked command; false unticks it and runs the unchecked
            // command.
            if ((bool)check.EditValue)
            {
                model.IsSelected = true;
                ControlModel.GroupCheckModel.CheckedCommand.Execute(null);
            }
            else
            {
                model.IsSelected = false;
                ControlModel.GroupCheckModel.UnCheckedCommand.Execute(null);
            }
            ControlModel.FilterService.FireFilterItemChanged(true, true);
        }

        /// <summary>
        /// Called by the check model when its select-all state changes, so the header checkbox gets
        /// repainted.
        /// </summary>
        private void SetGroupCheckdState()
        {
            // Only marks the header for repaint. The new checkbox state is drawn by
            // viewGroup_CustomDrawColumnHeader, which reads AllSelect.
            viewGroup.InvalidateColumnHeader(colGroupSelected);
        }
        #endregion

        #region CodeType
        /// <summary>
        /// Works like viewGroup_Click for the category grid and its checkbox column.
        /// </summary>
        private void viewCodeType_Click(object sender, EventArgs e)
        {
            Point clientPoint = gridCodeType.PointToClient(MousePosition);
            GridHitInfo info = viewCodeType.CalcHitInfo(clientPoint);
            if (info.InColumn)
            {
                if (info.Column == colCodeTypeSelected)
                {
                    // The category list passes false as the first argument where the group list
                    // passes true.
                    ControlModel.CodeTypeCheckModel.AllSelect = !ControlModel.CodeTypeCheckModel.AllSelect;
                    ControlModel.FilterService.FireFilterItemChanged(false, true);
                    viewCodeType.RefreshData();
                }
            }
        }

        /// <summary>
        /// Same header painting as the group grid, driven by the category model's AllSelect.
        /// </summary>
        private void viewCodeType_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            if (e.Column == colCodeTypeSelected)
            {
                e.Painter.DrawObject(e.Info);
                DevWfHelper.DrawCheckBox(e, ControlModel.CodeTypeCheckModel.AllSelect);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Works like the group double-click: the focused row's item becomes the only ticked one,
        /// and the filter service is called with false as the first argument.
        /// </summary>
        private void gridCodeType_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            var controlModel = ControlModel;
            if (controlModel == null) return;
            GridHitInfo hi = viewCodeType.CalcHitInfo(e.Location);
            if (hi.HitTest == GridHitTest.RowPreview || hi.HitTest == GridHitTest.RowCell)
            {
                var model = viewCodeType.GetRow(viewCodeType.FocusedRowHandle) as NormalCheckItem;
                if (model == null)
                {
                    return;
                }
                controlModel.CodeTypeCheckModel.OnlyCheckOne(model);
                ControlModel.FilterService.FireFilterItemChanged(false, true);
                viewCodeType.RefreshData();
            }
        }

        /// <summary>
        /// Same flow as the group checkbox handler, calling the filter service with false as the
        /// first argument.
        /// </summary>
        private void RiceCodeTypeSelect_EditValueChanged(object sender, EventArgs e)
        {
            if (!(viewCodeType.GetRow(viewCodeType.FocusedRowHandle) is NormalCheckItem model))
            {
                return;
            }
            if (!(sender is CheckEdit check))
            {
                return;
            }
            if ((bool)check.EditValue)
            {
                model.IsSelected = true;
                ControlModel.CodeTypeCheckModel.CheckedCommand.Execute(null);
            }
            else
            {
                model.IsSelected = false;
                ControlModel.CodeTypeCheckModel.UnCheckedCommand.Execute(null);
            }
            ControlModel.FilterService.FireFilterItemChanged(false, true);
        }

        /// <summary>
        /// Category counterpart of SetGroupCheckdState.
        /// </summary>
        private void SetCodeTypeCheckdState()
        {
            viewCodeType.InvalidateColumnHeader(colCodeTypeSelected);
        }
        #endregion

        #region Goods
        /// <summary>
        /// Hit testing is the same as in the other two lists; only a header click on
        /// colGoodsSelected toggles select-all.
        /// </summary>
        private void viewGoods_Click(object sender, EventArgs e)
        {
            Point clientPoint = gridGoods.PointToClient(MousePosition);
            GridHitInfo info = viewGoods.CalcHitInfo(clientPoint);
            if (info.InColumn)
            {
                if (info.Column == colGoodsSelected)
                {
                    // Unlike the group and category lists, this handler calls no
                    // FireFilterItemChanged.
                    ControlModel.GoodsCheckModel.AllSelect = !ControlModel.GoodsCheckModel.AllSelect;
                    viewGoods.RefreshData();
                }
            }
        }

        /// <summary>
        /// Same header painting as the other lists, driven by the goods model's AllSelect.
        /// </summary>
        private void viewGoods_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            if (e.Column == colGoodsSelected)
            {
                e.Painter.DrawObject(e.Info);
                DevWfHelper.DrawCheckBox(e, ControlModel.GoodsCheckModel.AllSelect);
                e.Handled = true;
            }
        }

        /// <summary>
        /// As with select-all, the goods double-click only changes ticks and refreshes the rows; it
        /// makes no FireFilterItemChanged call.
        /// </summary>
        private void gridGoods_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            var controlModel = ControlModel;
            if (controlModel == null) return;
            GridHitInfo hi = viewGoods.CalcHitInfo(e.Location);
            if (hi.HitTest == GridHitTest.RowPreview || hi.HitTest == GridHitTest.RowCell)
            {
                var model = viewGoods.GetRow(viewGoods.FocusedRowHandle) as NormalCheckItem;
                if (model == null)
                {
                    return;
                }
                controlModel.GoodsCheckModel.OnlyCheckOne(model);
                viewGoods.RefreshData();
            }
        }

        /// <summary>
        /// Sets IsSelected and runs the goods model's checked or unchecked command, and calls no
        /// FireFilterItemChanged, unlike the other two lists.
        /// </summary>
        private void RiceGoodsSelect_EditValueChanged(object sender, EventArgs e)
        {
            if (!(viewGoods.GetRow(viewGoods.FocusedRowHandle) is NormalCheckItem model))
            {
                return;
            }
            if (!(sender is CheckEdit check))
            {
                return;
            }
            if ((bool)check.EditValue)
            {
                model.IsSelected = true;
                ControlModel.GoodsCheckModel.CheckedCommand.Execute(null);
            }
            else
            {
                model.IsSelected = false;
                ControlModel.GoodsCheckModel.UnCheckedCommand.Execute(null);
            }
        }

        /// <summary>
        /// Goods counterpart of SetGroupCheckdState.
        /// </summary>
        private void SetGoodsCheckdState()
        {
            viewGoods.InvalidateColumnHeader(colGoodsSelected);
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraGrid.GridControl gridGoods;
        private GridView viewGoods;
        private DevExpress.XtraGrid.GridControl gridGroup;
        private GridView viewGroup;
        private DevExpress.XtraGrid.GridControl gridCodeType;
        private GridView viewCodeType;
        private Panel plContainer;
        private GridColumn colGroup;
        private GridColumn colCodeType;
        private GridColumn colGoods;
        private GridColumn colGroupSelected;
        private RepositoryItemCheckEdit riceGroupSelect;
        private GridColumn colCodeTypeSelected;
        private RepositoryItemCheckEdit riceCodeTypeSelect;
        private GridColumn colGoodsSelected;
        private RepositoryItemCheckEdit riceGoodsSelect;

        /// <summary>
        /// Disposes designer-created components; tradeUnitView is a child of plContainer and is
        /// disposed with the control tree.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's components container is disposed here. Child controls go through
            // base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The table has a fixed 200 px column and a second column taking the remaining width. Its
        /// three rows are sized 30, 35 and 35 percent. Example: at the designed height of 456 px,
        /// the rows are about 137, 160 and 160 px, so with 3 px margins on each side the grid
        /// heights become 130, 153 and 155. Each grid has a 28 px fixed, non-sortable checkbox
        /// column bound to IsSelected at index 0, and a centred, read-only Caption column at index
        /// 1.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.gridGroup = new DevExpress.XtraGrid.GridControl();
            this.viewGroup = new GridView();
            this.colGroup = new GridColumn();
            this.gridCodeType = new DevExpress.XtraGrid.GridControl();
            this.viewCodeType = new GridView();
            this.colCodeType = new GridColumn();
            this.gridGoods = new DevExpress.XtraGrid.GridControl();
            this.viewGoods = new GridView();
            this.colGoods = new GridColumn();
            this.plContainer = new Panel();
            this.riceGroupSelect = new RepositoryItemCheckEdit();
            this.colGroupSelected = new GridColumn();
            this.colCodeTypeSelected = new GridColumn();
            this.riceCodeTypeSelect = new RepositoryItemCheckEdit();
            this.colGoodsSelected = new GridColumn();
            this.riceGoodsSelect = new RepositoryItemCheckEdit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridCodeType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewCodeType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridGoods)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewGoods)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riceGroupSelect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riceCodeTypeSelect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riceGoodsSelect)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.gridGroup, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.gridCodeType, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.gridGoods, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.plContainer, 1, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 35F));
            this.tableLayoutPanel1.Size = new Size(906, 456);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // gridGroup
            // 
            this.gridGroup.Dock = DockStyle.Fill;
            this.gridGroup.Location = new Point(3, 3);
            this.gridGroup.MainView = this.viewGroup;
            this.gridGroup.Name = "gridGroup";
            this.gridGroup.RepositoryItems.AddRange(new RepositoryItem[] {
            this.riceGroupSelect});
            this.gridGroup.Size = new Size(462, 130);
            this.gridGroup.TabIndex = 2;
            this.gridGroup.ViewCollection.AddRange(new BaseView[] {
            this.viewGroup});
            // 
            // viewGroup
            // 
            this.viewGroup.Columns.AddRange(new GridColumn[] {
            this.colGroupSelected,
            this.colGroup});
            this.viewGroup.GridControl = this.gridGroup;
            this.viewGroup.Name = "viewGroup";
            this.viewGroup.OptionsCustomization.AllowGroup = false;
            this.viewGroup.OptionsView.ShowGroupPanel = false;
            // 
            // colGroup
            // 
            this.colGroup.AppearanceCell.Options.UseTextOptions = true;
            this.colGroup.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colGroup.AppearanceHeader.Options.UseTextOptions = true;
            this.colGroup.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colGroup.Caption = "分组";
            this.colGroup.FieldName = "Caption";
            this.colGroup.Name = "colGroup";
            this.colGroup.OptionsColumn.AllowEdit = false;
            this.colGroup.OptionsColumn.ReadOnly = true;
            this.colGroup.OptionsFilter.AllowFilter = false;
            this.colGroup.Visible = true;
            this.colGroup.VisibleIndex = 1;
            this.colGroup.Width = 148;
            // 
            // gridCodeType
            // 
            this.gridCodeType.Dock = DockStyle.Fill;
            this.gridCodeType.Location = new Point(3, 139);
            this.gridCodeType.MainView = this.viewCodeType;
            this.gridCodeType.Name = "gridCodeType";
            this.gridCodeType.RepositoryItems.AddRange(new RepositoryItem[] {
            this.riceCodeTypeSelect});
            this.gridCodeType.Size = new Size(462, 153);
            this.gridCodeType.TabIndex = 1;
            this.gridCodeType.ViewCollection.AddRange(new BaseView[] {
            this.viewCodeType});
            // 
            // viewCodeType
            // 
            this.viewCodeType.Columns.AddRange(new GridColumn[] {
            this.colCodeTypeSelected,
            this.colCodeType});
            this.viewCodeType.GridControl = this.gridCodeType;
            this.viewCodeType.Name = "viewCodeType";
            this.viewCodeType.OptionsCustomization.AllowGroup = false;
            this.viewCodeType.OptionsView.ShowGroupPanel = false;
            // 
            // colCodeType
            // 
            this.colCodeType.AppearanceCell.Options.UseTextOptions = true;
            this.colCodeType.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colCodeType.AppearanceHeader.Options.UseTextOptions = true;
            this.colCodeType.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colCodeType.Caption = "分类";
            this.colCodeType.FieldName = "Caption";
            this.colCodeType.Name = "colCodeType";
            this.colCodeType.OptionsColumn.AllowEdit = false;
            this.colCodeType.OptionsColumn.ReadOnly = true;
            this.colCodeType.OptionsFilter.AllowFilter = false;
            this.colCodeType.Visible = true;
            this.colCodeType.VisibleIndex = 1;
            this.colCodeType.Width = 148;
            // 
            // gridGoods
            // 
            this.gridGoods.Dock = DockStyle.Fill;
            this.gridGoods.Location = new Point(3, 298);
            this.gridGoods.MainView = this.viewGoods;
            this.gridGoods.Name = "gridGoods";
            this.gridGoods.RepositoryItems.AddRange(new RepositoryItem[] {
            this.riceGoodsSelect});
            this.gridGoods.Size = new Size(462, 155);
            this.gridGoods.TabIndex = 0;
            this.gridGoods.ViewCollection.AddRange(new BaseView[] {
            this.viewGoods});
            // 
            // viewGoods
            // 
            this.viewGoods.Columns.AddRange(new GridColumn[] {
            this.colGoodsSelected,
            this.colGoods});
            this.viewGoods.GridControl = this.gridGoods;
            this.viewGoods.Name = "viewGoods";
            this.viewGoods.OptionsCustomization.AllowGroup = false;
            this.viewGoods.OptionsView.ShowGroupPanel = false;
            // 
            // colGoods
            // 
            this.colGoods.AppearanceCell.Options.UseTextOptions = true;
            this.colGoods.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colGoods.AppearanceHeader.Options.UseTextOptions = true;
            this.colGoods.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colGoods.Caption = "商品";
            this.colGoods.FieldName = "Caption";
            this.colGoods.Name = "colGoods";
            this.colGoods.OptionsColumn.AllowEdit = false;
            this.colGoods.OptionsColumn.ReadOnly = true;
            this.colGoods.OptionsFilter.AllowFilter = false;
            this.colGoods.Visible = true;
            this.colGoods.VisibleIndex = 1;
            this.colGoods.Width = 148;
            // 
            // plContainer
            // 
            this.plContainer.Dock = DockStyle.Fill;
            this.plContainer.Location = new Point(471, 3);
            this.plContainer.Name = "plContainer";
            this.tableLayoutPanel1.SetRowSpan(this.plContainer, 3);
            this.plContainer.Size = new Size(432, 450);
            this.plContainer.TabIndex = 3;
            // 
            // riceGroupSelect
            // 
            this.riceGroupSelect.AutoHeight = false;
            this.riceGroupSelect.Name = "riceGroupSelect";
            // 
            // colGroupSelected
            // 
            this.colGroupSelected.Caption = " ";
            this.colGroupSelected.ColumnEdit = this.riceGroupSelect;
            this.colGroupSelected.FieldName = "IsSelected";
            this.colGroupSelected.Name = "colGroupSelected";
            this.colGroupSelected.OptionsColumn.FixedWidth = true;
            this.colGroupSelected.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colGroupSelected.OptionsColumn.AllowSize = false;
            this.colGroupSelected.OptionsFilter.AllowFilter = false;
            this.colGroupSelected.Visible = true;
            this.colGroupSelected.VisibleIndex = 0;
            this.colGroupSelected.Width = 28;
            // 
            // colCodeTypeSelected
            // 
            this.colCodeTypeSelected.Caption = " ";
            this.colCodeTypeSelected.ColumnEdit = this.riceCodeTypeSelect;
            this.colCodeTypeSelected.FieldName = "IsSelected";
            this.colCodeTypeSelected.Name = "colCodeTypeSelected";
            this.colCodeTypeSelected.OptionsColumn.FixedWidth = true;
            this.colCodeTypeSelected.OptionsColumn.AllowSize = false;
            this.colCodeTypeSelected.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colCodeTypeSelected.OptionsFilter.AllowFilter = false;
            this.colCodeTypeSelected.Visible = true;
            this.colCodeTypeSelected.VisibleIndex = 0;
            this.colCodeTypeSelected.Width = 28;
            // 
            // riceCodeTypeSelect
            // 
            this.riceCodeTypeSelect.AutoHeight = false;
            this.riceCodeTypeSelect.Name = "riceCodeTypeSelect";
            // 
            // colGoodsSelected
            // 
            this.colGoodsSelected.Caption = " ";
            this.colGoodsSelected.ColumnEdit = this.riceGoodsSelect;
            this.colGoodsSelected.FieldName = "IsSelected";
            this.colGoodsSelected.Name = "colGoodsSelected";
            this.colGoodsSelected.OptionsColumn.FixedWidth = true;
            this.colGoodsSelected.OptionsColumn.AllowSize = false;
            this.colGoodsSelected.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colGoodsSelected.OptionsFilter.AllowFilter = false;
            this.colGoodsSelected.Visible = true;
            this.colGoodsSelected.VisibleIndex = 0;
            this.colGoodsSelected.Width = 28;
            // 
            // riceGoodsSelect
            // 
            this.riceGoodsSelect.AutoHeight = false;
            this.riceGoodsSelect.Name = "riceGoodsSelect";
            // 
            // TacticGroupUC
            // 
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "TacticGroupUC";
            this.Size = new Size(906, 456);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridCodeType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewCodeType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridGoods)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewGoods)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riceGroupSelect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riceCodeTypeSelect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riceGoodsSelect)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
