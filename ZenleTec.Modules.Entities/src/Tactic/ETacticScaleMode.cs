/*
 * Axis scale modes starting at 1; only Relative and Absolute carry labels.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Tactic
{
    //坐标方式
    public enum ETacticScaleMode
    {
        [EnumDescription("相对坐标")]
        Relative = 1,
        [EnumDescription("绝对坐标")]
        Absolute = 2,
        Linear = 3,
        LinearLog = 4,
        AutoScale = 5
    }
}
