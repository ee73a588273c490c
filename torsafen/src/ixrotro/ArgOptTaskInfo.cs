/*
 * Opaque 224-byte native C++ value; UnsafeValueType asks for buffer-overrun checks on its memory.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 224)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct ArgOptTaskInfo
    {
        // Fields
        private long nativeData;
    }
}
