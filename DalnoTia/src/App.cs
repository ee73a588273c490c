/*
 * Runs the Windows Forms client's startup and shutdown. Main enables visual styles, then Init sets
 * up the messenger, global exception handlers, settings, skin and bootstrapper container, and
 * starts background tasks. Main then takes a named mutex and, if the single-instance check passes,
 * shows the login dialog, running the main form only when login returns OK. ApplicationExit closes
 * services in a fixed order and ends with Application.Exit, guarded by a flag so it runs once. The
 * forms, exit flags and exception counter are static state shared by these methods.
 */
using DevExpress.Data;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using System;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using torsafen;
using AppContext = ZenleTec.Modules.Services.AppContext;
using BelriVia.Core.Common;
using CalvaVia.Services;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Bootstrapper;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.Sys;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Services;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Quote;
using DalnoTia.Modules.Interfaces.Trade;
using DalnoTia.Services;
using CyvaNix.Common;
using CyvaNix.Log;
using BelriVia.Core.Common;
using BelriVia.Core.View.Base;


namespace DalnoTia
{
    /// <summary>
    /// 主程序
    /// </summary>
    static class App
    {
        /// <summary>
        /// 启动程序入口.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Logger.Info($"DalnoTia App Start");

            // Both visual-style calls must come before any window is created;
            // SetCompatibleTextRenderingDefault throws if a window already exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Logger.Info($"DalnoTia Init Start");
            // Init runs before the mutex check, so a second copy still performs full
            // initialization before it learns another instance exists.
            Init();
            Logger.Info($"DalnoTia Init End");

            DefineHelper.Instance.InitAppType(ImageConsts.BrokerInfo.GetDefaultPlatformType(), ImageConsts.BrokerInfo.GetDefaultVersionType(), VerExtInfo);

            bool createdNew;
            // The mutex is requested as initially owned; createdNew reports whether this process created
            // it, so a second copy gets false and does not show the main window.
            Mutex mutex = new Mutex(true, AppHelper.InstanceID, out createdNew);
            // The mutex stays held while ShowMainWindow runs the message loop and is disposed only
            // after that loop and ApplicationExit return.
            using (mutex)
            {
                // Only a true result from the single-instance check leads to the login and main
                // windows; otherwise Main simply returns.
                if (AppHelper.CheckSigleInstance(createdNew))
                {
                    ShowMainWindow();
                }
            }
        }


        public static void InitMainForm()
        {
            // Lazy creation: the first call builds the form and later calls reuse it, so
            // ShowMainWindow runs whatever form exists by the time login succeeds.
            if (MainForm == null)
            {
                MainForm = new View.MainForm();
            }
        }


        private static void ShowMainWindow()
        {
            Logger.Info($"DalnoTia Login Start");

            LoginForm = new View.LoginForm();
            // The login form is modal; only DialogResult.OK starts the message loop on MainForm.
            if (LoginForm.ShowDialog() == DialogResult.OK)
            {
                Application.Run(MainForm);
            }

            // Reached both after the main loop ends and after a cancelled login, so every path out
            // of the UI goes through the same shutdown.
            ApplicationExit();
        }

        /// <summary>
        /// 附加版本号
        /// </summary>
        private static readonly string defaultVerExtInfo = "";
        public static string VerExtInfo => defaultVerExtInfo;

