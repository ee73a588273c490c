/*
 * Run states of an algorithm: None at 0, then Running, Pause, Canceled, Finished and Deleted at 1
 * to 5 by position.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Trade
{
    public enum EAlgorithmRunState
    {
        [EnumDescription("无")]
        None = 0,
        [EnumDescription("运行中")]
        Running,
        [EnumDescription("暂停中")]
        Pause,
        [EnumDescription("已撤销")]
        Canceled,
        [EnumDescription("已完成")]
        Finished,
        [EnumDescription("已删除")]
        Deleted
    }
}
