/*
 * Provides empty, overridable callbacks for position, quote and auto-trade status updates, each
 * tagged with a solutionID.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace torsafen
{
    public class CNativeNoChartSpi : INativeBaseSpi
    {
        public virtual void OnPositionUpdate(int solutionID, NativeNoChartPosition instrumentPosition, string strategyName, NativeNoChartPosition strategyPosition){
        }
        
        public virtual void OnQuoteUpdate(int solutionID, NativeNoChartQuote quote){
        }
        
        /// <summary>
        /// status is marshalled as a single byte.
        /// </summary>
        public virtual void OnAutoTradeStatusUpdate(int solutionID, [MarshalAs(UnmanagedType.U1)]bool status){ }
    }
}
