/*
 * Provides an empty, overridable callback for algo-order changes and their sub-order records.
 */
using System.Security;
using System.Collections.Generic;

namespace torsafen
{
    public class CNativeAlgoDataSpi : INativeBaseSpi
    {
        public virtual void OnAlgoOrderChg( NativeAlgoOrder algoOrder, List<NativeOrderRecord> subOrders){
        }
    }
}
