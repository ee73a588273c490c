/*
 * Implements IMobileServiceClr with no state. Dispose calls an empty Dispose(bool) and suppresses
 * finalization, and CTradeServiceClr creates the instance on first request.
 */
using System;


using brivivik;
using StandardLayouts;

namespace torsafen
{
    /// <summary>
    /// 移动端服务接口
    /// </summary>
    public partial class MobileServiceWrapper : IMobileServiceClr, IDisposable
    {
        public MobileServiceWrapper() { }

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
