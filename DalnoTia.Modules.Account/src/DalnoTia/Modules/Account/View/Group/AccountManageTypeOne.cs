/*
 * Builds a tabbed view of account, code-type position, order and trade lists, in that order, and
 * lets a host drive it through ISwitchUI and the other public members. A host can select a page,
 * size the code-type column, push one display type to all four lists, and replace or append pages.
 * Only the order and trade lists get the group commands here; the account and position lists get
 * none. The four list fields stay set even after AddOrUpdateUI replaces their pages, so Cleanup
 * and SetDisplayType still reach the original lists.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using DalnoTia.Modules.Account.ViewModel;

namespace DalnoTia.Modules.Account.View.Group
{
    public partial class AccountManageTypeOne : BaseUserControl, ISwitchUI
    {
        public AccountManageTypeOne()
        {
            InitializeComponent();
            Init();
        }

        private DataList.AccountList accountList;
        private DataList.CodeTypePositionListUc codeTypePositionListUc;
        private DataList.OrderList orderList;
        private DataList.TradeList tradeList;

        /// <summary>
        /// Only the four list fields are cleaned, each skipped when null, before the base cleanup.
        /// A control put in through AddOrUpdateUI is not reached unless it is one of these
        /// instances.
        /// </summary>
        public override void Cleanup()
        {
            accountList?.Cleanup();
            codeTypePositionListUc?.Cleanup();
            orderList?.Cleanup();
            tradeList?.Cleanup();
            base.Cleanup();
        }

        private void Init()
        {
            // Tab height is recomputed through Win32Helper.DpiSize(0, 20) in place of the
            // designer's fixed Size(0, 20).
            tabControlDataList.ItemSize = CyvaNix.Common.Win32Helper.DpiSize(0, 20);

            ModuleItemInfo = BriviVik.Common.ModuleItemConstant.AccountManageTypeOne.Clone() as BriviVik.Modules.Model.ModuleItem;

            accountList = new DataList.AccountList();

            TabPage pageAccountList = new TabPage(accountList.ModuleItemInfo.ModuleTitle)
            {
                Margin = new Padding(0)
            };
            pageAccountList.Controls.Add(accountList);
            tabControlDataList.TabPages.Add(pageAccountList);

            codeTypePositionListUc = new DataList.CodeTypePositionListUc();

            TabPage pageCodetypePositionListUc = new TabPage(codeTypePositionListUc.ModuleItemInfo.ModuleTitle)
            {
                Margin = new Padding(0)
            };
            pageCodetypePositionListUc.Controls.Add(codeTypePositionListUc);
            tabControlDataList.TabPages.Add(pageCodetypePositionListUc);

            orderList = new DataList.OrderList();

            // Clearing all groups and then selecting GangedGroup1 leaves only that group selected;
            // the account and position lists above get no such calls.
            orderList.ViewModel.CancelAllGroupCmd.Execute(null);
            orderList.ViewModel.SelectGroupCmd.Execute(BriviVik.Modules.Model.GroupID.GangedGroup1);

            TabPage pageOrderList = new TabPage(orderList.ModuleItemInfo.ModuleTitle)
            {
                Margin = new Padding(0)
            };
            pageOrderList.Controls.Add(orderList);
            tabControlDataList.TabPages.Add(pageOrderList);

            tradeList = new DataList.TradeList();
            tradeList.ViewModel.CancelAllGroupCmd.Execute(null);
            tradeList.ViewModel.SelectGroupCmd.Execute(BriviVik.Modules.Model.GroupID.GangedGroup1);

            TabPage pageTradeList = new TabPage(tradeList.ModuleItemInfo.ModuleTitle)
            {
                Margin = new Padding(0)
            };
            pageTradeList.Controls.Add(tradeList);
            tabControlDataList.TabPages.Add(pageTradeList);

            // Page 0 holds the account list and is the selected page at start, so the field is set
            // to match it without waiting for a tab change.
            currentDataList = accountList;
        }

        private void GetSelectedList()
        {
            TabPage selectedTabPage = tabControlDataList.SelectedTab;
            if(selectedTabPage != null && selectedTabPage.Controls.Count > 0)
            {
                // Only the first control on the page counts; the field is refreshed on a tab change,
                // after AddOrUpdateUI, or while it is null.
                currentDataList = selectedTabPage.Controls[0] as BaseUserControl;
            }
        }

        private BaseUserControl currentDataList;
        public BaseUserControl GetCurrentDataList()
        {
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

        /// <summary>
        /// 设置界面。
        /// </summary>
        /// <param name="pageIndex">当前页签索引。</param>
        /// <param name="codeTypeWidth">代码和类型的宽度（值大于0）。</param>
        public void SetUI(int pageIndex, int codeTypeWidth)
        {
            // pageIndex goes to the tab control without the range check that SwitchUI applies.
            // codeTypePositionListUc is always set by Init, so it is used without a null check.
            tabControlDataList.SelectedIndex = pageIndex;
            codeTypePositionListUc.SetCodeTypeSize(codeTypeWidth);
        }

        public void SetDisplayType(BriviVik.Modules.Model.EDisplayType displayType = BriviVik.Modules.Model.EDisplayType.Normal)
        {
            BriviVik.Modules.Model.EDisplayType defaultDisplayType;
            // A stored default, when TryGetDefaultDisplayType finds one, overrides the argument.
            // The parameter, Normal unless given, applies only when no default is stored.
            if (this.TryGetDefaultDisplayType(out defaultDisplayType))
            {
                displayType = defaultDisplayType;
            }

            accountList?.SetDisplayType(displayType);
            codeTypePositionListUc?.SetDisplayType(displayType);
            orderList?.SetDisplayType(displayType);
            tradeList?.SetDisplayType(displayType);
        }

        public void AddOrUpdateUI(int index, UserControl userControl)
        {
            if (userControl != null)
            {
                // The current selection is saved first, so that SwitchUI can put it back after the
                // page change if it is still a valid index.
                int previousSelectedIndex = tabControlDataList.SelectedIndex;
                this.SuspendLayout();
                // An index from 0 to Count-1 replaces that page's content and title; any other
                // index, such as -1 or Count, appends a new page. With the four initial pages,
                // index 2 swaps out the order list and index 4 adds a fifth page.
                if (index >= 0 && index < tabControlDataList.TabPages.Count)
                {
                    tabControlDataList.TabPages[index].Controls.Clear();
                    tabControlDataList.TabPages[index].Controls.Add(userControl);
                    tabControlDataList.TabPages[index].Text = userControl.Text;
                }
                else
                {
                    TabPage newTabPage = new TabPage(userControl.Text)
                    {
                        Margin = new Padding(0)
                    };
                    newTabPage.Controls.Add(userControl);

                    tabControlDataList.TabPages.Add(newTabPage);
                }
                this.ResumeLayout(false);
                SwitchUI(previousSelectedIndex);
                // Called explicitly because replacing the content of the page that is already
                // selected leaves SelectedIndex unchanged, so no SelectedIndexChanged is raised.
                GetSelectedList();
            }

            foreach (TabPage page in tabControlDataList.TabPages)
            {
                Console.WriteLine(page.Text + " " + page.Controls.Count);
            }
        }

        public void SwitchUI(int index)
        {
            // Out-of-range indexes, including -1, are ignored and leave the selection unchanged.
            if(index >= 0 && index < tabControlDataList.TabPages.Count)
            {
                tabControlDataList.SelectedIndex = index;
            }
        }

        public void CheckShowCodeType(bool isChecked)
        {
            // Forwarded to the position list's PositionList, and skipped if either of them is
            // null.
            codeTypePositionListUc?.PositionList?.CheckShowCodeType(isChecked);
        }
    }
}
