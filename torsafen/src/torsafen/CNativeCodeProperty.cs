/*
 * Wraps contract-property lookups in a partial class: Init and Release only return a newly
 * constructed NativeError, and the two-argument lookups forward to three-argument overloads of the
 * same name.
 */
using System;


namespace torsafen
{
    /// <summary>
    /// 合约属性的包装类
    /// </summary>
    public partial class CNativeCodeProperty
    {
        public CNativeCodeProperty()
        { }

        public NativeError Init()
        {
            // A default NativeError comes back on every call; nothing else is set up.
            NativeError err = new NativeError();
            return err;
        }

        public NativeError Release()
        {
            NativeError err = new NativeError();
            return err;
        }
        /// <summary>
        /// 获取合约属性
        /// </summary>
        /// <param name="source_codeid">交易所合约ID</param>
        /// <param name="codeproperty">合约属性</param>
        /// <returns>错误码</returns>
        public NativeError GetCodePropertyByCodeid(NativeCodeID source_codeid, ref NativeCodeProperty codeproperty)
        {
            // Int64.MaxValue, the largest Int64, fills the middle argument; codeproperty is passed
            // by ref, so the overload writes into the caller's variable.
            return GetCodePropertyByCodeid(source_codeid, Int64.MaxValue, ref codeproperty);
        }

        /// <summary>
        /// 获取合约属性
        /// </summary>
        /// <param name="codeExchange">CTB合约代码与交易所代码</param>
        /// <param name="codeproperty">合约属性</param>
        /// <returns></returns>
        public NativeError GetCodePropertyByCodeExchange(string codeExchange, ref NativeCodeProperty codeproperty)
        {
            // Same pattern as the code-ID lookup, keyed by the combined code and exchange string
            // instead.
            return GetCodePropertyByCodeExchange(codeExchange, Int64.MaxValue, ref codeproperty);
        }
    }
}
