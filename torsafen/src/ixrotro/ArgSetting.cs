/*
 * Holds a native C++ value in 144 opaque bytes; UnsafeValueType requests overrun checks.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 144)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct ArgSetting
    {
        // Fields
        private long nativeData;
    }
}
