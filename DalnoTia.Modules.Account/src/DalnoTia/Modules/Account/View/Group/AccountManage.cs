/*
 * Hosts four data lists (accounts, code-type positions, trades, orders) as tab pages of one tab
 * control docked over the whole control. Each list has its groups cleared, is set to GangedGroup1,
 * and gets a page titled with its own ModuleItemInfo.ModuleTitle. The currentDataList field
 * follows the selected page. It starts at the account list and is re-read from the selected page
 * on every tab change, or whenever it is found null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BriviVik.Modules.Common.Forms;

namespace DalnoTia.Modules.Account.View.Group
{
    /// <summary>
    /// 账户管理
    /// </summary>
    public partial class AccountManage : BaseUserControl
    {
        public AccountManage()
        {
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            // Uses a clone of the shared AccountManage module item, not the constant itself.
            ModuleItemInfo = BriviVik.Common.ModuleItemConstant.AccountManage.Clone() as BriviVik.Modules.Model.ModuleItem;

            tabControlDataList.ItemSize = CyvaNix.Common.Win32Helper.DpiSize(0, 20);

            var accountList = new DataList.AccountList();
            // Clearing all groups before selecting GangedGroup1 leaves only that group selected;
            // every list below gets the same two calls.
            accountList.ViewModel.CancelAllGroupCmd.Execute(null);
            accountList.ViewModel.SelectGroupCmd.Execute(BriviVik.Modules.Model.GroupID.GangedGroup1);

            TabPage pageAccountList = new TabPage(accountList.ModuleItemInfo.ModuleTitle)
            {
                Margin = new Padding(0)
            };
            pageAccountList.Controls.Add(accountList);
            tabControlDataList.TabPages.Add(pageAccountList);

            var codetypePositionListUc = new DataList.CodeTypePositionListUc();
            codetypePositionListUc.ViewModel.CancelAllGroupCmd.Execute(null);
            codetypePositionListUc.ViewModel.SelectGroupCmd.Execute(BriviVik.Modules.Model.GroupID.GangedGroup1);

            TabPage pageCodetypePositionListUc = new TabPage(codetypePositionListUc.ModuleItemInfo.ModuleTitle)
            {
                Margin = new Padding(0)
            };
            pageCodetypePositionListUc.Controls.Add(codetypePositionListUc);
            tabControlDataList.TabPages.Add(pageCodetypePositionListUc);

            var tradeList = new DataList.TradeList();

            tradeList.ViewModel.CancelAllGroupCmd.Execute(null);
            tradeList.ViewModel.SelectGroupCmd.Execute(BriviVik.Modules.Model.GroupID.GangedGroup1);

            TabPage pageTradeList = new TabPage(tradeList.ModuleItemInfo.ModuleTitle)
            {
                Margin = new Padding(0)
            };
            pageTradeList.Controls.Add(tradeList);
            tabControlDataList.TabPages.Add(pageTradeList);

            // Only the order list gets an explicit fore colour, ARGB (255, 64, 64, 64), a dark
            // grey.
            var orderList = new DataList.OrderList()
            {
                ForeColor = Color.FromArgb(255, 64, 64, 64)
            };
            orderList.ViewModel.CancelAllGroupCmd.Execute(null);
            orderList.ViewModel.SelectGroupCmd.Execute(BriviVik.Modules.Model.GroupID.GangedGroup1);

            TabPage pageOrderList = new TabPage(orderList.ModuleItemInfo.ModuleTitle)
            {
                Margin = new Padding(0)
            };
            pageOrderList.Controls.Add(orderList);
            tabControlDataList.TabPages.Add(pageOrderList);

            // Page 0 holds the account list and is the selected page at start, so the field is set
            // to match it without waiting for a tab change.
            currentDataList = accountList;
        }

        private void GetSelectedList()
        {
            // With no selected tab or an empty page, currentDataList keeps its old value; a first
            // control that is not a BaseUserControl sets it to null.
            TabPage selectedTabPage = tabControlDataList.SelectedTab;
            if (selectedTabPage != null && selectedTabPage.Controls.Count > 0)
            {
                currentDataList = selectedTabPage.Controls[0] as BaseUserControl;
            }
        }

        private BaseUserControl currentDataList;
        public BaseUserControl GetCurrentDataList()
        {
            // A null field triggers one re-read of the selected page, and the result can still be
            // null.
            if (currentDataList == null)
            {
                GetSelectedList();
            }

            return currentDataList;
        }

        private void TabControlDataList_SelectedIndexChanged(object sender, EventArgs e)
        {
            GetSelectedList();
        }
    }
}
