/*
 * Wraps a research unit together with the progress event arguments raised by the optimise data
 * interface, so handlers get both. IsCancel starts false and can be set by handlers.
 */
using ZenleTec.Modules.Entities.StrategyResearch;
using ZenleTec.Services.Model.NativeSpi;

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// 研究室交易单元数据层操作的事件参数
    /// </summary>
    public class ResearchUnitLayerProgressNotifyEventArgs:System.EventArgs
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="researchUnit">研究室交易单元</param>
        /// <param name="layerProgressNotifyEventArgs">数据接口事件操作参数</param>
        public ResearchUnitLayerProgressNotifyEventArgs(ResearchUnitModel researchUnit, OptimizeLayerProgressNotifyEventArgs layerProgressNotifyEventArgs)
        {
            // The wrapped progress arguments are fixed after construction, while ResearchUnit and
            // IsCancel stay settable.
            ResearchUnit = researchUnit;
            LayerProgressNotifyEventArgs = layerProgressNotifyEventArgs;
            IsCancel = false;
        }


        /// <summary>
        /// 交易单元研究单元交易对象
        /// </summary>
        public ResearchUnitModel ResearchUnit { get; set; }

        /// <summary>
        /// 数据接口事件操作参数
        /// </summary>
        public OptimizeLayerProgressNotifyEventArgs LayerProgressNotifyEventArgs { get; private set; }

        /// <summary>
        /// 获取或设置是否取消操作
        /// </summary>
        public bool IsCancel { get; set; }

    }
}
