/*
 * Signal label options as bit flags; None is 0, and ShowAll is 3, the name and trade-count bits
 * together.
 */
using System;
using CyvaNix;

namespace ZenleTec.Modules.Entities.Tactic
{
    [Flags]
    public enum ETacticsSignalFlag
    {
        [EnumDescription("无标记")]
        None = 0x00,
        [EnumDescription("显示名称")]
        ShowName = 0x01,
        [EnumDescription("显示数量")]
        ShowTradeNum = 0x02,
        [EnumDescription("全部显示")]
        ShowAll = ShowName|ShowTradeNum
    }
}
