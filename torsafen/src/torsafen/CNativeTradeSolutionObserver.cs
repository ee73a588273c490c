/*
 * Provides overridable callbacks for a trade solution. They cover K-line data and progress,
 * strategy signals, commentary, prints and plot items, auto-trade status, resets, layer settings,
 * orders, account bindings and dialogs. Many take a UInt64 layerIndex first, and the nested
 * dictionaries are keyed first by an Int64. Every method except ReadLayerVisible has an empty
 * body, and the class declares no base class.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Generic;

namespace torsafen
{
    public class CNativeTradeSolutionObserver
    {
        public virtual void OnKlineDataUpdate(UInt64 layerIndex,NativeCodeID codeId,UInt32 term,Int32 flags,NativeKLineData[] klines,UInt64 nBar){
        }
        public virtual void OnKlineProgressUpdate(UInt64 layerIndex,NativeCodeID codeId,NativeKlineDataInfo nativeklineDataInfo){
        }
        public virtual void OnStrategyTradeSignal(UInt64 layerIndex,Dictionary<Int64,NativeTradeSignal[]> tradeSignals){
        }
        public virtual void OnStrategyCommentary(UInt64 layerIndex, Dictionary<Int64,Dictionary<string, string[]>> commentarys){
        }
        /// <summary>
        /// Unlike the other strategy-output callbacks, this one carries no layerIndex.
        /// </summary>
        public virtual void OnStrategyPrint(Dictionary<Int64,Dictionary<string, string[]>> prints){
        }
        public virtual void OnStrategyPlotItem(UInt64 layerIndex, Dictionary<Int64,Dictionary<string, Dictionary<string, NativePlotItem>>> plotItems){
        }
        public virtual void OnStrategyPlotKline(UInt64 layerIndex, Dictionary<string, NativeKLineData[]> plotKlines){
        }
        public virtual void OnStrategyTBPlotItem(UInt64 layerIndex, NativeTBPlotRedirect redirect, Dictionary<string, List<NativeTBPlotItem>> plotItems){
        }
        public virtual void OnAutoStrategyTradeStatus(NativeAutoTradeStatus status){
        }
        /// <summary>
        /// Takes no layer, while ReSetCodeSeqData below takes one.
        /// </summary>
        public virtual void ReSetStrategyData(){
        }
        public virtual void ReSetCodeSeqData(UInt64 layerIndex){
        }
        /// <summary>
        /// By default, every layer is reported as visible.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool ReadLayerVisible(UInt64 layerIndex) { return true; }
        /// <summary>
        /// rerun is marshalled as one byte.
        /// </summary>
        public virtual void OnLayerSetting(List<NativeLayerSetting> layerSetting, NativeStrategyTradeSetting tradeSetting, [MarshalAs(UnmanagedType.U1)]bool rerun ){
        }
        
        public virtual void OnOrder(NativeOrderReq orderInfo, NativeAutoTradeAlgoSettingInfo algoSetting){
        }
        
        public virtual void OnAccountBindInfo(NativeTradeAccountBindingInfo[] infos){
        }

        public virtual void OnShowDialog(NativeShowDialogProperty propery) {
        }
    }
}
