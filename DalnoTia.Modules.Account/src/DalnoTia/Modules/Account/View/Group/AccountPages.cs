/*
 * Hosts two account views on tabs: a real-time view built at construction and a history query view
 * built the first time its tab is opened. The history tab has a filter bar with source, accounts,
 * trading-day range and a closing-settle flag, and these are bound to AccountPagesViewModel. The
 * query button runs a SuperQuery, then fetches trading data for the checked accounts through the
 * native trade center. RefreshDetailDatas is handed to the history view model to load per-day
 * details. Workspace settings are stored as XML holding both views' layouts. A history layout that
 * arrives before that view exists is held until the tab is first opened.
 */
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Controls;
using BriviVik.Common;
using BriviVik.Common.Interface;
using System.Collections.Generic;
using torsafen;
using Microsoft.Practices.ServiceLocation;
using System.Linq;
using ZenleTec.Modules.Rpt.Views;
using BriviVik.Modules.Common.DataCenter.TradeData;
using System.Threading.Tasks;
using BriviVik.Modules.Services.Futures;
using DevExpress.XtraTab;
using DevExpress.XtraGrid.Views.Grid;
using BriviVik.Modules.Model;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraPrinting;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using BriviVik.Modules.Entities;
using CyvaNix.Common;
using DalnoTia.Modules.Account.ViewModel.DataList;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Services;

namespace DalnoTia.Modules.Account.View.Group
{
    public class AccountPages : BaseUserControl, IWorkspacePart
    {
        /// <summary>
        /// Settings most recently parsed by the public LoadWorkspaceSetting.
        /// </summary>
        private AccountPageUISetting accountPageUISetting;
        /// <summary>
        /// Set when stored settings XML cannot be deserialized, and OR'd into WorkspaceIsChanged.
        /// </summary>
        private bool workspaceIsChanged;
        /// <summary>
        /// Null until the history tab is first selected. GetWorkspaceSetting and the query paths
        /// depend on that moment.
        /// </summary>
        private ComprehensiveQuery m_historyUC;
        /// <summary>
        /// Set by a handled Alt+Left/Right key-down and cleared by the matching key-up, so a key-up
        /// without a handled key-down does nothing.
        /// </summary>
        private bool isAltLRPressed;
        /// <summary>
        /// Created once in the constructor and shared by the history query and detail loading. It
        /// stays hidden except while they run.
        /// </summary>
        private ProgressBarEx progressBar;
        /// <summary>
        /// The query in progress or most recently run. Its Working flag is what lets the button and
        /// the key-up handler stop it.
        /// </summary>
        private SuperQuery superQuery;
        /// <summary>
        /// Created lazily by whichever of BtQueryHistory_Click or RefreshDetailDatas runs first,
        /// then reused by both.
        /// </summary>
        private NativeTradingDataReq m_ReqInfo;
        /// <summary>
        /// History layout waiting for the history view to be created. After that view exists it is
        /// null.
        /// </summary>
        private AccountQueryUISetting m_HistoryNeedLoadSetting;
        private IContainer components;
        private XtraTabControl tcPages;
        private XtraTabPage pageReal;
        private XtraTabPage pageHistory;
        private Panel pnHistory;
        private TableLayoutPanel tlpHistorySettings;
        private Label label1;
        private DateTimePicker dtpBeginDate;
        private Button btQueryHistory;
        private Label lbAccount;
        private CheckedComboBoxEdit cmbAccount;
        private DateTimePicker dtpEndDate;
        private Label label3;
        private Label label2;
        private RadioButton rdbSourceLocal;
        private RadioButton rdbSourceImport;
        private CheckBox cbFlag;
        private RadioButton rdbSourceStock;
        private RadioButton rdbSimulator;
        private RadioButton rdbCloud;

        /// <summary>
        /// Holds the history filter state: selected source mode, account list and checked accounts,
        /// record-type flags and the closing-settle option.
        /// </summary>
        public AccountPagesViewModel ControlModel { get; }

        /// <summary>
        /// Built with the control and added to the real-time tab by Init. It is therefore the first
        /// control of pageReal, which SetSelectPage relies on.
        /// </summary>
        private ComprehensiveQuery m_realUC = new ComprehensiveQuery();

        /// <summary>
        /// InitializeComponent must run first, because CreateProgressBar adds to tlpHistorySettings
        /// and Init adds to pageReal, and both exist only after the designer code runs.
        /// </summary>
        public AccountPages()
        {
            InitializeComponent();
            ControlModel = new AccountPagesViewModel();
            ControlModel.InitFirstTypes();
            CreateProgressBar();
            ControlAppearance.ControlAutoSize(this, false, false, true, false);
            Init();
            tcPages.SelectedPageChanged += TcPages_SelectedPageChanged;
            // This subscription is removed again in Cleanup, and the two must stay paired.
            ServiceLocator.Current.GetInstance<IModuleService>().SetSelectPageEvent
                += AccountPages_SetSelectPageEvent;
        }

        /// <summary>
        /// Forwards page-selection requests raised through the module service to SetSelectPage.
        /// </summary>
        private void AccountPages_SetSelectPageEvent(object sender, SelectedPageEventArgs e)
        {
            SetSelectPage(e.TabIndex, e.ChildIndex);
        }

