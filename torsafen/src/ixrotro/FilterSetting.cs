/*
 * Opaque 72-byte native C++ value; UnsafeValueType asks the runtime for buffer-overrun checks.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 72)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct FilterSetting
    {
        // Fields
        private long nativeData;
    }
}
