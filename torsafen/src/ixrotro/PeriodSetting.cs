/*
 * Opaque 32-byte native C++ value with UnsafeValueType buffer-overrun checking requested.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct PeriodSetting
    {
        // Fields
        private long nativeData;
    }
}