        /// <summary>
        /// Builds the history view lazily. The empty-panel check and the self-removal together
        /// ensure the setup below runs once per control.
        /// </summary>
        private async void TcPages_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            if(tcPages.SelectedTabPage==pageHistory && pnHistory.Controls.Count == 0)
            {
                // The handler removes itself on the first visit to the history tab, before any
                // await, so the history view and its event hookups are created only once.
                tcPages.SelectedPageChanged -= TcPages_SelectedPageChanged;
                m_historyUC = new ComprehensiveQuery(true);
                pnHistory.Controls.Add(m_historyUC);
                // Settings loaded before the history tab was first opened are held here until the
                // view exists. Once applied they are cleared, and GetWorkspaceSetting reads the
                // live view from then on.
                if(m_HistoryNeedLoadSetting!=null)
                {
                    m_historyUC.ResetUCSize(m_HistoryNeedLoadSetting);
                    m_HistoryNeedLoadSetting = null;
                }
                // The history view model calls back into RefreshDetailDatas when it needs detail
                // rows for selected accounts.
                var viewModel = m_historyUC.AccountViewModel;
                if(viewModel!=null)
                {
                    viewModel.RefreshDetailDatasAction = RefreshDetailDatas;
                }
                // The begin date is reset to today's midnight on first visit, and the end date
                // keeps its designer value.
                dtpBeginDate.Value = DateTime.Today;
                btQueryHistory.Click += BtQueryHistory_Click;
                // The view-model events are hooked before the first filter refresh, so changes
                // that refresh raises already reach this control.
                ControlModel.NeedRefreshFilter += ViewModel_NeedRefreshFilter;
                ControlModel.AccountNeedCheck += ViewModel_AccountNeedCheck;
                cmbAccount.EnableCustomDisplayText("账户");
                cmbAccount.EnableDoubleClickUnckeckedAllButThis();
                cmbAccount.EditValueChanged += CmbAccount_EditValueChanged;
                // The checked items are cast to string in CmbAccount_EditValueChanged, so
                // Account.Value must be a string.
                cmbAccount.Properties.ValueMember = nameof(ZenleTec.Modules.Rpt.Views.Account.Value);
                cmbAccount.Properties.DisplayMember = nameof(ZenleTec.Modules.Rpt.Views.Account.Display);
                cmbAccount.Properties.DataSource = ControlModel.Accounts;
                // ClosingSettle feeds both the ClosingSettleFlag used in detail requests and the
                // flag passed to SetData2.
                cbFlag.AddBinding(nameof(cbFlag.Checked), ControlModel, nameof(ControlModel.ClosingSettle));
                await RefreshFilterAsync();
            }
        }

        /// <summary>
        /// The wait flag is a disposable scope, so it is cleared even if the view-model refresh
        /// throws.
        /// </summary>
        private async  Task RefreshFilterAsync()
        {
            using (this.ShowWaitFlag(true))
            {
                await ControlModel.RefreshFilterAsync();
            }
        }

        /// <summary>
        /// Event handlers must return void, so this wraps the awaited refresh.
        /// </summary>
        private async void ViewModel_NeedRefreshFilter(object sender, EventArgs e)
        {
            await RefreshFilterAsync();
        }

        /// <summary>
        /// Sends the checked account values to the view model. ViewModel_AccountNeedCheck carries
        /// changes the other way.
        /// </summary>
        private void CmbAccount_EditValueChanged(object sender, EventArgs e)
        {
            ControlModel.CheckAccounts(cmbAccount.GetCheckedItems().Cast<string>().ToArray());
        }

        /// <summary>
        /// Lets the view model set which accounts are checked in the combo box.
        /// </summary>
        private void ViewModel_AccountNeedCheck(object sender, IEnumerable<string> toChecks)
        {
            cmbAccount.SetEditValue(toChecks);
        }

        /// <summary>
        /// ModuleItemInfo is where the workspace settings XML is read and written later.
        /// </summary>
        private void Init()
        {
            ModuleItemInfo = ModuleItemConstant.AccountPages;
            IsGroupModule = true;
            pageReal.Controls.Add(m_realUC);
        }

        /// <summary>
        /// Tab 0 is pageReal and tab 1 is pageHistory, following the designer's AddRange order.
        /// </summary>
        public void SetSelectPage(int nIndex, int childIndex = -1)
        {
            // Out-of-range or hidden tabs are ignored. childIndex is passed on only for the
            // real-time tab.
            if(nIndex>=0 && nIndex<tcPages.TabPages.Count && tcPages.TabPages[nIndex].PageVisible)
            {
                tcPages.SelectedTabPageIndex = nIndex;
                if(nIndex==0 && childIndex>=0)
                {
                    (pageReal.Controls[0] as ComprehensiveQuery)?.SetSelectPage(childIndex);
                }
            }
        }
        #region 热键处理

        /// <summary>
        /// True only for Alt combined with Left or Right. Other Alt shortcuts pass through.
        /// </summary>
        private bool TestAltLR(KeyEventArgs e)
        {
            return e.Alt && (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right);
        }

