/*
 * Holds a native C++ value in 504 sequential bytes, with UnsafeValueType buffer-overrun checking
 * enabled.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 504)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct ArgOptSummaryReport
    {
        // Fields
        private long nativeData;
    }
}
