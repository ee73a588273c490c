/*
 * Opaque 8-byte native C++ value whose declared Size equals its one long field.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct ArgOptimizeSpi
    {
        // Fields
        private long nativeData;
    }
}
