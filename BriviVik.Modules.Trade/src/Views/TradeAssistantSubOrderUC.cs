/*
 * Binds the view model's order-setting object to this control's checkboxes, radio buttons and
 * numeric boxes, shows the account-state list in a check tree and the goods list in a grid, and
 * forwards edits and button clicks to view model commands. Load wires everything once and sets the
 * view model's Loaded flag last. Every change handler checks that flag, so values pushed while the
 * bindings are being set up do not run ValueChangedCommand. Closed clears Loaded first, then
 * detaches the list sources, disposes the binding source and drops the view model.
 */
using DevExpress.Data;
using DevExpress.Mvvm;
using DevExpress.XtraTreeList;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Modules.Common;

namespace ZenleTec.Modules.Trade.Views
{
    public partial class TradeAssistantSubOrderUC : UserControl
    {
        /// <summary>
        /// Binding is deferred to Load, by which time the ViewModel property can have been
        /// assigned.
        /// </summary>
        public TradeAssistantSubOrderUC()
        {
            InitializeComponent();

            this.Load += TradeAssistantSubOrderUC_Load;
        }

        /// <summary>
        /// Wraps ViewModel.OrderSetting, and every setting binding goes through it, so the controls
        /// read from and write to that one object.
        /// </summary>
        BindingSource m_bs = new BindingSource();
        BindingSource m_bsAccounts = new BindingSource();
        /// <summary>
        /// Hidden from the designer and from editor lists; it must be set before Load, or the
        /// control stays unbound.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TradeAssistantSubOrderViewModel ViewModel { get; set; }

