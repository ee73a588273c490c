/*
 * Raw data periods: Tick at 0, then 10-second to daily at 1 to 6, matching EDownloadDataTerm's
 * codes for those periods.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Sys
{
    public enum EOriginalDataTerm
    {
        [EnumDescription("1Tick")]
        Tick = 0,

        [EnumDescription("10秒")]
        S10 = 1,
        
        [EnumDescription("1分钟")]
        M1 = 2,

        [EnumDescription("5分钟")]
        M5 = 3,

        [EnumDescription("15分钟")]
        M15 = 4,

        [EnumDescription("30分钟")]
        M30 = 5,

        [EnumDescription("日线")]
        D1 = 6,
    }
}
