using System;

namespace ZenleTec.Modules.Services
{
    /// <summary>
    /// 模块是否可用
    /// </summary>
    [Flags]
    public enum EVersionEnableFlags
    {
        None = 0,
        
        /// <summary>
        /// 是否开启刷行情
        /// </summary>
        RefreshChart = 1,

        /// <summary>
        /// 是否启用发送邮件
        /// </summary>
        EMail = 2,

        /// <summary>
        /// 是否启用自动升级
        /// </summary>
        AutoUpdate = 4,

        /// <summary>
        /// All leaves out AutoUpdate. Use AllAndUpdate (value 7) to enable every module.
        /// </summary>
        All = RefreshChart | EMail,

        AllAndUpdate = RefreshChart | EMail | AutoUpdate,
    }
}
