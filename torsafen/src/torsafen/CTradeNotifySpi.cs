/*
 * Opaque native C++ value; Size sets 32 bytes though only one long is declared.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace torsafen
{
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal unsafe struct CTradeNotifySpi
    {
        // Fields
        private long nativeData;
    }
}
