using BriviVik.Modules.Services.Futures;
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
    }
}
