/*
 * Disposable wrapper holding a pointer to a StandardLayouts.LayoutBlock85 block. Dispose() runs
 * Dispose(true), which calls xmn, then suppresses finalization; a call with disposing set to false
 * does nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace torsafen
{
    /// <summary>
    /// CTradeUnit类型的数组
    /// </summary>
    public partial class CNativeTradeUnitSet : IDisposable
    {
        #region Fields
        unsafe private StandardLayouts.LayoutBlock85* m_tradeUnitSet;
        #endregion Fields

        #region 构造与析构

        /// <summary>
        /// MarshalAs U1 marshals the bool as one byte.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.xmn();
            }
        }



        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}
