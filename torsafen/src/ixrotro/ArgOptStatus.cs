/*
 * Opaque 160-byte sequential native C++ value, flagged UnsafeValueType so the runtime checks
 * buffer overruns.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 160)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct ArgOptStatus
    {
        // Fields
        private long nativeData;
    }
}
