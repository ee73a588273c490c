/*
 * Opaque 504-byte native C++ value; UnsafeValueType requests buffer-overrun checks on its memory.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace torsafen
{
    [StructLayout(LayoutKind.Sequential, Size = 504)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct CReportDataSrc
    {
        // Fields
        private long nativeData;
    }
}
