/*
 * Opaque 8-byte native C++ value, sized exactly to its single long field.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct BatchArgOptimizeSpi
    {
        // Fields
        private long nativeData;
    }
}
