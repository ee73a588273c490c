/*
 * Creates real-time capital curve units and keeps each one registered in a dictionary until it is
 * removed. Callers get a unit from AppendRealTimeCapitalUnit and later pass the same instance back
 * to RemoveRTCapitalUnit.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.RealTime;

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// 实时资金曲线管理类
    /// </summary>
    public class RealTimeCapitalUnitManager
    {
        /// <summary>
        /// Works as a set of live units: every value stored is true, so only the keys matter.
        /// </summary>
        Dictionary<RealTimeCapitalUnitModel, bool> htRealTimeCapitalUnit = new Dictionary<RealTimeCapitalUnitModel, bool>();
        /// <summary>
        /// 获取资金明细数据
        /// </summary>
        /// <returns></returns>
        public RealTimeCapitalUnitModel AppendRealTimeCapitalUnit()
        {
            RealTimeCapitalUnitModel realTimeCapitalUnit = new RealTimeCapitalUnitModel();
            htRealTimeCapitalUnit.Add(realTimeCapitalUnit,true);
            return realTimeCapitalUnit;
        }

        /// <summary>
        /// 移除资金明细数据
        /// </summary>
        /// <param name="realTimeCapitalUnit"></param>
        public void RemoveRTCapitalUnit(RealTimeCapitalUnitModel realTimeCapitalUnit)
        {
            // Removing a unit that is not registered does nothing, while a null argument makes
            // Dictionary throw ArgumentNullException.
            htRealTimeCapitalUnit.Remove(realTimeCapitalUnit);
        }
    }
}
