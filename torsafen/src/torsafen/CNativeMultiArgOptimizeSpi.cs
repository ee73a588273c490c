/*
 * Mirrors the single-run optimisation callbacks, with a task_id string first on each so a subclass
 * can tell tasks apart. onStatus takes a NativeMultiOptStatus in place of NativeCurrentOptInfo,
 * and onDataLayerInfo has no isLast flag.
 */
using System;
using System.Security;
using System.Collections.Generic;

namespace torsafen
{
    public class CNativeMultiArgOptimizeSpi : INativeBaseSpi
    {
        public virtual void onStatus(string task_id, NativeMultiOptStatus status){ }
        
        public virtual void onFilterData(string task_id, NativeOptimalResult result){ }
        
        public virtual void onReFilterData(string task_id, NativeOptimalParams optParams, Int64 filterCount) { }
        
        public virtual void onDataLayerInfo(string task_id, NativeDataLayerInfo[] layerInfos){ }
        
        public virtual void onLayerSetting(string task_id, List<NativeLayerSetting> layerSetting, NativeStrategyTradeSetting tradeSetting){ }
        
        public virtual void onKlineProgressUpdate(string task_id, ulong layerIndex, NativeCodeID codeId, NativeKlineDataInfo nativeklineDataInfo){ }

        public virtual void onMsg(string task_id, string msg) { }
    }
}
