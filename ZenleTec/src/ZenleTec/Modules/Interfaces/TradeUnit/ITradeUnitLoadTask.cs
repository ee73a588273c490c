using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Interfaces.TradeUnit
{
    /// <summary>
    /// 交易单位装载任务的统一接口
    /// </summary>
    public interface ITradeUnitLoadTask
    {
        /// <summary>
        /// 当前任务是否被取消
        /// </summary>
        bool IsCancel { set; get; }

        /// <summary>
        /// 添加装载事件
        /// </summary>
        void EnqueueTradeUnitLoad(TradeUnitLoadEventArgs arg);

        /// <summary>
        /// 执行装载任务
        /// </summary>
        void Run();
    }
}
