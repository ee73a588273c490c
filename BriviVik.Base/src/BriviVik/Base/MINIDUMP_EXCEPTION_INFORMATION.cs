/*
 * Mirrors the native minidump exception information layout with 4-byte packing; ClientPointers
 * marshals as a 4-byte Win32 BOOL.
 */
using System.Runtime.InteropServices;
using System;
using BriviVik.Common;
using System.Windows.Forms;

namespace BriviVik.Base
{
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct MINIDUMP_EXCEPTION_INFORMATION
    {
        public uint ThreadId;
        public IntPtr ExceptionPointers;
        [MarshalAs(UnmanagedType.Bool)]
        public bool ClientPointers;
    }
}
