using CyvaNix;

namespace ZenleTec.Modules.Services
{
    /// <summary> 策略版本 </summary>
    public enum ETacticVersion
    {
        /// <summary>Version 1 tick共享 </summary>
        [EnumDescription("Version 1")]
        VersionFirst = 0,

        /// <summary>Version 2  每个tick克隆 </summary>
        [EnumDescription("Version 2")]
        VersionSecond = 1,

    }
}
