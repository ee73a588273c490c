/*
 * Composes a group view with an account list at top left, a tab control at top right and a
 * code-type position list below, in a live or a history layout chosen by the constructor flag. The
 * history layout uses history account, order and trade lists and receives its data through SetData
 * or SetData2. The live layout adds an order-trade list, a pattern page and an agent page, and it
 * turns on pattern filtering for the positions. Every member is moved into one group, GangedGroup2
 * for history and GangedGroup0 for live. ResetUCSize stores layout proportions that are reapplied
 * on each resize and that GetSetting reads back. SetChoseTradeAccount forwards the account to
 * every member.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LanroVik.Common;
using LanroVik.Extension;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.TradeUnit.Views;
using ZenleTec.Modules.Rpt.Views;
using torsafen;
using CyvaNix.Common;
using DalnoTia.Modules.Account.View.DataList;
using DalnoTia.Modules.Account.ViewModel.DataList;

namespace DalnoTia.Modules.Account.View.Group
{
    /// <summary>   综合查询. </summary>
    public partial class ComprehensiveQuery : BaseUserControl
    {
        /// <summary>   包含的界面设置. </summary>
        AccountQueryUISetting accountQueryUISetting;
        /// <summary>   UI显示的交易账号. </summary>
        NativeTradeAccountID tradeAccount;

        /// <summary>   账户列表 </summary>
        BaseAccountList accountList;
        /// <summary>   持仓列表. </summary>
        CodeTypePositionListUc codeTypePositionListUc;

        #region 界面
        /// <summary>   委托列表. </summary>
        IOrderList orderList;
        /// <summary> 成交列表. </summary>
        ITradeList tradeList;
        /// <summary>   委托成交列表. </summary>
        IOrderTradeList orderTradeList;
        #endregion
                
        /// <summary>   Initializes a new instance of the DalnoTia.Modules.Account.View.Group.ComprehensiveQuery class. </summary>
        public ComprehensiveQuery()
            : this(false)
        {
        }

        /// <summary>
        /// Selects the layout, so it must be set before Init runs; SetData also checks it and does
        /// nothing when it is false.
        /// </summary>
        bool m_bHistory;
        /// <summary>   Initializes a new instance of the DalnoTia.Modules.Account.View.Group.ComprehensiveQuery
        ///             class. </summary>
        /// <param name="bHistory"> true to show history data. </param>
        public ComprehensiveQuery(bool bHistory)
        {
            InitializeComponent();

            // Assigned before Init because Init branches on it.
            m_bHistory = bHistory;
            Init();
        }

        private void Init()
        {
            base.ModuleItemInfo = ModuleItemConstant.ComprehensiveQuery;
            IsGroupModule = true;
            ControlAppearance.ControlAutoSize(this, false);

            this.panelTop.Paint += PanelTop_Paint;

            this.tabControlDataList.ItemSize = Win32Helper.DpiSize(0, 20);
            ((TabControlEx)this.tabControlDataList).ShowPageBorder = false;
            this.panelOrderTrade.Padding = Win32Helper.DpiPadding(5,0,0,0);


            // The as-cast and the is-check together skip painting when the sender is not a
            // Splitter; the vertical splitter is painted with a one-pixel left padding.
            splitterH1.Paint += (o, e) => {
                var splitter = o as Splitter;
                if (!(o is Splitter))
                    return;
                splitter.SplitterHorizontalPaint(e);
            };
            this.splitterV1.Paint += (o, e) => {
                var splitter = o as Splitter;
                if (!(o is Splitter))
                    return;
                splitter.SplitterPaint(e, new Padding(1, 0, 0, 0));
            };

            //成员部分

            if (accountList == null)
            {
                //帐户列表
                GroupID groupId = m_bHistory?GroupID.GangedGroup2 : GroupID.GangedGroup0;
                // History branch: the history account list, the position list and the separate
                // order and trade tabs, with orderTradeList left null.
                if (m_bHistory)
                {
                    var histoyAccountList = new HistoryAccountList();
                    accountList = histoyAccountList;
                    accountList.ViewModel.CancelAllGroupCmd.Execute(null);
                    accountList.ViewModel.SelectGroupCmd.Execute(groupId);
                    panelAccount.Controls.Add(histoyAccountList);

                    //持仓
                    codeTypePositionListUc = new CodeTypePositionListUc(m_bHistory);
                    codeTypePositionListUc.ViewModel.CancelAllGroupCmd.Execute(null);
                    // GangedGroup2 is the same value groupId holds in this branch, and unlike the
                    // live branch this position list does not get pattern filtering.
                    codeTypePositionListUc.ViewModel.SelectGroupCmd.Execute(GroupID.GangedGroup2);
                    codeTypePositionListUc.SetCodeTypeSize(460);
                    panelPosition.Controls.Add(codeTypePositionListUc);

                    //委托
                    var orderListUC = new HistoryOrderList();
                    orderListUC.IsHideMenuShortcutKey = true;
                    orderList = orderListUC;
                    // Tab captions are the list's module title padded with two spaces on each
                    // side.
                    TabPage orderTabPage = new TabPage("  " + orderList.ModuleItemInfo.ModuleTitle + "  ") { Margin = new Padding(0) };
                    tabControlDataList.TabPages.Add(orderTabPage);
                    orderTabPage.Controls.Add(orderListUC);

                    //成交
                    var tradeListUC = new HistoryTradeList();
                    tradeListUC.IsHideMenuShortcutKey = true;
                    tradeList = tradeListUC;
                    TabPage tradeTabPage = new TabPage("  " + tradeList.ModuleItemInfo.ModuleTitle + "  ") { Margin = new Padding(0) };
                    tabControlDataList.TabPages.Add(tradeTabPage);
                    tradeTabPage.Controls.Add(tradeListUC);
                }
                else
                {
                    // Live branch: a combined order-trade tab followed by the pattern and agent
                    // tabs, so the tab indices here are 0 order-trade, 1 模式 and 2 代理; orderList
                    // and tradeList stay null.
                    accountList = new AccountList();
                    accountList.ViewModel.CancelAllGroupCmd.Execute(null);
                    accountList.ViewModel.SelectGroupCmd.Execute(groupId);
                    panelAccount.Controls.Add(accountList);

                    //持仓
                    codeTypePositionListUc = new CodeTypePositionListUc(m_bHistory);
                    codeTypePositionListUc.ViewModel.CancelAllGroupCmd.Execute(null);
                    codeTypePositionListUc.ViewModel.SelectGroupCmd.Execute(groupId);
                    codeTypePositionListUc.SetCodeTypeSize(460);
                    codeTypePositionListUc.SetEnablePatternFilter();
                    panelPosition.Controls.Add(codeTypePositionListUc);

                    var oldUc = new OrderTradeList();
                    oldUc.IsHideMenuShortcutKey = true;
                    orderTradeList = oldUc;
                    TabPage orderTradeTabPage = new TabPage(" 委托成交 ") { Margin = new Padding(0) };
                    tabControlDataList.TabPages.Add(orderTradeTabPage);
                    orderTradeTabPage.Controls.Add(oldUc);

                    //模式
                    var patternUCNew = new PatternUnitModRunConstituteUC(true, true);
                    patternUCNew.IsHideMenuShortcutKey = true;
                    patternUCNew.EnablePatternFilter();
                    TabPage patternTabPageNew = new TabPage("模式") { Margin = new Padding(0) };
                    tabControlDataList.TabPages.Add(patternTabPageNew);
                    patternTabPageNew.Controls.Add(patternUCNew);

                    var highFreqAlgoAgentUC = new PatternHighFreqAlgoAgentConstituteUC(true, true);
                    highFreqAlgoAgentUC.IsHideMenuShortcutKey = true;
                    TabPage highFreqAlgoAgentnPage = new TabPage("代理") { Margin = new Padding(0) };
                    tabControlDataList.TabPages.Add(highFreqAlgoAgentnPage);
                    highFreqAlgoAgentnPage.Controls.Add(highFreqAlgoAgentUC);

                }
                //为成员设置分组.
                if (orderList != null)
                {
                    // Only the members created by the chosen branch are non-null, so these guards
                    // group the order and trade lists in history mode and the order-trade list in
                    // live mode.
                    orderList.CancelAllGroup();
                    orderList.SelectGroup(groupId);
                }
                if (tradeList != null)
                {
                    tradeList.CancelAllGroup();
                    tradeList.SelectGroup(groupId);
                }

                if (orderTradeList != null)
                {
                    orderTradeList.CancelAllGroup();
                    orderTradeList.SelectGroup(groupId);
                }

                this.accountList.IsHideMenuShortcutKey = true;
                this.codeTypePositionListUc.HideMenuShortcutKey();
            }
        }

        private void PanelTop_Paint(object sender, PaintEventArgs e)
        {
            // Only the history layout draws a dark gray line across the top edge of the panel.
            if (m_bHistory)
            {
                e.Graphics.DrawLine(Pens.DarkGray, 0, 0, this.Width, 0);
            }
        }

        /// <summary>   跳转到指定的页. </summary>
        /// <param name="nIndex">   Zero-based index of the page. </param>
        public void SetSelectPage(int nIndex)
        {
            // An out-of-range index leaves the selection unchanged, but the index-0 step below
            // still runs; in the history layout orderTradeList is null, so that step does nothing.
            if (nIndex >= 0 && nIndex < this.tabControlDataList.TabPages.Count)
            {
                if (nIndex != this.tabControlDataList.SelectedIndex)
                {
                    this.tabControlDataList.SelectedIndex = nIndex;
                }
            }

            if (nIndex == 0)
            {
                this.orderTradeList?.LocateToLastData();
            }
        }

        /// <summary>   Gets the account view model. </summary>
        /// <value> The account view model. </value>
        public AccountListViewModel AccountViewModel
        {
            // Null when no account list exists.
            get { return this.accountList?.ViewModel; }
        }

        /// <summary>
        /// Runs only in the history layout and splits its work on accountCapitals. When
        /// accountCapitals is null, only each day's capital is collected and only the account list
        /// is filled. When accountCapitals is non-null, positions, orders and fills are collected
        /// and pushed to the position, order and trade lists, and the account list is left as it
        /// is. For example, with infos null and accountCapitals null, both branches below run with
        /// empty lists.
        /// </summary>
        public void SetData(List<NativeTradingData> infos, List<CapitalEntity> accountCapitals, SourceMode sourceMode)
        {
            if (!m_bHistory)
                return;
            if (accountList == null)
                return;

            //信息详细计算到日
            List<CapitalEntity> accounts = new List<CapitalEntity>();
            List<PositionSizeEntity> allPos = new List<PositionSizeEntity>();
            List<torsafen.FutureBiz.Order> orders = new List<torsafen.FutureBiz.Order>();
            List<TradeEntity> trades = new List<TradeEntity>();

            if (infos != null)
            {
                foreach (var data in infos)
                {
                    // The trade user is looked up once per trading-data entry and attached to
                    // every fill of every day in it.
                    var user = TradeUserData.GetTradeUser(data.tid.userId, sourceMode.Value);
                    data.datas.Reverse();
                    foreach(var dayData in data.datas)
                    {
                        if (accountCapitals == null)
                        {
                            accounts.Add(new CapitalEntity(dayData.capital));
                        }
                        else
                        {
                            if (dayData.poss != null)
                            {
                                allPos.AddRange(dayData.poss.Select(c => new PositionSizeEntity(c, DataManager.Instance.NativeCodeProperty) {
                                    CodeSymbolName = CommonHelper.GetCodeIDSymbolName(c.codeId)
                                }));
                            }

                            if (dayData.orders != null)
                            {
                                orders.AddRange(dayData.orders);
                            }

                            if (dayData.fills != null)
                            {
                                trades.AddRange(dayData.fills.Select(c => new TradeEntity(c, DataManager.Instance.NativeCodeProperty) {
                                    TradeUser = user,
                                    CodeSymbolName = DataManager.Instance.DataCenter.ContractPropertyData.GetCodeIDSymbolName(c.codeId),
                                }));
                            }
                        }
                    }
                }

                // Position code types are assigned only when at least one position was collected.
                if (allPos.Count > 0)
                {
                    DataManager.Instance.DataCenter.PsData.SetPositionSizeCodeType(
                        SysGlobals.GlSysSettings.SysTradeSettings.PositionSizeCodeType, allPos);
                }
            }

            // Feeds the position, order and trade lists unless infos was given without capitals.
            if (infos == null || accountCapitals != null)
            {
                codeTypePositionListUc.SetData(accountCapitals, trades, allPos, sourceMode);

                if (orderList != null)
                    orderList.SetData(orders);

                if(tradeList != null)
                    tradeList.SetData(trades);
            }

            // Feeds the account list unless capitals were given along with infos.
            if(infos==null || accountCapitals == null)
                accountList.SetData(accounts, sourceMode);
        }



        /// <summary>
        /// When calcClosingSettel is true and both lists are non-null, the account list is
        /// refreshed with one capital entry per day of every entry; this is the account list's only
        /// update in that case, because SetData skips it whenever accountCapitals is non-null. This
        /// step has no history check, so it also runs in the live layout.
        /// </summary>
        public void SetData2(List<NativeTradingData> infos, List<CapitalEntity> accountCapitals, bool calcClosingSettel, SourceMode sourceMode)
        {
            if (calcClosingSettel && accountCapitals != null && infos != null)
            {
                var settles = infos.SelectMany(x => x.datas.Select(y => new CapitalEntity(y.capital)))
                    .ToArray();

                if (settles.Length > 0)
                {
                    this.accountList.RefreshData(settles);
                }
            }

            //持仓数据信息详细计算到日
            SetData(infos, accountCapitals, sourceMode);

        }

        /// <summary>   Change to trade page. </summary>
        public void ChangeToTradePage()
        {
            // In the history layout index 1 is the trade tab, while in the live layout it is the
            // 模式 tab.
            if (this.tabControlDataList.SelectedIndex != 1)
            {
                this.tabControlDataList.SelectedIndex = 1;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (SysGlobals.GetControlLoadedFlag(this))
            {
                return;
            }
            // The title includes the account only if SetChoseTradeAccount ran before the first
            // load; otherwise it stays unchanged.
            Action setTitle = ()
                => { if (this.Form != null && this.tradeAccount != null) { this.Form.Text = "账户透视  —  账户:" + tradeAccount.tradeId; } };
            setTitle();

            // The shown handler is attached on first load only, because of the early return above.
            this.FindForm().Shown += ComprehensiveQuery_Shown;
        }

        private void ComprehensiveQuery_Shown(object sender, EventArgs e)
        {
            if (AppConfig.IsFirstOpen)
            {
                // The flag is cleared before the warning command executes, so the message appears
                // only while IsFirstOpen is still true.
                AppConfig.IsFirstOpen = false;
                AccountViewModel.ShowWarningMessageCommand.Execute(null);
            }
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Reapplies the last stored setting on every resize; until ResetUCSize has been called
            // with a setting, nothing changes.
            ResetUCSize(this.accountQueryUISetting);
        }
        /// <summary>   控件尺寸设置. </summary>
        /// <param name="accountQueryUISetting">    The account query UI setting. </param>
        public void ResetUCSize(AccountQueryUISetting accountQueryUISetting)
        {
            this.accountQueryUISetting = accountQueryUISetting;
            if (accountQueryUISetting != null)
            {
                // The cast truncates the product; for example, a height of 1000 at 0.333 gives a
                // panel height of 333.
                this.panelTop.Height = (int)(this.Height * accountQueryUISetting.AccountListHeightPct);
                this.panelAccount.Width = (int)(this.Width * accountQueryUISetting.AccountListWidthPct);
                this.codeTypePositionListUc.SetCodeTypeSize(accountQueryUISetting.CodeTypeListWidth);
            }
        }

        /// <summary>   使用交易账号启动.</summary>
        /// <param name="choseTradeAcc">    The chose trade account. </param>
        public void SetChoseTradeAccount(NativeTradeAccountID choseTradeAcc)
        {
            // The position and account lists are used without null checks; Init always creates
            // them, so this is valid any time after construction.
            this.tradeAccount = choseTradeAcc;
            this.codeTypePositionListUc.SetChoseTradeAccount(choseTradeAcc);

            this.accountList.SetChoseTradeAccount(choseTradeAcc);
            if (this.orderList != null)
            {
                this.orderList.SetChoseTradeAccount(choseTradeAcc);
            }
            if (this.tradeList != null)
            {
                this.tradeList.SetChoseTradeAccount(choseTradeAcc);
            }

            // Only the live layout sets orderTradeList, and the cast matches the OrderTradeList
            // that Init creates.
            if (this.orderTradeList != null)
            {
                ((OrderTradeList)this.orderTradeList).ViewModel.ChoseTradeAccount = choseTradeAcc;
            }

            return;
        }

        /// <summary>   获取当前界面的配置信息. </summary>
        /// <returns>   The setting. </returns>
        public AccountQueryUISetting GetSetting()
        {
            // This is the inverse of ResetUCSize; for example, an account panel 550 wide in a
            // control 1000 wide gives 0.55. Converting to double avoids integer division, and a
            // zero Width or Height yields Infinity or NaN instead of throwing.
            return new AccountQueryUISetting()
            {
                AccountListWidthPct = this.panelAccount.Width / Convert.ToDouble(this.Width),
                AccountListHeightPct = this.panelTop.Height / Convert.ToDouble(this.Height),
                CodeTypeListWidth = codeTypePositionListUc.GetCodeTypeSize(),
            };
        }

    }
}
