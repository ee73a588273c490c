/*
 * Opaque native C++ value; Size, not its one field, sets 48 bytes.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 48)]
    [NativeCppClass]
    internal unsafe struct ReportSetting
    {
        // Fields
        private long nativeData;
    }
}
