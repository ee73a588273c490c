using System;
using System.Runtime.InteropServices;

namespace torsafen
{
    /// <summary>
    /// 持仓监控
    /// </summary>
    public partial class CNativePositionMonitor: IDisposable
    {
        /// <summary>
        /// Native pointer with no managed ownership tracking; it is set only in the constructor.
        /// </summary>
        unsafe private brivivik.IPositionMonitor * m_pPositionMonitor;
        #region 构造与析构
        public unsafe CNativePositionMonitor()
        {
            m_pPositionMonitor = null;
            // This check always passes because the field was cleared on the line above, so the
            // pointer always comes from Module1.CreatePositionMonitor.
            if (m_pPositionMonitor == null)
            {
                m_pPositionMonitor = Module1.CreatePositionMonitor();
            }

        }

        /// <summary>
        /// The body is empty, so disposing this class neither touches nor clears
        /// m_pPositionMonitor.
        /// </summary>
        protected unsafe virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
        }




        /// <summary>
        /// The class declares no finalizer, so SuppressFinalize only matters for subclasses that
        /// add one.
        /// </summary>
        public  void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion

        private void OnMessage()
        {
        }
    }
    
}
