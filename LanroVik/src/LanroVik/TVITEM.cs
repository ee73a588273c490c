using System.Runtime.InteropServices;

namespace LanroVik
{
    /// <summary>
    /// The Win32 TVITEM structure sent with TVM_SETITEM; the field order is the native one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct TVITEM
    {
        public int mask;
        public nint hItem;
        public int state;
        public int stateMask;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string lpszText;
        public int cchTextMax;
        public int iImage;
        public int iSelectedImage;
        public int cChildren;
        public nint lParam;
    }
}
