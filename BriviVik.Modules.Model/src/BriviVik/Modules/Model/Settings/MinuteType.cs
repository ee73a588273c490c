using System;

namespace BriviVik.Modules.Model.Settings
{
    /// <summary>
    /// 时间类型
    /// </summary>
    [Serializable]
    public enum MinuteType
    {
        /// <summary>
        /// 1分钟
        /// </summary>
        M1,
        /// <summary>
        /// 5分钟
        /// </summary>
        M5,
        /// <summary>
        /// 15分钟
        /// </summary>
        M15,
        /// <summary>
        /// 30分钟
        /// </summary>
        M30,
        /// <summary>
        /// 60分钟
        /// </summary>
        M60,
        /// <summary>
        /// 240分钟
        /// </summary>
        M240,
        /// <summary>
        /// 分钟 N
        /// </summary>
        MN
    }
}
