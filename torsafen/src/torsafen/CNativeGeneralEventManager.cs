/*
 * Releases native resources through the standard dispose pattern. Dispose() runs Dispose(true),
 * which calls unm, and then suppresses finalization. Dispose(false) does no work.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace torsafen
{
    public partial class CNativeGeneralEventManager : IDisposable
    {
        unsafe private StandardLayouts.LayoutBlock71* m_Spi;

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean disposing)
        {
            if (disposing)
                unm();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
