/*
 * Opaque native C++ value whose Size reserves 128 bytes around one long.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace torsafen
{
    [StructLayout(LayoutKind.Sequential, Size = 128)]
    [NativeCppClass]
    internal unsafe struct CArgumentsOptimizeSpi
    {
        // Fields
        private long nativeData;
    }
}
