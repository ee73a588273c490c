/*
 * EventArgs types for the optimization notices that ArgOptimizeSpi raises: data-layer info, K-line
 * progress per layer, layer and trade settings, and text messages.
 */
using System;
using System.Collections.Generic;
using torsafen;

namespace ZenleTec.Services.Model.NativeSpi
{
    /// <summary>
    /// 周期参数数量通知
    /// </summary>
    public class OptimizeDataLayerNotifyEventArgs : EventArgs
    {
        public OptimizeDataLayerNotifyEventArgs(NativeDataLayerInfo[] nativeDataLayerInfos)
        {
            // Builds a new list from the native array, so handlers can change the list without
            // touching the array; a null array would make AddRange throw ArgumentNullException.
            DataLayerInfoList = new List<NativeDataLayerInfo>();
            DataLayerInfoList.AddRange(nativeDataLayerInfos);
        }

        public List<NativeDataLayerInfo> DataLayerInfoList { get; set; }
    }

    /// <summary>
    /// 周期数据进度通知
    /// </summary>
    public class OptimizeLayerProgressNotifyEventArgs : EventArgs
    {
        public OptimizeLayerProgressNotifyEventArgs(int layerIndex, NativeKlineDataInfo nativeKlineDataInfo)
        {
            LayerIndex = layerIndex;
            KLineDataInfo = nativeKlineDataInfo;
        }

        /// <summary>
        /// Set from the native UInt64 index after it is narrowed to int.
        /// </summary>
        public int LayerIndex { get; set; }

        public NativeKlineDataInfo KLineDataInfo { get; set; }
    }

    /// <summary>
    /// 周期参数及交易参数通知
    /// </summary>
    public class OptimizeLayerSettingNotifyEventArgs : EventArgs
    {
        public List<NativeLayerSetting> LayerSettingInfoList { get; set; }

        public NativeStrategyTradeSetting StrategyTradeSetting { get; set; }
    }

    /// <summary>
    /// 优化消息通知
    /// </summary>
    public class OptimizeMsgEventArgs : EventArgs
    {
        public string Msg { get; set; }
    }
}