        /// <summary>
        /// Date stepping applies only while the history tab is the selected page.
        /// </summary>
        private bool TestChangeDate(KeyEventArgs e)
        {
            return tcPages.SelectedTabPage == pageHistory && TestAltLR(e);
        }

        /// <summary>
        /// Also reached from this control's own OnKeyDown, so a host form and the control both
        /// route keys here.
        /// </summary>
        public override void OnFormKeyDown(KeyEventArgs e)
        {
            if (TestChangeDate(e))
            {
                switch (e.KeyCode)
                {
                    case Keys.Left:
                        // Alt+Left moves the begin date back one day and collapses the range to
                        // that single day. For example, a range of 10th to 12th becomes 9th to
                        // 9th. Alt+Right turns 10th to 12th into 13th to 13th.
                        dtpBeginDate.Value = dtpBeginDate.Value.AddDays(-1);
                        dtpEndDate.Value = dtpBeginDate.Value;
                        break;
                    case Keys.Right:
                        dtpEndDate.Value = dtpEndDate.Value.AddDays(1);
                        dtpBeginDate.Value = dtpEndDate.Value;
                        break;
                }
                // Held-key repeats keep stepping the date, but the query runs only once, on
                // key-up. The flag makes key-up act only after a key-down that was handled here.
                isAltLRPressed = true;
                e.Handled = true;
            }
        } 

