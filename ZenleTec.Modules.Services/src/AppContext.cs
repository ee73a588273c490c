/*
 * Drives the client's login start-up and shutdown through one shared AppContext. ProcessStart
 * stores the user and runs InitOnLogin. On a first login, InitOnLogin starts AppConfig's
 * background work, initialises the formula library and may recompile it, and brings up formula
 * services. On every login it then initialises trading, quotes, goods properties, charts and
 * system settings, and on a first login further services gated by build type and privileges.
 * Between steps it polls AppConfig flags and returns an empty string as soon as bAppExiting is
 * set. ProcessStop sets that flag first and then, if a login began, closes services in a fixed
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using BriviVik.Common;
using BriviVik.Entities.SoftUser;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Account;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Interfaces.StrategyCreator;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Interfaces.Trade;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services;
using ZenleTec.Services.Authen;
using ZenleTec.Services.Chart;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.NativeSpi;
using ZenleTec.Services.Quote;
using ZenleTec.Services.Tactic;
using ZenleTec.Services.Trade;
using CyvaNix.Common;
using CyvaNix.Log;

namespace ZenleTec.Modules.Services
{
    /// <summary>
    /// Holds the native message delegate handed to the trade service and the logged-in flag that
    /// decides how much ProcessStop tears down.
    /// </summary>
    public class AppContext
    {
        /// <summary>
        /// Creates the delegate object that InitOnLogin passes to TradeService.InitDelegates on
        /// every login.
        /// </summary>
        public AppContext()
        {
            SpiDelegateObject = new CNativeProxyMsgSpiDelegate();
        }

        /// <summary>
        /// Created by the static initialiser when the class is first used; Instance always returns
        /// this object, although the public constructor still lets other code create its own.
        /// </summary>
        private static AppContext m_Instance = new AppContext();
        public static AppContext Instance
        {
            get { return m_Instance; }
        }

        /// <summary>
        /// InitOnLogin passes whatever object is held here at the moment it runs.
        /// </summary>
        public CNativeProxyMsgSpiDelegate SpiDelegateObject { get; set; }

        /// <summary>
        /// Set true at the start of InitOnLogin and never cleared in this class, so a stop after a
        /// login that was cut short still runs the full teardown.
        /// </summary>
        bool m_bHaveLogined;


        /// <summary>
        /// The user must be stored in AppConfig before initialisation, because InitOnLogin reads
        /// the user code from there for the formula service. bFirstLogin chooses between the full
        /// first start-up and the shorter path run on later logins. Returns the user-facing message
        /// from InitOnLogin, or an empty string if the app began exiting.
        /// </summary>
        public string ProcessStart(AppUser appuser, bool bFirstLogin, Action<string> SetProcessInfo = null)
        {
            AppConfig.Instance.User = appuser;
            // Offline users go through InitOnLoginOffline, which runs the same InitOnLogin steps
            // with the same arguments.
            if (appuser.Offline)
            {
                return InitOnLoginOffline(bFirstLogin, SetProcessInfo);
            }
            return InitOnLogin(bFirstLogin, SetProcessInfo);
        }

        /// <summary>
        /// Runs the start-up steps in a fixed order, each reporting a status line through
        /// SetProcessInfo. Several steps sit behind wait loops on flags set elsewhere, so moving a
        /// step before one of those loops can run it before what the loop waits for is ready. The
        /// calling thread is blocked for the whole run, including the waits.
        /// </summary>
        string InitOnLogin(bool bFirstLogin, Action<string> SetProcessInfo = null)
        {
            // Null-safe wrapper so callers may omit SetProcessInfo; it is also handed to the
            // compiler as its tip callback.
            void ShowProcessInfo(string info)
            {
                SetProcessInfo?.Invoke(info);
            }

            // Marked before any work so ProcessStop knows a login began.
            m_bHaveLogined = true;
            string msg = string.Empty;
            if (bFirstLogin)
            {
                // Background work starts on the first login only; ProcessStop stops it.
                AppConfig.Instance.StartThreadWork();
            }
            // An exit requested before this point ends start-up here with no message.
            if (AppConfig.Instance.bAppExiting)
            {
                return string.Empty;
            }
            //TBLite不需要
            bool bNoLite = !AppHelper.IsTBSmartOrTerminal;
            // First-login-only block: formula service init, an optional full recompile of the
            // listed versions, and the formula-related services.
            if (bFirstLogin)
            {
                ShowProcessInfo("初始化公式服务...");
                List<string> versionList = null;
                // The formula service fills versionList with the versions to compile; when it
                // comes back null or empty, no compile runs and msg stays empty.
                NativeError err = TacticService.Instance.Init(AppConfig.Instance.FormulaConfigPath, 
                    AppConfig.Instance.CurrentUserFormulaConfigPath, AppConfig.Instance.User.Code, ref versionList);
                // A failed init puts the native note into msg and skips the recompile, but
                // start-up still goes on to the formula list below.
                if (err.no != NativeErrCode.EN_OK)
                {
                    msg = err.note;
                }
                else if (versionList != null && versionList.Count > 0)
                {
                    // Exit check before the possibly long full compile.
                    if (AppConfig.Instance.bAppExiting)
                    {
                        return string.Empty;
                    }
                    // With auto compile-all enabled, every listed version is compiled now;
                    // otherwise msg only tells the user to compile everything in an idle period.
                    if (SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.IsAutoCompileAll)
                    {
                        ShowProcessInfo("公式版本库升级全编...");
                        CompilerTacticsSpi compiler = new CompilerTacticsSpi();
                        int nFuncErr = 0;
                        int nStraErr = 0;
                        UInt64 nFuncJump = 0;
                        UInt64 nStratJump = 0;
                        // Each compile tip is forwarded to the progress display.
                        compiler.CompileTipChangeDelegate = new CompilerTacticsSpi.RspCompileTipChangeDelegate(ShowProcessInfo);
                        // For each version, functions are compiled before formulas. The compiler
                        // is reset before each pass so its error list and jump count cover that
                        // pass alone.
                        foreach (var versionitem in versionList)
                        {
                            compiler.Reset();
                            TacticService.Instance.CompileAllFunctions(compiler, versionitem);
                            if (AppConfig.Instance.bAppExiting)
                            {
                                return string.Empty;
                            }
                            // Jump counts add up over all versions; per the summary text they are
                            // items skipped for having no source.
                            nFuncJump += compiler.JumpCount;
                            if (compiler.IsHaveCompileError)
                            {
                                // Failures are counted per distinct strategy code within one pass:
                                // error messages for codes A, A and B count as 2. The same code
                                // failing in two versions counts twice.
                                nFuncErr += compiler.ErrorMsgs.Select(c => c.strStrategyCode).Distinct().Count();
                            }
                            compiler.Reset();
                            TacticService.Instance.CompileAllFormulas(compiler, versionitem);
                            if (AppConfig.Instance.bAppExiting)
                            {
                                return string.Empty;
                            }
                            nStratJump += compiler.JumpCount;
                            if (compiler.IsHaveCompileError)
                            {
                                nStraErr += compiler.ErrorMsgs.Select(c => c.strStrategyCode).Distinct().Count();
                            }
                        }
                        // A summary is built only when something failed or was skipped, so a clean
                        // compile leaves msg empty.
                        if (nFuncErr > 0 || nStraErr > 0 || nFuncJump > 0 || nStratJump > 0)
                        {
                            StringBuilder sb = new StringBuilder("公式版本库升级完成");
                            // Failure counts come first, then the self-check hint, then skip
                            // counts and the upgrade hint. For example, nFuncErr 2 and nStratJump
                            // 3 give the completion text, the function-failure count 2, the
                            // self-check hint, the formula-skip count 3 and the upgrade hint,
                            // joined by commas.
                            if (nFuncErr > 0 || nStraErr > 0)
                            {
                                if (nFuncErr > 0)
                                {
                                    sb.Append(string.Format("，函数编译失败{0}个", nFuncErr));
                                }
                                if (nStraErr > 0)
                                {
                                    sb.Append(string.Format("，公式编译失败{0}个", nStraErr));
                                }
                                sb.Append("，请自查原因");
                            }
                            if (nFuncJump > 0 || nStratJump > 0)
                            {
                                if (nFuncJump > 0)
                                {
                                    sb.Append(string.Format("，无源码函数跳过{0}个", nFuncJump));
                                }
                                if (nStratJump > 0)
                                {
                                    sb.Append(string.Format("，无源码公式跳过{0}个", nStratJump));
                                }
                                sb.Append("，请自行升级");
                            }
                            msg = sb.ToString();
                        }
                    }
                    else
                    {
                        msg = "由于公式版本库升级，请于空闲时段全编函数和公式！";
                    }
                }
                // An exit during the compile ends start-up here without showing msg.
                if (AppConfig.Instance.bAppExiting)
                {
                    return string.Empty;
                }
                // msg is shown to the user as a system prompt here, and is also returned.
                if (!string.IsNullOrEmpty(msg))
                {
                    CyvaNix.Common.ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Prompt, msg);
                }
                ShowProcessInfo("初始化公式列表...");
                // Starts the formula manager's own initialisation; its InitFinished flag is waited
                // on near the end of the first login.
                ServiceLocator.Current.GetInstance<ITacticManagerService>().Init();
                // The old-strategy import check is skipped for CydaVik.
                if (!AppHelper.IsCydaVik)
                {
                    ServiceLocator.Current.GetInstance<IStrategyCreatorService>().CheckImportOld();
                    if (AppConfig.Instance.bAppExiting)
                    {
                        return string.Empty;
                    }
                }
                // Clears the read-tape limit here; the privilege check later in the first login
                // may set it again.
                if (bNoLite)
                {
                    ServiceLocator.Current.GetInstance<IQuantReadTapeManagerService>().IsLimitUser = false;
                }
            }

            // Every login runs the steps from here on, first or not.
            ShowProcessInfo("工作区迁移...");
            ServiceLocator.Current.GetInstance<ISignedWorkSpaceService>().Migrate();
            ShowProcessInfo("初始化交易账户...");
            // Registers SpiDelegateObject with the trade service.
            TradeService.Instance.InitDelegates(SpiDelegateObject);
            if (AppConfig.Instance.bAppExiting)
            {
                return string.Empty;
            }
            ShowProcessInfo("等待软件初始化合约属性...");
            // Polls every 200 ms until bAfterSoftLogin is set elsewhere or the app exits; the loop
            // has no timeout, so start-up blocks for as long as neither flag changes.
            while (!AppConfig.Instance.bAfterSoftLogin && !AppConfig.Instance.bAppExiting)
            {
                System.Threading.Thread.Sleep(200);
            }
            if (AppConfig.Instance.bAppExiting)
            {
                return string.Empty;
            }
            ShowProcessInfo("初始化行情服务...");
            // Quotes start only after the soft-login flag, and goods properties only after quotes.
            QuoteService.Instance.Init();
            if (AppConfig.Instance.bAppExiting)
            {
                return string.Empty;
            }
            ShowProcessInfo("初始化合约属性...");
            GoodsPropertyService.Instance.Init();
            if (AppConfig.Instance.bAppExiting)
            {
                return string.Empty;
            }
            ServiceLocator.Current.GetInstance<IInsertGoodsService>().InitData();
            if (AppConfig.Instance.bAppExiting)
            {
                return string.Empty;
            }
            ShowProcessInfo("初始化应用配置...");
            // Pushes goods-property configuration after goods data and inserted goods are
            // initialised.
            GoodsPropertyService.Instance.configUpate();
            if (AppConfig.Instance.bAppExiting)
            {
                return string.Empty;
            }
            ShowProcessInfo("初始化图表服务...");
            ChartService.Instance.Init();
            if (AppConfig.Instance.bAppExiting)
            {
                return string.Empty;
            }
            ShowProcessInfo("等待系统设置读取...");
            // Same 200 ms poll on bSysSettingReaded, so basic data, goods category checks and the
            // settings pushed to the core come after the settings are read.
            while (!AppConfig.Instance.bSysSettingReaded && !AppConfig.Instance.bAppExiting)
            {
                System.Threading.Thread.Sleep(200);
            }
            if (AppConfig.Instance.bAppExiting)
            {
                return string.Empty;
            }
            ShowProcessInfo("初始化商品交易成本设置...");
            SysGlobals.BasicDataInit();
            SysGlobals.CheckGoodsCategorySettings();
            if (AppConfig.Instance.bAppExiting)
            {
                return string.Empty;
            }
            ShowProcessInfo("初始化系统配置...");
            ServiceLocator.Current.GetInstance<ISysSettingService>().InitSyssettingToCore();
            if (AppConfig.Instance.bAppExiting)
            {
                return string.Empty;
            }
            // The remaining services start on the first login only.
            if (bFirstLogin)
            {
                if (!AppHelper.IsCydaVik)
                {
                    ShowProcessInfo("等待公式初始化完成...");
                    var tactic = ServiceLocator.Current.GetInstance<ITacticManagerService>();
                    // Waits for the formula manager started earlier in this login to report
                    // InitFinished. For CydaVik the manager is still initialised, but it is not
                    // waited on.
                    while (!tactic.InitFinished && !AppConfig.Instance.bAppExiting)
                    {
                        System.Threading.Thread.Sleep(200);
                    }
                    if (AppConfig.Instance.bAppExiting)
                    {
                        return string.Empty;
                    }
                }
                // Optimisation, algorithm centre, privilege-based limits, position monitor and
                // trade assistant are skipped when AppHelper.IsTBSmartOrTerminal is true.
                if (bNoLite)
                {
                    ShowProcessInfo("初始化参数优化...");
                    ServiceLocator.Current.GetInstance<IBatchOptimizeService>().Init();
                    if (AppConfig.Instance.bAppExiting)
                    {
                        return string.Empty;
                    }
                    ShowProcessInfo("初始化算法中心...");
                    ServiceLocator.Current.GetInstance<IAlgorithmTradeService>().Init();
                    if (AppConfig.Instance.bAppExiting)
                    {
                        return string.Empty;
                    }
                    ShowProcessInfo("等待权限获取...");
                    // Privileges must be loaded before they are queried below; polls like the
                    // other waits.
                    while (!AppConfig.Instance.bPrivilegeInited && !AppConfig.Instance.bAppExiting)
                    {
                        System.Threading.Thread.Sleep(200);
                    }
                    if (AppConfig.Instance.bAppExiting)
                    {
                        return string.Empty;
                    }
                    // Without the quant position privilege, the read-tape service is marked as
                    // limited.
                    if (!AuthenService.Instance.QryUserPrivilege(NativePrivilegeType.PSA_QUANTPOSITION).Enable)
                    {
                        ServiceLocator.Current.GetInstance<IQuantReadTapeManagerService>().IsLimitUser = true;
                    }
                    ShowProcessInfo("初始化头寸监控...");
                    ServiceLocator.Current.GetInstance<IPositionMonitorService>().Init();
                    if (AppConfig.Instance.bAppExiting)
                    {
                        return string.Empty;
                    }
                    // Trade assistant settings go to the core only when that privilege is enabled.
                    if (AuthenService.Instance.QryUserPrivilege(NativePrivilegeType.PSA_TRADEHELPER).Enable)
                    {
                        ShowProcessInfo("初始化交易助手...");
                        ServiceLocator.Current.GetInstance<ITradeAssistantService>().InitSettingToCore();
                    }
                }
                // The pattern, high-frequency, general event and report timer services are not
                // started for CydaVik.
                if (!AppHelper.IsCydaVik)
                {
                    ShowProcessInfo("初始化模式监控...");
                    ServiceLocator.Current.GetInstance<IPatternTradeService>().Init();
                    ShowProcessInfo("初始化算法代理...");
                    ServiceLocator.Current.GetInstance<IPatternHighFreqService>().Init();
                    ShowProcessInfo("初始化通用事件...");
                    // The general event service is given the current user's config folder.
                    ServiceLocator.Current.GetInstance<DalnoTia.Modules.Interfaces.TradeUnit.ISysGeneralEventService>()
                        .Init(AppConfig.Instance.CurrentUserConfigPath);
                    // The timed report that ProcessStop closes.
                    ServiceLocator.Current.GetInstance<BriviVik.Modules.Interfaces.Rpt.IRptTimerService>().Init();
                }
            }
            // The message is the compile summary or error from first login, or empty. It is shown
            // to the user above as well.
            return msg;
        }

        string InitOnLoginOffline(bool bFirstLogin, Action<string> SetProcessInfo = null)
        {
            // Same steps as an online login.
            return InitOnLogin(bFirstLogin, SetProcessInfo);
        }

        /// <summary>
        /// Shuts down services after a login. bAppExiting is set first so that a running
        /// InitOnLogin and its wait loops stop at their next check. The pattern, read-tape and
        /// position services close before AppConfig's background work stops, and the formula
        /// service is disposed near the end.
        /// </summary>
        public void ProcessStop()
        {
            AppConfig.Instance.bAppExiting = true;
            // If no login began, nothing was started here that needs closing.
            if (!m_bHaveLogined)
            {
                //在未登录以前退出系统了，这时需要做的退出事情太多了，需要各个地方都判断软件是否已经退出
                return;
            }
            //TBLite不需要
            bool bNoLite = !AppHelper.IsTBSmartOrTerminal;
            if (bNoLite)
            {
                Logger.Info("ProcessStop IPatternTradeService Stop...");
                ServiceLocator.Current.GetInstance<IPatternTradeService>().OnClose();
                //如果回放暂停了，会卡住程序退出，故手动退出
                Logger.Info("ProcessStop IQuantReadTapeManagerService Stop...");
                ServiceLocator.Current.GetInstance<IQuantReadTapeManagerService>().CloseService();
                Logger.Info("ProcessStop IPositionMonitorService Stop...");
                // Native resources are released only if the locator returns an instance.
                var m = ServiceLocator.Current.GetInstance<IPositionMonitorService>();
                if (m != null)
                {
                    m.ReleaseNavive();
                }
            }
            Logger.Info("ProcessStop AppConfig Thread Stop...");
            AppConfig.Instance.StopThreadWork();
            if (bNoLite)
            {
                Logger.Info("ProcessStop ITradeUnitTimeOptimizeService Stop...");
                ServiceLocator.Current.GetInstance<ITradeUnitTimeOptimizeService>().Close();
                Logger.Info("ProcessStop IBatchOptimizeService Stop...");
                ServiceLocator.Current.GetInstance<IBatchOptimizeService>().deInit();
                Logger.Info("ProcessStop ProgramServiceManager Stop...");
                // Waits at most 60 polls of 500 ms, about 30 seconds, for ProgramServiceManager to
                // empty. The post-decrement test allows exactly 60 sleeps, after which shutdown
                // continues whether or not it emptied.
                int timeout = 60;
                while (!ProgramServiceManager.Instance.IsEmpty() && timeout-- > 0)
                {
                    System.Threading.Thread.Sleep(500);
                }
            }
            Logger.Info("ProcessStop ChartService Stop...");
            // The chart service is disposed for every build type.
            ChartService.Instance.Dispose();
            // The simulator is closed only when the broker info enables it.
            if (AppHelper.BrokerInfo.EnableTradeSimulator())
            {
                Logger.Info("ProcessStop TradeSimulatorService Stop...");
                ServiceLocator.Current.GetInstance<ITradeSimulatorService>().Close();
            }
            // TradeService is disposed only outside CydaVik.
            if (!AppHelper.IsCydaVik)
            {
                Logger.Info("ProcessStop TradeService Stop...");
                TradeService.Instance.Dispose();
            }
            Logger.Info("ProcessStop TacticService Stop...");
            // TacticService is disposed on every stop after a login.
            TacticService.Instance.Dispose();
            Logger.Info("ProcessStop SysGeneralEventService Stop...");
            ServiceLocator.Current.GetInstance<DalnoTia.Modules.Interfaces.TradeUnit.ISysGeneralEventService>()
                .Close();

            // The report timer is closed last.
            ServiceLocator.Current.GetInstance<BriviVik.Modules.Interfaces.Rpt.IRptTimerService>().Close();
        }

    }
}
