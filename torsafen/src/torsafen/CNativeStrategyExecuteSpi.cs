/*
 * Provides one empty, overridable load-progress callback with a status, a progress value and a
 * queue position.
 */
using System;
using System.Security;

namespace torsafen
{
    public class CNativeStrategyExecuteSpi : INativeBaseSpi
    {
        public virtual void onProgress(NativeLoadStatus status, Int32 progress, Int32 queuePos){
        }
    }
}
