/*
 * Opaque native C++ value; Size reserves 40 bytes, well beyond its one long field.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 40)]
    [NativeCppClass]
    internal unsafe struct MultiOptStatus
    {
        // Fields
        private long nativeData;
    }
}
