/*
 * Two chart options written as hex codes, KChart 0 and NChart 1.
 */
namespace ZenleTec.Modules.Entities.Rpt
{
    public enum ETacticsOptimizeType
    {
        KChart = 0x00000000,       //实时优化后增加K线图表                    
        NChart = 0x00000001        //自动添加策略的时候，不增加K线表
    }
}
