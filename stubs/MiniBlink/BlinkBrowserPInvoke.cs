// Stand-in for MiniBlinkPinvoke.BlinkBrowserPInvoke (the native MiniBlink entry points). There is
// no native browser here: strings are plain UTF-8 buffers and no network job ever carries data.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace MiniBlinkPinvoke
{
    public static class BlinkBrowserPInvoke
    {
        /// <summary>Nothing native was started, so there is nothing to shut down.</summary>
        public static void wkeFinalize()
        {
        }

        /// <summary>A string handle is already the pointer to its UTF-8 bytes.</summary>
        public static IntPtr wkeGetString(IntPtr str)
        {
            return str;
        }

        /// <summary>Reads a zero-terminated UTF-8 string; a null pointer gives an empty string.</summary>
        public static string Utf8IntptrToString(IntPtr ptr)
        {
            if (ptr == IntPtr.Zero)
            {
                return string.Empty;
            }
            int len = 0;
            while (Marshal.ReadByte(ptr, len) != 0)
            {
                len++;
            }
            var bytes = new byte[len];
            Marshal.Copy(ptr, bytes, 0, len);
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>No response headers exist without a browser: always a null pointer.</summary>
        public static IntPtr wkeNetGetHTTPHeaderFieldFromResponse(IntPtr job, string name)
        {
            return IntPtr.Zero;
        }

        /// <summary>No request bodies exist without a browser: always a null pointer.</summary>
        public static IntPtr wkeNetGetPostBody(IntPtr job)
        {
            return IntPtr.Zero;
        }
    }
}
