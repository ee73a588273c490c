/*
 * Opaque native C++ value; Size, not its single field, sets 112 bytes.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 112)]
    [NativeCppClass]
    internal unsafe struct TradeSlnSetting
    {
        // Fields
        private long nativeData;
    }
}
