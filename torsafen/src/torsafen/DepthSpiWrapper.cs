/*
 * Opaque native C++ value whose Size fixes 16 bytes beyond its single long.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace torsafen
{
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal unsafe struct DepthSpiWrapper
    {
        // Fields
        private long nativeData;
    }
}
