/*
 * Holds one empty, overridable callback that receives a NativeError status.
 */
using System.Security;

namespace torsafen
{
    public class CNativeClientStatusSpi : INativeBaseSpi
    {
        public virtual void OnOnRspStatus(NativeError err){
        }
    }
}
