/*
 * Opaque 512-byte sequential native C++ value with UnsafeValueType buffer-overrun checking
 * enabled.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 512)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct CombinationOptReport
    {
        // Fields
        private long nativeData;
    }
}
