/*
 * Contract for building a real-time capital unit model from its attributes, and for creating or
 * removing units.
 */
using ZenleTec.Modules.Entities.RealTime;

namespace ZenleTec.Modules.Interfaces.TradeUnit
{
    public interface ITradeRealTimeCapitalSerivce
    {
        RealTimeCapitalUnitModel LoadCapitalUnit(RealTimeCapitalAttribute realTimeCapitalAttribute);
        void CreateUnit();
        void RemoveUnit();
    }
}