        /// <summary>
        /// 执行初始化
        /// </summary>
        private static void Init()
        {
            // Any exception escaping the steps below is logged and swallowed, so Main still
            // reaches the mutex and login even when a later init step was skipped.
            try
            {
                //初始化一个默认的通知信使
                Messenger.Default = new Messenger(true, ActionReferenceType.WeakReference);
                //处理程序的异常
                ProcessException();

                // Not awaited: the database opens concurrently with the rest of Init and with
                // login, and nothing here waits for it to finish.
                Task.Run(() =>
                {
                    //自定义Tip相关的属性
                    SysGlobals.GlMsgSettings.MsgTip.IsMsgTooltip = true;

                    //打开数据库.
                    BriviVik.Modules.Services.DataBaseConnection.InitDataBase();
                });

                NotifyMessage.RegisterMessenger();

                // Turns off DevExpress's detection of data-controller access from non-UI threads.
                CurrencyDataController.DisableThreadingProblemsDetection = true;
                // Init is called from Main on the STA thread, so this records the UI thread's id.
                NormalCommon.MainThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;

                //导入系统的设置帮助
                SysGlobals.LoadInitSysSettings();

                //初始化
                SkinManager.InitDefaultSkin();

                // A failed bootstrapper run is only logged; the finally block still adds the four
                // service exports to the container after Run, whether it succeeded or threw.
                try
                {
                    //启动
                    m_Bootstrapper.Run();
                }
                catch (Exception e)
                {
                    Logger.Error("初始化应用程序环境发生异常, 请稍后重试.异常如下:", e);
                }
                finally
                {
                    m_Bootstrapper.Container.ComposeExportedValue<IAppService>(new CAppService());
                    m_Bootstrapper.Container.ComposeExportedValue<IModuleService>(new CModuleService());
                    m_Bootstrapper.Container.ComposeExportedValue<BriviVik.Modules.Interfaces.IQuoteBoardStrategyService>(new QuoteBoardStrategyService());
                    m_Bootstrapper.Container.ComposeExportedValue<BriviVik.Common.ISplashFormFactory>(new BelriVia.Core.Common.SplashFormFactory());
                }

                // General settings load in the background, after the system settings above were
                // loaded synchronously.
                Task.Run(() =>
                {
                    //导入常规设置和初始化全局常规设置
                    SysGlobals.LoadAndInitGeneralSettings();
                });

                // Sets the native crash helper's platform, version and app-type variables before
                // calling its Init.
                Task.Run(() =>
                {
                    int appType = Convert.ToInt32(SystemConfig.AppType);

                    string appVersion = NormalCommon.GetInstalledVersion(null).ToString();
                    //设置环境变量
                    CCppExceptionHelper.SetEnvironment("platform", Environment.Is64BitProcess ? "x64" : "x86");
                    CCppExceptionHelper.SetEnvironment("version", appVersion);
                    CCppExceptionHelper.SetEnvironment("apptype", SystemConfig.AppType);
                    CCppExceptionHelper.Init();
                    Serializer.GetXmlSerializer(typeof(TradeUnitSerializer));
                });
            }
            catch (Exception e)
            {
                Logger.Error("未处理的异常:", e);
            }
        }

        /// <summary>
        /// 程序使用的主窗体
        /// </summary>
        public static View.MainForm MainForm { get; private set; } = null;

        /// <summary>
        /// 等录窗口
        /// </summary>
        public static View.LoginForm LoginForm { get; private set; }

        /// <summary>
        /// APP 退出通知
        /// </summary>
        public static NotifyMessage NotifyMessage = new NotifyMessage();

        /// <summary>
        /// 启动程序
        /// </summary>
        private static BriviVik.Modules.Bootstrapper.Bootstrapper m_Bootstrapper = new Bootstrapper();

        /// <summary>
        /// ApplicationExit 是否已经触发
        /// </summary>
        private static bool applicationExitInvoked = false;

        /// <summary>
        /// 指示是否应用程序正在退出
        /// </summary>
        public static bool AppExiting { get; set; } = false;

        /// <summary>
        /// 指示初始化完成的标志位
        /// </summary>
        public static bool IsInitFinished { get; set; } = false;

