/*
 * Opaque native C++ value whose Size fixes 24 bytes beyond its single long.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace torsafen
{
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal unsafe struct CSimuDataSpi
    {
        // Fields
        private long nativeData;
    }
}
