/*
 * Opaque native C++ value whose Size reserves 32 bytes beyond its single long.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal unsafe struct DataLayerInfo
    {
        // Fields
        private long nativeData;
    }
}
