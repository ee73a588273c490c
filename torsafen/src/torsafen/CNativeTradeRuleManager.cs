/*
 * Order-frequency-control wrapper whose Init and Release return a new default NativeError on each
 * call and have no other effect.
 */
namespace torsafen
{
    /// <summary>
    /// 负责报单频率控制的包装
    /// </summary>
    public partial class CNativeTradeRuleManager
    {
        public CNativeTradeRuleManager()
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
}
