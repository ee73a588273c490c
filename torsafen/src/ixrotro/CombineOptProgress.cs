/*
 * Opaque native C++ value; Size, not its one 8-byte field, fixes 16 bytes.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal unsafe struct CombineOptProgress
    {
        // Fields
        private long nativeData;
    }
}
