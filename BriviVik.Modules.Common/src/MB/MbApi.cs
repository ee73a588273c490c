/*
 * Wraps native browser calls from node.dll and MiniBlinkPinvoke for hooking network responses,
 * converting native strings and reading a request's POST body. A body is read by calling
 * NetGetPostBody on a job, then GetBody on the result, then GetData on that element. Each step
 * copies a native struct into a managed value by marshaling.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace MB
{
    public static class MbApi
    {
        /// <summary>
        /// Native code calls this with the cdecl convention, and the delegate passed to
        /// wkeNetOnResponse must stay referenced from managed code for as long as native code can
        /// call it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate bool wkeNetResponseCallback(IntPtr webView, IntPtr param, IntPtr url, IntPtr job);
        
        [DllImport("node.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void wkeNetOnResponse(IntPtr webView, wkeNetResponseCallback callback, IntPtr param);

        /// <summary>
        /// These structs have no StructLayout attribute, so they use sequential layout, and their
        /// field order has to match the native structs.
        /// </summary>
        public struct wkeMemBuf
        {
            public int size;
            public IntPtr data;
            public int length;
        }
        public enum wkeHttpBodyElementType
        {
            wkeHttpBodyElementTypeData,
            wkeHttpBodyElementTypeFile
        }
        public struct wkePostBodyElement
        {
            public int size;
            public wkeHttpBodyElementType type;
            public IntPtr data;
            public string filePath;
            public long fileStart;
            public long fileLength;
        }
        public struct wkePostBodyElements
        {
            public int size;
            public IntPtr element;
            public int elementSize;
            public bool isDirty;
        }

        public static string NativePtrToString(this IntPtr message) =>
           MiniBlinkPinvoke.BlinkBrowserPInvoke.Utf8IntptrToString(MiniBlinkPinvoke.BlinkBrowserPInvoke.wkeGetString(message));

        public static string MarshalPtrToString(this IntPtr message) =>
            Marshal.PtrToStringAnsi(message);

        public static wkePostBodyElements NetGetPostBody(IntPtr job)
        {
            var xx = MiniBlinkPinvoke.BlinkBrowserPInvoke.wkeNetGetPostBody(job);
            return (wkePostBodyElements)Marshal.PtrToStructure(xx, typeof(wkePostBodyElements));
        }
        /// <summary>
        /// element points to an array of pointers; only the first one is read and dereferenced, so
        /// any further body elements are not returned.
        /// </summary>
        public static wkePostBodyElement GetBody(this wkePostBodyElements elements) =>
            (wkePostBodyElement)Marshal.PtrToStructure(
                (IntPtr)Marshal.PtrToStructure(elements.element, typeof(IntPtr)),
                typeof(wkePostBodyElement));

        public static string GetData(this wkePostBodyElement element)
        {
            // Copies length bytes from the buffer and decodes them as UTF-8, so a length of 0
            // yields an empty string.
            wkeMemBuf memBuf = (wkeMemBuf)Marshal.PtrToStructure(element.data, typeof(wkeMemBuf));
            byte[] buffer = new byte[memBuf.length];
            Marshal.Copy(memBuf.data, buffer, 0, memBuf.length);
            return Encoding.UTF8.GetString(buffer);
        }

        public static void XFinalize() =>
            MiniBlinkPinvoke.BlinkBrowserPInvoke.wkeFinalize();
    }

}
