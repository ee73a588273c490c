// Stand-in for the native teardown of the torsafen engine objects that the managed classes of
// torsafen own (the C++ half is not here): each frees what the stand-in gave the object.
namespace torsafen
{
    public partial class CAuthenticationWrapper
    {
        private void Release() { }
    }

    internal partial class CTradeCenterWrapper
    {
        private void wom() { }
    }

    public partial class CNativeGeneralEventManager
    {
        private void unm() { }
    }

    public partial class CNativeTradeUnitSet
    {
        private void xmn() { }
    }

    public partial class CNativeTradeSimulator
    {
        private void ReleaseNative() { }
    }

    public partial class CNativeDataMaintain
    {
        private unsafe void Release()
        {
            Module1.delete(m_pDataMaintain, 0UL);
            m_pDataMaintain = null;
        }
    }

    public partial class CNativeCompile
    {
        private void Release() { }
    }

    public partial class CNativeStrategy
    {
        private unsafe void DestroyStrategy()
        {
            Module1.delete(m_pStrategy, 0UL);
            m_pStrategy = null;
        }
    }

    public partial class CNativeGroup
    {
        private unsafe void DestroyGroup()
        {
            Module1.delete(m_pGroup, 0UL);
            m_pGroup = null;
        }
    }
}

namespace strategy
{
    /// <summary>
    /// Conversions between the engine's native records and the managed ones.
    /// </summary>
    internal static class NativeConvert
    {
        internal static unsafe bool IsFunctionStrategy(CStrategy* p)
        {
            return p->type == torsafen.NativeStrategyType.EStrategyType_SysFunc
                || p->type == torsafen.NativeStrategyType.EStrategyType_EmbedFunction
                || p->type == torsafen.NativeStrategyType.EStrategyType_UserFunction;
        }

        internal static unsafe bool IsFormulaStrategy(CStrategy* p)
        {
            return p->type == torsafen.NativeStrategyType.EStrategyType_EmbedFormula
                || p->type == torsafen.NativeStrategyType.EStrategyType_UserFormula;
        }

        internal static unsafe void ConvertCodeID(torsafen.NativeCodeID src, brivivik.ICodeID* dst) { throw new System.NotSupportedException(); }
        internal static unsafe torsafen.NativeCodeID ConvertCodeID(brivivik.ICodeID* src) { throw new System.NotSupportedException(); }
        internal static unsafe void ConvertAccountID(torsafen.NativeInvestorAccountID src, brivivik.TradingAccountID* dst) { throw new System.NotSupportedException(); }
        internal static unsafe torsafen.NativeInvestorAccountID ConvertAccountID(brivivik.TradingAccountID* src) { throw new System.NotSupportedException(); }
    }
}
