using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Interfaces.TradeUnit
{
    /// <summary>
    /// 交易单位装载任务中的执行方法接口
    /// </summary>
    public interface ITradeUnitLoadAction
    {
        /// <summary>
        /// 执行装载单位方法
        /// </summary>
        void DoLoad(TradeUnitModel unit, TradeUnitModel localUnit);
    }
}
