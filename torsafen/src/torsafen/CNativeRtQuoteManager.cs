/*
 * Real-time quote wrapper whose Init and Release each just return a new NativeError, plus a
 * history-quote class with only an empty constructor; neither keeps any state.
 */
namespace torsafen
{
    /// <summary>
    /// 实时行情的包装类
    /// </summary>
    public partial class CNativeRtQuoteManager
    {
        public CNativeRtQuoteManager()
        { }
        public NativeError Init()
        {
            NativeError err = new NativeError();
            return err;
        }

        public NativeError Release() 
        {
            NativeError err = new NativeError();
            return err;
        }
    }

    /// <summary>
    /// 历史行情的包装类
    /// </summary>
    public class CNativeHisQuote
    { 
        public CNativeHisQuote()
        { }
    }
}
