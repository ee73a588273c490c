/*
 * Holds a native C++ value in 64 opaque bytes, marked UnsafeValueType for overrun checks.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct CombinationOptSetting
    {
        // Fields
        private long nativeData;
    }
}
