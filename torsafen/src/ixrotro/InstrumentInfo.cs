/*
 * Opaque 200-byte sequential native C++ value with UnsafeValueType buffer-overrun checks
 * requested.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 200)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct InstrumentInfo
    {
        // Fields
        private long nativeData;
    }
}
