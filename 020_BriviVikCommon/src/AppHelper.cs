using System.Windows.Forms;
using BriviVik.Common.Interface;
using BriviVik.Modules.Services.Futures;
using CyvaNix.Common;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using ZenleTec.Modules.Interfaces;

namespace BriviVik.Common
{
    /// <summary>
    /// 应用程序级的状态与版本信息
    /// </summary>
    public static class AppHelper
    {
        /// <summary>
        /// 主窗体初始化完成
        /// </summary>
        public static bool IsInitFinished { get; set; }

        /// <summary>
        /// 程序正在退出
        /// </summary>
        public static bool AppExiting { get; set; }

        public static IBrokerInfo BrokerInfo => ImageConsts.BrokerInfo;

        public static NativeSoftVersion SoftVersion => BrokerInfo.SoftVersion;

        public static bool BrokerCommFuncDisabled => BrokerInfo.BrokerCommFuncDisabled();

        public static bool IsVerifySignature => BrokerInfo.IsVerifySignature();

        public static bool IsTBSmart => BrokerInfo.IsSmart();

        public static bool IsCydaVik => BrokerInfo.Type == BrokerType.Terminal;

        public static bool IsTBSmartOrTerminal => IsTBSmart || IsCydaVik;

        public static bool IsQuasaTec => DefineHelper.Instance.IsDalnoTia;

        /// <summary>
        /// 程序(App)经 IAppService 提供的主窗体与登录窗体, 未建时为 null
        /// </summary>
        private static IAppService AppService => ServiceLocator.Current.GetInstance<IAppService>();

        public static IMainForm CMainForm => AppService.GetMainForm();

        public static Form MainForm => CMainForm as Form;

        public static ILoginForm CLoginForm => AppService.GetLoginForm();

        public static Form LoginForm => CLoginForm as Form;

        public static void InitMainForm()
        {
            AppService.InitMainForm();
        }

        public static void ApplicationExit()
        {
            AppService.ApplicationExit();
        }
    }
}
