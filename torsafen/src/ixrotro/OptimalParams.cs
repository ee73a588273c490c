/*
 * Opaque 488-byte native C++ value; UnsafeValueType requests buffer-overrun checks on its memory.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 488)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct OptimalParams
    {
        // Fields
        private long nativeData;
    }
}
