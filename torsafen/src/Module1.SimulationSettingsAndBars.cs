/*
 * Bridges native trade-simulation memory and managed code. A managed INativeTradeSimulatorSpi
 * object is kept reachable through a GCHandle whose IntPtr value sits in the first eight bytes of
 * a native block, and helpers read, swap and free it in place. Typed allocators turn an element
 * count into a byte count with an overflow clamp, then route the request by size to kaj, to
 * Allocate, or to a null result. DeallocateNode, FreeHeadNode and ReleaseRootNode overloads read a
 * node address from a block's first eight bytes and delete it with a fixed size; several of those
 * sizes match the allocators' element sizes. Other helpers wrap native text and numbers into
 * NativeTBPlotData, forward destruction and lookups to other members, and store node addresses
 * into iterators.
 */
using System;
using System.Collections.Generic;

internal partial class Module1
{
    internal static unsafe void OnSimulationProgress(brivivik.TradeSimuSpi* spi, brivivik.TradingAccountID* accountId, brivivik.ResultStatus* status, int percent, int requestId)
    {
    }

    internal static unsafe void OnSimulationProgressChanged(brivivik.TradeSimuSpi* spi, brivivik.TradingAccountID* accountId, brivivik.ResultStatus* status, int percent, int requestId)
    {
    }

    /// <summary>
    /// Reads the eight bytes at root as a GCHandle's IntPtr value and returns the handle's target
    /// cast to INativeTradeSimulatorSpi. The slot must already hold an allocated handle. A null
    /// target comes back as null. A target of an unrelated type makes the cast throw
    /// InvalidCastException.
    /// </summary>
    [System.Security.SecuritySafeCritical()]
    internal static unsafe torsafen.INativeTradeSimulatorSpi GetSpiTarget(NativeBlockLong8AD* root)
    {
        // The handle is stored as a raw 64-bit integer, so it is rebuilt into an IntPtr before the
        // explicit conversion to GCHandle.
        System.IntPtr handlePtr = new System.IntPtr(*((System.Int64*)(root)));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(handlePtr);
        return (torsafen.INativeTradeSimulatorSpi)(handle.Target);
    }

    /// <summary>
    /// Frees the GCHandle stored at root and writes zero back into the slot. Once the handle is
    /// freed, the managed target can be collected if nothing else refers to it. Until a new handle
    /// value is stored at root, GetSpiTarget, SetSpiTarget and ResetSpi have no handle to work on.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Security.SecurityCritical()]
    internal static unsafe void FreeSpiHandle(NativeBlockLong8AD* root)
    {
        System.IntPtr handlePtr = new System.IntPtr(*((System.Int64*)(root)));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(handlePtr);
        // The local GCHandle is only a copy of the stored value, but Free acts on the runtime
        // handle entry that value names, so the copy is enough.
        handle.Free();
        *((System.Int64*)(root)) = 0L;
    }

