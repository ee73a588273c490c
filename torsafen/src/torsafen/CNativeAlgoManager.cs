/*
 * Wraps a native IAlgoManager pointer in a class whose Dispose forwards to an empty Dispose(bool)
 * and suppresses finalization.
 */
using System;

using brivivik;
using StandardLayouts;

namespace torsafen
{
    public partial class CNativeAlgoManager : IDisposable
    {
        unsafe private brivivik.IAlgoManager* m_algoManager;

        #region IDisposable 成员
        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            //释放托管资源
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
