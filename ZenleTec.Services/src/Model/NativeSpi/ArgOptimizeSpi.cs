/*
 * Relays native parameter-optimization callbacks into managed code by overriding the native SPI
 * base. Status, filter and re-filter results go to settable delegates. Data-layer counts, K-line
 * progress, layer settings and messages are raised as events with the EventArgs types from
 * OptimizeEventArgs. Each override first checks for a listener and does nothing when none is
 * attached, so callbacks that arrive before wiring are dropped.
 */
using System;
using System.Collections.Generic;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix;
using CyvaNix.Common;
using torsafen;

namespace ZenleTec.Services.Model.NativeSpi
{
    /// <summary>
    /// 参数优化 SPI
    /// </summary>
    public class ArgOptimizeSpi : CNativeArgOptimizeSpi
    {
        /// <summary>
        /// Assigning one of the delegate properties below replaces whatever was set before, whereas
        /// handlers are added to the events above with +=.
        /// </summary>
        public delegate void RspArgOptimizeStatusDelegate(NativeCurrentOptInfo optInfo);

        public delegate void RspOptimizedResultDelegate(NativeOptimalResult optimalResult);

        public delegate void RspOptimizedReFilterResultDelegate(NativeOptimalParams optimalParams, long filterCount);

        public event EventHandler<OptimizeDataLayerNotifyEventArgs> OptimizeDataLayerNotify;

        public event EventHandler<OptimizeLayerSettingNotifyEventArgs> OptimizeLayerSettingNotify;

        public event EventHandler<OptimizeLayerProgressNotifyEventArgs> OptimizeLayerProgressgNotify;

        public event EventHandler<OptimizeMsgEventArgs> OptimizeMsgNotify;

        #region 委托成员
        public RspArgOptimizeStatusDelegate ArgOptimizeStatusDelegate { get; set; }

        public RspOptimizedResultDelegate OptimizedResultDelegate { get; set; }

        public RspOptimizedReFilterResultDelegate OptimizedReFilterResultDelegate { get; set; }
        #endregion 委托成员

        #region SPI回调
        /// <summary>
        /// Forwards the native status to ArgOptimizeStatusDelegate; with no delegate set, the
        /// status is ignored.
        /// </summary>
        public override void onStatus(NativeCurrentOptInfo optInfo)
        {
            if (ArgOptimizeStatusDelegate != null)
            {
                ArgOptimizeStatusDelegate(optInfo);
            }
        }

        public override void onFilterData(NativeOptimalResult optimalResult)
        {
            if (OptimizedResultDelegate != null)
            {
                OptimizedResultDelegate(optimalResult);
            }
        }

        public override void onReFilterData(NativeOptimalParams optimalParams, long filterCount)
        {
            if (OptimizedReFilterResultDelegate != null)
            {
                OptimizedReFilterResultDelegate(optimalParams, filterCount);
            }
        }

        /// <summary>
        /// 回调周期参数数量及完成度（回调多次 每次回调都有一定数量的周期参数，回测到有参数为0时）
        /// </summary>
        /// <param name="nativeDataLayerInfos"></param>
        public override void onDataLayerInfo(NativeDataLayerInfo[] nativeDataLayerInfos, bool isLast)
        {
            // Only the final batch, marked by isLast, is forwarded; earlier batches are dropped,
            // and an empty final array raises no event.
            if (!isLast) return;
            if (OptimizeDataLayerNotify != null && nativeDataLayerInfos.Length > 0)
            {
                OptimizeDataLayerNotify(this, new OptimizeDataLayerNotifyEventArgs(nativeDataLayerInfos));
            }
        }

        public override void onKlineProgressUpdate(UInt64 layerIndex, NativeCodeID nativeCodeID, NativeKlineDataInfo nativeKlineDataInfo)
        {
            if (OptimizeLayerProgressgNotify != null)
            {
                // The UInt64 layer index is narrowed to int for the event; in an unchecked
                // context, an index above int.MaxValue would wrap.
                OptimizeLayerProgressgNotify(this, new OptimizeLayerProgressNotifyEventArgs((int)layerIndex,
                nativeKlineDataInfo));
            }
        }

        /// <summary>
        /// 周期参数回调 & 交易参数回调
        /// </summary>
        /// <param name="layerSetting"></param>
        /// <param name="tradeSetting"></param>
        public override void onLayerSetting(List<NativeLayerSetting> layerSetting, NativeStrategyTradeSetting tradeSetting)
        {
            //在这里将消息汇报给上层程序
            if (OptimizeLayerSettingNotify != null)
            {
                // The native list object is passed on as it is, whereas
                // OptimizeDataLayerNotifyEventArgs builds a new list of its own from its array.
                OptimizeLayerSettingNotify(this, new OptimizeLayerSettingNotifyEventArgs()
                {
                    LayerSettingInfoList = layerSetting,
                    StrategyTradeSetting = tradeSetting,
                });
            }
        }

        public override void onMsg(string msg)
        {
            if (OptimizeMsgNotify != null)
            {
                // Each message becomes its own OptimizeMsgEventArgs instance.
                OptimizeMsgNotify(this, new OptimizeMsgEventArgs()
                {
                    Msg = msg,
                });
            }
        }
        #endregion
    }
}
