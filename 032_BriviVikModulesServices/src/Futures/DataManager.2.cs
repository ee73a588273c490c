using System;
using System.Collections.Concurrent;
using ChnCharInfoNS;
using DevExpress.Mvvm;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Entities.Settings;
using BriviVik.Modules.Services.Common;
using BriviVik.Modules.Services.Common.DAL;
using BriviVik.Modules.Services.DAL;
using CyvaNix;
using CyvaNix.Common;
using CyvaNix.Common.AsyncTask;
using CyvaNix.Common.Extentions;
using CyvaNix.Indicators.AutoLine;
using static CyvaNix.Common.CallEncoding;
using torsafen;
using static CyvaNix.Common.LogHelper;
using System.Xml.Serialization;
using System.Security.Cryptography;
using static CyvaNix.HScommon.Constants;
using CyvaNix.Common.LockFree;
using CyvaNix.Common.JSComputer;
using static CyvaNix.Common.OptionFnCall;
using BriviVik.Modules.Services.Settings;
using CyvaNix.HScommon;
using static BriviVik.Modules.Services.Common.EntityDataService;
using static BriviVik.Modules.Entities.AuthorizedRightsManager;
using DevExpress.Mvvm.Native;
using static ChnCharInfoNS.SearchFlags;
using BriviVik.Modules.Services.Option;
using Newtonsoft.Json;
using static BriviVik.Modules.Services.UITools.UICommon;
using BriviVik.Modules.Services.UITools;
using System.IO.Compression;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Converters;
using BriviVik.Modules.Services.Indicators;

namespace BriviVik.Modules.Services.Futures
{
	/// <summary>
	/// Tells whether a call came from the desktop client or the mobile app.
	/// </summary>
	internal enum InvokeMode
    {
        Client,
        Mobile
    }

    /// <summary>
    /// Bit values combine: 3 means valid and tradable, 0 means neither.
    /// </summary>
    [Flags]
    public enum ECodeFlags
    {
        CodeStatus_None = 0,
        CodeStatus_Valid = 1, //合约有效
        CodeStatus_Tradable = 1 << 1,//可以交易
    }
}
