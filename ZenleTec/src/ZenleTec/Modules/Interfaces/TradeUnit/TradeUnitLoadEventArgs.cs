/*
 * Event data for loading a trade unit: the unit to load, a local unit and the load action are all
 * fixed by the constructor. IsCancel is the only writable property; it starts false, and a handler
 * can set it to ask that the load be cancelled.
 */
using System;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Interfaces.TradeUnit
{
    /// <summary>
    /// 交易单元加载事件信息
    /// </summary>
    public class TradeUnitLoadEventArgs : EventArgs
    {     
        public TradeUnitLoadEventArgs(TradeUnitModel unit, TradeUnitModel localUnit, ITradeUnitLoadAction loadAction)
        {
            this.TradeUnit = unit;
            this.LocalUnit = localUnit;
            this.LoadAction = loadAction;
        }

        /// <summary>
        /// 要加载的交易单元
        /// </summary>
        public TradeUnitModel TradeUnit { get; private set; }

        /// <summary>
        /// 本地计算单元
        /// </summary>
        public TradeUnitModel LocalUnit { get; private set; }
        
        /// <summary>
        /// 加载的活动对象
        /// </summary>
        public ITradeUnitLoadAction LoadAction { get; private set; }

        /// <summary>
        /// 是否取消加载
        /// </summary>
        public bool IsCancel { get; set; }
    }
}
