/*
 * Declares a stateless disposable class whose Dispose calls an empty Dispose(bool) and then
 * suppresses finalization.
 */
using System;


using brivivik;
using StandardLayouts;

namespace torsafen
{
    public partial class CNativeOrderConfirm : IDisposable
    {
        public CNativeOrderConfirm() { }

        #region IDisposable 成员

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
