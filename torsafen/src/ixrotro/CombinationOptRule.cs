/*
 * Public 104-byte opaque native C++ value, usable outside the assembly, with UnsafeValueType
 * checks.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 104)]
    [UnsafeValueType]
    [NativeCppClass]
    public unsafe struct CombinationOptRule
    {
        // Fields
        private long nativeData;
    }
}
