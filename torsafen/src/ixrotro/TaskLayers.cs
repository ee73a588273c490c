/*
 * Holds a native C++ value in 56 opaque bytes, UnsafeValueType-checked for overruns.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ixrotro
{
    [StructLayout(LayoutKind.Sequential, Size = 56)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct TaskLayers
    {
        // Fields
        private long nativeData;
    }
}
