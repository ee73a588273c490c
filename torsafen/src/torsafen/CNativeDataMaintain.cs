/*
 * The constructor obtains the native data-maintenance engine from Module1.CreateDataMaintain, so
 * each instance holds its own engine pointer from construction on. Dispose calls Release through
 * Dispose(true) and then suppresses finalization.
 */
using System;
using brivivik;
using StandardLayouts;


namespace torsafen
{
    public partial class CNativeDataMaintain : IDisposable
    {
        unsafe private IDataMaintain* m_pDataMaintain;//数据维护引擎

        public unsafe CNativeDataMaintain()
        {
            m_pDataMaintain = Module1.CreateDataMaintain();
        }

        #region IDisposable 成员
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Release();
            }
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
