/*
 * Provides empty, overridable callbacks for system events with a request id and error, for
 * category updates and for per-code property changes.
 */
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Generic;

namespace torsafen
{
    public class CNativeSystemEventSpi : INativeBaseSpi
    {
        public virtual void OnEvent(int reqId, NativeSystemEventType t, NativeError err){
        }
        public virtual void OnUpdateCodeProperty(List<NativeCategory> categories){
        }
        /// <summary>
        /// isInsert is marshalled as one byte.
        /// </summary>
        public virtual void OnUserCodePropertyChange(NativeCodeID codeId, [MarshalAs(UnmanagedType.U1)] bool isInsert){
        }
    }
}
