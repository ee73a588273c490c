/*
 * Public opaque native C++ value; Size fixes 104 bytes though one long is declared.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 104)]
    [NativeCppClass]
    public unsafe struct PersistReports
    {
        // Fields
        private long nativeData;
    }
}