    /// <summary>
    /// Replaces the callback object held by the handle at root with _new_ptr. If the current target
    /// is the same object, nothing happens, so the object being kept is never disposed. Otherwise
    /// the old target is disposed first when it is non-null and IDisposable, and then the handle is
    /// pointed at the new object, which may be null. The bqw block is read as if its first eight
    /// bytes hold the handle value.
    /// </summary>
    internal static unsafe void ResetSpi(msclr.bqw* root, torsafen.INativeTradeSimulatorSpi _new_ptr)
    {
        // The casts to object make this a reference comparison.
        if ((object)GetSpiTarget((NativeBlockLong8AD*)(root)) != (object)_new_ptr)
        {
            // Each GetSpiTarget call rereads the slot. A null old target skips disposal, and an
            // old target that is not IDisposable is simply replaced.
            if (GetSpiTarget((NativeBlockLong8AD*)(root)) != null)
            {
                System.IDisposable disposable = (object)GetSpiTarget((NativeBlockLong8AD*)(root)) as System.IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            // Only the handle's target changes. The handle stays allocated, and the value stored
            // at root is not rewritten.
            SetSpiTarget((NativeBlockLong8AD*)(root), _new_ptr);
        }
    }

    /// <summary>
    /// Points the existing GCHandle stored at root at t and returns root unchanged. Setting Target
    /// on the local copy works because the assignment lands in the runtime handle entry that the
    /// stored IntPtr names. No handle is allocated here, so root must already hold one.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Security.SecurityCritical()]
    internal static unsafe NativeBlockLong8AD* SetSpiTarget(NativeBlockLong8AD* root, torsafen.INativeTradeSimulatorSpi t)
    {
        System.IntPtr handlePtr = new System.IntPtr(*((System.Int64*)(root)));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(handlePtr);
        handle.Target = (object)(t);
        return root;
    }

    internal static unsafe void DestroyBqz(StandardLayouts.bqz* block)
    {
    }

    /// <summary>
    /// Reads the start of the binding record as a TradingAccountID and hands that address to jgp.
    /// </summary>
    internal static unsafe void DestroyTradeAccountBindingInfo(autotrade.TradeAccountBindingInfo* info)
    {
        jgp((brivivik.TradingAccountID*)(info));
    }

    /// <summary>
    /// These single-pointer destroy helpers pass their block unchanged to a separate member: rjd
    /// here, then rje, rjf, rjg, rjh and rjj below.
    /// </summary>
    internal static unsafe void DestroyLayoutBlock114(StandardLayouts.LayoutBlock114* block)
    {
        rjd(block);
    }

    internal static unsafe void DestroyNativeRecord80(StandardLayouts.NativeRecord80* block)
    {
        rje(block);
    }

    internal static unsafe void DestroyLayoutBlock120(StandardLayouts.LayoutBlock120* block)
    {
        rjf(block);
    }

    internal static unsafe void DestroyLayoutBlock105(StandardLayouts.LayoutBlock105* block)
    {
        rjg(block);
    }

    internal static unsafe void DestroyLayoutBlock112(StandardLayouts.LayoutBlock112* block)
    {
        rjh(block);
    }

    internal static unsafe void DestroyLayoutBlock124(StandardLayouts.LayoutBlock124* block)
    {
        rjj(block);
    }

    /// <summary>
    /// Reads the block's first eight bytes as the address of a bsb node and frees it through the
    /// DeallocateNode overload that deletes 88 bytes. The block itself is passed as the bsj
    /// argument, which that overload does not read. The field in the block still holds the freed
    /// address afterwards, so this must run at most once per block.
    /// </summary>
    internal static unsafe void ReleaseRootNode(StandardLayouts.NativeBlock16_74* block)
    {
        DeallocateNode((StandardLayouts.bsj*)(block), (StandardLayouts.bsb*)(*((System.Int64*)(block))));
    }

    /// <summary>
    /// Same pattern, for a bsd node deleted as 80 bytes.
    /// </summary>
    internal static unsafe void ReleaseRootNode(StandardLayouts.NativeBlock16_62* block)
    {
        DeallocateNode((StandardLayouts.bsk*)(block), (StandardLayouts.bsd*)(*((System.Int64*)(block))));
    }

    /// <summary>
    /// Same pattern, for a bsg node. Its 80-byte delete equals the per-node size AllocateBsgNodes
    /// multiplies by.
    /// </summary>
    internal static unsafe void ReleaseRootNode(StandardLayouts.NativeBlock16_65* block)
    {
        DeallocateNode((StandardLayouts.bsl*)(block), (StandardLayouts.bsg*)(*((System.Int64*)(block))));
    }

    internal static unsafe void DestroyOrderPriceOffsetRange(StandardLayouts.LayoutBlock114* block, autotrade.OrderPriceOffset* _First, autotrade.OrderPriceOffset* _Last)
    {
    }

    /// <summary>
    /// Passes the element pointer pair to rll, with the block reinterpreted as brr, the same type
    /// AllocateStrategyInfos takes as its allocator.
    /// </summary>
    internal static unsafe void DestroyStrategyInfoRange(StandardLayouts.LayoutBlock120* block, autotrade.StrategyInfo* _First, autotrade.StrategyInfo* _Last)
    {
        rll(_First, _Last, (StandardLayouts.brr*)(block));
    }

    /// <summary>
    /// brw is also the allocator type of AllocateAlgoSettingInfos.
    /// </summary>
    internal static unsafe void DestroyAlgoSettingInfoRange(StandardLayouts.LayoutBlock105* block, autotrade.AutoTradeAlgoSettingInfo* _First, autotrade.AutoTradeAlgoSettingInfo* _Last)
    {
        rlm(_First, _Last, (StandardLayouts.brw*)(block));
    }

    /// <summary>
    /// brt is also the allocator type of AllocateLayerMappingInfos.
    /// </summary>
    internal static unsafe void DestroyLayerMappingInfoRange(StandardLayouts.LayoutBlock112* block, autotrade.LayerMappingInfo* _First, autotrade.LayerMappingInfo* _Last)
    {
        rln(_First, _Last, (StandardLayouts.brt*)(block));
    }

    /// <summary>
    /// bsi is also the allocator type of AllocateInstrumentRates.
    /// </summary>
    internal static unsafe void DestroyInstrumentRateRange(StandardLayouts.LayoutBlock109* block, autotrade.InstrumentRate* _First, autotrade.InstrumentRate* _Last)
    {
        rlo(_First, _Last, (StandardLayouts.bsi*)(block));
    }

    /// <summary>
    /// brz is also the allocator type of AllocateAccountBindingInfos.
    /// </summary>
    internal static unsafe void DestroyAccountBindingInfoRange(StandardLayouts.LayoutBlock124* block, autotrade.TradeAccountBindingInfo* _First, autotrade.TradeAccountBindingInfo* _Last)
    {
        rlp(_First, _Last, (StandardLayouts.brz*)(block));
    }

    /// <summary>
    /// Records only the node address, in the iterator's first eight bytes, and returns the same
    /// iterator pointer. _Plist is not stored. The other InitIterator overloads in this class
    /// follow the same form for their own node and iterator types.
    /// </summary>
    internal static unsafe StandardLayouts.bso* InitIterator(StandardLayouts.bso* iterator, StandardLayouts.bsg* _Pnode, StandardLayouts.bsf* _Plist)
    {
        *((System.Int64*)(iterator)) = (System.Int64)(_Pnode);
        return iterator;
    }

    /// <summary>
    /// Reserves space for count nodes of 80 bytes each. count * 80 is computed in unsigned 64-bit
    /// arithmetic. Any count above 230584300921369395 would overflow, because that is the largest
    /// value whose product with 80 still fits, so such counts are replaced by UInt64.MaxValue.
    /// Requests of 4096 bytes or more go to kaj, smaller non-zero ones go to Allocate, and zero
    /// returns null. The allocator argument is not read.
    /// </summary>
    internal static unsafe StandardLayouts.bsg* AllocateBsgNodes(StandardLayouts.bsl* allocator, System.UInt64 count)
    {
        System.UInt64 byteCount = count * 80UL;
        // Without the clamp, the product would wrap to a small number and yield a buffer far
        // smaller than count nodes.
        if (230584300921369395UL < count)
        {
            byteCount = System.UInt64.MaxValue;
        }
        void* memory;
        // Example: count 51 needs 4080 bytes and goes to Allocate, while count 52 needs 4160 and
        // goes to kaj.
        if (byteCount >= 4096UL)
        {
            memory = kaj(byteCount);
        }
        else if (byteCount != 0UL)
        {
            memory = Allocate(byteCount);
        }
        else
        {
            // A zero count allocates nothing, so a null result here means an empty buffer, not a
            // failed allocation.
            memory = null;
        }
        return (StandardLayouts.bsg*)(memory);
    }

    /// <summary>
    /// Deletes one 88-bytes node. The size given to delete has to be the size the node was
    /// allocated with.
    /// </summary>
    internal static unsafe void DeallocateNode(StandardLayouts.bsj* _Al, StandardLayouts.bsb* _Ptr)
    {
        void* node = (void*)(_Ptr);
        delete(node, 88UL);
    }

    internal static unsafe void DeallocateNode(StandardLayouts.bsk* _Al, StandardLayouts.bsd* _Ptr)
    {
        void* node = (void*)(_Ptr);
        delete(node, 80UL);
    }

    /// <summary>
    /// 80 bytes is one element as sized by AllocateBsgNodes.
    /// </summary>
    internal static unsafe void DeallocateNode(StandardLayouts.bsl* _Al, StandardLayouts.bsg* _Ptr)
    {
        void* node = (void*)(_Ptr);
        delete(node, 80UL);
    }

    /// <summary>
    /// Same sizing scheme with 12-byte elements. The clamp limit is UInt64.MaxValue divided by 12.
    /// Count 341 needs 4092 bytes and uses Allocate, while 342 needs 4104 and uses kaj.
    /// </summary>
    internal static unsafe autotrade.OrderPriceOffset* AllocateOrderPriceOffsets(StandardLayouts.brs* allocator, System.UInt64 count)
    {
        System.UInt64 byteCount = count * 12UL;
        if (1537228672809129301UL < count)
        {
            byteCount = System.UInt64.MaxValue;
        }
        void* memory;
        if (byteCount >= 4096UL)
        {
            memory = kaj(byteCount);
        }
        else if (byteCount != 0UL)
        {
            memory = Allocate(byteCount);
        }
        else
        {
            memory = null;
        }
        return (autotrade.OrderPriceOffset*)(memory);
    }

    /// <summary>
    /// 136-byte elements. Count 30 is 4080 bytes and goes to Allocate, 31 is 4216 bytes and goes to
    /// kaj, and counts above 135637824071393761 are clamped.
    /// </summary>
    internal static unsafe autotrade.StrategyInfo* AllocateStrategyInfos(StandardLayouts.brr* allocator, System.UInt64 count)
    {
        System.UInt64 byteCount = count * 136UL;
        if (135637824071393761UL < count)
        {
            byteCount = System.UInt64.MaxValue;
        }
        void* memory;
        if (byteCount >= 4096UL)
        {
            memory = kaj(byteCount);
        }
        else if (byteCount != 0UL)
        {
            memory = Allocate(byteCount);
        }
        else
        {
            memory = null;
        }
        return (autotrade.StrategyInfo*)(memory);
    }

    /// <summary>
    /// 48-byte elements. Count 85 is 4080 bytes and goes to Allocate, 86 is 4128 bytes and goes to
    /// kaj, and counts above 384307168202282325 are clamped.
    /// </summary>
    internal static unsafe autotrade.AutoTradeAlgoSettingInfo* AllocateAlgoSettingInfos(StandardLayouts.brw* allocator, System.UInt64 count)
    {
        System.UInt64 byteCount = count * 48UL;
        if (384307168202282325UL < count)
        {
            byteCount = System.UInt64.MaxValue;
        }
        void* memory;
        if (byteCount >= 4096UL)
        {
            memory = kaj(byteCount);
        }
        else if (byteCount != 0UL)
        {
            memory = Allocate(byteCount);
        }
        else
        {
            memory = null;
        }
        return (autotrade.AutoTradeAlgoSettingInfo*)(memory);
    }

    /// <summary>
    /// Uses the same 48-byte size, clamp limit and 85/86 split as AllocateAlgoSettingInfos.
    /// </summary>
    internal static unsafe autotrade.LayerMappingInfo* AllocateLayerMappingInfos(StandardLayouts.brt* allocator, System.UInt64 count)
    {
        System.UInt64 byteCount = count * 48UL;
        if (384307168202282325UL < count)
        {
            byteCount = System.UInt64.MaxValue;
        }
        void* memory;
        if (byteCount >= 4096UL)
        {
            memory = kaj(byteCount);
        }
        else if (byteCount != 0UL)
        {
            memory = Allocate(byteCount);
        }
        else
        {
            memory = null;
        }
        return (autotrade.LayerMappingInfo*)(memory);
    }

    /// <summary>
    /// 168-byte elements. Count 24 is 4032 bytes and goes to Allocate, 25 is 4200 bytes and goes to
    /// kaj, and counts above 109802048057794950 are clamped.
    /// </summary>
    internal static unsafe autotrade.TradeAccountBindingInfo* AllocateAccountBindingInfos(StandardLayouts.brz* allocator, System.UInt64 count)
    {
        System.UInt64 byteCount = count * 168UL;
        if (109802048057794950UL < count)
        {
            byteCount = System.UInt64.MaxValue;
        }
        void* memory;
        if (byteCount >= 4096UL)
        {
            memory = kaj(byteCount);
        }
        else if (byteCount != 0UL)
        {
            memory = Allocate(byteCount);
        }
        else
        {
            memory = null;
        }
        return (autotrade.TradeAccountBindingInfo*)(memory);
    }

    /// <summary>
    /// 80-byte elements, so the clamp limit and the 51/52 split match AllocateBsgNodes.
    /// </summary>
    internal static unsafe brivivik.InstrumentTradeSetting* AllocateInstrumentTradeSettings(StandardLayouts.bcy* allocator, System.UInt64 count)
    {
        System.UInt64 byteCount = count * 80UL;
        if (230584300921369395UL < count)
        {
            byteCount = System.UInt64.MaxValue;
        }
        void* memory;
        if (byteCount >= 4096UL)
        {
            memory = kaj(byteCount);
        }
        else if (byteCount != 0UL)
        {
            memory = Allocate(byteCount);
        }
        else
        {
            memory = null;
        }
        return (brivivik.InstrumentTradeSetting*)(memory);
    }

    /// <summary>
    /// 112-byte elements. Count 36 is 4032 bytes and goes to Allocate, 37 is 4144 bytes and goes to
    /// kaj, and counts above 164703072086692425 are clamped.
    /// </summary>
    internal static unsafe brivivik.TBDataRange* AllocateDataRanges(StandardLayouts.bru* allocator, System.UInt64 count)
    {
        System.UInt64 byteCount = count * 112UL;
        if (164703072086692425UL < count)
        {
            byteCount = System.UInt64.MaxValue;
        }
        void* memory;
        if (byteCount >= 4096UL)
        {
            memory = kaj(byteCount);
        }
        else if (byteCount != 0UL)
        {
            memory = Allocate(byteCount);
        }
        else
        {
            memory = null;
        }
        return (brivivik.TBDataRange*)(memory);
    }

    internal static unsafe void DestroyBss(StandardLayouts.bss* block)
    {
    }

    internal static unsafe void DestroyBsr(StandardLayouts.bsr* block)
    {
    }

    internal static unsafe void DestroyBsz(StandardLayouts.bsz* block)
    {
    }

    internal static unsafe void DestroyBst(StandardLayouts.bst* block)
    {
    }

    /// <summary>
    /// Reads the start of the setting as an IndexRange and passes it to koa. DestroyStrategySetting
    /// below does the same for its type.
    /// </summary>
    internal static unsafe void DestroyTradeUnitIgnoreAutoTrade(autotrade.TradeUnitIgnoreAutoTrade* setting)
    {
        koa((StandardLayouts.IndexRange*)(setting));
    }

    internal static unsafe void DestroyStrategySetting(tradeunit.StrategySetting* setting)
    {
        koa((StandardLayouts.IndexRange*)(setting));
    }

    /// <summary>
    /// These forward the block pointer unchanged to rrs and, below, to rrt, rru, rrv, rry, rrz and
    /// rsa.
    /// </summary>
    internal static unsafe void DestroyLayoutBlock126(StandardLayouts.LayoutBlock126* block)
    {
        rrs(block);
    }

    internal static unsafe void DestroyNativeRecord92(StandardLayouts.NativeRecord92* block)
    {
        rrt(block);
    }

    internal static unsafe void DestroyLayoutBlock108(StandardLayouts.LayoutBlock108* block)
    {
        rru(block);
    }

    internal static unsafe void DestroyLayoutBlock100(StandardLayouts.LayoutBlock100* block)
    {
        rrv(block);
    }

    internal static unsafe void DestroyLayoutBlock119(StandardLayouts.LayoutBlock119* block)
    {
        rry(block);
    }

    internal static unsafe void DestroyLayoutBlock106(StandardLayouts.LayoutBlock106* block)
    {
        rrz(block);
    }

    internal static unsafe void DestroyLayoutBlock125(StandardLayouts.LayoutBlock125* block)
    {
        rsa(block);
    }

    /// <summary>
    /// Reinterprets the block as NativeRecord16_25 and lets FreeHeadNode delete a 64-byte head
    /// node, the same size as one AllocateBuiNodes element.
    /// </summary>
    internal static unsafe void ReleaseHeadNode(StandardLayouts.NativeRecord16_85* block)
    {
        FreeHeadNode((StandardLayouts.NativeRecord16_25*)(block));
    }

    /// <summary>
    /// Frees a 96-byte head node. DeallocateNode for NativeRecord16_83 deletes buj nodes with the
    /// same 96 bytes that AllocateBujNodes reserves per element.
    /// </summary>
    internal static unsafe void ReleaseHeadNode(StandardLayouts.NativeRecord16_83* block)
    {
        FreeHeadNode((StandardLayouts.NativeRecord16_23*)(block));
    }

    /// <summary>
    /// Frees a 32-byte head node, the element size used by AllocateBulNodes.
    /// </summary>
    internal static unsafe void ReleaseHeadNode(StandardLayouts.NativeRecord16_80* block)
    {
        FreeHeadNode((StandardLayouts.NativeRecord16_20*)(block));
    }

    /// <summary>
    /// Root-node pattern for a bug node, which DeallocateNode deletes as 128 bytes.
    /// </summary>
    internal static unsafe void ReleaseRootNode(StandardLayouts.NativeBlock16_47* block)
    {
        DeallocateNode((StandardLayouts.bum*)(block), (StandardLayouts.bug*)(*((System.Int64*)(block))));
    }

    /// <summary>
    /// Reads the head address from the block's first eight bytes and deletes 64 bytes there. The
    /// field is not cleared, so each block must be released only once.
    /// </summary>
    internal static unsafe void FreeHeadNode(StandardLayouts.NativeRecord16_25* block)
    {
        delete((void*)(*((System.Int64*)(block))), 64UL);
    }

    internal static unsafe void FreeHeadNode(StandardLayouts.NativeRecord16_23* block)
    {
        delete((void*)(*((System.Int64*)(block))), 96UL);
    }

    internal static unsafe void FreeHeadNode(StandardLayouts.NativeRecord16_20* block)
    {
        delete((void*)(*((System.Int64*)(block))), 32UL);
    }

    /// <summary>
    /// rts receives the block as btv, the allocator type AllocateTradeUnitAlgoSettings takes.
    /// </summary>
    internal static unsafe void DestroyTradeUnitAlgoSettingRange(StandardLayouts.NativeRecord92* block, tradeunit.TradeUnitAlgoSetting* _First, tradeunit.TradeUnitAlgoSetting* _Last)
    {
        rts(_First, _Last, (StandardLayouts.btv*)(block));
    }

    /// <summary>
    /// bty is also the allocator type of AllocateBreedSettings.
    /// </summary>
    internal static unsafe void DestroyBreedSettingRange(StandardLayouts.LayoutBlock108* block, autotrade.BreedSetting* _First, autotrade.BreedSetting* _Last)
    {
        rtt(_First, _Last, (StandardLayouts.bty*)(block));
    }

    /// <summary>
    /// btw is also the allocator type of AllocateStrategyAccountSettings.
    /// </summary>
    internal static unsafe void DestroyStrategyAccountSettingRange(StandardLayouts.LayoutBlock119* block, autotrade.StrategyAccountSetting* _First, autotrade.StrategyAccountSetting* _Last)
    {
        rtv(_First, _Last, (StandardLayouts.btw*)(block));
    }

    internal static unsafe void DestroyStatusSettingRange(StandardLayouts.LayoutBlock106* block, autotrade.AutoTradeStatusSetting* _First, autotrade.AutoTradeStatusSetting* _Last)
    {
    }

    /// <summary>
    /// Passes the range to rtw, with the block reinterpreted as buk.
    /// </summary>
    internal static unsafe void DestroyTradeUnitIdRange(StandardLayouts.LayoutBlock125* block, autotrade.TradeUnitID* _First, autotrade.TradeUnitID* _Last)
    {
        rtw(_First, _Last, (StandardLayouts.buk*)(block));
    }

    /// <summary>
    /// 96 bytes matches one element from AllocateBujNodes and the head size FreeHeadNode uses for
    /// NativeRecord16_23.
    /// </summary>
    internal static unsafe void DeallocateNode(StandardLayouts.NativeRecord16_83* block, StandardLayouts.buj* _Pnode)
    {
        void* node = (void*)(_Pnode);
        delete(node, 96UL);
    }

    /// <summary>
    /// 64-byte elements. Count 63 is 4032 bytes and goes to Allocate. Count 64 is exactly 4096
    /// bytes and goes to kaj, because the test is &gt;=. The clamp limit is 2^58 - 1.
    /// </summary>
    internal static unsafe StandardLayouts.bui* AllocateBuiNodes(StandardLayouts.bun* allocator, System.UInt64 count)
    {
        System.UInt64 byteCount = count * 64UL;
        if (288230376151711743UL < count)
        {
            byteCount = System.UInt64.MaxValue;
        }
        void* memory;
        if (byteCount >= 4096UL)
        {
            memory = kaj(byteCount);
        }
        else if (byteCount != 0UL)
        {
            memory = Allocate(byteCount);
        }
        else
        {
            memory = null;
        }
        return (StandardLayouts.bui*)(memory);
    }

    /// <summary>
    /// 96-byte elements. Count 42 is 4032 bytes and goes to Allocate, 43 is 4128 bytes and goes to
    /// kaj, and counts above 192153584101141162 are clamped.
    /// </summary>
    internal static unsafe StandardLayouts.buj* AllocateBujNodes(StandardLayouts.buo* allocator, System.UInt64 count)
    {
        System.UInt64 byteCount = count * 96UL;
        if (192153584101141162UL < count)
        {
            byteCount = System.UInt64.MaxValue;
        }
        void* memory;
        if (byteCount >= 4096UL)
        {
            memory = kaj(byteCount);
        }
        else if (byteCount != 0UL)
        {
            memory = Allocate(byteCount);
        }
        else
        {
            memory = null;
        }
        return (StandardLayouts.buj*)(memory);
    }

    /// <summary>
    /// 32-byte elements. Count 127 is 4064 bytes and goes to Allocate, 128 is exactly 4096 bytes
    /// and goes to kaj, and the clamp limit is 2^59 - 1.
    /// </summary>
    internal static unsafe StandardLayouts.bul* AllocateBulNodes(StandardLayouts.bup* allocator, System.UInt64 count)
    {
        System.UInt64 byteCount = count * 32UL;
        if (576460752303423487UL < count)
        {
            byteCount = System.UInt64.MaxValue;
        }
        void* memory;
        if (byteCount >= 4096UL)
        {
            memory = kaj(byteCount);
        }
        else if (byteCount != 0UL)
        {
            memory = Allocate(byteCount);
        }
        else
        {
            memory = null;
        }
        return (StandardLayouts.bul*)(memory);
    }

    /// <summary>
    /// Deletes a 128-byte node; ReleaseRootNode for NativeBlock16_47 routes here.
    /// </summary>
    internal static unsafe void DeallocateNode(StandardLayouts.bum* _Al, StandardLayouts.bug* _Ptr)
    {
        void* node = (void*)(_Ptr);
        delete(node, 128UL);
    }

    /// <summary>
    /// Uses the same 32-byte size, clamp limit and 127/128 split as AllocateBulNodes.
    /// </summary>
    internal static unsafe tradeunit.TradeUnitAlgoSetting* AllocateTradeUnitAlgoSettings(StandardLayouts.btv* allocator, System.UInt64 count)
    {
        System.UInt64 byteCount = count * 32UL;
        if (576460752303423487UL < count)
        {
            byteCount = System.UInt64.MaxValue;
        }
        void* memory;
        if (byteCount >= 4096UL)
        {
            memory = kaj(byteCount);
        }
        else if (byteCount != 0UL)
        {
            memory = Allocate(byteCount);
        }
        else
        {
            memory = null;
        }
        return (tradeunit.TradeUnitAlgoSetting*)(memory);
    }

    /// <summary>
    /// 264-byte elements. Count 15 is 3960 bytes and goes to Allocate, 16 is 4224 bytes and goes to
    /// kaj, and counts above 69874030582233150 are clamped.
    /// </summary>
    internal static unsafe autotrade.BreedSetting* AllocateBreedSettings(StandardLayouts.bty* allocator, System.UInt64 count)
    {
        System.UInt64 byteCount = count * 264UL;
        if (69874030582233150UL < count)
        {
            byteCount = System.UInt64.MaxValue;
        }
        void* memory;
        if (byteCount >= 4096UL)
        {
            memory = kaj(byteCount);
        }
        else if (byteCount != 0UL)
        {
            memory = Allocate(byteCount);
        }
        else
        {
            memory = null;
        }
        return (autotrade.BreedSetting*)(memory);
    }

    /// <summary>
    /// 48-byte elements with the same limit and 85/86 split as AllocateAlgoSettingInfos.
    /// </summary>
    internal static unsafe autotrade.StrategyAccountSetting* AllocateStrategyAccountSettings(StandardLayouts.btw* allocator, System.UInt64 count)
    {
        System.UInt64 byteCount = count * 48UL;
        if (384307168202282325UL < count)
        {
            byteCount = System.UInt64.MaxValue;
        }
        void* memory;
        if (byteCount >= 4096UL)
        {
            memory = kaj(byteCount);
        }
        else if (byteCount != 0UL)
        {
            memory = Allocate(byteCount);
        }
        else
        {
            memory = null;
        }
        return (autotrade.StrategyAccountSetting*)(memory);
    }

    /// <summary>
    /// 8-byte elements. Count 511 is 4088 bytes and goes to Allocate, 512 is exactly 4096 bytes and
    /// goes to kaj, and the clamp limit is 2^61 - 1.
    /// </summary>
    internal static unsafe autotrade.AutoTradeStatusSetting* AllocateStatusSettings(StandardLayouts.btx* allocator, System.UInt64 count)
    {
        System.UInt64 byteCount = count * 8UL;
        if (2305843009213693951UL < count)
        {
            byteCount = System.UInt64.MaxValue;
        }
        void* memory;
        if (byteCount >= 4096UL)
        {
            memory = kaj(byteCount);
        }
        else if (byteCount != 0UL)
        {
            memory = Allocate(byteCount);
        }
        else
        {
            memory = null;
        }
        return (autotrade.AutoTradeStatusSetting*)(memory);
    }

    /// <summary>
    /// Frees a 40-byte head node. DeallocateNode for NativeRecord16_84 deletes buz nodes with the
    /// same 40 bytes.
    /// </summary>
    internal static unsafe void ReleaseHeadNode(StandardLayouts.NativeRecord16_84* block)
    {
        FreeHeadNode((StandardLayouts.NativeRecord16_24*)(block));
    }

    /// <summary>
    /// Frees a 240-byte head node through the NativeRecord16_07 view.
    /// </summary>
    internal static unsafe void ReleaseHeadNode(StandardLayouts.NativeRecord16_67* block)
    {
        FreeHeadNode((StandardLayouts.NativeRecord16_07*)(block));
    }

    internal static unsafe void FreeHeadNode(StandardLayouts.NativeRecord16_07* block)
    {
        delete((void*)(*((System.Int64*)(block))), 240UL);
    }

    internal static unsafe void FreeHeadNode(StandardLayouts.NativeRecord16_24* block)
    {
        delete((void*)(*((System.Int64*)(block))), 40UL);
    }

    /// <summary>
    /// 40 bytes matches the head node size freed for NativeRecord16_24.
    /// </summary>
    internal static unsafe void DeallocateNode(StandardLayouts.NativeRecord16_84* block, StandardLayouts.buz* _Pnode)
    {
        void* node = (void*)(_Pnode);
        delete(node, 40UL);
    }

    internal static unsafe void DestroyBva(StandardLayouts.bva* block)
    {
    }

    /// <summary>
    /// Frees a 112-byte head node through the NativeRecord16_06 view.
    /// </summary>
    internal static unsafe void ReleaseHeadNode(StandardLayouts.NativeRecord16_66* block)
    {
        FreeHeadNode((StandardLayouts.NativeRecord16_06*)(block));
    }

    internal static unsafe void FreeHeadNode(StandardLayouts.NativeRecord16_06* block)
    {
        delete((void*)(*((System.Int64*)(block))), 112UL);
    }

    /// <summary>
    /// 56-byte elements. Count 73 is 4088 bytes and goes to Allocate, 74 is 4144 bytes and goes to
    /// kaj, and counts above 329406144173384850 are clamped.
    /// </summary>
    internal static unsafe autotrade.InstrumentRate* AllocateInstrumentRates(StandardLayouts.bsi* allocator, System.UInt64 count)
    {
        System.UInt64 byteCount = count * 56UL;
        if (329406144173384850UL < count)
        {
            byteCount = System.UInt64.MaxValue;
        }
        void* memory;
        if (byteCount >= 4096UL)
        {
            memory = kaj(byteCount);
        }
        else if (byteCount != 0UL)
        {
            memory = Allocate(byteCount);
        }
        else
        {
            memory = null;
        }
        return (autotrade.InstrumentRate*)(memory);
    }

    internal static unsafe void DestroyException(StandardLayouts.exception* error)
    {
    }

    /// <summary>
    /// Conversion is delegated to jhx; the native text is passed by pointer.
    /// </summary>
    internal static unsafe System.String ToManagedString(StandardLayouts.MessageText* stdString)
    {
        return jhx(stdString);
    }

    /// <summary>
    /// Builds a numeric-array plot entry whose content is a one-element List&lt;double&gt;. For
    /// example, datas 2.5 gives type DataType_NumericArray and content [2.5]. The name is converted
    /// with sbp.
    /// </summary>
    internal static unsafe torsafen.NativeTBPlotData ToPlotDataArray(System.Double datas, StandardLayouts.MessageText* name)
    {
        torsafen.NativeTBPlotData plotData = new torsafen.NativeTBPlotData();
        plotData.name = sbp(name);
        plotData.type = torsafen.NativeTBLDataType.DataType_NumericArray;
        System.Collections.Generic.List<System.Double> values = new System.Collections.Generic.List<System.Double>();
        values.Add(datas);
        plotData.content = values;
        return plotData;
    }

    /// <summary>
    /// String-array form: data is also converted with sbp and wrapped as a one-element
    /// List&lt;string&gt;, tagged DataType_StringArray.
    /// </summary>
    internal static unsafe torsafen.NativeTBPlotData ToPlotDataArray(StandardLayouts.MessageText* data, StandardLayouts.MessageText* name)
    {
        torsafen.NativeTBPlotData plotData = new torsafen.NativeTBPlotData();
        plotData.name = sbp(name);
        plotData.type = torsafen.NativeTBLDataType.DataType_StringArray;
        System.Collections.Generic.List<System.String> values = new System.Collections.Generic.List<System.String>();
        values.Add(sbp(data));
        plotData.content = values;
        return plotData;
    }

    /// <summary>
    /// Scalar form: content holds the boxed long, and the type is set to DataType_Integer so the
    /// tag matches what content holds.
    /// </summary>
    internal static unsafe torsafen.NativeTBPlotData ToPlotData(System.Int64 data, StandardLayouts.MessageText* name)
    {
        torsafen.NativeTBPlotData plotData = new torsafen.NativeTBPlotData();
        plotData.name = sbp(name);
        plotData.type = torsafen.NativeTBLDataType.DataType_Integer;
        plotData.content = data;
        return plotData;
    }

    /// <summary>
    /// content holds a boxed double, tagged DataType_Numeric.
    /// </summary>
    internal static unsafe torsafen.NativeTBPlotData ToPlotData(System.Double datas, StandardLayouts.MessageText* name)
    {
        torsafen.NativeTBPlotData plotData = new torsafen.NativeTBPlotData();
        plotData.name = sbp(name);
        plotData.type = torsafen.NativeTBLDataType.DataType_Numeric;
        plotData.content = datas;
        return plotData;
    }

    /// <summary>
    /// The U1 marshaling attribute treats the Boolean as a single byte at the native boundary.
    /// content holds the boxed bool, tagged DataType_Bool.
    /// </summary>
    internal static unsafe torsafen.NativeTBPlotData ToPlotData([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean data, StandardLayouts.MessageText* name)
    {
        torsafen.NativeTBPlotData plotData = new torsafen.NativeTBPlotData();
        plotData.name = sbp(name);
        plotData.type = torsafen.NativeTBLDataType.DataType_Bool;
        plotData.content = data;
        return plotData;
    }

    /// <summary>
    /// content holds the sbp-converted string, tagged DataType_String.
    /// </summary>
    internal static unsafe torsafen.NativeTBPlotData ToPlotData(StandardLayouts.MessageText* data, StandardLayouts.MessageText* name)
    {
        torsafen.NativeTBPlotData plotData = new torsafen.NativeTBPlotData();
        plotData.name = sbp(name);
        plotData.type = torsafen.NativeTBLDataType.DataType_String;
        plotData.content = sbp(data);
        return plotData;
    }

    /// <summary>
    /// Reads the plot record's start as a TBObjectData and hands it to jyt.
    /// </summary>
    internal static unsafe void DestroyTBPlotData(autotrade.TBPlotData* plotData)
    {
        jyt((autotrade.TBObjectData*)(plotData));
    }

    internal static unsafe void DestroyCapitalCurveTarget(autotrade.CapitalCurveTarget* target)
    {
        jgp((brivivik.TradingAccountID*)(target));
    }

    internal static unsafe void SetBarsAtIndexes(autotrade.AutoTradeBlockM* bars, autotrade.Bar* value, StandardLayouts.IndexRange* indexs)
    {
    }

    internal static unsafe void CopyBars(autotrade.AutoTradeBlockM* bars, autotrade.AutoTradeBlockM* src)
    {
    }

    internal static unsafe void ResizeBars(autotrade.AutoTradeBlockM* bars, System.UInt64 sz, autotrade.Bar value)
    {
    }

    internal static unsafe void SortBars(autotrade.AutoTradeBlockM* bars, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean ascending)
    {
    }

    internal static unsafe void InsertBars(autotrade.AutoTradeBlockM* bars, System.UInt64 pos, autotrade.AutoTradeBlockM* src, System.UInt64 startIndex, System.UInt64 count)
    {
    }

    internal static unsafe void InsertBars(autotrade.AutoTradeBlockM* bars, System.UInt64 pos, autotrade.Bar* value)
    {
    }

    internal static unsafe void AppendBar(autotrade.AutoTradeBlockM* bars, autotrade.Bar* value)
    {
    }

    internal static unsafe void RemoveBars(autotrade.AutoTradeBlockM* bars, System.UInt64 pos, System.UInt64 count)
    {
    }

    internal static unsafe autotrade.AutoTradeBlockM* AssignBars(autotrade.AutoTradeBlockM* bars, autotrade.Bar* src)
    {
        return bars;
    }

    internal static unsafe autotrade.AutoTradeBlockM* AssignBars(autotrade.AutoTradeBlockM* bars, autotrade.AutoTradeBlockF* src)
    {
        return bars;
    }

    internal static unsafe autotrade.AutoTradeBlockM* AssignBars(autotrade.AutoTradeBlockM* bars, autotrade.AutoTradeBlockM* src)
    {
        return bars;
    }

    internal static unsafe autotrade.AutoTradeBlockM* AssignBarsFrom(autotrade.AutoTradeBlockM* bars, autotrade.AutoTradeBlockM* src)
    {
        return bars;
    }

    internal static unsafe System.UInt64 GetBarCount(autotrade.AutoTradeBlockM* bars)
    {
        return 0UL;
    }

    internal static unsafe void ClearBars(autotrade.AutoTradeBlockM* bars)
    {
    }

    /// <summary>
    /// The FindBlockP overloads pass the map and key to smr and reinterpret the result as
    /// AutoTradeBlockP. The key may be native text, an AutoTradeBlockI or an AutoTradeBlockP.
    /// </summary>
    internal static unsafe autotrade.AutoTradeBlockP* FindBlockP(autotrade.AutoTradeBlockI* map, StandardLayouts.MessageText* src)
    {
        return (autotrade.AutoTradeBlockP*)(smr(map, src));
    }

    internal static unsafe autotrade.AutoTradeBlockP* FindBlockP(autotrade.AutoTradeBlockI* map, autotrade.AutoTradeBlockI* src)
    {
        return (autotrade.AutoTradeBlockP*)(smr(map, src));
    }

    internal static unsafe autotrade.AutoTradeBlockP* FindBlockP(autotrade.AutoTradeBlockI* map, autotrade.AutoTradeBlockP* src)
    {
        return (autotrade.AutoTradeBlockP*)(smr(map, src));
    }

    internal static unsafe autotrade.AutoTradeBlockP* FindBlockPAt(autotrade.AutoTradeBlockI* map, autotrade.AutoTradeBlockP* src)
    {
        return (autotrade.AutoTradeBlockP*)(smr(map, src));
    }

    /// <summary>
    /// The FindBlockO overloads pass the map and key to smu and reinterpret the result as
    /// AutoTradeBlockO. Here the key may be a double pointer or a block.
    /// </summary>
    internal static unsafe autotrade.AutoTradeBlockO* FindBlockO(autotrade.AutoTradeBlockH* map, System.Double* src)
    {
        return (autotrade.AutoTradeBlockO*)(smu(map, src));
    }

    internal static unsafe autotrade.AutoTradeBlockO* FindBlockO(autotrade.AutoTradeBlockH* map, autotrade.AutoTradeBlockH* src)
    {
        return (autotrade.AutoTradeBlockO*)(smu(map, src));
    }

    internal static unsafe autotrade.AutoTradeBlockO* FindBlockO(autotrade.AutoTradeBlockH* map, autotrade.AutoTradeBlockO* src)
    {
        return (autotrade.AutoTradeBlockO*)(smu(map, src));
    }

    internal static unsafe autotrade.AutoTradeBlockO* FindBlockOAt(autotrade.AutoTradeBlockH* map, autotrade.AutoTradeBlockO* src)
    {
        return (autotrade.AutoTradeBlockO*)(smu(map, src));
    }

    /// <summary>
    /// The count is whatever xyr returns for the block; GetBlockACount uses xys the same way.
    /// </summary>
    internal static unsafe System.UInt64 GetBlockBCount(autotrade.AutoTradeBlockB* block)
    {
        return xyr(block);
    }

    internal static unsafe System.UInt64 GetBlockACount(autotrade.AutoTradeBlockA* block)
    {
        return xys(block);
    }

    /// <summary>
    /// Frees a 32-byte head node. DeallocateNode for NativeRecord16_64 deletes bxy nodes with the
    /// same 32 bytes.
    /// </summary>
    internal static unsafe void ReleaseHeadNode(StandardLayouts.NativeRecord16_64* block)
    {
        FreeHeadNode((StandardLayouts.NativeRecord16_04*)(block));
    }

    /// <summary>
    /// Frees a 24-byte head node. DeallocateNode for NativeRecord16_69 deletes xd nodes with the
    /// same size.
    /// </summary>
    internal static unsafe void ReleaseHeadNode(StandardLayouts.NativeRecord16_69* block)
    {
        FreeHeadNode((StandardLayouts.NativeRecord16_09*)(block));
    }

    /// <summary>
    /// Frees a 24-byte head node. DeallocateNode for NativeRecord16_98 deletes xe nodes with the
    /// same size.
    /// </summary>
    internal static unsafe void ReleaseHeadNode(StandardLayouts.NativeRecord16_98* block)
    {
        FreeHeadNode((StandardLayouts.NativeRecord16_38*)(block));
    }

    /// <summary>
    /// Forwards the block to soq. DestroyLayoutBlock101 forwards its block to sot.
    /// </summary>
    internal static unsafe void DestroyLayoutBlock102(StandardLayouts.LayoutBlock102* block)
    {
        soq(block);
    }

    internal static unsafe void DestroyLayoutBlock101(StandardLayouts.LayoutBlock101* block)
    {
        sot(block);
    }

    /// <summary>
    /// Root-node pattern again: the address in the first eight bytes goes to DeallocateBxp, which
    /// sets the size to delete.
    /// </summary>
    internal static unsafe void ReleaseRootNode(StandardLayouts.NativeBlock16_59* block)
    {
        DeallocateBxp((StandardLayouts.byr*)(block), (StandardLayouts.bxp*)(*((System.Int64*)(block))));
    }

    internal static unsafe StandardLayouts.bwl* InitIterator(StandardLayouts.bwl* iterator, StandardLayouts.bxu* _Pnode, StandardLayouts.bxv* _Plist)
    {
        *((System.Int64*)(iterator)) = (System.Int64)(_Pnode);
        return iterator;
    }

    internal static unsafe StandardLayouts.bwn* InitIterator(StandardLayouts.bwn* iterator, StandardLayouts.bxw* _Pnode, StandardLayouts.bxx* _Plist)
    {
        *((System.Int64*)(iterator)) = (System.Int64)(_Pnode);
        return iterator;
    }

    internal static unsafe void FreeHeadNode(StandardLayouts.NativeRecord16_04* block)
    {
        delete((void*)(*((System.Int64*)(block))), 32UL);
    }

    /// <summary>
    /// Root-node pattern: the stored vq node address goes to DeallocateVq, with the block
    /// reinterpreted as xu.
    /// </summary>
    internal static unsafe void ReleaseRootNode(StandardLayouts.NativeBlock16_56* block)
    {
        DeallocateVq((StandardLayouts.xu*)(block), (StandardLayouts.vq*)(*((System.Int64*)(block))));
    }

    internal static unsafe StandardLayouts.bwd* InitIterator(StandardLayouts.bwd* iterator, StandardLayouts.wa* _Pnode, StandardLayouts.xv* _Plist)
    {
        *((System.Int64*)(iterator)) = (System.Int64)(_Pnode);
        return iterator;
    }

    /// <summary>
    /// These ReleaseRootNode overloads read the root address from the block's first eight bytes and
    /// pass it, with the block reinterpreted as the allocator type, to the matching Deallocate
    /// member (Pv, Qd, Qh, Qo, Rp, Rt, Rw, Xj, Uj, Xp, Ut, Uy).
    /// </summary>
    internal static unsafe void ReleaseRootNode(StandardLayouts.NativeBlock16_50* block)
    {
        DeallocatePv((StandardLayouts.xx*)(block), (StandardLayouts.pv*)(*((System.Int64*)(block))));
    }

    internal static unsafe void ReleaseRootNode(StandardLayouts.NativeBlock16_27* block)
    {
        DeallocateQd((StandardLayouts.xz*)(block), (StandardLayouts.qd*)(*((System.Int64*)(block))));
    }

    internal static unsafe void ReleaseRootNode(StandardLayouts.NativeBlock16_29* block)
    {
        DeallocateQh((StandardLayouts.ya*)(block), (StandardLayouts.qh*)(*((System.Int64*)(block))));
    }

    internal static unsafe void ReleaseRootNode(StandardLayouts.NativeBlock16_49* block)
    {
        DeallocateQo((StandardLayouts.yd*)(block), (StandardLayouts.qo*)(*((System.Int64*)(block))));
    }

    /// <summary>
    /// Forwards the block to spr.
    /// </summary>
    internal static unsafe void DestroyNativeBlock16009(StandardLayouts.NativeBlock16009* block)
    {
        spr(block);
    }

    internal static unsafe StandardLayouts.ez* InitIterator(StandardLayouts.ez* iterator, StandardLayouts.we* _Pnode, StandardLayouts.wf* _Plist)
    {
        *((System.Int64*)(iterator)) = (System.Int64)(_Pnode);
        return iterator;
    }

    internal static unsafe StandardLayouts.cp* InitIterator(StandardLayouts.cp* iterator, StandardLayouts.qt* _Pnode, StandardLayouts.qu* _Plist)
    {
        *((System.Int64*)(iterator)) = (System.Int64)(_Pnode);
        return iterator;
    }

    internal static unsafe void ReleaseRootNode(StandardLayouts.NativeBlock16_31* block)
    {
        DeallocateRp((StandardLayouts.yk*)(block), (StandardLayouts.rp*)(*((System.Int64*)(block))));
    }

    internal static unsafe void ReleaseRootNode(StandardLayouts.NativeBlock16_30* block)
    {
        DeallocateRt((StandardLayouts.ym*)(block), (StandardLayouts.rt*)(*((System.Int64*)(block))));
    }

    internal static unsafe void ReleaseRootNode(StandardLayouts.NativeBlock16_32* block)
    {
        DeallocateRw((StandardLayouts.yo*)(block), (StandardLayouts.rw*)(*((System.Int64*)(block))));
    }

    /// <summary>
    /// NativeRecord16_09 and NativeRecord16_38 both free 24-byte head nodes, matching
    /// DeallocateNode for xd and xe.
    /// </summary>
    internal static unsafe void FreeHeadNode(StandardLayouts.NativeRecord16_09* block)
    {
        delete((void*)(*((System.Int64*)(block))), 24UL);
    }

    internal static unsafe void FreeHeadNode(StandardLayouts.NativeRecord16_38* block)
    {
        delete((void*)(*((System.Int64*)(block))), 24UL);
    }

    internal static unsafe void ReleaseRootNode(StandardLayouts.NativeBlock16_37* block)
    {
        DeallocateXj((StandardLayouts.yy*)(block), (StandardLayouts.xj*)(*((System.Int64*)(block))));
    }

    internal static unsafe void ReleaseRootNode(StandardLayouts.NativeBlock16_35* block)
    {
        DeallocateUj((StandardLayouts.zi*)(block), (StandardLayouts.uj*)(*((System.Int64*)(block))));
    }

    internal static unsafe void ReleaseRootNode(StandardLayouts.NativeBlock16_39* block)
    {
        DeallocateXp((StandardLayouts.zl*)(block), (StandardLayouts.xp*)(*((System.Int64*)(block))));
    }

    internal static unsafe void ReleaseRootNode(StandardLayouts.NativeBlock16_34* block)
    {
        DeallocateUt((StandardLayouts.zn*)(block), (StandardLayouts.ut*)(*((System.Int64*)(block))));
    }

    internal static unsafe void ReleaseRootNode(StandardLayouts.NativeBlock16_38* block)
    {
        DeallocateUy((StandardLayouts.zo*)(block), (StandardLayouts.uy*)(*((System.Int64*)(block))));
    }

    internal static unsafe StandardLayouts.byk* InitIterator(StandardLayouts.byk* iterator, StandardLayouts.bxg* _Pnode, StandardLayouts.bxh* _Plist)
    {
        *((System.Int64*)(iterator)) = (System.Int64)(_Pnode);
        return iterator;
    }

    /// <summary>
    /// Returns the same address viewed as byn, the allocator type AllocateBlockIPointers takes;
    /// nothing is copied.
    /// </summary>
    internal static unsafe StandardLayouts.byn* ToBynView(StandardLayouts.bym* block)
    {
        return (StandardLayouts.byn*)(block);
    }

    /// <summary>
    /// Returns the same address viewed as byp, the allocator type AllocateBlockHPointers takes.
    /// </summary>
    internal static unsafe StandardLayouts.byp* ToBypView(StandardLayouts.byo* block)
    {
        return (StandardLayouts.byp*)(block);
    }

    internal static unsafe StandardLayouts.bvl* InitIterator(StandardLayouts.bvl* iterator, StandardLayouts.bxl* _Pnode, StandardLayouts.bxm* _Plist)
    {
        *((System.Int64*)(iterator)) = (System.Int64)(_Pnode);
        return iterator;
    }

    internal static unsafe StandardLayouts.bws* InitIterator(StandardLayouts.bws* iterator, StandardLayouts.bxp* _Pnode, StandardLayouts.bxq* _Plist)
    {
        *((System.Int64*)(iterator)) = (System.Int64)(_Pnode);
        return iterator;
    }

    internal static unsafe StandardLayouts.bvs* InitIterator(StandardLayouts.bvs* iterator, StandardLayouts.bxy* _Pnode, StandardLayouts.bxz* _Plist)
    {
        *((System.Int64*)(iterator)) = (System.Int64)(_Pnode);
        return iterator;
    }

    internal static unsafe StandardLayouts.li* InitIterator(StandardLayouts.li* iterator, StandardLayouts.qd* _Pnode, StandardLayouts.qe* _Plist)
    {
        *((System.Int64*)(iterator)) = (System.Int64)(_Pnode);
        return iterator;
    }

    internal static unsafe StandardLayouts.lk* InitIterator(StandardLayouts.lk* iterator, StandardLayouts.qh* _Pnode, StandardLayouts.qi* _Plist)
    {
        *((System.Int64*)(iterator)) = (System.Int64)(_Pnode);
        return iterator;
    }

    internal static unsafe void InitWithAllocator(StandardLayouts.NativeBlock16_48* block, StandardLayouts.AllocatorQl* _Al)
    {
    }

    /// <summary>
    /// Deletes a 24-byte xd node, the size FreeHeadNode uses for NativeRecord16_09.
    /// </summary>
    internal static unsafe void DeallocateNode(StandardLayouts.NativeRecord16_69* block, StandardLayouts.xd* _Pnode)
    {
        void* node = (void*)(_Pnode);
        delete(node, 24UL);
    }

    internal static unsafe void DeallocateNode(StandardLayouts.NativeRecord16_98* block, StandardLayouts.xe* _Pnode)
    {
        void* node = (void*)(_Pnode);
        // Deletes a 24-byte xe node, the size FreeHeadNode uses for NativeRecord16_38.
        delete(node, 24UL);
    }

    internal static unsafe StandardLayouts.oa* InitIterator(StandardLayouts.oa* iterator, StandardLayouts.uy* _Pnode, StandardLayouts.uz* _Plist)
    {
        *((System.Int64*)(iterator)) = (System.Int64)(_Pnode);
        return iterator;
    }

    /// <summary>
    /// Forwards the block to sui.
    /// </summary>
    internal static unsafe void DestroyLayoutBlock107(StandardLayouts.LayoutBlock107* block)
    {
        sui(block);
    }

    internal static unsafe void DestroyBlockIPointerRange(StandardLayouts.LayoutBlock102* block, autotrade.AutoTradeBlockI** _First, autotrade.AutoTradeBlockI** _Last)
    {
    }

    internal static unsafe void DestroyBlockHPointerRange(StandardLayouts.LayoutBlock101* block, autotrade.AutoTradeBlockH** _First, autotrade.AutoTradeBlockH** _Last)
    {
    }

    /// <summary>
    /// Deletes a 32-byte bxy node, the same size FreeHeadNode uses for NativeRecord16_04.
    /// </summary>
    internal static unsafe void DeallocateNode(StandardLayouts.NativeRecord16_64* block, StandardLayouts.bxy* _Pnode)
    {
        void* node = (void*)(_Pnode);
        delete(node, 32UL);
    }

    internal static unsafe StandardLayouts.zv* InitIterator(StandardLayouts.zv* iterator, StandardLayouts.vq* _Pnode, StandardLayouts.vp* _Plist)
    {
        *((System.Int64*)(iterator)) = (System.Int64)(_Pnode);
        return iterator;
    }

    internal static unsafe StandardLayouts.bye* InitIterator(StandardLayouts.bye* iterator, StandardLayouts.vt* _Pnode, StandardLayouts.vs* _Plist)
    {
        *((System.Int64*)(iterator)) = (System.Int64)(_Pnode);
        return iterator;
    }

    internal static unsafe StandardLayouts.xw* InitIterator(StandardLayouts.xw* iterator, StandardLayouts.pv* _Pnode, StandardLayouts.pw* _Plist)
    {
        *((System.Int64*)(iterator)) = (System.Int64)(_Pnode);
        return iterator;
    }

    internal static unsafe StandardLayouts.yc* InitIterator(StandardLayouts.yc* iterator, StandardLayouts.qo* _Pnode, StandardLayouts.qp* _Plist)
    {
        *((System.Int64*)(iterator)) = (System.Int64)(_Pnode);
        return iterator;
    }

    internal static unsafe StandardLayouts.zq* InitIterator(StandardLayouts.zq* iterator, StandardLayouts.wt* _Pnode, StandardLayouts.ws* _Plist)
    {
        *((System.Int64*)(iterator)) = (System.Int64)(_Pnode);
        return iterator;
    }

    /// <summary>
    /// Passes the block-P range to tef, with the block reinterpreted as zr. DestroyLayoutBlock104
    /// forwards the whole block to svm.
    /// </summary>
    internal static unsafe void DestroyBlockPRange(StandardLayouts.LayoutBlock104* block, autotrade.AutoTradeBlockP* _First, autotrade.AutoTradeBlockP* _Last)
    {
        tef(_First, _Last, (StandardLayouts.zr*)(block));
    }

    internal static unsafe void DestroyLayoutBlock104(StandardLayouts.LayoutBlock104* block)
    {
        svm(block);
    }

    /// <summary>
    /// Passes the block-O range to teh, with the block reinterpreted as zs. DestroyLayoutBlock103
    /// forwards to svq.
    /// </summary>
    internal static unsafe void DestroyBlockORange(StandardLayouts.LayoutBlock103* block, autotrade.AutoTradeBlockO* _First, autotrade.AutoTradeBlockO* _Last)
    {
        teh(_First, _Last, (StandardLayouts.zs*)(block));
    }

    internal static unsafe void DestroyLayoutBlock103(StandardLayouts.LayoutBlock103* block)
    {
        svq(block);
    }

    internal static unsafe StandardLayouts.yj* InitIterator(StandardLayouts.yj* iterator, StandardLayouts.rp* _Pnode, StandardLayouts.rq* _Plist)
    {
        *((System.Int64*)(iterator)) = (System.Int64)(_Pnode);
        return iterator;
    }

    internal static unsafe StandardLayouts.yl* InitIterator(StandardLayouts.yl* iterator, StandardLayouts.rt* _Pnode, StandardLayouts.ru* _Plist)
    {
        *((System.Int64*)(iterator)) = (System.Int64)(_Pnode);
        return iterator;
    }

    internal static unsafe StandardLayouts.yn* InitIterator(StandardLayouts.yn* iterator, StandardLayouts.rw* _Pnode, StandardLayouts.rx* _Plist)
    {
        *((System.Int64*)(iterator)) = (System.Int64)(_Pnode);
        return iterator;
    }

    /// <summary>
    /// The root address from the first eight bytes goes to DeallocateZfNode, with the block read as
    /// AllocatorZf.
    /// </summary>
    internal static unsafe void ReleaseRootNode(StandardLayouts.NativeBlock16_42* block)
    {
        DeallocateZfNode((StandardLayouts.AllocatorZf*)(block), (StandardLayouts.zf*)(*((System.Int64*)(block))));
    }

    internal static unsafe StandardLayouts.zh* InitIterator(StandardLayouts.zh* iterator, StandardLayouts.uj* _Pnode, StandardLayouts.uk* _Plist)
    {
        *((System.Int64*)(iterator)) = (System.Int64)(_Pnode);
        return iterator;
    }

    internal static unsafe StandardLayouts.zm* InitIterator(StandardLayouts.zm* iterator, StandardLayouts.ut* _Pnode, StandardLayouts.uu* _Plist)
    {
        *((System.Int64*)(iterator)) = (System.Int64)(_Pnode);
        return iterator;
    }

    /// <summary>
    /// Same-address reinterpretation of a byq block as byt.
    /// </summary>
    internal static unsafe StandardLayouts.byt* ToBytView(StandardLayouts.byq* block)
    {
        return (StandardLayouts.byt*)(block);
    }

    internal static unsafe void DestroyBarRange(StandardLayouts.LayoutBlock107* block, autotrade.Bar* _First, autotrade.Bar* _Last)
    {
    }

    /// <summary>
    /// Reserves count pointer slots of 8 bytes each. Count 511 is 4088 bytes and goes to Allocate,
    /// 512 is exactly 4096 bytes and goes to kaj, counts above 2^61 - 1 are clamped, and zero
    /// returns null.
    /// </summary>
    internal static unsafe autotrade.AutoTradeBlockI** AllocateBlockIPointers(StandardLayouts.byn* allocator, System.UInt64 count)
    {
        System.UInt64 byteCount = count * 8UL;
        if (2305843009213693951UL < count)
        {
            byteCount = System.UInt64.MaxValue;
        }
        void* memory;
        if (byteCount >= 4096UL)
        {
            memory = kaj(byteCount);
        }
        else if (byteCount != 0UL)
        {
            memory = Allocate(byteCount);
        }
        else
        {
            memory = null;
        }
        return (autotrade.AutoTradeBlockI**)(memory);
    }

    /// <summary>
    /// Same sizing as AllocateBlockIPointers, for AutoTradeBlockH pointers; byp comes from
    /// ToBypView.
    /// </summary>
    internal static unsafe autotrade.AutoTradeBlockH** AllocateBlockHPointers(StandardLayouts.byp* allocator, System.UInt64 count)
    {
        System.UInt64 byteCount = count * 8UL;
        if (2305843009213693951UL < count)
        {
            byteCount = System.UInt64.MaxValue;
        }
        void* memory;
        if (byteCount >= 4096UL)
        {
            memory = kaj(byteCount);
        }
        else if (byteCount != 0UL)
        {
            memory = Allocate(byteCount);
        }
        else
        {
            memory = null;
        }
        return (autotrade.AutoTradeBlockH**)(memory);
    }
}
