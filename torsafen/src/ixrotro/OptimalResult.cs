/*
 * Holds a native C++ value in 224 sequential bytes, flagged UnsafeValueType for overrun checks.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 224)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct OptimalResult
    {
        // Fields
        private long nativeData;
    }
}
