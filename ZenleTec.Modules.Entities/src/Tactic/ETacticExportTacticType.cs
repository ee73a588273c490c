/*
 * Export selection as bit flags; UserFormulaAndFunc is 3, the two bits combined, though it is
 * declared before them.
 */
using System;
using CyvaNix;

namespace ZenleTec.Modules.Entities.Tactic
{
    [Flags]
    public enum ETacticExportTacticType
    {
        [EnumDescription("用户公式和函数")]
        UserFormulaAndFunc = UserFormula | UserFunc,
        [EnumDescription("用户公式")]
        UserFormula = 1,
        [EnumDescription("用户函数")]
        UserFunc = 2,
    }
}
