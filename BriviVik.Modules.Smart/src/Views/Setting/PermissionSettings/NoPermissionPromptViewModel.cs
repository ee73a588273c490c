using System.Collections.Generic;
using BriviVik.Common;
using torsafen;

namespace BriviVik.Modules.Smart.Views.Setting.PermissionSettings
{
    /// <summary>
    /// 无权限提示：打开商城的权限开通页
    /// </summary>
    public static class NoPermissionPromptViewModel
    {
        /// <summary>
        /// 浏览器打开权限开通页；brokerId、code 为空时不带(软件服务)
        /// </summary>
        public static void ExploerPrivilegeUrl(NativePrivilegeType privilegeType, string brokerId, string code)
        {
            var lsParams = new List<string>() { $"privilege={(int)privilegeType}" };
            if (!string.IsNullOrEmpty(brokerId))
            {
                lsParams.Add($"broker={brokerId}");
            }
            if (!string.IsNullOrEmpty(code))
            {
                lsParams.Add($"code={code}");
            }
            CommonHelper.ExploerShopUrl(CommonHelper.EShopUrlCategory.privilege, lsParams);
        }
    }
}
