/*
 * Holds a native C++ value in 216 opaque bytes, flagged UnsafeValueType for overrun checking.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 216)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct InstrumentInfoSetting
    {
        // Fields
        private long nativeData;
    }
}