        /// <summary>
        /// The query runs only on the key-up that pairs with a handled key-down, using the already
        /// stepped dates.
        /// </summary>
        public override void OnFormKeyUp(KeyEventArgs e)
        {
            if (TestChangeDate(e) && isAltLRPressed)
            {
                // While a query runs, the query button acts as a stop button, so the running query
                // is told to stop before the click.
                if (superQuery != null && superQuery.Working)
                {
                    superQuery.StopAsync();
                }
                btQueryHistory.PerformClick();
                isAltLRPressed = false;
                e.Handled = true;
            }
        }
        #endregion
        /// <summary>
        /// 按键按下处理
        /// </summary>     
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Base handling runs first, then the shared hotkey logic, so base subscribers see the
            // key before it may be marked handled.
            base.OnKeyDown(e);
            OnFormKeyDown(e);
        }

        /// <summary>
        /// 按键弹起处理
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Mirrors OnKeyDown for key release.
            base.OnKeyUp(e);
            OnFormKeyUp(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // When SysGlobals reports this control as already loaded, the border is left
            // unchanged.
            if (SysGlobals.GetControlLoadedFlag(this)) return;
            BorderStyle = BorderStyle.None;
        }

        /// <summary>
        /// Unhooks the module-service page-selection handler attached in the constructor.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            CyvaNix.Log.Logger.Info("AccountPages.Cleanup Start...");
            ServiceLocator.Current.GetInstance<IModuleService>().SetSelectPageEvent
                -= AccountPages_SetSelectPageEvent;
            CyvaNix.Log.Logger.Info("AccountPages.Cleanup End");
        }

        /// <summary>
        /// 创建进度条
        /// </summary>
        private void CreateProgressBar()
        {
            // Guards against creating a second bar if this is ever called again.
            if (progressBar is null)
            {
                progressBar = this.CreateSmoothProgressBar();
                progressBar.Margin = new Padding(1, 2, 1, 0);
                progressBar.Size = new Size(300, 25);
                progressBar.Dock = DockStyle.Top;
                // Placed in the history settings row, then hidden until a download begins or
                // details are loading.
                tlpHistorySettings.Controls.Add(progressBar, 13, 0);
                progressBar.Visible = false;
            }
        }

        /// <summary>
        /// Sequence: stop a running query, or else check the inputs, clear the view, run a
        /// SuperQuery with the controls locked, and on completion fetch and show trading data.
        /// </summary>
        private async void BtQueryHistory_Click(object sender, EventArgs e)
        {
            // A second click during a query stops it and starts nothing new.
            if(superQuery!=null && superQuery.Working)
            {
                await superQuery.StopAsync();
                return;
            }
            // The previous query object is released before a new one replaces it.
            superQuery?.Dispose();
            // The parsed source mode drives the trade-user lookup, the trade-page switch and how
            // SetData shows the results.
            var sourceMode = SourceMode.Parse(ControlModel.SelectedSourceMode);
            // A null list and an empty list of checked accounts both stop the query here.
            if (ControlModel.CheckedAccounts?.FirstOrDefault() == null)
            {
                MessageBox.Show("请选择查询账户", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Runs before the date check, so unbound accounts are reported even when the range is
            // also invalid.
            if(!GetTradeAccount())
            {
                return;
            }
            var dtBeginDate = dtpBeginDate.Value;
            var dtEndDate = dtpEndDate.Value;
            // For example, begin 12th and end 10th is rejected. A single day such as 10th to 10th
            // is allowed.
            if (dtBeginDate > dtEndDate)
            {
                MessageBox.Show("起始交易日不能大于截止交易日", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // The history view is cleared before the query starts. An empty or failed fetch below
            // leaves it empty.
            m_historyUC.SetData(null, null, sourceMode);
            // The field keeps the query reachable during the await, so the stop click and the
            // key-up handler can see Working.
            using (superQuery = new SuperQuery(this, () => new ProgressBarControl(progressBar),
                ControlModel, dtBeginDate, dtEndDate, false))
            {
                // SetRequestState runs now and ClearRequestState runs on dispose, so the controls
                // are re-enabled and the progress bar hidden even if StartAsync throws.
                using (DisposeMaker.Make(SetRequestState, ClearRequestState))
                {
                    // The bar becomes visible only once a download actually starts.
                    // ClearRequestState hides it again.
                    superQuery.DownloadBegined += (send, arg) =>
                    {
                        progressBar.Visible = true;
                    };
                    await superQuery.StartAsync();
                }
                // Trading data is fetched only when the query completes. A stopped query leaves
                // the view cleared.
                if (superQuery.IsFinished)
                {
                    #region 绑定查询
                    // Only non-local sources switch the history view to its trade page before data
                    // arrives.
                    if (sourceMode.Value != NativeTradingDataReqFlag.TDR_Local)
                    {
                        m_historyUC.ChangeToTradePage();
                    }
                    // The request object is shared with RefreshDetailDatas. Each caller overwrites
                    // flags, trading days and tids before sending it, while codeIds and sources
                    // stay empty.
                    if (m_ReqInfo is null)
                    {
                        m_ReqInfo = new NativeTradingDataReq()
                        {
                            codeIds = new List<NativeCodeID>(),
                            sources = new List<string>(),
                            tids = new List<NativeTradeAccountID>()
                        };
                    }
                    // Source mode and record type are combined as bit flags.
                    m_ReqInfo.flags = (int)(ControlModel.SelectedSourceMode | ControlModel.AccountRecordType);
                    // Both dates go to the native request as trading days, so a range such as 10th
                    // to 12th covers three trading days inclusive.
                    m_ReqInfo.beginTradingDay = dtBeginDate.GetNDateFromDateTime();
                    m_ReqInfo.endTradingDay = dtEndDate.GetNDateFromDateTime();
                    // Each checked account value is resolved through InfoCaches to its native
                    // trade account id.
                    m_ReqInfo.tids = new List<NativeTradeAccountID>(
                        ControlModel.CheckedAccounts.Select(c => ControlModel.InfoCaches.GetAccount(c).GetAccountID())
                        );
                    List<NativeTradingData> infos = null;
                    // The native call runs off the UI thread, and its out value is captured by the
                    // lambda.
                    CallResult callResult = await Task.Run(() => DataManager.Instance.TradeCenterClr
                    .GetTradingData(m_ReqInfo, out infos));
                    // On failure the error is shown and the view stays cleared.
                    if (!callResult.Succcess)
                    {
                        this.AlertError(callResult.errMsg);
                        return;
                    }                  
                    // An empty result leaves the view in its cleared state, without a message.
                    if(infos is null || infos.Count == 0)
                    {
                        return;
                    }
                    #endregion
                    // Only trading data is passed here. The capital list stays null.
                    m_historyUC.SetData(infos, null, sourceMode);
                }
            }
            
            // Returns false when any checked account has no trade user with a ComdId for the
            // chosen source. The user is then shown those trade ids and the trade login.
            bool GetTradeAccount()
            {
                // For example, with A and B checked and only B lacking a ComdId for the chosen
                // source, the message lists B's tradeId, trade login opens, and the query is
                // cancelled.
                var accounts = ControlModel.CheckedAccounts.Select(
                    c => ControlModel.InfoCaches.GetAccount(c).GetAccountID())
                    .Where(x => string.IsNullOrEmpty(TradeUserData.GetTradeUser(x.userId, sourceMode.Value)?.ComdId))
                    .ToArray();
                if(accounts.Length==0)
                {
                    return true;
                }
                var msg = $"账户：{string.Join(", ", accounts.Select(c => c.tradeId))} 未绑定";
                ClientMessage.ShowMessage("提示",ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Info,msg);
                ServiceLocator.Current.GetInstance<IModuleService>().ShowTradeLogin();
                return false;
            }
        }

        /// <summary>
        /// 刷新明晰数据
        /// </summary>
        private async void RefreshDetailDatas(List<TradeAccountInfo> accountInfos,SourceMode sourceMode)
        {
            // An empty selection clears the view with empty lists rather than nulls.
            if (accountInfos.Count == 0)
            {
                m_historyUC.SetData(new List<NativeTradingData>(), new List<CapitalEntity>(), sourceMode);
                return;
            }
            // Wraps the shared progress bar so the status text can be set and cleared.
            var bar = new ProgressBarControl(progressBar);
            // The history view is disabled while details load, and re-enabled on dispose even if a
            // request throws.
            using (DisposeMaker.Make(() => 
            {
                progressBar.Visible = true;
                bar.Apply(0, "正在查询中...");
                m_historyUC.Enabled = false;
            }, () => 
            {
                m_historyUC.Enabled = true;
                progressBar.Visible = false;
                bar.Clear();
            }))
            {
                #region 查询明晰信息
                // Keyed by the trading day of each account's capital record. Duplicate accounts on
                // one day are kept in that day's list.
                Dictionary<DateTime, List<NativeTradeAccountID>> dtAccounts = new Dictionary<DateTime, List<NativeTradeAccountID>>();
                List<NativeTradeAccountID> accounts = null;
                // Accounts are grouped by the trading day of their capital record. The out
                // variable is reused to collect the list for each day.
                foreach (var info in accountInfos)
                {
                    if(!dtAccounts.TryGetValue(info.CapitalEntity.TradingDay,out accounts))
                    {
                        dtAccounts.Add(info.CapitalEntity.TradingDay, accounts = new List<NativeTradeAccountID>());
                    }
                    accounts.Add(info.CapitalEntity.GetTradeAccountID());
                }
                // Same lazy creation as the main query. Whichever runs first creates the shared
                // request.
                if (m_ReqInfo is null)
                {
                    m_ReqInfo = new NativeTradingDataReq()
                    {
                        codeIds = new List<NativeCodeID>(),
                        sources = new List<string>(),
                        tids = new List<NativeTradeAccountID>()
                    };
                }
                // Detail requests add the closing-settle flag bound to the check box.
                m_ReqInfo.flags = (int)(sourceMode.Value |ControlModel.DetailRecordType|ControlModel.ClosingSettleFlag);
                List<NativeTradingData> allInfos = new List<NativeTradingData>();
                // All native requests run in sequence on a worker thread, and allInfos is read
                // only after the await completes.
                await Task.Run(() =>
                {
                    List<NativeTradingData> tempDatas = null;
                    foreach (var kv in dtAccounts)
                    {
                        // One request is made per trading day, with begin and end set to that same
                        // day. For example, A and B on day 1 and A on day 2 give two requests: day
                        // 1 with [A, B], then day 2 with [A].
                        m_ReqInfo.beginTradingDay = m_ReqInfo.endTradingDay = kv.Key.GetNDateFromDateTime();
                        m_ReqInfo.tids = kv.Value;
                        // The out value is reset on each pass so that a day that returns nothing
                        // does not add the previous day's rows again. The call result is not
                        // checked here.
                        tempDatas = null;
                        DataManager.Instance.TradeCenterClr.GetTradingData(m_ReqInfo, out tempDatas);
                        if (tempDatas != null)
                        {
                            allInfos.AddRange(tempDatas);
                        }
                    }
                });
                #endregion
                // Details and capital records are shown together. Capital entities keep the order
                // of accountInfos.
                m_historyUC.SetData2(allInfos,
                     accountInfos.Select(c => c.CapitalEntity).ToList(), ControlModel.ClosingSettle, sourceMode);
            }
        }

        /// <summary>
        /// 解析账户查询界面配置
        /// </summary>
        /// <param name="settingsXml"></param>
        /// <returns></returns>
        private AccountPageUISetting GetAccountQueryUISetting(string settingsXml)
        {
            // Returns null for XML that cannot be deserialized, which the check below handles.
            var setting = Serializer.XmlDeserializer<AccountPageUISetting>(settingsXml);
            // XML that fails to deserialize gives default settings and marks the workspace as
            // changed, so the defaults get saved.
            if (setting == null)
            {
                setting = new AccountPageUISetting();
                workspaceIsChanged = true;
            }
            return setting;
        }

        /// <summary>
        /// 账户查询界面配置是否有变化
        /// </summary>
        public bool WorkspaceIsChanged
        {
            // Calling this getter also rewrites ModuleItemInfo.SettingsXml through
            // GetWorkspaceSetting.
            get
            {
                // The stored XML is read before GetWorkspaceSetting runs, because
                // GetWorkspaceSetting overwrites ModuleItemInfo.SettingsXml. After this getter
                // runs, the stored XML always equals the current layout.
                return workspaceIsChanged ||
                    CommonHelper.CompareXmlString(ModuleItemInfo.SettingsXml, GetWorkspaceSetting(WorkspaceName));
            }
        }

        /// <summary>
        /// Builds a fresh setting from both views, stores its XML in ModuleItemInfo.SettingsXml,
        /// and returns that XML.
        /// </summary>
        public string GetWorkspaceSetting(string workspaceName)
        {
            var setting = new AccountPageUISetting();

            // The real-time view always exists, so its layout is always included.
            setting.RealtimeSetting = m_realUC.GetSetting();
            // If the history tab was never opened, the pending setting is saved back unchanged, so
            // a save before first use does not lose the history layout.
            if(m_historyUC!=null)
            {
                setting.HistorySetting = m_historyUC.GetSetting();
            }
            else if(m_HistoryNeedLoadSetting!=null)
            {
                setting.HistorySetting = m_HistoryNeedLoadSetting;
            }
            ModuleItemInfo.SettingsXml = Serializer.XmlSerializer(setting);
            return ModuleItemInfo.SettingsXml;
        }

        /// <summary>
        /// The raw XML is stored before parsing, so WorkspaceIsChanged compares against exactly
        /// what was loaded.
        /// </summary>
        public void LoadWorkspaceSetting(string settingsXml)
        {
            // Settings are applied only once per control.
            if (WorkspaceIsLoaded)
            {
                return;
            }

            ModuleItemInfo.SettingsXml = settingsXml;
            accountPageUISetting = GetAccountQueryUISetting(settingsXml);
            // Hands the parsed setting to the private overload.
            LoadWorkspaceSetting(accountPageUISetting);
        }

        private void LoadWorkspaceSetting(AccountPageUISetting setting)
        {
            // A null setting leaves WorkspaceIsLoaded false, so a later load can still apply.
            // GetAccountQueryUISetting never returns null, though.
            if (null == setting) return;
            WorkspaceIsLoaded = true;           
            // Applied at once, since the real-time view is built with the control.
            m_realUC.ResetUCSize(setting.RealtimeSetting);
            // The history view does not exist yet, so its setting is applied when the history tab
            // is first opened.
            m_HistoryNeedLoadSetting = setting.HistorySetting;
        }

        /// <summary>
        /// Regenerates the XML from the current layouts. GetWorkspaceSetting has already stored it,
        /// and this assignment writes the same value again.
        /// </summary>
        public void SaveWorkspaceSetting(string workspaceName)
        {
            ModuleItemInfo.SettingsXml = GetWorkspaceSetting(workspaceName);
        }

        /// <summary>
        /// Wired in InitializeComponent to rdbSourceLocal, rdbSourceImport, rdbSourceStock,
        /// rdbSimulator and rdbCloud.
        /// </summary>
        private void rdbSourceLocal_CheckedChanged(object sender, EventArgs e)
        {
            // This handler is shared by all five source buttons. CheckedChanged also fires on the
            // button being unchecked, so only the newly checked one sets the mode.
            if (sender is RadioButton r && r.Checked)
            {
                if (Equals(r, rdbSourceLocal))
                {
                    ControlModel.SelectedSourceMode = SourceMode.Local.Value;
                }
                else if (Equals(r, rdbSourceImport))
                {
                    ControlModel.SelectedSourceMode = SourceMode.Import.Value;
                }
                else if(Equals(r,rdbSourceStock))
                {
                    ControlModel.SelectedSourceMode = SourceMode.Stock.Value;
                }
                else if(Equals(r,rdbSimulator))
                {
                    ControlModel.SelectedSourceMode = SourceMode.Simulator.Value;
                }
                else if(Equals(r,rdbCloud))
                {
                    ControlModel.SelectedSourceMode = SourceMode.Cloud.Value;
                }
            }
        }
        /// <summary>
        /// 设置请求界面
        /// </summary>
        private void SetRequestState()
        {
            // While a request runs the button reads as a stop action, and BtQueryHistory_Click
            // treats a click as stop while Working is set.
            btQueryHistory.Text = "停止查询";
            rdbSourceLocal.Enabled = rdbSourceImport.Enabled = cmbAccount.Enabled = dtpBeginDate.Enabled = dtpEndDate.Enabled = false;
        }
        /// <summary>
        /// 结束请求界面
        /// </summary>
        private void ClearRequestState()
        {
            // Restores the idle state set up by SetRequestState and hides the bar shown by
            // DownloadBegined.
            progressBar.Visible = false;
            btQueryHistory.Text = "查询";
            rdbSourceLocal.Enabled = rdbSourceImport.Enabled = cmbAccount.Enabled = dtpBeginDate.Enabled = dtpEndDate.Enabled = true;
        }

        /// <summary>
        /// Disposes designer components when present, then defers to the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out two tabs. The real-time tab is empty until Init adds m_realUC. The history tab
        /// has a 15-column settings row docked to the top, with only the last column stretching,
        /// and a fill panel that later receives the history view. rdbSourceLocal starts checked.
        /// </summary>
        private void InitializeComponent()
        {
            tcPages = new XtraTabControl();
            pageReal = new XtraTabPage();
            pageHistory = new XtraTabPage();
            pnHistory = new Panel();
            tlpHistorySettings = new TableLayoutPanel();
            rdbSimulator = new RadioButton();
            rdbCloud = new RadioButton();
            label2 = new Label();
            rdbSourceLocal = new RadioButton();
            rdbSourceImport = new RadioButton();
            rdbSourceStock = new RadioButton();
            lbAccount = new Label();
            cmbAccount = new CheckedComboBoxEdit();
            label1 = new Label();
            dtpBeginDate = new DateTimePicker();
            label3 = new Label();
            dtpEndDate = new DateTimePicker();
            cbFlag = new CheckBox();
            btQueryHistory = new Button();
            ((ISupportInitialize)tcPages).BeginInit();
            tcPages.SuspendLayout();
            pageHistory.SuspendLayout();
            tlpHistorySettings.SuspendLayout();
            ((ISupportInitialize)cmbAccount.Properties).BeginInit();
            SuspendLayout();
            // 
            // tcPages
            // 
            tcPages.AppearancePage.HeaderActive.ForeColor = Color.CornflowerBlue;
            tcPages.AppearancePage.HeaderActive.Options.UseForeColor = true;
            tcPages.Dock = DockStyle.Fill;
            tcPages.HeaderLocation = TabHeaderLocation.Top;
            tcPages.HeaderOrientation = TabOrientation.Horizontal;
            tcPages.Location = new Point(0, 0);
            tcPages.Margin = new Padding(0);
            tcPages.Name = "tcPages";
            tcPages.SelectedTabPage = pageReal;
            tcPages.Size = new Size(1381, 712);
            tcPages.TabIndex = 1;
            tcPages.TabPages.AddRange(new XtraTabPage[] { pageReal, pageHistory });
            // 
            // pageReal
            // 
            pageReal.Name = "pageReal";
            pageReal.Size = new Size(1349, 706);
            pageReal.Text = "实\r\n时";
            // 
            // pageHistory
            // 
            pageHistory.Controls.Add(pnHistory);
            pageHistory.Controls.Add(tlpHistorySettings);
            pageHistory.Name = "pageHistory";
            pageHistory.Size = new Size(1349, 706);
            pageHistory.Text = "历\r\n史";
            // 
            // pnHistory
            // 
            pnHistory.Dock = DockStyle.Fill;
            pnHistory.Location = new Point(0, 36);
            pnHistory.Margin = new Padding(0);
            pnHistory.Name = "pnHistory";
            pnHistory.Size = new Size(1349, 670);
            pnHistory.TabIndex = 1;
            // 
            // tlpHistorySettings
            // 
            tlpHistorySettings.ColumnCount = 15;
            tlpHistorySettings.ColumnStyles.Add(new ColumnStyle());
            tlpHistorySettings.ColumnStyles.Add(new ColumnStyle());
            tlpHistorySettings.ColumnStyles.Add(new ColumnStyle());
            tlpHistorySettings.ColumnStyles.Add(new ColumnStyle());
            tlpHistorySettings.ColumnStyles.Add(new ColumnStyle());
            tlpHistorySettings.ColumnStyles.Add(new ColumnStyle());
            tlpHistorySettings.ColumnStyles.Add(new ColumnStyle());
            tlpHistorySettings.ColumnStyles.Add(new ColumnStyle());
            tlpHistorySettings.ColumnStyles.Add(new ColumnStyle());
            tlpHistorySettings.ColumnStyles.Add(new ColumnStyle());
            tlpHistorySettings.ColumnStyles.Add(new ColumnStyle());
            tlpHistorySettings.ColumnStyles.Add(new ColumnStyle());
            tlpHistorySettings.ColumnStyles.Add(new ColumnStyle());
            tlpHistorySettings.ColumnStyles.Add(new ColumnStyle());
            tlpHistorySettings.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpHistorySettings.Controls.Add(rdbSimulator, 4, 0);
            tlpHistorySettings.Controls.Add(rdbCloud, 5, 0);
            tlpHistorySettings.Controls.Add(label2, 0, 0);
            tlpHistorySettings.Controls.Add(rdbSourceLocal, 1, 0);
            tlpHistorySettings.Controls.Add(rdbSourceImport, 2, 0);
            tlpHistorySettings.Controls.Add(rdbSourceStock, 3, 0);
            tlpHistorySettings.Controls.Add(lbAccount, 6, 0);
            tlpHistorySettings.Controls.Add(cmbAccount, 7, 0);
            tlpHistorySettings.Controls.Add(label1, 8, 0);
            tlpHistorySettings.Controls.Add(dtpBeginDate, 9, 0);
            tlpHistorySettings.Controls.Add(label3, 10, 0);
            tlpHistorySettings.Controls.Add(dtpEndDate, 11, 0);
            tlpHistorySettings.Controls.Add(cbFlag, 12, 0);
            tlpHistorySettings.Controls.Add(btQueryHistory, 13, 0);
            tlpHistorySettings.Dock = DockStyle.Top;
            tlpHistorySettings.Location = new Point(0, 0);
            tlpHistorySettings.Margin = new Padding(0);
            tlpHistorySettings.Name = "tlpHistorySettings";
            tlpHistorySettings.RowCount = 1;
            tlpHistorySettings.RowStyles.Add(new RowStyle());
            tlpHistorySettings.Size = new Size(1349, 36);
            tlpHistorySettings.TabIndex = 0;
            // 
            // rdbSimulator
            // 
            rdbSimulator.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            rdbSimulator.AutoSize = true;
            rdbSimulator.Location = new Point(289, 3);
            rdbSimulator.Name = "rdbSimulator";
            rdbSimulator.Size = new Size(73, 30);
            rdbSimulator.TabIndex = 67;
            rdbSimulator.Text = "本地模拟";
            rdbSimulator.UseVisualStyleBackColor = true;
            rdbSimulator.CheckedChanged += rdbSourceLocal_CheckedChanged;
            // 
            // rdbCloud
            // 
            rdbCloud.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            rdbCloud.AutoSize = true;
            rdbCloud.Location = new Point(289, 3);
            rdbCloud.Name = "rdbCloud";
            rdbCloud.Size = new Size(73, 30);
            rdbCloud.TabIndex = 68;
            rdbCloud.Text = "模拟柜台";
            rdbCloud.UseVisualStyleBackColor = true;
            rdbCloud.CheckedChanged += rdbSourceLocal_CheckedChanged;
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            label2.AutoSize = true;
            label2.Location = new Point(3, 0);
            label2.Name = "label2";
            label2.Size = new Size(43, 36);
            label2.TabIndex = 62;
            label2.Text = "来源：";
            label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // rdbSourceLocal
            // 
            rdbSourceLocal.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            rdbSourceLocal.AutoSize = true;
            rdbSourceLocal.Checked = true;
            rdbSourceLocal.Location = new Point(52, 3);
            rdbSourceLocal.Name = "rdbSourceLocal";
            rdbSourceLocal.Size = new Size(73, 30);
            rdbSourceLocal.TabIndex = 63;
            rdbSourceLocal.TabStop = true;
            rdbSourceLocal.Text = "本地记录";
            rdbSourceLocal.UseVisualStyleBackColor = true;
            rdbSourceLocal.CheckedChanged += rdbSourceLocal_CheckedChanged;
            // 
            // rdbSourceImport
            // 
            rdbSourceImport.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            rdbSourceImport.AutoSize = true;
            rdbSourceImport.Location = new Point(131, 3);
            rdbSourceImport.Name = "rdbSourceImport";
            rdbSourceImport.Size = new Size(73, 30);
            rdbSourceImport.TabIndex = 64;
            rdbSourceImport.Text = "保监中心";
            rdbSourceImport.UseVisualStyleBackColor = true;
            rdbSourceImport.CheckedChanged += rdbSourceLocal_CheckedChanged;
            // 
            // rdbSourceStock
            // 
            rdbSourceStock.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            rdbSourceStock.AutoSize = true;
            rdbSourceStock.Location = new Point(210, 3);
            rdbSourceStock.Name = "rdbSourceStock";
            rdbSourceStock.Size = new Size(73, 30);
            rdbSourceStock.TabIndex = 66;
            rdbSourceStock.Text = "证券交割";
            rdbSourceStock.UseVisualStyleBackColor = true;
            rdbSourceStock.CheckedChanged += rdbSourceLocal_CheckedChanged;
            // 
            // lbAccount
            // 
            lbAccount.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            lbAccount.AutoSize = true;
            lbAccount.Location = new Point(368, 0);
            lbAccount.Name = "lbAccount";
            lbAccount.Size = new Size(43, 36);
            lbAccount.TabIndex = 5;
            lbAccount.Text = "账户：";
            lbAccount.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cmbAccount
            // 
            cmbAccount.Location = new Point(417, 6);
            cmbAccount.Margin = new Padding(3, 6, 3, 3);
            cmbAccount.Name = "cmbAccount";
            cmbAccount.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            cmbAccount.Properties.EditValueType = EditValueTypeCollection.List;
            cmbAccount.Properties.PopupFormMinSize = new Size(0, 400);
            cmbAccount.Properties.SelectAllItemCaption = "所有账户";
            cmbAccount.Properties.ShowButtons = false;
            cmbAccount.Properties.ShowPopupCloseButton = false;
            cmbAccount.Size = new Size(209, 20);
            cmbAccount.TabIndex = 59;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            label1.AutoSize = true;
            label1.Location = new Point(632, 0);
            label1.Name = "label1";
            label1.Size = new Size(55, 36);
            label1.TabIndex = 0;
            label1.Text = "交易日：";
            label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // dtpBeginDate
            // 
            dtpBeginDate.Location = new Point(693, 5);
            dtpBeginDate.Margin = new Padding(3, 5, 3, 3);
            dtpBeginDate.Name = "dtpBeginDate";
            dtpBeginDate.Size = new Size(129, 22);
            dtpBeginDate.TabIndex = 1;
            // 
            // label3
            // 
            label3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            label3.AutoSize = true;
            label3.Location = new Point(828, 0);
            label3.Name = "label3";
            label3.Size = new Size(19, 36);
            label3.TabIndex = 60;
            label3.Text = "至";
            label3.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // dtpEndDate
            // 
            dtpEndDate.Location = new Point(853, 5);
            dtpEndDate.Margin = new Padding(3, 5, 3, 3);
            dtpEndDate.Name = "dtpEndDate";
            dtpEndDate.Size = new Size(129, 22);
            dtpEndDate.TabIndex = 61;
            // 
            // cbFlag
            // 
            cbFlag.AutoSize = true;
            cbFlag.Dock = DockStyle.Fill;
            cbFlag.Location = new Point(988, 3);
            cbFlag.Name = "cbFlag";
            cbFlag.Size = new Size(86, 30);
            cbFlag.TabIndex = 65;
            cbFlag.Text = "按收盘重算";
            cbFlag.UseVisualStyleBackColor = true;
            // 
            // btQueryHistory
            // 
            btQueryHistory.Location = new Point(1080, 5);
            btQueryHistory.Margin = new Padding(3, 5, 3, 3);
            btQueryHistory.Name = "btQueryHistory";
            btQueryHistory.Size = new Size(85, 23);
            btQueryHistory.TabIndex = 2;
            btQueryHistory.Text = "查询";
            btQueryHistory.UseVisualStyleBackColor = true;
            // 
            // AccountPages
            // 
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(tcPages);
            Name = "AccountPages";
            Size = new Size(1381, 712);
            ((ISupportInitialize)tcPages).EndInit();
            tcPages.ResumeLayout(false);
            pageHistory.ResumeLayout(false);
            tlpHistorySettings.ResumeLayout(false);
            tlpHistorySettings.PerformLayout();
            ((ISupportInitialize)cmbAccount.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}
