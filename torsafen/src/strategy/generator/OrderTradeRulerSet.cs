/*
 * Holds a native C++ value in 216 opaque bytes with UnsafeValueType overrun checking.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace strategy.generator
{
    [StructLayout(LayoutKind.Sequential, Size = 216)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct OrderTradeRulerSet
    {
        // Fields
        private long nativeData;
    }
}