        /// <summary>
        /// 应用程序退出
        /// </summary>
        public static void ApplicationExit()
        {
            // The flag is set before any shutdown step, so a call made during shutdown, or after
            // it, returns at once.
            if (applicationExitInvoked)
                return;

            applicationExitInvoked = true;

            Logger.Info($"ApplicationExit Begin");

            // Public so other code can see that shutdown has begun.
            AppExiting = true;

            // Steps run in this order; the first one that throws skips all remaining steps, and
            // the finally block still logs and exits.
            try
            {
                Logger.Info($"ApplicationExit IScreenGoodsService Closing...");
                // Services are resolved through ServiceLocator.Current, so a resolution failure
                // lands in the catch like any other step.
                IScreenGoodsService screenGoodsService = ServiceLocator.Current.GetInstance<IScreenGoodsService>();
                screenGoodsService.Close();

                Logger.Info($"ApplicationExit IMarkSymbolService Closing...");
                IMarkSymbolService markSymbolService = ServiceLocator.Current.GetInstance<IMarkSymbolService>();
                markSymbolService.Close();

                Logger.Info($"ApplicationExit IStrategyResearchService Closing...");
                IStrategyResearchService strategyResearchService = ServiceLocator.Current.GetInstance<IStrategyResearchService>();
                strategyResearchService.Close();

                Logger.Info($"ApplicationExit ITradeAccountService Closing...");
                IPlaceOrderAccountService placeOrderAccountService = ServiceLocator.Current.GetInstance<IPlaceOrderAccountService>();
                placeOrderAccountService.Close();

                Logger.Info($"ApplicationExit ProcessStop Do...");
                AppContext.Instance.ProcessStop();

                Logger.Info($"ApplicationExit UnSubscriber Do...");
                DataManager.Instance.UnSubscriber();

                Logger.Info($"ApplicationExit MTPExit Do...");
                DataManager.Instance.TradeService.MTPExit();

                //1.退出MobileServiceClr
                Logger.Info($"ApplicationExit MobileServiceClrStop Do...");
                DataManager.Instance.MobileServiceClr.stop();

                Logger.Info($"ApplicationExit AuthenService Exit Do...");
                DataManager.Instance.AuthenService.Exit();

                //清理合约属性缓存
                Logger.Info($"ApplicationExit ClearDirtyContractProperty Do...");
                CommonHelper.ClearDirtyContractProperty();

                Logger.Info($"ProcessStop GoodsPropertyService Stop...");
                GoodsPropertyService.Instance.Dispose();

                Logger.Info($"ProcessStop QuoteService Stop...");
                QuoteService.Instance.Dispose();
                
            }
            catch (Exception e)
            {
                Logger.Error("App.ApplicationExit 退出发生异常:", e);
            }
            finally
            {
                Logger.Info($"ApplicationExit End");

                //还是调用Exit 确保退出成功
                Application.Exit();
            }
        }

        /// <summary>
        /// 异常信息数到达MAX_EXCEPTION_NUM时，不再记录，
        /// 每隔100次，提示一次用户软件出现问题。
        /// </summary>
        private const int MAX_EXCEPTION_NUM = 1000;
        /// <summary>
        /// One counter shared by both exception handlers; it is never reset.
        /// </summary>
        private static int exceptionNum = 0;

        private static void ProcessException()
        {
            Application.ThreadException += Application_ThreadException;
            // CatchException routes UI-thread exceptions to ThreadException instead of ending the
            // process; this mode must be set before any window is created.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

            // Catches exceptions from non-UI threads; .NET still terminates the process after this
            // handler returns.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        /// <summary>
        /// 线程异常
        /// </summary>
        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            try
            {
                // If logging or notifying fails, the catch falls back to a message box with the
                // full exception text.
                HandledException(e.Exception, "程序发生异常(ThreadException)");
            }
            catch
            {
                MessageBox.Show(e.Exception.ToString(), Resources.Error,
                                   MessageBoxButtons.OK,
                                  MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 未处理异常
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception exception = e.ExceptionObject as Exception;
            try
            {
                // Same fallback as the UI-thread handler when handling itself throws.
                HandledException(exception, "程序发生异常(UnhandledException)");
            }
            catch
            {
                MessageBox.Show($"{exception.ToString()}", Resources.Error,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// 处理异常
        /// </summary>
        private static void HandledException(Exception e, string msgTitle)
        {
            // Counts 1 to 999 are logged as errors; from 1000 on nothing is logged, and only
            // multiples of 100 (1000, 1100, 1200...) show a warning notification to the user.
            exceptionNum++;
            if (exceptionNum < MAX_EXCEPTION_NUM)
            {
                Logger.Error(msgTitle, e);
            }
            else if (exceptionNum % 100 == 0)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Warning, e.ToString());
            }
            // COM and out-of-memory exceptions are always logged at Info, whatever the count, so
            // below 1000 they are logged twice.
            if (e is System.Runtime.InteropServices.COMException || e is OutOfMemoryException)
            {
                Logger.Info($"App_HandledException:{msgTitle}, Exception:{e}");
            }
        }
    }
}
