/*
 * Opaque 136-byte native C++ value, marked UnsafeValueType for buffer-overrun checks.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace strategy.generator
{
    [StructLayout(LayoutKind.Sequential, Size = 136)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct OrderLineSetting
    {
        // Fields
        private long nativeData;
    }
}
