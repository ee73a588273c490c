/*
 * Wraps unmanaged memory in disposable objects that share the context_node_base base.
 * UnmanagedUnicodeString copies a managed string into an HGlobal block as UTF-16 and gives the
 * caller a char pointer into that block, which stays valid until Dispose runs. UnmanagedBuffer
 * keeps a raw byte pointer and passes it to Module1.uel when disposed. Both follow the
 * Dispose(bool) pattern, and the public Dispose suppresses finalization after Dispose(true)
 * returns.
 */
namespace msclr
{
    namespace interop
    {
        internal class UnmanagedBuffer : context_node_base, System.IDisposable
        {
            /// <summary>
            /// Raw unmanaged pointer, which the GC does not track.
            /// </summary>
            unsafe private sbyte* _ptr;

            unsafe private void FreeOnDispose()
            {
                Module1.uel((void*)_ptr);
            }

            unsafe private void FreeOnFinalize()
            {
                Module1.uel((void*)_ptr);
            }

            [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            unsafe protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                // Both branches pass _ptr to Module1.uel. The disposing flag only decides whether
                // that call is made inline or through FreeOnFinalize.
                if (disposing)
                {
                    Module1.uel((void*)_ptr);
                }
                else
                {
                    FreeOnFinalize();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                System.GC.SuppressFinalize(this);
            }
        }

        internal class UnmanagedUnicodeString : context_node_base, System.IDisposable
        {
            private System.IntPtr _ip;

            /// <summary>
            /// If _from_object is null, StringToHGlobalUni returns IntPtr.Zero. The caller's
            /// pointer is then set to null, and FreeHandle later skips the release.
            /// </summary>
            unsafe public UnmanagedUnicodeString(char** _to_object, string _from_object)
            {
                System.IntPtr ip = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(_from_object);
                this._ip = ip;
                *_to_object = (char*)this._ip.ToPointer();
            }
            private void Destroy()
            {
                FreeHandle();
            }
            private void FreeHandle()
            {
                if (_ip != System.IntPtr.Zero) System.Runtime.InteropServices.Marshal.FreeHGlobal(_ip);
            }

            [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    FreeHandle();
                }
                else
                {
                    FreeHandle();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                System.GC.SuppressFinalize(this);
            }
        }
    }
}
