/*
 * Disposable wrapper around a native autotrade.IStrategyExecute pointer, which is released by
 * passing it to Module1.DestroyStrategyExecute. Dispose() runs Dispose(true), which makes that
 * call, then suppresses finalization; ReleaseStrategyExecute makes the same call.
 */
using System;
using System.Runtime.InteropServices;

namespace torsafen
{
    /// <summary>
    /// 策略执行的包装类
    /// </summary>
    public class TBNativeStrategyExecute : IDisposable
    {
        unsafe private autotrade.IStrategyExecute* m_pstrategyExecute;
        #region 构造与析构
        private unsafe void ReleaseStrategyExecute()
        {
            Module1.DestroyStrategyExecute(m_pstrategyExecute);
        }
        protected virtual unsafe void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // Only the disposing path releases the native object; with false, nothing is done.
                Module1.DestroyStrategyExecute(m_pstrategyExecute);
            }
            
        }

        public  void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}
