/*
 * Opaque 64-byte native C++ value; UnsafeValueType requests buffer-overrun checks on its memory.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct StrategyInfo
    {
        // Fields
        private long nativeData;
    }
}
