/*
 * Contract for objects holding a chart's market data range settings and its goods data settings,
 * both settable.
 */
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;

namespace ZenleTec.Modules.Entities.Tactic
{
    /// <summary>
    /// 行情数据设置接口
    /// </summary>
    public interface IKChartDataRangeSetting
    {

        DataRangeSetting DataRangeSetting { get; set; }//行情数据
        KChartGoodsDataSetting KChartGoodsDataSetting { get; set; }//数据设置
    }
}
