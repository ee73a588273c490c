using CyvaNix;

//参数应用到图表的范围
namespace ZenleTec.Modules.Entities.Rpt
{
    /// <summary>
    /// Sets how much of an optimization result is written back to a chart. The values are
    /// bit-sized, but there is no Flags attribute and no combined member, so treat them as separate
    /// choices.
    /// </summary>
    public enum EApplyParamtersToChart
    {
        /// <summary>
        /// 不应用参数到图表
        /// </summary>
        [EnumDescription("不应用参数到图表")]
        None = 0x00,

        /// <summary>
        /// 应用所有的参数到图表
        /// </summary>
        [EnumDescription("应用所有参数到图表")]
        AllParamters = 0x01,

        /// <summary>
        /// 仅应用优化参数到图表
        /// </summary>
        [EnumDescription("仅应用优化参数到图表")]
        OnlyOptimizeParamters = 0x02
    }
}
