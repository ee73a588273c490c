/*
 * Provides empty, overridable callbacks for trade units, each taking an int id first. Several
 * repeat CNativeTradeSolutionObserver callbacks such as OnOrder, OnLayerSetting,
 * OnStrategyTBPlotItem, OnAccountBindInfo and OnShowDialog, with that id added. OnInventOrder and
 * OnActualOrder each pass a NativeOrderRecord.
 */
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace torsafen
{
    public class CNativeTradeUnitSetSpi : INativeBaseSpi
    {
        public virtual void OnData(int id, NativeTradeUnitData data){ }

        public virtual void OnStatusUpdate(int id, NativeAutoTradeStatus status) { }

        public virtual void OnOrder(int id, NativeOrderReq orderInfo, NativeAutoTradeAlgoSettingInfo algoSetting){ }

        /// <summary>
        /// rerun is marshalled as one byte.
        /// </summary>
        public virtual void OnLayerSetting(int id, List<NativeLayerSetting> layerSetting, NativeStrategyTradeSetting tradeSetting, [MarshalAs(UnmanagedType.U1)]bool rerun){ }

        public virtual void OnStrategyTBPlotItem(int id, NativeTBPlotRedirect redirect, Dictionary<string, List<NativeTBPlotItem>> plotItems){ }

        public virtual void OnInventOrder(int id, NativeOrderRecord order){ }

        public virtual void OnActualOrder(int id, NativeOrderRecord order){ }

        public virtual void OnAccountBindInfo(int id, NativeTradeAccountBindingInfo[] infos) { }

        public virtual void OnShowDialog(int id, NativeShowDialogProperty property) { }

    }
}
