/*
 * Holds a native C++ value in 136 opaque bytes, marked UnsafeValueType for overrun checks.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 136)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct StrategyArgParam
    {
        // Fields
        private long nativeData;
    }
}
