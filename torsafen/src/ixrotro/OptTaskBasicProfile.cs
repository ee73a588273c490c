/*
 * Opaque 264-byte sequential native C++ value, marked UnsafeValueType for buffer-overrun checking.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 264)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct OptTaskBasicProfile
    {
        // Fields
        private long nativeData;
    }
}
