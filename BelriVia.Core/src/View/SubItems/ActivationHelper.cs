using BriviVik.Common;
using BriviVik.Modules.Services.Futures;
using torsafen;

namespace BelriVia.Core.View.SubItems
{
    /// <summary>
    /// 授权激活检查
    /// </summary>
    public static class ActivationHelper
    {
        /// <summary>
        /// 已激活且未过截止日期时返回true; 取不到授权信息(未激活)或已到期返回false
        /// </summary>
        public static bool CheckExpired()
        {
            NativeActivationInfo info = new NativeActivationInfo();
            NativeError err = DataManager.Instance.AuthenService.GetActivationInfo(ImageConsts.BrokerInfo.Id, ref info);
            if (err == null || !err.Succcess)
            {
                return false;
            }
            return info.expireDate >= info.currentDate;
        }

        /// <summary>
        /// 用授权码激活, 返回授权服务的结果
        /// </summary>
        public static NativeError Activation(string license)
        {
            NativeSoftVersion version = ImageConsts.BrokerInfo.SoftVersion;
            string verType = version == null ? string.Empty : version.versionType.ToString();
            return DataManager.Instance.AuthenService.Activation(license, verType, NativeActivationType.AT_ACTIVATE);
        }
    }
}
