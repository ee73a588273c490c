internal partial class Module1
{
    /// <summary>
    /// Returns one forward-list node to its allocator. The list's own address is reinterpreted as
    /// the ForwardNodeAllocator and passed to FreeForwardNode, so this wrapper relies on the list
    /// and its allocator sharing one address; nothing else about the list is read or changed here.
    /// </summary>
    internal static unsafe void ReleaseForwardNode(
                     StandardLayouts.NativeBlock16_64* list,
                     StandardLayouts.ForwardNode* _Pnode)
    {
        FreeForwardNode((StandardLayouts.ForwardNodeAllocator*)list, _Pnode);
    }
    /// <summary>
    /// Frees one red-black tree node the same way: the tree pointer is reinterpreted as a
    /// RedBlackNodeAllocator and handed to FreeRedBlackNode together with the node, with no other
    /// change to the tree in this method.
    /// </summary>
    internal static unsafe void ReleaseRedBlackNode(
                     StandardLayouts.NativeBlock16_69* tree,
                     StandardLayouts.RedBlackNode* _Pnode)
    {
        FreeRedBlackNode((StandardLayouts.RedBlackNodeAllocator*)tree, _Pnode);
    }
    /// <summary>
    /// Frees one tree node by passing the tree's address, reinterpreted as a TreeNodeAllocator, and
    /// the node to FreeTreeNode; the tree structure itself is not touched here.
    /// </summary>
    internal static unsafe void ReleaseTreeNode(
                     StandardLayouts.NativeBlock16_70* tree,
                     StandardLayouts.TreeNode* _Pnode)
    {
        FreeTreeNode((StandardLayouts.TreeNodeAllocator*)tree, _Pnode);
    }
    /// <summary>
    /// Account-status callback on the message interface. It reads neither the account id nor the
    /// status block and returns at once, so status events routed here change no managed state.
    /// </summary>
    internal static unsafe void OnAccountStatus(
                     brivivik.TradeMsgSpi* spi,
                     brivivik.AccountID* accountId,
                     brivivik.AccountStatusInfo* statusInfo)
    {
        return;
    }
    /// <summary>
    /// Result-status callback for an account. It also returns immediately without reading its
    /// arguments.
    /// </summary>
    internal static unsafe void OnAccountResultStatus(
                     brivivik.TradeMsgSpi* spi,
                     brivivik.AccountID* accountId,
                     brivivik.ResultStatus* status)
    {
        return;
    }
    /// <summary>
    /// Fill notification on the data interface. Like the other TradeDataSpi handlers in this file,
    /// it ignores the pointer it receives and returns at once.
    /// </summary>
    internal static unsafe void OnOrderFill(
                     brivivik.TradeDataSpi* spi,
                     brivivik.OrderFill* fill)
    {
        return;
    }
    /// <summary>
    /// Batch of trade records arrives as a NativeBlock16059 pointer. The handler returns without
    /// walking the batch, so no record in it is copied or kept.
    /// </summary>
    internal static unsafe void OnTradeRecordBatch(
                     brivivik.TradeDataSpi* spi,
                     StandardLayouts.NativeBlock16059* records)
    {
        return;
    }
    internal static unsafe void OnOrder(
                     brivivik.TradeDataSpi* spi,
                     brivivik.Order* order)
    {
        return;
    }
    internal static unsafe void OnTradeStatusUpdate(
                     brivivik.TradeDataSpi* spi,
                     StandardLayouts.NativeBlock16058* update)
    {
        return;
    }
    /// <summary>
    /// Position and instrument updates and details all arrive here as raw native pointers and are
    /// dropped on return; none of these handlers keeps the pointer past the call.
    /// </summary>
    internal static unsafe void OnPositionUpdate(
                     brivivik.TradeDataSpi* spi,
                     brivivik.Position* position)
    {
        return;
    }
    internal static unsafe void OnInstrumentUpdate(
                     brivivik.TradeDataSpi* spi,
                     StandardLayouts.NativeBlock16061* instrument)
    {
        return;
    }
    internal static unsafe void OnPositionDetail(
                     brivivik.TradeDataSpi* spi,
                     brivivik.Position* position)
    {
        return;
    }
    internal static unsafe void OnInstrumentDetail(
                     brivivik.TradeDataSpi* spi,
                     StandardLayouts.NativeBlock16061* instrument)
    {
        return;
    }
    internal static unsafe void OnSourcePosition(
                     brivivik.TradeDataSpi* spi,
                     brivivik.SourcePosition* position)
    {
        return;
    }
    internal static unsafe void OnSourceInstrumentUpdate(
                     brivivik.TradeDataSpi* spi,
                     StandardLayouts.NativeBlock16067* instrument)
    {
        return;
    }
    internal static unsafe void OnPositionDetailRecord(
                     brivivik.TradeDataSpi* spi,
                     brivivik.PositionDetailRecord* record)
    {
        return;
    }
    /// <summary>
    /// Quote update handler. It returns at once, so quote blocks delivered through it are not read.
    /// </summary>
    internal static unsafe void OnQuoteUpdate(
                     brivivik.TradeDataSpi* spi,
                     StandardLayouts.NativeBlock16062* quote)
    {
        return;
    }
    internal static unsafe void OnTradeSnapshot(
                     brivivik.TradeDataSpi* spi,
                     StandardLayouts.NativeBlock16063* snapshot)
    {
        return;
    }
    internal static unsafe void OnTradingAccount(
                     brivivik.TradeDataSpi* spi,
                     brivivik.TradingAccount* account)
    {
        return;
    }
    internal static unsafe void OnFinancingTargets(
                     brivivik.TradeDataSpi* spi,
                     brivivik.FinancingTargetsRsp* response)
    {
        return;
    }
    internal static unsafe void OnMarginTargets(
                     brivivik.TradeDataSpi* spi,
                     brivivik.MarginTargetsRsp* response)
    {
        return;
    }
    internal static unsafe void OnCreditInfos(
                     brivivik.TradeDataSpi* spi,
                     brivivik.CreditInfosRsp* response)
    {
        return;
    }
    internal static unsafe void OnInvestor(
                     brivivik.TradeDataSpi* spi,
                     brivivik.InvestorRsp* response)
    {
        return;
    }
    /// <summary>
    /// The isLast flag is marshaled as UnmanagedType.U1, a one-byte value, instead of the default
    /// four-byte Win32 BOOL, so it matches a one-byte native bool. This handler, and each response
    /// handler below with the same reqId and isLast shape, returns without reading any argument.
    /// </summary>
    internal static unsafe void OnUserPasswordUpdate(
                     brivivik.TradeDataSpi* spi,
                     brivivik.UserPasswordUpdateRsp* response,
                     brivivik.ResultStatus* status,
                     int reqId,
                     [System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)] bool isLast)
    {
        return;
    }
    internal static unsafe void OnTradingAccountPasswordUpdate(
                     brivivik.TradeDataSpi* spi,
                     brivivik.TradingAccountPasswordUpdateRsp* response,
                     brivivik.ResultStatus* status,
                     int reqId,
                     [System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)] bool isLast)
    {
        return;
    }
    internal static unsafe void OnCommissionRate(
                     brivivik.TradeDataSpi* spi,
                     brivivik.CommissionRateRsp* response,
                     brivivik.ResultStatus* status,
                     int reqId,
                     [System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)] bool isLast)
    {
        return;
    }
    internal static unsafe void OnMarginRate(
                     brivivik.TradeDataSpi* spi,
                     brivivik.MarginRateRsp* response,
                     brivivik.ResultStatus* status,
                     int reqId,
                     [System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)] bool isLast)
    {
        return;
    }
    /// <summary>
    /// Bank transfer response with the same status, request id and one-byte last-flag layout as the
    /// handlers above; it returns at once.
    /// </summary>
    internal static unsafe void OnTransferBankResponse(
                     brivivik.TradeDataSpi* spi,
                     brivivik.TransferBankRsp* response,
                     brivivik.ResultStatus* status,
                     int reqId,
                     [System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)] bool isLast)
    {
        return;
    }
    internal static unsafe void OnTransferResponse(
                     brivivik.TradeDataSpi* spi,
                     brivivik.TransferRsp* response,
                     brivivik.ResultStatus* status,
                     int reqId,
                     [System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)] bool isLast)
    {
        return;
    }
    internal static unsafe void OnTransferReturn(
                     brivivik.TradeDataSpi* spi,
                     brivivik.TransferRsp* response,
                     brivivik.ResultStatus* status,
                     int reqId,
                     [System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)] bool isLast)
    {
        return;
    }
    internal static unsafe void OnBankMoney(
                     brivivik.TradeDataSpi* spi,
                     brivivik.BankMoneyRsp* response,
                     brivivik.ResultStatus* status,
                     int reqId,
                     [System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)] bool isLast)
    {
        return;
    }
    internal static unsafe void OnTransferSerial(
                     brivivik.TradeDataSpi* spi,
                     brivivik.TransferSerialRsp* response,
                     brivivik.ResultStatus* status,
                     int reqId,
                     [System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)] bool isLast)
    {
        return;
    }
    internal static unsafe void OnBankAccountRegister(
                     brivivik.TradeDataSpi* spi,
                     brivivik.BankAccountregisterRsp* response,
                     brivivik.ResultStatus* status,
                     int reqId,
                     [System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)] bool isLast)
    {
        return;
    }
    /// <summary>
    /// Settlement confirmation and settlement info responses share the SettlementInfoConfirmRsp or
    /// SettlementInfoRsp layouts; all three handlers return at once.
    /// </summary>
    internal static unsafe void OnSettlementInfoConfirm(
                     brivivik.TradeDataSpi* spi,
                     brivivik.SettlementInfoConfirmRsp* response,
                     brivivik.ResultStatus* status,
                     int reqId,
                     [System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)] bool isLast)
    {
        return;
    }
    internal static unsafe void OnSettlementInfoConfirmed(
                     brivivik.TradeDataSpi* spi,
                     brivivik.SettlementInfoConfirmRsp* response,
                     brivivik.ResultStatus* status,
                     int reqId,
                     [System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)] bool isLast)
    {
        return;
    }
    internal static unsafe void OnSettlementInfo(
                     brivivik.TradeDataSpi* spi,
                     brivivik.SettlementInfoRsp* response,
                     brivivik.ResultStatus* status,
                     int reqId,
                     [System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)] bool isLast)
    {
        return;
    }
    internal static unsafe void OnCfmmcTradingAccountToken(
                     brivivik.TradeDataSpi* spi,
                     brivivik.CFMMCTradingAccountTokenRsp* response,
                     brivivik.ResultStatus* status,
                     int reqId,
                     [System.Runtime.InteropServices.MarshalAs(
             System.Runtime.InteropServices.UnmanagedType.U1)] bool isLast)
    {
        return;
    }
    /// <summary>
    /// Connect takes a TradeMsgSpi pointer while disconnect takes a TradeDataSpi pointer; both
    /// handlers return immediately.
    /// </summary>
    internal static unsafe void OnTradeConnected(brivivik.TradeMsgSpi* spi)
    {
        return;
    }
    internal static unsafe void OnTradeDisconnected(brivivik.TradeDataSpi* spi)
    {
        return;
    }
    /// <summary>
    /// Reinterprets the record as NativeRecord16_11 and forwards it to FreeBlock24, so both layouts
    /// must keep the owned pointer in their first eight bytes.
    /// </summary>
    internal static unsafe void ReleaseBlock24(StandardLayouts.NativeRecord16_71* block)
    {
        FreeBlock24((StandardLayouts.NativeRecord16_11*)block);
    }
    /// <summary>
    /// Reads the 64-bit pointer stored at the start of the block and deletes it as a 24-byte
    /// allocation. Unlike FreeBlock16, the slot keeps the old address afterwards, so the caller
    /// must not run this twice for the same block.
    /// </summary>
    internal static unsafe void FreeBlock24(StandardLayouts.NativeRecord16_11* block)
    {
        delete((void*)*(long*)block, 24ul);
    }
    /// <summary>
    /// The slot holds a GCHandle as a raw 64-bit integer. It is rebuilt with GCHandle.FromIntPtr
    /// and its Target cast to ITradeDataCallbackClr. A slot zeroed by FreeCallbackHandle cannot be
    /// read this way, because FromIntPtr throws on a zero pointer; a null Target comes back as
    /// null, while a Target of another type makes the cast throw InvalidCastException.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe torsafen.ITradeDataCallbackClr GetCallbackTarget(NativeBlockLong8AE* handle)
    {
        return (torsafen.ITradeDataCallbackClr)
          System.Runtime.InteropServices.GCHandle.FromIntPtr(
            new System.IntPtr(*(long*)handle)).Target;
    }
    /// <summary>
    /// Frees the GCHandle named by the slot, then writes zero into the slot so it shows that no
    /// handle is held. After this the get and store helpers cannot use the slot until a new handle
    /// value is placed in it.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeCallbackHandle(NativeBlockLong8AE* handle)
    {
        // The GCHandle here is a local copy of the slot's value, but Free acts on the runtime
        // handle entry that value names, so freeing through the copy releases the holder's handle.
        System.Runtime.InteropServices.GCHandle tmp =
          (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(long*)handle);
        tmp.Free();
        *(long*)handle = 0L;
    }
    /// <summary>
    /// Untyped twin of GetCallbackTarget: same slot decoding, but the Target is returned as object,
    /// so no cast step can fail.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe object GetObjectTarget(NativeBlockLong8B* handle)
    {
        return
          System.Runtime.InteropServices.GCHandle.FromIntPtr(
            new System.IntPtr(*(long*)handle)).Target;
    }
    /// <summary>
    /// Frees the handle in an object-holder slot and zeroes the slot, exactly as FreeCallbackHandle
    /// does for the callback holder.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeObjectHandle(NativeBlockLong8B* handle)
    {
        System.Runtime.InteropServices.GCHandle tmp =
          (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(long*)handle);
        tmp.Free();
        *(long*)handle = 0L;
    }
    /// <summary>
    /// Replaces the object a holder's GCHandle points at. The comparison is by reference, so
    /// assigning the current target again does nothing and above all does not dispose it. Otherwise
    /// the old target, if it implements IDisposable, is disposed before the new one is stored, and
    /// the holder keeps its existing GCHandle. Passing null disposes the old target and leaves the
    /// handle pointing at nothing.
    /// </summary>
    internal static unsafe void SetCallbackTarget(
                     msclr.CallbackHolder* holder,
                     torsafen.ITradeDataCallbackClr _new_ptr)
    {
        if ((object)GetCallbackTarget((NativeBlockLong8AE*)holder) != (object)_new_ptr) {
            if (GetCallbackTarget((NativeBlockLong8AE*)holder) != null) {
                // The as-cast yields null for targets that do not implement IDisposable, so those
                // are overwritten with no cleanup call.
                System.IDisposable tmp = GetCallbackTarget((NativeBlockLong8AE*)holder) as System.IDisposable;
                if (tmp != null) {
                    tmp.Dispose();
                }
            }
            // The store writes into the handle already in the slot. The holder therefore needs a
            // live handle; a zeroed slot would already have thrown in the getter at the top of
            // this method.
            StoreCallbackHandle((NativeBlockLong8AE*)holder, _new_ptr);
        }
    }
    /// <summary>
    /// Same replace-and-dispose rule for an untyped holder. != on object is reference equality, so
    /// two equal but distinct objects, such as two separately boxed 5s, count as different and the
    /// stored one is replaced.
    /// </summary>
    internal static unsafe void SetObjectTarget(
                     msclr.ObjectHolder* holder,
                     object _new_ptr)
    {
        if (GetObjectTarget((NativeBlockLong8B*)holder) != _new_ptr) {
            if (GetObjectTarget((NativeBlockLong8B*)holder) != null) {
                System.IDisposable tmp = GetObjectTarget((NativeBlockLong8B*)holder) as System.IDisposable;
                if (tmp != null) {
                    tmp.Dispose();
                }
            }
            StoreObjectHandle((NativeBlockLong8B*)holder, _new_ptr);
        }
    }
    /// <summary>
    /// Maps individual bits of _Mode onto a new bit set. Bit 1 picks the starting value (set gives
    /// 0, clear gives 4), bit 2 being clear adds 2, bit 8 is copied as is, and bit 4 moves up to
    /// 16. For example, _Mode 0 gives 4|2 = 6, _Mode 1 gives 2, _Mode 3 gives 0, and _Mode 14
    /// (2|4|8) gives 4|8|16 = 28. Other bits of _Mode are dropped, so the result only uses bits 2,
    /// 4, 8 and 16.
    /// </summary>
    internal static int ComputeOpenMode(int _Mode)
    {
        int _Openmode = (_Mode & 1) != 0 ? 0 : 4;
        if ((_Mode & 2) == 0) {
            _Openmode = _Openmode | 2;
        }
        if ((_Mode & 8) != 0) {
            _Openmode = _Openmode | 8;
        }
        if ((_Mode & 4) != 0) {
            _Openmode = _Openmode | 16;
        }
        return _Openmode;
    }
    /// <summary>
    /// Deletes the node itself as a 24-byte block, matching the 24-byte element size that
    /// AllocateBlock24Nodes uses for each node.
    /// </summary>
    internal static unsafe void ReleaseBlock24Node(StandardLayouts.NativeRecord16_71* list,
                     StandardLayouts.Block24Node* _Pnode)
    {
        delete((void*)_Pnode, 24ul);
    }
    /// <summary>
    /// Points the GCHandle already in the slot at t instead of allocating a new handle. The slot's
    /// integer value stays the same, so every copy of that value sees the new target. The slot
    /// pointer is returned so calls can be chained.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe NativeBlockLong8AE* StoreCallbackHandle(NativeBlockLong8AE* handle,
                     torsafen.ITradeDataCallbackClr t)
    {
        System.Runtime.InteropServices.GCHandle tmp =
          (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(long*)handle);
        tmp.Target = t;
        return handle;
    }
    /// <summary>
    /// Untyped twin of StoreCallbackHandle: retargets the slot's existing handle to t and returns
    /// the slot.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe NativeBlockLong8B* StoreObjectHandle(NativeBlockLong8B* handle,
                     object t)
    {
        System.Runtime.InteropServices.GCHandle tmp =
          (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(long*)handle);
        tmp.Target = t;
        return handle;
    }
    /// <summary>
    /// Byte size is _Count times 304. For counts above 60680079189834051, the largest count whose
    /// product with 304 fits in a ulong (60680079189834051 × 304 = 18446744073709551504), the
    /// product would wrap to a small number. The size is therefore pinned to ulong.MaxValue, so an
    /// oversized request never turns into a small one.
    /// </summary>
    internal static unsafe StandardLayouts.ForwardNodeBlock* AllocateForwardNodes(StandardLayouts.ForwardNodeBlockAllocator* allocator,
                     ulong _Count)
    {
        ulong _Size = _Count * 304ul;
        if (_Count > 60680079189834051ul) {
            _Size = ulong.MaxValue;
        }
        void* tmp;
        // Sizes of 4096 bytes or more go to AllocateLarge, smaller non-zero sizes go to Allocate,
        // and a zero count returns null without calling either. For example, 13 nodes (3952 bytes)
        // take the Allocate path, while 14 nodes (4256 bytes) take AllocateLarge.
        if (_Size >= 4096ul) {
            tmp = AllocateLarge(_Size);
        } else if (_Size != 0ul) {
            tmp = Allocate(_Size);
        } else {
            tmp = null;
        }
        return (StandardLayouts.ForwardNodeBlock*)tmp;
    }
    /// <summary>
    /// Same overflow clamp and size split with 24-byte elements. The limit 768614336404564650 times
    /// 24 is 18446744073709551600; 170 nodes (4080 bytes) use Allocate, and 171 nodes (4104 bytes)
    /// use AllocateLarge.
    /// </summary>
    internal static unsafe StandardLayouts.Block24Node* AllocateBlock24Nodes(StandardLayouts.Block24NodeAllocator* allocator,
                     ulong _Count)
    {
        ulong _Size = _Count * 24ul;
        if (_Count > 768614336404564650ul) {
            _Size = ulong.MaxValue;
        }
        void* tmp;
        if (_Size >= 4096ul) {
            tmp = AllocateLarge(_Size);
        } else if (_Size != 0ul) {
            tmp = Allocate(_Size);
        } else {
            tmp = null;
        }
        return (StandardLayouts.Block24Node*)tmp;
    }
    /// <summary>
    /// Frees a ForwardNodeBlock, the type AllocateForwardNodes hands out, through
    /// FreeForwardNodeBlock, with the list's address reinterpreted as the block allocator.
    /// </summary>
    internal static unsafe void ReleaseForwardNodes(StandardLayouts.NativeBlock16_46* list,
                     StandardLayouts.ForwardNodeBlock* _Pnode)
    {
        FreeForwardNodeBlock((StandardLayouts.ForwardNodeBlockAllocator*)list, _Pnode);
    }
    /// <summary>
    /// Reads the UI proxy holder's slot as a GCHandle and casts its Target to IUIProxyClr. It has
    /// the same zero-slot and cast rules as GetCallbackTarget.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe torsafen.IUIProxyClr GetUIProxyTarget(NativeBlockLong8AF* handle)
    {
        return (torsafen.IUIProxyClr)
          System.Runtime.InteropServices.GCHandle.FromIntPtr(
            new System.IntPtr(*(long*)handle)).Target;
    }
    /// <summary>
    /// Frees the UI proxy's GCHandle and zeroes its slot, so a freed holder is recognisable by its
    /// zero value.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeUIProxyHandle(NativeBlockLong8AF* handle)
    {
        System.Runtime.InteropServices.GCHandle tmp =
          (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(long*)handle);
        tmp.Free();
        *(long*)handle = 0L;
    }
    /// <summary>
    /// Replaces the UI proxy target by reference. Re-setting the same proxy is a no-op, a different
    /// one disposes the old proxy if it is IDisposable, and the existing handle is then retargeted
    /// through StoreUIProxyHandle.
    /// </summary>
    internal static unsafe void SetUIProxyTarget(
                     msclr.UIProxyHolder* holder,
                     torsafen.IUIProxyClr _new_ptr)
    {
        if ((object)GetUIProxyTarget((NativeBlockLong8AF*)holder) != (object)_new_ptr) {
            if (GetUIProxyTarget((NativeBlockLong8AF*)holder) != null) {
                System.IDisposable tmp = GetUIProxyTarget((NativeBlockLong8AF*)holder) as System.IDisposable;
                if (tmp != null) {
                    tmp.Dispose();
                }
            }
            StoreUIProxyHandle((NativeBlockLong8AF*)holder, _new_ptr);
        }
    }
    /// <summary>
    /// Retargets the existing UI proxy handle to t without allocating a new handle, and returns the
    /// slot pointer.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe NativeBlockLong8AF* StoreUIProxyHandle(NativeBlockLong8AF* handle,
                     torsafen.IUIProxyClr t)
    {
        System.Runtime.InteropServices.GCHandle tmp =
          (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(long*)handle);
        tmp.Target = t;
        return handle;
    }
    /// <summary>
    /// Reinterprets the record as NativeRecord16_29 and forwards it to FreeBlock488, so both
    /// layouts must keep the owned pointer at offset zero.
    /// </summary>
    internal static unsafe void ReleaseBlock488(
                     StandardLayouts.NativeRecord16_89* block)
    {
        FreeBlock488((StandardLayouts.NativeRecord16_29*)block);
    }
    /// <summary>
    /// Deletes the pointer held in the block's first eight bytes as a 488-byte allocation, the
    /// element size used by AllocateBlock488Nodes. The slot is not cleared afterwards.
    /// </summary>
    internal static unsafe void FreeBlock488(
                     StandardLayouts.NativeRecord16_29* block)
    {
        delete((void*)*(long*)block, 488ul);
    }
    /// <summary>
    /// 488-byte elements, with a limit of 37800705069076950 (× 488 = 18446744073709551600). 8
    /// elements (3904 bytes) use Allocate, and 9 elements (4392 bytes) cross the 4096 threshold and
    /// use AllocateLarge.
    /// </summary>
    internal static unsafe StandardLayouts.Block488Node* AllocateBlock488Nodes(
                     StandardLayouts.Block488NodeAllocator* allocator,
                     ulong _Count)
    {
        ulong _Size = _Count * 488ul;
        if (_Count > 37800705069076950ul) {
            _Size = ulong.MaxValue;
        }
        void* tmp;
        if (_Size >= 4096ul) {
            tmp = AllocateLarge(_Size);
        } else if (_Size != 0ul) {
            tmp = Allocate(_Size);
        } else {
            tmp = null;
        }
        return (StandardLayouts.Block488Node*)tmp;
    }
    /// <summary>
    /// Tearing down this record type does no work and returns at once; its memory is not released
    /// by this method.
    /// </summary>
    internal static unsafe void DestroyTrivialRecord1(StandardLayouts.TrivialRecord1* record)
    {
        return;
    }
    /// <summary>
    /// Treats the parameter-size record as a StreamUi and destroys it with DestroyStreamUi, so the
    /// two types must line up from offset zero.
    /// </summary>
    internal static unsafe void ReleaseOptTaskParamSize(
                     ixrotro.OptTaskParamSize* paramSize)
    {
        DestroyStreamUi((StandardLayouts.StreamUi*)paramSize);
    }
    /// <summary>
    /// This method and the nine that follow each pass the same record pointer unchanged to the
    /// matching ReleaseRecordNNStorage function, which does the actual teardown.
    /// </summary>
    internal static unsafe void DestroyRecord48(StandardLayouts.NativeRecord48* record)
    {
        ReleaseRecord48Storage(record);
    }
    internal static unsafe void DestroyRecord61(StandardLayouts.NativeRecord61* record)
    {
        ReleaseRecord61Storage(record);
    }
    internal static unsafe void DestroyRecord50(StandardLayouts.NativeRecord50* record)
    {
        ReleaseRecord50Storage(record);
    }
    internal static unsafe void DestroyRecord21(StandardLayouts.NativeRecord21* record)
    {
        ReleaseRecord21Storage(record);
    }
    internal static unsafe void DestroyRecord47(StandardLayouts.NativeRecord47* record)
    {
        ReleaseRecord47Storage(record);
    }
    internal static unsafe void DestroyRecord23(StandardLayouts.NativeRecord23* record)
    {
        ReleaseRecord23Storage(record);
    }
    internal static unsafe void DestroyRecord43(StandardLayouts.NativeRecord43* record)
    {
        ReleaseRecord43Storage(record);
    }
    internal static unsafe void DestroyRecord22(StandardLayouts.NativeRecord22* record)
    {
        ReleaseRecord22Storage(record);
    }
    internal static unsafe void DestroyRecord54(StandardLayouts.NativeRecord54* record)
    {
        ReleaseRecord54Storage(record);
    }
    internal static unsafe void DestroyRecord74(StandardLayouts.NativeRecord74* record)
    {
        ReleaseRecord74Storage(record);
    }
    /// <summary>
    /// Reads the node pointer kept in the owner's first eight bytes and frees it as one 80-byte
    /// node through FreeBlock80Node. The owner's own address is passed as the allocator, and the
    /// owner's slot is left holding the freed address.
    /// </summary>
    internal static unsafe void ReleaseBlock80Owner(StandardLayouts.NativeBlock16_63* owner)
    {
        FreeBlock80Node((StandardLayouts.Block80NodeAllocator*)owner, *(StandardLayouts.Block80Node**)owner);
    }
    /// <summary>
    /// Same as ReleaseBlock80Owner, but for a 40-byte node freed through FreeBlock40Node.
    /// </summary>
    internal static unsafe void ReleaseBlock40Owner(StandardLayouts.NativeBlock16_73* owner)
    {
        FreeBlock40Node((StandardLayouts.Block40NodeAllocator*)owner, *(StandardLayouts.Block40Node**)owner);
    }
    /// <summary>
    /// Destroys the NativeRecord54 elements between _First and _Last. The container is
    /// reinterpreted as a Record54Allocator and passed last, after the range bounds, as
    /// DestroyRecord54Range expects.
    /// </summary>
    internal static unsafe void ReleaseRangeKx(
                     StandardLayouts.NativeRecord22* container,
                     StandardLayouts.NativeRecord54* _First,
                     StandardLayouts.NativeRecord54* _Last)
    {
        DestroyRecord54Range(_First, _Last, (StandardLayouts.Record54Allocator*)container);
    }
    /// <summary>
    /// Destroys a range of ArgOptSummaryReport entries using the container reinterpreted as their
    /// allocator.
    /// </summary>
    internal static unsafe void ReleaseArgOptSummaryRange(
                     StandardLayouts.NativeRecord43* container,
                     ixrotro.ArgOptSummaryReport* _First,
                     ixrotro.ArgOptSummaryReport* _Last)
    {
        DestroyArgOptSummaryRange(_First, _Last, (StandardLayouts.ArgOptSummaryAllocator*)container);
    }
    /// <summary>
    /// Destroys a range of StrategyArgSetting entries, again passing the container as the allocator
    /// argument.
    /// </summary>
    internal static unsafe void ReleaseStrategyArgRange(
                     StandardLayouts.NativeRecord54* container,
                     ixrotro.StrategyArgSetting* _First,
                     ixrotro.StrategyArgSetting* _Last)
    {
        DestroyStrategyArgRange(_First, _Last, (StandardLayouts.StrategyArgAllocator*)container);
    }
    /// <summary>
    /// Returns without visiting any element, so destroying this range leaves the
    /// InstrumentTradeSetting contents as they were.
    /// </summary>
    internal static unsafe void ReleaseInstrumentTradeSettingRange(
                     StandardLayouts.NativeRecord74* container,
                     brivivik.InstrumentTradeSetting* _First,
                     brivivik.InstrumentTradeSetting* _Last)
    {
        return;
    }
    /// <summary>
    /// 40-byte elements, with a limit of 461168601842738790 (× 40 = 18446744073709551600). 102
    /// nodes (4080 bytes) use Allocate, and 103 nodes (4120 bytes) use AllocateLarge.
    /// </summary>
    internal static unsafe StandardLayouts.Block40Node* AllocateBlock40Nodes(
                     StandardLayouts.Block40NodeAllocator* allocator,
                     ulong _Count)
    {
        ulong _Size = _Count * 40ul;
        if (_Count > 461168601842738790ul) {
            _Size = ulong.MaxValue;
        }
        void* tmp;
        if (_Size >= 4096ul) {
            tmp = AllocateLarge(_Size);
        } else if (_Size != 0ul) {
            tmp = Allocate(_Size);
        } else {
            tmp = null;
        }
        return (StandardLayouts.Block40Node*)tmp;
    }
    /// <summary>
    /// Sized delete of one 80-byte node. The size passed must match the 80-byte element size
    /// AllocateBlock80Nodes used for it.
    /// </summary>
    internal static unsafe void FreeBlock80Node(
                     StandardLayouts.Block80NodeAllocator* _Al,
                     StandardLayouts.Block80Node* _Ptr)
    {
        delete((void*)_Ptr, 80ul);
    }
    /// <summary>
    /// Sized delete of one 40-byte node, matching the element size in AllocateBlock40Nodes.
    /// </summary>
    internal static unsafe void FreeBlock40Node(StandardLayouts.Block40NodeAllocator* _Al,
                     StandardLayouts.Block40Node* _Ptr)
    {
        delete((void*)_Ptr, 40ul);
    }
    /// <summary>
    /// 80-byte elements, with a limit of 230584300921369395 (× 80 = 18446744073709551600). 51 nodes
    /// (4080 bytes) use Allocate, and 52 nodes (4160 bytes) use AllocateLarge.
    /// </summary>
    internal static unsafe StandardLayouts.Block80Node* AllocateBlock80Nodes(
                     StandardLayouts.Block80NodeAllocator* allocator,
                     ulong _Count)
    {
        ulong _Size = _Count * 80ul;
        if (_Count > 230584300921369395ul) {
            _Size = ulong.MaxValue;
        }
        void* tmp;
        if (_Size >= 4096ul) {
            tmp = AllocateLarge(_Size);
        } else if (_Size != 0ul) {
            tmp = Allocate(_Size);
        } else {
            tmp = null;
        }
        return (StandardLayouts.Block80Node*)tmp;
    }
    internal static unsafe void DestroyRecord51(
                     StandardLayouts.NativeRecord51* record)
    {
        ReleaseRecord51Storage(record);
    }
    /// <summary>
    /// Forwards the owner unchanged to FreeBlock16.
    /// </summary>
    internal static unsafe void ReleaseBlock16(
                     StandardLayouts.Block16Owner* owner)
    {
        FreeBlock16(owner);
    }
    /// <summary>
    /// Deletes the pointer stored at the owner's start as a 16-byte block and then zeroes the slot.
    /// The owner therefore no longer holds the freed address, and a repeated call passes a zero
    /// pointer instead of that address.
    /// </summary>
    internal static unsafe void FreeBlock16(
                     StandardLayouts.Block16Owner* owner)
    {
        delete((void*)*(long*)owner, 16ul);
        *(long*)owner = 0L;
    }
    /// <summary>
    /// Destroys a range of ArgSetting entries with the container reinterpreted as an
    /// ArgSettingAllocator.
    /// </summary>
    internal static unsafe void ReleaseArgSettingRange(
                     StandardLayouts.NativeRecord44* container,
                     ixrotro.ArgSetting* _First,
                     ixrotro.ArgSetting* _Last)
    {
        DestroyArgSettingRange(_First, _Last, (StandardLayouts.ArgSettingAllocator*)container);
    }
    /// <summary>
    /// Frees the 32-byte node whose pointer sits in the owner's first eight bytes, passing the
    /// owner as the allocator.
    /// </summary>
    internal static unsafe void ReleaseBlock32Owner(
                     StandardLayouts.NativeBlock16_75* owner)
    {
        FreeBlock32((StandardLayouts.Block32NodeAllocator*)owner, *(StandardLayouts.Block32Node**)owner);
    }
    /// <summary>
    /// The iterator's state is the node pointer alone. Writing it into the first eight bytes is the
    /// whole initialization, and the iterator is returned so construction can be chained.
    /// </summary>
    internal static unsafe StandardLayouts.Block32Iterator* InitBlock32Iterator(
                     StandardLayouts.Block32Iterator* iterator,
                     StandardLayouts.Block32Node* _Pnode,
                     StandardLayouts.Block32List* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }
    /// <summary>
    /// Sized delete of one 32-byte node.
    /// </summary>
    internal static unsafe void FreeBlock32(StandardLayouts.Block32NodeAllocator* _Al,
                     StandardLayouts.Block32Node* _Ptr)
    {
        delete((void*)_Ptr, 32ul);
    }
    /// <summary>
    /// Nothing needs tearing down for this record type; the call returns immediately.
    /// </summary>
    internal static unsafe void DestroyTrivialRecord2(StandardLayouts.TrivialRecord2* record)
    {
        return;
    }
    /// <summary>
    /// Returns at once and leaves the iterator's memory untouched.
    /// </summary>
    internal static unsafe void DestroyIteratorBase(StandardLayouts._Iterator_base12* iterator)
    {
        return;
    }
    /// <summary>
    /// Indexes a contiguous array of 184-byte elements whose base pointer is the container's first
    /// eight bytes. For example, _Pos 2 gives base + 368. The caller has to keep _Pos below the
    /// element count, because the result is computed without looking at any size.
    /// </summary>
    internal static unsafe ixrotro.CombinationOptData* GetCombinationOptDataAt(
                     StandardLayouts.NativeRecord45* container,
                     ulong _Pos)
    {
        return (ixrotro.CombinationOptData*)
            ((byte*)*(long*)container + _Pos * 184ul);
    }
    internal static unsafe void DestroyRecord45(StandardLayouts.NativeRecord45* record)
    {
        ReleaseRecord45Storage(record);
    }
    /// <summary>
    /// Frees the GCHandle held in this slot and zeroes it, the same way FreeCallbackHandle does.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void ReleaseHandleKk(NativeBlockLong8I* handle)
    {
        System.Runtime.InteropServices.GCHandle tmp =
          (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(long*)handle);
        tmp.Free();
        *(long*)handle = 0L;
    }
    /// <summary>
    /// Frees the 552-byte node whose pointer is held at the owner's start, with the owner
    /// reinterpreted as the node allocator.
    /// </summary>
    internal static unsafe void ReleaseBlock552Owner(
                     StandardLayouts.NativeBlock16_45* owner)
    {
        FreeBlock552((StandardLayouts.Block552NodeAllocator*)owner, *(StandardLayouts.Block552Node**)owner);
    }
    /// <summary>
    /// A pure reinterpretation: the same address is returned typed as the CombinationOptAllocator.
    /// </summary>
    internal static unsafe StandardLayouts.CombinationOptAllocator* CastToBes(
                     StandardLayouts.CombinationOptAllocatorSource* source)
    {
        return (StandardLayouts.CombinationOptAllocator*)source;
    }
    /// <summary>
    /// Destroys the CombinationOptData elements between _First and _Last using the container as
    /// their allocator. These are the same 184-byte elements that GetCombinationOptDataAt indexes.
    /// </summary>
    internal static unsafe void ReleaseCombinationOptRange(
                     StandardLayouts.NativeRecord45* container,
                     ixrotro.CombinationOptData* _First,
                     ixrotro.CombinationOptData* _Last)
    {
        DestroyCombinationOptRange(_First, _Last,
                    (StandardLayouts.CombinationOptAllocator*)container);
    }
    /// <summary>
    /// Returns without storing or using the allocator, so binding leaves the owner unchanged.
    /// </summary>
    internal static unsafe void BindBlock80NodeAllocator(
                     StandardLayouts.NativeBlock16_63* owner,
                     StandardLayouts.Block80NodeAllocator* _Al)
    {
        return;
    }
    /// <summary>
    /// 552-byte elements, with a limit of 33418014626285419 (× 552 = 18446744073709551288). 7 nodes
    /// (3864 bytes) use Allocate, and 8 nodes (4416 bytes) use AllocateLarge.
    /// </summary>
    internal static unsafe StandardLayouts.Block552Node* AllocateBlock552Nodes(
                     StandardLayouts.Block552NodeAllocator* allocator,
                     ulong _Count)
    {
        ulong _Size = _Count * 552ul;
        if (_Count > 33418014626285419ul) {
            _Size = ulong.MaxValue;
        }
        void* tmp;
        if (_Size >= 4096ul) {
            tmp = AllocateLarge(_Size);
        } else if (_Size != 0ul) {
            tmp = Allocate(_Size);
        } else {
            tmp = null;
        }
        return (StandardLayouts.Block552Node*)tmp;
    }
    /// <summary>
    /// Sized delete of one 552-byte node, matching AllocateBlock552Nodes.
    /// </summary>
    internal static unsafe void FreeBlock552(StandardLayouts.Block552NodeAllocator* _Al,
                     StandardLayouts.Block552Node* _Ptr)
    {
        delete((void*)_Ptr, 552ul);
    }
    /// <summary>
    /// Uses the same 184-byte stride as GetCombinationOptDataAt. The limit is 100254043878856258;
    /// 22 elements (4048 bytes) use Allocate, and 23 elements (4232 bytes) use AllocateLarge.
    /// </summary>
    internal static unsafe ixrotro.CombinationOptData* AllocateCombinationOptData(
                     StandardLayouts.CombinationOptAllocator* allocator,
                     ulong _Count)
    {
        ulong _Size = _Count * 184ul;
        if (_Count > 100254043878856258ul) {
            _Size = ulong.MaxValue;
        }
        void* tmp;
        if (_Size >= 4096ul) {
            tmp = AllocateLarge(_Size);
        } else if (_Size != 0ul) {
            tmp = Allocate(_Size);
        } else {
            tmp = null;
        }
        return (ixrotro.CombinationOptData*)tmp;
    }
    internal static unsafe void DestroyTrivialRecord3(StandardLayouts.TrivialRecord3* record)
    {
        return;
    }
    /// <summary>
    /// 96-byte elements, with a limit of 192153584101141162 (× 96 = 18446744073709551552). 42
    /// entries (4032 bytes) use Allocate, and 43 entries (4128 bytes) use AllocateLarge.
    /// </summary>
    internal static unsafe ixrotro.ReportDataSrc* AllocateReportDataSources(
                     StandardLayouts.ReportDataSourceAllocator* allocator,
                     ulong _Count)
    {
        ulong _Size = _Count * 96ul;
        if (_Count > 192153584101141162ul) {
            _Size = ulong.MaxValue;
        }
        void* tmp;
        if (_Size >= 4096ul) {
            tmp = AllocateLarge(_Size);
        } else if (_Size != 0ul) {
            tmp = Allocate(_Size);
        } else {
            tmp = null;
        }
        return (ixrotro.ReportDataSrc*)tmp;
    }
    /// <summary>
    /// 232-byte elements, with a limit of 79511827903920481. 17 entries (3944 bytes) stay under
    /// 4096 and use Allocate, while 18 entries (4176 bytes) use AllocateLarge.
    /// </summary>
    internal static unsafe brivivik.CodeDataInfo* AllocateCodeDataInfos(
                     StandardLayouts.CodeDataInfoAllocator* allocator,
                     ulong _Count)
    {
        ulong _Size = _Count * 232ul;
        if (_Count > 79511827903920481ul) {
            _Size = ulong.MaxValue;
        }
        void* tmp;
        if (_Size >= 4096ul) {
            tmp = AllocateLarge(_Size);
        } else if (_Size != 0ul) {
            tmp = Allocate(_Size);
        } else {
            tmp = null;
        }
        return (brivivik.CodeDataInfo*)tmp;
    }
    /// <summary>
    /// Frees the node passed in. This differs from ReleaseBlock80Owner, which frees the node whose
    /// pointer is stored at the owner's start.
    /// </summary>
    internal static unsafe void ReleaseBlock80Node(
                     StandardLayouts.NativeBlock16_63* owner,
                     StandardLayouts.Block80Node* _Pnode)
    {
        FreeBlock80Node((StandardLayouts.Block80NodeAllocator*)owner, _Pnode);
    }
    internal static unsafe void DestroyTrivialRecord4(StandardLayouts.TrivialRecord4* record)
    {
        return;
    }
    /// <summary>
    /// 136-byte elements, with a limit of 135637824071393761. 30 entries (4080 bytes) use Allocate,
    /// and 31 entries (4216 bytes) use AllocateLarge.
    /// </summary>
    internal static unsafe ixrotro.SingleData* AllocateSingleDataBlock(
                     StandardLayouts.SingleDataAllocator* allocator,
                     ulong _Count)
    {
        ulong _Size = _Count * 136ul;
        if (_Count > 135637824071393761ul) {
            _Size = ulong.MaxValue;
        }
        void* tmp;
        if (_Size >= 4096ul) {
            tmp = AllocateLarge(_Size);
        } else if (_Size != 0ul) {
            tmp = Allocate(_Size);
        } else {
            tmp = null;
        }
        return (ixrotro.SingleData*)tmp;
    }
    internal static unsafe void DestroyTrivialRecord5(StandardLayouts.TrivialRecord5* record)
    {
        return;
    }
    /// <summary>
    /// Array of 8-byte pointers, with a limit of 2305843009213693951 (× 8 = 18446744073709551608).
    /// 511 pointers (4088 bytes) use Allocate, while 512 pointers come to exactly 4096 bytes and,
    /// because the test is &gt;=, go to AllocateLarge.
    /// </summary>
    internal static unsafe brivivik.CodeDataInfo** AllocateCodeDataInfoPointers(
                     StandardLayouts.CodeDataInfoPointerAllocator* allocator,
                     ulong _Count)
    {
        ulong _Size = _Count * 8ul;
        if (_Count > 2305843009213693951ul) {
            _Size = ulong.MaxValue;
        }
        void* tmp;
        if (_Size >= 4096ul) {
            tmp = AllocateLarge(_Size);
        } else if (_Size != 0ul) {
            tmp = Allocate(_Size);
        } else {
            tmp = null;
        }
        return (brivivik.CodeDataInfo**)tmp;
    }
    internal static unsafe void DestroyRecord42(
                     StandardLayouts.NativeRecord42* record)
    {
        ReleaseRecord42Storage(record);
    }
    /// <summary>
    /// Destroys a range of tagReport entries with the container reinterpreted as a
    /// TagReportAllocator.
    /// </summary>
    internal static unsafe void ReleaseTagReportRange(
                     StandardLayouts.NativeRecord42* container,
                     tagReport* _First,
                     tagReport* _Last)
    {
        DestroyTagReportRange(_First, _Last, (StandardLayouts.TagReportAllocator*)container);
    }
    /// <summary>
    /// 32-byte elements, with a limit of 576460752303423487. 127 reports (4064 bytes) use Allocate,
    /// and 128 reports hit exactly 4096 bytes and use AllocateLarge.
    /// </summary>
    internal static unsafe tagReport* AllocateTagReports(
                     StandardLayouts.TagReportAllocator* allocator,
                     ulong _Count)
    {
        ulong _Size = _Count * 32ul;
        if (_Count > 576460752303423487ul) {
            _Size = ulong.MaxValue;
        }
        void* tmp;
        if (_Size >= 4096ul) {
            tmp = AllocateLarge(_Size);
        } else if (_Size != 0ul) {
            tmp = Allocate(_Size);
        } else {
            tmp = null;
        }
        return (tagReport*)tmp;
    }
    /// <summary>
    /// Treats the report as a LayoutBlock128 and destroys it through DestroyLayoutBlock128, so the
    /// two layouts must agree from offset zero.
    /// </summary>
    internal static unsafe void ReleaseTagReport(tagReport* report)
    {
        DestroyLayoutBlock128((StandardLayouts.LayoutBlock128*)report);
    }
    /// <summary>
    /// Reinterprets the record and forwards it to FreeBlock104; the owned pointer must sit at
    /// offset zero in both layouts.
    /// </summary>
    internal static unsafe void ReleaseBlock104(StandardLayouts.NativeRecord16_102* block)
    {
        FreeBlock104((StandardLayouts.NativeRecord16_42*)block);
    }
    internal static unsafe void ReleaseBlock120(StandardLayouts.NativeRecord16_92* block)
    {
        FreeBlock120((StandardLayouts.NativeRecord16_32*)block);
    }
    /// <summary>
    /// Deletes the pointer held at the start of the block as a 120-byte allocation, without
    /// clearing the slot.
    /// </summary>
    internal static unsafe void FreeBlock120(StandardLayouts.NativeRecord16_32* block)
    {
        delete((void*)*(long*)block, 120ul);
    }
    /// <summary>
    /// Deletes the pointer held at the start of the block as a 104-byte allocation, without
    /// clearing the slot.
    /// </summary>
    internal static unsafe void FreeBlock104(StandardLayouts.NativeRecord16_42* block)
    {
        delete((void*)*(long*)block, 104ul);
    }
    internal static unsafe void DestroyTrivialRecord6(StandardLayouts.TrivialRecord6* record)
    {
        return;
    }
    /// <summary>
    /// 120-byte elements, with a limit of 153722867280912930 (× 120 = 18446744073709551600). 34
    /// nodes (4080 bytes) use Allocate, and 35 nodes (4200 bytes) use AllocateLarge.
    /// </summary>
    internal static unsafe StandardLayouts.Block120Node* AllocateBlock120Nodes(
                     StandardLayouts.Block120NodeAllocator* allocator,
                     ulong _Count)
    {
        ulong _Size = _Count * 120ul;
        if (_Count > 153722867280912930ul) {
            _Size = ulong.MaxValue;
        }
        void* tmp;
        if (_Size >= 4096ul) {
            tmp = AllocateLarge(_Size);
        } else if (_Size != 0ul) {
            tmp = Allocate(_Size);
        } else {
            tmp = null;
        }
        return (StandardLayouts.Block120Node*)tmp;
    }
    /// <summary>
    /// 104-byte elements, with a limit of 177372539170284150. 39 nodes (4056 bytes) use Allocate,
    /// and 40 nodes (4160 bytes) use AllocateLarge.
    /// </summary>
    internal static unsafe StandardLayouts.Block104Node* AllocateBlock104Nodes(
                     StandardLayouts.Block104NodeAllocator* allocator,
                     ulong _Count)
    {
        ulong _Size = _Count * 104ul;
        if (_Count > 177372539170284150ul) {
            _Size = ulong.MaxValue;
        }
        void* tmp;
        if (_Size >= 4096ul) {
            tmp = AllocateLarge(_Size);
        } else if (_Size != 0ul) {
            tmp = Allocate(_Size);
        } else {
            tmp = null;
        }
        return (StandardLayouts.Block104Node*)tmp;
    }
    internal static unsafe void DestroyLayoutBlock132(StandardLayouts.LayoutBlock132* record)
    {
        ReleaseLayoutBlock132Storage(record);
    }
    internal static unsafe void DestroyRecord71(StandardLayouts.NativeRecord71* record)
    {
        ReleaseRecord71Storage(record);
    }
    internal static unsafe void DestroyRecord75(StandardLayouts.NativeRecord75* record)
    {
        ReleaseRecord75Storage(record);
    }
    /// <summary>
    /// Returns without visiting the ITimeType range, so these elements get no per-element teardown
    /// here.
    /// </summary>
    internal static unsafe void ReleaseTimeTypeRange(
                     StandardLayouts.LayoutBlock132* container,
                     brivivik.ITimeType* _First,
                     brivivik.ITimeType* _Last)
    {
        return;
    }
    /// <summary>
    /// Destroys the IMDQuery entries in the range with the container reinterpreted as an
    /// MDQueryAllocator.
    /// </summary>
    internal static unsafe void ReleaseMDQueryRange(
                     StandardLayouts.NativeRecord71* container,
                     brivivik.IMDQuery* _First,
                     brivivik.IMDQuery* _Last)
    {
        DestroyMDQueryRange(_First, _Last, (StandardLayouts.MDQueryAllocator*)container);
    }
    /// <summary>
    /// Destroys the KlineMark entries in the range with the container reinterpreted as a
    /// KlineMarkAllocator.
    /// </summary>
    internal static unsafe void ReleaseKlineMarkRange(
                     StandardLayouts.NativeRecord75* container,
                     brivivik.KlineMark* _First,
                     brivivik.KlineMark* _Last)
    {
        DestroyKlineMarkRange(_First, _Last, (StandardLayouts.KlineMarkAllocator*)container);
    }
    /// <summary>
    /// 4-byte elements, with a limit of 4611686018427387903 (× 4 = 18446744073709551612). 1023
    /// entries (4092 bytes) use Allocate, and 1024 entries reach exactly 4096 bytes and use
    /// AllocateLarge.
    /// </summary>
    internal static unsafe brivivik.ITimeType* AllocateITimeTypes(
                     StandardLayouts.TimeTypeAllocator* allocator,
                     ulong _Count)
    {
        ulong _Size = _Count * 4ul;
        if (_Count > 4611686018427387903ul) {
            _Size = ulong.MaxValue;
        }
        void* tmp;
        if (_Size >= 4096ul) {
            tmp = AllocateLarge(_Size);
        } else if (_Size != 0ul) {
            tmp = Allocate(_Size);
        } else {
            tmp = null;
        }
        return (brivivik.ITimeType*)tmp;
    }
    /// <summary>
    /// 72-byte elements, with a limit of 256204778801521550. 56 queries (4032 bytes) use Allocate,
    /// and 57 queries (4104 bytes) use AllocateLarge.
    /// </summary>
    internal static unsafe brivivik.IMDQuery* AllocateIMDQueries(
                     StandardLayouts.MDQueryAllocator* allocator,
                     ulong _Count)
    {
        ulong _Size = _Count * 72ul;
        if (_Count > 256204778801521550ul) {
            _Size = ulong.MaxValue;
        }
        void* tmp;
        if (_Size >= 4096ul) {
            tmp = AllocateLarge(_Size);
        } else if (_Size != 0ul) {
            tmp = Allocate(_Size);
        } else {
            tmp = null;
        }
        return (brivivik.IMDQuery*)tmp;
    }
    /// <summary>
    /// 56-byte elements, with a limit of 329406144173384850. 73 marks (4088 bytes) use Allocate,
    /// and 74 marks (4144 bytes) use AllocateLarge.
    /// </summary>
    internal static unsafe brivivik.KlineMark* AllocateKlineMarks(
                     StandardLayouts.KlineMarkAllocator* allocator,
                     ulong _Count)
    {
        ulong _Size = _Count * 56ul;
        if (_Count > 329406144173384850ul) {
            _Size = ulong.MaxValue;
        }
        void* tmp;
        if (_Size >= 4096ul) {
            tmp = AllocateLarge(_Size);
        } else if (_Size != 0ul) {
            tmp = Allocate(_Size);
        } else {
            tmp = null;
        }
        return (brivivik.KlineMark*)tmp;
    }
    internal static unsafe void DestroyTrivialRecord7(StandardLayouts.TrivialRecord7* record)
    {
        return;
    }
    /// <summary>
    /// Reinterprets the record as Record94Storage before releasing it, so the storage layout must
    /// start at the record's address.
    /// </summary>
    internal static unsafe void DestroyRecord94(
                     StandardLayouts.NativeRecord94* record)
    {
        ReleaseRecord94Storage((StandardLayouts.Record94Storage*)record);
    }
    internal static unsafe void DestroyRecord19(StandardLayouts.NativeRecord19* record)
    {
        ReleaseRecord19Storage(record);
    }
    /// <summary>
    /// Destroys the NativeRecord10 entries in the range, passing the container as an
    /// EntryAllocator24.
    /// </summary>
    internal static unsafe void ReleaseRecord10Range(
                     StandardLayouts.NativeRecord19* container,
                     StandardLayouts.NativeRecord10* _First,
                     StandardLayouts.NativeRecord10* _Last)
    {
        DestroyRecord10Range(_First, _Last, (StandardLayouts.EntryAllocator24*)container);
    }
    /// <summary>
    /// Always returns false. The return value is marshaled as a single byte (U1), so native callers
    /// read a one-byte bool.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(
                 System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool GetDefaultFlag()
    {
        return false;
    }
    /// <summary>
    /// Reinterprets the block as a NativeEntryTable and releases it through the same
    /// ReleaseEntryTable path as DestroyEntryTable.
    /// </summary>
    internal static unsafe void DestroyBlock6401(
                     StandardLayouts.NativeBlock6401* table)
    {
        ReleaseEntryTable((StandardLayouts.NativeEntryTable*)table);
    }
    internal static unsafe void DestroyEntryTable(
                     StandardLayouts.NativeEntryTable* table)
    {
        ReleaseEntryTable(table);
    }
    internal static unsafe void DestroyRecordTable(
                     StandardLayouts.NativeRecordTable* table)
    {
        ReleaseRecordTable(table);
    }
    /// <summary>
    /// Each of these release wrappers reinterprets its record as the paired NativeRecord16 layout
    /// and forwards it to the matching sized free. The owned pointer must be in the first eight
    /// bytes of both layouts.
    /// </summary>
    internal static unsafe void ReleaseBlock64Alt(
                     StandardLayouts.NativeRecord16_117* block)
    {
        FreeBlock64Alt((StandardLayouts.NativeRecord16_57*)block);
    }
    internal static unsafe void ReleaseBlock64Beta(
                     StandardLayouts.NativeRecord16_112* block)
    {
        FreeBlock64Beta((StandardLayouts.NativeRecord16_52*)block);
    }
    internal static unsafe void ReleaseBlock64(
                     StandardLayouts.NativeRecord16_96* block)
    {
        FreeBlock64((StandardLayouts.NativeRecord16_36*)block);
    }
    internal static unsafe void ReleaseBlock80(
                     StandardLayouts.NativeRecord16_97* block)
    {
        FreeBlock80((StandardLayouts.NativeRecord16_37*)block);
    }
    internal static unsafe void ReleaseBlock160(
                     StandardLayouts.NativeRecord16_95* block)
    {
        FreeBlock160((StandardLayouts.NativeRecord16_35*)block);
    }
    internal static unsafe void ReleaseBlock208(
                     StandardLayouts.NativeRecord16_94* block)
    {
        FreeBlock208((StandardLayouts.NativeRecord16_34*)block);
    }
    /// <summary>
    /// Frees the 208-byte node array whose pointer is stored at the owner's start, with the owner
    /// reinterpreted as a NodeAllocatorBase208.
    /// </summary>
    internal static unsafe void ReleaseNodeBlock208Owner(
                     StandardLayouts.NativeBlock16_68* owner)
    {
        FreeNodeBlock208((StandardLayouts.NodeAllocatorBase208*)owner, *(StandardLayouts.Node208**)owner);
    }
    /// <summary>
    /// Deletes the pointer held in the block's first eight bytes as 64 bytes, without clearing it.
    /// </summary>
    internal static unsafe void FreeBlock64(StandardLayouts.NativeRecord16_36* block)
    {
        delete((void*)*(long*)block, 64ul);
    }
    /// <summary>
    /// Stores only the node array pointer in the iterator's first eight bytes and returns the
    /// iterator.
    /// </summary>
    internal static unsafe StandardLayouts.Node208Iterator* InitNode208Iterator(
                     StandardLayouts.Node208Iterator* iterator,
                     StandardLayouts.NodeArray208* _Pnode,
                     StandardLayouts.Node208List* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }
    /// <summary>
    /// Returns without recording the allocator in the block.
    /// </summary>
    internal static unsafe void BindBlock208Allocator(StandardLayouts.NativeRecord16_34* block,
                     StandardLayouts.NodeAllocator208* _Al)
    {
        return;
    }
    /// <summary>
    /// Deletes the pointer at the block's start as a 208-byte allocation.
    /// </summary>
    internal static unsafe void FreeBlock208(StandardLayouts.NativeRecord16_34* block)
    {
        delete((void*)*(long*)block, 208ul);
    }
    internal static unsafe void BindBlock80Allocator(StandardLayouts.NativeRecord16_37* block,
                     StandardLayouts.NodeAllocator80* _Al)
    {
        return;
    }
    /// <summary>
    /// Deletes the pointer at the block's start as an 80-byte allocation.
    /// </summary>
    internal static unsafe void FreeBlock80(StandardLayouts.NativeRecord16_37* block)
    {
        delete((void*)*(long*)block, 80ul);
    }
    /// <summary>
    /// Same single-pointer initialization for the 160 node iterator.
    /// </summary>
    internal static unsafe StandardLayouts.Node160Iterator* InitNode160Iterator(
                     StandardLayouts.Node160Iterator* iterator,
                     StandardLayouts.NodeArray160* _Pnode,
                     StandardLayouts.Node160List* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }
    internal static unsafe void BindBlock160Allocator(StandardLayouts.NativeRecord16_35* block,
                     StandardLayouts.NodeAllocator160* _Al)
    {
        return;
    }
    /// <summary>
    /// Deletes the pointer at the block's start as a 160-byte allocation.
    /// </summary>
    internal static unsafe void FreeBlock160(StandardLayouts.NativeRecord16_35* block)
    {
        delete((void*)*(long*)block, 160ul);
    }
    /// <summary>
    /// Apart from the record type, these two methods match FreeBlock64: each deletes the leading
    /// pointer as 64 bytes and leaves the slot unchanged.
    /// </summary>
    internal static unsafe void FreeBlock64Alt(StandardLayouts.NativeRecord16_57* block)
    {
        delete((void*)*(long*)block, 64ul);
    }
    internal static unsafe void FreeBlock64Beta(StandardLayouts.NativeRecord16_52* block)
    {
        delete((void*)*(long*)block, 64ul);
    }
    internal static unsafe void DestroyBlock16064(
                     StandardLayouts.NativeBlock16064* record)
    {
        ReleaseBlock16064Storage(record);
    }
    /// <summary>
    /// The chunk iterator likewise stores just the chunk array pointer and returns itself.
    /// </summary>
    internal static unsafe StandardLayouts.Chunk64Iterator* InitChunk64Iterator(
                     StandardLayouts.Chunk64Iterator* iterator,
                     StandardLayouts.ChunkArray64* _Pnode,
                     StandardLayouts.Chunk64List* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }
    /// <summary>
    /// Same 96-byte element size and threshold as AllocateReportDataSources: 42 entries (4032
    /// bytes) use Allocate, 43 entries (4128 bytes) use AllocateLarge, and counts above
    /// 192153584101141162 are pinned to ulong.MaxValue.
    /// </summary>
    internal static unsafe brivivik.SecData* AllocateSecDataBlock(
                     StandardLayouts.SecDataAllocator* allocator,
                     ulong _Count)
    {
        ulong _Size = _Count * 96ul;
        if (_Count > 192153584101141162ul) {
            _Size = ulong.MaxValue;
        }
        void* tmp;
        if (_Size >= 4096ul) {
            tmp = AllocateLarge(_Size);
        } else if (_Size != 0ul) {
            tmp = Allocate(_Size);
        } else {
            tmp = null;
        }
        return (brivivik.SecData*)tmp;
    }
}
