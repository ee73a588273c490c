/*
 * Tactic language choices; TB at 0 is the only member.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Tactic
{
    public enum ETacticLanguage
    {
        [EnumDescription("TB")]
        TB = 0,
    }
}
