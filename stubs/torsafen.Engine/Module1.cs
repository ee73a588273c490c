// Stand-in for the native entry points of the torsafen engine (the C++ half, not here) that the
// managed surface of torsafen calls through Module1. The decompiled Module1*.cs files stay out
// of the build (they only move native memory). Entry points no client path reaches throw
// NotSupportedException; the others do the plainest real work.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace brivivik
{
    public enum IOptionType { OT_Unknown, OT_Call, OT_Put }
    public enum IOptionStyle { OS_Unknown, OS_European, OS_American }
    public enum TBTimeZone { timezone_default = 0 }
}

namespace torsafen
{
    public enum InterpreterType { PICK_GENERAL, PICK_AUTOSELECTOR, PICK_ACTIVETRADE_PARASET }
}

internal static partial class Module1
{
    private static int s_requestId;

    /// <summary>Request ids count up from 1 for the whole process.</summary>
    internal static int GetRequestID()
    {
        return Interlocked.Increment(ref s_requestId);
    }

    /// <summary>Server time of the stand-in authentication: this machine's clock, as yyyyMMddHHmmss.</summary>
    internal static long GetAuthenServerTime()
    {
        return long.Parse(DateTime.Now.ToString("yyyyMMddHHmmss"));
    }

    /// <summary>Native objects are plain blocks of unmanaged memory here.</summary>
    internal static unsafe T* New<T>() where T : unmanaged
    {
        T* p = (T*)Marshal.AllocHGlobal(sizeof(T));
        *p = default(T);
        return p;
    }

    internal static unsafe void delete(void* p, ulong size)
    {
        if (p != null)
        {
            Marshal.FreeHGlobal((IntPtr)p);
        }
    }

    internal static unsafe void DestroyBasicDataRelationWhole(brivivik.BasicDataRelationWhole* p) { }
    internal static unsafe void DestroyMutex(tbcommon.TBMutex* p) { }
    internal static unsafe void DestroyBarDataReqWrapper(brivivik.BarDataReqWrapper* p) { }

    internal static unsafe brivivik.IDataMaintain* CreateDataMaintain() { return New<brivivik.IDataMaintain>(); }
    internal static unsafe brivivik.IPositionMonitor* CreatePositionMonitor() { return New<brivivik.IPositionMonitor>(); }
    internal static unsafe void DestroyStrategyExecute(autotrade.IStrategyExecute* p) { delete(p, 0UL); }
    internal static unsafe IAutoSelector* CreateAutoSelector(torsafen.InterpreterType type) { return New<IAutoSelector>(); }
    internal static unsafe void DestroyAutoSelector(IAutoSelector* p) { delete(p, 0UL); }

    internal static double Option_ImVolatility(double option_price, double s0, double k, double tbtdays, double tbr, double maxV, double dv, double flag, double baryear)
    {
        throw new NotSupportedException();
    }

    internal static double ImpliedVolatility(double DaysLeft, double StrikePr, double AssetPr, double Rate100, double MktVal, brivivik.IOptionType type, brivivik.IOptionStyle style)
    {
        throw new NotSupportedException();
    }

    internal static long DoubleTimeToInt64(double time, brivivik.TBTimeZone zone)
    {
        throw new NotSupportedException();
    }
}
