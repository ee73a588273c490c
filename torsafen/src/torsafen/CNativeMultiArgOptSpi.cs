/*
 * Opaque native C++ value; Size sets 16 bytes beyond its one long field.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace torsafen
{
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal unsafe struct CNativeMultiArgOptSpi
    {
        // Fields
        private long nativeData;
    }
}