        private void TradeAssistantSubOrderUC_Load(object sender, EventArgs e)
        {
            // Detaching here makes the wiring below run at most once.
            this.Load -= TradeAssistantSubOrderUC_Load;

            // With no view model nothing is bound and Loaded is never set, so every change handler
            // stays inert.
            if (this.ViewModel == null)
                return;

            m_bs.DataSource = ViewModel.OrderSetting;

            #region 开始状态设置
            // OnPropertyChanged writes each click straight back to the setting instead of waiting
            // for validation.
            ckbEnabledStart.DataBindings.Add("Checked", m_bs, "EnabledStart", false, DataSourceUpdateMode.OnPropertyChanged);
            ckbEnabledStart.CheckedChanged += ControlValueChanged;
            #endregion

            #region 监听全部单
            ckbWatchOtherbill.DataBindings.Add("Checked", m_bs, "watchOtherbillOrNot", false, DataSourceUpdateMode.OnPropertyChanged);
            ckbWatchOtherbill.CheckedChanged += ControlValueChanged;
            ckbWatchPatternOrder.DataBindings.Add("Checked", m_bs, "watchPatternOrder", false, DataSourceUpdateMode.OnPropertyChanged);
            ckbWatchPatternOrder.CheckedChanged += ControlValueChanged;
            #endregion

            #region 监控账户
            // The click handler below toggles checks only for hits on the tree's last column.
            tlAccounts.Columns.AddVisible("Account");
            tlAccounts.DataSource = ViewModel.AccountStates;
            tlAccounts.MouseClick += TlAccounts_MouseClick;
            // Detached again in Closed so the tree is not refreshed after teardown.
            ViewModel.AccountStates.ListChanged += AccountStates_ListChanged;
            tlAccounts.ExpandAll();
            #endregion

            #region 监控范围
            rbWatchGoodsInclude.DataBindings.Add("Checked", m_bs, "watchGoodsIncludeOrNot", false, DataSourceUpdateMode.OnPropertyChanged);
            rbWatchGoodsInclude.CheckedChanged += ControlValueChanged;
            ckbFilterbyGoodsCategory.DataBindings.Add("Checked", m_bs, "filterbyGoodsCategory", false, DataSourceUpdateMode.OnPropertyChanged);
            ckbFilterbyGoodsCategory.CheckedChanged += ControlValueChanged;
            DevWfHelper.InitGridControl(gcWatchGoods, false, "", "", false, true, null, null);
            this.gvWatchGoods.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.gvWatchGoods.OptionsView.ColumnAutoWidth = true;
            this.gvWatchGoods.OptionsView.ShowFooter = false;
            this.gvWatchGoods.SelectionChanged += GvWatchGoods_SelectionChanged;
            this.gcWatchGoods.DataSource = this.ViewModel.GoodItems;

            // Enabled follows view model properties one way (Never), so the buttons never write
            // back.
            btDeleteGoods.DataBindings.Add("Enabled", ViewModel, "EnableDeleteGoods", false, DataSourceUpdateMode.Never);
            btClearGoods.DataBindings.Add("Enabled", ViewModel, "EnableClearGoods", false, DataSourceUpdateMode.Never);
            #endregion

            #region 撤单设置
            // rbAfterOneSecCancel and rbConditionCancel share one panel and so form a radio group;
            // checking the condition option unchecks this one and writes false to
            // afterOneSecCancelOrNot.
            rbAfterOneSecCancel.DataBindings.Add("Checked", this.m_bs, "afterOneSecCancelOrNot", false, DataSourceUpdateMode.OnPropertyChanged);
            rbAfterOneSecCancel.CheckedChanged += ControlValueChanged;

            ckbDelayCancelOrder.DataBindings.Add("Checked", this.m_bs, "delayCancelOrderOrNot", false, DataSourceUpdateMode.OnPropertyChanged);
            ckbDelayCancelOrder.CheckedChanged += ControlValueChanged;
            nudDelayCancelOrderSec.DataBindings.Add("Value", this.m_bs, "delayCancelOrderSec", false, DataSourceUpdateMode.OnPropertyChanged);
            // Enabled mirrors the checkbox; Never keeps the numeric box from ever pushing a value
            // into the checkbox.
            nudDelayCancelOrderSec.DataBindings.Add("Enabled", this.ckbDelayCancelOrder, "Checked", false, DataSourceUpdateMode.Never);
            nudDelayCancelOrderSec.ValueChanged += ControlValueChanged;

            ckbPriceCancelOrder.DataBindings.Add("Checked", this.m_bs, "priceCancelOrderOrNot", false, DataSourceUpdateMode.OnPropertyChanged);
            ckbPriceCancelOrder.CheckedChanged += ControlValueChanged;
            nudPriceCancelOrderJumpNum.DataBindings.Add("Value", this.m_bs, "priceCancelOrderJumpNum", false, DataSourceUpdateMode.OnPropertyChanged);
            nudPriceCancelOrderJumpNum.DataBindings.Add("Enabled", this.ckbPriceCancelOrder, "Checked", false, DataSourceUpdateMode.Never);
            nudPriceCancelOrderJumpNum.ValueChanged += ControlValueChanged;
            #endregion

            #region 撤单成功后续处理
            // The condition-cancel options can only be edited while rbConditionCancel is checked.
            tlpConditionCancel.DataBindings.Add("Enabled", this.rbConditionCancel, "Checked", false, DataSourceUpdateMode.Never);
            rbAfterCancelDoNothing.DataBindings.Add("Checked", this.m_bs, "afterCancelNoOpOrNot", false, DataSourceUpdateMode.OnPropertyChanged);
            rbAfterCancelDoNothing.CheckedChanged += ControlValueChanged;

            // These two radios are not bound; the setting is copied in by hand before the handler
            // is attached, so this assignment does not pass through the handler.
            if (this.ViewModel.OrderSetting.afterCancelNewPriceOneOrNot)
                this.rbAfterCancelNewPriceOne.Checked = true;
            this.rbAfterCancelNewPriceOne.CheckedChanged += RbAfterCancelNewPriceOne_CheckedChanged;

            ckbAfterCancelNewPriceOneOffset.DataBindings.Add("Checked", this.m_bs, "afterCancelNewPriceOneAndOffsetOrNot", false, DataSourceUpdateMode.OnPropertyChanged);
            ckbAfterCancelNewPriceOneOffset.CheckedChanged += ControlValueChanged;
            nudAfterCancelNewPriceOneJumpNum.DataBindings.Add("Value", this.m_bs, "afterCancelNewPriceOneJumpNum", false, DataSourceUpdateMode.OnPropertyChanged);
            nudAfterCancelNewPriceOneJumpNum.DataBindings.Add("Enabled", this.ckbAfterCancelNewPriceOneOffset, "Checked", false, DataSourceUpdateMode.Never);
            nudAfterCancelNewPriceOneJumpNum.ValueChanged += ControlValueChanged;
            // The offset checkbox and its jump count can only be edited while the first price
            // option is selected.
            tlpAfterCancelNewPriceOne.DataBindings.Add("Enabled", this.rbAfterCancelNewPriceOne, "Checked", false, DataSourceUpdateMode.Never);

            if (this.ViewModel.OrderSetting.afterCancelNewPriceTwoOrNot)
                this.rbAfterCancelNewPriceTwo.Checked = true;
            this.rbAfterCancelNewPriceTwo.CheckedChanged += RbAfterCancelNewPriceTwo_CheckedChanged;
            nudAfterCancelNewPriceTwoJumpNum.DataBindings.Add("Value", this.m_bs, "afterCancelNewPriceTwoJumpNum", false, DataSourceUpdateMode.OnPropertyChanged);
            nudAfterCancelNewPriceTwoJumpNum.DataBindings.Add("Enabled", this.rbAfterCancelNewPriceTwo, "Checked", false, DataSourceUpdateMode.Never);
            nudAfterCancelNewPriceTwoJumpNum.ValueChanged += ControlValueChanged;

            // The three re-order price options share a panel with radioButton7, so selecting any
            // one of them unchecks the others.
            tlpAfterCancelReOrder.DataBindings.Add("Enabled", this.rbAfterCancelReOrder, "Checked", false, DataSourceUpdateMode.Never);
            #endregion

            #region 重发设置
            ckbEnableRetryNum.DataBindings.Add("Checked", this.m_bs, "retryOrNot", false, DataSourceUpdateMode.OnPropertyChanged);
            ckbEnableRetryNum.CheckedChanged += ControlValueChanged;
            nudRetryNum.DataBindings.Add("Value", this.m_bs, "retryNum", false, DataSourceUpdateMode.OnPropertyChanged);
            nudRetryNum.DataBindings.Add("Enabled", this.ckbEnableRetryNum, "Checked", false, DataSourceUpdateMode.Never);
            nudRetryNum.ValueChanged += ControlValueChanged;
            #endregion

            // Set only after every binding exists, which turns the change handlers on.
            this.ViewModel.Loaded = true;

        }

