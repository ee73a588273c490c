/*
 * Builds the application's main window on top of MainFormBase. It wires startup, the daily
 * privilege refresh, MDI workspace management, toolbar and menu handlers, and status-bar
 * indicators. InitStartPage polls on a background task until the application, the tactic manager
 * and the soft login are all ready, then marshals LoadStartPage onto the UI thread to restore
 * workspaces. RefreshPrivileges re-queries privileges, counts consecutive network failures, and
 * sends expired privileges to the close routines, which shut pages and stop auto trading.
 * Workspace handlers share SaveWorkspaceNotPopSave and CheckWorkspaceChange, while cached tip
 * fields let each timer tick repaint the status icons only when a count changes.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Utils.Drawing;
using DevExpress.XtraTabbedMdi;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TBAssit.Utils;
using BelriVia.Core.Common;
using BelriVia.Core.View.Base;
using BelriVia.Core.View.Page;
using CalvaVia.Common;
using CalvaVia.View.Common;
using CalvaVia.View.SubItems;
using LanroVik.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Common.Services;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.KChart.Views.Chart;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Settings;
using BriviVik.Modules.Rpt.Views;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.ViewModels;
using BriviVik.Modules.Smart.Views.Account;
using BriviVik.Modules.Smart.Views.Setting.DataSettings;
using BriviVik.Modules.TradeUnit.Views;
using ZenleTec.Modules.Entities.Account;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Insert;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Account;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Interfaces.Trade;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Services;
using ZenleTec.Modules.Trade.Services;
using ZenleTec.Services;
using ZenleTec.Services.Authen;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.TradeAccount;
using ZenleTec.Services.Tactic;
using ZenleTec.Services.Trade;
using CyvaNix;
using CyvaNix.Common;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using BelriVia.Core.Interface;
using Log = CyvaNix.Log;
using CaptionButton = LanroVik.Forms.CaptionButton;

namespace CalvaVia.View.Base
{
    /// <summary>
    /// Concrete main form that supplies the overridden Init hooks the base form calls, plus every
    /// click handler the designer and toolbars bind to. Pages are reached through CurrentPage and
    /// ReadAllMDIFormList from the base class.
    /// </summary>
    public class BaseMainForm : MainFormBase
    {
        #region Variables
        #region system items

        /// <summary>
        /// Re-entrancy guard for SetAuthenMachineCode. It is true only while the machine-code
        /// dialog is up, so a second notification arriving meanwhile returns early. The finally
        /// block always clears it.
        /// </summary>
        private bool isAuthening = false;

        /// <summary>
        /// Created lazily the first time the modules popup opens, then reused; each later popup
        /// only refreshes its item list.
        /// </summary>
        ModulesBox modulesBox;

        /// <summary>
        /// Auto-save timer. It starts disabled at 60000 ms (one minute); TimerSaveWorkSpace_Click
        /// replaces Interval with the saved setting and switches it on or off. Each tick saves
        /// every workspace without prompting, and OnMainWindowClosed stops it.
        /// </summary>
        Timer saveWsTimer = new Timer { Interval = 60000, Enabled = false };

        /// <summary>
        /// Created once and rebuilt from scratch (Items.Clear) on every right-click of a tab
        /// header, so its entries always match the current pages and timer state.
        /// </summary>
        ContextMenuStrip contextMenuTabHeader;

        /// <summary>
        /// Privilege-gated modules keyed by privilege type. InitEnableModules fills it and attaches
        /// the menus, caption buttons and controls that open each module. RefreshModulesEnable
        /// later enables those items and stores the module item in their Tag, which the click
        /// handlers read back for CheckPromptPermission. Adding a second module with the same
        /// privilege type would throw.
        /// </summary>
        Dictionary<NativePrivilegeType, EnableModuleModel> m_dtEnableModules = new Dictionary<NativePrivilegeType, EnableModuleModel>();
        #endregion

        #region Tip  Items

        /// <summary>
        /// Disconnected-account count last drawn onto the account badge. -1 means no badge is
        /// drawn, so the next positive count always repaints.
        /// </summary>
        int paintedConnectedNum = -1;

        /// <summary>
        /// Logged-in count last written into the account icon tooltip. -1 at start forces the first
        /// update; 0 means the generic login tooltip is showing.
        /// </summary>
        int tipsLoginedTradeAccount = -1;

        /// <summary>
        /// Whether the account icon currently shows the "off" image, so the image is swapped only
        /// on a transition rather than on every tick.
        /// </summary>
        bool tradeAccOff = false;
        #endregion

        /// <summary>
        /// Resolved in CheckInitIgnore during Init. The ignore-auto-trade handlers dereference it,
        /// so they rely on Init having run first.
        /// </summary>
        private ISysSettingService m_sysSettingService;

        /// <summary>
        /// Opened-workspaces list control behind the "More..." menu entry. It is kept so
        /// OpendWorkSpace_Click reuses its window while that window is not disposed.
        /// </summary>
        private OpenedMdiFormsUC formsUc = null;

        /// <summary>
        /// Wait text shown while the workspace cache build task is still running; it tells the user
        /// the first cache build is in progress.
        /// </summary>
        private const string WaitPrompt = "首次构建工作区缓存中，请耐心等待...";

        #endregion

        #region System Overriding
        /// <summary>
        /// Only the designer controls are built here; the remaining setup runs in the overridden
        /// Init hooks when the base form calls them.
        /// </summary>
        public BaseMainForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Runs the base initialisation first, then the local setup in a fixed order.
        /// </summary>
        protected override void Init()
        {
            base.Init();

            // Hooks the modules popup so its content is created when first shown.
            this.InitModulesBox();
            // Registers the privilege-gated modules and their menus and buttons in
            // m_dtEnableModules; RefreshModulesEnable depends on this map.
            this.InitEnableModules();
            // Hides or labels the status icons; the picture boxes used here were created by
            // InitializeComponent in the constructor.
            this.InitStatusBar();

            // Resolves m_sysSettingService and restores the persisted ignore-all-auto state; the
            // ignore handlers need the service to be set.
            this.CheckInitIgnore();
        }

        /// <summary>
        /// Supplies the concrete view model. DrawLoginOutCount reads its tradeAccCount, and
        /// InsertGoodsService_Inserted sends the chosen code to it.
        /// </summary>
        protected override void InitViewModel()
        {
            ViewModel = new CalvaVia.ViewModel.MainFormViewModel();
        }

        protected override void InitDefaultPage()
        {
           // defaultPage is assigned before the base call so the base setup works with it;
           // RefreshModulesEnable returns early while it is still null.
           defaultPage = new DefaultPage();
           base.InitDefaultPage();
        }

        /// <summary>
        /// Adds the ignore and trade-assistant icons to the base status bar.
        /// </summary>
        protected override void InitStatusBar()
        {
            base.InitStatusBar();

            // In the TBSmart build both icons are hidden, but their tooltips below are still
            // assigned.
            if (AppHelper.IsTBSmart)
            {
                this.pictureBoxIgnore.Visible = false;
                this.pictureTradeAssistant.Visible = false;
            }

            toolTipStatus.SetToolTip(this.pictureBoxIgnore, "忽略自动");
            toolTipStatus.SetToolTip(this.pictureTradeAssistant, "交易助手");
        }

        protected override void InitTabbedMdiManager()
        {
            // After the base manager is set up, a right mouse-up on the tab strip is routed to the
            // handler that builds the tab context menu.
            base.InitTabbedMdiManager();

            this.xtraTabbedMdiManager1.MouseUp += this.XtraTabbedMdiManager1_MouseUp;
        }

        protected override void InitServiceEx()
        {
            // Other modules request a new pane through the messenger; AddModulePane handles each
            // ModuleItem message.
            Messenger.Default.Register<ModuleItem>(this, MessageIDs.AddModulePane, this.AddModulePane);

            // Hands UI callbacks to the data layer so it can open the password-change and
            // cloud-purchase dialogs. Both callbacks marshal themselves to the UI thread, because
            // they can be called from other threads.
            DataManager.Instance.DataCenter.ShowChangePwdAction = ShowChangeTradeAccountPwd;
            DataManager.Instance.DataCenter.ShowBuyCloudAction = ShowBuyCloudTradeAccount;
            // The machine-code callback receives a JSON string; SetAuthenMachineCode deserializes
            // it and shows the verification dialog.
            DataManager.Instance.GlobalMsgNotify.AuthenMachineCode = SetAuthenMachineCode;
        }

        protected override void InitOnLoad()
        {
            // The base load runs first; the start page then loads asynchronously and closes its
            // wait form when done.
            base.InitOnLoad();
            InitStartPage();
            HotKeyHelper.InitShortcutKey(this);

            // The trade assistant subscription applies only outside the TBSmart and terminal
            // builds; either the service or its model may be missing, hence the null checks.
            if(!AppHelper.IsTBSmartOrTerminal)
            {
                var tas = ServiceLocator.Current.GetInstance<ITradeAssistantService>();
                if(tas != null && tas.AssistantModel != null)
                {
                    // Keeps the status icon and the toolbar check state in step with the
                    // assistant's start and stop changes.
                    tas.AssistantModel.PropertyChanged += this.AssistantModel_PropertyChanged;
                    tas.AssistantModel.TradeAssistantOpened = tas.AssistantModel.TradeAssistantOpened;
                }

            }

            // The tick handler is attached here, but the timer stays disabled until the user
            // enables it from the tab context menu.
            saveWsTimer.Tick += this.SaveWsTimer_Tick;
        }
        /// <summary>
        /// Shows a wait form, then polls readiness on a thread-pool task every 100 ms until the
        /// application has finished initialising, the tactic manager reports InitFinished and the
        /// soft login has completed. It then queues LoadStartPage on the UI thread, and
        /// LoadStartPage closes the wait form in its finally block.
        /// </summary>
        private void InitStartPage()
        {
            ShowWaitForm(true);
            NodifyWaitFormMessage("加载工作区", string.Empty, true);

            System.Threading.Tasks.Task.Run(async () =>
            {
                // Forces at least one 100 ms delay even if every flag is already true, so the
                // start page never loads synchronously inside this call.
                bool hasInit = true;
                var tacticMgr = ServiceLocator.Current.GetInstance<ITacticManagerService>();
                while (hasInit || !AppHelper.IsInitFinished || !tacticMgr.InitFinished || !DataManager.Instance.IsAfterSoftLogin)
                {
                    await Task.Delay(100);
                    hasInit = false;
                }
                // BeginInvoke moves the work to the UI thread, because LoadStartPage opens MDI
                // pages and activates tabs.
                BeginInvoke(new Action(LoadStartPage));
            });
        }

        /// <summary>
        /// The trade helper is reset only when the user holds the PSA_TRADEHELPER privilege; the
        /// algorithm trade helper is reset unconditionally.
        /// </summary>
        protected override void ResetHasDCProcess()
        {
            if (AuthenService.Instance.QryUserPrivilege(NativePrivilegeType.PSA_TRADEHELPER).Enable)
                TradeHelperService.Instance.Reset();
            CAlgorithmTradeHelper.Instance.Reset();
        }

        /// <summary>
        /// If the contract property data is not ready yet, the change is handed to the base
        /// PushGoodsPropertyChange and nothing is refreshed now. Otherwise the numbered steps below
        /// run in order, each depending on the data reset before it.
        /// </summary>
        protected override void RefreshOnGoodsPropertyChange(bool bResetTradeUnits)
        {
            if (!DataManager.Instance.DataCenter.ContractPropertyData.InitComplete)
            {
                PushGoodsPropertyChange(bResetTradeUnits);
                return;
            }

            Log.Logger.Info(@"BaseMainForm.RefreshOnGoodsPropertyChange Start...");

            //1.刷新primary、alias和引擎方案数据
            DataManager.Instance.DataCenter.Reset();

            GoodsPropertyService.Instance.RefreshAllGoodsIDs();

            //2. 刷新下单列表中的交易单元备选项: 仅仅交易单元列表需要刷新。
            ServiceLocator.Current.GetInstance<IInsertGoodsService>().InitData();

            //3.方案需要重置初始化，以便下次用到时，重新加载
            if (bResetTradeUnits)
            {
                Log.Logger.Info(@"CNativeTradeSolution.ResetAllTradeSolution()");
                CNativeTradeSolution.ResetAllTradeSolution();
            }

            Log.Logger.Info(@"BaseMainForm.RefreshOnGoodsPropertyChange End");
        }

        /// <summary>
        /// Daily privilege refresh. Expired system workspaces are closed first, even in offline
        /// mode, and offline mode then skips everything else. Online, it refreshes soft privileges,
        /// re-enables modules, closes expired functions, refreshes trade privileges and tracks
        /// network failures. The finally block always re-arms the account login-state checks,
        /// including after an exception or the early return.
        /// </summary>
        protected override void RefreshPrivileges()
        {
            this.CloseExpiredSystemWorkspace();
            if(AuthenService.Instance.IsOffline)
            {
                Log.Logger.Info("离线登录，跳过重置权限...");
                return;
            }
            Log.Logger.Info(@"每日重置权限...");
            try
            {
                #region 重置软件功能权限
                // Set when either refresh reports a problem through its out flag; a true result
                // from either call counts the whole run as a network failure.
                bool bNetErr = false;

                AuthenService.Instance.RefreshSoftAuthenFromServer(out var softAdded);
                bNetErr |= softAdded;

                // Called after the soft refresh and before module enabling, so the quote
                // subscription limits come from the refreshed privileges.
                ServiceLocator.Current.GetInstance<IGoodsQuoteSubService>().InitMaxValue();

                // Blocks this thread until the form has loaded, then queues the menu and button
                // updates on the UI thread.
                RefreshModulesEnable();

                // Each soft privilege reported as expired is logged and sent through the switch in
                // CloseUserExpiredFunction.
                var expireSoftPrivileges = AuthenService.Instance.CheckExpireUserPrivilege();
                foreach (var softPrivilege in expireSoftPrivileges)
                {
                    Log.Logger.Info(softPrivilege.ConvertToDescription() + "权限到期！");
                    CloseUserExpiredFunction(softPrivilege);
                }


                AuthenService.Instance.RefreshTradeAuthenFromServer(out var tradeAdded);
                bNetErr |= tradeAdded;

                // NetErrorTimes lives in AuthenService and persists across runs. For example,
                // failures on runs one and two only show a warning with the running count, while a
                // third consecutive failure disables everything; a successful run resets the count
                // to 0.
                if (bNetErr)
                {
                    AuthenService.Instance.NetErrorTimes += 1;
                    Log.Logger.Info($@"重置权限，网络未连接，连续次数 {AuthenService.Instance.NetErrorTimes}");

                    // Once the threshold of three is reached, every soft privilege and every trade
                    // privilege of every investor account is closed. The early return then skips
                    // the trade-expiry check below.
                    if (AuthenService.Instance.NetErrorTimes >= 3)
                    {
                        ClientMessage.ShowMessage(
                            "重置权限失败", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                            $"重置权限时网络连接失败，已连续失败{AuthenService.Instance.NetErrorTimes}天，将停用所有权限，请检查网络连接！"
                            );

                        Log.Logger.Info(@"重置权限断网次数超限，停用软件权限...");
                        // Soft privileges are listed with true and each is closed through the same
                        // switch used for expiry.
                        var softPrivileges = AuthenService.Instance.GetSoftPrivilegeInfos(true);
                        foreach (var soft in softPrivileges)
                        {
                            CloseUserExpiredFunction(soft.Type);
                        }

                        Log.Logger.Info(@"重置权限断网次数超限，停用交易权限...");
                        // Each investor account's trade privileges are listed and closed one by
                        // one through CloseTradeAccountExpiredFunction.
                        var accs = TradeService.Instance.GetAllInvestorAccount(true);
                        foreach (var acc in accs)
                        {
                            var tradePrivileges = AuthenService.Instance.GetTradeAccountPrivilegeInfos(
                                acc.Code, acc.BrokeID.ID, true);
                            foreach (var trade in tradePrivileges)
                            {
                                CloseTradeAccountExpiredFunction(acc, trade.Type);
                            }
                        }
                        return;
                    }
                    else
                    {
                        // Below the threshold the user is warned, and the message states that
                        // three consecutive failures disable all privileges.
                        ClientMessage.ShowMessage(
                            "重置权限失败", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                            $"重置权限时网络连接失败，已连续失败{AuthenService.Instance.NetErrorTimes}天，若连续失败{3}天，将停用所有权限，请检查网络连接！"
                        );
                    }
                }
                else
                {
                    AuthenService.Instance.NetErrorTimes = 0;
                }
                #endregion

                #region 检查账号权限
                // The service finds the expired trade privileges and calls back into
                // CloseTradeAccountExpiredFunction for each account and privilege pair.
                AuthenService.Instance.CheckAllExpireTradePrivilege(CloseTradeAccountExpiredFunction);

                if (!AppHelper.IsTBSmartOrTerminal)
                {
                    // Runs synchronously on the main form's thread because the simulator refreshes
                    // UI state; the null-conditional skips it when no main form exists.
                    AppHelper.MainForm?.Invoke(new Action(() =>
                    {
                        ServiceLocator.Current.GetInstance<ITradeSimulatorService>().RefreshAccountEnables();
                    }));
                }
                #endregion
            }
            catch (Exception exp)
            {
                // Any exception ends the refresh at that point and is only logged; the finally
                // block still runs.
                Log.Logger.Error($@"BaseMainForm.RefreshPrivileges 发生异常:", exp);
            }
            finally
            {
                // Except in the TBSmart build, the position monitor and trade assistant are told
                // to re-check account login states after every refresh attempt.
                if (!AppHelper.IsTBSmart)
                {
                    ServiceLocator.Current.GetInstance<IPositionMonitorService>().IsNeedCheckResetAccountLoginState = true;
                    ServiceLocator.Current.GetInstance<ITradeAssistantService>().IsNeedCheckResetAccountLoginState = true;
                }

                Log.Logger.Info(@"每日重置权限完成");
            }
        }

        /// <summary>
        /// For each open page form, finds its cached signed workspace. Only system workspaces
        /// loaded from file are checked, and only when an import setting with an expiry date
        /// exists. The comparison is strict, so a workspace closes only once the server time is
        /// past expireDate. Closing is posted to the UI thread when called from elsewhere.
        /// </summary>
        private void CloseExpiredSystemWorkspace()
        {
            var authenServerTime = TacticService.Instance.GetAuthenServerTime();
            foreach (var openedWorkspace in GetDtAllPageForm())
            {
                var ws = SignedWorkspaceCacheManager.Instance.Get(openedWorkspace.Key);
                if (ws != null && ws.IsSystem && ws.FromFile)
                {
                    var attr = DockingHelper.ReadWorkspaceAttr(ws.Name);
                    if (attr != null && attr.ImportSetting != null && authenServerTime > attr.ImportSetting.expireDate)
                    {
                        Log.Logger.Warn($@"系统工作区:{openedWorkspace.Key}已到期，平台检测自动退出.到期时间 :{attr.ImportSetting.expireDate}");
                        if (InvokeRequired)
                        {
                            BeginInvoke(new Action(() =>
                            {
                                openedWorkspace.Value.Close();
                            }));
                        }
                        else
                        {
                            openedWorkspace.Value.Close();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps an expired soft privilege to the routine that shuts its module; types without a
        /// case are ignored.
        /// </summary>
        private void CloseUserExpiredFunction(NativePrivilegeType type)
        {
            switch (type)
            {
                case NativePrivilegeType.PSA_BATCHOPTIMIZE:
                    ICloseBatchOptimize();
                    break;
                case NativePrivilegeType.PSA_FORMULA:
                    ICloseQuantReadTape();
                    break;
                case NativePrivilegeType.PSA_PERFORMTEST:
                    IClosePerformTest();
                    break;
                case NativePrivilegeType.PSA_TIMESHARE:
                    IClosePositionMonitor();
                    break;
                case NativePrivilegeType.PSA_TRADEHELPER:
                    ICloseTradeHelper();
                    break;
                case NativePrivilegeType.PSA_STRATEGYSTOCKSELECTION:
                    ICloseScreenGoods();
                    break;
                case NativePrivilegeType.PTA_ORDINARYORDER:
                    ICloseStrategyResearch();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Closes the batch optimise page and then sets the service state to Stop, so a running
        /// batch ends along with its view.
        /// </summary>
        private void ICloseBatchOptimize()
        {
            ClosePage(ModuleItemConstant.BatchOptimizePage);
            ServiceLocator.Current.GetInstance<IBatchOptimizeService>().SetBatchOptimizeState(EBatchOptimizeState.Stop);
        }

        /// <summary>
        /// Each close routine below follows the same pattern: close the module's page, then tell
        /// its service to close.
        /// </summary>
        private void ICloseScreenGoods()
        {
            ClosePage(ModuleItemConstant.ScreenGoodsPage);
            ServiceLocator.Current.GetInstance<IScreenGoodsService>().Close();
        }

        private void ICloseStrategyResearch()
        {
            ClosePage(ModuleItemConstant.StrategyResearchPage);
            ServiceLocator.Current.GetInstance<IStrategyResearchService>().Close();
        }

        private void IClosePerformTest()
        {
        }

        /// <summary>
        /// Unlike the other routines, the service is not closed here; it is switched into
        /// limited-user mode after its page closes.
        /// </summary>
        private void ICloseQuantReadTape()
        {
            ClosePage(ModuleItemConstant.QuantReadTapeViewPage);
            ServiceLocator.Current.GetInstance<IQuantReadTapeManagerService>().IsLimitUser = true;
        }

        private void IClosePositionMonitor()
        {
            ClosePage(ModuleItemConstant.PositionMonitorViewPage);
            ServiceLocator.Current.GetInstance<IPositionMonitorService>().CloseService();
        }

        private void ICloseTradeHelper()
        {
            ClosePage(ModuleItemConstant.TradeAssistantViewPage);
            ServiceLocator.Current.GetInstance<ITradeAssistantService>().CloseService();
        }

        /// <summary>
        /// Every call is logged with the account code and privilege description, even for types
        /// that the switch then ignores.
        /// </summary>
        private void CloseTradeAccountExpiredFunction(
            InvestorAccountID account, NativePrivilegeType type)
        {
            Log.Logger.Info($@"账户{account.Code}的{type.ConvertToDescription()}权限到期！");
            switch (type)
            {
                // PTA_ALGOTRADE and PTA_PROCEDURALORDER go to near-identical routines that differ
                // only in the second argument passed to StopAccountAutoTrade.
                case NativePrivilegeType.PTA_ALGOTRADE:
                    ICloseTradeAccountAlgoTrade(account);
                    break;
                case NativePrivilegeType.PTA_PROCEDURALORDER:
                    ICloseTradeAccountAutoTrade(account);
                    break;
                default:
                    return;
            }

        }

        /// <summary>
        /// Stops algorithmic auto trading for one account in two places: program trade services,
        /// then K-line charts on the UI thread. In each place only the targets whose import setting
        /// no longer allows the account for PTA_ALGOTRADE are stopped.
        /// </summary>
        private void ICloseTradeAccountAlgoTrade(InvestorAccountID account)
        {
            // 1.关闭交易单元的自动交易
            foreach (var item in ProgramServiceManager.Instance.ProgramTradeServiceDic.Values.ToList())
            {
                if (!ModuleItem.IsTradeAccountEnableAuto(item.ModuleImportSetting, account.Code, account.BrokeID.ID,
                    NativePrivilegeType.PTA_ALGOTRADE))
                {
                    item.StopAccountAutoTrade(account, true, false);
                }
            }

            // 2.关闭K线的自动交易
            AppHelper.MainForm?.Invoke(new Action(() =>
            {
                var charts = ServiceLocator.Current.GetInstance<IModuleService>().GetDTSpaceModuleList<SuperChart>();
                foreach (var strPage in charts)
                {
                    foreach (var chart in strPage.Value)
                    {
                        // Charts whose chart instance or view model is not yet created cannot be
                        // trading and are skipped.
                        if (chart.KLineChartInstance == null
                            || chart.KLineChartInstance.ViewModel == null)
                            continue;


                        if (!ModuleItem.IsTradeAccountEnableAuto(chart.KLineChartInstance.ViewModel.ModuleImportSetting,
                            account.Code, account.BrokeID.ID, NativePrivilegeType.PTA_ALGOTRADE))
                        {
                            chart.KLineChartInstance.ViewModel.StopAccountAutoTrade(account, true, false);
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// Same two-stage stop as the algorithmic routine, but checked against PTA_PROCEDURALORDER
        /// and passing false as the second argument.
        /// </summary>
        private void ICloseTradeAccountAutoTrade(InvestorAccountID account)
        {
            // 1.关闭交易单元的自动交易
            foreach (var item in ProgramServiceManager.Instance.ProgramTradeServiceDic.Values.ToList())
            {
                if (!ModuleItem.IsTradeAccountEnableAuto(item.ModuleImportSetting, account.Code, account.BrokeID.ID,
                    NativePrivilegeType.PTA_PROCEDURALORDER))
                {
                    item.StopAccountAutoTrade(account, false, false);
                }
            }

            // 2.关闭K线的自动交易
            AppHelper.MainForm?.Invoke(new Action(() =>
            {
                var charts = ServiceLocator.Current.GetInstance<IModuleService>().GetDTSpaceModuleList<SuperChart>();
                foreach (var strPage in charts)
                {
                    foreach (var chart in strPage.Value)
                    {
                        if (chart.KLineChartInstance == null
                            || chart.KLineChartInstance.ViewModel == null)
                            continue;


                        if (!ModuleItem.IsTradeAccountEnableAuto(chart.KLineChartInstance.ViewModel.ModuleImportSetting,
                            account.Code, account.BrokeID.ID, NativePrivilegeType.PTA_PROCEDURALORDER))
                        {
                            chart.KLineChartInstance.ViewModel.StopAccountAutoTrade(account, false, false);
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// On a user-custom page, the page is unlocked and the pane is added to its active group
        /// using the given control. Anywhere else a control cannot be docked: passing one only
        /// logs, and without one the module opens in its own form. The pane is marked temporary,
        /// and the SysGlobals current module is updated even when no pane was created.
        /// </summary>
        public override void AddAndDockActiveModulePane(ModuleItem moduleItem, UserControl control = null)
        {
            BaseUserControl UC = null;

            if (CurrentPage != null && CurrentPage.IsUserCustom)
            {
                CurrentPage.SwithLockStatus(false);
                SetIsLock();
                UC = CurrentPage.AddModulePane(moduleItem, CurrentPage.GetActiveGroup(), control);
                UC.IsTmp = true;
            }
            else
            {
                if (control != null)
                {
                    Log.Logger.Info(@"AddAndDockActiveModulePane 调用错误");
                }
                else
                {
                    var UF = FormHelper.ShowForm(moduleItem, this, false, false);
                    if (UF != null && UF.Controls.Count > 0)
                    {
                        // The module's user control is taken as the last child control of the
                        // newly shown form.
                        UC = UF.Controls[UF.Controls.Count - 1] as BaseUserControl;
                        UC.IsTmp = true;
                    }
                }
            }

            SysGlobals.CurrentModuleItem = moduleItem;
            SysGlobals.CurrentModule = UC;
        }

        /// <summary>
        /// A form that is not a page, or a page holding only one module, is closed entirely.
        /// Otherwise only the document hosting the control is removed. A control not placed on any
        /// form is ignored.
        /// </summary>
        public override void RemoveDocumentByControl(UserControl control)
        {
            var form = control.FindForm();
            if (form == null)
            {
                return;
            }
            var page = form as IPage;
            if (page == null || page.GetModuleItemList().Count == 1)
            {
                form.Close();
            }
            else
            {
                page.RemoveDocumentByControl(control);
            }
        }
        #region 隐藏 及 锁定/解锁 模块

        /// <summary>
        /// Does nothing until defaultPage exists. Otherwise it polls m_bLoaded every 500 ms,
        /// blocking the calling thread, and then queues the item updates on the UI thread.
        /// </summary>
        public override void RefreshModulesEnable()
        {
            if(defaultPage == null)
            {
                return;
            }

            Dictionary<NativePrivilegeType, bool> enableDic = new Dictionary<NativePrivilegeType, bool>();
            foreach (KeyValuePair<NativePrivilegeType, EnableModuleModel> dic in m_dtEnableModules)
            {
                enableDic.Add(dic.Key, AuthenService.Instance.QryUserPrivilege(dic.Key).Enable);
            }

            while (!m_bLoaded)
            {
                System.Threading.Thread.Sleep(500);
            }

            // Every registered menu item, caption button and control is enabled and tagged with
            // its module item. Privilege checks happen later, at click time, when the handlers
            // pass the Tag to CheckPromptPermission.
            this.BeginInvoke(new Action(() =>
            {
                foreach (KeyValuePair<NativePrivilegeType, EnableModuleModel> dic in m_dtEnableModules)
                {
                    foreach (var item in dic.Value.Menus)
                    {
                        item.Enabled = true;
                        item.Tag = dic.Value.ModuleItem;
                    }
                    foreach (var item in dic.Value.MenuButtons)
                    {
                        // MenuButtons holds caption buttons (see InitEnableModules); each is cast
                        // back to set Enabled and Tag.
                        CaptionButton cap = (item as CaptionButton);
                        cap.Enabled = true;
                        cap.Tag = dic.Value.ModuleItem;
                    }
                    foreach (var control in dic.Value.Controls)
                    {
                        control.Enabled = true;
                        control.Tag = dic.Value.ModuleItem;
                    }
                }

                this.InvalidateWindow();//重绘工具栏，消除残影
            }));
        }
        #endregion

        #endregion

        #region 模块一级界面

        /// <summary>
        /// The box inside the popup is created on first display rather than at start-up.
        /// </summary>
        private void InitModulesBox()
        {
            this.popupControlContainerModulesBox.Popup += this.PopupControlContainerModulesBox_Popup;
        }

        /// <summary>
        /// Creates the modules box once, at a DPI-scaled 500 x 640 and filling the popup. Every
        /// popup, including the first, refreshes its module list so it reflects the current state.
        /// </summary>
        void PopupControlContainerModulesBox_Popup(object sender, EventArgs e)
        {
            if (modulesBox == null)
            {
                modulesBox = new ModulesBox
                {
                    Dock = DockStyle.Fill,
                    Location = new Point(0, 0),
                    Size = CyvaNix.Common.Win32Helper.DpiSize(500, 640),
                    TabIndex = 0
                };
                this.popupControlContainerModulesBox.Controls.Add(this.modulesBox);
            }
            if (modulesBox != null)
            {
                modulesBox.RefreshModuleItemList();
            }
        }

        public override void HideModulesBox()
        {
            popupControlContainerModulesBox.HidePopup();
        }

        /// <summary>
        /// Shows a separate ModulesBox at a DPI-scaled 500 x 720 in a modal dialog that the using
        /// block disposes. Afterwards, if the given page still has no modules, that page is closed.
        /// </summary>
        public override void ShowAddModulesForm(Form form)
        {
            var usc = new ModulesBox
            {
                Size = CyvaNix.Common.Win32Helper.DpiSize(500, 720)
            };

            using (Form moduleForm = FormHelper.CreateUserControlForm(usc, AppHelper.MainForm, true))
            {
                moduleForm.ShowDialog();
            }

            IPage pageForm = form as IPage;
            if (pageForm != null && pageForm.GetModuleList().Count == 0)
            {
                form.Close();
            }
        }
        #endregion

        #region Init Bar Module 初始化可用模块

        #region 模块动态权限

        /// <summary>
        /// Clear lets this run more than once without duplicate-key errors. The five module
        /// constants are marked disabled and registered by privilege type, then the status icon,
        /// menu item and toolbar buttons are attached. Designer fields that may be null in a given
        /// layout are checked first.
        /// </summary>
        private void InitEnableModules()
        {
            m_dtEnableModules.Clear();

            var moduleItems = new List<ModuleItem>
            {
                ModuleItemConstant.BatchOptimizePage,
                ModuleItemConstant.PositionMonitorViewPage,
                ModuleItemConstant.TradeAssistantViewPage,
                ModuleItemConstant.ScreenGoodsPage,
                ModuleItemConstant.StrategyResearchPage
            };

            foreach (var item in moduleItems)
            {
                // IsEnabled is set on the shared ModuleItemConstant instances, so every user of
                // these constants sees the change.
                item.IsEnabled = false;
                m_dtEnableModules.Add(item.PrivilegeType,
                    new EnableModuleModel(item));
            }

            // The dictionary indexer throws if the trade assistant view's privilege type is not
            // one of the keys added above.
            m_dtEnableModules[ModuleItemConstant.TradeAssistantView.PrivilegeType].Controls.Add(pictureTradeAssistant);

            if (tsmiButtonOptimize != null)
                m_dtEnableModules[ModuleItemConstant.BatchOptimizePage.PrivilegeType].Menus.Add(tsmiButtonOptimize);
            if (barButtonOptimize != null)
                m_dtEnableModules[ModuleItemConstant.BatchOptimizePage.PrivilegeType].MenuButtons.Add(barButtonOptimize);
            if (barBtnTradeAsst != null)
                m_dtEnableModules[ModuleItemConstant.TradeAssistantViewPage.PrivilegeType].MenuButtons.Add(barBtnTradeAsst);
        }

        /// <summary>
        /// Handles the AddModulePane message. With a current page, the page's per-module limit is
        /// checked first; when the limit is reached, a warning is shown and SysGlobals is left
        /// unchanged. Otherwise the page is unlocked and the module is added as a floating pane.
        /// Without a page, the module opens in its own form and is registered as a component of
        /// that form's workspace.
        /// </summary>
        private void AddModulePane(ModuleItem moduleItem)
        {
            BaseUserControl UC = null;

            if (CurrentPage != null)
            {
                if (!CurrentPage.CheckCanNewModule(moduleItem))
                {
                    // The warning says the workspace already holds the maximum number of this
                    // component.
                    ClientMessage.Warn("工作区添加组件", ENotifyMsgType.G_MSG_MESSAGE_BOX,

                    $"工作区内，`{moduleItem.ModuleTitle}`组件的数量已达上限，无法继续添加");
                    return;
                }
                CurrentPage.SwithLockStatus(false);
                SetIsLock();
                UC = CurrentPage.NewFloatingModulePane(moduleItem);
            }
            else
            {
                var UF = FormHelper.ShowForm(moduleItem, this, false, false);
                if (UF != null && UF.Controls.Count > 0)
                {
                    UC = UF.Controls[UF.Controls.Count - 1] as BaseUserControl;
                }

                if (UC != null)
                {
                    // Registers the component only if a user control was actually found, keyed by
                    // the new form's title.
                    ServiceLocator.Current.GetInstance<IOperationOnWorkspaceService>().AddComponent(UF.Text, moduleItem);
                }
            }

            SysGlobals.CurrentModuleItem = moduleItem;
            SysGlobals.CurrentModule = UC;
        }
        #endregion

        /// <summary>
        /// When called off the UI thread, it re-invokes itself synchronously there and returns. It
        /// then shows the password-change control in a centred modal dialog sized to the control.
        /// </summary>
        private void ShowChangeTradeAccountPwd(TradeUserEntity tradeAcc)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() =>
                {
                    ShowChangeTradeAccountPwd(tradeAcc);
                }));
                return;
            }

            var control = new ChangeTradePwd(tradeAcc);
            FormOptions formOptions = new FormOptions("资金账户密码修改")
            {
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                StartPosition = FormStartPosition.CenterScreen,
                FormSize = control.Size,
            };

            var frm = FormHelper.CreateUserControlForm(control, formOptions);
            frm.ShowDialog();
        }

        private void ShowBuyCloudTradeAccount(
            TradeUserEntity tradeAcc, string desc, int errCode)
        {
            // Jump arguments for the cloud-permission purchase prompt, built from the trade
            // account's login user, its ComdId and the default broker's id; errCode is passed
            // through as Source.
            var jumpArgs = new TradeCloudJumpArgs
            {
                Desc = desc,
                PrivilegeType = NativePrivilegeType.PTA_TRADERS,
                BrokerId = string.Empty,
                Comdid = tradeAcc.ComdId,
                Account = tradeAcc.LogInUser,
                ProductId = AppHelper.DefaultBroker.id,
                Source = errCode,
            };
            // TrdBrokerId is taken from the last channel, and only when the account has channels;
            // otherwise it keeps its default.
            if (tradeAcc.Channels.IsNotEmpty())
            {
                jumpArgs.TrdBrokerId = tradeAcc.Channels.Last().brokerId;
            }

            // The prompt is shown on the UI thread; off-thread callers wait synchronously for it
            // through Invoke.
            if (InvokeRequired)
            {
                Invoke(new Action(() =>
                {
                    ServiceLocator.Current.GetInstance<IModuleService>().
                        ShowNeedBuyCloudPermissionPrompt(null, jumpArgs);
                }));
                return;
            }

            ServiceLocator.Current.GetInstance<IModuleService>().
                ShowNeedBuyCloudPermissionPrompt(null, jumpArgs);
        }

        /// <summary>
        /// Shows the machine-code check dialog from a JSON string. It returns immediately while the
        /// application is exiting, before the window handle exists, after disposal, while a dialog
        /// is already open, or for a null or empty string. Cancelling the dialog offers to save
        /// changed workspaces and then closes the main window.
        /// </summary>
        private void SetAuthenMachineCode(string infoStr)
        {
            if (AppHelper.AppExiting || !IsHandleCreated || IsDisposed || this.isAuthening)
            {
                return;
            }

            if (string.IsNullOrEmpty(infoStr))
                return;

            try
            {
                // Off the UI thread the call is re-posted with BeginInvoke, and every guard above
                // is checked again when it runs there.
                if (InvokeRequired)
                {
                    BeginInvoke(new Action(() =>
                    {
                        this.SetAuthenMachineCode(infoStr);
                    }));
                    return;
                }

                this.isAuthening = true;
                var mInfo = CyvaNix.Common.JsonHelper.DeserializeObject<MachineCodeJson>(infoStr);
                var machineCodes = new List<MachineCodeEntity>();

                // A null result or missing details leaves an empty list, so the dialog still opens
                // with no entries.
                if (mInfo != null)
                {
                    if (mInfo.details != null)
                    {
                        machineCodes = mInfo.details;
                    }
                }

                var setMachineCode = new SetMachineCode();
                setMachineCode.InitMachineCodeList(machineCodes);

                var formOptions = new FormOptions("连接检查")
                {
                    Owner = this,
                    ShowDialog = true,
                    ShowMaximizeBox = false,
                    ShowMinimizeBox = false,
                    ShowInTaskbar = false,
                    StartPosition = FormStartPosition.CenterScreen,
                    FormSize = new Size(setMachineCode.Width, setMachineCode.Height + 30),
                    NoResize = true
                };

                var frm = FormHelper.CreateUserControlForm(setMachineCode, formOptions);
                // Only Cancel leads to shutdown; any other dialog result just ends the check.
                if (frm.ShowDialog() == DialogResult.Cancel)
                {
                    string caption = string.Empty;
                    // If any editable, non-system page has unsaved changes, its title is used in
                    // the save prompt. Yes saves the current page, AllYes saves every page, and
                    // any other answer saves nothing.
                    if (this.CheckWorkspaceChange(ref caption))
                    {
                        SaveAllForm from = new SaveAllForm($"是否保存对[{caption}]的修改?", false);
                        from.ShowDialog();
                        switch (from.SaveResult)
                        {
                            case SaveResult.Yes:
                                SaveWorkspaceNotPopSave(CurrentPage);
                                break;
                            case SaveResult.AllYes:
                                SaveAllWorkspaceNotPopSave();
                                break;
                            default:
                                break;
                        }
                    }

                    // The closing flags are set before Close so this shutdown is not cancelled
                    // from the single-page prompt.
                    this.isClosing = true;
                    IsShowCancelOnSingle = false;
                    IsCancelClosing = false;
                    this.Close();
                }
            }
            catch
            {
            }
            finally
            {
                this.isAuthening = false;
            }
        }

        /// <summary>
        /// Runs while the main window closes. The result is always true; the user's choice is
        /// passed on through IsCancelAll for "no to all" and IsCancelClosing for Cancel. With no
        /// unsaved editable page, nothing is asked.
        /// </summary>
        protected override bool MainFormClosingEx()
        {
            string caption = string.Empty;
            if (!this.CheckWorkspaceChange(ref caption))
            {
                return true;
            }

            // The caption names only the first changed page found, although AllYes saves every
            // page.
            SaveAllForm form = new SaveAllForm($"是否保存对[{caption}]的修改?", true);
            form.ShowDialog();
            switch (form.SaveResult)
            {
                case SaveResult.Yes:
                    SaveWorkspaceNotPopSave(CurrentPage);
                    break;
                case SaveResult.AllYes:
                    SaveAllWorkspaceNotPopSave();
                    break;
                case SaveResult.AllNo:
                    IsCancelAll = true;
                    break;
                case SaveResult.Cancel:
                    IsCancelClosing = true;
                    break;
                default:
                    break;
            }
            return true;
        }
        /// <summary>
        /// Stops auto-save so no tick fires while the window is being torn down.
        /// </summary>
        protected override void OnMainWindowClosed()
        {
            saveWsTimer.Stop();
        }

        /// <summary>
        /// Subscribes or unsubscribes quotes for the visible codes of every quotes module on a
        /// page; a null page does nothing.
        /// </summary>
        protected override void SubscribeMarketData(IPage page, bool isSubscribe)
        {
            if (page == null)
                return;

            // Quotes and QuotesGroup live in the quote module assembly, which is loaded at run time.
            void ProcessSubscribe(dynamic quotes)
            {
                if (isSubscribe)
                    quotes.SubscribeVisibleCodes();
                else
                    quotes.UnSubscribeVisibleCodes();
            }

            foreach (var module in page.GetModuleList())
            {
                // Matching is by runtime type name. A QuotesGroup forwards its inner Quotes
                // object, and a standalone Quotes module is processed directly; null modules fail
                // both checks.
                if (module?.GetType().Name == "QuotesGroup")
                {
                    ProcessSubscribe(((dynamic)module).Quotes);
                }

                if (module?.GetType().Name == "Quotes")
                    ProcessSubscribe(module);
            }
        }

        /// <summary>
        /// Returns true and sets caption to the first page title that has unsaved changes. Pages
        /// flagged to close without a save prompt and system workspaces are not counted. Only the
        /// first match is reported.
        /// </summary>
        private bool CheckWorkspaceChange(ref string caption)
        {
            var forms = ReadAllMDIFormList();
            caption = string.Empty;
            IPage page;
            foreach (var f in forms)
            {
                page = f as IPage;
                if (page != null && page.GetWorkspaceIsChanged() && !page.IsCloseNotPopSave && !page.IsSystemWorkspaces)
                {
                    caption = f.Text;
                    break;
                }
            }

            if (string.IsNullOrEmpty(caption))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Forms that are not pages are ignored. With notPopSave the page is saved silently through
        /// the shared helper; otherwise the page's own save runs with true.
        /// </summary>
        public override void SaveWorkspace(Form formPage, bool notPopSave)
        {
            if (formPage is IPage page)
            {
                if (notPopSave)
                {
                    SaveWorkspaceNotPopSave(page);
                    return;
                }

                page.SaveWorkspace(true);
            }
        }

        /// <summary>
        /// Forms that are not pages become null through the cast, and SaveWorkspaceNotPopSave
        /// ignores null.
        /// </summary>
        protected override void SaveAllWorkspaceNotPopSave()
        {
            foreach (var f in ReadAllMDIFormList())
            {
                SaveWorkspaceNotPopSave(f as IPage);
            }
        }

        /// <summary>
        /// Saves one page without showing a save dialog. Null, temporary and non-editable pages are
        /// skipped.
        /// </summary>
        private void SaveWorkspaceNotPopSave(IPage page)
        {
            if (page == null || page.IsTemp || page.DisableEdit)
            {
                return;
            }
            // IsCloseNotPopSave is forced true only for the duration of the save, then restored to
            // its previous value so the page's later close behaviour is unchanged.
            var isClose = page.IsCloseNotPopSave;
            page.IsCloseNotPopSave = true;
            page.SaveWorkspaceNoPopSaveDialog();
            page.IsCloseNotPopSave = isClose;
        }

        /// <summary>
        /// Closes every MDI page after asking whether to save: Cancel aborts, Yes saves then closes
        /// each page, and No closes without saving. Both branches close pages between
        /// BeginUpdatePage and EndUpdatePage with a progress wait form. An exception stops the loop
        /// and is logged, while the finally block always restores updates and closes the wait form.
        /// </summary>
        private void CloseAllWorkSpace_Click(object sender, EventArgs e)
        {
            var allForms = ReadAllMDIFormList();
            if (allForms.Count == 0)
            {
                return;
            }

            var PromptMsg = $"工作区如果有修改，是否保存对所有工作区的修改?";
            var dialogRes = MessageBox.Show(
                this, PromptMsg, "关闭所有工作区", MessageBoxButtons.YesNoCancel);
            if (dialogRes == DialogResult.Cancel)
            {
                return;
            }
            if (dialogRes == DialogResult.Yes)
            {
                BeginUpdatePage();

                ShowWaitForm(true);
                int count = 0;
                int total = allForms.Count;
                try
                {

                    foreach (var f in allForms)
                    {
                        // The percentage is taken before count increments. With four pages the
                        // messages read 0%, 25%, 50% and 75%, followed by each page's title.
                        AppHelper.CMainForm.NodifyWaitFormMessage("关闭工作区", $"{(count * 1.0 / total):P0} ({count}/{total}) ---{f.Text}", true);
                        count++;
                        IPage page = f as IPage;
                        if (page != null)
                        {
                            SaveWorkspaceNotPopSave(page);
                            // Layout saving on close and auto-closing after the last document are
                            // both turned off, so each page is closed only by this loop.
                            page.SaveLayoutWhenClose = false;
                            page.IsCloseFormAfterLastDocumentClosed = false;
                        }
                        f.Close();

                        // A page whose close was cancelled reports IsClosed false and is not
                        // disposed.
                        if (page != null && page.IsClosed)
                            f?.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    Log.Logger.Error($@"BaseMainForm.CloseAllWorkSpace_Click 发生异常:", ex);
                }
                finally
                {
                    EndUpdatePage();
                    CloseWaitForm(true);
                }
            }
            else
            {
                // For No, every editable, non-temporary page is first flagged to close without a
                // save prompt and without saving its layout.
                foreach (var f in allForms)
                {
                    IPage page = f as IPage;
                    if (page != null && !page.IsTemp && !page.DisableEdit)
                    {
                        page.IsCloseNotPopSave = true;
                        page.SaveLayoutWhenClose = false;
                    }
                }

                try
                {

                    BeginUpdatePage();
                    ShowWaitForm(true);

                    int count = 0;
                    int total = allForms.Count;

                    foreach (var f in allForms)
                    {
                        AppHelper.CMainForm.NodifyWaitFormMessage("关闭工作区", $"{(count * 1.0 / total):P0} ({count}/{total}) ---{f.Text}", true);
                        count++;
                        IPage page = f as IPage;
                        if (page != null)
                        {
                            page.SaveLayoutWhenClose = false;
                            page.IsCloseFormAfterLastDocumentClosed = false;
                        }
                        f.Close();

                        if (page != null && page.IsClosed)
                            f?.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    Log.Logger.Error($@"BaseMainForm.CloseAllWorkSpace_Click,Cancel 发生异常:", ex);
                }
                finally
                {
                    EndUpdatePage();
                    CloseWaitForm(true);
                }
            }
        }

        /// <summary>
        /// Uses the shared Common.CheckPromptPermission; a null module or a denied permission ends
        /// here. The open-or-new dialog runs modally and is closed with ManualClose afterwards. The
        /// current page is then locked again and focus returns to its module.
        /// </summary>
        protected void OpenNewCustomPage(ModuleItem moduleItem)
        {
            if (moduleItem == null || CalvaVia.Common.Common.CheckPromptPermission(moduleItem))
                return;

            OpenOrNewWS ws = new OpenOrNewWS();
            ws.InitData(moduleItem);
            FormHelper.DialogUserControl(ws, FindForm(), null);
            ws.ManualClose();

            if (CurrentPage != null)
            {
                CurrentPage.SwithLockStatus(true);
                SetIsLock();
            }
            Focuse2CurrentModule();
        }

        /// <summary>
        /// The TBSmart build opens the super order page instead of the quote page.
        /// </summary>
        private void ShowQuotePage()
        {
            if (AppHelper.IsTBSmart)
            {
                OpenPage(ModuleItemConstant.SuperOrderPage);
                return;
            }
            OpenPage(ModuleItemConstant.FormQuotePage);
        }

        /// <summary>
        /// Each base timer tick also refreshes the trade account icon, badge and tooltip.
        /// </summary>
        protected override void TimerHandle()
        {
            base.TimerHandle();
            this.DrawLoginOutCount();
        }

        /// <summary>
        /// Refreshes the trade account status icon on each timer tick. The on/off image is swapped
        /// only on a change, a red count badge is painted into the image when accounts are
        /// disconnected, and the tooltip shows the logged-in count. Cached fields keep repeated
        /// ticks from redrawing unchanged values.
        /// </summary>
        private void DrawLoginOutCount()
        {
            if (DataManager.Instance.DataCenter.TradeAccountData.Count() == 0)
            {
                if (!this.tradeAccOff)
                {
                    this.pictureTradeAccOn.BackgroundImage = BriviVik.Common.Resources.TradeAccOff;
                }

                this.tradeAccOff = true;
            }
            else
            {
                if (this.tradeAccOff)
                {
                    this.pictureTradeAccOn.BackgroundImage = BriviVik.Common.Resources.TradeAccOn;
                }

                this.tradeAccOff = false;
            }

            // connected holds the number of disconnected trade users, as returned by
            // GetDisConnectedCount.
            int connected = DataManager.Instance.DataCenter.TradeUserData.GetDisConnectedCount();

            if (connected > 0)
            {
                // The badge is drawn directly into the current background bitmap, and only when
                // the count differs from the last painted count.
                if (this.paintedConnectedNum != connected)
                {
                    paintedConnectedNum = connected;

                    using (Graphics g = Graphics.FromImage(this.pictureTradeAccOn.BackgroundImage))
                    {
                        string strNum = connected.ToString();

                        using (Font font = new Font("宋体", 8))
                        {
                            Size sizeImg = Win32Helper.DpiSize(this.pictureTradeAccOn.BackgroundImage.Size);
                            SizeF sz = g.MeasureString(strNum, font);
                            // Places the badge at the bottom-right corner of the DPI-scaled image.
                            // For a 16 x 16 size and text measuring 7.6 x 11.2, the point is (16 -
                            // 8, 16 - 11) = (8, 5).
                            Point point = new Point(sizeImg.Width - (int)Math.Round(sz.Width, 0), sizeImg.Height - (int)Math.Round(sz.Height));
                            //预留边框，内部应该保留1个像素
                            Rectangle rect = new Rectangle { X = point.X, Y = point.Y, Width = (int)sz.Width + 1, Height = (int)sz.Height + 1 };

                            // The red ellipse is filled and outlined, then the number is written
                            // in white inside the same rectangle using right-to-left direction.
                            g.FillEllipse(Brushes.Red, rect);
                            g.DrawEllipse(Pens.Red, rect);

                            g.DrawString(strNum, font, Brushes.White, rect, new StringFormat(
                                StringFormatFlags.DirectionRightToLeft));
                        }
                    }
                }
            }
            else
            {
                // With no disconnections the cache resets to -1, so the next disconnection always
                // draws a badge.
                this.paintedConnectedNum = -1;
            }

            if(this.ViewModel.tradeAccCount > 0)
            {
                // Example: with 5 accounts of which 2 are disconnected, the tooltip shows a
                // logged-in count of 3; it is rewritten only when that number changes.
                int logined = this.ViewModel.tradeAccCount - connected;
                if(tipsLoginedTradeAccount != logined)
                {
                    this.tipsLoginedTradeAccount = logined;
                    this.toolTipStatus.SetToolTip(this.pictureTradeAccOn, $"已登录交易账户({logined})");
                }
            }
            else if(this.tipsLoginedTradeAccount != 0)
            {
                // With no accounts at all, the tooltip falls back to the plain login text, set
                // once until the count rises again.
                this.toolTipStatus.SetToolTip(this.pictureTradeAccOn, "账户登录");
                this.tipsLoginedTradeAccount = 0;
            }
        }

        /// <summary>
        /// Reacts only to StartOrStopText changes and does nothing before the window handle exists.
        /// On the UI thread it sets the status image from TradeAssistantOpened. It also leaves the
        /// toolbar button's Checked as the opposite of the opened state, repainting only when it
        /// flips.
        /// </summary>
        private void AssistantModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ClientUtils.GetPropertyName((TradeAssistantModel x) => x.StartOrStopText))
            {
                if (!this.IsHandleCreated)
                {
                    return;
                }

                this.BeginInvoke(new Action(() =>
                {
                    var tam = sender as TradeAssistantModel;

                    if (tam.TradeAssistantOpened)
                    {
                        this.pictureTradeAssistant.BackgroundImage = BriviVik.Common.Resources.bar_07_01_16;
                    }
                    else
                    {
                        this.pictureTradeAssistant.BackgroundImage = BriviVik.Common.Resources.bar_07_02_16;
                    }

                    if (this.barBtnTradeAsst != null && this.barBtnTradeAsst.Visible && tam != null && this.barBtnTradeAsst.Checked == tam.TradeAssistantOpened)
                    {
                        this.barBtnTradeAsst.Checked = !tam.TradeAssistantOpened;
                        this.InvalidateWindow();
                    }
                }));
            }
        }

        /// <summary>
        /// Leaves an already cancelled close alone; otherwise the close goes ahead only if the user
        /// confirms with OK.
        /// </summary>
        private void TradeUnitModuleWindow_Closing(object sender, CancelEventArgs e)
        {
            if (e.Cancel)
            {
                return;
            }
            if (MessageBox.Show("确定要关闭策略交易界面？", BriviVik.Common.Resources.Confirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Restores the default layout, then reapplies the page's current lock state so the
        /// restored layout is locked or unlocked as before.
        /// </summary>
        protected void ToolStripMenuItemRestoreLayout_Click(object sender, EventArgs e)
        {
            if (CurrentPage != null)
            {
                CurrentPage.RestoreDefaultWorkspaceLayout();
                CurrentPage.SwithLockStatus(CurrentPage.IsLock);
                SetIsLock();
            }
        }

        protected void tsmiStrategyCreator_Click(object sender, EventArgs e)
        {
            OpenPage(ModuleItemConstant.StrategyCreatorPage);
        }

        protected void tsmiPatternCreator_Click(object sender, EventArgs e)
        {
            OpenPage(ModuleItemConstant.PatternCreatorPage);
        }

        protected void tsmiStrategyPatternCreator_Click(object sender, EventArgs e)
        {
            OpenPage(ModuleItemConstant.StrategyPatternCreatorPage);
        }

        /// <summary>
        /// After the local permission check, the module service runs its own stock-picking check
        /// and calls back to open the page only if that passes.
        /// </summary>
        protected void tsmiSelectStock_Click(object sender, EventArgs e)
        {
            if (CheckPromptPermission(ModuleItemConstant.SelectStockView))
                return;

            ServiceLocator.Current.GetInstance<IModuleService>().CheckPermissionDoPickStock(
                () => OpenPage(ModuleItemConstant.SelectStockViewPage),
                null);
        }

        protected void tsmiGeneralEventManager_Click(object sender, EventArgs e)
        {
            OpenPage(ModuleItemConstant.GeneralEventManagerPage);
        }

        /// <summary>
        /// The sender's Tag is the module item stored by RefreshModulesEnable. For an untagged item
        /// the Tag is null, CheckPromptPermission returns false and the page opens.
        /// </summary>
        protected void tsmiOptimize_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            if (CheckPromptPermission(tsmi.Tag as ModuleItem))
                return;
            OpenPage(ModuleItemConstant.BatchOptimizePage);
        }

        protected void tsmiStrategyResearch_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            if (CheckPromptPermission(tsmi.Tag as ModuleItem))
                return;
            OpenNewCustomPage(ModuleItemConstant.StrategyResearchView);
        }

        protected void tsmiStrategyRunManager_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            if (CheckPromptPermission(tsmi.Tag as ModuleItem))
                return;

            // Works on a clone so clearing Parameters does not change the shared constant. When a
            // cached workspace with this title exists, the parameters are dropped before opening.
            var customModuleItem = ModuleItemConstant.StrategyRunManagerPage.Clone() as ModuleItem;
            if (SignedWorkspaceCacheManager.Instance.Get(customModuleItem.ModuleTitle) != null)
            {
                customModuleItem.Parameters = null;
            }
            OpenPage(customModuleItem);
        }

        protected void tsmiCapitalCurve_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            if (CheckPromptPermission(tsmi.Tag as ModuleItem))
                return;


            OpenNewCustomPage(ModuleItemConstant.RTimeChart);
        }

        protected void tsmiScreenGoods_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            if (CheckPromptPermission(tsmi.Tag as ModuleItem))
                return;
            OpenNewCustomPage(ModuleItemConstant.ScreenGoodsView);
        }

        protected void tsmiPatternUnit_Click(object sender, EventArgs e)
        {
            ServiceLocator.Current.GetInstance<IModuleService>().ShowPatternMonitor();
        }

        protected void tsmiPositionMonitor_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            if (CheckPromptPermission(tsmi.Tag as ModuleItem))
                return;
            OpenPage(ModuleItemConstant.PositionMonitorViewPage);
        }

        protected void tsmiPortfolioReportPage_Click(object sender, EventArgs e)
        {
            OpenNewCustomPage(ModuleItemConstant.PortfolioReportView);
        }

        protected void tsmiTacticMonitor_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            if (CheckPromptPermission(tsmi.Tag as ModuleItem))
                return;
            OpenPage(ModuleItemConstant.TacticMonitorViewPage);
        }

        protected void tsmiMonitores_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            if (CheckPromptPermission(tsmi.Tag as ModuleItem))
                return;
            OpenPage(ModuleItemConstant.GetMonitoresViewPage(AppHelper.IsTBSmart));
        }

        protected void tsmiBasicDataCenter_Click(object sender, EventArgs e)
        {
            OpenPage(ModuleItemConstant.BasicDataCenterPage);
        }

        /// <summary>
        /// Returns silently, with no prompt, when the account-analysis privilege is missing or
        /// initialisation has not finished.
        /// </summary>
        protected void tsmiRptTimer_Click(object sender, EventArgs e)
        {
            if (!AuthenService.Instance.QryUserPrivilege(NativePrivilegeType.PSA_ACCOUNTANALYSIS).Enable)
            {
                return;
            }
            if (!AppHelper.IsInitFinished)
            {
                return;
            }

            FormHelper.ShowForm(ModuleItemConstant.RptTimer, this, true, false, false);
        }

        protected void BackupRestore_Click(object sender, EventArgs e)
        {
            BelriVia.Core.Common.Common.ShowSysSettings(ModuleItemConstant.BackupSettings);
        }

        /// <summary>
        /// Shows the normal order window for the contract in the ganged message, wrapped in the
        /// wait form.
        /// </summary>
        protected void toolStripMenuItemTrade2_Click(object sender, EventArgs e)
        {//普通下单
            ShowWaitForm(false);
            ServiceLocator.Current.GetInstance<IModuleService>().ShowNormalPlaceOrderWindow(
                this, this.GetGangedMsg().ContractCodeId);
            CloseWaitForm(false);
        }

        protected void toolStripMenuItemTrade4_Click(object sender, EventArgs e)
        {//调仓下单
            ServiceLocator.Current.GetInstance<IModuleService>().ShowAdjustPositionPlaceOrderByCodeIDWindow(
                this, this.GetGangedMsg().ContractCodeId);
        }

        protected void BarButtonHighFreq_Click(object sender, EventArgs e)
        {
            OpenPage(ModuleItemConstant.PatternHighFreqConstitutePage);
        }

        protected void BarButtonModeOrder_Click(object sender, EventArgs e)
        {
            OpenPage(ModuleItemConstant.PatternPagesViewPage);
        }

        protected void toolStripMenuItemTrade6_Click(object sender, EventArgs e)
        {//盘口
            OpenPage(ModuleItemConstant.HandicapOrderPage);
        }

        /// <summary>
        /// Opens the batch order-by-account window with no preselected data, wrapped in the wait
        /// form.
        /// </summary>
        protected void toolStripMenuItemTrade9_Click(object sender, EventArgs e)
        {//批量下单
            ShowWaitForm(false);
            
            ServiceLocator.Current.GetInstance<IModuleService>().ShowAdjustPlaceOrderByAccWindow(
                this, null);
            CloseWaitForm(false);
        }

        /// <summary>
        /// Opens the modules popup just below the caption area, provided the current page can be
        /// edited.
        /// </summary>
        protected void BarButtonAddModule_Click(object sender, EventArgs e)
        {
            if (!ServiceLocator.Current.GetInstance<IModuleService>().IsCurrentPageModuleCanModify())
            {
                MessageBox.Show("当前工作区不可编辑！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The horizontal inset is 2 normally and 8 when maximised. For example, a client
            // location of (10, 20), a window at (100, 50), a maximised state and a top padding of
            // 30 give (10 + 100 + 8, 20 + 50 + 33) = (118, 103).
            var left = 2;
            var loc = ControlHelper.GetLocationOnClient(this);
            var location = Location;
            if (WindowState == FormWindowState.Maximized)
            {
                left = 8;
            }

            loc.Offset(location);
            loc.Offset(new Point(left, ClientAreaPadding.Top + 3));
            popupControlContainerModulesBox.ShowPopup(loc);
        }

        protected void BarButtonQuotes_Click(object sender, EventArgs e)
        {
            ShowQuotePage();
        }

        protected void BarButtonIndexQuotes_Click(object sender, EventArgs e)
        {
            OpenPage(ModuleItemConstant.FormIndexQuotePage);
        }

        protected void BarButtonKChart_Click(object sender, EventArgs e)
        {
           OpenNewCustomPage(ModuleItemConstant.SuperChart);
        }

        protected void BarButtonTimeChart_Click(object sender, EventArgs e)
        {
            OpenNewCustomPage(ModuleItemConstant.TimeSharingChart);
        }

        protected void BarButtonTQuote_Click(object sender, EventArgs e)
        {
            OpenPage(ModuleItemConstant.FormTQuotePage);
        }

        protected void BarButtonQuant_Click(object sender, EventArgs e)
        {
            OpenNewCustomPage(ModuleItemConstant.QuantReadTapeView);
        }

        /// <summary>
        /// Shows the mobile binding control in a fixed-size modal dialog owned by this form, 30
        /// pixels taller than the control.
        /// </summary>
        protected void BarButtonMobileBinding_Click(object sender, EventArgs e)
        {
            MobileBindingUC muc = new MobileBindingUC();
            FormOptions formOptions = new FormOptions("移动端绑定")
            {
                Owner = this,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.CenterScreen,
                FormSize = new Size(muc.Width, muc.Height + 30),
                NoResize = true
            };

            Form frm = FormHelper.CreateUserControlForm(muc, formOptions);
            frm.ShowDialog();
        }

        /// <summary>
        /// The button's Tag holds a URL string. If it equals the shop URL, the shop opener is used;
        /// any other non-empty value is opened with the user's token.
        /// </summary>
        protected void BarButtonUrl_Click(object sender, EventArgs e)
        {
            CustomCaptionButton tRcCaptionButton = sender as CustomCaptionButton;
            if (tRcCaptionButton == null || tRcCaptionButton.Tag == null)
                return;
            string skinName = tRcCaptionButton.Tag.ToString();
            if (!string.IsNullOrEmpty(skinName))
            {
                if (DefineHelper.Instance.UrlInfo.ShopUrl.Equals(skinName))
                {
                    CommonHelper.ExploerShopUrl(CommonHelper.EShopUrlCategory.none);
                    return;
                }
                CommonHelper.ExploerUrlWithUserToken(skinName);
            }
        }

        protected void BarButtonTactic_Click(object sender, EventArgs e)
        {
            ServiceLocator.Current.GetInstance<IModuleService>().ShowTacticEditor(
                    string.Empty, string.Empty, false);
        }
        /// <summary>
        /// Returns true when opening must be blocked. A null module, an Unknown privilege or a
        /// super-auth import setting allows the module. A platform-limited module is blocked
        /// without any query. Otherwise the module service checks the privilege and its prompt
        /// result decides.
        /// </summary>
        private bool CheckPromptPermission(ModuleItem moduleItem)
        {
            if (moduleItem == null || moduleItem.PrivilegeType == NativePrivilegeType.Unknown)
                return false;
            if (ModuleItem.IsSuperAuth(moduleItem.ImportSetting))
                return false;

            if (PlatformLimitedModules.IsPlatformLimited(moduleItem))
                return true;

            var priVerify = ServiceLocator.Current.GetInstance<IModuleService>().QryPermissionAndPrompt(
                moduleItem.PrivilegeType);
            return !priVerify.Enable;
        }



        /// <summary>
        /// Caption-button handlers read the module item stored in the button's Tag by
        /// RefreshModulesEnable.
        /// </summary>
        protected void BarButtonOptimize_Click(object sender, EventArgs e)
        {
            var item = sender as CustomCaptionButton;
            if (CheckPromptPermission(item.Tag as ModuleItem))
                return;
            OpenPage(ModuleItemConstant.BatchOptimizePage);
        }

        

        protected void BarButtonScreenGoods_Click(object sender, EventArgs e)
        {
            var item = sender as CustomCaptionButton;
            if (CheckPromptPermission(item.Tag as ModuleItem))
                return;
            OpenNewCustomPage(ModuleItemConstant.ScreenGoodsView);
        }

        protected void BarButtonStrategyResearch_Click(object sender, EventArgs e)
        {
            var item = sender as CustomCaptionButton;
            if (CheckPromptPermission(item.Tag as ModuleItem))
                return;
            OpenNewCustomPage(ModuleItemConstant.StrategyResearchView);
        }

        protected void BarButtonTradeUnit(object sender, EventArgs e)
        {
           OpenNewCustomPage(ModuleItemConstant.TradeUnitView);
        }

        protected void BarButtonPatternUnit_Click(object sender, EventArgs e)
        {
            ServiceLocator.Current.GetInstance<IModuleService>().ShowPatternMonitor();
        }

        protected void BarButtonPosMonitor_Click(object sender, EventArgs e)
        {
            var item = sender as CustomCaptionButton;
            if (CheckPromptPermission(item.Tag as ModuleItem))
                return;
            OpenPage(ModuleItemConstant.PositionMonitorViewPage);
        }

        protected void barButtonTacticMonitor_Click(object sender, EventArgs e)
        {
            var item = sender as CustomCaptionButton;

            if (CheckPromptPermission(item.Tag as ModuleItem))
                return;
            OpenPage(ModuleItemConstant.TacticMonitorViewPage);
        }
        protected void barButtonMonitores_Click(object sender, EventArgs e)
        {
            var item = sender as CustomCaptionButton;

            if (CheckPromptPermission(item.Tag as ModuleItem))
                return;
            OpenPage(ModuleItemConstant.GetMonitoresViewPage(AppHelper.IsTBSmart));
        }

        protected void BarButtonAT_Click(object sender, EventArgs e)
        {
            OpenPage(ModuleItemConstant.AlgorithmTradePage);
        }

        /// <summary>
        /// Keeps a single trade-assistant window, found by its fixed title. An existing window is
        /// restored from minimised and activated; otherwise a cloned module item is shown and the
        /// title is set so the next click finds that window.
        /// </summary>
        protected void BarButtonTradeAssist_Click(object sender, EventArgs e)
        {
            if (!AppHelper.IsInitFinished)
            {
                return;
            }
            var module = ModuleItemConstant.TradeAssistantView;
            if (CheckPromptPermission(module))
            {
                return;
            }

            const string TradeAsstName = "交易助手[未成交单处理]";

            var form = GetPageForm(TradeAsstName, true);
            if (form != null && !form.IsDisposed)
            {
                if (form.WindowState == FormWindowState.Minimized)
                {
                    form.WindowState = FormWindowState.Normal;
                }
                form.Show();
                form.Activate();
            }
            else
            {
                ShowWaitForm(false);
                module = (ModuleItem)ModuleItemConstant.TradeAssistantView.Clone();

                form = FormHelper.ShowForm(module, this, false, false, true, false);
                form.Text = TradeAsstName;

                CloseWaitForm(false);
            }
        }

        protected void BarButtonSuperOrder_Click(object sender, EventArgs e)
        { 
            
            ServiceLocator.Current.GetInstance<IModuleService>().ShowSuperOrderForm(this, this.GetGangedMsg().ContractCodeId);
        }

        /// <summary>
        /// Outside the TBSmart build this overwrites the shared constant's title before opening,
        /// and the change persists for every later use of SuperOrderPage.
        /// </summary>
        protected void BarButtonSuperOrderPage_Click(object sender, EventArgs e)
        {
            if (!AppHelper.IsTBSmart)
            {
                ModuleItemConstant.SuperOrderPage.ModuleTitle = "综合下单";
            }

            OpenPage(ModuleItemConstant.SuperOrderPage);
        }

        protected void BarButtonQuickOrder_Click(object sender, EventArgs e)
        {
            ServiceLocator.Current.GetInstance<IModuleService>().ShowCoverPosition(
                this, this.GetGangedMsg().ContractCodeId, null);
        }

        protected void BarButtonBatchOrder_Click(object sender, EventArgs e)
        {
            ServiceLocator.Current.GetInstance<IModuleService>().ShowBatchOrder(this, new List<NativeCodeID> { this.GetGangedMsg().ContractCodeId });
        }

        protected void BarButtonTraderOrder_Click(object sender, EventArgs e)
        {
            ServiceLocator.Current.GetInstance<IModuleService>().ShowPlaceOrder(this, this.GetGangedMsg().GetCodeIDList());
        }
        protected void BarButtonMarginOrder_Click(object sender, EventArgs e)
        {
            ServiceLocator.Current.GetInstance<IModuleService>().ShowMarginOrder(this, this.GetGangedMsg().ContractCodeId);
        }
        protected void BarButtonAccAnalysis_Click(object sender, EventArgs e)
        {
            var item = sender as CustomCaptionButton;
            if (CheckPromptPermission(item.Tag as ModuleItem))
                return;
            OpenNewCustomPage(ModuleItemConstant.PortfolioReportView);
        }

        protected void BarButtonBlackAndWhiteNameSetting_Click(object sender, EventArgs e)
        {
            if (!AppHelper.IsInitFinished)
                return;

            FormHelper.ShowForm(ModuleItemConstant.BlackAndWhiteName, this, true, false, false);
        }

        /// <summary>
        /// Single-account mode uses a dialog that reports whether login was pressed; otherwise the
        /// trade login form is shown, usage data is sent, and the form's static flag is read. If
        /// login was pressed and the setting is on, the account pages open afterwards.
        /// </summary>
        protected void BarButtonMultiTradeLogin_Click(object sender, EventArgs e)
        {
            if (!AppHelper.IsInitFinished)
            {
                return;
            }

            var isHitLogin = false;
            if (DefineHelper.Instance.IsSingleTradeAccount)
            {
                var tradeSingleLogin = new TradeSingleLogin();

                ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(tradeSingleLogin, new FormOptions("账户登录登出", tradeSingleLogin.Size, true, this));
                isHitLogin = tradeSingleLogin.IsHitLoginButton;
            }
            else
            {
                FormHelper.ShowForm(ModuleItemConstant.TradeLogin, this, true, false, false, true, false);
                SysGlobals.SendModuleUsageData();
                isHitLogin = TradeLogin.IsHitLoginButton;
            }

            if (isHitLogin &&
                SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.IsAutoOpenAccountPages)
            {
                ServiceLocator.Current.GetInstance<IModuleService>().ShowAccountPages();
            }
        }

        /// <summary>
        /// The main menu is adjusted before the base menu handler shows it.
        /// </summary>
        protected void BarButtonDropDown_Click(object sender, EventArgs e)
        {
            AdjustMainMenu();
            MenuButton_Click(sender, e);
        }

        protected void BarButtonSysSetting_Click(object sender, EventArgs e)
        {
            ShowSystemSetting();
        }

        /// <summary>
        /// Requires the bind-account privilege. A new view model with cleared user info then backs
        /// a modal add-account dialog that cannot be resized.
        /// </summary>
        protected void BarButtonAccAutoBind_Click(object sender, EventArgs e)
        {
            if (!ServiceLocator.Current.GetInstance<IModuleService>().QryPermissionAndPrompt(NativePrivilegeType.PSA_BINDTRADEACCOUNT).Enable)
            {
                return;
            }

            var vm = new TradeLoginViewModel(null);
            vm.ClearAddTradeUserInfo();
            var accountView = new AddAccount(vm);

            FormOptions formOptions = new FormOptions("添加交易账户")
            {
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                StartPosition = FormStartPosition.CenterParent,
                FormSize = accountView.Size,
                NoResize = true
            };

            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(accountView, formOptions);
        }

        protected void BarButtonAccQuery_Click(object sender, EventArgs e)
        {
            ServiceLocator.Current.GetInstance<IModuleService>().ShowAccountPages();
        }

        protected void BarButtonTradeSimulator_Click(object sender, EventArgs e)
        {
            OpenPage(ModuleItemConstant.TradeSimulatorPage);
        }

        #region Tool Bar Button List Event

        /// <summary>
        /// Starts auto trading in every open trade unit view and K-line chart. Nothing happens if
        /// neither kind is open. If any unit is still loading, the user is told to retry later and
        /// nothing starts. The start also needs the user to accept a warning. Charts without an
        /// instance or view model are skipped.
        /// </summary>
        protected void StartAllAutoTrade_Click(object sender, EventArgs e)
        {
            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            var dicUnits = moduleService.GetDTSpaceModuleList<TradeUnitView>();
            var dicKCharts = moduleService.GetDTSpaceModuleList<SuperChart>();
            if (dicUnits.Count < 1 && dicKCharts.Count < 1)
            {
                return;
            }

            if (dicUnits.Values.FirstOrDefault(c => c.Exists(d => d.IsLoadingUnits)) != null)
            {
                System.Windows.Forms.MessageBox.Show("有策略单元尚未加载完成，请稍后再试!", "提示",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (!moduleService.ShowWarningOnStartAutoTradeView("自动交易"))
                return;

            foreach (var kv in dicUnits)
            {
                foreach (var tuVi in kv.Value)
                {
                    if (tuVi.ViewModel != null)
                    {
                        tuVi.ViewModel.StartAllAutoTrade(false);
                    }
                }
            }

            foreach (var kv in dicKCharts)
            {
                foreach (var chart in kv.Value)
                {
                    if (chart.KLineChartInstance == null
                        || chart.KLineChartInstance.ViewModel == null)
                        continue;
                    chart.KLineChartInstance.ViewModel.StartAutoTradeStatu(false);
                }
            }
        }

        /// <summary>
        /// Stops auto trading in all trade unit views and charts immediately, with no confirmation
        /// and no loading check.
        /// </summary>
        protected void StopAllAutoTrade_Click(object sender, EventArgs e)
        {
            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            var charts = moduleService.GetDTSpaceModuleList<TradeUnitView>();

            foreach (var strPage in charts)
            {
                foreach (var chart in strPage.Value)
                {
                    if (chart.ViewModel != null)
                    {
                        chart.ViewModel.StopAllAutoTrade(false);
                    }
                }
            }

            var charts1 = moduleService.GetDTSpaceModuleList<SuperChart>();

            foreach (var strPage in charts1)
            {
                foreach (var chart in strPage.Value)
                {
                    if (chart.KLineChartInstance == null
                        || chart.KLineChartInstance.ViewModel == null)
                        continue;
                    chart.KLineChartInstance.ViewModel.StopAutoTrade();
                }
            }
        }

        /// <summary>
        /// Starts every trade unit in open unit views, refusing the whole action while any view is
        /// still loading its units.
        /// </summary>
        protected void StartAllTradeUnit_Click(object sender, EventArgs e)
        {
            var charts = ServiceLocator.Current.GetInstance<IModuleService>().GetDTSpaceModuleList<TradeUnitView>();
            if (charts.Count < 1)
            {
                return;
            }

            if (charts.Values.FirstOrDefault(c => c.Exists(d=>d.IsLoadingUnits)) != null)
            {
                System.Windows.Forms.MessageBox.Show("有策略单元尚未加载完成，请稍后再试!", "提示",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            foreach (var strPage in charts)
            {
                foreach (var chart in strPage.Value)
                {
                    chart?.ViewModel?.StartAllTradeUnit(false);
                }
            }
        }

        protected void StopAllTradeUnit_Click(object sender, EventArgs e)
        {
            var charts = ServiceLocator.Current.GetInstance<IModuleService>().GetDTSpaceModuleList<TradeUnitView>();

            foreach (var strPage in charts)
            {
                foreach (var chart in strPage.Value)
                {
                    // Stops units through each view model's command; null views or view models are
                    // skipped.
                    chart?.ViewModel?.StopAllTradeUnitCommand.Execute(null);
                }
            }
        }

        /// <summary>
        /// Toggles the global ignore-auto-trade state after confirmation; the prompt names the
        /// action that will happen. The native call and the settings save run on a thread-pool
        /// task, while the icon updates at once on the UI thread without waiting for them.
        /// </summary>
        protected void pictureBoxIgnore_Click(object sender, EventArgs e)
        {
            if (!AppHelper.IsInitFinished)
                return;
            var bEnalbe = CNativeTradeUnitSet.getGlobeIgnoreStatus();
            if (MessageBox.Show($"确定要全部{(bEnalbe ? "取消" : "启动")}忽略自动交易？"
                        , "确认",
                        MessageBoxButtons.OKCancel) != DialogResult.OK)
            {
                return;
            }

            bEnalbe = !bEnalbe;
            System.Threading.Tasks.Task.Run(() =>
            {
                CNativeTradeUnitSet.setGlobeIgnoreStatus(bEnalbe);
                m_sysSettingService.SystemSetting.EnableIgnoreAllAuto = bEnalbe;
                m_sysSettingService.SerializerSysSettings();
            });

            SetIgnorePic(bEnalbe);
        }

        /// <summary>
        /// Does nothing if ignoring is already on. Otherwise the native state and the persisted
        /// setting change on a background task and the icon updates immediately.
        /// </summary>
        protected void IgnoreAllAutoTrade_Click(object sender, EventArgs e)
        {
            if (CNativeTradeUnitSet.getGlobeIgnoreStatus())
                return;
            System.Threading.Tasks.Task.Run(() =>
            {
                CNativeTradeUnitSet.setGlobeIgnoreStatus(true);
                m_sysSettingService.SystemSetting.EnableIgnoreAllAuto = true;
                m_sysSettingService.SerializerSysSettings();
            });

            SetIgnorePic(true);
        }

        /// <summary>
        /// Mirror of IgnoreAllAutoTrade_Click: it returns if ignoring is already off.
        /// </summary>
        protected void UnIgnoreAllAutoTrade_Click(object sender, EventArgs e)
        {
            if (!CNativeTradeUnitSet.getGlobeIgnoreStatus())
                return;
            System.Threading.Tasks.Task.Run(() =>
            {
                CNativeTradeUnitSet.setGlobeIgnoreStatus(false);
                m_sysSettingService.SystemSetting.EnableIgnoreAllAuto = false;
                m_sysSettingService.SerializerSysSettings();
            });

            SetIgnorePic(false);
        }

        /// <summary>
        /// The icon alone shows the ignore state; the handlers call this after changing it.
        /// </summary>
        private void SetIgnorePic(bool bIgnore)
        {
            this.pictureBoxIgnore.BackgroundImage =
                        bIgnore ? BriviVik.Common.Resources.IgnoreAutoTrade : BriviVik.Common.Resources.UnIgnoreAutoTrade;
        }

        /// <summary>
        /// Restores the persisted ignore setting at start-up. When on, the native flag is set on a
        /// background task and the icon shows ignoring; otherwise the icon shows the normal state.
        /// </summary>
        private void CheckInitIgnore()
        {
            m_sysSettingService = ServiceLocator.Current.GetInstance<ISysSettingService>();
            if (m_sysSettingService.SystemSetting.EnableIgnoreAllAuto)
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    CNativeTradeUnitSet.setGlobeIgnoreStatus(true);
                });
                SetIgnorePic(true);
            }
            else
            {
                SetIgnorePic(false);
            }

        }
        #endregion
        #endregion

        #region Tool Bar Button List Custom Page
        /// <summary>
        /// After the base handling, with no usable keyboard form, the goods search popup is shown
        /// instead and its result decides whether the key counts as handled. Otherwise the shared
        /// search model is reseeded with the lower-cased key only when its text differs. The form
        /// is owned by this window if it has no owner, and a Right arrow keystroke is sent after it
        /// is shown.
        /// </summary>
        protected override void ShowKeyboardForm(Form keyboardForm, KeyEventArgs e, string keyValue)
        {
            base.ShowKeyboardForm(keyboardForm, e, keyValue);
            if (keyboardForm == null || keyboardForm.IsDisposed)
            {
                e.Handled = BriviVik.Modules.Common.ClientHelper.ShowInsertGoodsTactic(
                        e, ESearchType.Goods | ESearchType.Category, InsertGoodsService_Inserted);
                return;
            }

            string keyName = keyValue;
            InsertGoodsViewModel model = ServiceLocator.Current.GetInstance<InsertGoodsViewModel>();
            if (model.SearchGoods != keyName)
            {
                IInsertGoodsService inserGoodsS = ServiceLocator.Current.GetInstance<IInsertGoodsService>();
                inserGoodsS.SetSearchType(ESearchType.Goods);
                // The callback is reset each time so a chosen goods item comes back to
                // InsertGoodsService_Inserted.
                inserGoodsS.InsertedAction = this.InsertGoodsService_Inserted;
                model.Reset(false, false, false);
                model.SearchGoods = keyName.ToLower();
            }

            if (keyboardForm.Owner == null)
            {
                keyboardForm.Owner = this;
            }
            UIHelper.ShowKeyboardForm(keyboardForm, keyboardForm.Owner);
            SendKeys.Send("{Right}");
        }

        /// <summary>
        /// Character-key version of the keyboard-form logic: the typed character seeds the search
        /// instead of a key name.
        /// </summary>
        protected override void ShowKeyboardForm(Form keyboardForm, KeyPressEventArgs e)
        {
            base.ShowKeyboardForm(keyboardForm, e);
            if (keyboardForm == null || keyboardForm.IsDisposed)
            {
                //当前模块为SuperChart、QuotesGroup或按住Shift的MulStrategyReportsUC时，输入字母不弹出合约下单
                if (((SysGlobals.CurrentModule is MulStrategyReportsUC) && ((ModifierKeys & Keys.Shift) == Keys.Shift)) ||
                     SysGlobals.CurrentModule is SuperChart || SysGlobals.CurrentModule?.GetType().Name == "QuotesGroup")
                {
                    return;
                }

                e.Handled = BriviVik.Modules.Common.ClientHelper.ShowInsertGoodsTactic(
                        e, ESearchType.Goods | ESearchType.Category, InsertGoodsService_Inserted);
                return;
            }

            string keyName = e.KeyChar.ToString();
            InsertGoodsViewModel model = ServiceLocator.Current.GetInstance<InsertGoodsViewModel>();
            if (model.SearchGoods != keyName)
            {
                IInsertGoodsService inserGoodsS = ServiceLocator.Current.GetInstance<IInsertGoodsService>();
                inserGoodsS.SetSearchType(ESearchType.Goods);
                inserGoodsS.InsertedAction = this.InsertGoodsService_Inserted;
                model.Reset(false, false, false);
                model.SearchGoods = keyName.ToLower();
            }

            if (keyboardForm.Owner == null)
            {
                keyboardForm.Owner = this;
            }
            UIHelper.ShowKeyboardForm(keyboardForm, keyboardForm.Owner);
            SendKeys.Send("{Right}");
        }

        /// <summary>
        /// Ignores empty selections. Otherwise the first selected item's code is converted and sent
        /// to the view model.
        /// </summary>
        private void InsertGoodsService_Inserted(object sender, InsertedEventArgs e)
        {
            if (e.InsertGoodsItems == null || e.InsertGoodsItems.Count < 1)
                return;
            var codeID = e.InsertGoodsItems.FirstOrDefault().CodeID.nCodeID.GetCodeID();
            ViewModel.SendCodeId(codeID);
        }

        
        /// <summary>
        /// Builds the tab-strip context menu on a single right click. "Close workspace" appears
        /// only when the selected tab is not the default form, and the opened-workspaces submenu
        /// only when pages exist. The lock item is shown when the current page allows locking, and
        /// the save items when a current page exists. The whole menu is disabled until
        /// initialisation finishes.
        /// </summary>
        private void XtraTabbedMdiManager1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right || e.Clicks != 1)//单击右键
                return;

            if (contextMenuTabHeader == null)
            {
                contextMenuTabHeader = new ContextMenuStrip();
            }
            contextMenuTabHeader.Items.Clear();

            var curTabPage = xtraTabbedMdiManager1.SelectedPage;
            if (curTabPage != null && curTabPage.MdiChild != this.defaultForm)
            {
                contextMenuTabHeader.Items.Add("关闭工作区", null, CloseWorkSpace_Click);
               
            }

            contextMenuTabHeader.Items.Add("关闭所有工作区", null, CloseAllWorkSpace_Click);

            var formsLst = ReadAllMDIFormList();
            if(formsLst.Count > 0)
            {
                var ctxOpenedWs = new ToolStripMenuItem("已打开工作区", null);
                // "More..." is listed first, followed by one entry per open form; each entry's Tag
                // holds its form for ActiveWorkSpace_Click.
                var postLst = new List<ToolStripItem>();
                var openedMoreItem = new ToolStripMenuItem("更多...");
                openedMoreItem.Click += OpendWorkSpace_Click;
                postLst.Add(openedMoreItem);
                foreach (var frm in formsLst)
                {
                    var ctxOpened = new ToolStripMenuItem(frm.Text, null, ActiveWorkSpace_Click);
                    ctxOpened.Tag = frm;                    
                    postLst.Add(ctxOpened);
                }
                ctxOpenedWs.DropDownItems.AddRange(postLst.ToArray());
                contextMenuTabHeader.Items.Add(ctxOpenedWs);

            }

            if ((CurrentPage != null && !CurrentPage.DisableLockUI))
            {
                var isLock = CurrentPage == null ? false : CurrentPage.IsLock;
                var ctxLockUI = new ToolStripMenuItem("锁定工作区", null, LockUI_Click);
                
                // Checked shows the current lock state; clicking toggles it in LockUI_Click.
                ctxLockUI.Checked = isLock;
                contextMenuTabHeader.Items.Add(ctxLockUI);
            }

            if (contextMenuTabHeader.Items.Count > 0)
            {
                contextMenuTabHeader.Items.Add("-");
            }

            contextMenuTabHeader.Items.Add("新建工作区", null, AddWorkSpace_Click);
            contextMenuTabHeader.Items.Add("打开工作区", null, OpenWorkSpace_Click);

            if (CurrentPage != null)
            {
                contextMenuTabHeader.Items.Add("保存工作区", null, SaveWorkSpace_Click);
                contextMenuTabHeader.Items.Add("保存所有工作区", null, SaveAllWorkSpace_Click);
                contextMenuTabHeader.Items.Add("另存工作区为", null, SaveWorkSpaceAs_Click).ToolTipText = "仅另存一个工作区副本";
                contextMenuTabHeader.Items.Add("工作区更名", null, ModifyWorkSpaceName_Click);

                contextMenuTabHeader.Items.Add("-");
                // The label reports whether the auto-save timer is currently enabled.
                contextMenuTabHeader.Items.Add($@"定时保存工作区{(saveWsTimer.Enabled ? "(已启动)" : "(未启动)")}", null, TimerSaveWorkSpace_Click);
            }
            contextMenuTabHeader.Enabled = AppHelper.IsInitFinished;

            contextMenuTabHeader.Show(MousePosition);
        }

        /// <summary>
        /// Keeps the opened-workspaces window current when it gains focus. It rebuilds only when
        /// the window is alive and the number of open forms differs from its item count.
        /// </summary>
        private void SyncOpendFormsUc()
        {
            if (formsUc?.Form?.IsDisposed == false)
            {
                var frmLst = ReadAllMDIFormList();
                if (frmLst.Count != formsUc.ItemCount())
                {
                    formsUc.Init(frmLst, ActiveWorkSpace_Click);
                }
            }
        }

        /// <summary>
        /// Reuses the existing list window while it is not disposed; otherwise it builds a new one
        /// filled with the open forms and hooks SyncOpendFormsUc to its activation.
        /// </summary>
        protected void OpendWorkSpace_Click(object sender, EventArgs e)
        {
            var open = formsUc?.Form;
            if (open == null || open.IsDisposed)
            {
                var formLst = ReadAllMDIFormList();
                formsUc = new OpenedMdiFormsUC();
                formsUc.Init(formLst, ActiveWorkSpace_Click);
                formsUc.FormActivated = SyncOpendFormsUc;
                open = FormHelper.CreateUserControlForm(formsUc, AppHelper.MainForm, false);
                open.MinimizeBox = false;
            }
            open?.Show();
        }
        #region 工作区

        protected void AddWorkSpace_Click(object sender, EventArgs e)
        {
            // This assigns the shared constant rather than a copy, so the full folder path stays
            // set on it for later uses.
            ModuleItem customModuleItem = ModuleItemConstant.CustomPage;
            customModuleItem.WorkspaceFolder = Path.GetFullPath(SystemConfig.CustomPagePath);

            OpenPage(customModuleItem);
        }

        /// <summary>
        /// async void so the click can wait for the workspace cache without blocking the UI thread.
        /// If the build or read task is still running, a wait flag shows until it completes and is
        /// removed by the using block. When the task has already finished, the page opens
        /// immediately.
        /// </summary>
        protected async void OpenWorkSpace_Click(object sender, EventArgs e)
        {
            //如果工作区列表还没有加载完成，则提示加载中

            if (!WorkspaceCacheExtensions.Instance.BuildOrReadTask.IsCompleted)
            {
                using (this.ShowWaitFlag(false, "打开工作区", WaitPrompt))
                {
                    await WorkspaceCacheExtensions.Instance.BuildOrReadTask;
                }
            }

            OpenPage(ModuleItemConstant.OpenCustomPage);
        }

        protected async void BarButtonWorkspaces_Click(object sender, EventArgs e)
        {
            //如果工作区列表还没有加载完成，则提示加载中
            if (!WorkspaceCacheExtensions.Instance.BuildOrReadTask.IsCompleted)
            {
                using (this.ShowWaitFlag(false, "系统应用", WaitPrompt))
                {
                    await WorkspaceCacheExtensions.Instance.BuildOrReadTask;
                }
            }

            OpenPage(ModuleItemConstant.UserWorkspacesPage);
        }

        /// <summary>
        /// Rejects non-editable and temporary pages with a message; otherwise it saves with true.
        /// RefreshModules runs even when there is no current page.
        /// </summary>
        protected void SaveWorkSpace_Click(object sender, EventArgs e)
        {
            if (CurrentPage != null)
            {
                //不可编修工作区不支持保存
                if (CurrentPage.DisableEdit)
                {
                    MessageBox.Show(this, "不可编修工作区不支持保存!", BriviVik.Common.Resources.Confirm, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                //临时工作区不支持保存
                if (CurrentPage.IsTemp)
                {
                    MessageBox.Show(this, "临时工作区不支持保存!", BriviVik.Common.Resources.Confirm, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                CurrentPage.SaveWorkspace(true);
            }

            RefreshModules();
        }

        /// <summary>
        /// Edits the auto-save interval and state in a dialog seeded from the saved settings. On
        /// OK, the interval is stored and applied to the timer. Starting saves every custom
        /// FormPage at once and then enables the timer, while stopping disables it. The settings
        /// are persisted either way; any other dialog result changes nothing.
        /// </summary>
        protected void TimerSaveWorkSpace_Click(object sender, EventArgs e)
        {
            FrmInputRate frm = new FrmInputRate(SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.SaveWsInterval, true);
            using (Form form = FormHelper.CreateUserControlForm(frm, this, true))
            {
                form.Height = Win32Helper.DpiH(150);
                form.Text = @"定时保存工作区设置";
                form.ShowInTaskbar = false;

                frm.Status = saveWsTimer.Enabled ? EStartStatus.Start : EStartStatus.Stop;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.SaveWsInterval = frm.Rate;
                    saveWsTimer.Interval = SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.SaveWsInterval;

                    if (frm.Status == EStartStatus.Start)
                    {

                        foreach (XtraMdiTabPage page in xtraTabbedMdiManager1.Pages)
                        {
                            if (page.MdiChild is FormPage fp && fp.IsCustom)
                                fp.SaveWorkspace(true);
                        }

                        saveWsTimer.Enabled = true;
                        saveWsTimer.Start();
                    }
                    else if (frm.Status == EStartStatus.Stop)
                    {
                        saveWsTimer.Enabled = false;
                        saveWsTimer.Stop();
                    }

                    SysGlobals.SaveSysGeneralSettings();
                }
            }
        }

        /// <summary>
        /// Asks once, then silently saves every page with a progress wait form. The dialog only
        /// offers Yes or No, so everything past the No check is the Yes path; errors are logged and
        /// updates restored in finally.
        /// </summary>
        private void SaveAllWorkSpace_Click(object sender, EventArgs e)
        {
            var allForms = ReadAllMDIFormList();
            if (allForms.Count == 0)
            {
                return;
            }

            var dialogRes = MessageBox.Show(
                this, "保存对所有工作区的修改?", "保存所有工作区", MessageBoxButtons.YesNo);
            if (dialogRes == DialogResult.No)
            {
                return;
            }
            if (dialogRes == DialogResult.Yes)
            {
                BeginUpdatePage();

                ShowWaitForm(true);
                int count = 0;
                int total = allForms.Count;
                try
                {

                    foreach (var f in allForms)
                    {
                        AppHelper.CMainForm.NodifyWaitFormMessage("保存所有工作区", $"{(count * 1.0 / total):P0} ({count}/{total}) ---{f.Text}", true);
                        count++;
                        IPage page = f as IPage;
                        if (page != null)
                        {
                            SaveWorkspaceNotPopSave(page);
                        }
                    }


                }
                catch (Exception ex)
                {
                    Log.Logger.Error($@"BaseMainForm.SaveAllWorkSpace_Click 发生异常:", ex);
                }
                finally
                {
                    EndUpdatePage();
                    CloseWaitForm(true);
                }
            }
        }

        /// <summary>
        /// Looks up the workspace info by the active form's title. Without a recorded page title, a
        /// current page that is editable, non-temporary and not built-in is just saved with false,
        /// and the method ends. With one, the same checks use the recorded title, the page is
        /// saved, and the page-setting dialog opens. OK there refreshes the name, saves with true
        /// and refreshes the module list.
        /// </summary>
        private void SaveWorkSpaceAs_Click(object sender, EventArgs e)
        {
            if (ActiveMdiChild == null)
            {
                return;
            }

            PageDockAttr pda = DockingHelper.GetWorkspaceInfo(ActiveMdiChild.Text);
            if (pda == null || string.IsNullOrEmpty(pda.PageTitle))
            {
                if (CurrentPage != null)
                {
                    //不可编修工作区不支持保存
                    if (CurrentPage.DisableEdit)
                    {
                        MessageBox.Show(this, "不可编修工作区不支持保存!", BriviVik.Common.Resources.Confirm, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    //临时工作区不支持保存
                    if (CurrentPage.IsTemp)
                    {
                        MessageBox.Show(this, "临时工作区不支持保存!", BriviVik.Common.Resources.Confirm, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    if (WorkspaceFolderCacheManager.Instance.IsBuildPage(ActiveMdiChild.Text))
                    {
                        MessageBox.Show(this, "内建工作区不支持另存为!", BriviVik.Common.Resources.Confirm, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    CurrentPage.SaveWorkspace(false);
                }

                return;
            }

            if (CurrentPage != null)
            {
                //不可编修工作区不支持保存
                if (CurrentPage.DisableEdit)
                {
                    MessageBox.Show(this, "不可编修工作区不支持保存!", BriviVik.Common.Resources.Confirm, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                //临时工作区不支持保存
                if (CurrentPage.IsTemp)
                {
                    MessageBox.Show(this, "临时工作区不支持保存!", BriviVik.Common.Resources.Confirm, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                if (WorkspaceFolderCacheManager.Instance.IsBuildPage(pda.PageTitle))
                {
                    MessageBox.Show(this, "内建工作区不支持另存为!", BriviVik.Common.Resources.Confirm, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                CurrentPage.SaveWorkspace(false);

                var form = CalvaVia.Common.Common.CreatePageSettingForm(pda, this, "另存工作区为", true);

                if (form.ShowDialog() == DialogResult.OK)
                {
                    CurrentPage.RefreshWorkspaceName(true);
                    CurrentPage.SaveWorkspace(true);
                    RefreshModules();
                }
            }
        }

        /// <summary>
        /// Follows the save-as flow but opens the settings dialog in rename mode. When workspace
        /// info exists, only the built-in check runs before the dialog.
        /// </summary>
        private void ModifyWorkSpaceName_Click(object sender, EventArgs e)
        {
            if (ActiveMdiChild == null)
            {
                return;
            }

            PageDockAttr pda = DockingHelper.GetWorkspaceInfo(ActiveMdiChild.Text);
            if (pda == null || string.IsNullOrEmpty(pda.PageTitle))
            {
                if (CurrentPage != null)
                {
                    //不可编修工作区不支持
                    if (CurrentPage.DisableEdit)
                    {
                        MessageBox.Show(this, "不可编修工作区不支持保存!", BriviVik.Common.Resources.Confirm, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    //临时工作区不支持
                    if (CurrentPage.IsTemp)
                    {
                        MessageBox.Show(this, "临时工作区不支持保存!", BriviVik.Common.Resources.Confirm, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    if (WorkspaceFolderCacheManager.Instance.IsBuildPage(ActiveMdiChild.Text))
                    {
                        MessageBox.Show(this, "内建工作区不支持更名!", BriviVik.Common.Resources.Confirm, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    CurrentPage.SaveWorkspace(false);
                }

                return;
            }

            if (WorkspaceFolderCacheManager.Instance.IsBuildPage(pda.PageTitle))
            {
                MessageBox.Show(this, "内建工作区不支持更名!", BriviVik.Common.Resources.Confirm, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            var form = CalvaVia.Common.Common.CreatePageSettingForm(pda, this, "", false);

            // OK refreshes the page name and saves it with true when a page is current; the module
            // list refreshes through the main form either way.
            if (form.ShowDialog() == DialogResult.OK)
            {
                if (CurrentPage != null)
                {
                    CurrentPage.RefreshWorkspaceName(false);
                    CurrentPage.SaveWorkspace(true);
                }

                AppHelper.CMainForm?.RefreshModules();
            }
        }

        /// <summary>
        /// Toggles the current page's lock and updates the shared lock state through SetIsLock.
        /// </summary>
        private void LockUI_Click(object sender, EventArgs e)
        {
            if (CurrentPage != null)
            {
                CurrentPage.SwithLockStatus(!CurrentPage.IsLock);
                SetIsLock();
            }
        }
        /// <summary>
        /// Closes the form of the selected tab. Auto-closing after the last document is turned off
        /// first, and the form is disposed only if the page reports it actually closed.
        /// </summary>
        private void CloseWorkSpace_Click(object sender, EventArgs e)
        {
            if (xtraTabbedMdiManager1.SelectedPage != null && xtraTabbedMdiManager1.SelectedPage.MdiChild != null)
            {
                var form = xtraTabbedMdiManager1.SelectedPage.MdiChild;
                IPage page = form as IPage;
                if (page != null)
                {
                    page.IsCloseFormAfterLastDocumentClosed = false;
                }
                form.Close();

                if (page != null && page.IsClosed)
                    form?.Dispose();
            }
        }

        /// <summary>
        /// The clicked menu item's Tag holds the form to bring forward.
        /// </summary>
        private void ActiveWorkSpace_Click(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem tsmi)
            {
                var form = tsmi.Tag as Form;
                form?.Activate();
            }
            
        }

        /// <summary>
        /// Each tick saves all editable, non-temporary pages without prompting.
        /// </summary>
        private void SaveWsTimer_Tick(object sender, EventArgs e)
        {
            SaveAllWorkspaceNotPopSave();
        }
        #endregion
        /// <summary>
        /// Cleans logs on a system reset when the setting is enabled. The cleanable groups are
        /// indexed by Guid, and four of them are switched on or off from the saved flags. The
        /// checked groups and the retention period, LeftDay converted to days, then go to a cleaner
        /// that runs on a thread-pool task, with completion logged.
        /// </summary>
        protected override async void DoLogClean()
        {
            if (!SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.LogCleanSetting.EnableAutoCleanOnSystemReset)
            {
                return;
            }

            Log.Logger.Info($@"系统重置时----自动清理日志启用....");

            var cleans = BriviVik.Modules.Smart.Views.Setting.DataSettings.GroupConsts.CreateVisibleCleanableGroups();

            // ToDictionary throws if two groups share a Guid.
            var dic = cleans.ToDictionary(c => c.Guid, c => c);

            var autocleanSet = BriviVik.Common.SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.LogCleanSetting;
            // Each fixed key must exist in the dictionary or the indexer throws. Groups not set
            // here keep their default IsChecked value.
            dic["{8C400F09-76D7-4954-8CBD-16546967876E}"].IsChecked = autocleanSet.EnableClientLog;
            dic["{446202FA-5097-4E4F-A880-15E77A8A48B7}"].IsChecked = autocleanSet.EnableDataCenterLog;
            dic["{FE66F0A6-431F-44AC-9669-636500EC96C4}"].IsChecked = autocleanSet.EnableCloudLog;
            dic["{AD015DD6-8DD3-4D60-BDBF-49B91FFD1545}"].IsChecked = autocleanSet.EnableDmp;

            var chosedGroups = cleans.Where(x => x.IsChecked).ToList();

            var day = autocleanSet.LeftDay;

            var saveTime = TimeSpan.FromDays(day).Normalize();

            var operationParam = new BriviVik.Modules.Smart.Views.Setting.DataSettings.CleanParam { Groups = chosedGroups.ToArray(), ReserveLifeTime = saveTime };
            var tokenSource = new System.Threading.CancellationTokenSource();
            Log.Logger.Info($@"系统重置时----自动理日志设定:{day}, " + $@"客户端日志清理{autocleanSet.EnableClientLog}, 数据中心日志清理:{autocleanSet.EnableDataCenterLog},云行情日志清理:{autocleanSet.EnableCloudLog}, dmp文件清理:{autocleanSet.EnableDmp}");

            // The token comes from a local source that this method never cancels.
            var logCleaner = BriviVik.Modules.Smart.Views.Setting.DataSettings.BROperatorFactory.Create(operationParam, tokenSource.Token, false);

            await Task.Run(async () =>
            {


                await logCleaner.DoAsync();

                Log.Logger.Info(@"系统重置时----自动理日志完成");
            });

        }

        #region Designer  Code
        /// <summary>
        /// Designer container for components such as the modules popup; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Status-bar icon for the global ignore-auto-trade state; its click toggles that state.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxIgnore;
        private System.Windows.Forms.PictureBox pictureTradeAssistant;
        /// <summary>
        /// Status-bar trade account icon. The timer paints the disconnected badge into its
        /// background image, and a click opens account login.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureTradeAccOn;
        /// <summary>
        /// Popup that hosts the lazily created ModulesBox; it is shown by BarButtonAddModule_Click.
        /// </summary>
        private DevExpress.XtraBars.PopupControlContainer popupControlContainerModulesBox;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        ///  <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is released only on explicit disposal; base disposal always
            // runs.
            if (disposing && (components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.popupControlContainerModulesBox = new DevExpress.XtraBars.PopupControlContainer(this.components);
            this.pictureBoxIgnore = new System.Windows.Forms.PictureBox();
            this.pictureTradeAccOn = new System.Windows.Forms.PictureBox();
            this.pictureTradeAssistant = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerModulesBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIgnore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureTradeAccOn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureTradeAssistant)).BeginInit();
            this.SuspendLayout();
            // 
            // popupControlContainerModulesBox
            // 
            this.popupControlContainerModulesBox.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.popupControlContainerModulesBox.Location = new System.Drawing.Point(0, 60);
            this.popupControlContainerModulesBox.Manager = barManager;
            this.popupControlContainerModulesBox.Name = "popupControlContainerModulesBox";
            this.popupControlContainerModulesBox.Size = new System.Drawing.Size(500, 600);
            this.popupControlContainerModulesBox.TabIndex = 4;
            this.popupControlContainerModulesBox.Visible = false;
            // 
            // pictureBoxIgnore
            // 
            this.pictureBoxIgnore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxIgnore.BackgroundImage = ImageResUtils.GetImageofCommonImage("bar_07_02_16");
            this.pictureBoxIgnore.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBoxIgnore.Location = new System.Drawing.Point(218, 3);
            this.pictureBoxIgnore.Name = "pictureBoxIgnore";
            this.pictureBoxIgnore.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxIgnore.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.pictureBoxIgnore.TabIndex = 112;
            this.pictureBoxIgnore.TabStop = false;
            this.pictureBoxIgnore.Click += new System.EventHandler(this.pictureBoxIgnore_Click);
            // 
            // pictureTradeAccOn
            // 
            this.pictureTradeAccOn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureTradeAccOn.BackgroundImage = ImageResUtils.GetImageofCommonImage("TradeAccOn");
            this.pictureTradeAccOn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureTradeAccOn.Location = new System.Drawing.Point(270, 3);
            this.pictureTradeAccOn.Name = "pictureTradeAccOn";
            this.pictureTradeAccOn.Size = new System.Drawing.Size(16, 16);
            this.pictureTradeAccOn.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.pictureTradeAccOn.TabIndex = 110;
            this.pictureTradeAccOn.TabStop = false;
            this.pictureTradeAccOn.Click += new System.EventHandler(this.BarButtonMultiTradeLogin_Click);
            // 
            // pictureTradeAssistant
            // 
            this.pictureTradeAssistant.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureTradeAssistant.BackgroundImage = ImageResUtils.GetImageofCommonImage("bar_07_02_16");
            this.pictureTradeAssistant.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureTradeAssistant.Location = new System.Drawing.Point(244, 3);
            this.pictureTradeAssistant.Name = "pictureTradeAssistant";
            this.pictureTradeAssistant.Size = new System.Drawing.Size(16, 16);
            this.pictureTradeAssistant.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.pictureTradeAssistant.TabIndex = 111;
            this.pictureTradeAssistant.TabStop = false;
            this.pictureTradeAssistant.Click += new System.EventHandler(this.BarButtonTradeAssist_Click);
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.pictureBoxIgnore);
            this.panelRight.Controls.Add(this.pictureTradeAccOn);
            this.panelRight.Controls.Add(this.pictureTradeAssistant);
            // 
            // BaseMainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.popupControlContainerModulesBox);
            this.Text = "BaseMainFormNew";
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerModulesBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIgnore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureTradeAccOn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureTradeAssistant)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #endregion

        /// <summary>
        /// Runs on the UI thread once InitStartPage's readiness wait ends, and opens pages
        /// according to the start-page setting. Desktop shows the quote page. LastPages restores
        /// every saved workspace, skipping any that fail, then activates the last active one.
        /// LastActivePage restores only that one. Errors are logged, and the finally block always
        /// closes the wait form opened by InitStartPage.
        /// </summary>
        private void LoadStartPage()
        {
            try
            {
                switch (SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.StartPageType)
                {
                    case StartPageType.Desktop:
                        ShowQuotePage();
                        break;

                    case StartPageType.LastPages:
                        // Restored pages are collected first and opened together through
                        // OpenSysPage.
                        List<PageItem> pages = new List<PageItem>();
                        foreach (WorkspaceKey pageKey in SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.LastWorkSpaceList)
                        {
                           var pi = RestorePage(pageKey);
                            if(pi != null)
                                pages.Add(pi);
                        }
                        OpenSysPage(pages);

                        var lastPageKey = SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.LastWorkSpace;
                        if (lastPageKey != null)
                        {
                            // The last workspace is found by comparing tab text with its name; the
                            // first matching tab is activated.
                            var page = xtraTabbedMdiManager1.Pages.FirstOrDefault(it => it.Text == lastPageKey.Name);
                            if (page != null)
                            {
                                ((Form)page.MdiChild).Activate();
                            }
                        }
                        break;

                    case StartPageType.LastActivePage:
                        var last = RestorePage(SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.LastWorkSpace);
                        if(last != null)
                            OpenSysPage(new List<PageItem>() { last });
                        break;

                    default:
                        break;

                }
            }
            catch (Exception ex)
            {
                Log.Logger.Error(ex.ToString());
            }
            finally
            {
                CloseWaitForm(true);
            }
        }

        #endregion

       
    }
}
