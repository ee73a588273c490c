/*
 * Opaque 48-byte native C++ value; UnsafeValueType requests buffer-overrun checks on its contents.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 48)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct LayerPosition
    {
        // Fields
        private long nativeData;
    }
}
