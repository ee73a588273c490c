/*
 * Opaque 392-byte sequential block for a native C++ value; UnsafeValueType requests buffer-overrun
 * checks.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 392)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct ArgOptProfile
    {
        // Fields
        private long nativeData;
    }
}
