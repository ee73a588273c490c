/*
 * Speed levels from 0 to 3 with labels: normal, faster, urgent and immediate.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Trade
{
    public enum EAccelerateExtend
    {
        [EnumDescription("常速")]
        Normal = 0,

        [EnumDescription("加速")]
        SpeedUp = 1,

        [EnumDescription("紧急")]
        Emergent = 2,

        [EnumDescription("立即")]
        Immediately = 3
    }
}
