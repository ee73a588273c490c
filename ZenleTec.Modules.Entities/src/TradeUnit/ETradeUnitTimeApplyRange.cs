/*
 * How far a time change applies: this unit 0, this workspace's matches 1, all matches 2.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    public enum ETradeUnitTimeApplyRange
    {
        [EnumDescription("仅优化单元")]
        CurrentUnit = 0,
        [EnumDescription("本工作区匹配的图表和单元")]
        CurrentWorkspace = 1,
        [EnumDescription("所有匹配的图表和单元")]
        All=2
    }
}
