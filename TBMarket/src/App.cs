/*
 * Starts the desktop client. Main sets up WinForms and runs Init, which wires messaging, exception
 * hooks, the database, the theme and the bootstrapper container. It then uses a named mutex and
 * the running-instance lists to decide whether this process may go on. If it may, a modal login
 * form is shown, and on OK the message loop runs on MainForm. However login ends, ApplicationExit
 * stops services in a fixed order. The static properties MainForm, LoginForm, AppExiting and
 * IsInitFinished are shared state that other code reads and writes through CAppService.
 */
using DevExpress.Mvvm;
using DevExpress.Utils;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CalvaVia.Common;
using CalvaVia.Services;
using LanroVik;
using TBMarket.Modules.Bootstrapper;
using TBMarket.Services;
using TBMarket.View;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Common;
using ZenleTec.Modules.Entities.Sys;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Services;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Quote;
using CyvaNix.Common;
using CyvaNix.Log;
using torsafen;
using AppContext = ZenleTec.Modules.Services.AppContext;
using CommonHelper = BriviVik.Common.CommonHelper;

namespace TBMarket
{
    internal static class App
    {
        private static readonly string defaultSkin = "FenriTor";

        private static readonly string defaultVerExtInfo = "";
        /// <summary>
        /// Threshold for HandledException: the first 999 exceptions are logged; from the 1000th on,
        /// logging stops and only every hundredth raises a user notification.
        /// </summary>
        private const int MAX_EXCEPTION_NUM = 1000;
        /// <summary>
        /// Running count of exceptions passed to HandledException; it is never reset while the
        /// process runs.
        /// </summary>
        private static int exceptionNum = 0;

        public static string VerExtInfo => defaultVerExtInfo;
        public static MainForm MainForm { get; private set; }
        public static LoginForm LoginForm { get; private set; }
        public static bool AppExiting { get; set; }
        /// <summary>
        /// Set from outside through CAppService; nothing in this class reads it.
        /// </summary>
        public static bool IsInitFinished { get; set; }

        /// <summary>
        /// Registered with the messenger in Init only after Messenger.Default has been replaced, so
        /// it listens on the new instance.
        /// </summary>
        public static NotifyMessage NotifyMessage = new NotifyMessage();


        /// <summary>
        /// Created with the class; Init runs it and then exports the client's own service
        /// implementations into its Container.
        /// </summary>
        private static Bootstrapper m_Bootstrapper = new Bootstrapper();

        [STAThread]
        private static void Main()
        {
            Logger.Info("TBSmart App Start");

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Logger.Info("TBSmart Init Start");
            // Init runs before any form exists, which the SetUnhandledExceptionMode call inside it
            // requires.
            Init();
            Logger.Info("TBSmart Init End");

            DefineHelper.Instance.InitAppType(BrokerInfoExtensions.GetDefaultPlatformType(ImageConsts.BrokerInfo),
                BrokerInfoExtensions.GetDefaultVersionType(ImageConsts.BrokerInfo), VerExtInfo);

            bool createdNew;

            // Owning the named mutex marks this as the first instance; createdNew is false when
            // another process already holds the name, and the mutex stays held until
            // ShowMainWindow returns.
            using (Mutex m = new Mutex(true, AppHelper.InstanceID, out createdNew))
            {
                List<Process> availableInstances = new List<Process>();
                List<Process> unavailableInstances = new List<Process>();

                AppHelper.RunningInstance(availableInstances, unavailableInstances, false);
                // When this process created the mutex, reported available instances are ignored,
                // so only unavailable ones can still lead into HandleRunningInstance.
                if (createdNew)
                    availableInstances.Clear();
                // 如果正在运行的实例不存在，则继续登录
                if (availableInstances.Count > 0 || unavailableInstances.Count > 0)
                {
                    // 如果有正在运行的实例 且 不满足启动要求，退出客户端
                    if (!AppHelper.HandleRunningInstance(availableInstances, unavailableInstances))
                        return;
                }

                ShowMainWindow();
            }
        }

