/*
 * Opaque 128-byte native C++ value; UnsafeValueType asks for buffer-overrun checks on it.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 128)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct SolutionNameModify
    {
        // Fields
        private long nativeData;
    }
}
