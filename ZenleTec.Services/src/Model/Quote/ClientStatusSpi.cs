/*
 * Listens for native client status reports and calls DisConnectDelegate only when the error number
 * equals -7 and a delegate is set; every other status is ignored.
 */
using torsafen;

namespace ZenleTec.Services.Model.Quote
{
    public class ClientStatusSpi : CNativeClientStatusSpi
    {
        private const int DisconnectClientNo = -7;

        public RspDisConnectDelegate DisConnectDelegate { get; set; }

        public delegate void RspDisConnectDelegate();

        public override void OnOnRspStatus(NativeError err)
        {
            if ((int)err.no == DisconnectClientNo && DisConnectDelegate != null)
            {
                DisConnectDelegate();
            }
        }
    }
}
