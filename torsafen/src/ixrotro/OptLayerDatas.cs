/*
 * Opaque native C++ value occupying 224 bytes set by Size, not by its field.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 224)]
    [NativeCppClass]
    internal unsafe struct OptLayerDatas
    {
        // Fields
        private long nativeData;
    }
}
