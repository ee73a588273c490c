/*
 * Native memory and handle helpers for fixed-layout structures that are reached through raw
 * pointers. The AllocateElements overloads multiply a count by a fixed element size and guard the
 * product against 64-bit overflow. Small non-zero requests go to Allocate; large or overflowing
 * ones go to kaj. The Deallocate, FreeHead and FreeNode overloads give delete fixed byte counts,
 * so a block has to be freed through the overload whose size matches the one it was allocated
 * with. Many layouts keep a pointer in their first eight bytes, which FreeHead, FreeHeadNode,
 * InitIterator and CopyNodePointer read or write directly. A GCHandle stored the same way links a
 * native slot to a managed IGlobalMsgNotify, and the remaining helpers turn native text, trade
 * directions and dates into managed values.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

internal partial class Module1
{
    /// <summary>
    /// Reinterprets the target as a NativeRecord16_16 and frees its head block with that overload's
    /// 64-byte size, so the target's first eight bytes must hold a pointer obtained for 64 bytes.
    /// </summary>
    internal static unsafe void Destroy(StandardLayouts.NativeRecord16_76* target)
    {
        FreeHead((StandardLayouts.NativeRecord16_16*)target);
    }

    /// <summary>
    /// Reads the pointer held in the owner's first eight bytes and deletes it as a 32-byte block.
    /// Afterwards the slot still holds the old address, unlike FreeHeadAndClear, which zeroes it.
    /// </summary>
    internal static unsafe void FreeHead(StandardLayouts.NativeRecord16_21* owner)
    {
        delete((void*)*(long*)owner, 32);
    }

    /// <summary>
    /// Takes the head node pointer from the owner's first eight bytes and hands it to
    /// Deallocate(ana, alg), which deletes 144 bytes. The owner is passed only as the reinterpreted
    /// allocator argument, and that overload does not read it.
    /// </summary>
    internal static unsafe void FreeHeadNode(StandardLayouts.NativeBlock16_43* owner)
    {
        Deallocate((StandardLayouts.ana*)owner, (StandardLayouts.alg*)*(long*)owner);
    }

    /// <summary>
    /// Same head-pointer read as the other FreeHead overloads, with a 56-byte size; only the
    /// owner's static type decides which size delete receives.
    /// </summary>
    internal static unsafe void FreeHead(StandardLayouts.NativeRecord16_15* owner)
    {
        delete((void*)*(long*)owner, 56);
    }

    /// <summary>
    /// Routes the head node to Deallocate(aln, ami), so the freed size is 88 bytes, the same as one
    /// element from AllocateElements(aln).
    /// </summary>
    internal static unsafe void FreeHeadNode(StandardLayouts.NativeBlock16_67* owner)
    {
        Deallocate((StandardLayouts.aln*)owner, (StandardLayouts.ami*)*(long*)owner);
    }

    /// <summary>
    /// Head node freed as one 80-byte aml element through the alp overload.
    /// </summary>
    internal static unsafe void FreeHeadNode(StandardLayouts.NativeBlock16_61* owner)
    {
        Deallocate((StandardLayouts.alp*)owner, (StandardLayouts.aml*)*(long*)owner);
    }

    /// <summary>
    /// Frees the head block as 40 bytes.
    /// </summary>
    internal static unsafe void FreeHead(StandardLayouts.NativeRecord16_22* owner)
    {
        delete((void*)*(long*)owner, 40);
    }

    /// <summary>
    /// Head node freed through Deallocate(anc, amo), which deletes 80 bytes.
    /// </summary>
    internal static unsafe void FreeHeadNode(StandardLayouts.NativeBlock16_57* owner)
    {
        Deallocate((StandardLayouts.anc*)owner, (StandardLayouts.amo*)*(long*)owner);
    }

    /// <summary>
    /// Copies the eight-byte value at the start of source into the start of _Pnode and returns
    /// _Pnode so the call can be chained. Nothing past the first eight bytes is read or written.
    /// </summary>
    internal static unsafe StandardLayouts.als* CopyNodePointer(StandardLayouts.NativeBlock16033* source, StandardLayouts.als* _Pnode)
    {
        *(long*)_Pnode = *(long*)source;
        return _Pnode;
    }

    /// <summary>
    /// Releases the 16-byte head block and zeroes the slot, so the owner ends up holding zero
    /// instead of a stale address.
    /// </summary>
    internal static unsafe void Destroy(StandardLayouts.alw* target)
    {
        FreeHeadAndClear(target);
    }

    /// <summary>
    /// Frees the head block as 128 bytes.
    /// </summary>
    internal static unsafe void FreeHead(StandardLayouts.NativeRecord16_14* owner)
    {
        delete((void*)*(long*)owner, 128);
    }

    /// <summary>
    /// Deletes the given node, not the owner's head, as a 128-byte block. The owner argument is
    /// never read.
    /// </summary>
    internal static unsafe void FreeNode(StandardLayouts.NativeRecord16_74* owner, StandardLayouts.pu* _Pnode)
    {
        delete((void*)_Pnode, 128);
    }

    /// <summary>
    /// Frees the head block as 64 bytes.
    /// </summary>
    internal static unsafe void FreeHead(StandardLayouts.NativeRecord16_16* owner)
    {
        delete((void*)*(long*)owner, 64);
    }

    /// <summary>
    /// Head node freed as one 64-byte amt element.
    /// </summary>
    internal static unsafe void FreeHeadNode(StandardLayouts.NativeBlock16_25* owner)
    {
        Deallocate((StandardLayouts.anf*)owner, (StandardLayouts.amt*)*(long*)owner);
    }

    /// <summary>
    /// Builds an iterator by writing the node's address into its first eight bytes and returns the
    /// same iterator pointer. _Plist is neither stored nor checked, so the iterator carries no link
    /// back to its list.
    /// </summary>
    internal static unsafe StandardLayouts.ka* InitIterator(StandardLayouts.ka* iterator, StandardLayouts.sc* _Pnode, StandardLayouts.sd* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    /// <summary>
    /// Head node freed as one 64-byte sc element through Deallocate(amv, sc).
    /// </summary>
    internal static unsafe void FreeHeadNode(StandardLayouts.NativeBlock16_76* owner)
    {
        Deallocate((StandardLayouts.amv*)owner, (StandardLayouts.sc*)*(long*)owner);
    }

    /// <summary>
    /// Head node freed as one 56-byte amx element.
    /// </summary>
    internal static unsafe void FreeHeadNode(StandardLayouts.NativeBlock16_26* owner)
    {
        Deallocate((StandardLayouts.ama*)owner, (StandardLayouts.amx*)*(long*)owner);
    }

    /// <summary>
    /// Returns the owner's own address reinterpreted as an ame allocator. No field is read, so the
    /// allocator is treated as living at offset zero of the owner.
    /// </summary>
    internal static unsafe StandardLayouts.ame* GetAllocator(StandardLayouts.alk* owner)
    {
        return (StandardLayouts.ame*)owner;
    }

    /// <summary>
    /// Hands the element range to ksy along with the container reinterpreted as its ame allocator,
    /// the same cast that GetAllocator performs.
    /// </summary>
    internal static unsafe void DestroyRange(StandardLayouts.NativeRecord20* container, StandardLayouts.NativeRecord16* _First, StandardLayouts.NativeRecord16* _Last)
    {
        ksy(_First, _Last, (StandardLayouts.ame*)container);
    }

    /// <summary>
    /// Deletes the 16-byte block named by the first eight bytes and only then writes zero there.
    /// Clearing first would lose the address before delete could use it.
    /// </summary>
    internal static unsafe void FreeHeadAndClear(StandardLayouts.alw* owner)
    {
        delete((void*)*(long*)owner, 16);
        *(long*)owner = 0;
    }

    /// <summary>
    /// Allocates _Count elements of 32 bytes. 576460752303423487 is the largest count whose product
    /// with 32 fits in a ulong (the product is 18446744073709551584). A count of 3 gives 96 bytes
    /// and goes to Allocate. A count of 128 gives exactly 4096 and goes to kaj. A count of 0
    /// returns null without calling either.
    /// </summary>
    internal static unsafe brivivik.ReportKline* AllocateElements(StandardLayouts.alz* allocator, ulong _Count)
    {
        ulong size = _Count * 32;
        if (576460752303423487ul < _Count)
        {
            // A larger count would wrap the product: 576460752303423488 times 32 wraps to 0, which
            // would otherwise have returned null as if nothing were asked. Forcing ulong.MaxValue
            // sends such requests to kaj with the largest possible size instead.
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            // Only non-zero sizes below 4096 reach Allocate; a zero size yields null because the
            // conditional skips the call.
            return (brivivik.ReportKline*)(size != 0 ? Allocate(size) : null);
        }
        return (brivivik.ReportKline*)kaj(size);
    }

    /// <summary>
    /// Int elements have no per-element cleanup, so this does nothing with the range.
    /// </summary>
    internal static unsafe void DestroyRange(StandardLayouts.IndexRange* container, int* _First, int* _Last)
    {
    }

    /// <summary>
    /// The returned limit equals the overflow threshold of the 4-byte AllocateElements overload, so
    /// a count kept within it keeps _Count * 4 inside a ulong.
    /// </summary>
    internal static unsafe ulong MaxSize(StandardLayouts.IndexRange* container)
    {
        return 4611686018427387903ul;
    }

    /// <summary>
    /// Same scheme with 4-byte ints: 1023 elements give 4092 bytes and use Allocate, while 1024
    /// give exactly 4096 and use kaj.
    /// </summary>
    internal static unsafe int* AllocateElements(StandardLayouts.nv* allocator, ulong _Count)
    {
        ulong size = _Count * 4;
        if (4611686018427387903ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (int*)(size != 0 ? Allocate(size) : null);
        }
        return (int*)kaj(size);
    }

    /// <summary>
    /// Same scheme for 16-byte _Container_proxy records; the threshold is ulong.MaxValue divided by
    /// 16, rounded down.
    /// </summary>
    internal static unsafe StandardLayouts._Container_proxy* AllocateElements(StandardLayouts.zp* allocator, ulong _Count)
    {
        ulong size = _Count * 16;
        if (1152921504606846975ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (StandardLayouts._Container_proxy*)(size != 0 ? Allocate(size) : null);
        }
        return (StandardLayouts._Container_proxy*)kaj(size);
    }

    /// <summary>
    /// 80-byte elements: 51 make 4080 bytes and use Allocate, 52 make 4160 and use kaj.
    /// Deallocate(alp, aml) frees a single element of this size.
    /// </summary>
    internal static unsafe StandardLayouts.aml* AllocateElements(StandardLayouts.alp* allocator, ulong _Count)
    {
        ulong size = _Count * 80;
        if (230584300921369395ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (StandardLayouts.aml*)(size != 0 ? Allocate(size) : null);
        }
        return (StandardLayouts.aml*)kaj(size);
    }

    /// <summary>
    /// Same limits as the ReportKline overload, since both element types are 32 bytes.
    /// </summary>
    internal static unsafe StandardLayouts.amc* AllocateElements(StandardLayouts.amz* allocator, ulong _Count)
    {
        ulong size = _Count * 32;
        if (576460752303423487ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (StandardLayouts.amc*)(size != 0 ? Allocate(size) : null);
        }
        return (StandardLayouts.amc*)kaj(size);
    }

    /// <summary>
    /// 144-byte elements: 28 fit under 4096 (4032 bytes), and 29 do not (4176). Its single-node
    /// counterpart is Deallocate(ana, alg).
    /// </summary>
    internal static unsafe StandardLayouts.alg* AllocateElements(StandardLayouts.ana* allocator, ulong _Count)
    {
        ulong size = _Count * 144;
        if (128102389400760775ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (StandardLayouts.alg*)(size != 0 ? Allocate(size) : null);
        }
        return (StandardLayouts.alg*)kaj(size);
    }

    /// <summary>
    /// 56-byte elements, with the threshold at ulong.MaxValue / 56 rounded down. 73 elements give
    /// 4088 bytes through Allocate, and 74 give 4144 through kaj.
    /// </summary>
    internal static unsafe StandardLayouts.amf* AllocateElements(StandardLayouts.anb* allocator, ulong _Count)
    {
        ulong size = _Count * 56;
        if (329406144173384850ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (StandardLayouts.amf*)(size != 0 ? Allocate(size) : null);
        }
        return (StandardLayouts.amf*)kaj(size);
    }

    /// <summary>
    /// Same node-address write as the other InitIterator overloads; _Plist is ignored.
    /// </summary>
    internal static unsafe StandardLayouts.ang* InitIterator(StandardLayouts.ang* iterator, StandardLayouts.ami* _Pnode, StandardLayouts.amh* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    /// <summary>
    /// Stores only the node address; the list argument is unused.
    /// </summary>
    internal static unsafe StandardLayouts.ani* InitIterator(StandardLayouts.ani* iterator, StandardLayouts.amo* _Pnode, StandardLayouts.amn* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    /// <summary>
    /// 64-byte elements: 63 of them (4032 bytes) go to Allocate, and 64 land on exactly 4096 and go
    /// to kaj.
    /// </summary>
    internal static unsafe StandardLayouts.amq* AllocateElements(StandardLayouts.ane* allocator, ulong _Count)
    {
        ulong size = _Count * 64;
        if (288230376151711743ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (StandardLayouts.amq*)(size != 0 ? Allocate(size) : null);
        }
        return (StandardLayouts.amq*)kaj(size);
    }

    /// <summary>
    /// Same 64-byte limits as the ane overload; Deallocate(anf, amt) frees one such node.
    /// </summary>
    internal static unsafe StandardLayouts.amt* AllocateElements(StandardLayouts.anf* allocator, ulong _Count)
    {
        ulong size = _Count * 64;
        if (288230376151711743ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (StandardLayouts.amt*)(size != 0 ? Allocate(size) : null);
        }
        return (StandardLayouts.amt*)kaj(size);
    }

    /// <summary>
    /// 64-byte sc nodes, with the same split at 64 elements as the other 64-byte overloads.
    /// </summary>
    internal static unsafe StandardLayouts.sc* AllocateElements(StandardLayouts.amv* allocator, ulong _Count)
    {
        ulong size = _Count * 64;
        if (288230376151711743ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (StandardLayouts.sc*)(size != 0 ? Allocate(size) : null);
        }
        return (StandardLayouts.sc*)kaj(size);
    }

    /// <summary>
    /// Deletes a single 64-byte sc node; _Al is never read. The pointer must come from a
    /// one-element allocation, since delete is always told 64 bytes.
    /// </summary>
    internal static unsafe void Deallocate(StandardLayouts.amv* _Al, StandardLayouts.sc* _Ptr)
    {
        delete((void*)_Ptr, 64);
    }

    /// <summary>
    /// Frees one 144-byte alg element; _Al is unused.
    /// </summary>
    internal static unsafe void Deallocate(StandardLayouts.ana* _Al, StandardLayouts.alg* _Ptr)
    {
        delete((void*)_Ptr, 144);
    }

    /// <summary>
    /// Frees one 88-byte ami element.
    /// </summary>
    internal static unsafe void Deallocate(StandardLayouts.aln* _Al, StandardLayouts.ami* _Ptr)
    {
        delete((void*)_Ptr, 88);
    }

    /// <summary>
    /// Frees one 80-byte aml element.
    /// </summary>
    internal static unsafe void Deallocate(StandardLayouts.alp* _Al, StandardLayouts.aml* _Ptr)
    {
        delete((void*)_Ptr, 80);
    }

    /// <summary>
    /// Frees one amo node as 80 bytes; _Al is unused.
    /// </summary>
    internal static unsafe void Deallocate(StandardLayouts.anc* _Al, StandardLayouts.amo* _Ptr)
    {
        delete((void*)_Ptr, 80);
    }

    /// <summary>
    /// Frees one 64-byte amt element.
    /// </summary>
    internal static unsafe void Deallocate(StandardLayouts.anf* _Al, StandardLayouts.amt* _Ptr)
    {
        delete((void*)_Ptr, 64);
    }

    /// <summary>
    /// Frees one 56-byte amx element.
    /// </summary>
    internal static unsafe void Deallocate(StandardLayouts.ama* _Al, StandardLayouts.amx* _Ptr)
    {
        delete((void*)_Ptr, 56);
    }

    /// <summary>
    /// 24-byte records: 170 fit under 4096 (4080 bytes), and 171 reach 4104 and go to kaj.
    /// </summary>
    internal static unsafe StandardLayouts.NativeRecord16* AllocateElements(StandardLayouts.ame* allocator, ulong _Count)
    {
        ulong size = _Count * 24;
        if (768614336404564650ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (StandardLayouts.NativeRecord16*)(size != 0 ? Allocate(size) : null);
        }
        return (StandardLayouts.NativeRecord16*)kaj(size);
    }

    /// <summary>
    /// 80-byte TaskReportSetting elements, with the same threshold and the same split at 51 and 52
    /// as the other 80-byte overloads.
    /// </summary>
    internal static unsafe ixrotro.TaskReportSetting* AllocateElements(StandardLayouts.all* allocator, ulong _Count)
    {
        ulong size = _Count * 80;
        if (230584300921369395ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (ixrotro.TaskReportSetting*)(size != 0 ? Allocate(size) : null);
        }
        return (ixrotro.TaskReportSetting*)kaj(size);
    }

    /// <summary>
    /// 192153584101141162 equals the overflow threshold of the 96-byte TradeSignal overload, so a
    /// count held within it never makes a 96-byte product overflow.
    /// </summary>
    internal static unsafe ulong MaxSize(StandardLayouts.NativeRecord86* container)
    {
        return 192153584101141162ul;
    }

    /// <summary>
    /// 96-byte elements: 42 give 4032 bytes through Allocate, and 43 give 4128 through kaj.
    /// </summary>
    internal static unsafe brivivik.TradeSignal* AllocateElements(StandardLayouts.qv* allocator, ulong _Count)
    {
        ulong size = _Count * 96;
        if (192153584101141162ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (brivivik.TradeSignal*)(size != 0 ? Allocate(size) : null);
        }
        return (brivivik.TradeSignal*)kaj(size);
    }

    /// <summary>
    /// Frees the target's head block through the 48-byte NativeRecord16_18 overload.
    /// </summary>
    internal static unsafe void Destroy(StandardLayouts.NativeRecord16_78* target)
    {
        FreeHead((StandardLayouts.NativeRecord16_18*)target);
    }

    /// <summary>
    /// Frees the head block as 48 bytes.
    /// </summary>
    internal static unsafe void FreeHead(StandardLayouts.NativeRecord16_18* owner)
    {
        delete((void*)*(long*)owner, 48);
    }

    /// <summary>
    /// The anu, ant and ans overloads do nothing, so the target is left as it was.
    /// </summary>
    internal static unsafe void Destroy(StandardLayouts.anu* target)
    {
    }

    internal static unsafe void Destroy(StandardLayouts.ant* target)
    {
    }

    internal static unsafe void Destroy(StandardLayouts.ans* target)
    {
    }

    /// <summary>
    /// Empty initializer. The _Not_a_node_tag argument only selects this overload, and the target's
    /// memory is not written.
    /// </summary>
    internal static unsafe void Initialize(StandardLayouts.NativeBlock16_21* target, StandardLayouts._Not_a_node_tag tag)
    {
    }

    /// <summary>
    /// 40-byte elements: 102 give 4080 bytes, and 103 give 4120 and switch to kaj.
    /// </summary>
    internal static unsafe StandardLayouts.alr* AllocateElements(StandardLayouts.alt* allocator, ulong _Count)
    {
        ulong size = _Count * 40;
        if (461168601842738790ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (StandardLayouts.alr*)(size != 0 ? Allocate(size) : null);
        }
        return (StandardLayouts.alr*)kaj(size);
    }

    /// <summary>
    /// 88-byte ami nodes: 46 give 4048 bytes through Allocate, and 47 give 4136 through kaj.
    /// </summary>
    internal static unsafe StandardLayouts.ami* AllocateElements(StandardLayouts.aln* allocator, ulong _Count)
    {
        ulong size = _Count * 88;
        if (209622091746699450ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (StandardLayouts.ami*)(size != 0 ? Allocate(size) : null);
        }
        return (StandardLayouts.ami*)kaj(size);
    }

    /// <summary>
    /// 56-byte amx nodes, with the same limits as the anb overload.
    /// </summary>
    internal static unsafe StandardLayouts.amx* AllocateElements(StandardLayouts.ama* allocator, ulong _Count)
    {
        ulong size = _Count * 56;
        if (329406144173384850ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (StandardLayouts.amx*)(size != 0 ? Allocate(size) : null);
        }
        return (StandardLayouts.amx*)kaj(size);
    }

    /// <summary>
    /// No cleanup is done for aob.
    /// </summary>
    internal static unsafe void Destroy(StandardLayouts.aob* target)
    {
    }

    /// <summary>
    /// Frees a given node rather than the head. The owner is reused as the allocator argument,
    /// which Deallocate ignores, so only the 88-byte size matters.
    /// </summary>
    internal static unsafe void FreeNode(StandardLayouts.NativeBlock16_67* owner, StandardLayouts.ami* _Pnode)
    {
        Deallocate((StandardLayouts.aln*)owner, _Pnode);
    }

    /// <summary>
    /// Frees the given node as 80 bytes.
    /// </summary>
    internal static unsafe void FreeNode(StandardLayouts.NativeBlock16_61* owner, StandardLayouts.aml* _Pnode)
    {
        Deallocate((StandardLayouts.alp*)owner, _Pnode);
    }

    /// <summary>
    /// Frees the given node as 64 bytes.
    /// </summary>
    internal static unsafe void FreeNode(StandardLayouts.NativeBlock16_76* owner, StandardLayouts.sc* _Pnode)
    {
        Deallocate((StandardLayouts.amv*)owner, _Pnode);
    }

    /// <summary>
    /// Frees the given node as 56 bytes.
    /// </summary>
    internal static unsafe void FreeNode(StandardLayouts.NativeBlock16_26* owner, StandardLayouts.amx* _Pnode)
    {
        Deallocate((StandardLayouts.ama*)owner, _Pnode);
    }

    /// <summary>
    /// Forwards the target unchanged to kyx; no work is done here.
    /// </summary>
    internal static unsafe void Destroy(StandardLayouts.NativeRecord85* target)
    {
        kyx(target);
    }

    /// <summary>
    /// No cleanup is done for the agent pointer.
    /// </summary>
    internal static unsafe void Destroy(brivivik.IMobileAgent* target)
    {
    }

    /// <summary>
    /// Forwards the target unchanged to lbv.
    /// </summary>
    internal static unsafe void Destroy(StandardLayouts.LayoutBlock99* target)
    {
        lbv(target);
    }

    /// <summary>
    /// Frees the head block through the NativeRecord16_50 overload, which deletes 944 bytes.
    /// </summary>
    internal static unsafe void Destroy(StandardLayouts.NativeRecord16_110* target)
    {
        FreeHead((StandardLayouts.NativeRecord16_50*)target);
    }

    /// <summary>
    /// Frees the head block through the NativeRecord16_49 overload, which deletes 504 bytes.
    /// </summary>
    internal static unsafe void Destroy(StandardLayouts.NativeRecord16_109* target)
    {
        FreeHead((StandardLayouts.NativeRecord16_49*)target);
    }

    /// <summary>
    /// Stores the aph node address; the list pointer is not kept.
    /// </summary>
    internal static unsafe StandardLayouts.apd* InitIterator(StandardLayouts.apd* iterator, StandardLayouts.aph* _Pnode, StandardLayouts.api* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    /// <summary>
    /// Head node freed as one 192-byte aph element.
    /// </summary>
    internal static unsafe void FreeHeadNode(StandardLayouts.NativeBlock16_79* owner)
    {
        Deallocate((StandardLayouts.apq*)owner, (StandardLayouts.aph*)*(long*)owner);
    }

    /// <summary>
    /// Stores the apm node address; the list pointer is not kept.
    /// </summary>
    internal static unsafe StandardLayouts.aox* InitIterator(StandardLayouts.aox* iterator, StandardLayouts.apm* _Pnode, StandardLayouts.apn* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    /// <summary>
    /// 504 bytes is the size of one apm element from AllocateElements(app).
    /// </summary>
    internal static unsafe void FreeHead(StandardLayouts.NativeRecord16_49* owner)
    {
        delete((void*)*(long*)owner, 504);
    }

    /// <summary>
    /// 944 bytes is the size of one sn element from AllocateElements(abk).
    /// </summary>
    internal static unsafe void FreeHead(StandardLayouts.NativeRecord16_50* owner)
    {
        delete((void*)*(long*)owner, 944);
    }

    /// <summary>
    /// Forwards the target unchanged to lch.
    /// </summary>
    internal static unsafe void Destroy(StandardLayouts.NativeBlock16061* target)
    {
        lch(target);
    }

    /// <summary>
    /// Head node freed as one 72-byte td element.
    /// </summary>
    internal static unsafe void FreeHeadNode(StandardLayouts.NativeBlock16_36* owner)
    {
        Deallocate((StandardLayouts.yt*)owner, (StandardLayouts.td*)*(long*)owner);
    }

    /// <summary>
    /// Stores the sn node address; the list pointer is not kept.
    /// </summary>
    internal static unsafe StandardLayouts.ex* InitIterator(StandardLayouts.ex* iterator, StandardLayouts.sn* _Pnode, StandardLayouts.so* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    /// <summary>
    /// Stores the td node address; the list pointer is not kept.
    /// </summary>
    internal static unsafe StandardLayouts.ys* InitIterator(StandardLayouts.ys* iterator, StandardLayouts.td* _Pnode, StandardLayouts.te* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    /// <summary>
    /// 192-byte elements: 21 give 4032 bytes, and 22 give 4224.
    /// </summary>
    internal static unsafe StandardLayouts.aph* AllocateElements(StandardLayouts.apq* allocator, ulong _Count)
    {
        ulong size = _Count * 192;
        if (96076792050570581ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (StandardLayouts.aph*)(size != 0 ? Allocate(size) : null);
        }
        return (StandardLayouts.aph*)kaj(size);
    }

    /// <summary>
    /// 504-byte elements: 8 give 4032 bytes through Allocate, and 9 give 4536 through kaj.
    /// </summary>
    internal static unsafe StandardLayouts.apm* AllocateElements(StandardLayouts.app* allocator, ulong _Count)
    {
        ulong size = _Count * 504;
        if (36600682685931650ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (StandardLayouts.apm*)(size != 0 ? Allocate(size) : null);
        }
        return (StandardLayouts.apm*)kaj(size);
    }

    /// <summary>
    /// 944-byte elements: 4 give 3776 bytes through Allocate, and 5 give 4720 through kaj.
    /// </summary>
    internal static unsafe StandardLayouts.sn* AllocateElements(StandardLayouts.abk* allocator, ulong _Count)
    {
        ulong size = _Count * 944;
        if (19541042450963508ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (StandardLayouts.sn*)(size != 0 ? Allocate(size) : null);
        }
        return (StandardLayouts.sn*)kaj(size);
    }

    /// <summary>
    /// 72-byte elements: 56 give 4032 bytes, and 57 give 4104.
    /// </summary>
    internal static unsafe StandardLayouts.td* AllocateElements(StandardLayouts.yt* allocator, ulong _Count)
    {
        ulong size = _Count * 72;
        if (256204778801521550ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (StandardLayouts.td*)(size != 0 ? Allocate(size) : null);
        }
        return (StandardLayouts.td*)kaj(size);
    }

    /// <summary>
    /// Frees one 192-byte aph node; _Al is unused.
    /// </summary>
    internal static unsafe void Deallocate(StandardLayouts.apq* _Al, StandardLayouts.aph* _Ptr)
    {
        delete((void*)_Ptr, 192);
    }

    /// <summary>
    /// Frees one 72-byte td node; _Al is unused.
    /// </summary>
    internal static unsafe void Deallocate(StandardLayouts.yt* _Al, StandardLayouts.td* _Ptr)
    {
        delete((void*)_Ptr, 72);
    }

    /// <summary>
    /// 224-byte SimplePositionSize elements: 18 give 4032 bytes, and 19 give 4256.
    /// </summary>
    internal static unsafe TradePeak.FutureBiz.SimplePositionSize* AllocateElements(StandardLayouts.apl* allocator, ulong _Count)
    {
        ulong size = _Count * 224;
        if (82351536043346212ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (TradePeak.FutureBiz.SimplePositionSize*)(size != 0 ? Allocate(size) : null);
        }
        return (TradePeak.FutureBiz.SimplePositionSize*)kaj(size);
    }

    /// <summary>
    /// Empty initializer; the tag only selects the overload.
    /// </summary>
    internal static unsafe void Initialize(StandardLayouts.NativeBlock16_24* target, StandardLayouts._Not_a_node_tag tag)
    {
    }

    /// <summary>
    /// Frees the given td node through the 72-byte overload.
    /// </summary>
    internal static unsafe void FreeNode(StandardLayouts.NativeBlock16_36* owner, StandardLayouts.td* _Pnode)
    {
        Deallocate((StandardLayouts.yt*)owner, _Pnode);
    }

    /// <summary>
    /// Frees the given aph node through the 192-byte overload.
    /// </summary>
    internal static unsafe void FreeNode(StandardLayouts.NativeBlock16_79* owner, StandardLayouts.aph* _Pnode)
    {
        Deallocate((StandardLayouts.apq*)owner, _Pnode);
    }

    /// <summary>
    /// Receives a global message and does nothing with it; spi and msg are not read.
    /// </summary>
    internal static unsafe void OnGlobalMessage(brivivik.GlobalMsgSpi* spi, brivivik.GlobalMsg* msg)
    {
    }

    /// <summary>
    /// No cleanup is done for the message SPI.
    /// </summary>
    internal static unsafe void Destroy(brivivik.GlobalMsgSpi* spi)
    {
    }

    /// <summary>
    /// Runs jlr on the MessageText at the start of the response, then returns the same response
    /// pointer.
    /// </summary>
    internal static unsafe brivivik.BindAccountInfoRsp* Release(brivivik.BindAccountInfoRsp* response)
    {
        jlr((StandardLayouts.MessageText*)response);
        return response;
    }

    /// <summary>
    /// Each of these Destroy overloads passes its target unchanged to the helper named in its body.
    /// </summary>
    internal static unsafe void Destroy(StandardLayouts.NativeRecord58* target)
    {
        lju(target);
    }

    internal static unsafe void Destroy(StandardLayouts.NativeRecord60* target)
    {
        ljv(target);
    }

    internal static unsafe void Destroy(StandardLayouts.NativeRecord59* target)
    {
        ljw(target);
    }

    internal static unsafe void Destroy(StandardLayouts.aqi* target)
    {
        ljz(target);
    }

    internal static unsafe void Destroy(StandardLayouts.NativeRecord78* target)
    {
        lkc(target);
    }

    /// <summary>
    /// Head node freed as one 72-byte aqp element.
    /// </summary>
    internal static unsafe void FreeHeadNode(StandardLayouts.NativeBlock16_54* owner)
    {
        Deallocate((StandardLayouts.arc*)owner, (StandardLayouts.aqp*)*(long*)owner);
    }

    /// <summary>
    /// Reads a GCHandle's IntPtr from the slot's first eight bytes and returns the object it refers
    /// to, cast to IGlobalMsgNotify. GCHandle.FromIntPtr throws InvalidOperationException on zero,
    /// so this cannot follow FreeHandle on the same slot. A null target returns null, and a target
    /// of another type makes the cast throw.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe torsafen.IGlobalMsgNotify GetTarget(NativeBlockLong8AC* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        return (torsafen.IGlobalMsgNotify)gcHandle.Target;
    }

    /// <summary>
    /// Frees the stored GCHandle and then zeroes the slot, so the managed target can be collected
    /// and no freed handle value stays readable. A second call reads zero and FromIntPtr throws.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeHandle(NativeBlockLong8AC* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        gcHandle.Free();
        *(long*)handle = 0;
    }

    /// <summary>
    /// Head node freed as one 88-byte ArgumentNode.
    /// </summary>
    internal static unsafe void FreeHeadNode(StandardLayouts.NativeBlock16_66* owner)
    {
        Deallocate((StandardLayouts.ArgumentList*)owner, (StandardLayouts.ArgumentNode*)*(long*)owner);
    }

    /// <summary>
    /// Replaces the managed object behind root's GCHandle. The != test compares references, so
    /// assigning the object already held does nothing. Otherwise the old target is disposed if it
    /// implements IDisposable, and the same handle is then pointed at _new_ptr, which may be null.
    /// The slot must already hold a live handle, because none is allocated here.
    /// </summary>
    internal static unsafe void Assign(msclr.aqk* root, torsafen.IGlobalMsgNotify _new_ptr)
    {
        if (GetTarget((NativeBlockLong8AC*)root) != _new_ptr)
        {
            // The old target is read again here; both reads go through the same handle and see the
            // same object.
            System.IDisposable disposable = GetTarget((NativeBlockLong8AC*)root) as System.IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            // The handle is repointed only after Dispose has returned, so an exception from
            // Dispose leaves the old target in place.
            SetTarget((NativeBlockLong8AC*)root, _new_ptr);
        }
    }

    /// <summary>
    /// Passes the DataPair range to llq along with the container reinterpreted as its aqo
    /// allocator.
    /// </summary>
    internal static unsafe void DestroyRange(StandardLayouts.aqi* container, brivivik.DataPair* _First, brivivik.DataPair* _Last)
    {
        llq(_First, _Last, (StandardLayouts.aqo*)container);
    }

    /// <summary>
    /// 64-byte DataPair elements: 64 of them land on exactly 4096 bytes and go to kaj.
    /// </summary>
    internal static unsafe brivivik.DataPair* AllocateElements(StandardLayouts.aqo* allocator, ulong _Count)
    {
        ulong size = _Count * 64;
        if (288230376151711743ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (brivivik.DataPair*)(size != 0 ? Allocate(size) : null);
        }
        return (brivivik.DataPair*)kaj(size);
    }

    /// <summary>
    /// Stores the aqp node address; the list pointer is not kept.
    /// </summary>
    internal static unsafe StandardLayouts.arb* InitIterator(StandardLayouts.arb* iterator, StandardLayouts.aqp* _Pnode, StandardLayouts.aqq* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    /// <summary>
    /// Changes which object the existing GCHandle refers to, without allocating a new handle, and
    /// returns the same slot pointer. The IntPtr stored in the slot stays the same.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe NativeBlockLong8AC* SetTarget(NativeBlockLong8AC* handle, torsafen.IGlobalMsgNotify target)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
        gcHandle.Target = target;
        return handle;
    }

    /// <summary>
    /// 72-byte aqp nodes, with the same split at 56 and 57 elements as the yt overload.
    /// </summary>
    internal static unsafe StandardLayouts.aqp* AllocateElements(StandardLayouts.arc* allocator, ulong _Count)
    {
        ulong size = _Count * 72;
        if (256204778801521550ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (StandardLayouts.aqp*)(size != 0 ? Allocate(size) : null);
        }
        return (StandardLayouts.aqp*)kaj(size);
    }

    /// <summary>
    /// Stores the ArgumentNode address; the list pointer is not kept.
    /// </summary>
    internal static unsafe StandardLayouts.are* InitIterator(StandardLayouts.are* iterator, StandardLayouts.ArgumentNode* _Pnode, StandardLayouts.aqy* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    /// <summary>
    /// 88-byte ArgumentNode elements: 46 give 4048 bytes, and 47 give 4136.
    /// </summary>
    internal static unsafe StandardLayouts.ArgumentNode* AllocateElements(StandardLayouts.ArgumentList* allocator, ulong _Count)
    {
        ulong size = _Count * 88;
        if (209622091746699450ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (StandardLayouts.ArgumentNode*)(size != 0 ? Allocate(size) : null);
        }
        return (StandardLayouts.ArgumentNode*)kaj(size);
    }

    /// <summary>
    /// Returns whatever llt reports for the MessageText and the null-terminated sbyte string; no
    /// comparison is done here.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualsText(StandardLayouts.MessageText* _Left, sbyte* _Right)
    {
        return llt(_Left, _Right);
    }

    /// <summary>
    /// Frees one 72-byte aqp node.
    /// </summary>
    internal static unsafe void Deallocate(StandardLayouts.arc* _Al, StandardLayouts.aqp* _Ptr)
    {
        delete((void*)_Ptr, 72);
    }

    /// <summary>
    /// Frees one 88-byte ArgumentNode.
    /// </summary>
    internal static unsafe void Deallocate(StandardLayouts.ArgumentList* _Al, StandardLayouts.ArgumentNode* _Ptr)
    {
        delete((void*)_Ptr, 88);
    }

    /// <summary>
    /// The arh and arg overloads do nothing.
    /// </summary>
    internal static unsafe void Destroy(StandardLayouts.arh* target)
    {
    }

    internal static unsafe void Destroy(StandardLayouts.arg* target)
    {
    }

    /// <summary>
    /// Frees the given aqp node through the 72-byte overload.
    /// </summary>
    internal static unsafe void FreeNode(StandardLayouts.NativeBlock16_54* owner, StandardLayouts.aqp* _Pnode)
    {
        Deallocate((StandardLayouts.arc*)owner, _Pnode);
    }

    /// <summary>
    /// Frees the head block through the 200-byte NativeRecord16_58 overload.
    /// </summary>
    internal static unsafe void Destroy(StandardLayouts.NativeRecord16_118* target)
    {
        FreeHead((StandardLayouts.NativeRecord16_58*)target);
    }

    /// <summary>
    /// Frees the head block through the 80-byte NativeRecord16_53 overload.
    /// </summary>
    internal static unsafe void Destroy(StandardLayouts.NativeRecord16_113* target)
    {
        FreeHead((StandardLayouts.NativeRecord16_53*)target);
    }

    /// <summary>
    /// Frees the head block as 200 bytes.
    /// </summary>
    internal static unsafe void FreeHead(StandardLayouts.NativeRecord16_58* owner)
    {
        delete((void*)*(long*)owner, 200);
    }

    /// <summary>
    /// Frees the head block as 80 bytes.
    /// </summary>
    internal static unsafe void FreeHead(StandardLayouts.NativeRecord16_53* owner)
    {
        delete((void*)*(long*)owner, 80);
    }

    /// <summary>
    /// Forwards the target unchanged to lna.
    /// </summary>
    internal static unsafe void Destroy(StandardLayouts.NativeBlock16065* target)
    {
        lna(target);
    }

    /// <summary>
    /// Frees one 80-byte arq node, the element size of AllocateElements(ars).
    /// </summary>
    internal static unsafe void Deallocate(StandardLayouts.ars* _Al, StandardLayouts.arq* _Ptr)
    {
        delete((void*)_Ptr, 80);
    }

    /// <summary>
    /// Gets a managed string from jhx, then passes it through GB18030 and back to UTF-16. What
    /// comes back is the text as it survives a GB18030 round trip, not a fresh decode of the native
    /// bytes.
    /// </summary>
    internal static unsafe string FromGbString(StandardLayouts.MessageText* strcpp)
    {
        string text = jhx(strcpp);
        // On .NET Core and later, this name resolves only after CodePagesEncodingProvider.Instance
        // has been registered with Encoding.RegisterProvider; otherwise GetEncoding throws.
        Encoding gb18030 = Encoding.GetEncoding("GB18030");
        Encoding unicode = Encoding.Unicode;
        byte[] gbBytes = gb18030.GetBytes(text);
        // Characters that the GB18030 encoder cannot represent have already been replaced by its
        // fallback, so Convert only re-encodes what GetBytes produced.
        byte[] unicodeBytes = Encoding.Convert(gb18030, Encoding.Unicode, gbBytes);
        return unicode.GetString(unicodeBytes);
    }

    /// <summary>
    /// Fills only tel, decoding the MessageText at the start of info through FromGbString. Every
    /// other field of the new result keeps its default.
    /// </summary>
    internal static unsafe torsafen.NativeBindAccountInfo ToNativeBindAccountInfo(brivivik.BindAccountInfoRsp* info)
    {
        torsafen.NativeBindAccountInfo result = new torsafen.NativeBindAccountInfo();
        result.tel = FromGbString((StandardLayouts.MessageText*)info);
        return result;
    }

    /// <summary>
    /// Maps Direct by its integer value: 1 to Long, 3 to Short, 5 to CoverToday, and so on up to
    /// 10. Any other value, including 0 or a negative one, falls to Idle instead of throwing.
    /// </summary>
    internal static brivivik.Side ToSide(torsafen.FutureBiz.Direct direct)
    {
        switch ((int)direct)
        {
            case 1:
                return brivivik.Side.Long;
            case 2:
                return brivivik.Side.CoverOvernight;
            case 3:
                return brivivik.Side.Short;
            case 4:
                return brivivik.Side.CoverTodayFirst;
            case 5:
                return brivivik.Side.CoverToday;
            case 6:
                return brivivik.Side.AddLong;
            case 7:
                return brivivik.Side.AddShort;
            case 8:
                return brivivik.Side.SwitchToday;
            case 9:
                return brivivik.Side.CloseOvernightThenOpen;
            case 10:
                return brivivik.Side.CloseOvernightTodayFirstThenOpen;
            default:
                return brivivik.Side.Idle;
        }
    }

    /// <summary>
    /// Treats the start of the account as a TradingAccountID and hands it to jgp.
    /// </summary>
    internal static unsafe void Destroy(brivivik.TradingAccount* target)
    {
        jgp((brivivik.TradingAccountID*)target);
    }

    /// <summary>
    /// Packs the date as a decimal yyyymmdd integer: ((Year * 100) + Month) * 100 + Day, that is
    /// Year * 10000 + Month * 100 + Day. The time of day is dropped. Because Year is at most 9999,
    /// the result is at most 99991231 and fits in an int.
    /// </summary>
    internal static int ToDateNumber(System.DateTime time)
    {
        int yearPart = time.Year * 100;
        int monthPart = (time.Month + yearPart) * 100;
        return time.Day + monthPart;
    }

    /// <summary>
    /// Decodes the bytes returned by ltr as UTF-8. Encoding.UTF8 substitutes U+FFFD for invalid
    /// sequences instead of throwing.
    /// </summary>
    internal static unsafe string FromUtf8String(StandardLayouts.MessageText* src)
    {
        Encoding utf8 = Encoding.UTF8;
        byte[] bytes = ltr(src);
        return utf8.GetString(bytes);
    }

    /// <summary>
    /// Same jgp call as for TradingAccount, again reading the start of the request as a
    /// TradingAccountID.
    /// </summary>
    internal static unsafe void Destroy(brivivik.CrashReturnReq* target)
    {
        jgp((brivivik.TradingAccountID*)target);
    }

    /// <summary>
    /// These three overloads forward the target to luz, lvh and lvs respectively.
    /// </summary>
    internal static unsafe void Destroy(StandardLayouts.LayoutBlock98* target)
    {
        luz(target);
    }

    internal static unsafe void Destroy(StandardLayouts.NativeRecord90* target)
    {
        lvh(target);
    }

    internal static unsafe void Destroy(StandardLayouts.NativeRecord65* target)
    {
        lvs(target);
    }

    /// <summary>
    /// Frees the head block through the 256-byte NativeRecord16_59 overload.
    /// </summary>
    internal static unsafe void Destroy(StandardLayouts.NativeRecord16_119* target)
    {
        FreeHead((StandardLayouts.NativeRecord16_59*)target);
    }

    /// <summary>
    /// Frees the head block through the 24-byte NativeRecord16_10 overload.
    /// </summary>
    internal static unsafe void Destroy(StandardLayouts.NativeRecord16_70* target)
    {
        FreeHead((StandardLayouts.NativeRecord16_10*)target);
    }

    /// <summary>
    /// Frees the head block through the 24-byte NativeRecord16_12 overload.
    /// </summary>
    internal static unsafe void Destroy(StandardLayouts.NativeRecord16_72* target)
    {
        FreeHead((StandardLayouts.NativeRecord16_12*)target);
    }

    /// <summary>
    /// 256 bytes is the size of one ast element from AllocateElements(asv).
    /// </summary>
    internal static unsafe void FreeHead(StandardLayouts.NativeRecord16_59* owner)
    {
        delete((void*)*(long*)owner, 256);
    }

    /// <summary>
    /// Frees the head block as 24 bytes.
    /// </summary>
    internal static unsafe void FreeHead(StandardLayouts.NativeRecord16_12* owner)
    {
        delete((void*)*(long*)owner, 24);
    }

    /// <summary>
    /// This InitIterator and the four that follow each store only the node address and ignore the
    /// list argument.
    /// </summary>
    internal static unsafe StandardLayouts.asf* InitIterator(StandardLayouts.asf* iterator, StandardLayouts.asz* _Pnode, StandardLayouts.ata* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    internal static unsafe StandardLayouts.arz* InitIterator(StandardLayouts.arz* iterator, StandardLayouts.atc* _Pnode, StandardLayouts.atd* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    internal static unsafe StandardLayouts.ash* InitIterator(StandardLayouts.ash* iterator, StandardLayouts.atf* _Pnode, StandardLayouts.atg* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    internal static unsafe StandardLayouts.asg* InitIterator(StandardLayouts.asg* iterator, StandardLayouts.ati* _Pnode, StandardLayouts.atj* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    internal static unsafe StandardLayouts.ew* InitIterator(StandardLayouts.ew* iterator, StandardLayouts.sq* _Pnode, StandardLayouts.sr* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    /// <summary>
    /// Empty initializer; the allocator argument is not read.
    /// </summary>
    internal static unsafe void Initialize(StandardLayouts.NativeRecord16_19* target, StandardLayouts.AllocatorSt* _Al)
    {
    }

    /// <summary>
    /// Stores the arq node address; the list pointer is not kept.
    /// </summary>
    internal static unsafe StandardLayouts.arv* InitIterator(StandardLayouts.arv* iterator, StandardLayouts.arq* _Pnode, StandardLayouts.arr* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    /// <summary>
    /// Empty initializer; the ars allocator is not read.
    /// </summary>
    internal static unsafe void Initialize(StandardLayouts.NativeRecord16_53* target, StandardLayouts.ars* _Al)
    {
    }

    /// <summary>
    /// Unlike most FreeHeadNode overloads, this one sends the head node to lyp instead of a
    /// Deallocate overload, so the freed size is decided there.
    /// </summary>
    internal static unsafe void FreeHeadNode(StandardLayouts.NativeBlock16_53* owner)
    {
        lyp((StandardLayouts.yr*)owner, (StandardLayouts.ta*)*(long*)owner);
    }

    /// <summary>
    /// Sends the head PeakNode to lyq with the owner reinterpreted as its allocator.
    /// </summary>
    internal static unsafe void FreeHeadNode(StandardLayouts.NativeBlock16_40* owner)
    {
        lyq((StandardLayouts.PeakNodeAllocator*)owner, (StandardLayouts.PeakNode*)*(long*)owner);
    }

    /// <summary>
    /// Frees the head block as 24 bytes.
    /// </summary>
    internal static unsafe void FreeHead(StandardLayouts.NativeRecord16_10* owner)
    {
        delete((void*)*(long*)owner, 24);
    }

    /// <summary>
    /// Passes the position range to lyn along with the container reinterpreted as its ass
    /// allocator.
    /// </summary>
    internal static unsafe void DestroyRange(StandardLayouts.LayoutBlock98* container, TradePeak.CodeTypePosition* _First, TradePeak.CodeTypePosition* _Last)
    {
        lyn(_First, _Last, (StandardLayouts.ass*)container);
    }

    /// <summary>
    /// Passes the account ID range to lyo along with the container reinterpreted as its asl
    /// allocator.
    /// </summary>
    internal static unsafe void DestroyRange(StandardLayouts.NativeRecord90* container, brivivik.TradingAccountID* _First, brivivik.TradingAccountID* _Last)
    {
        lyo(_First, _Last, (StandardLayouts.asl*)container);
    }

    /// <summary>
    /// Stores the PeakNode address; the list pointer is not kept.
    /// </summary>
    internal static unsafe StandardLayouts.xf* InitIterator(StandardLayouts.xf* iterator, StandardLayouts.PeakNode* _Pnode, StandardLayouts.tl* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    /// <summary>
    /// Passes the ICodeID range to lyr along with the container reinterpreted as its sg allocator.
    /// </summary>
    internal static unsafe void DestroyRange(StandardLayouts.NativeRecord65* container, brivivik.ICodeID* _First, brivivik.ICodeID* _Last)
    {
        lyr(_First, _Last, (StandardLayouts.sg*)container);
    }

    /// <summary>
    /// Deletes the given asw node as 24 bytes, the element size of AllocateElements(asy); the owner
    /// is not read.
    /// </summary>
    internal static unsafe void FreeNode(StandardLayouts.NativeRecord16_72* owner, StandardLayouts.asw* _Pnode)
    {
        delete((void*)_Pnode, 24);
    }

    /// <summary>
    /// Stores the ta node address; the list pointer is not kept.
    /// </summary>
    internal static unsafe StandardLayouts.yq* InitIterator(StandardLayouts.yq* iterator, StandardLayouts.ta* _Pnode, StandardLayouts.tb* _Plist)
    {
        *(long*)iterator = (long)_Pnode;
        return iterator;
    }

    /// <summary>
    /// Deletes the given PeakArrayNode as 24 bytes; the owner is not read.
    /// </summary>
    internal static unsafe void FreeNode(StandardLayouts.NativeRecord16_70* owner, StandardLayouts.PeakArrayNode* _Pnode)
    {
        delete((void*)_Pnode, 24);
    }

    /// <summary>
    /// 80-byte arq elements, matching the 80-byte Deallocate(ars, arq).
    /// </summary>
    internal static unsafe StandardLayouts.arq* AllocateElements(StandardLayouts.ars* allocator, ulong _Count)
    {
        ulong size = _Count * 80;
        if (230584300921369395ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (StandardLayouts.arq*)(size != 0 ? Allocate(size) : null);
        }
        return (StandardLayouts.arq*)kaj(size);
    }

    /// <summary>
    /// 256-byte elements: 15 give 3840 bytes through Allocate, and 16 give exactly 4096 and go to
    /// kaj.
    /// </summary>
    internal static unsafe StandardLayouts.ast* AllocateElements(StandardLayouts.asv* allocator, ulong _Count)
    {
        ulong size = _Count * 256;
        if (72057594037927935ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (StandardLayouts.ast*)(size != 0 ? Allocate(size) : null);
        }
        return (StandardLayouts.ast*)kaj(size);
    }

    /// <summary>
    /// 24-byte asw elements: 170 fit under 4096, and 171 do not.
    /// </summary>
    internal static unsafe StandardLayouts.asw* AllocateElements(StandardLayouts.asy* allocator, ulong _Count)
    {
        ulong size = _Count * 24;
        if (768614336404564650ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (StandardLayouts.asw*)(size != 0 ? Allocate(size) : null);
        }
        return (StandardLayouts.asw*)kaj(size);
    }

    /// <summary>
    /// 72-byte ta elements: 56 give 4032 bytes, and 57 give 4104.
    /// </summary>
    internal static unsafe StandardLayouts.ta* AllocateElements(StandardLayouts.yr* allocator, ulong _Count)
    {
        ulong size = _Count * 72;
        if (256204778801521550ul < _Count)
        {
            size = ulong.MaxValue;
        }
        else if (size < 4096)
        {
            return (StandardLayouts.ta*)(size != 0 ? Allocate(size) : null);
        }
        return (StandardLayouts.ta*)kaj(size);
    }
}
