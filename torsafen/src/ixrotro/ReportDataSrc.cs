/*
 * Opaque native C++ value whose Size reserves 96 bytes around its single long.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 96)]
    [NativeCppClass]
    internal unsafe struct ReportDataSrc
    {
        // Fields
        private long nativeData;
    }
}
