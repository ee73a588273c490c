/*
 * Public opaque native C++ value; Size fixes 48 bytes though only one long is declared.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 48)]
    [NativeCppClass]
    public unsafe struct LayerReportSetting
    {
        // Fields
        private long nativeData;
    }
}
