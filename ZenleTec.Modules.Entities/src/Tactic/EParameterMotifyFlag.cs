/*
 * Parameter requirement: optional 0, required 1, hidden 2, each shown by its label.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Tactic
{
    public enum EParameterMotifyFlag
    {
        [EnumDescription("选填")]
        None = 0,
        [EnumDescription("必填")]
        Must = 1,
        [EnumDescription("隐藏")]
        Hide = 2,
    }
   
}
