/*
 * Opaque 208-byte sequential native C++ value; UnsafeValueType requests buffer-overrun checks.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace strategy.generator
{
    [StructLayout(LayoutKind.Sequential, Size = 208)]
    [UnsafeValueType]
    [NativeCppClass]
    internal unsafe struct RuleExtendProperty
    {
        // Fields
        private long nativeData;
    }
}
