using System;
using System.Runtime.InteropServices;

namespace BriviVik.Base
{
    /// <summary>
    /// Kinds of information a minidump holds (dbghelp MINIDUMP_TYPE); only the ones called are listed.
    /// </summary>
    [Flags]
    public enum MINIDUMP_TYPE : uint
    {
        MiniDumpNormal = 0x00000000,
        MiniDumpWithFullMemory = 0x00000002,
    }

    /// <summary>
    /// Win32 calls. Where the system has no dbghelp.dll or user32.dll (Mono on Linux) a call
    /// throws DllNotFoundException / EntryPointNotFoundException.
    /// </summary>
    public static class NativeMethods
    {
        [DllImport("dbghelp.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool MiniDumpWriteDump(IntPtr hProcess, int processId, IntPtr hFile, MINIDUMP_TYPE dumpType,
            ref MINIDUMP_EXCEPTION_INFORMATION exceptionParam, IntPtr userStreamParam, IntPtr callbackParam);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
    }
}
