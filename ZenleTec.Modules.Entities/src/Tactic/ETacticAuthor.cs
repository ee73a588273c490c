/*
 * Source of a tactic: local (0) or third party (1).
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Tactic
{
    public enum ETacticAuthor
    {
        [EnumDescription("本地")]
        Local = 0,
        [EnumDescription("三方")]
        Third = 1
    }
}
