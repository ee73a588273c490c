internal partial class Module1
{
    /// <summary>
    /// Disposing an element of this layout needs no work here, so callers can invoke it in their
    /// generic teardown path without special-casing the type.
    /// </summary>
    internal unsafe static void DisposeRefCountBase(StandardLayouts._Ref_count_base* a)
    {
    }

    internal unsafe static void* GetRefCountTypeInfo(StandardLayouts._Ref_count_base* a, type_info* typeInfo)
    {
        return null;
    }

    /// <summary>
    /// Atomically subtracts _Value from the 32-bit word at _Tgt by adding its two's-complement
    /// negation through the fetch-add helper that matches _Order, and returns that helper's result;
    /// TryReleaseRefCount treats the result as the count before the subtraction.
    /// </summary>
    internal unsafe static uint InterlockedSubtractOrdered(uint* _Tgt, uint _Value, StandardLayouts.memory_order _Order)
    {
        // Negating in int and casting back to uint makes unsigned wrap-around do the subtraction:
        // for _Value 1 the addend is 0xFFFFFFFF, so a stored 5 becomes 4 after the add.
        uint addend = (uint)(-(int)_Value);
        // Each memory order maps onto one of four fetch-add variants, so the subtraction gets at
        // least the ordering the caller asked for.
        switch (_Order)
        {
            case StandardLayouts.memory_order.memory_order_relaxed:
                return AtomicFetchAddRelaxed(_Tgt, addend);
            // Consume is served by the acquire variant, which gives at least the same ordering.
            case StandardLayouts.memory_order.memory_order_consume:
            case StandardLayouts.memory_order.memory_order_acquire:
                return AtomicFetchAddAcquire(_Tgt, addend);
            case StandardLayouts.memory_order.memory_order_release:
                return AtomicFetchAddRelease(_Tgt, addend);
            // Acquire-release shares the sequentially consistent variant.
            case StandardLayouts.memory_order.memory_order_acq_rel:
            case StandardLayouts.memory_order.memory_order_seq_cst:
                return AtomicFetchAddSeqCst(_Tgt, addend);
            // An order outside the enumeration leaves *_Tgt untouched and reports 0, which a
            // caller comparing against an old count cannot tell apart from a real zero.
            default:
                return 0u;
        }
    }

    /// <summary>
    /// Drops one reference from the QtPrivate.RefCount at a, read as a 32-bit word, and returns
    /// true while references remain, or when the count is -1; returns false when the count was
    /// already 0 or this call took it to 0.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool TryReleaseRefCount(QtPrivate.RefCount* a)
    {
        // A relaxed read is enough here because it only picks a branch; the decrement below is
        // what carries the ordering.
        int count = (int)AtomicLoad((uint*)a, StandardLayouts.memory_order.memory_order_relaxed);
        // A zero count means no reference is left to release, so nothing is written and false
        // comes back.
        if (count == 0)
        {
            return false;
        }
        // A count of -1 is never decremented: the call reports true and the stored value stays -1.
        if (count == -1)
        {
            return true;
        }
        // The subtraction returns the value before it, so subtracting 1 gives the new count: an
        // old count of 1 yields 0 and false, an old count of 3 yields 2 and true.
        return InterlockedSubtractOrdered((uint*)a, 1u, StandardLayouts.memory_order.memory_order_seq_cst) - 1u != 0u;
    }

    /// <summary>
    /// Returns how many wide characters the first _count bytes of _str need when converted with
    /// MultiByteToWideChar, plus one; it asks Win32 for the size only and writes no output.
    /// </summary>
    internal unsafe static ulong CountWideCharsForMultiByte(sbyte* _str, ulong _count)
    {
        // MultiByteToWideChar takes an int length, so anything above int.MaxValue is rejected here
        // before the (int) cast below could turn it negative.
        if (_count > 2147483647ul)
        {
            throw new System.ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
        }
        // 3 = CP_THREAD_ACP
        ulong length = (ulong)MultiByteToWideChar(3u, 0u, _str, (int)_count, null, 0);
        // MultiByteToWideChar reports failure as 0, but 0 is also the right answer for empty
        // input, so the exception is raised only when bytes were actually supplied.
        if (length == 0ul && _count != 0ul)
        {
            throw new System.ArgumentException("Conversion from MultiByte to WideChar failed.  Please check the content of the string and/or locale settings.");
        }
        // The extra one is added to every result, so an empty input returns 1 and five bytes that
        // map one to one return 6.
        return length + 1ul;
    }

    /// <summary>
    /// Reads the pointer held in the slot's first field and hands it to FreeArray; the slot itself
    /// is not freed.
    /// </summary>
    internal unsafe static void ReleaseGcHandleSlot(msclr.interop.details.GcHandleSlot* a)
    {
        FreeArray(*(void**)a);
    }

    /// <summary>
    /// Same as ReleaseGcHandleSlot: frees the block whose address sits in the first field of the
    /// GcHandleRef.
    /// </summary>
    internal unsafe static void ReleaseGcHandleRef(msclr.interop.details.GcHandleRef* a)
    {
        FreeArray(*(void**)a);
    }

    /// <summary>
    /// This and the Destroy wrappers that follow each forward their container to the matching Tidy
    /// routine, which performs the actual teardown.
    /// </summary>
    internal unsafe static void DestroyStrategyArgAllocator(StandardLayouts.NativeRecord53* a)
    {
        TidyStrategyArgs(a);
    }

    internal unsafe static void DestroyContainerBaseA(StandardLayouts.NativeRecord70* a)
    {
        TidyContainerBaseA(a);
    }

    internal unsafe static void DestroySoftProductContainer(StandardLayouts.NativeRecord32* a)
    {
        TidySoftProducts(a);
    }

    internal unsafe static void DestroyTimePeriodContainer(StandardLayouts.NativeRecord33* a)
    {
        TidyTimePeriods(a);
    }

    internal unsafe static void DestroyStrategyParamContainer(StandardLayouts.NativeRecord34* a)
    {
        TidyStrategyParams(a);
    }

    internal unsafe static void DestroyDoubleContainer(StandardLayouts.LayoutBlock128* a)
    {
        TidyDoubles(a);
    }

    internal unsafe static void DestroyChartDataContainer(StandardLayouts.NativeRecord72* a)
    {
        TidyChartData(a);
    }

    internal unsafe static void DestroyIntItemContainer(StandardLayouts.NativeRecord69* a)
    {
        TidyIntItems(a);
    }

    internal unsafe static void DestroyItemIndexContainer(StandardLayouts.NativeRecord68* a)
    {
        TidyItemIndexes(a);
    }

    internal unsafe static void AssignFillStructVector(autotrade.AutoTradeBlockP* a, StandardLayouts.MessageText* value, StandardLayouts.IndexRange* indexs)
    {
    }

    internal unsafe static void CopyStructVector(autotrade.AutoTradeBlockP* a, autotrade.AutoTradeBlockP* src)
    {
    }

    internal unsafe static void SortStructVector(autotrade.AutoTradeBlockP* a, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]  bool ascending)
    {
    }

    internal unsafe static void InsertStructVectorRange(autotrade.AutoTradeBlockP* a, ulong pos, autotrade.AutoTradeBlockP* src, ulong startIndex, ulong count)
    {
    }

    internal unsafe static void InsertStructElement(autotrade.AutoTradeBlockP* a, ulong pos, StandardLayouts.MessageText* value)
    {
    }

    internal unsafe static void AppendStructElement(autotrade.AutoTradeBlockP* a, StandardLayouts.MessageText* value)
    {
    }

    internal unsafe static void EraseStructRange(autotrade.AutoTradeBlockP* a, ulong pos, ulong count)
    {
    }

    internal unsafe static autotrade.AutoTradeBlockP* AssignStructElement(autotrade.AutoTradeBlockP* a, StandardLayouts.MessageText* src)
    {
        return a;
    }

    internal unsafe static autotrade.AutoTradeBlockP* AssignStructInitializer(autotrade.AutoTradeBlockP* a, autotrade.AutoTradeBlockI* src)
    {
        return a;
    }

    internal unsafe static autotrade.AutoTradeBlockP* AssignStructVector(autotrade.AutoTradeBlockP* a, autotrade.AutoTradeBlockP* src)
    {
        return a;
    }

    internal unsafe static autotrade.AutoTradeBlockP* MoveAssignStructVector(autotrade.AutoTradeBlockP* a, autotrade.AutoTradeBlockP* src)
    {
        return a;
    }

    internal unsafe static ulong GetStructVectorSize(autotrade.AutoTradeBlockP* a)
    {
        return 0ul;
    }

    internal unsafe static void ClearStructVector(autotrade.AutoTradeBlockP* a)
    {
    }

    internal unsafe static void AssignFillBoolVector(autotrade.AutoTradeBlockN* a, bool* value, StandardLayouts.IndexRange* indexs)
    {
    }

    internal unsafe static void CopyBoolVector(autotrade.AutoTradeBlockN* a, autotrade.AutoTradeBlockN* src)
    {
    }

    internal unsafe static void ResizeBoolVector(autotrade.AutoTradeBlockN* a, ulong sz, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]  bool value)
    {
    }

    internal unsafe static void SortBoolVector(autotrade.AutoTradeBlockN* a, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]  bool ascending)
    {
    }

    internal unsafe static void InsertBoolVectorRange(autotrade.AutoTradeBlockN* a, ulong pos, autotrade.AutoTradeBlockN* src, ulong startIndex, ulong count)
    {
    }

    internal unsafe static void InsertBoolValue(autotrade.AutoTradeBlockN* a, ulong pos, bool* value)
    {
    }

    internal unsafe static void AppendBoolValue(autotrade.AutoTradeBlockN* a, bool* value)
    {
    }

    internal unsafe static void EraseBoolRange(autotrade.AutoTradeBlockN* a, ulong pos, ulong count)
    {
    }

    internal unsafe static autotrade.AutoTradeBlockN* AssignBoolValue(autotrade.AutoTradeBlockN* a, bool* src)
    {
        return a;
    }

    internal unsafe static autotrade.AutoTradeBlockN* AssignBoolInitializer(autotrade.AutoTradeBlockN* a, autotrade.AutoTradeBlockG* src)
    {
        return a;
    }

    internal unsafe static autotrade.AutoTradeBlockN* AssignBoolVector(autotrade.AutoTradeBlockN* a, autotrade.AutoTradeBlockN* src)
    {
        return a;
    }

    internal unsafe static autotrade.AutoTradeBlockN* MoveAssignBoolVector(autotrade.AutoTradeBlockN* a, autotrade.AutoTradeBlockN* src)
    {
        return a;
    }

    internal unsafe static ulong GetBoolVectorSize(autotrade.AutoTradeBlockN* a)
    {
        return 0ul;
    }

    internal unsafe static void ClearBoolVector(autotrade.AutoTradeBlockN* a)
    {
    }

    internal unsafe static void AssignFillLongVector(autotrade.AutoTradeBlockL* a, long* value, StandardLayouts.IndexRange* indexs)
    {
    }

    internal unsafe static void CopyLongVector(autotrade.AutoTradeBlockL* a, autotrade.AutoTradeBlockL* src)
    {
    }

    internal unsafe static void ResizeLongVector(autotrade.AutoTradeBlockL* a, ulong sz, long value)
    {
    }

    internal unsafe static void SortLongVector(autotrade.AutoTradeBlockL* a, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]  bool ascending)
    {
    }

    internal unsafe static void InsertLongVectorRange(autotrade.AutoTradeBlockL* a, ulong pos, autotrade.AutoTradeBlockL* src, ulong startIndex, ulong count)
    {
    }

    internal unsafe static void InsertLongValue(autotrade.AutoTradeBlockL* a, ulong pos, long* value)
    {
    }

    internal unsafe static void AppendLongValue(autotrade.AutoTradeBlockL* a, long* value)
    {
    }

    internal unsafe static void EraseLongRange(autotrade.AutoTradeBlockL* a, ulong pos, ulong count)
    {
    }

    internal unsafe static autotrade.AutoTradeBlockL* AssignLongValue(autotrade.AutoTradeBlockL* a, long* src)
    {
        return a;
    }

    internal unsafe static autotrade.AutoTradeBlockL* AssignLongInitializer(autotrade.AutoTradeBlockL* a, autotrade.AutoTradeBlockE* src)
    {
        return a;
    }

    internal unsafe static autotrade.AutoTradeBlockL* AssignLongVector(autotrade.AutoTradeBlockL* a, autotrade.AutoTradeBlockL* src)
    {
        return a;
    }

    internal unsafe static autotrade.AutoTradeBlockL* MoveAssignLongVector(autotrade.AutoTradeBlockL* a, autotrade.AutoTradeBlockL* src)
    {
        return a;
    }

    internal unsafe static ulong GetLongVectorSize(autotrade.AutoTradeBlockL* a)
    {
        return 0ul;
    }

    internal unsafe static void ClearLongVector(autotrade.AutoTradeBlockL* a)
    {
    }

    internal unsafe static void AssignFillDoubleVector(autotrade.AutoTradeBlockO* a, double* value, StandardLayouts.IndexRange* indexs)
    {
    }

    internal unsafe static void CopyDoubleVector(autotrade.AutoTradeBlockO* a, autotrade.AutoTradeBlockO* src)
    {
    }

    internal unsafe static void ResizeDoubleVector(autotrade.AutoTradeBlockO* a, ulong sz, double value)
    {
    }

    internal unsafe static void SortDoubleVector(autotrade.AutoTradeBlockO* a, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]  bool ascending)
    {
    }

    internal unsafe static void InsertDoubleVectorRange(autotrade.AutoTradeBlockO* a, ulong pos, autotrade.AutoTradeBlockO* src, ulong startIndex, ulong count)
    {
    }

    internal unsafe static void InsertDoubleValue(autotrade.AutoTradeBlockO* a, ulong pos, double* value)
    {
    }

    internal unsafe static void AppendDoubleValue(autotrade.AutoTradeBlockO* a, double* value)
    {
    }

    internal unsafe static void EraseDoubleRange(autotrade.AutoTradeBlockO* a, ulong pos, ulong count)
    {
    }

    internal unsafe static autotrade.AutoTradeBlockO* AssignDoubleValue(autotrade.AutoTradeBlockO* a, double* src)
    {
        return a;
    }

    internal unsafe static autotrade.AutoTradeBlockO* AssignDoubleInitializer(autotrade.AutoTradeBlockO* a, autotrade.AutoTradeBlockH* src)
    {
        return a;
    }

    internal unsafe static autotrade.AutoTradeBlockO* AssignDoubleVector(autotrade.AutoTradeBlockO* a, autotrade.AutoTradeBlockO* src)
    {
        return a;
    }

    internal unsafe static autotrade.AutoTradeBlockO* MoveAssignDoubleVector(autotrade.AutoTradeBlockO* a, autotrade.AutoTradeBlockO* src)
    {
        return a;
    }

    internal unsafe static ulong GetDoubleVectorSize(autotrade.AutoTradeBlockO* a)
    {
        return 0ul;
    }

    internal unsafe static void ClearDoubleVector(autotrade.AutoTradeBlockO* a)
    {
    }

    /// <summary>
    /// Reinterprets the pointer only; the address is unchanged, so the derived layout must begin at
    /// the base layout's address.
    /// </summary>
    internal unsafe static StandardLayouts.StructBuffer* CastToStructBuffer(StandardLayouts.StructBufferBase* a)
    {
        return (StandardLayouts.StructBuffer*)a;
    }

    /// <summary>
    /// Tears down the MessageText container through TidyStructs.
    /// </summary>
    internal unsafe static void DestroyStructVectorBase(StandardLayouts.NativeRecord10* a)
    {
        TidyStructs(a);
    }

    /// <summary>
    /// The node block is reinterpreted as the layout DeallocateStructNode expects, which frees the
    /// 48-byte node whose address is in its first field.
    /// </summary>
    internal unsafe static void DestroyStructNodeBase(StandardLayouts.NativeRecord16_79* a)
    {
        DeallocateStructNode((StandardLayouts.NativeRecord16_19*)a);
    }

    internal unsafe static void DisposeNodeHeaderA(StandardLayouts.NodeHeaderA* a)
    {
    }

    internal unsafe static void DisposeNodeHeaderB(StandardLayouts.NodeHeaderB* a)
    {
    }

    /// <summary>
    /// The block's first field holds the node pointer; the block doubles as the allocator argument,
    /// and the node is released as an 80-byte allocation.
    /// </summary>
    internal unsafe static void DestroyNodeHeaderPh(StandardLayouts.NativeBlock16_60* a)
    {
        DeallocatePfNode((StandardLayouts.NodeAllocator802*)a, *(StandardLayouts.Node80**)a);
    }

    /// <summary>
    /// Hands the range [_First, _Last) and the container, reinterpreted as its StrategyArgBuffer
    /// allocator, to DestroyStrategyArgRange.
    /// </summary>
    internal unsafe static void UninitializedCopyStrategyArgs(StandardLayouts.NativeRecord53* a, ixrotro.StrategyArgParam* _First, ixrotro.StrategyArgParam* _Last)
    {
        DestroyStrategyArgRange(_First, _Last, (StandardLayouts.StrategyArgBuffer*)a);
    }

    internal unsafe static void DestroyTreeNodeQb(StandardLayouts.NativeBlock16_28* a)
    {
        DeallocatePzNode((StandardLayouts.AllocatorPz*)a, *(StandardLayouts.NodePz**)a);
    }

    internal unsafe static void DestroyTreeNodeQn(StandardLayouts.NativeBlock16_48* a)
    {
        DeallocateQlNode((StandardLayouts.AllocatorQl*)a, *(StandardLayouts.NodeQl**)a);
    }

    /// <summary>
    /// Stores _Pnode in the iterator's first field and returns the same iterator pointer so the
    /// result can be used directly; this and the other ConstructListIterator methods all follow the
    /// same pattern for their own node types.
    /// </summary>
    internal unsafe static StandardLayouts.ListIteratorCq* ConstructListIteratorCq(StandardLayouts.ListIteratorCq* a, StandardLayouts.NodeQw* _Pnode, StandardLayouts.ListRefQx* _Plist)
    {
        *(StandardLayouts.NodeQw**)a = _Pnode;
        return a;
    }

    internal unsafe static StandardLayouts.DoubleAllocator* CastToDoubleAllocator(StandardLayouts.DoubleAllocatorBase* a)
    {
        return (StandardLayouts.DoubleAllocator*)a;
    }

    /// <summary>
    /// Passes [_First, _Last) with the container viewed as its StrategyParamAllocator to
    /// DestroyStrategyParamRange.
    /// </summary>
    internal unsafe static void UninitializedCopyStrategyParams(StandardLayouts.NativeRecord34* a, strategy.StrategyParam* _First, strategy.StrategyParam* _Last)
    {
        DestroyStrategyParamRange(_First, _Last, (StandardLayouts.StrategyParamAllocator*)a);
    }

    internal unsafe static void UninitializedCopyDoubles(StandardLayouts.LayoutBlock128* a, double* _First, double* _Last)
    {
    }

    internal unsafe static StandardLayouts.ListIteratorCm* ConstructListIteratorCm(StandardLayouts.ListIteratorCm* a, StandardLayouts.NodeSt* _Pnode, StandardLayouts.ListRefSu* _Plist)
    {
        *(StandardLayouts.NodeSt**)a = _Pnode;
        return a;
    }

    /// <summary>
    /// Frees the node whose address is in the first field of a as a 48-byte block, matching the
    /// element size AllocateStNodes requests.
    /// </summary>
    internal unsafe static void DeallocateStructNode(StandardLayouts.NativeRecord16_19* a)
    {
        delete(*(void**)a, 48ul);
    }

    internal unsafe static void DisposeStrategyValueJr(StandardLayouts.NativeBlock16030* a)
    {
        ReleaseStrategyValue(a);
    }

    internal unsafe static void DestroyTreeNodeTj(StandardLayouts.NativeBlock16_55* a)
    {
        DeallocateThNode((StandardLayouts.AllocatorTh*)a, *(StandardLayouts.NodeTh**)a);
    }

    internal unsafe static void DestroyTreeNodeTv(StandardLayouts.NativeBlock16_33* a)
    {
        DeallocateTtNode((StandardLayouts.AllocatorTt*)a, *(StandardLayouts.NodeTt**)a);
    }

    internal unsafe static void DestroyTreeNodeUb(StandardLayouts.NativeBlock16_51* a)
    {
        DeallocateTyNode((StandardLayouts.AllocatorTy*)a, *(StandardLayouts.NodeTy**)a);
    }

    internal unsafe static void DestroyTreeNodeUe(StandardLayouts.NativeBlock16_52* a)
    {
        DeallocateUcNode((StandardLayouts.AllocatorUc*)a, *(StandardLayouts.NodeUc**)a);
    }

    internal unsafe static void DestroyTreeNodeUp(StandardLayouts.NativeBlock16_58* a)
    {
        DeallocateUnNode((StandardLayouts.AllocatorUn*)a, *(StandardLayouts.NodeUn**)a);
    }

    /// <summary>
    /// Passes the MessageText range [_First, _Last) and the container, reinterpreted as a
    /// StructBuffer, to DestroyStructRange.
    /// </summary>
    internal unsafe static void UninitializedCopyStructs(StandardLayouts.NativeRecord10* a, StandardLayouts.MessageText* _First, StandardLayouts.MessageText* _Last)
    {
        DestroyStructRange(_First, _Last, (StandardLayouts.StructBuffer*)a);
    }

    internal unsafe static void DestroyTreeNodeVj(StandardLayouts.NativeBlock16_44* a)
    {
        DeallocateVhNode((StandardLayouts.AllocatorVh*)a, *(StandardLayouts.NodeVh**)a);
    }

    internal unsafe static void DisposeBxtyPd(StandardLayouts.BxtyPd* a)
    {
    }

    internal unsafe static void DisposeBxtyPe(StandardLayouts.BxtyPe* a)
    {
    }

    /// <summary>
    /// Reports a fixed upper bound that is independent of a.
    /// </summary>
    internal unsafe static ulong GetStructMaxSize(StandardLayouts.MessageText* a)
    {
        return 9223372036854775807ul;
    }

    internal unsafe static StandardLayouts.ListIteratorLf* ConstructListIteratorLf(StandardLayouts.ListIteratorLf* a, StandardLayouts.NodePz* _Pnode, StandardLayouts.ListRefQa* _Plist)
    {
        *(StandardLayouts.NodePz**)a = _Pnode;
        return a;
    }

    internal unsafe static StandardLayouts.ListIteratorLn* ConstructListIteratorLn(StandardLayouts.ListIteratorLn* a, StandardLayouts.NodeQl* _Pnode, StandardLayouts.ListRefQm* _Plist)
    {
        *(StandardLayouts.NodeQl**)a = _Pnode;
        return a;
    }

    internal unsafe static StandardLayouts.WxBuffer* CastToWxBuffer(StandardLayouts.WxBase* a)
    {
        return (StandardLayouts.WxBuffer*)a;
    }

    /// <summary>
    /// Passes [_First, _Last) with the container reinterpreted as a PlotSettingAllocator to
    /// DestroyPlotSettingRange.
    /// </summary>
    internal unsafe static void UninitializedCopyPlotSettings(StandardLayouts.NativeRecord28* a, strategy.PlotSetting* _First, strategy.PlotSetting* _Last)
    {
        DestroyPlotSettingRange(_First, _Last, (StandardLayouts.PlotSettingAllocator*)a);
    }

    /// <summary>
    /// Requests _Count elements of 64 bytes; the allocator argument is not read, and with the limit
    /// given, count times size cannot pass 2^64, so a larger count triggers the overflow path
    /// inside AllocateElements.
    /// </summary>
    internal unsafe static strategy.PlotSetting* AllocatePlotSettings(StandardLayouts.PlotSettingAllocator* a, ulong _Count)
    {
        return (strategy.PlotSetting*)AllocateElements(_Count, 64ul, 288230376151711743ul);
    }

    internal unsafe static void UninitializedCopySoftProducts(StandardLayouts.NativeRecord32* a, strategy.SoftProductInfo* _First, strategy.SoftProductInfo* _Last)
    {
        DestroySoftProductRange(_First, _Last, (StandardLayouts.SoftProductAllocator*)a);
    }

    /// <summary>
    /// Same scheme with 104-byte elements; the limit is the largest count whose byte total still
    /// fits in a ulong.
    /// </summary>
    internal unsafe static strategy.SoftProductInfo* AllocateSoftProducts(StandardLayouts.SoftProductAllocator* a, ulong _Count)
    {
        return (strategy.SoftProductInfo*)AllocateElements(_Count, 104ul, 177372539170284150ul);
    }

    /// <summary>
    /// The temporary block is reinterpreted as the record that ReleaseUintRecord releases.
    /// </summary>
    internal unsafe static void DisposeTempSa(StandardLayouts.LayoutBlock127* a)
    {
        ReleaseUintRecord((StandardLayouts.NativeRecord93*)a);
    }

    internal unsafe static StandardLayouts.ListIteratorNh* ConstructListIteratorNh(StandardLayouts.ListIteratorNh* a, StandardLayouts.NodeTt* _Pnode, StandardLayouts.ListRefTu* _Plist)
    {
        *(StandardLayouts.NodeTt**)a = _Pnode;
        return a;
    }

    internal unsafe static void DestroyStreamUi(StandardLayouts.StreamUi* a)
    {
        TidyStream(a);
    }

    /// <summary>
    /// Fixed count limit for the MessageText container; it equals the count limit AllocateStructs
    /// passes for its 32-byte elements.
    /// </summary>
    internal unsafe static ulong GetStructMaxCount(StandardLayouts.NativeRecord10* a)
    {
        return 576460752303423487ul;
    }

    /// <summary>
    /// Each MessageText element takes 32 bytes, so 4 elements need 128 bytes and go through
    /// Allocate, while 200 elements need 6400 bytes and go through AllocateLarge.
    /// </summary>
    internal unsafe static StandardLayouts.MessageText* AllocateStructs(StandardLayouts.StructBuffer* a, ulong _Count)
    {
        return (StandardLayouts.MessageText*)AllocateElements(_Count, 32ul, 576460752303423487ul);
    }

    internal unsafe static StandardLayouts.ListIteratorOl* ConstructListIteratorOl(StandardLayouts.ListIteratorOl* a, StandardLayouts.NodeVh* _Pnode, StandardLayouts.ListRefVi* _Plist)
    {
        *(StandardLayouts.NodeVh**)a = _Pnode;
        return a;
    }

    /// <summary>
    /// Fixed limit for this list layout, returned regardless of a.
    /// </summary>
    internal unsafe static ulong GetListMaxSize(StandardLayouts.ListLimitGm* a)
    {
        return 9223372036854775806ul;
    }

    /// <summary>
    /// Two bytes per char; 2048 chars make 4096 bytes, which is exactly the point where
    /// AllocateElements switches to AllocateLarge.
    /// </summary>
    internal unsafe static char* AllocateChars(StandardLayouts.CharAllocator* a, ulong _Count)
    {
        return (char*)AllocateElements(_Count, 2ul, 9223372036854775807ul);
    }

    /// <summary>
    /// Fixed count limit for the double container; it equals the limit AllocateDoubles passes.
    /// </summary>
    internal unsafe static ulong GetDoubleMaxCount(StandardLayouts.LayoutBlock128* a)
    {
        return 2305843009213693951ul;
    }

    internal unsafe static StandardLayouts.ListIteratorYu* ConstructListIteratorYu(StandardLayouts.ListIteratorYu* a, StandardLayouts.NodeTh* _Pnode, StandardLayouts.ListRefTi* _Plist)
    {
        *(StandardLayouts.NodeTh**)a = _Pnode;
        return a;
    }

    internal unsafe static StandardLayouts.ListIteratorYz* ConstructListIteratorYz(StandardLayouts.ListIteratorYz* a, StandardLayouts.NodeTy* _Pnode, StandardLayouts.ListRefUa* _Plist)
    {
        *(StandardLayouts.NodeTy**)a = _Pnode;
        return a;
    }

    internal unsafe static StandardLayouts.ListIteratorZb* ConstructListIteratorZb(StandardLayouts.ListIteratorZb* a, StandardLayouts.NodeUc* _Pnode, StandardLayouts.ListRefUd* _Plist)
    {
        *(StandardLayouts.NodeUc**)a = _Pnode;
        return a;
    }

    internal unsafe static StandardLayouts.ListIteratorZj* ConstructListIteratorZj(StandardLayouts.ListIteratorZj* a, StandardLayouts.NodeUn* _Pnode, StandardLayouts.ListRefUo* _Plist)
    {
        *(StandardLayouts.NodeUn**)a = _Pnode;
        return a;
    }

    internal unsafe static void CopyLongRangeToStream(StandardLayouts.StreamUi* a, long* _First, long* _Last)
    {
    }

    internal unsafe static void DisposeYiBuffer(StandardLayouts.NativeRecord93* a)
    {
        ReleaseUintRecord(a);
    }

    /// <summary>
    /// Eight bytes per double: 100 doubles make 800 bytes and take the small-block path.
    /// </summary>
    internal unsafe static double* AllocateDoubles(StandardLayouts.DoubleAllocator* a, ulong _Count)
    {
        return (double*)AllocateElements(_Count, 8ul, 2305843009213693951ul);
    }

    /// <summary>
    /// Long values use the same 8-byte size and limit as doubles.
    /// </summary>
    internal unsafe static long* AllocateLongs(StandardLayouts.WxBuffer* a, ulong _Count)
    {
        return (long*)AllocateElements(_Count, 8ul, 2305843009213693951ul);
    }

    /// <summary>
    /// This and the other node allocators with a 72-byte size share one element limit; their
    /// matching Deallocate methods mostly free nodes with the same 72 bytes.
    /// </summary>
    internal unsafe static StandardLayouts.NodeVh* AllocateVhNodes(StandardLayouts.AllocatorVh* a, ulong _Count)
    {
        return (StandardLayouts.NodeVh*)AllocateElements(_Count, 72ul, 256204778801521550ul);
    }

    internal unsafe static StandardLayouts.NodePz* AllocatePzNodes(StandardLayouts.AllocatorPz* a, ulong _Count)
    {
        return (StandardLayouts.NodePz*)AllocateElements(_Count, 72ul, 256204778801521550ul);
    }

    internal unsafe static StandardLayouts.NodeQl* AllocateQlNodes(StandardLayouts.AllocatorQl* a, ulong _Count)
    {
        return (StandardLayouts.NodeQl*)AllocateElements(_Count, 72ul, 256204778801521550ul);
    }

    /// <summary>
    /// Pointer reinterpretation only, so the allocator view sits at the buffer's own address.
    /// </summary>
    internal unsafe static StandardLayouts.UintAllocator* CastToUintBuffer(StandardLayouts.UintBuffer* a)
    {
        return (StandardLayouts.UintAllocator*)a;
    }

    /// <summary>
    /// Four bytes per element; 1024 elements reach 4096 bytes and take the large path.
    /// </summary>
    internal unsafe static uint* AllocateUints(StandardLayouts.UintAllocator* a, ulong _Count)
    {
        return (uint*)AllocateElements(_Count, 4ul, 4611686018427387903ul);
    }

    internal unsafe static StandardLayouts.NodeSt* AllocateStNodes(StandardLayouts.AllocatorSt* a, ulong _Count)
    {
        return (StandardLayouts.NodeSt*)AllocateElements(_Count, 48ul, 384307168202282325ul);
    }

    internal unsafe static StandardLayouts.NodeTh* AllocateThNodes(StandardLayouts.AllocatorTh* a, ulong _Count)
    {
        return (StandardLayouts.NodeTh*)AllocateElements(_Count, 72ul, 256204778801521550ul);
    }

    internal unsafe static StandardLayouts.NodeTt* AllocateTtNodes(StandardLayouts.AllocatorTt* a, ulong _Count)
    {
        return (StandardLayouts.NodeTt*)AllocateElements(_Count, 72ul, 256204778801521550ul);
    }

    internal unsafe static StandardLayouts.NodeTy* AllocateTyNodes(StandardLayouts.AllocatorTy* a, ulong _Count)
    {
        return (StandardLayouts.NodeTy*)AllocateElements(_Count, 72ul, 256204778801521550ul);
    }

    internal unsafe static StandardLayouts.NodeUc* AllocateUcNodes(StandardLayouts.AllocatorUc* a, ulong _Count)
    {
        return (StandardLayouts.NodeUc*)AllocateElements(_Count, 72ul, 256204778801521550ul);
    }

    internal unsafe static void UninitializedCopyUints(StandardLayouts.NativeRecord93* a, uint* _First, uint* _Last)
    {
    }

    internal unsafe static StandardLayouts.ListIteratorAab* ConstructListIteratorAab(StandardLayouts.ListIteratorAab* a, StandardLayouts.NodeZf* _Pnode, StandardLayouts.ListRefZe* _Plist)
    {
        *(StandardLayouts.NodeZf**)a = _Pnode;
        return a;
    }

    /// <summary>
    /// 40-byte nodes, the same size DeallocateZfNode frees.
    /// </summary>
    internal unsafe static StandardLayouts.NodeZf* AllocateZfNodes(StandardLayouts.AllocatorZf* a, ulong _Count)
    {
        return (StandardLayouts.NodeZf*)AllocateElements(_Count, 40ul, 461168601842738790ul);
    }

    /// <summary>
    /// This and the Deallocate methods below return a single node with its byte size; the allocator
    /// argument is not read.
    /// </summary>
    internal unsafe static void DeallocatePfNode(StandardLayouts.NodeAllocator802* _Al, StandardLayouts.Node80* _Ptr)
    {
        delete((void*)_Ptr, 80ul);
    }

    internal unsafe static void DeallocatePzNode(StandardLayouts.AllocatorPz* _Al, StandardLayouts.NodePz* _Ptr)
    {
        delete((void*)_Ptr, 72ul);
    }

    internal unsafe static void DeallocateQlNode(StandardLayouts.AllocatorQl* _Al, StandardLayouts.NodeQl* _Ptr)
    {
        delete((void*)_Ptr, 72ul);
    }

    internal unsafe static void DeallocateWqNode(StandardLayouts.AllocatorWq* _Al, StandardLayouts.NodeWq* _Ptr)
    {
        delete((void*)_Ptr, 72ul);
    }

    /// <summary>
    /// A default forward_iterator_tag picks the forward-iterator overload of the range insert,
    /// which can measure [_First, _Last) before it inserts.
    /// </summary>
    internal unsafe static void AppendDoubleRange(StandardLayouts.LayoutBlock128* a, double* _First, double* _Last)
    {
        StandardLayouts.forward_iterator_tag tag = default(StandardLayouts.forward_iterator_tag);
        InsertDoubleRangeForward(a, _First, _Last, tag);
    }

    internal unsafe static void DeallocateStNode(StandardLayouts.AllocatorSt* _Al, StandardLayouts.NodeSt* _Ptr)
    {
        delete((void*)_Ptr, 48ul);
    }

    internal unsafe static void DeallocateThNode(StandardLayouts.AllocatorTh* _Al, StandardLayouts.NodeTh* _Ptr)
    {
        delete((void*)_Ptr, 72ul);
    }

    internal unsafe static void DeallocateTtNode(StandardLayouts.AllocatorTt* _Al, StandardLayouts.NodeTt* _Ptr)
    {
        delete((void*)_Ptr, 72ul);
    }

    internal unsafe static void DeallocateTyNode(StandardLayouts.AllocatorTy* _Al, StandardLayouts.NodeTy* _Ptr)
    {
        delete((void*)_Ptr, 72ul);
    }

    internal unsafe static void DeallocateUcNode(StandardLayouts.AllocatorUc* _Al, StandardLayouts.NodeUc* _Ptr)
    {
        delete((void*)_Ptr, 72ul);
    }

    internal unsafe static void DeallocateUnNode(StandardLayouts.AllocatorUn* _Al, StandardLayouts.NodeUn* _Ptr)
    {
        delete((void*)_Ptr, 96ul);
    }

    internal unsafe static void DeallocateVhNode(StandardLayouts.AllocatorVh* _Al, StandardLayouts.NodeVh* _Ptr)
    {
        delete((void*)_Ptr, 72ul);
    }

    internal unsafe static void DeallocateZfNode(StandardLayouts.AllocatorZf* _Al, StandardLayouts.NodeZf* _Ptr)
    {
        delete((void*)_Ptr, 40ul);
    }

    /// <summary>
    /// Appends the MessageText range the same way, through the forward-iterator insert overload.
    /// </summary>
    internal unsafe static void AppendStructRange(StandardLayouts.NativeRecord10* a, StandardLayouts.MessageText* _First, StandardLayouts.MessageText* _Last)
    {
        StandardLayouts.forward_iterator_tag tag = default(StandardLayouts.forward_iterator_tag);
        InsertStructRangeForward(a, _First, _Last, tag);
    }

    internal unsafe static void DestroyListLimitLr(StandardLayouts.NativeRecord30* a)
    {
        TidyListLimitLr(a);
    }

    /// <summary>
    /// 80-byte nodes, the same size DeallocatePfNode frees.
    /// </summary>
    internal unsafe static StandardLayouts.Node80* AllocatePfNodes(StandardLayouts.NodeAllocator802* a, ulong _Count)
    {
        return (StandardLayouts.Node80*)AllocateElements(_Count, 80ul, 230584300921369395ul);
    }

    /// <summary>
    /// Fixed count limit for the strategy argument container; it equals the limit
    /// AllocateStrategyArgs uses for its 136-byte elements.
    /// </summary>
    internal unsafe static ulong GetStrategyArgMaxCount(StandardLayouts.NativeRecord53* a)
    {
        return 135637824071393761ul;
    }

    /// <summary>
    /// 136 bytes per element: 30 elements make 4080 bytes and use Allocate, while 31 make 4216 and
    /// use AllocateLarge.
    /// </summary>
    internal unsafe static ixrotro.StrategyArgParam* AllocateStrategyArgs(StandardLayouts.StrategyArgBuffer* a, ulong _Count)
    {
        return (ixrotro.StrategyArgParam*)AllocateElements(_Count, 136ul, 135637824071393761ul);
    }

    /// <summary>
    /// 208 bytes per element, so any request of 20 or more elements (4160 bytes) goes to
    /// AllocateLarge.
    /// </summary>
    internal unsafe static strategy.StrategyParam* AllocateStrategyParams(StandardLayouts.StrategyParamAllocator* a, ulong _Count)
    {
        return (strategy.StrategyParam*)AllocateElements(_Count, 208ul, 88686269585142075ul);
    }

    internal unsafe static StandardLayouts.ListIteratorAay* ConstructListIteratorAay(StandardLayouts.ListIteratorAay* a, StandardLayouts.NodeAax* _Pnode, StandardLayouts.ListRefAaw* _Plist)
    {
        *(StandardLayouts.NodeAax**)a = _Pnode;
        return a;
    }

    internal unsafe static void DisposeAas(StandardLayouts.DisposableAas* a)
    {
    }

    internal unsafe static void DisposeAbf(StandardLayouts.DisposableAbf* a)
    {
    }

    internal unsafe static void DisposeAbb(StandardLayouts.DisposableAbb* a)
    {
    }

    internal unsafe static void DisposeAba(StandardLayouts.DisposableAba* a)
    {
    }

    /// <summary>
    /// 344 bytes per element, so 12 elements (4128 bytes) already take the large path.
    /// </summary>
    internal unsafe static brivivik.ITimeCodeProp* AllocateTimeCodeProps(StandardLayouts.TimeCodeAllocator* a, ulong _Count)
    {
        return (brivivik.ITimeCodeProp*)AllocateElements(_Count, 344ul, 53624256028225440ul);
    }

    /// <summary>
    /// The time-code property is handed to DisposeCodeProperty as its ICodeProperty view, at the
    /// same address.
    /// </summary>
    internal unsafe static void DisposeTimeCodeProp(brivivik.ITimeCodeProp* a)
    {
        DisposeCodeProperty((brivivik.ICodeProperty*)a);
    }

    /// <summary>
    /// Teardown goes through the time-period vector routine, with the TradingTimePeriods object
    /// reinterpreted as that vector layout.
    /// </summary>
    internal unsafe static void DestroyTradingTimePeriods(brivivik.TradingTimePeriods* a)
    {
        DestroyTimePeriodVector((StandardLayouts.NativeRecord84*)a);
    }

    /// <summary>
    /// This and the other DeallocateTreeNode methods treat the tree block itself as the node
    /// allocator and free one node of that kind.
    /// </summary>
    internal unsafe static void DeallocateTreeNodePz(StandardLayouts.NativeBlock16_28* a, StandardLayouts.NodePz* _Pnode)
    {
        DeallocatePzNode((StandardLayouts.AllocatorPz*)a, _Pnode);
    }

    internal unsafe static void DeallocateTreeNodeQl(StandardLayouts.NativeBlock16_48* a, StandardLayouts.NodeQl* _Pnode)
    {
        DeallocateQlNode((StandardLayouts.AllocatorQl*)a, _Pnode);
    }

    internal unsafe static void DeallocateTreeNodeTh(StandardLayouts.NativeBlock16_55* a, StandardLayouts.NodeTh* _Pnode)
    {
        DeallocateThNode((StandardLayouts.AllocatorTh*)a, _Pnode);
    }

    internal unsafe static void DeallocateTreeNodeTt(StandardLayouts.NativeBlock16_33* a, StandardLayouts.NodeTt* _Pnode)
    {
        DeallocateTtNode((StandardLayouts.AllocatorTt*)a, _Pnode);
    }

    internal unsafe static void DeallocateTreeNodeTy(StandardLayouts.NativeBlock16_51* a, StandardLayouts.NodeTy* _Pnode)
    {
        DeallocateTyNode((StandardLayouts.AllocatorTy*)a, _Pnode);
    }

    internal unsafe static void DeallocateTreeNodeUc(StandardLayouts.NativeBlock16_52* a, StandardLayouts.NodeUc* _Pnode)
    {
        DeallocateUcNode((StandardLayouts.AllocatorUc*)a, _Pnode);
    }

    internal unsafe static void DeallocateTreeNodeZf(StandardLayouts.NativeBlock16_42* a, StandardLayouts.NodeZf* _Pnode)
    {
        DeallocateZfNode((StandardLayouts.AllocatorZf*)a, _Pnode);
    }

    /// <summary>
    /// Frees a freshly made Zf node as a 40-byte block, with the tree reinterpreted as the
    /// allocator.
    /// </summary>
    internal unsafe static void DeallocateNewZfNode(StandardLayouts.TreeNodeXn* a, StandardLayouts.NodeZf* _Newnode)
    {
        DeallocateZfNode((StandardLayouts.AllocatorZf*)a, _Newnode);
    }

    internal unsafe static void DeallocateTreeNodeVh(StandardLayouts.NativeBlock16_44* a, StandardLayouts.NodeVh* _Pnode)
    {
        DeallocateVhNode((StandardLayouts.AllocatorVh*)a, _Pnode);
    }

    internal unsafe static void DisposeTimePeriodRange(StandardLayouts.NativeRecord84* a, brivivik.TimePeriod* _First, brivivik.TimePeriod* _Last)
    {
    }

    /// <summary>
    /// 8 bytes per TimePeriod element, using the same limit as the other 8-byte allocators.
    /// </summary>
    internal unsafe static brivivik.TimePeriod* AllocateTimePeriods(StandardLayouts.TimePeriodAllocator* a, ulong _Count)
    {
        return (brivivik.TimePeriod*)AllocateElements(_Count, 8ul, 2305843009213693951ul);
    }

    /// <summary>
    /// Fixed count limit, returned regardless of a; it equals the limit used for 72-byte elements.
    /// </summary>
    internal unsafe static ulong GetListLimitLrMax(StandardLayouts.NativeRecord30* a)
    {
        return 256204778801521550ul;
    }

    /// <summary>
    /// 72-byte RunParam elements, sharing the limit that the 72-byte node allocators use.
    /// </summary>
    internal unsafe static strategy.RunParam* AllocateRunParams(StandardLayouts.RunParamAllocator* a, ulong _Count)
    {
        return (strategy.RunParam*)AllocateElements(_Count, 72ul, 256204778801521550ul);
    }

    internal unsafe static void DisposeAdb(StandardLayouts.DisposableAdb* a)
    {
    }

    /// <summary>
    /// A status is treated as success only when its first 32-bit field is zero; any other value,
    /// negative ones included, reads as failure.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool IsResultStatusOk(brivivik.ResultStatus* a)
    {
        return *(int*)a == 0;
    }

    internal unsafe static void SetOptimizeValues(performanceanalysis.IAnalysisDataSrc* a, StandardLayouts.NativeBlock16119* optimizeValues)
    {
    }

    internal unsafe static long GetAnalysisDataCount(performanceanalysis.IAnalysisDataSrc* a)
    {
        return 0L;
    }

    internal unsafe static void ResetAnalysisDataSrc(performanceanalysis.IAnalysisDataSrc* a)
    {
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool HasAnalysisData(performanceanalysis.IAnalysisDataSrc* a)
    {
        return false;
    }

    /// <summary>
    /// Returns the address of element _Pos in the array whose base pointer is stored in the first
    /// field of a, with each element 24 bytes wide: _Pos 3 lands 72 bytes past the base, and
    /// nothing checks _Pos against the array length.
    /// </summary>
    internal unsafe static StandardLayouts.NativeRecord16* GetIteratorAt(StandardLayouts.NativeRecord20* a, ulong _Pos)
    {
        return (StandardLayouts.NativeRecord16*)(*(byte**)a + _Pos * 24ul);
    }

    internal unsafe static void DestroyIteratorBaseAii(StandardLayouts.NativeRecord20* a)
    {
        TidyIteratorBaseAii(a);
    }

    internal unsafe static void DestroyIteratorAih(StandardLayouts.NativeRecord57* a)
    {
        TidyIteratorAih(a);
    }

    internal unsafe static void DestroyIteratorAig(StandardLayouts.NativeRecord16* a)
    {
        TidyIteratorAig(a);
    }

    internal unsafe static void DestroyAksNode(StandardLayouts.NativeRecord02* a)
    {
        TidyAksNode(a);
    }

    internal unsafe static void DestroyAkvNode(StandardLayouts.NativeRecord06* a)
    {
        TidyAkvNode(a);
    }

    internal unsafe static void DestroyAkdNode(StandardLayouts.LayoutBlock121* a)
    {
        TidyAkdNode(a);
    }

    internal unsafe static void DestroyJnNode(StandardLayouts.NativeRecord77* a)
    {
        TidyJnNode(a);
    }

    internal unsafe static void DestroyIrNode(StandardLayouts.NativeRecord86* a)
    {
        TidyIrNode(a);
    }

    internal unsafe static void DestroyIndexRange(StandardLayouts.IndexRange* a)
    {
        TidyIndexRange(a);
    }

    /// <summary>
    /// This and the Destroy*Node methods below reinterpret the node as a related layout at the same
    /// address and hand it to that layout's destroy routine.
    /// </summary>
    internal unsafe static void DestroyAkzNode(StandardLayouts.NativeRecord16_81* a)
    {
        DestroyAlfNode((StandardLayouts.NativeRecord16_21*)a);
    }

    internal unsafe static void DestroyAlcNode(StandardLayouts.NativeRecord16_82* a)
    {
        DestroyAluNode((StandardLayouts.NativeRecord16_22*)a);
    }

    internal unsafe static void DestroyOuNode(StandardLayouts.NativeRecord16_74* a)
    {
        DestroyPtNode((StandardLayouts.NativeRecord16_14*)a);
    }

    internal unsafe static void DestroyAldNode(StandardLayouts.NativeRecord16_75* a)
    {
        DestroyAlmNode((StandardLayouts.NativeRecord16_15*)a);
    }

    /// <summary>
    /// Shared allocation path: multiplies count by elementSize, forces the size to ulong.MaxValue
    /// when count is above maxCount, sends requests of 4096 bytes or more to AllocateLarge and
    /// smaller nonzero ones to Allocate, and returns null for zero bytes.
    /// </summary>
    private unsafe static void* AllocateElements(ulong count, ulong elementSize, ulong maxCount)
    {
        // The product may wrap around for very large counts; the maxCount check below replaces any
        // wrapped result.
        ulong size = count * elementSize;
        // Every caller passes a maxCount no larger than 2^64 divided by its elementSize, so counts
        // within the limit never wrap and counts above it turn into the largest possible request
        // instead of a small wrapped one.
        if (maxCount < count)
        {
            size = ulong.MaxValue;
        }
        // The cut-off is inclusive: 4096 bytes already goes to AllocateLarge, while 4095 bytes
        // goes to Allocate.
        if (size >= 4096ul)
        {
            return AllocateLarge(size);
        }
        if (size != 0ul)
        {
            return Allocate(size);
        }
        // Reached only when count or elementSize is zero, so an empty request gets null and
        // allocates nothing.
        return null;
    }
}
