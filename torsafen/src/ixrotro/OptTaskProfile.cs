/*
 * Holds a native C++ value in 768 opaque bytes with UnsafeValueType overrun checks.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 768)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct OptTaskProfile
    {
        // Fields
        private long nativeData;
    }
}
