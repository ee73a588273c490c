/*
 * Lists the callbacks of an optimisation run as empty virtual methods. A subclass overrides the
 * ones it needs, and the rest do nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Generic;

namespace torsafen
{
    public class CNativeArgOptimizeSpi : INativeBaseSpi
    {
        public virtual void onStatus(NativeCurrentOptInfo optInfo){}

        public virtual void onFilterData(NativeOptimalResult result){ }

        public virtual void onReFilterData(NativeOptimalParams optParams, Int64 filterCount) { }

        /// <summary>
        /// isLast is marshalled as a single byte, one for true and zero for false.
        /// </summary>
        public virtual void onDataLayerInfo(NativeDataLayerInfo[] layerInfos, [MarshalAs(UnmanagedType.U1)]bool isLast){ }

        public virtual void onLayerSetting(List<NativeLayerSetting> layerSetting, NativeStrategyTradeSetting tradeSetting){ }
        

        public virtual void onKlineProgressUpdate(ulong layerIndex, NativeCodeID codeId, NativeKlineDataInfo nativeklineDataInfo){ }
        
        public virtual void onMsg(string msg){}
    }
}
