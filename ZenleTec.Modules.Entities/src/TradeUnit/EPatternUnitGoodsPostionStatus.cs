/*
 * Who holds a goods position: this unit 0, another unit 1, none 2.
 */
namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 品种的持仓状态
    /// </summary>
    public enum EPatternUnitGoodsPostionStatus
    {
        CurrentUnitOwner,
        OtherUnitOwner,
        None
    }
}
