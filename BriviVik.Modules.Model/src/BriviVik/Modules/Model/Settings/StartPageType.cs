using System;

namespace BriviVik.Modules.Model.Settings
{
    /// <summary>
    /// Page shown at startup. Desktop is first, so it is the default.
    /// </summary>
    [Serializable]
    public enum StartPageType
    {
        /// <summary>
        /// 启动桌面
        /// </summary>
        Desktop,

        /// <summary>
        /// 上次页面
        /// </summary>
        LastPages,

        /// <summary>
        /// 上次页面激活
        /// </summary>
        LastActivePage,
    }
}
