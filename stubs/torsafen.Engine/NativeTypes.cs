// Stand-in for the native (C++) types of the torsafen engine that the managed surface of
// torsafen holds pointers to. The engine itself is not here: each type is an opaque block,
// except where managed code reads it (CStrategy: id first, then its kind).
using System.Runtime.InteropServices;

namespace brivivik
{
    /// <summary>Direction of an order in the native engine. Every value but the buy ones sells.</summary>
    public enum Side
    {
        side_buy = 0,
        side_sell = 1,
        BUY = side_buy,
        BUY_OPEN = 2,
        BUY_CLOSE = 3,
        BUY_BACK = 4,
        BUY_COVER = 5,
    }

    [StructLayout(LayoutKind.Sequential)] internal struct IAuthAgent { private long nativeData; }
    [StructLayout(LayoutKind.Sequential)] internal struct IPositionMonitor { private long nativeData; }
    [StructLayout(LayoutKind.Sequential)] internal struct IAlgoManager { private long nativeData; }
    [StructLayout(LayoutKind.Sequential)] internal struct IDataMaintain { private long nativeData; }
    [StructLayout(LayoutKind.Sequential)] internal struct BarDataReadSyncWrapper { private long nativeData; }
    [StructLayout(LayoutKind.Sequential)] public struct TraderHelperGoods { private long nativeData; }
    [StructLayout(LayoutKind.Sequential)] public struct TraderHelperAccount { private long nativeData; }
    [StructLayout(LayoutKind.Sequential)] internal struct ICodeID { private long nativeData; }
    [StructLayout(LayoutKind.Sequential)] internal struct TradingAccountID { private long nativeData; }
}

namespace strategy
{
    /// <summary>
    /// A strategy or function of the stand-in compile engine: its id is the first int (CNativeStrategy.GetID
    /// reads it so), then its kind.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CStrategy
    {
        public int id;
        public torsafen.NativeStrategyType type;
    }

    /// <summary>A group of the stand-in compile engine: its id finds its name among StrategyGroups.</summary>
    [StructLayout(LayoutKind.Sequential)] public struct CGroup { public int id; }
}

namespace autotrade
{
    [StructLayout(LayoutKind.Sequential)] internal struct IStrategyExecute { private long nativeData; }
}

namespace FadAlgo
{
    [StructLayout(LayoutKind.Sequential)] internal struct FadAlgoEngine { private long nativeData; }
}

namespace StandardLayouts
{
    [StructLayout(LayoutKind.Sequential)] internal struct LayoutBlock16 { private long nativeData; }
    [StructLayout(LayoutKind.Sequential)] internal struct LayoutBlock22 { private long nativeData; }
    [StructLayout(LayoutKind.Sequential)] internal struct LayoutBlock38 { private long nativeData; }
    [StructLayout(LayoutKind.Sequential)] internal struct LayoutBlock55 { private long nativeData; }
    [StructLayout(LayoutKind.Sequential)] internal struct LayoutBlock71 { private long nativeData; }
    [StructLayout(LayoutKind.Sequential)] internal struct LayoutBlock85 { private long nativeData; }
}
