/*
 * Position owner: current unit 0, other unit 1, none 2.
 */
namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 品种的持仓状态
    /// </summary>
    public enum ETradeUnitGoodsPostionStatus
    {
        CurrentUnitOwner,
        OtherUnitOwner,
        None
    }
}
