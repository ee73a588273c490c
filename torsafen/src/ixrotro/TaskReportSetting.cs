/*
 * Opaque 80-byte native C++ value; UnsafeValueType asks the runtime for buffer-overrun checks.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 80)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct TaskReportSetting
    {
        // Fields
        private long nativeData;
    }
}
