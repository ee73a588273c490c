/*
 * Opaque 56-byte native C++ value with UnsafeValueType buffer-overrun checking enabled.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 56)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct TaskInfo
    {
        // Fields
        private long nativeData;
    }
}