        /// <summary>
        /// Expanding again after each refresh keeps the nodes that were added or rebuilt visible.
        /// </summary>
        private void AccountStates_ListChanged(object sender, ListChangedEventArgs e)
        {
            this.tlAccounts.RefreshDataSource();
            this.tlAccounts.ExpandAll();
        }

        /// <summary>
        /// Teardown for the owner to call. Loaded goes false first, so any change events raised
        /// while sources are detached do not run commands.
        /// </summary>
        public void Closed()
        {
            if (ViewModel == null)
                return;

            this.ViewModel.Loaded = false;

            #region 监控账户
            // The tree is unbound before the list is cleared, so the clear does not repaint a tree
            // that is being torn down.
            this.tlAccounts.DataSource = null;
            ViewModel.AccountStates.ListChanged -= AccountStates_ListChanged;
            lock (ViewModel.AccountStates)
            {
                ViewModel.AccountStates.Clear();
            }
            #endregion

            #region 监控范围
            this.gvWatchGoods.SelectionChanged -= GvWatchGoods_SelectionChanged;
            this.gcWatchGoods.DataSource = null;
            #endregion

            // After this and the null ViewModel below, the handlers that check ViewModel return at
            // once.
            if (this.m_bs != null)
            {
                this.m_bs.Dispose();
                this.m_bs = null;
            }
            this.ViewModel = null;
        }

