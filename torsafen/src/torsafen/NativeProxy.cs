/*
 * Defines RspResult, a response status whose constructor sets errCode to 0 and errMsg to null.
 * Also defines CAuthenticationWrapper, a disposable class around a native IAuthAgent pointer whose
 * Dispose(true) calls Release before finalization is suppressed.
 */
using System;


namespace torsafen
{
    #region 定义返回信息类
    public class RspResult
    {
        public int errCode;
        public string errMsg;

        public RspResult()
        {
            this.errCode = 0;
            this.errMsg = null;
        }
    }
    #endregion
    public partial class CAuthenticationWrapper:IAuthenticationClr,IDisposable
    {
        unsafe private brivivik.IAuthAgent* m_authen;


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
