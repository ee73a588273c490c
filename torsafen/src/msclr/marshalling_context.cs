/*
 * Keeps a list of objects whose release is tied to one marshal_context. Disposing the context
 * walks _clean_up_list from head to tail and calls Dispose on each entry that implements
 * IDisposable. Null entries and entries of other types are passed over.
 */
using System.Collections.Generic;

namespace msclr
{
    namespace interop
    {
        internal class context_node_base
        {
            /// <summary>
            /// This is a single static, writable field, so one assignment changes the value seen
            /// through every derived node type.
            /// </summary>
            public static bool _Needs_Context = true;
        }

        internal class marshal_context : System.IDisposable
        {
            private void ReleaseAll()
            {
                foreach (var x in _clean_up_list)
                {
                    (x as System.IDisposable)?.Dispose();
                }
            }

            protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    ReleaseAll();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                System.GC.SuppressFinalize(this);
            }

            internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();
        }
    }
}
