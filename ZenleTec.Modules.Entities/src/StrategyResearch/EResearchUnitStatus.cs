/*
 * Status of a research unit, each with a display label; only Prepare is given a value (0), so the
 * rest count up by position to RunError at 10, and appending keeps existing values.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.StrategyResearch
{
    public enum EResearchUnitStatus
    {
        [EnumDescription("配置中")]
        Prepare = 0,
        [EnumDescription("取消运行")]
        Cancel,
        [EnumDescription("等待运行")]
        Wait,
        [EnumDescription("行情数据加载中")]
        LoadingData,
        [EnumDescription("基础数据加载中")]
        BasicData,
        [EnumDescription("运行中")]
        Running,
        [EnumDescription("运行完成")]
        Finished,
        [EnumDescription("配置已变更")]
        ConfigChanged,
        [EnumDescription("重设中...")]
        ResetTargeting,
        [EnumDescription("数据申请出错")]
        DataError,    //数据申请出错
        [EnumDescription("运行出错")]
        RunError       //策略运行出错
    }
}
