/*
 * Formula template kinds 0 to 3, each with a label; None's label means empty.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Tactic
{
    public enum EFormularTemplate
    {
        [EnumDescription("空")]None = 0,
        [EnumDescription("技术分析")]Alayzer = 1,
        [EnumDescription("交易策略")]TradeTactic = 2,
        [EnumDescription("事件驱动")]EventTactic = 3,
    }
}
