/*
 * State filter as bit flags 1, 2, 4 and 8; values combine, so 3 shows running and paused together.
 */
using System;
using CyvaNix;

namespace ZenleTec.Modules.Entities.Trade
{
    [Flags]
    public enum EShowType
    {
        [EnumDescription("运行中")]
        Running = 0x0001,
        
        [EnumDescription("暂停中")]
        Paused = 0x0002,
        
        [EnumDescription("已撤销")]
        Canceled = 0x004,
        
        [EnumDescription("已完成")]
        Finished = 0x0008
    }
}
