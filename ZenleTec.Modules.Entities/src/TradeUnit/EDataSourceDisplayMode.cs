/*
 * Display switch where On is 0 and Off is 1.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    public enum EDataSourceDisplayMode
    {
        [EnumDescription("开")]
        On = 0,
        [EnumDescription("关")]
        Off = 1
    }
}
