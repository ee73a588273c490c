/*
 * Mirrors a 96-byte native object whose first 8 bytes hold the Int64 field _m_pVTable, leaving the
 * other 88 bytes without managed fields. CopyFrom and Destroy work only through pointers, passing
 * them to Module1.qux and Module1.quw respectively.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Concurrent;
using System.Security;
using System.Security.Permissions;

namespace brivivik
{
    #region Interface: PROGRAM
    [StructLayout( LayoutKind.Sequential, Size = 96 )]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal unsafe struct IConfigFileData
    {
        private Int64
            _m_pVTable;

        [System.Runtime.CompilerServices.SpecialName]
        public static void CopyFrom(IConfigFileData* target, IConfigFileData* source)
        {
            Module1.qux(target, source);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public static void Destroy(IConfigFileData* target)
        {
            Module1.quw(target);
        }
    }
    #endregion
}
