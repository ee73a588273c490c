/*
 * Opaque 8-byte native C++ value, sized exactly to its one long.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace tbcommon
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct TBMutex
    {
        // Fields
        private long nativeData;
    }
}
