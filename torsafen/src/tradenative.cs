/*
 * Declares global value types that stand for native C++ objects by their size. Each sets
 * StructLayout Size and holds a single private field at offset 0: an Int64 in most types and an
 * Int32 in nine. The declared size, not the field, sets how many bytes each type spans. The GLOBAL
 * group holds raw blocks from 12 to 159 bytes, and only its Int64 blocks carry UnsafeValueType.
 * The CLIENT group holds seven 8-byte types whose Int64 field is _m_pVTable, plus a 56-byte and a
 * 24-byte type. None of these types has a method.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Concurrent;
using System.Security;
using System.Security.Permissions;

#region Interface: GLOBAL
/// <summary>
/// Declares 119 bytes, of which the Int64 covers bytes 0 to 7, leaving 111 without a field;
/// UnsafeValueType marks the type as holding an unmanaged buffer.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 119)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock119
{
    private Int64
        _Pr;
}

/// <summary>
/// 128 bytes, so 120 follow the 8-byte field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 128)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock128
{
    private Int64
        __Rtc;
}

/// <summary>
/// 132 bytes, with 124 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 132)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock132
{
    private Int64
        _NextId;
}

/// <summary>
/// 135 bytes, with 127 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 135)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock135
{
    private Int64
        _Psave;
}

/// <summary>
/// The largest block here, at 159 bytes, with 151 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 159)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock159
{
    private Int64
        _First;
}

/// <summary>
/// 35 bytes, with 27 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 35)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock35
{
    private Int64
        __Xoffset;
}

/// <summary>
/// 36 bytes, with 28 beyond the field; the same size as RawBlock36Alt, but with an Int64 field and
/// UnsafeValueType.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 36)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock36
{
    private Int64
        __Getloc;
}

/// <summary>
/// 38 bytes, with 30 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 38)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock38
{
    private Int64
        __Eback;
}

/// <summary>
/// 39 bytes, with 31 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 39)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock39
{
    private Int64
        __Sbuf;
}

/// <summary>
/// 41 bytes, with 33 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 41)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock41
{
    private Int64
        __Tie;
}

/// <summary>
/// 42 bytes, with 34 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 42)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock42
{
    private Int64
        __Read_cols;
}

/// <summary>
/// 44 bytes, with 36 beyond the field; RawBlock44Alt has the same size with an Int32.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 44)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock44
{
    private Int64
        __Pninc;
}

/// <summary>
/// 45 bytes, with 37 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 45)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock45
{
    private Int64
        __Pbase;
}

/// <summary>
/// At 19 bytes, the smallest of the Int64 blocks, with 11 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 19)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock19
{
    private Int64
        __Ifmt;
}

/// <summary>
/// 46 bytes, with 38 beyond; its field name matches RawBlock44's, yet the two are separate types of
/// different sizes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 46)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock46
{
    private Int64
        __Pninc;
}

/// <summary>
/// 47 bytes, with 39 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 47)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock47
{
    private Int64
        __Scat_cols;
}

/// <summary>
/// 48 bytes, with 40 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 48)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock48
{
    private Int64
        __Read_arr_cols;
}

/// <summary>
/// 49 bytes, with 41 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 49)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock49
{
    private Int64
        __To_parse;
}

/// <summary>
/// 50 bytes, with 42 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 50)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock50
{
    private Int64
        __Scan_dups;
}

/// <summary>
/// 51 bytes, with 43 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 51)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock51
{
    private Int64
        __Ptype;
}

/// <summary>
/// 52 bytes, with 44 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 52)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock52
{
    private Int64
        __Scat_arr_cols;
}

/// <summary>
/// 53 bytes, with 45 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 53)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock53
{
    private Int64
        __Replacearg;
}

/// <summary>
/// 54 bytes, with 46 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 54)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock54
{
    private Int64
        _Pptr;
}

/// <summary>
/// 55 bytes, with 47 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 55)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock55
{
    private Int64
        __Ptime;
}

/// <summary>
/// 20 bytes, with 12 beyond the field; RawBlock20Alt shares the size with an Int32.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock20
{
    private Int64
        _Big_allocation_length;
}

/// <summary>
/// 56 bytes, with 48 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 56)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock56
{
    private Int64
        __Ctype;
}

/// <summary>
/// 57 bytes, with 49 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 57)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock57
{
    private Int64
        __Numput;
}

/// <summary>
/// 58 bytes, with 50 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 58)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock58
{
    private Int64
        __Time;
}

/// <summary>
/// 59 bytes, with 51 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 59)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock59
{
    private Int64
        __Showmany;
}

/// <summary>
/// 60 bytes, with 52 beyond; one of three 60-byte types, the only one with an Int64.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 60)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock60
{
    private Int64
        _Ended;
}

/// <summary>
/// 61 bytes, with 53 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 61)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock61
{
    private Int64
        __Sync;
}

/// <summary>
/// 62 bytes, with 54 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 62)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock62
{
    private Int64
        __Gcount;
}

/// <summary>
/// 64 bytes, exactly eight Int64 widths, with 56 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 64)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock64
{
    private Int64
        __Pcount;
}

/// <summary>
/// 66 bytes, with 58 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 66)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock66
{
    private Int64
        __Wpos;
}

/// <summary>
/// 67 bytes, with 59 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 67)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock67
{
    private Int64
        __Pfx;
}

/// <summary>
/// 68 bytes, with 60 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 68)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock68
{
    private Int64
        __Seekhigh;
}

/// <summary>
/// 69 bytes, with 61 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 69)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock69
{
    private Int64
        __Num_get;
}

/// <summary>
/// 70 bytes, with 62 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 70)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock70
{
    private Int64
        __Num_put;
}

/// <summary>
/// 71 bytes, with 63 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 71)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock71
{
    private Int64
        __Moneypunct;
}

/// <summary>
/// 72 bytes, with 64 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 72)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock72
{
    private Int64
        __Sync_avail;
}

/// <summary>
/// 73 bytes, with 65 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 73)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock73
{
    private Int64
        __Numpunct;
}

/// <summary>
/// 74 bytes, with 66 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 74)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock74
{
    private Int64
        __Unget;
}

/// <summary>
/// 75 bytes, with 67 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 75)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock75
{
    private Int64
        __Seekpos;
}

/// <summary>
/// 77 bytes, with 69 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 77)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock77
{
    private Int64
        __Dolocktie;
}

/// <summary>
/// 78 bytes, with 70 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 78)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock78
{
    private Int64
        _Pnavail;
}

/// <summary>
/// 82 bytes, with 74 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 82)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock82
{
    private Int64
        _Next;
}

/// <summary>
/// 85 bytes, with 77 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 85)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock85
{
    private Int64
        _Myptr;
}

/// <summary>
/// 88 bytes, with 80 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 88)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock88
{
    private Int64
        __Stosb;
}

/// <summary>
/// 89 bytes, with 81 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 89)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock89
{
    private Int64
        __Ctraits;
}

/// <summary>
/// 98 bytes, with 90 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 98)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock98
{
    private Int64
        __Strlen;
}

/// <summary>
/// 25 bytes, with 17 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 25)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock25
{
    private Int64
        _Tree;
}

/// <summary>
/// 106 bytes, with 98 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 106)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock106
{
    private Int64
        __Copya;
}

/// <summary>
/// 110 bytes, with 102 beyond the field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 110)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct RawBlock110
{
    private Int64
        __Dosubcat;
}

/// <summary>
/// From here on the field is an Int32 covering bytes 0 to 3 and UnsafeValueType is absent; this one
/// leaves 56 of its 60 bytes without a field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 60)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct RawBlock60Alt
{
    private Int32
        _Size;
}

/// <summary>
/// 20 bytes, with 16 beyond the Int32.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct RawBlock20Alt
{
    private Int32
        __Ihandle;
}

/// <summary>
/// 28 bytes, with 24 beyond the Int32.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct RawBlock28
{
    private Int32
        __Vbuf;
}

/// <summary>
/// 36 bytes, with 32 beyond the Int32.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 36)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct RawBlock36Alt
{
    private Int32
        __Pbuf;
}

/// <summary>
/// 44 bytes, with 40 beyond the Int32.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 44)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct RawBlock44Alt
{
    private Int32
        __Stringdepth;
}

/// <summary>
/// Same 60-byte size and Int32 field type as RawBlock60Alt, differing only in the field name, so
/// the two share a layout but remain distinct types.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 60)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct RawBlock60Alt2
{
    private Int32
        __Allocated;
}

/// <summary>
/// 76 bytes, with 72 beyond the Int32.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 76)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct RawBlock76
{
    private Int32
        __Padd;
}

/// <summary>
/// The smallest declared size here: 12 bytes, with 8 beyond the Int32.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct RawBlock12
{
    private Int32
        __Ihandle;
}

/// <summary>
/// 84 bytes, with 80 beyond the Int32.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 84)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct RawBlock84
{
    private Int32
        __Ifmtlen;
}
#endregion
#region Interface: CLIENT
/// <summary>
/// 56 bytes, with the Int64 in the first 8 and 48 bytes without a field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 56)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct CTradeDataCallbackWrapper
{
    private Int64
        __dstTable;
}

/// <summary>
/// Size 8 equals the Int64 field, so the whole type is that one field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct IAutoSelector
{
    private Int64
        _m_pVTable;
}

/// <summary>
/// Another exact 8-byte type consisting only of its Int64 field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct ICLRRuntimeHost
{
    private Int64
        _m_pVTable;
}

/// <summary>
/// 8 bytes, fully taken by the Int64 field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct ICorRuntimeHost
{
    private Int64
        _m_pVTable;
}

/// <summary>
/// 8 bytes, fully taken by the Int64 field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct IGenRequestID
{
    private Int64
        _m_pVTable;
}

/// <summary>
/// 8 bytes, fully taken by the Int64 field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct IGlobalSetting
{
    private Int64
        _m_pVTable;
}

/// <summary>
/// 8 bytes, fully taken by the Int64 field; CNativeTradeHelperManager keeps a pointer to this type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct ITradeHelperManager
{
    private Int64
        _m_pVTable;
}

/// <summary>
/// 8 bytes, fully taken by the Int64 field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct IUnknown
{
    private Int64
        _m_pVTable;
}

/// <summary>
/// 24 bytes, with 16 beyond the Int64 field _ref.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct QArrayData
{
    private Int64
        _ref;
}
#endregion
