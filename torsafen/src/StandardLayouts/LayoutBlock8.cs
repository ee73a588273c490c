/*
 * Mirrors an 8-byte native layout filled entirely by one Int64 field; AssignFrom takes target and
 * source pointers, but its body only calls Module1.__std_terminate and reads neither pointer.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Concurrent;
using System.Security;
using System.Security.Permissions;

namespace StandardLayouts
{
    #region Interface: BASE
    [StructLayout( LayoutKind.Sequential, Size = 8 )]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal unsafe struct LayoutBlock8
    {
        private Int64
            _Tidy;

        [System.Runtime.CompilerServices.SpecialName]
        public static void AssignFrom(LayoutBlock8* target, LayoutBlock8* source)
        {
            Module1.__std_terminate();
        }
    }
    #endregion
}
