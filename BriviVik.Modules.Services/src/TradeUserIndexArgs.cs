/*
 * Event arguments carrying one settable login ID in LogUserId.
 */
using torsafen;

namespace BriviVik.Modules.Services
{
    public class TradeUserIndexArgs: System.EventArgs
    {
        public NativeInterLoginId LogUserId { get; set; }
        public TradeUserIndexArgs() { }    
    }
}