        private void TlAccounts_MouseClick(object sender, MouseEventArgs e)
        {
            // Only single left clicks toggle a node.
            if (e.Button != MouseButtons.Left || e.Clicks > 1)
                return;

            Point point = new Point(e.X, e.Y);
            var hit = this.tlAccounts.CalcHitInfo(point);
            // The tree is not editable, so a click on the cell does not toggle it by itself; this
            // does. Passing true applies the new state to related nodes as well, for example
            // checking a parent node also checks its child nodes.
            if (hit.Column == tlAccounts.Columns.LastOrDefault())
            {
                if (hit.HitInfoType == HitInfoType.Button || hit.HitInfoType == HitInfoType.Cell)
                {
                    tlAccounts.SetNodeCheckState(hit.Node, hit.Node.Checked ? CheckState.Unchecked : CheckState.Checked, true);
                }
            }
        }

        private void AccountStates_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.tlAccounts.RefreshDataSource();
            this.tlAccounts.ExpandAll();
        }

        /// <summary>
        /// Shared by all bound controls; it only signals that something changed, because the
        /// binding has already written the new value into OrderSetting.
        /// </summary>
        private void ControlValueChanged(object sender, EventArgs e)
        {
            if (this.ViewModel != null && this.ViewModel.Loaded)
                this.ViewModel.ValueChangedCommand.Execute(null);
        }

        /// <summary>
        /// Fires on both check and uncheck. Switching from the first price option to the second
        /// runs both handlers, one writing false and one writing true, so the command runs twice.
        /// </summary>
        private void RbAfterCancelNewPriceTwo_CheckedChanged(object sender, EventArgs e)
        {
            if (this.ViewModel != null && this.ViewModel.Loaded)
            {
                this.ViewModel.OrderSetting.afterCancelNewPriceTwoOrNot = this.rbAfterCancelNewPriceTwo.Checked;
                this.ViewModel.ValueChangedCommand.Execute(null);
            }
        }

        private void RbAfterCancelNewPriceOne_CheckedChanged(object sender, EventArgs e)
        {
            if (this.ViewModel != null && this.ViewModel.Loaded)
            {
                this.ViewModel.OrderSetting.afterCancelNewPriceOneOrNot = this.rbAfterCancelNewPriceOne.Checked;
                this.ViewModel.ValueChangedCommand.Execute(null);
            }
        }

        /// <summary>
        /// The selected-row count is what the view model uses to decide whether delete and clear
        /// are allowed; RefreshCanExecuteds re-evaluates them.
        /// </summary>
        private void GvWatchGoods_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ViewModel == null)
                return;

            this.ViewModel.SelectGoodsCount = this.gvWatchGoods.SelectedRowsCount;
            this.ViewModel.RefreshCanExecuteds();
        }

        private void btAddGoods_Click(object sender, EventArgs e)
        {
            this.ViewModel.AddGoodsCommand.Execute(null);
        }

        private void btDeleteGoods_Click(object sender, EventArgs e)
        {
            // GetSelectedRows returns row handles, and GetRow maps each one to its data object.
            // For example, selecting rows 0 and 2 passes a list of those two goods items.
            this.ViewModel.DeleteGoodsCommand.Execute(
                this.gvWatchGoods.GetSelectedRows().Select(c => this.gvWatchGoods.GetRow(c)).ToList());
        }

        private void btClearGoods_Click(object sender, EventArgs e)
        {
            this.ViewModel.ClearGoodsCommand.Execute(null);
        }

    }
}
