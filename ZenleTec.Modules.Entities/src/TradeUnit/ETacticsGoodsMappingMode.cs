/*
 * Mapping codes 0 to 3: off, a specified contract, the main contract, or the secondary main
 * contract.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    //订阅D0主力 次主力时的下单方式  默认方式 使用交易品种下单
    public enum ETacticsGoodsMappingMode
    {
        [EnumDescription("不启用")]
        None =0,
        [EnumDescription("指定合约")]
        D0ToGoods = 1,
        [EnumDescription("主力合约")]
        D0ToMain = 2,
        [EnumDescription("D0->次主力合约")]
        D0ToSecMain = 3
    }
}
