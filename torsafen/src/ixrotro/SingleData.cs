/*
 * Opaque native C++ value occupying 136 bytes fixed by Size.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 136)]
    [NativeCppClass]
    internal unsafe struct SingleData
    {
        // Fields
        private long nativeData;
    }
}
