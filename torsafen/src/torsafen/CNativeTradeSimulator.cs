/*
 * Implements disposal so that an explicit Dispose call runs ReleaseNative, alongside a native
 * block pointer and an integer id.
 */
using System;
using System.Runtime.InteropServices;
using StandardLayouts;

namespace torsafen
{
    public partial class CNativeTradeSimulator : IDisposable
    {
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // ReleaseNative runs only when disposing is true, so a call with false releases
            // nothing here.
            if (disposing)
            {
                this.ReleaseNative();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private unsafe LayoutBlock55* m_spi;
        private int m_spiId;
    }
}
