/*
 * Where a tactic draws: main chart 1 or sub-chart 2.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Tactic
{
    //显示方式
    public enum ETacticShowMode
    {
        [EnumDescription("主图")]
        Main = 1,

        [EnumDescription("子图")]
        Child = 2
    }
}
