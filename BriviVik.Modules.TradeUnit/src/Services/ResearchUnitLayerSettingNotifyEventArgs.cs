/*
 * Gives event handlers a research unit's layer settings and trade setting together. Handlers may
 * set IsCancel; ResearchUnit can also be replaced after construction.
 */
using System.Collections.Generic;
using torsafen;
using ZenleTec.Modules.Entities.StrategyResearch;

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// 研究室交易单元数据层操作的事件参数
    /// </summary>
    public class ResearchUnitLayerSettingNotifyEventArgs : System.EventArgs
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="researchUnit">研究室交易单元</param>
        /// <param name="listLayerSettingInfo">交易单元的数据层列表</param>
        /// <param name="nativeStrategyTradeSetting">交易单元交易设置</param>
        public ResearchUnitLayerSettingNotifyEventArgs(ResearchUnitModel researchUnit, List<NativeLayerSetting> listLayerSettingInfo, NativeStrategyTradeSetting nativeStrategyTradeSetting)
        {
            // IsCancel is not assigned here, so it starts at the bool default of false. The
            // settings list is the caller's reference, not a copy.
            ResearchUnit = researchUnit;
            LayerSettingInfoList = listLayerSettingInfo;
            StrategyTradeSetting = nativeStrategyTradeSetting;
        }

        /// <summary>
        /// 交易单元研究单元交易对象
        /// </summary>
        public ResearchUnitModel ResearchUnit { get; set; }

        /// <summary>
        /// 交易单元数据层列表
        /// </summary>
        public List<NativeLayerSetting> LayerSettingInfoList { get; private set; }

        /// <summary>
        /// 交易单元交易设置
        /// </summary>
        public NativeStrategyTradeSetting StrategyTradeSetting { get; private set; }

        /// <summary>
        /// 获取或设置是否取消操作
        /// </summary>
        public bool IsCancel { get; set; }
    }
}
