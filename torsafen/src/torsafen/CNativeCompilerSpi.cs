/*
 * Provides empty, overridable callbacks for tip text, compiler messages, per-strategy compile
 * status and a skipped-strategy count.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace torsafen
{
    public class CNativeCompilerSpi : INativeBaseSpi
    {
        public virtual void onTipChanged(string tip){}
        public virtual void onMsgListFetched(NativeCompilerError msgs){}
        /// <summary>
        /// isCompiled crosses into native code as a one-byte value.
        /// </summary>
        public virtual void onStatusChanged(CNativeStrategyKey key, [MarshalAs(UnmanagedType.U1)]bool isCompiled){}

        public virtual void onSkipStrategys(UInt64 num){ }

    }
}
