using CyvaNix;

namespace ZenleTec.Modules.Services
{
    /// <summary>
    /// 窗口模式
    /// </summary>
    public enum EWindowMode
    {
        /// <summary>
        /// 缺省 只有激活的窗口才有标题
        /// </summary>
        [EnumDescription("缺省(只有激活的窗口才有标题)")]
        ActiveHaveTitle = 0,

        /// <summary>
        /// 所有窗口都没有标题
        /// </summary>
        [EnumDescription("无标题(所有窗口都没有标题)")]
        AllNoTitle = 1,

        /// <summary>
        /// 所有窗口都有标题
        /// </summary>
        [EnumDescription("有标题(所有窗口都有标题)" )]
        AllHaveTitle = 2,
    }
}