        public static void InitMainForm()
        {
            // Creates the main form on the first call only; later calls keep the same instance,
            // which ShowMainWindow hands to Application.Run.
            if (MainForm == null)
                MainForm = new MainForm();
        }

        private static void ShowMainWindow()
        {
            Logger.Info("TBSmart Login Start");

            // Kept in LoginForm so that CAppService.GetLoginForm can return it while the dialog is
            // open.
            LoginForm = new LoginForm();
            if (LoginForm.ShowDialog() == DialogResult.OK)
            {
                // Runs the message loop on whatever MainForm holds; it is only assigned through
                // InitMainForm, which therefore has to run before the dialog returns OK.
                Application.Run(MainForm);
            }
            // Reached after a cancelled login and after the main loop ends, so shutdown runs in
            // both cases.
            ApplicationExit();
        }

        private static void Init()
        {
            try
            {
                Messenger.Default = new Messenger(true);
                SysGlobals.GlMsgSettings.MsgTip.IsMsgTooltip = true;
                // 处理异常事件
                ProcessException();
                DataBaseConnection.InitDataBase();
                NotifyMessage.RegisterMessenger();

                // Turns off DevExpress's detection of data controller access from non-UI threads.
                DevExpress.Data.CurrencyDataController.DisableThreadingProblemsDetection = true;

                    // 设置应用程序样式
                SetWinFormTheme();

                // 初始化应用程序外观
                ThemeFactory.InitApplication();

                // A bootstrapper failure is logged and not rethrown, so startup goes on; the
                // finally block still exports the three client services into the container, and an
                // exception there reaches the outer catch.
                try
                {
                    // TBMarket 自定义的Bootstrapper相关初始化
                    m_Bootstrapper.Run();
                }
                catch (Exception e)
                {
                    Logger.Error("初始化应用程序环境发生异常, 请稍后重试.异常如下:", e);
                }
                finally
                {
                    // 开发人员自定义的服务,替代插件框架中的默认实现,请在框架实现之后实现
                    // 用于控制登录表单显示以及闭锁应用程序
                    AttributedModelServices.ComposeExportedValue<IAppService>(m_Bootstrapper.Container, new CAppService());
                    // 用于管理应用程序模块
                    AttributedModelServices.ComposeExportedValue<IModuleService>(m_Bootstrapper.Container, new CModuleService());
                    // 闪屏窗体工厂
                    AttributedModelServices.ComposeExportedValue<ISplashFormFactory>(m_Bootstrapper.Container, new SplashFormFactory());
                }

                // Settings load on a thread-pool thread, so Init returns without waiting; an
                // exception thrown there stays in the task and never reaches the surrounding
                // catch.
                Task.Run(() =>
                {
                    SysGlobals.LoadInitSysSettings();
                    //导入常规设置和初始化全局常规设置 (登录成功后 SaveAutoLoginConfig 读它)
                    SysGlobals.LoadAndInitGeneralSettings();
                });

                // C++异常处理
                Task.Run(() =>
                {
                    Convert.ToInt32(SystemConfig.AppType);

                    // The installed version, the process bitness and the app type are recorded as
                    // environment values before CCppExceptionHelper.Init is called.
                    string ver = NormalCommon.GetInstalledVersion().ToString();
                    CCppExceptionHelper.SetEnvironment("platform", Environment.Is64BitProcess ? "x64" : "x86");
                    CCppExceptionHelper.SetEnvironment("version", ver);
                    CCppExceptionHelper.SetEnvironment("apptype", SystemConfig.AppType);

                    CCppExceptionHelper.Init();

                    Serializer.GetXmlSerializer(typeof(TradeUnitSerializer));
                });
            }
            catch (Exception ex)
            {
                // Logs anything thrown by the synchronous part of Init; Main then goes on to the
                // app type setup and the mutex check.
                Logger.Error("未处理的异常:", ex);
            }
        }

