/*
 * Opaque native C++ value; Size reserves 16 bytes though one long is declared.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace strategy.generator
{
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal unsafe struct OrderLinePos
    {
        // Fields
        private long nativeData;
    }
}
