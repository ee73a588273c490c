using System;

namespace CalvaVia.ViewModel
{
    /// <summary>
    /// 用户配置
    /// </summary>
    [Serializable]
    public class UserSetting
    {
        /// <summary>
        /// 是否用户第一次运行客户端
        /// </summary>
        public bool IsUserFirstRun { get; set; }
    }
}