        private static void SetWinFormTheme()
        {
            // The skin assembly is registered before SetSkinStyle so that the skin named by
            // defaultSkin can be found; the default font applies to DevExpress appearances.
            Assembly assembly = typeof(DevExpress.UserSkins.FenriTor).Assembly;
            DevExpress.Skins.SkinManager.Default.RegisterAssembly(assembly);
            DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(defaultSkin);
            DevExpress.Utils.AppearanceObject.DefaultFont = new Font("微软雅黑", 9f);
        }

        public static void ApplicationExit()
        {
            Logger.Info("ApplicationExit Begin");
            // Set before any service is stopped, so code polling AppExiting sees the shutdown for
            // the whole sequence.
            AppExiting = true;
            // All stop steps share one try, so an exception at any step skips the ones after it;
            // it is logged, and Application.Exit still runs in the finally block.
            try
            {
                Logger.Info("ApplicationExit IMarkSymbolService Closing...");
                ServiceLocator.Current.GetInstance<IMarkSymbolService>().Close();
                
                Logger.Info("ApplicationExit ProcessStop Do...");
                AppContext.Instance.ProcessStop();

                Logger.Info("ApplicationExit UnSubscriber Do...");
                DataManager.Instance.UnSubscriber();

                Logger.Info("ApplicationExit MTPExit Do...");
                DataManager.Instance.TradeService.MTPExit();

                Logger.Info("ApplicationExit ClearDirtyContractProperty Do...");
                CommonHelper.ClearDirtyContractProperty();

                Logger.Info("ProcessStop GoodsPropertyService Stop...");
                GoodsPropertyService.Instance.Dispose();

                Logger.Info("ProcessStop QuoteService Stop...");
                QuoteService.Instance.Dispose();

                Logger.Info("ApplicationExit ReleaseApplicationResources Do...");
                ThemeFactory.ReleaseApplicationResources();

                Logger.Info("ApplicationExit MobileServiceClrStop Do...");
                DataManager.Instance.MobileServiceClr.stop();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
            }
            finally
            {
                Logger.Info("ApplicationExit End");
                Application.Exit();
            }
        }

        private static void ProcessException()
        {
            // SetUnhandledExceptionMode throws if a window already exists, hence the call from
            // Init; CatchException sends UI-thread exceptions to Application_ThreadException
            // instead of the default dialog.
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            // Exceptions from non-UI threads reach CurrentDomain_UnhandledException, which only
            // logs or shows them.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

        }
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // If logging or the notification itself throws, the exception text is shown in a
            // message box instead.
            try
            {
                HandledException(e.Exception, "程序发生异常(ThreadException)");
            }
            catch
            {
                MessageBox.Show(e.Exception.ToString(), Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = e.ExceptionObject as Exception;
            try
            {
                HandledException(ex, "程序发生异常(UnhandledException)");
            }
            catch
            {
                MessageBox.Show($@"{ex.ToString()}", Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static void HandledException(Exception e, string msgTitle)
        {
            // Example: the 999th call logs; the 1000th fails the check and, since 1000 % 100 is 0,
            // shows a warning notification; calls 1001 to 1099 record nothing; the 1100th notifies
            // again.
            exceptionNum++;
            if (exceptionNum < MAX_EXCEPTION_NUM)
            {
                Logger.Error(msgTitle, e);
            }
            else if (exceptionNum % 100 == 0)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_SYSTEM_NOTIFY,
                    ENotifyMsgLevel.Warning, e.ToString());
            }
            // COM and out-of-memory exceptions are also logged at info level on every call,
            // including calls past the threshold.
            if (e is COMException || e is OutOfMemoryException)
            {
                Logger.Info($@"App_HandledException:{msgTitle}, Exception:{e}");
            }
        }
    }
}
