using System.Collections.Generic;
using System.Diagnostics;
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
        /// 本程序自身的券商(产品)
        /// </summary>
        public static Broker DefaultBroker => new Broker { id = BrokerInfo.Id, name = BrokerInfo.Name };

        /// <summary>
        /// 单实例互斥体的名字: 每台机器(PC)一个, 或每个安装目录(Dir)一个
        /// </summary>
        public static string InstanceID => "BriviVik_" + BrokerInfo.Id
            + (ImageConsts.AppInstanceType == eAppInstanceType.Dir ? "_" + Application.StartupPath.Replace('\\', '_').Replace('/', '_').Replace(':', '_') : "");

        /// <summary>
        /// 本程序在运行的其它实例(同进程名): 已有主窗体的记入 availableInstances, 其余(启动中或退出中)记入 unavailableInstances;
        /// sameDirOnly 时只算同一安装目录下的
        /// </summary>
        public static void RunningInstance(List<Process> availableInstances, List<Process> unavailableInstances, bool sameDirOnly)
        {
            Process current = Process.GetCurrentProcess();
            foreach (Process process in Process.GetProcessesByName(current.ProcessName))
            {
                if (process.Id == current.Id)
                    continue;
                if (sameDirOnly && string.Compare(process.MainModule.FileName, current.MainModule.FileName, true) != 0)
                    continue;
                if (process.MainWindowHandle != System.IntPtr.Zero)
                    availableInstances.Add(process);
                else
                    unavailableInstances.Add(process);
            }
        }

        /// <summary>
        /// 已有实例在运行时: 提示后不再启动(返回 false); 只有启动中或退出中的实例时, 由用户决定是否结束它们后继续启动
        /// </summary>
        public static bool HandleRunningInstance(List<Process> availableInstances, List<Process> unavailableInstances)
        {
            if (availableInstances.Count > 0)
            {
                MessageBox.Show("程序已经在运行", Resources.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (MessageBox.Show("程序的另一实例尚未结束, 是否结束它并继续启动?", Resources.Prompt, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return false;
            foreach (Process process in unavailableInstances)
            {
                try
                {
                    process.Kill();
                }
                catch (System.InvalidOperationException)
                {
                    // 已经退出
                }
            }
            return true;
        }

        /// <summary>
        /// createdNew: 本进程是否新建了单实例互斥体; 否则已有实例在运行, 提示后返回 false
        /// </summary>
        public static bool CheckSigleInstance(bool createdNew)
        {
            if (!createdNew)
                MessageBox.Show("程序已经在运行", Resources.Prompt, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return createdNew;
        }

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
