/*
 * Holds a native C++ value as an opaque 64-byte sequential block.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    [NativeCppClass]
    internal unsafe struct ArgNumeric
    {
        // Fields
        private long nativeData;
    }
}
