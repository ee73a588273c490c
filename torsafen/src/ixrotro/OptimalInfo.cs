/*
 * Opaque native C++ value; Size sets 56 bytes beyond its single long.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 56)]
    [NativeCppClass]
    internal unsafe struct OptimalInfo
    {
        // Fields
        private long nativeData;
    }
}
