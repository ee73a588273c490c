/*
 * Provides overridable callbacks for position-monitor flushes, sync and check-point confirmation,
 * and outgoing messages.
 */
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Generic;

namespace torsafen
{
    public class CNativePositionMonitorSpi : INativeBaseSpi
    {
        public virtual void onAutoFlush(NativeMonitorPositionSummary summary){}
        
        /// <summary>
        /// destOrders is passed by ref, so an override may assign a new list that the caller then
        /// sees. The default leaves it untouched and returns false, as onCheckPointConfirm also
        /// does.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool onSyncConfirm(List<NativeMonitorOrder> srcOrders, ref List<NativeMonitorOrder> destOrders, [MarshalAs(UnmanagedType.U1)]bool hasRuleInvalid, List<string> errs){ return false; }
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool onCheckPointConfirm(List<NativeCheckPointSettingInfo> srcInfos, List<string> errs, ref List<NativeCheckPointSettingInfo> destInfos){ return false; }
        public virtual void onSendMsg(List<string> sendMsg, [MarshalAs(UnmanagedType.U1)]bool isAuto) { }


    }
}
