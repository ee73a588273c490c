/*
 * Basic data request modes, numbered by position from BDR_NONE at 0 to BDR_DO_NOTHING at 8.
 */
namespace ZenleTec.Modules.Entities.Sys
{
    public enum eBasicDataReqType
    {
        BDR_NONE,
        BDR_DURATION,
        BDR_COUNT,
        BDR_FORWARD_COUNT,        
        BDR_DYNAMIC,
        BDR_OTHERDAY,
        BDR_FROM_SERVER_All,
        BDR_FROM_DB,        
        BDR_DO_NOTHING
    }
}
