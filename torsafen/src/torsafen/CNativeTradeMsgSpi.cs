/*
 * Provides empty, overridable callbacks for account status and account errors, each keyed by a
 * NativeAccountID.
 */
using System.Security;

namespace torsafen
{
    public class CNativeTradeMsgSpi : INativeBaseSpi
    {
        public virtual void OnRspStatus(NativeAccountID id,NativeAccountStatusInfo status){
        }
        public virtual void OnRspError(NativeAccountID id,NativeError err){
        }
    }
}
