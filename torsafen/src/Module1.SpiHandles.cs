/*
 * Links native blocks to managed objects by keeping a GCHandle value in the first eight bytes of
 * each block. Get and Peek read that handle and cast its target, Set points the stored handle at a
 * new object, and Free releases the handle and zeroes the slot. AllocTradeSolutionHandle is the
 * one method here that creates a handle; it stores one with no target, which
 * SetTradeSolutionObserver later fills. A slot must hold a live handle before any Get, Peek or Set
 * call, and after Free it holds zero. The remaining helpers work on native memory: array
 * allocators that choose an aligned or plain allocation by byte size and guard the size product
 * against overflow, release helpers for reference-counted array data, copy-assignments that guard
 * against self-assignment, and TradeSimuSpi callbacks whose bodies are empty.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using plot;
using ixrotro;
using torsafen;
using brivivik;

partial class Module1
{
    /// <summary>
    /// Releases the GCHandle stored in the block's first eight bytes and writes zero there, so the
    /// slot no longer carries the freed handle value. Every Free method below repeats the same
    /// read, Free and zeroing steps. Like the other Set and Free methods, it is marked
    /// SecurityCritical and DebuggerStepThrough, so a debugger steps over it.
    /// </summary>
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static void FreeGcHandle(NativeBlockLong8H* a)
    {
        {
            // The stored long is turned back into an IntPtr and then into a GCHandle. This only
            // gives a usable handle if the slot was filled with a handle value that has not been
            // freed yet.
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Free();
            *(long*)(a) = 0;
        }
    }
    /// <summary>
    /// Returns the managed object that the slot's handle refers to, cast to
    /// CNativeTBProfileStringSpi. A handle whose target is null gives null. A target of any other
    /// type makes the cast throw InvalidCastException.
    /// </summary>
    [SecuritySafeCritical()]
    unsafe internal static CNativeTBProfileStringSpi GetProfileStringSpi(NativeBlockLong8W* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativeTBProfileStringSpi)t.Target;
        }
    }
    /// <summary>
    /// Does the same read as GetProfileStringSpi, line for line. Neither method changes the handle
    /// or its target, so both can be called any number of times between Set and Free.
    /// </summary>
    [SecuritySafeCritical()]
    unsafe internal static CNativeTBProfileStringSpi PeekProfileStringSpi(NativeBlockLong8W* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativeTBProfileStringSpi)t.Target;
        }
    }
    /// <summary>
    /// Points the existing handle at r without allocating a new one. The slot value stays the same,
    /// so native code that holds the block reaches the new object through the same handle. It
    /// returns a so the call can be used inline.
    /// </summary>
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static NativeBlockLong8W* SetProfileStringSpi(NativeBlockLong8W* a, CNativeTBProfileStringSpi r)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            // Assigning Target needs an allocated handle, so this call must come after the slot is
            // filled and before the matching FreeProfileStringSpi.
            t.Target = r;
            return (NativeBlockLong8W*)(a);
        }
    }
    /// <summary>
    /// Frees the profile-string handle and zeroes the slot. After this, the slot holds no handle to
    /// read until a new handle value is written into it.
    /// </summary>
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static void FreeProfileStringSpi(NativeBlockLong8W* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Free();
            *(long*)(a) = 0;
        }
    }
    /// <summary>
    /// The CNativeCombinationReportSpi accessors use the same first-eight-byte handle slot, in a
    /// NativeBlockLong8I.
    /// </summary>
    [SecuritySafeCritical()]
    unsafe internal static CNativeCombinationReportSpi GetCombinationReportSpi(NativeBlockLong8I* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativeCombinationReportSpi)t.Target;
        }
    }
    [SecuritySafeCritical()]
    unsafe internal static CNativeCombinationReportSpi PeekCombinationReportSpi(NativeBlockLong8I* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativeCombinationReportSpi)t.Target;
        }
    }
    /// <summary>
    /// Replaces the target of the handle already in the slot with r. The slot value itself is not
    /// rewritten.
    /// </summary>
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static NativeBlockLong8I* SetCombinationReportSpi(NativeBlockLong8I* a, CNativeCombinationReportSpi r)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Target = r;
            return (NativeBlockLong8I*)(a);
        }
    }
    /// <summary>
    /// Position-optimize reports keep their handle in a NativeBlockLong8S. Get and Peek for this
    /// type are identical reads.
    /// </summary>
    [SecuritySafeCritical()]
    unsafe internal static CNativeReportPosOptimizeSpi GetReportPosOptimizeSpi(NativeBlockLong8S* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativeReportPosOptimizeSpi)t.Target;
        }
    }
    [SecuritySafeCritical()]
    unsafe internal static CNativeReportPosOptimizeSpi PeekReportPosOptimizeSpi(NativeBlockLong8S* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativeReportPosOptimizeSpi)t.Target;
        }
    }
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static NativeBlockLong8S* SetReportPosOptimizeSpi(NativeBlockLong8S* a, CNativeReportPosOptimizeSpi r)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Target = r;
            return (NativeBlockLong8S*)(a);
        }
    }
    /// <summary>
    /// Frees the position-optimize handle and zeroes its slot, following the same steps as
    /// FreeGcHandle.
    /// </summary>
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static void FreeReportPosOptimizeSpi(NativeBlockLong8S* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Free();
            *(long*)(a) = 0;
        }
    }
    /// <summary>
    /// The combo-report handle sits in a NativeBlockLong8R, and its target is cast to
    /// CNativeReportComboSpi.
    /// </summary>
    [SecuritySafeCritical()]
    unsafe internal static CNativeReportComboSpi GetReportComboSpi(NativeBlockLong8R* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativeReportComboSpi)t.Target;
        }
    }
    [SecuritySafeCritical()]
    unsafe internal static CNativeReportComboSpi PeekReportComboSpi(NativeBlockLong8R* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativeReportComboSpi)t.Target;
        }
    }
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static NativeBlockLong8R* SetReportComboSpi(NativeBlockLong8R* a, CNativeReportComboSpi r)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Target = r;
            return (NativeBlockLong8R*)(a);
        }
    }
    [DebuggerStepThrough()]
    [SecurityCritical()]
    unsafe internal static void FreeReportComboSpi(NativeBlockLong8R* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Free();
            *(long*)(a) = 0;
        }
    }
    /// <summary>
    /// The strategy-execute handle sits in a NativeBlockLong8U. Its target must be a
    /// CNativeStrategyExecuteSpi, or the cast throws.
    /// </summary>
    [SecuritySafeCritical()]
    unsafe internal static CNativeStrategyExecuteSpi GetStrategyExecuteSpi(NativeBlockLong8U* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativeStrategyExecuteSpi)t.Target;
        }
    }
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static NativeBlockLong8U* SetStrategyExecuteSpi(NativeBlockLong8U* a, CNativeStrategyExecuteSpi r)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Target = r;
            return (NativeBlockLong8U*)(a);
        }
    }
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static void FreeStrategyExecuteSpi(NativeBlockLong8U* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Free();
            *(long*)(a) = 0;
        }
    }
    /// <summary>
    /// Returns the target of whatever handle the NativeBlockLong8N slot holds, so the slot must
    /// already hold a live handle.
    /// </summary>
    [SecuritySafeCritical()]
    unsafe internal static CNativeGeneralEventSpi GetGeneralEventSpi(NativeBlockLong8N* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativeGeneralEventSpi)t.Target;
        }
    }
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static void FreeGeneralEventSpi(NativeBlockLong8N* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Free();
            *(long*)(a) = 0;
        }
    }
    /// <summary>
    /// The system-event slot follows the same read-then-free pattern as the general-event slot
    /// above.
    /// </summary>
    [SecuritySafeCritical()]
    unsafe internal static CNativeSystemEventSpi GetSystemEventSpi(NativeBlockLong8V* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativeSystemEventSpi)t.Target;
        }
    }
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static void FreeSystemEventSpi(NativeBlockLong8V* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Free();
            *(long*)(a) = 0;
        }
    }
    /// <summary>
    /// Reads the NativeBlockLong8G slot and casts the target to CNativeBaiscDataSpi, the type name
    /// as it stands.
    /// </summary>
    [SecuritySafeCritical()]
    unsafe internal static CNativeBaiscDataSpi GetBasicDataSpi(NativeBlockLong8G* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativeBaiscDataSpi)t.Target;
        }
    }
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static void FreeBasicDataSpi(NativeBlockLong8G* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Free();
            *(long*)(a) = 0;
        }
    }
    /// <summary>
    /// The data-maintain handle is read from a NativeBlockLong8K in the same way.
    /// </summary>
    [SecuritySafeCritical()]
    unsafe internal static CNativeDataMaintainSpi GetDataMaintainSpi(NativeBlockLong8K* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativeDataMaintainSpi)t.Target;
        }
    }
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static void FreeDataMaintainSpi(NativeBlockLong8K* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Free();
            *(long*)(a) = 0;
        }
    }
    [SecuritySafeCritical()]
    unsafe internal static CNativeAlgoDataSpi GetAlgoDataSpi(NativeBlockLong8E* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativeAlgoDataSpi)t.Target;
        }
    }
    /// <summary>
    /// Points the algo-data handle at r. The block pointer that is returned is the one passed in.
    /// </summary>
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static NativeBlockLong8E* SetAlgoDataSpi(NativeBlockLong8E* a, CNativeAlgoDataSpi r)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Target = r;
            return (NativeBlockLong8E*)(a);
        }
    }
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static void FreeAlgoDataSpi(NativeBlockLong8E* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Free();
            *(long*)(a) = 0;
        }
    }
    /// <summary>
    /// The rule-import accessors cover Get, Peek, Set and Free on a NativeBlockLong8T. Get and Peek
    /// return the same object.
    /// </summary>
    [SecuritySafeCritical()]
    unsafe internal static CNativeRuleImportSpi GetRuleImportSpi(NativeBlockLong8T* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativeRuleImportSpi)t.Target;
        }
    }
    [SecuritySafeCritical()]
    unsafe internal static CNativeRuleImportSpi PeekRuleImportSpi(NativeBlockLong8T* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativeRuleImportSpi)t.Target;
        }
    }
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static NativeBlockLong8T* SetRuleImportSpi(NativeBlockLong8T* a, CNativeRuleImportSpi r)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Target = r;
            return (NativeBlockLong8T*)(a);
        }
    }
    [DebuggerStepThrough()]
    [SecurityCritical()]
    unsafe internal static void FreeRuleImportSpi(NativeBlockLong8T* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Free();
            *(long*)(a) = 0;
        }
    }
    /// <summary>
    /// The compiler handle in a NativeBlockLong8J is cast to CNativeCompilerSpi.
    /// </summary>
    [SecuritySafeCritical()]
    unsafe internal static CNativeCompilerSpi GetCompilerSpi(NativeBlockLong8J* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativeCompilerSpi)t.Target;
        }
    }
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static NativeBlockLong8J* SetCompilerSpi(NativeBlockLong8J* a, CNativeCompilerSpi r)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Target = r;
            return (NativeBlockLong8J*)(a);
        }
    }
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static void FreeCompilerSpi(NativeBlockLong8J* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Free();
            *(long*)(a) = 0;
        }
    }
    /// <summary>
    /// The trade-unit-set handle uses the two-letter block type NativeBlockLong8AB, read the same
    /// way as the single-letter blocks.
    /// </summary>
    [SecuritySafeCritical()]
    unsafe internal static CNativeTradeUnitSetSpi GetTradeUnitSetSpi(NativeBlockLong8AB* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativeTradeUnitSetSpi)t.Target;
        }
    }
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static NativeBlockLong8AB* SetTradeUnitSetSpi(NativeBlockLong8AB* a, CNativeTradeUnitSetSpi r)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Target = r;
            return (NativeBlockLong8AB*)(a);
        }
    }
    [DebuggerStepThrough()]
    [SecurityCritical()]
    unsafe internal static void FreeTradeUnitSetSpi(NativeBlockLong8AB* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Free();
            *(long*)(a) = 0;
        }
    }
    /// <summary>
    /// The multi-arg-optimize handle is read from a NativeBlockLong8O.
    /// </summary>
    [SecuritySafeCritical()]
    unsafe internal static CNativeMultiArgOptimizeSpi GetMultiArgOptimizeSpi(NativeBlockLong8O* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativeMultiArgOptimizeSpi)t.Target;
        }
    }
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static NativeBlockLong8O* SetMultiArgOptimizeSpi(NativeBlockLong8O* a, CNativeMultiArgOptimizeSpi r)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Target = r;
            return (NativeBlockLong8O*)(a);
        }
    }
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static void FreeMultiArgOptimizeSpi(NativeBlockLong8O* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Free();
            *(long*)(a) = 0;
        }
    }
    /// <summary>
    /// Here the handle target is an array of NativeDataLayerInfo instead of a callback object. The
    /// cast returns the array reference held by the handle, so element changes made through one Get
    /// are seen by every later Get.
    /// </summary>
    [SecuritySafeCritical()]
    unsafe internal static NativeDataLayerInfo[] GetDataLayerInfos(NativeBlockLong8D* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (NativeDataLayerInfo[])t.Target;
        }
    }
    /// <summary>
    /// Stores a new array reference as the target. The new array can be any length, because the
    /// handle holds only the reference.
    /// </summary>
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static NativeBlockLong8D* SetDataLayerInfos(NativeBlockLong8D* a, NativeDataLayerInfo[] r)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Target = r;
            return (NativeBlockLong8D*)(a);
        }
    }
    [DebuggerStepThrough()]
    [SecurityCritical()]
    unsafe internal static void FreeDataLayerInfos(NativeBlockLong8D* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Free();
            *(long*)(a) = 0;
        }
    }
    /// <summary>
    /// The arg-optimize accessors in a NativeBlockLong8F mirror the profile-string set: Get and
    /// Peek are identical.
    /// </summary>
    [SecuritySafeCritical()]
    unsafe internal static CNativeArgOptimizeSpi GetArgOptimizeSpi(NativeBlockLong8F* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativeArgOptimizeSpi)t.Target;
        }
    }
    [SecuritySafeCritical()]
    unsafe internal static CNativeArgOptimizeSpi PeekArgOptimizeSpi(NativeBlockLong8F* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativeArgOptimizeSpi)t.Target;
        }
    }
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static NativeBlockLong8F* SetArgOptimizeSpi(NativeBlockLong8F* a, CNativeArgOptimizeSpi r)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Target = r;
            return (NativeBlockLong8F*)(a);
        }
    }
    [DebuggerStepThrough()]
    [SecurityCritical()]
    unsafe internal static void FreeArgOptimizeSpi(NativeBlockLong8F* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Free();
            *(long*)(a) = 0;
        }
    }
    /// <summary>
    /// Reads the position-monitor handle from a NativeBlockLong8P and casts its target.
    /// </summary>
    [SecuritySafeCritical()]
    unsafe internal static CNativePositionMonitorSpi GetPositionMonitorSpi(NativeBlockLong8P* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativePositionMonitorSpi)t.Target;
        }
    }
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static NativeBlockLong8P* SetPositionMonitorSpi(NativeBlockLong8P* a, CNativePositionMonitorSpi r)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Target = r;
            return (NativeBlockLong8P*)(a);
        }
    }
    /// <summary>
    /// The trade-solution observer slot has its own allocator here. AllocTradeSolutionHandle stores
    /// a handle, SetTradeSolutionObserver gives it a target, this method reads it, and
    /// FreeTradeSolutionObserver releases it.
    /// </summary>
    [SecuritySafeCritical()]
    unsafe internal static CNativeTradeSolutionObserver GetTradeSolutionObserver(NativeBlockLong8AA* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativeTradeSolutionObserver)t.Target;
        }
    }
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static NativeBlockLong8AA* SetTradeSolutionObserver(NativeBlockLong8AA* a, CNativeTradeSolutionObserver r)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Target = r;
            return (NativeBlockLong8AA*)(a);
        }
    }
    [DebuggerStepThrough()]
    [SecurityCritical()]
    unsafe internal static void FreeTradeSolutionObserver(NativeBlockLong8AA* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Free();
            *(long*)(a) = 0;
        }
    }
    /// <summary>
    /// GCHandle.Alloc(null) creates a Normal handle with no target, so GetTradeSolutionObserver
    /// returns null until SetTradeSolutionObserver runs. The slot's previous value is overwritten
    /// without being freed, so the slot should be empty or already freed before this call.
    /// </summary>
    [SecuritySafeCritical()]
    [DebuggerStepThrough()]
    unsafe internal static NativeBlockLong8AA* AllocTradeSolutionHandle(NativeBlockLong8AA* a)
    {
        {
            IntPtr t = (IntPtr)GCHandle.Alloc(null);
            *(long*)(a) = (long)t.ToPointer();
            return (NativeBlockLong8AA*)(a);
        }
    }
    /// <summary>
    /// The trade-data handle in a NativeBlockLong8Y is cast to CNativeTradeDataSpi.
    /// </summary>
    [SecuritySafeCritical()]
    unsafe internal static CNativeTradeDataSpi GetTradeDataSpi(NativeBlockLong8Y* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativeTradeDataSpi)t.Target;
        }
    }
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static NativeBlockLong8Y* SetTradeDataSpi(NativeBlockLong8Y* a, CNativeTradeDataSpi r)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Target = r;
            return (NativeBlockLong8Y*)(a);
        }
    }
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static void FreeTradeDataSpi(NativeBlockLong8Y* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Free();
            *(long*)(a) = 0;
        }
    }
    /// <summary>
    /// The trade-message handle in a NativeBlockLong8Z follows the same Get, Set and Free pattern.
    /// </summary>
    [SecuritySafeCritical()]
    unsafe internal static CNativeTradeMsgSpi GetTradeMsgSpi(NativeBlockLong8Z* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            return (CNativeTradeMsgSpi)t.Target;
        }
    }
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static NativeBlockLong8Z* SetTradeMsgSpi(NativeBlockLong8Z* a, CNativeTradeMsgSpi r)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Target = r;
            return (NativeBlockLong8Z*)(a);
        }
    }
    [SecurityCritical()]
    [DebuggerStepThrough()]
    unsafe internal static void FreeTradeMsgSpi(NativeBlockLong8Z* a)
    {
        {
            GCHandle t = (GCHandle)(IntPtr)(*(long*)a);
            t.Free();
            *(long*)(a) = 0;
        }
    }
    /// <summary>
    /// Treats the slot's long as a pointer. It first reads the pointer as a RefCount for
    /// TryReleaseRefCount. When that call returns false, it passes the same address, as a
    /// NativeBlockLong24, to ReleaseArrayBlock together with a. A true result ends the call without
    /// touching the block.
    /// </summary>
    unsafe internal static void ReleaseAtomicFlag(NativeBlockLong8A* a)
    {
        if (!TryReleaseRefCount((RefCount*)*(long*)a))
        {
            ReleaseArrayBlock(a, (NativeBlockLong24*)*(long*)a);
        }
    }
    /// <summary>
    /// Forwards the block unchanged to DestroyBufferContents.
    /// </summary>
    unsafe internal static void DestroyBuffer(StandardLayouts.NativeBlock64* a)
    {
        DestroyBufferContents(a);
    }
    /// <summary>
    /// Writes the address of _Pnode into the first eight bytes of a and returns a.
    /// </summary>
    unsafe internal static StandardLayouts.bok* InitListHead(StandardLayouts.bok* a, StandardLayouts.bpb* _Pnode, StandardLayouts.bpc* _Plist)
    {
        {
            *(long*)(a) = (long)_Pnode;
            return (StandardLayouts.bok*)(a);
        }
    }
    /// <summary>
    /// Reinterprets a as QArrayData, passes it to ulo, and casts the pointer that ulo returns to
    /// KLineNode*.
    /// </summary>
    unsafe internal static KLineNode* ExtractKLineBlock(NativeBlockLong24* a, KLineNode* _Last)
    {
        return (KLineNode*)ulo((QArrayData*)a);
    }
    unsafe internal static StandardLayouts.NativeBlock16_18* AssignFrom(StandardLayouts.NativeBlock16_18* a, StandardLayouts.NativeBlock16_18* _Right)
    {
        // The identity check stops self-assignment from destroying the source. Without it,
        // ClearBlock would empty a, which is also _Right, before CopyBlockFrom reads from it.
        if (a != _Right)
        {
            ClearBlock(a);
            StandardLayouts.NativeBlock16_18._Copy_tag _Swapped = default(StandardLayouts.NativeBlock16_18._Copy_tag);
            CopyBlockFrom(a, _Right, _Swapped);
        }
        return (StandardLayouts.NativeBlock16_18*)(a);
    }
    /// <summary>
    /// Has an empty body, so neither a nor _Al is changed.
    /// </summary>
    unsafe internal static void InitAllocator(StandardLayouts.NativeBlock16_73* a, StandardLayouts.bdb* _Al)
    {
    }
    /// <summary>
    /// The returned count is ulong.MaxValue divided by 24, rounded down. It is the same limit
    /// AllocateRecordArray checks before multiplying a count by 24.
    /// </summary>
    unsafe internal static ulong GetMaxNodeCount(StandardLayouts.NativeRecord23* a)
    {
        return 768614336404564650UL;
    }
    /// <summary>
    /// The returned count is ulong.MaxValue divided by 504, rounded down: 36600682685931650 × 504
    /// is 18446744073709551600, and one more element would pass the maximum.
    /// AllocateArgOptSummaryReports uses the same limit.
    /// </summary>
    unsafe internal static ulong GetMaxEntryCount(StandardLayouts.NativeRecord43* a)
    {
        return 36600682685931650UL;
    }
    /// <summary>
    /// Allocates _Count elements of 504 bytes each. For example, _Count 8 gives 4032 bytes, which
    /// is below 4096, so Allocate is used. _Count 9 gives 4536 bytes, so AllocateAligned is used.
    /// _Count 0 returns null without any allocation call.
    /// </summary>
    unsafe internal static ArgOptSummaryReport* AllocateArgOptSummaryReports(StandardLayouts.ku* a, ulong _Count)
    {
        // The product is computed before the limit check and wraps around for oversized counts.
        // That is why the first branch tests _Count and not _Size.
        ulong _Size = _Count * 504UL;
        void* _Ptr;
        if (36600682685931650UL < _Count)
        {
            // When the count passes the limit, ulong.MaxValue is requested instead of the wrapped
            // size, so an oversized count never becomes a small request.
            _Ptr = AllocateAligned(ulong.MaxValue);
        }
        else if (4096UL <= _Size)
        {
            _Ptr = AllocateAligned(_Size);
        }
        else if (_Size != 0UL)
        {
            _Ptr = Allocate(_Size);
        }
        else
        {
            _Ptr = null;
        }
        return (ArgOptSummaryReport*)(_Ptr);
    }
    /// <summary>
    /// Makes the same four-way choice for 24-byte elements. For example, 100 elements give 2400
    /// bytes and go to Allocate, while 171 elements give 4104 bytes and go to AllocateAligned.
    /// </summary>
    unsafe internal static StandardLayouts.NativeRecord86* AllocateRecordArray(StandardLayouts.bda* a, ulong _Count)
    {
        ulong _Size = _Count * 24UL;
        void* _Ptr;
        if (768614336404564650UL < _Count)
        {
            _Ptr = AllocateAligned(ulong.MaxValue);
        }
        else if (4096UL <= _Size)
        {
            _Ptr = AllocateAligned(_Size);
        }
        else if (_Size != 0UL)
        {
            _Ptr = Allocate(_Size);
        }
        else
        {
            _Ptr = null;
        }
        return (StandardLayouts.NativeRecord86*)(_Ptr);
    }
    /// <summary>
    /// Passes d to ulo twice and then to ulu with 64 and 8. These are the same two numbers that
    /// CreateArrayData hands to ult and ResetArrayHeader hands to ulu.
    /// </summary>
    unsafe internal static void ReleaseArrayBlock(NativeBlockLong8A* a, NativeBlockLong24* d)
    {
        ulo((QArrayData*)d);
        ulo((QArrayData*)d);
        ulu((QArrayData*)d, 64UL, 8UL);
    }
    /// <summary>
    /// Calls ulu with the same 64 and 8 pair used by ReleaseArrayBlock.
    /// </summary>
    unsafe internal static void ResetArrayHeader(QArrayData* data)
    {
        ulu(data, 64UL, 8UL);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool IsAtomicFlagClear(NativeBlockLong8A* a)
    {
        // The slot's long is loaded with relaxed ordering and truncated to int, so only its low 32
        // bits decide the result. A relaxed load does not order any other memory accesses around
        // it.
        int state = (int)LoadAtomic(*(long*)a, StandardLayouts.memory_order.memory_order_relaxed);
        // Values 0 and 1 both count as clear. A value of 2, or any negative value, returns false.
        return state == 0 || state == 1;
    }
    /// <summary>
    /// Passes 64, 8, the caller's capacity and options to ult, and casts the pointer it returns to
    /// NativeBlockLong24*.
    /// </summary>
    unsafe internal static NativeBlockLong24* CreateArrayData(ulong capacity, NativeBlockInt4 options)
    {
        return (NativeBlockLong24*)ult(64UL, 8UL, capacity, options);
    }
    /// <summary>
    /// Has an empty body, so the range from "from" to "to" is left as it is.
    /// </summary>
    unsafe internal static void ResetRange(NativeBlockLong8A* a, KLineNode* from, KLineNode* to)
    {
    }
    /// <summary>
    /// Frees the 16-byte node at a only when _Dealloc is true. When it is false, the call has no
    /// effect and the memory stays with the caller.
    /// </summary>
    unsafe internal static void FreeNodeBlock(StandardLayouts.NativeRecord16_01* a, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if ((_Dealloc))
        {
            void* p = (void*)a;
            delete(p, 16UL);
        }
    }
    /// <summary>
    /// Works with 272-byte elements. The limit 67818912035696880 is the largest count whose product
    /// with 272 fits in a ulong. For example, 15 elements make 4080 bytes and go to Allocate, while
    /// 16 make 4352 bytes and go to AllocateAligned.
    /// </summary>
    unsafe internal static StandardLayouts.bpd* AllocateBpdArray(StandardLayouts.bpk* a, ulong _Count)
    {
        ulong _Size = _Count * 272UL;
        void* _Ptr;
        if (67818912035696880UL < _Count)
        {
            _Ptr = AllocateAligned(ulong.MaxValue);
        }
        else if (4096UL <= _Size)
        {
            _Ptr = AllocateAligned(_Size);
        }
        else if (_Size != 0UL)
        {
            _Ptr = Allocate(_Size);
        }
        else
        {
            _Ptr = null;
        }
        return (StandardLayouts.bpd*)(_Ptr);
    }
    /// <summary>
    /// Works with 280-byte elements, whose limit is 65881228834676970. For example, 14 elements
    /// make 3920 bytes and go to Allocate, while 15 make 4200 bytes and go to AllocateAligned.
    /// </summary>
    unsafe internal static StandardLayouts.bpf* AllocateBpfArray(StandardLayouts.bpl* a, ulong _Count)
    {
        ulong _Size = _Count * 280UL;
        void* _Ptr;
        if (65881228834676970UL < _Count)
        {
            _Ptr = AllocateAligned(ulong.MaxValue);
        }
        else if (4096UL <= _Size)
        {
            _Ptr = AllocateAligned(_Size);
        }
        else if (_Size != 0UL)
        {
            _Ptr = Allocate(_Size);
        }
        else
        {
            _Ptr = null;
        }
        return (StandardLayouts.bpf*)(_Ptr);
    }
    /// <summary>
    /// Hands a, reinterpreted as bdb, to FreeBlock40Node together with the node.
    /// </summary>
    unsafe internal static void ReleaseNode(StandardLayouts.NativeBlock16_73* a, StandardLayouts.po* _Pnode)
    {
        FreeBlock40Node((StandardLayouts.bdb*)a, _Pnode);
    }
    unsafe internal static StandardLayouts.fe* CopyAssignBuffer(StandardLayouts.fe* a, StandardLayouts.fe* _Right)
    {
        // Uses the same self-assignment guard as AssignFrom: ClearBufferContents must not run on
        // _Right before CopyBufferFrom copies from it.
        if (a != _Right)
        {
            ClearBufferContents(a);
            StandardLayouts.fe._Copy_tag _Swapped = default(StandardLayouts.fe._Copy_tag);
            CopyBufferFrom(a, _Right, _Swapped);
        }
        return (StandardLayouts.fe*)(a);
    }
    /// <summary>
    /// Reinterprets the NativeRecord16_100 as a NativeRecord16_40, so both layouts must start with
    /// the stored pointer that DeleteBqbBlock reads.
    /// </summary>
    unsafe internal static void ReleaseBpzBlock(StandardLayouts.NativeRecord16_100* a)
    {
        DeleteBqbBlock((StandardLayouts.NativeRecord16_40*)a);
    }
    /// <summary>
    /// Reads the pointer stored in the first eight bytes of a and deletes it with size 112, the
    /// same element size AllocateBqaArray uses. The memory at a itself is not freed.
    /// </summary>
    unsafe internal static void DeleteBqbBlock(StandardLayouts.NativeRecord16_40* a)
    {
        ulong _Size = 112UL;
        delete((void*)*(long*)a, _Size);
    }
    /// <summary>
    /// Works with 112-byte elements. For example, 36 elements make 4032 bytes and go to Allocate,
    /// while 37 make 4144 bytes and go to AllocateAligned. At the limit, 164703072086692425 × 112
    /// is 18446744073709551600.
    /// </summary>
    unsafe internal static StandardLayouts.bqa* AllocateBqaArray(StandardLayouts.bqc* a, ulong _Count)
    {
        ulong _Size = _Count * 112UL;
        void* _Ptr;
        if (164703072086692425UL < _Count)
        {
            _Ptr = AllocateAligned(ulong.MaxValue);
        }
        else if (4096UL <= _Size)
        {
            _Ptr = AllocateAligned(_Size);
        }
        else if (_Size != 0UL)
        {
            _Ptr = Allocate(_Size);
        }
        else
        {
            _Ptr = null;
        }
        return (StandardLayouts.bqa*)(_Ptr);
    }
    /// <summary>
    /// Has an empty body, like InitBqkSlot below.
    /// </summary>
    unsafe internal static void InitBqdSlot(StandardLayouts.bqd* a)
    {
    }
    unsafe internal static void ReleaseBqhSlot(StandardLayouts.LayoutBlock115* a)
    {
        DestroyBqhSlot(a);
    }
    unsafe internal static void ReleaseBqiSlot(StandardLayouts.LayoutBlock116* a)
    {
        DestroyBqiSlot(a);
    }
    unsafe internal static void InitBqkSlot(StandardLayouts.bqk* a)
    {
    }
    /// <summary>
    /// Treats the TraderHelperAccount as a TradingAccountID at the same address, so the release
    /// works on the account's leading bytes.
    /// </summary>
    unsafe internal static void ReleaseTraderAccount(TraderHelperAccount* a)
    {
        ReleaseTradingAccountId((TradingAccountID*)a);
    }
    /// <summary>
    /// Forwards the account range, with a reinterpreted as bqo, to DestroyAccountRange. bqo is the
    /// same type AllocateTraderAccounts takes.
    /// </summary>
    unsafe internal static void RemoveRangeAccounts(StandardLayouts.NativeRecord87* a, TraderHelperAccount* _First, TraderHelperAccount* _Last)
    {
        DestroyAccountRange(_First, _Last, (StandardLayouts.bqo*)a);
    }
    /// <summary>
    /// Forwards the goods range, with a reinterpreted as bqp, to DestroyGoodsRange. bqp matches the
    /// type AllocateTraderGoods takes.
    /// </summary>
    unsafe internal static void RemoveRangeGoods(StandardLayouts.NativeRecord88* a, TraderHelperGoods* _First, TraderHelperGoods* _Last)
    {
        DestroyGoodsRange(_First, _Last, (StandardLayouts.bqp*)a);
    }
    /// <summary>
    /// Works with 160-byte elements. For example, 25 elements make 4000 bytes and go to Allocate,
    /// while 26 make 4160 bytes and go to AllocateAligned.
    /// </summary>
    unsafe internal static TraderHelperAccount* AllocateTraderAccounts(StandardLayouts.bqo* a, ulong _Count)
    {
        ulong _Size = _Count * 160UL;
        void* _Ptr;
        if (115292150460684697UL < _Count)
        {
            _Ptr = AllocateAligned(ulong.MaxValue);
        }
        else if (4096UL <= _Size)
        {
            _Ptr = AllocateAligned(_Size);
        }
        else if (_Size != 0UL)
        {
            _Ptr = Allocate(_Size);
        }
        else
        {
            _Ptr = null;
        }
        return (TraderHelperAccount*)(_Ptr);
    }
    /// <summary>
    /// Works with 48-byte elements. For example, 85 elements make 4080 bytes and go to Allocate,
    /// while 86 make 4128 bytes and go to AllocateAligned.
    /// </summary>
    unsafe internal static TraderHelperGoods* AllocateTraderGoods(StandardLayouts.bqp* a, ulong _Count)
    {
        ulong _Size = _Count * 48UL;
        void* _Ptr;
        if (384307168202282325UL < _Count)
        {
            _Ptr = AllocateAligned(ulong.MaxValue);
        }
        else if (4096UL <= _Size)
        {
            _Ptr = AllocateAligned(_Size);
        }
        else if (_Size != 0UL)
        {
            _Ptr = Allocate(_Size);
        }
        else
        {
            _Ptr = null;
        }
        return (TraderHelperGoods*)(_Ptr);
    }
    /// <summary>
    /// Hands the whole goods record to DestroyGoodsVector.
    /// </summary>
    unsafe internal static void ClearTraderGoods(StandardLayouts.NativeRecord88* a)
    {
        DestroyGoodsVector(a);
    }
    /// <summary>
    /// Every TradeSimuSpi callback from here to the end has an empty body. Account, order, fill,
    /// status and progress notifications passed to them have no effect.
    /// </summary>
    unsafe internal static void OnTradingAccount(TradeSimuSpi* a, TradingAccount* pAccount)
    {
    }
    unsafe internal static void OnOrderFill(TradeSimuSpi* a, OrderFill* pOrderFill)
    {
    }
    unsafe internal static void OnStatusUpdate(TradeSimuSpi* a, StandardLayouts.NativeBlock16059* pResult)
    {
    }
    unsafe internal static void OnOrder(TradeSimuSpi* a, Order* pOrder)
    {
    }
    unsafe internal static void OnJxUpdate(TradeSimuSpi* a, StandardLayouts.NativeBlock16058* pSample)
    {
    }
    unsafe internal static void OnNcUpdate(TradeSimuSpi* a, StandardLayouts.NativeRecord90* pPageInfo)
    {
    }
    /// <summary>
    /// The percent and requestId values are accepted, but nothing is recorded.
    /// </summary>
    unsafe internal static void OnPercentReport(TradeSimuSpi* a, ResultStatus* __unnamed000, int percent, int requestId)
    {
    }
    unsafe internal static void OnPercentUpdate(TradeSimuSpi* a, ResultStatus* __unnamed000, int percent, int requestId)
    {
    }
    unsafe internal static void OnFillResult(TradeSimuSpi* a, OrderFill* pInfo, ResultStatus* pResult)
    {
    }
    /// <summary>
    /// Returns at once, like the other callbacks. Its pointer arguments are never dereferenced, so
    /// null values pass through without effect.
    /// </summary>
    unsafe internal static void OnAccountProgress(TradeSimuSpi* a, TradingAccountID* __unnamed000, ResultStatus* __unnamed001, int percent, int requestId)
    {
    }
}
