/*
 * Provides typed native-memory helpers and GCHandle plumbing for managed callback objects. Each
 * Allocate* method multiplies a count by a fixed element size and picks a path by the result: 4096
 * bytes or more goes to AllocateLarge, smaller non-zero sizes go to Allocate, and zero returns
 * null. The matching release helpers pass a pointer and a fixed byte size to delete, and the
 * holder-based DeleteNodeN and FreeListHeadN helpers first read that pointer out of the first 8
 * bytes of the structure they receive. For each of the four callback slot types, Get resolves the
 * object from a GCHandle kept as a 64-bit integer, Set retargets that same handle, Reset disposes
 * the old target before retargeting, and Free releases the handle and zeroes the slot, so Free has
 * to be the last call on a slot. Iterator initializers and head copies each write one pointer into
 * the first 8 bytes of their result.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module1 {
    /// <summary>
    /// Sizes the request as _Count × 72 bytes and picks an allocation path by size. Example: _Count
    /// 10 gives 720 bytes and goes to Allocate, _Count 57 gives 4104 bytes and goes to
    /// AllocateLarge, and _Count 0 returns null without calling either allocator. The other
    /// Allocate* methods here use the same three-way split with their own element sizes.
    /// </summary>
    internal static StandardLayouts.PeakNode* AllocatePeakNodes(StandardLayouts.PeakNodeAllocator* allocator, ulong _Count) {
        // The product is computed before the overflow check, so for huge counts it can wrap
        // around; the first branch below replaces it in that case.
        ulong byteCount = _Count * 72uL;
        void* block;
        // The limit is ulong.MaxValue / 72 rounded down, the largest count whose 72-byte product
        // still fits in 64 bits. Any larger count gets ulong.MaxValue as its byte count instead of
        // a wrapped, too-small value, and that request goes to AllocateLarge.
        if (_Count > 256204778801521550uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (StandardLayouts.PeakNode*)block;
    }

    /// <summary>
    /// Same scheme with 24-byte elements. The count limit is ulong.MaxValue / 24 rounded down.
    /// Example: _Count 170 gives 4080 bytes and goes to Allocate, while _Count 171 gives 4104 bytes
    /// and goes to AllocateLarge.
    /// </summary>
    internal static StandardLayouts.PeakArrayNode* AllocatePeakArrayNodes(StandardLayouts.PeakArrayAllocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 24uL;
        void* block;
        if (_Count > 768614336404564650uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (StandardLayouts.PeakArrayNode*)block;
    }

    /// <summary>
    /// Same scheme with 96-byte elements, limited at ulong.MaxValue / 96 rounded down. Example:
    /// _Count 42 gives 4032 bytes via Allocate, while _Count 43 gives 4128 bytes via AllocateLarge.
    /// </summary>
    internal static StandardLayouts.NodeUn* AllocateUnNodes(StandardLayouts.AllocatorUn* allocator, ulong _Count) {
        ulong byteCount = _Count * 96uL;
        void* block;
        if (_Count > 192153584101141162uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (StandardLayouts.NodeUn*)block;
    }

    /// <summary>
    /// Releases one node by passing the pointer and a fixed 72-byte size to delete. Because the
    /// size is fixed, this release matches a single 72-byte node and not a multi-element block.
    /// </summary>
    internal static void DeallocateTreeNode(StandardLayouts.TreeNodeAllocator* _Al, StandardLayouts.TreeNode* _Ptr) {
        delete(_Ptr, 72uL);
    }

    /// <summary>
    /// Uses the same 72-byte release as the tree node. 72 is also the element size
    /// AllocatePeakNodes multiplies by, so a one-element block from it is released with the size it
    /// was requested with.
    /// </summary>
    internal static void DeallocatePeakNode(StandardLayouts.PeakNodeAllocator* _Al, StandardLayouts.PeakNode* _Ptr) {
        delete(_Ptr, 72uL);
    }

    /// <summary>
    /// Same scheme with 120-byte elements, limited at ulong.MaxValue / 120 rounded down. Example:
    /// _Count 34 gives 4080 bytes via Allocate, while _Count 35 gives 4200 bytes via AllocateLarge.
    /// </summary>
    internal static TradePeak.CodeTypePosition* AllocateCodeTypePositions(StandardLayouts.CodeTypePositionAllocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 120uL;
        void* block;
        if (_Count > 153722867280912930uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (TradePeak.CodeTypePosition*)block;
    }

    /// <summary>
    /// Same scheme with 160-byte elements, limited at ulong.MaxValue / 160 rounded down. Example:
    /// _Count 25 gives 4000 bytes via Allocate, while _Count 26 gives 4160 bytes via AllocateLarge.
    /// </summary>
    internal static brivivik.TradingAccountID* AllocateTradingAccountIds(StandardLayouts.TradingAccountIdAllocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 160uL;
        void* block;
        if (_Count > 115292150460684697uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (brivivik.TradingAccountID*)block;
    }

    /// <summary>
    /// Returns the same literal that AllocateCodeIds uses as its overflow limit, ulong.MaxValue /
    /// 48 rounded down. The result is a constant and is the same for every self.
    /// </summary>
    internal static ulong MaxCodeIdCount(StandardLayouts.NativeRecord65* self) {
        return 384307168202282325uL;
    }

    /// <summary>
    /// Same scheme with 48-byte elements. Example: _Count 85 gives 4080 bytes via Allocate, while
    /// _Count 86 gives 4128 bytes via AllocateLarge. Because the limit equals MaxCodeIdCount, any
    /// count up to that value takes the normal size-based branches.
    /// </summary>
    internal static brivivik.ICodeID* AllocateCodeIds(StandardLayouts.CodeIdAllocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 48uL;
        void* block;
        if (_Count > 384307168202282325uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (brivivik.ICodeID*)block;
    }

    /// <summary>
    /// Reinterprets self as the tree-node allocator type and forwards to DeallocateTreeNode, so the
    /// node is released with the fixed 72-byte size.
    /// </summary>
    internal static void FreeTreeNode(StandardLayouts.NativeBlock16_53* self, StandardLayouts.TreeNode* _Pnode) {
        DeallocateTreeNode((StandardLayouts.TreeNodeAllocator*)self, _Pnode);
    }

    /// <summary>
    /// Reinterprets self as the peak-node allocator type and forwards to DeallocatePeakNode, which
    /// uses the 72-byte size.
    /// </summary>
    internal static void FreePeakNode(StandardLayouts.NativeBlock16_40* self, StandardLayouts.PeakNode* _Pnode) {
        DeallocatePeakNode((StandardLayouts.PeakNodeAllocator*)self, _Pnode);
    }

    /// <summary>
    /// Reinterprets self as the AllocatorUn type and forwards the node to DeallocateUnNode.
    /// </summary>
    internal static void FreeUnNode(StandardLayouts.NativeBlock16_58* self, StandardLayouts.NodeUn* _Pnode) {
        DeallocateUnNode((StandardLayouts.AllocatorUn*)self, _Pnode);
    }

    internal static void StatusSpiOnChannelStatus(brivivik.StatusSpi* self, brivivik.DataChannel* channel, brivivik.ResultStatus* status) {
    }

    internal static void StatusSpiOnMessage(brivivik.StatusSpi* self, StandardLayouts.MessageText* message, brivivik.ResultStatus* status) {
    }

    internal static void DepthSpiOnDepth(brivivik.DepthSpi* self, brivivik.TickDeepLevel* level) {
    }

    internal static void DepthSpiOnDepth(brivivik.DepthSpi* self, StandardLayouts.NativeRecord83* depth) {
    }

    internal static void DepthSpiOnDepthSnapshot(brivivik.DepthSpi* self, StandardLayouts.NativeRecord83* depth) {
    }

    internal static void DepthSpiOnDatePeriod(brivivik.DepthSpi* self, brivivik.DatePeriod* period) {
    }

    internal static void DepthSpiOnSnapshotProgress(brivivik.DepthSpi* self, brivivik.SnapshotProgress* progress) {
    }

    internal static void DepthSpiOnKLines(brivivik.DepthSpi* self, long code, StandardLayouts.NativeRecord69* klines) {
    }

    internal static void TimeSalesSpiOnConnected(brivivik.TimeSalesSpi* self) {
    }

    internal static void TimeSalesSpiOnStatus(brivivik.TimeSalesSpi* self, brivivik.ResultStatus* status) {
    }

    internal static void TimeSalesSpiOnTimeSales(brivivik.TimeSalesSpi* self, brivivik.TimeSalesRsp* response) {
    }

    internal static void TimeSalesSpiOnTimeSalesUpdate(brivivik.TimeSalesSpi* self, brivivik.TimeSalesRsp* response) {
    }

    internal static void TimeSalesSpiOnTimeSalesList(brivivik.TimeSalesSpi* self, StandardLayouts.NativeRecord73* records) {
    }

    internal static void DealListsSpiOnStatus(brivivik.DealListsSpi* self, brivivik.ResultStatus* status) {
    }

    internal static void DealListsSpiOnConnected(brivivik.DealListsSpi* self) {
    }

    internal static void DealListsSpiOnDealLists(brivivik.DealListsSpi* self, StandardLayouts.NativeRecord67* deals, int flags) {
    }

    internal static void StatusSpiDestroy(brivivik.StatusSpi* self) {
    }

    internal static void TimeSalesSpiDestroy(brivivik.TimeSalesSpi* self) {
    }

    internal static void DealListsSpiDestroy(brivivik.DealListsSpi* self) {
    }

    internal static void DepthSpiDestroy(brivivik.DepthSpi* self) {
    }

    /// <summary>
    /// Destruction is delegated entirely to TidyChannelList. DestroyMarketTypeList,
    /// DestroyTradingAccountList and the DestroyBlock methods below use the same single-call shape,
    /// each with its own Tidy method.
    /// </summary>
    internal static void DestroyChannelList(StandardLayouts.NativeRecord62* self) {
        TidyChannelList(self);
    }

    internal static void DestroyMarketTypeList(StandardLayouts.LayoutBlock131* self) {
        TidyMarketTypeList(self);
    }

    /// <summary>
    /// Resolves the managed depth callback object from the GCHandle whose IntPtr value sits as a
    /// 64-bit integer in the slot. The explicit GCHandle conversion throws
    /// InvalidOperationException when the slot holds zero, which is the state FreeDepthSpiHandle
    /// leaves behind. The final cast throws InvalidCastException if the handle targets some other
    /// type, and a null target yields null.
    /// </summary>
    [SecuritySafeCritical]
    internal static torsafen.CNativeDepthSpi GetDepthSpi(NativeBlockLong8M* handleSlot) {
        IntPtr pointer = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle) pointer;
        torsafen.CNativeDepthSpi spi = (torsafen.CNativeDepthSpi) handle.Target;
        return spi;
    }

    /// <summary>
    /// Frees the handle-table entry and then writes zero into the slot, so the freed handle value
    /// can't be read back out of the slot. After this, Get, Set and Reset on the same slot throw at
    /// the GCHandle conversion, so this must be the last call made on the slot.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeDepthSpiHandle(NativeBlockLong8M* handleSlot) {
        IntPtr pointer = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle) pointer;
        // GCHandle is a struct, so Free acts on the handle entry the local copy refers to. The
        // slot itself has to be cleared separately, and the next line does that.
        handle.Free();
        *(long*)handleSlot = 0L;
    }

    /// <summary>
    /// Resolves the deal-lists callback object in the same way as GetDepthSpi. A zero slot throws
    /// at the conversion and a wrongly typed target throws at the cast.
    /// </summary>
    [SecuritySafeCritical]
    internal static torsafen.CNativeDealListsSpi GetDealListsSpi(NativeBlockLong8L* handleSlot) {
        IntPtr pointer = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle) pointer;
        torsafen.CNativeDealListsSpi spi = (torsafen.CNativeDealListsSpi) handle.Target;
        return spi;
    }

    /// <summary>
    /// Frees the deal-lists handle and zeroes its slot. Like FreeDepthSpiHandle, it has to come
    /// after every other use of the slot.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void FreeDealListsSpiHandle(NativeBlockLong8L* handleSlot) {
        IntPtr pointer = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle) pointer;
        handle.Free();
        *(long*)handleSlot = 0L;
    }

    /// <summary>
    /// Resolves the time-and-sales callback object from its slot, with the same zero-slot and
    /// wrong-type failures as GetDepthSpi.
    /// </summary>
    [SecuritySafeCritical]
    internal static torsafen.CNativeTimeSalesSpi GetTimeSalesSpi(NativeBlockLong8X* handleSlot) {
        IntPtr pointer = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle) pointer;
        torsafen.CNativeTimeSalesSpi spi = (torsafen.CNativeTimeSalesSpi) handle.Target;
        return spi;
    }

    /// <summary>
    /// Frees the time-and-sales handle and zeroes the slot, which ends the slot's usable life.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeTimeSalesSpiHandle(NativeBlockLong8X* handleSlot) {
        IntPtr pointer = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle) pointer;
        handle.Free();
        *(long*)handleSlot = 0L;
    }

    /// <summary>
    /// Resolves the quote-status callback object from its slot, with the same conversion and cast
    /// rules as the other Get methods.
    /// </summary>
    [SecuritySafeCritical]
    internal static torsafen.CNativeQuoteStatusSpi GetQuoteStatusSpi(NativeBlockLong8Q* handleSlot) {
        IntPtr pointer = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle) pointer;
        torsafen.CNativeQuoteStatusSpi spi = (torsafen.CNativeQuoteStatusSpi) handle.Target;
        return spi;
    }

    /// <summary>
    /// Frees the quote-status handle and zeroes the slot, so it must run after any Reset or Set on
    /// that slot.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void FreeQuoteStatusSpiHandle(NativeBlockLong8Q* handleSlot) {
        IntPtr pointer = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle) pointer;
        handle.Free();
        *(long*)handleSlot = 0L;
    }

    /// <summary>
    /// Swaps in a new depth callback object while keeping the same GCHandle. When _new_ptr is a
    /// different object, the current target is disposed first if it implements IDisposable, and
    /// then SetDepthSpi retargets the handle. Passing the object that is already installed does
    /// nothing, so that object is never disposed while the handle still points at it. Passing null
    /// disposes the current target and leaves the handle pointing at null.
    /// </summary>
    internal static void ResetDepthSpi(msclr.DepthSpiHandle* self, torsafen.CNativeDepthSpi _new_ptr) {
        // Both sides are cast to object, so this is a reference comparison: a distinct object that
        // only compares equal still counts as a change.
        if ((object)GetDepthSpi((NativeBlockLong8M*)self) != (object)_new_ptr) {
            int hasCurrent;
            // Each GetDepthSpi call re-reads the slot and the handle, so the slot must still hold
            // a live handle or these calls throw.
            if (GetDepthSpi((NativeBlockLong8M*)self) == null) {
                hasCurrent = 0;
            } else {
                hasCurrent = 1;
            }
            // Disposal runs before the retarget, so the old object is torn down while the handle
            // still refers to it. A target that does not implement IDisposable is simply replaced.
            if (hasCurrent != 0) {
                (GetDepthSpi((NativeBlockLong8M*)self) as IDisposable)?.Dispose();
            }
            // Only the handle's Target changes. The slot keeps the same handle value, so anything
            // else reading this slot sees the new object.
            SetDepthSpi((NativeBlockLong8M*)self, _new_ptr);
        }
    }

    /// <summary>
    /// Follows the same compare, dispose and retarget sequence as ResetDepthSpi, applied to the
    /// deal-lists slot, and re-installing the current object has no effect.
    /// </summary>
    internal static void ResetDealListsSpi(msclr.DealListsSpiHandle* self, torsafen.CNativeDealListsSpi _new_ptr) {
        if ((object)GetDealListsSpi((NativeBlockLong8L*)self) != (object)_new_ptr) {
            int hasCurrent;
            if (GetDealListsSpi((NativeBlockLong8L*)self) == null) {
                hasCurrent = 0;
            } else {
                hasCurrent = 1;
            }
            if (hasCurrent != 0) {
                (GetDealListsSpi((NativeBlockLong8L*)self) as IDisposable)?.Dispose();
            }
            SetDealListsSpi((NativeBlockLong8L*)self, _new_ptr);
        }
    }

    /// <summary>
    /// Follows the same compare, dispose and retarget sequence for the time-and-sales slot. Dispose
    /// is called only on a non-null target that is a different object from _new_ptr.
    /// </summary>
    internal static void ResetTimeSalesSpi(msclr.TimeSalesSpiHandle* self, torsafen.CNativeTimeSalesSpi _new_ptr) {
        if ((object)GetTimeSalesSpi((NativeBlockLong8X*)self) != (object)_new_ptr) {
            int hasCurrent;
            if (GetTimeSalesSpi((NativeBlockLong8X*)self) == null) {
                hasCurrent = 0;
            } else {
                hasCurrent = 1;
            }
            if (hasCurrent != 0) {
                (GetTimeSalesSpi((NativeBlockLong8X*)self) as IDisposable)?.Dispose();
            }
            SetTimeSalesSpi((NativeBlockLong8X*)self, _new_ptr);
        }
    }

    /// <summary>
    /// Follows the same compare, dispose and retarget sequence for the quote-status slot. The slot
    /// must hold a live handle, since every step reads it through GetQuoteStatusSpi.
    /// </summary>
    internal static void ResetQuoteStatusSpi(msclr.QuoteStatusSpiHandle* self, torsafen.CNativeQuoteStatusSpi _new_ptr) {
        if ((object)GetQuoteStatusSpi((NativeBlockLong8Q*)self) != (object)_new_ptr) {
            int hasCurrent;
            if (GetQuoteStatusSpi((NativeBlockLong8Q*)self) == null) {
                hasCurrent = 0;
            } else {
                hasCurrent = 1;
            }
            if (hasCurrent != 0) {
                (GetQuoteStatusSpi((NativeBlockLong8Q*)self) as IDisposable)?.Dispose();
            }
            SetQuoteStatusSpi((NativeBlockLong8Q*)self, _new_ptr);
        }
    }

    /// <summary>
    /// Forwards both range bounds to DestroyChannels and reinterprets self as the
    /// DataChannelAllocator passed along with them.
    /// </summary>
    internal static void DestroyChannelRange(StandardLayouts.NativeRecord62* self, brivivik.DataChannel* _First, brivivik.DataChannel* _Last) {
        DestroyChannels(_First, _Last, (StandardLayouts.DataChannelAllocator*)self);
    }

    internal static void DestroyMarketTypeRange(StandardLayouts.LayoutBlock131* self, brivivik.IMarketType* _First, brivivik.IMarketType* _Last) {
    }

    /// <summary>
    /// Assigns value as the new Target of the existing GCHandle. GCHandle is a struct, but setting
    /// Target on the local copy updates the shared handle entry, so nothing has to be written back
    /// into the slot. The slot must hold an allocated handle, since a zero value throws at the
    /// conversion. The unchanged slot pointer is returned.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static NativeBlockLong8M* SetDepthSpi(NativeBlockLong8M* handleSlot, torsafen.CNativeDepthSpi value) {
        IntPtr pointer = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle) pointer;
        handle.Target = (object) value;
        return handleSlot;
    }

    /// <summary>
    /// Retargets the deal-lists handle in place, exactly like SetDepthSpi, and returns the same
    /// slot pointer.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static NativeBlockLong8L* SetDealListsSpi(NativeBlockLong8L* handleSlot, torsafen.CNativeDealListsSpi value) {
        IntPtr pointer = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle) pointer;
        handle.Target = (object) value;
        return handleSlot;
    }

    /// <summary>
    /// Retargets the time-and-sales handle in place. The slot's stored integer stays the same.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static NativeBlockLong8X* SetTimeSalesSpi(NativeBlockLong8X* handleSlot, torsafen.CNativeTimeSalesSpi value) {
        IntPtr pointer = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle) pointer;
        handle.Target = (object) value;
        return handleSlot;
    }

    /// <summary>
    /// Retargets the quote-status handle in place and returns the slot so callers can chain on it.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static NativeBlockLong8Q* SetQuoteStatusSpi(NativeBlockLong8Q* handleSlot, torsafen.CNativeQuoteStatusSpi value) {
        IntPtr pointer = new IntPtr(*(long*)handleSlot);
        GCHandle handle = (GCHandle) pointer;
        handle.Target = (object) value;
        return handleSlot;
    }

    internal static void TidyEmptyLayoutA(StandardLayouts.EmptyLayoutA* self) {
    }

    internal static void TidyEmptyLayoutB(StandardLayouts.EmptyLayoutB* self) {
    }

    internal static void TidyEmptyLayoutC(StandardLayouts.EmptyLayoutC* self) {
    }

    internal static void TidyEmptyLayoutD(StandardLayouts.EmptyLayoutD* self) {
    }

    internal static void DestroyTradingAccountList(StandardLayouts.NativeRecord89* self) {
        TidyTradingAccountList(self);
    }

    /// <summary>
    /// Reinterprets the record as its node holder and forwards it to DeleteNode336. Each
    /// ReleaseNodeN below pairs with the DeleteNodeN of the same size in the same way.
    /// </summary>
    internal static void ReleaseNode336(StandardLayouts.NativeRecord16_91* self) {
        DeleteNode336((StandardLayouts.NodeHolder336*)self);
    }

    internal static void ReleaseNode464(StandardLayouts.NativeRecord16_88* self) {
        DeleteNode464((StandardLayouts.NodeHolder464*)self);
    }

    internal static void ReleaseNode192(StandardLayouts.NativeRecord16_121* self) {
        DeleteNode192((StandardLayouts.NodeHolder192*)self);
    }

    internal static void ReleaseNode160(StandardLayouts.NativeRecord16_122* self) {
        DeleteNode160((StandardLayouts.NativeRecord16_62*)self);
    }

    internal static void ReleaseNode328(StandardLayouts.NativeRecord16_123* self) {
        DeleteNode328((StandardLayouts.NativeRecord16_63*)self);
    }

    internal static void ReleaseNode1016(StandardLayouts.NativeRecord16_115* self) {
        DeleteNode1016((StandardLayouts.NativeRecord16_55*)self);
    }

    internal static void ReleaseNode600(StandardLayouts.NativeRecord16_108* self) {
        DeleteNode600((StandardLayouts.NativeRecord16_48*)self);
    }

    internal static void ReleaseNode936(StandardLayouts.NativeRecord16_107* self) {
        DeleteNode936((StandardLayouts.NativeRecord16_47*)self);
    }

    internal static void ReleaseNode264(StandardLayouts.NativeRecord16_103* self) {
        DeleteNode264((StandardLayouts.NativeRecord16_43*)self);
    }

    internal static void ReleaseNode280(StandardLayouts.NativeRecord16_93* self) {
        DeleteNode280((StandardLayouts.NativeRecord16_33*)self);
    }

    internal static void ReleaseNode424(StandardLayouts.NativeRecord16_116* self) {
        DeleteNode424((StandardLayouts.NativeRecord16_56*)self);
    }

    internal static void ReleaseNode312(StandardLayouts.NativeRecord16_111* self) {
        DeleteNode312((StandardLayouts.NativeRecord16_51*)self);
    }

    internal static void ReleaseNode176(StandardLayouts.NativeRecord16_120* self) {
        DeleteNode176((StandardLayouts.NativeRecord16_60*)self);
    }

    internal static void ReleaseNode408(StandardLayouts.NativeRecord16_86* self) {
        DeleteNode408((StandardLayouts.NativeRecord16_26*)self);
    }

    /// <summary>
    /// Treats the first 8 bytes of self as a pointer to an 80-byte list node and releases that node
    /// through DeallocateListNode80. The same self pointer is reinterpreted as the allocator
    /// argument.
    /// </summary>
    internal static void FreeListHead80(StandardLayouts.NativeBlock16_64* self) {
        DeallocateListNode80((StandardLayouts.ListNode80Allocator*)self, (StandardLayouts.ListNode80*)*(long*)self);
    }

    /// <summary>
    /// Reads the head-node pointer from the first 8 bytes of self and releases it as a 96-byte list
    /// node.
    /// </summary>
    internal static void FreeListHead96(StandardLayouts.NativeBlock16_69* self) {
        DeallocateListNode96((StandardLayouts.ListNode96Allocator*)self, (StandardLayouts.ListNode96*)*(long*)self);
    }

    /// <summary>
    /// Reads the node pointer from the first 8 bytes of the holder and releases it with a 328-byte
    /// size. That size equals the element size AllocateNodes328 multiplies by, so a single node
    /// goes back with the size it was requested with.
    /// </summary>
    internal static void DeleteNode328(StandardLayouts.NativeRecord16_63* self) {
        delete((void*)*(long*)self, 328uL);
    }

    /// <summary>
    /// Uses the same holder pattern with a 192-byte size, matching AllocateNodes192's element size.
    /// </summary>
    internal static void DeleteNode192(StandardLayouts.NodeHolder192* self) {
        delete((void*)*(long*)self, 192uL);
    }

    /// <summary>
    /// Reads the head pointer from the first 8 bytes of self and releases it as a 208-byte list
    /// node.
    /// </summary>
    internal static void FreeListHead208(StandardLayouts.NativeBlock16_70* self) {
        DeallocateListNode208((StandardLayouts.ListNode208Allocator*)self, (StandardLayouts.ListNode208*)*(long*)self);
    }

    internal static void DeleteNode408(StandardLayouts.NativeRecord16_26* self) {
        delete((void*)*(long*)self, 408uL);
    }

    /// <summary>
    /// Builds an iterator that holds only the node pointer in its first 8 bytes. _Plist is not
    /// written into it, and self is returned for chaining.
    /// </summary>
    internal static StandardLayouts.ListIterator464* InitListIterator464(StandardLayouts.ListIterator464* self, StandardLayouts.ListNode464* _Pnode, StandardLayouts.List464* _Plist) {
        *(long*)self = (long) _Pnode;
        return self;
    }

    /// <summary>
    /// Uses the holder pattern: reads the pointer out of the first 8 bytes and releases it with the
    /// 464-byte size that AllocateListNodes464 uses per element.
    /// </summary>
    internal static void DeleteNode464(StandardLayouts.NodeHolder464* self) {
        delete((void*)*(long*)self, 464uL);
    }

    internal static void DeleteNode336(StandardLayouts.NodeHolder336* self) {
        delete((void*)*(long*)self, 336uL);
    }

    /// <summary>
    /// Reads the head pointer from the first 8 bytes of self and releases it as a 304-byte list
    /// node through DeallocateListNode304.
    /// </summary>
    internal static void FreeListHead304(StandardLayouts.NativeBlock16_46* self) {
        DeallocateListNode304((StandardLayouts.ListNode304Allocator*)self, (StandardLayouts.ListNode304*)*(long*)self);
    }

    internal static void DeleteNode160(StandardLayouts.NativeRecord16_62* self) {
        delete((void*)*(long*)self, 160uL);
    }

    /// <summary>
    /// Delegates all teardown to TidyBlock16076. The DestroyBlock methods further down each do the
    /// same with their own Tidy method.
    /// </summary>
    internal static void DestroyBlock16076(StandardLayouts.NativeBlock16076* self) {
        TidyBlock16076(self);
    }

    internal static void DeleteNode264(StandardLayouts.NativeRecord16_43* self) {
        delete((void*)*(long*)self, 264uL);
    }

    internal static void DeleteNode280(StandardLayouts.NativeRecord16_33* self) {
        delete((void*)*(long*)self, 280uL);
    }

    internal static void DeleteNode424(StandardLayouts.NativeRecord16_56* self) {
        delete((void*)*(long*)self, 424uL);
    }

    internal static void DeleteNode312(StandardLayouts.NativeRecord16_51* self) {
        delete((void*)*(long*)self, 312uL);
    }

    internal static void DeleteNode600(StandardLayouts.NativeRecord16_48* self) {
        delete((void*)*(long*)self, 600uL);
    }

    /// <summary>
    /// Copies the 8-byte head value at the start of self into result and returns result, so the
    /// caller gets a position that starts at the stored head.
    /// </summary>
    internal static StandardLayouts.HeadIterator16050* CopyHead16050(StandardLayouts.NativeBlock16050* self, StandardLayouts.HeadIterator16050* result) {
        *(long*)result = *(long*)self;
        return result;
    }

    /// <summary>
    /// Stores _Parg as the iterator's position in its first 8 bytes. _Pvector is not written, so
    /// the iterator holds only the element pointer.
    /// </summary>
    internal static StandardLayouts.CodeIdIterator* InitCodeIdIterator(StandardLayouts.CodeIdIterator* self, brivivik.ICodeID* _Parg, StandardLayouts._Container_base0* _Pvector) {
        *(long*)self = (long) _Parg;
        return self;
    }

    /// <summary>
    /// Uses the holder pattern with a 1016-byte size, the element size AllocateNodes1016 multiplies
    /// by.
    /// </summary>
    internal static void DeleteNode1016(StandardLayouts.NativeRecord16_55* self) {
        delete((void*)*(long*)self, 1016uL);
    }

    internal static void DeleteNode936(StandardLayouts.NativeRecord16_47* self) {
        delete((void*)*(long*)self, 936uL);
    }

    internal static void DestroyBlock16059(StandardLayouts.NativeBlock16059* self) {
        TidyBlock16059(self);
    }

    internal static void DestroyBlock16058(StandardLayouts.NativeBlock16058* self) {
        TidyBlock16058(self);
    }

    internal static void DestroyBlock16054(StandardLayouts.NativeBlock16054* self) {
        TidyBlock16054(self);
    }

    internal static void DestroyBlock16044(StandardLayouts.NativeBlock16044* self) {
        TidyBlock16044(self);
    }

    internal static void DestroyBlock16068(StandardLayouts.NativeBlock16068* self) {
        TidyBlock16068(self);
    }

    internal static void DestroyBlock16063(StandardLayouts.NativeBlock16063* self) {
        TidyBlock16063(self);
    }

    /// <summary>
    /// Reads the node pointer from the first 8 bytes of the holder and releases it with the
    /// 176-byte size.
    /// </summary>
    internal static void DeleteNode176(StandardLayouts.NativeRecord16_60* self) {
        delete((void*)*(long*)self, 176uL);
    }

    /// <summary>
    /// Initializes a map iterator the same way as the list iterators, by writing the node pointer
    /// into the first 8 bytes and returning self.
    /// </summary>
    internal static StandardLayouts.MapIterator80* InitMapIterator80(StandardLayouts.MapIterator80* self, StandardLayouts.MapNode80* _Pnode, StandardLayouts.Map80* _Plist) {
        *(long*)self = (long) _Pnode;
        return self;
    }

    internal static StandardLayouts.ListIterator80* InitListIterator80(StandardLayouts.ListIterator80* self, StandardLayouts.ListNode80* _Pnode, StandardLayouts.List80* _Plist) {
        *(long*)self = (long) _Pnode;
        return self;
    }

    internal static StandardLayouts.ListIterator96* InitListIterator96(StandardLayouts.ListIterator96* self, StandardLayouts.ListNode96* _Pnode, StandardLayouts.List96* _Plist) {
        *(long*)self = (long) _Pnode;
        return self;
    }

    internal static StandardLayouts.ListIterator208* InitListIterator208(StandardLayouts.ListIterator208* self, StandardLayouts.ListNode208* _Pnode, StandardLayouts.List208* _Plist) {
        *(long*)self = (long) _Pnode;
        return self;
    }

    internal static StandardLayouts.ListIterator312* InitListIterator312(StandardLayouts.ListIterator312* self, StandardLayouts.ListNode312* _Pnode, StandardLayouts.List312* _Plist) {
        *(long*)self = (long) _Pnode;
        return self;
    }

    /// <summary>
    /// Forwards both bounds with self reinterpreted as the TradingAccountAllocator, in the same
    /// shape as DestroyChannelRange.
    /// </summary>
    internal static void DestroyTradingAccountRange(StandardLayouts.NativeRecord89* self, brivivik.TradingAccount* _First, brivivik.TradingAccount* _Last) {
        DestroyTradingAccounts(_First, _Last, (StandardLayouts.TradingAccountAllocator*)self);
    }

    internal static StandardLayouts.ListIterator304* InitListIterator304(StandardLayouts.ListIterator304* self, StandardLayouts.ListNode304* _Pnode, StandardLayouts.List304* _Plist) {
        *(long*)self = (long) _Pnode;
        return self;
    }

    /// <summary>
    /// Uses the same 160-byte element size as AllocateTradingAccountIds, so it shares that count
    /// limit and the same split: 25 elements (4000 bytes) go to Allocate and 26 elements (4160
    /// bytes) go to AllocateLarge.
    /// </summary>
    internal static StandardLayouts.ListNode160* AllocateListNodes160(StandardLayouts.ListNode160Allocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 160uL;
        void* block;
        if (_Count > 115292150460684697uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (StandardLayouts.ListNode160*)block;
    }

    /// <summary>
    /// Same scheme with 80-byte elements. Example: _Count 51 gives 4080 bytes via Allocate, while
    /// _Count 52 gives 4160 bytes via AllocateLarge.
    /// </summary>
    internal static StandardLayouts.ListNode80* AllocateListNodes80(StandardLayouts.ListNode80Allocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 80uL;
        void* block;
        if (_Count > 230584300921369395uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (StandardLayouts.ListNode80*)block;
    }

    /// <summary>
    /// Same 96-byte sizing as AllocateUnNodes, with the same limit and the same 42/43 element split
    /// around 4096 bytes.
    /// </summary>
    internal static StandardLayouts.ListNode96* AllocateListNodes96(StandardLayouts.ListNode96Allocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 96uL;
        void* block;
        if (_Count > 192153584101141162uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (StandardLayouts.ListNode96*)block;
    }

    /// <summary>
    /// Same scheme with 328-byte elements. Example: _Count 12 gives 3936 bytes via Allocate, while
    /// _Count 13 gives 4264 bytes via AllocateLarge.
    /// </summary>
    internal static StandardLayouts.Node328* AllocateNodes328(StandardLayouts.Node328Allocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 328uL;
        void* block;
        if (_Count > 56240073395455950uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (StandardLayouts.Node328*)block;
    }

    /// <summary>
    /// Same scheme with 192-byte elements. Example: _Count 21 gives 4032 bytes via Allocate, while
    /// _Count 22 gives 4224 bytes via AllocateLarge.
    /// </summary>
    internal static StandardLayouts.Node192* AllocateNodes192(StandardLayouts.Node192Allocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 192uL;
        void* block;
        if (_Count > 96076792050570581uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (StandardLayouts.Node192*)block;
    }

    /// <summary>
    /// Same scheme with 208-byte elements. Example: _Count 19 gives 3952 bytes via Allocate, while
    /// _Count 20 gives 4160 bytes via AllocateLarge.
    /// </summary>
    internal static StandardLayouts.ListNode208* AllocateListNodes208(StandardLayouts.ListNode208Allocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 208uL;
        void* block;
        if (_Count > 88686269585142075uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (StandardLayouts.ListNode208*)block;
    }

    /// <summary>
    /// Same scheme with 464-byte elements. Example: _Count 8 gives 3712 bytes via Allocate, while
    /// _Count 9 gives 4176 bytes via AllocateLarge.
    /// </summary>
    internal static StandardLayouts.ListNode464* AllocateListNodes464(StandardLayouts.ListNode464Allocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 464uL;
        void* block;
        if (_Count > 39755913951960240uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (StandardLayouts.ListNode464*)block;
    }

    /// <summary>
    /// Same scheme with 336-byte elements. Example: _Count 12 gives 4032 bytes via Allocate, while
    /// _Count 13 gives 4368 bytes via AllocateLarge.
    /// </summary>
    internal static StandardLayouts.Node336* AllocateNodes336(StandardLayouts.Node336Allocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 336uL;
        void* block;
        if (_Count > 54901024028897475uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (StandardLayouts.Node336*)block;
    }

    /// <summary>
    /// Same scheme with 264-byte elements. Example: _Count 15 gives 3960 bytes via Allocate, while
    /// _Count 16 gives 4224 bytes via AllocateLarge.
    /// </summary>
    internal static StandardLayouts.ListNode264* AllocateListNodes264(StandardLayouts.ListNode264Allocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 264uL;
        void* block;
        if (_Count > 69874030582233150uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (StandardLayouts.ListNode264*)block;
    }

    /// <summary>
    /// Same scheme with 280-byte elements. Example: _Count 14 gives 3920 bytes via Allocate, while
    /// _Count 15 gives 4200 bytes via AllocateLarge.
    /// </summary>
    internal static StandardLayouts.ListNode280* AllocateListNodes280(StandardLayouts.ListNode280Allocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 280uL;
        void* block;
        if (_Count > 65881228834676970uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (StandardLayouts.ListNode280*)block;
    }

    /// <summary>
    /// Same scheme with 424-byte elements. Example: _Count 9 gives 3816 bytes via Allocate, while
    /// _Count 10 gives 4240 bytes via AllocateLarge.
    /// </summary>
    internal static StandardLayouts.ListNode424* AllocateListNodes424(StandardLayouts.ListNode424Allocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 424uL;
        void* block;
        if (_Count > 43506471871956489uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (StandardLayouts.ListNode424*)block;
    }

    /// <summary>
    /// Same scheme with 312-byte elements. Example: _Count 13 gives 4056 bytes via Allocate, while
    /// _Count 14 gives 4368 bytes via AllocateLarge.
    /// </summary>
    internal static StandardLayouts.ListNode312* AllocateListNodes312(StandardLayouts.ListNode312Allocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 312uL;
        void* block;
        if (_Count > 59124179723428050uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (StandardLayouts.ListNode312*)block;
    }

    /// <summary>
    /// Same scheme with 600-byte elements. Example: _Count 6 gives 3600 bytes via Allocate, while
    /// _Count 7 gives 4200 bytes via AllocateLarge.
    /// </summary>
    internal static StandardLayouts.Node600* AllocateNodes600(StandardLayouts.Node600Allocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 600uL;
        void* block;
        if (_Count > 30744573456182586uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (StandardLayouts.Node600*)block;
    }

    /// <summary>
    /// Same scheme with 1016-byte elements, limited at ulong.MaxValue / 1016 rounded down. Example:
    /// _Count 4 gives 4064 bytes via Allocate, while _Count 5 gives 5080 bytes via AllocateLarge.
    /// </summary>
    internal static StandardLayouts.Node1016* AllocateNodes1016(StandardLayouts.Node1016Allocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 1016uL;
        void* block;
        if (_Count > 18156244167036960uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (StandardLayouts.Node1016*)block;
    }

    /// <summary>
    /// Same scheme with 936-byte elements. Example: _Count 4 gives 3744 bytes via Allocate, while
    /// _Count 5 gives 4680 bytes via AllocateLarge.
    /// </summary>
    internal static StandardLayouts.Node936* AllocateNodes936(StandardLayouts.Node936Allocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 936uL;
        void* block;
        if (_Count > 19708059907809350uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (StandardLayouts.Node936*)block;
    }

    /// <summary>
    /// Same scheme with 176-byte elements. Example: _Count 23 gives 4048 bytes via Allocate, while
    /// _Count 24 gives 4224 bytes via AllocateLarge.
    /// </summary>
    internal static StandardLayouts.Node176* AllocateNodes176(StandardLayouts.Node176Allocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 176uL;
        void* block;
        if (_Count > 104811045873349725uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (StandardLayouts.Node176*)block;
    }

    /// <summary>
    /// Releases one list node with the fixed 80-byte size. The FreeListHead80 path reaches this
    /// method after reading the node pointer out of its block.
    /// </summary>
    internal static void DeallocateListNode80(StandardLayouts.ListNode80Allocator* _Al, StandardLayouts.ListNode80* _Ptr) {
        delete(_Ptr, 80uL);
    }

    internal static void DeallocateListNode96(StandardLayouts.ListNode96Allocator* _Al, StandardLayouts.ListNode96* _Ptr) {
        delete(_Ptr, 96uL);
    }

    internal static void DeallocateListNode208(StandardLayouts.ListNode208Allocator* _Al, StandardLayouts.ListNode208* _Ptr) {
        delete(_Ptr, 208uL);
    }

    internal static void DeallocateListNode304(StandardLayouts.ListNode304Allocator* _Al, StandardLayouts.ListNode304* _Ptr) {
        delete(_Ptr, 304uL);
    }

    internal static void DeallocateListNode160(StandardLayouts.ListNode160Allocator* _Al, StandardLayouts.ListNode160* _Ptr) {
        delete(_Ptr, 160uL);
    }

    /// <summary>
    /// Copies the 8-byte head stored at the start of self into result, as CopyHead16050 does, and
    /// returns result.
    /// </summary>
    internal static StandardLayouts.HeadIterator16_23* CopyHead16_23(StandardLayouts.NativeBlock16_23* self, StandardLayouts.HeadIterator16_23* result) {
        *(long*)result = *(long*)self;
        return result;
    }

    /// <summary>
    /// Same scheme with 480-byte elements. Example: _Count 8 gives 3840 bytes via Allocate, while
    /// _Count 9 gives 4320 bytes via AllocateLarge.
    /// </summary>
    internal static brivivik.TradingAccount* AllocateTradingAccounts(StandardLayouts.TradingAccountAllocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 480uL;
        void* block;
        if (_Count > 38430716820228232uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (brivivik.TradingAccount*)block;
    }

    /// <summary>
    /// Reinterprets the record as a holder and forwards it to DeleteNode72, which reads the node
    /// pointer and releases 72 bytes.
    /// </summary>
    internal static void ReleaseNode72(StandardLayouts.NativeRecord16_114* self) {
        DeleteNode72((StandardLayouts.NativeRecord16_54*)self);
    }

    internal static void ReleaseNode80(StandardLayouts.NativeRecord16_99* self) {
        DeleteNode80((StandardLayouts.NativeRecord16_39*)self);
    }

    /// <summary>
    /// Forwards the holder to DeleteNode24. FreeNode24 takes the same record type but receives the
    /// node pointer directly.
    /// </summary>
    internal static void ReleaseNode24(StandardLayouts.NativeRecord16_73* self) {
        DeleteNode24((StandardLayouts.NativeRecord16_13*)self);
    }

    /// <summary>
    /// Reads the head pointer from the first 8 bytes of self and releases it as an 80-byte map
    /// node, with self doubling as the allocator argument.
    /// </summary>
    internal static void FreeMapHead80(StandardLayouts.NativeBlock16_78* self) {
        DeallocateMapNode80((StandardLayouts.MapNode80Allocator*)self, (StandardLayouts.MapNode80*)*(long*)self);
    }

    internal static void DeleteNode72(StandardLayouts.NativeRecord16_54* self) {
        delete((void*)*(long*)self, 72uL);
    }

    internal static void DeleteNode80(StandardLayouts.NativeRecord16_39* self) {
        delete((void*)*(long*)self, 80uL);
    }

    internal static void DeleteNode24(StandardLayouts.NativeRecord16_13* self) {
        delete((void*)*(long*)self, 24uL);
    }

    /// <summary>
    /// Unlike DeleteNode24, which reads the pointer out of a holder, this takes the node pointer
    /// itself and releases it with the 24-byte size.
    /// </summary>
    internal static void FreeNode24(StandardLayouts.NativeRecord16_73* self, StandardLayouts.Node24* _Pnode) {
        delete(_Pnode, 24uL);
    }

    /// <summary>
    /// Releases one map node with the fixed 80-byte size, the same size AllocateMapNodes80 uses per
    /// element.
    /// </summary>
    internal static void DeallocateMapNode80(StandardLayouts.MapNode80Allocator* _Al, StandardLayouts.MapNode80* _Ptr) {
        delete(_Ptr, 80uL);
    }

    internal static void InitEmptyHead16_23(StandardLayouts.NativeBlock16_23* self, StandardLayouts._Not_a_node_tag tag) {
    }

    internal static void TidyEmptyLayoutE(StandardLayouts.EmptyLayoutE* self) {
    }

    /// <summary>
    /// Same 72-byte sizing and limit as AllocatePeakNodes: 56 elements (4032 bytes) go to Allocate
    /// and 57 elements (4104 bytes) go to AllocateLarge.
    /// </summary>
    internal static StandardLayouts.Node72* AllocateNodes72(StandardLayouts.Node72Allocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 72uL;
        void* block;
        if (_Count > 256204778801521550uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (StandardLayouts.Node72*)block;
    }

    /// <summary>
    /// Same 80-byte sizing as AllocateListNodes80, with the same limit and the same 51/52 element
    /// split around 4096 bytes.
    /// </summary>
    internal static StandardLayouts.Node80* AllocateNodes80(StandardLayouts.Node80Allocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 80uL;
        void* block;
        if (_Count > 230584300921369395uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (StandardLayouts.Node80*)block;
    }

    /// <summary>
    /// Same scheme with 408-byte elements. Example: _Count 10 gives 4080 bytes via Allocate, while
    /// _Count 11 gives 4488 bytes via AllocateLarge.
    /// </summary>
    internal static StandardLayouts.Node408* AllocateNodes408(StandardLayouts.Node408Allocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 408uL;
        void* block;
        if (_Count > 45212608023797920uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (StandardLayouts.Node408*)block;
    }

    /// <summary>
    /// Reinterprets self as the map-node allocator type and forwards the node to
    /// DeallocateMapNode80 for an 80-byte release.
    /// </summary>
    internal static void FreeMapNode80(StandardLayouts.NativeBlock16_78* self, StandardLayouts.MapNode80* _Pnode) {
        DeallocateMapNode80((StandardLayouts.MapNode80Allocator*)self, _Pnode);
    }

    /// <summary>
    /// Same 80-byte sizing as the other 80-byte allocators here, so a one-element block is the 80
    /// bytes that DeallocateMapNode80 later passes to delete.
    /// </summary>
    internal static StandardLayouts.MapNode80* AllocateMapNodes80(StandardLayouts.MapNode80Allocator* allocator, ulong _Count) {
        ulong byteCount = _Count * 80uL;
        void* block;
        if (_Count > 230584300921369395uL) {
            byteCount = ulong.MaxValue;
            block = AllocateLarge(byteCount);
        } else if (byteCount >= 4096uL) {
            block = AllocateLarge(byteCount);
        } else if (byteCount != 0uL) {
            block = Allocate(byteCount);
        } else {
            block = (void*)0;
        }
        return (StandardLayouts.MapNode80*)block;
    }

    /// <summary>
    /// Writes the node pointer into the iterator's first 8 bytes and returns self. The list
    /// argument is not recorded.
    /// </summary>
    internal static StandardLayouts.ListIterator264* InitListIterator264(StandardLayouts.ListIterator264* self, StandardLayouts.ListNode264* _Pnode, StandardLayouts.List264* _Plist) {
        *(long*)self = (long) _Pnode;
        return self;
    }

    internal static StandardLayouts.ListIterator280* InitListIterator280(StandardLayouts.ListIterator280* self, StandardLayouts.ListNode280* _Pnode, StandardLayouts.List280* _Plist) {
        *(long*)self = (long) _Pnode;
        return self;
    }

    /// <summary>
    /// Follows the same single-pointer iterator setup for 424-byte list nodes. Only _Pnode ends up
    /// in the iterator.
    /// </summary>
    internal static StandardLayouts.ListIterator424* InitListIterator424(StandardLayouts.ListIterator424* self, StandardLayouts.ListNode424* _Pnode, StandardLayouts.List424* _Plist) {
        *(long*)self = (long) _Pnode;
        return self;
    }
}
