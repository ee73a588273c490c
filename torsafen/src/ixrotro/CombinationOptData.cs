/*
 * Public opaque 184-byte native C++ value, visible outside the assembly and
 * UnsafeValueType-checked.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 184)]
    [UnsafeValueType]
    [NativeCppClass]
    public unsafe struct CombinationOptData
    {
        // Fields
        private long nativeData;
    }
}
