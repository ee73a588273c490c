/*
 * Encryption yes/no flag; note that True is 0 and False is 1.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Tactic
{
    public enum ETacticEncry
    {
        [EnumDescription("是")]
        True = 0,
        [EnumDescription("否")]
        False = 1,
    }
}
