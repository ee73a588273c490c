/*
 * Opaque 48-byte native C++ value, flagged UnsafeValueType so buffer overruns are checked.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace torsafen
{
    [StructLayout(LayoutKind.Sequential, Size = 48)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct CCompilerSpi
    {
        // Fields
        private long nativeData;
    }
}
