/*
 * Bar periods for download, codes 0 to 6; All takes 0 where EOriginalDataTerm uses 0 for Tick, and
 * the other codes match.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Sys
{
    public enum EDownloadDataTerm
    {
        [EnumDescription("全部")]
        All = 0,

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
