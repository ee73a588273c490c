/*
 * Carries a research unit and the native data-layer info list for it to event handlers. IsCancel
 * starts false and can be set by handlers.
 */
using System.Collections.Generic;
using torsafen;
using ZenleTec.Modules.Entities.StrategyResearch;

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// 研究室交易单元数据层行式更改的事件参数
    /// </summary>
    public class ResearchUnitDataLayerNotifyEventArgs:System.EventArgs
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="researchUnit">研究室交易单元</param>
        /// <param name="listDataLayerInfo">交易单元的了数据层模型列</param>
        public ResearchUnitDataLayerNotifyEventArgs(ResearchUnitModel researchUnit, List<NativeDataLayerInfo> listDataLayerInfo)
        {
            // ResearchUnit can be replaced later, but the layer list is fixed at construction. It
            // stores the caller's list reference, so later changes to that list remain visible
            // through it.
            ResearchUnit = researchUnit;
            DataLayerInfoList = listDataLayerInfo;
            IsCancel = false;
        }

        /// <summary>
        /// 交易单元研究单元交易对象
        /// </summary>
        public ResearchUnitModel ResearchUnit { get; set; }

        /// <summary>
        /// 交易单元数据层模型列表
        /// </summary>
        public List<NativeDataLayerInfo> DataLayerInfoList { get; private set; }

        /// <summary>
        /// 获取或设置是否取消操作
        /// </summary>
        public bool IsCancel { get; set; }
    }
}
