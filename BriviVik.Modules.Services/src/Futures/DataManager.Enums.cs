/*
 * Defines a call-origin enum that separates client callers from mobile callers, and a flags enum
 * for contract status.
 */
using System;
using System.Collections.Concurrent;
using DevExpress.Mvvm;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Entities.Settings;
using BriviVik.Modules.Services.Common;
using BriviVik.Modules.Services.DAL;
using CyvaNix;
using CyvaNix.Common;
using torsafen;
using System.Xml.Serialization;
using System.Security.Cryptography;
using DevExpress.Mvvm.Native;
using BriviVik.Modules.Services.Option;
using Newtonsoft.Json;
using System.IO.Compression;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Converters;

namespace BriviVik.Modules.Services.Futures
{
	internal enum InvokeMode
    {
        Client,
        Mobile
    }

    /// <summary>
    /// These are bit flags, so values combine: Valid | Tradable is 3, and None (0) means no flag is
    /// set.
    /// </summary>
    [Flags]
    public enum ECodeFlags
    {
        CodeStatus_None = 0,
        CodeStatus_Valid = 1, //合约有效
        CodeStatus_Tradable = 1 << 1,//可以交易
    }
}
