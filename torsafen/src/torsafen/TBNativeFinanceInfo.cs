/*
 * Owns native pointers for bar-data requests, synchronous reads, a response mutex and a basic-data
 * relation, and Release tears these down when disposed. The class also passes out request IDs from
 * Module1. A second class, CTBNativeFileProxy, is disposable but has no state.
 */
using System;
using StandardLayouts;
using brivivik;

namespace torsafen
{ 
    public partial class TBNativeFinanceInfo : IDisposable
    {
        unsafe private brivivik.BarDataReqWrapper* m_wrapper;
        unsafe private brivivik.BarDataReadSyncWrapper* m_syncWrapper;

        /// <summary>
        /// 分笔数据响应锁
        /// </summary>
        unsafe private tbcommon.TBMutex* m_mutex;

        unsafe private brivivik.BasicDataRelationWhole*  m_relation;

        /// <summary>
        /// The relation, the mutex and the request wrapper are handled in that order. Each is
        /// destroyed, freed through Module1.delete and then set to null, and its null check skips
        /// it on a later call.
        /// </summary>
        private unsafe void Release()
        {
            // Copying the field into a local lets the check, the destroy and the free all use one
            // value before the field is cleared.
            brivivik.BasicDataRelationWhole* relation = m_relation;
            if (relation != null)
            {
                Module1.DestroyBasicDataRelationWhole(relation);
                Module1.delete(relation, 56UL);
                m_relation = null;
            }
            tbcommon.TBMutex* mutex = m_mutex;
            if (mutex != null)
            {
                Module1.DestroyMutex(mutex);
                Module1.delete(mutex, 8UL);
                m_mutex = null;
            }
            brivivik.BarDataReqWrapper* wrapper = m_wrapper;
            if (wrapper != null)
            {
                Module1.DestroyBarDataReqWrapper(wrapper);
                Module1.delete(wrapper, 56UL);
                m_wrapper = null;
            }
            // The sync wrapper is only freed, with no destroy call, and the field is then set to
            // null.
            Module1.delete(m_syncWrapper, 1UL);
            m_syncWrapper = null;
        }

        public int getRequestID()
        {
            // Returns whatever Module1.GetRequestID yields, and nothing is stored here.
            return Module1.GetRequestID();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Release();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public partial class CTBNativeFileProxy : IDisposable
    {
        public CTBNativeFileProxy()
        {
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
