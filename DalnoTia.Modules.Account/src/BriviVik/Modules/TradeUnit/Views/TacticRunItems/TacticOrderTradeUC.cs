/*
 * Shows a checkable account grid on the left and four tab pages on the right, holding an account
 * list, a category position list, an order and trade list, and a tactic account monitor. Grid
 * clicks, double-clicks and check edits change the selection through the view model's
 * AccountCheckModel. Its OnFilter event drives a handler that gathers the selected trade accounts,
 * hands them to three of the hosted views and sends a ganged message of type TradeAccount.
 * ControlModel must exist before Init runs, and Cleanup unhooks and clears it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.TradeUnit;
using DalnoTia.Modules.Account.View.DataList;

namespace BriviVik.Modules.TradeUnit.Views.TacticRunItems
{
    /// <summary>
    /// 策略运行下委托成交列表  TacticOrderTradeUC
    /// </summary>
    public partial class TacticOrderTradeUC : BaseUserControl
    {
        /// <summary>
        /// The child views live as long as this control. The constructor puts each on its own tab,
        /// and all but codeType receive the account filter.
        /// </summary>
        private readonly AccountList accountList = new AccountList();
        private readonly CodeTypePositionListUc codeType = new CodeTypePositionListUc();
        private readonly OrderTradeList orderTradeList = new OrderTradeList();
        private readonly TacticAccountUC tacticAccountUC = new TacticAccountUC();

        #region 数据与命令

        /// <summary>
        /// Built in the constructor with this control passed in, and set to null by Cleanup.
        /// </summary>
        public TacticOrderTradeViewModel ControlModel { get; set; }

        #endregion

        #region 界面处理

        /// <summary>
        /// 使用无参构造函数创建 TacticOrderTradeUC.cs
        /// </summary>
        public TacticOrderTradeUC()
        {
            this.InitializeComponent();
            // Must come before Init, because Init subscribes to AccountCheckModel.OnFilter and
            // binds the grid to its CheckItems.
            this.ControlModel = new TacticOrderTradeViewModel(this);
            this.Init();

            //策略下的子界面有单独的逻辑处理， 用于区别于帐户管理中的功能
            this.accountList.UsedOnTacticRunManager(true);
            ControlAppearance.ControlAutoSize(this, false, false, true, true);

            // The order and trade list is switched into tactic-run mode before it is hosted, just
            // as accountList is above.
            this.tabAccount.Controls.Add(this.accountList);
            this.tabCodeType.Controls.Add(this.codeType);
            this.orderTradeList.UsedOnTacticRunManager = true;
            this.tabOrderTrade.Controls.Add(this.orderTradeList);

            this.tabTacticMonitor.Controls.Add(this.tacticAccountUC);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Runs the filter once at load, so the child views and linked pages start from the
            // initial selection before any user change.
            this.AccountCheckModel_OnFilter(this, EventArgs.Empty);
        }

        /// <summary>
        /// 清理资源
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            if (this.ControlModel != null)
            {
                // Detached before ManualClose and before nulling, so the model no longer calls
                // back into this control.
                this.ControlModel.AccountCheckModel.OnFilter -= this.AccountCheckModel_OnFilter;
                this.ControlModel.AccountCheckModel.RefreshSelectAllAction = null;
                this.ControlModel.ManualClose();
                this.ControlModel = null;
            }
        }
        public void HandleActiveFunctionPage(ETacticRunFunction eTacticRunFunction)
        {
            // Only two function values pick a tab; any other value leaves the current tab as it
            // is.
            switch (eTacticRunFunction)
            {
                case ETacticRunFunction.OrderTrade:
                    this.tabControl1.SelectedTab = this.tabOrderTrade;
                    break;
                case ETacticRunFunction.TacticMonitor:
                    this.tabControl1.SelectedTab = this.tabTacticMonitor;
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region 相关方法
        /// <summary>
        /// 初始化操作对象
        /// </summary>
        private void Init()
        {
            this.ControlModel.AccountCheckModel.OnFilter += this.AccountCheckModel_OnFilter;

            DevWfHelper.InitGridControl(this.gridAccount, false, "", "", false, true, null, null);
            this.viewAccount.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.viewAccount.OptionsView.ShowFooter = false;
            this.viewAccount.OptionsView.ColumnAutoWidth = true;
            this.viewAccount.OptionsBehavior.Editable = true;
            this.viewAccount.OptionsBehavior.ReadOnly = false;
            this.gridAccount.DataSource = this.ControlModel.AccountCheckModel.CheckItems;

            this.viewAccount.CustomDrawColumnHeader += this.viewAccount_CustomDrawColumnHeader;
            this.viewAccount.Click += this.viewAccount_Click;
            this.gridAccount.MouseDoubleClick += this.gridAccount_MouseDoubleClick;
            this.riceAccountSelect.EditValueChanged += this.RiceAccountSelect_EditValueChanged;

            this.ControlModel.AccountCheckModel.RefreshSelectAllAction = SetAccountCheckdState;
        }

        //账户选择状态变更
        private void AccountCheckModel_OnFilter(object sender, EventArgs e)
        {
            // The capacity is the total account count, an upper bound. Example: with three
            // accounts and two checked, the list holds two TradeAccount entries. ToList takes a
            // snapshot of the dictionary values before the loop walks them.
            var list = new List<TradeAccountEntity>(this.ControlModel.TradeUserEntityDic.Count);
            foreach (var item in this.ControlModel.TradeUserEntityDic.Values.ToList())
            {
                if (item.CheckItem.IsSelected)
                {
                    list.Add(item.TradeAccount);
                }
            }

            this.accountList?.HandleAccountFilter(list);
            this.orderTradeList?.HandleAccountFilter(list);
            this.tacticAccountUC?.HandleAccountFilter(list);
            //当这些数据的交易账户发生变更，通知联动发生
            var gangedMsgModel = this.ControlModel.GetGangedMsg(this.GetPageCode());
            gangedMsgModel.TradeAccounts = list;
            gangedMsgModel.GangedType = GangedType.TradeAccount;
            this.ControlModel.SendGangedMsg(gangedMsgModel);
        }

        private void viewAccount_Click(object sender, EventArgs e)
        {
            // Click carries no coordinates, so the current mouse position is turned into grid
            // client coordinates for the hit test. A click on the selection column header toggles
            // AllSelect, and RefreshData repaints the row check boxes.
            Point p = this.viewAccount.GridControl.PointToClient(Control.MousePosition);
            GridHitInfo hi = this.viewAccount.CalcHitInfo(p);
            if (hi.InColumn && hi.Column == this.colAccountSelected)
            {
                this.ControlModel.AccountCheckModel.AllSelect = !this.ControlModel.AccountCheckModel.AllSelect;
                this.viewAccount.RefreshData();
            }
        }

        private void viewAccount_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            if (e.Column == this.colAccountSelected)
            {
                // Draws the normal header first, then a check box showing AllSelect on top.
                // Setting Handled suppresses the default header drawing.
                e.Painter.DrawObject(e.Info);
                DevWfHelper.DrawCheckBox(e, this.ControlModel.AccountCheckModel.AllSelect);
                e.Handled = true;
            }
        }

        private void gridAccount_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Works on the left button only. Row and EmptyRow hits both act on the focused row,
            // which OnlyCheckOne makes the single checked account.
            if (e.Button != MouseButtons.Left) { return; }

            TacticOrderTradeViewModel viewModel = this.ControlModel;
            if (viewModel == null) { return; }

            GridHitInfo hi = this.viewAccount.CalcHitInfo(e.Location);
            if (hi.HitTest == GridHitTest.EmptyRow || hi.HitTest == GridHitTest.Row)
            {
                NormalCheckItem entity = this.viewAccount.GetRow(this.viewAccount.FocusedRowHandle) as NormalCheckItem;
                if (entity == null) { return; }

                viewModel.AccountCheckModel.OnlyCheckOne(entity);
                this.viewAccount.RefreshData();
            }
        }

        private void RiceAccountSelect_EditValueChanged(object sender, EventArgs e)
        {
            // The editor changes the focused row, so that row is the one being edited. IsSelected
            // is set before the matching command runs, so the command sees the new state.
            NormalCheckItem entity = this.viewAccount.GetRow(this.viewAccount.FocusedRowHandle) as NormalCheckItem;
            if (entity == null) { return; }

            CheckEdit sendObj = sender as CheckEdit;
            if (sendObj == null) { return; }

            if ((bool)sendObj.EditValue)
            {
                entity.IsSelected = true;
                this.ControlModel.AccountCheckModel.CheckedCommand.Execute(null);
            }
            else
            {
                entity.IsSelected = false;
                this.ControlModel.AccountCheckModel.UnCheckedCommand.Execute(null);
            }
        }

        /// <summary>
        /// 刷新所有账户的选择状态
        /// </summary>
        private void SetAccountCheckdState()
        {
            // Assigned as RefreshSelectAllAction in Init. Invalidating the header makes
            // viewAccount_CustomDrawColumnHeader repaint the check box with the current AllSelect.
            this.viewAccount.InvalidateColumnHeader(this.colAccountSelected);
        }
        #endregion
    }
}
