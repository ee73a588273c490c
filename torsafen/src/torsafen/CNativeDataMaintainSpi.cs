/*
 * Provides empty, overridable callbacks for downloading, reading, exporting, importing and
 * deleting local data. Each callback is tagged with a request id and an error.
 */
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Generic;

namespace torsafen
{
    public class CNativeDataMaintainSpi : INativeBaseSpi
    {
        public virtual void OnDownLoadData( int reqId,  NativeCodeID codeId,  NativeTimeType timeType, [MarshalAs(UnmanagedType.U1)] bool islast, NativeError  err){ }

        public virtual void OnLocalKline( int reqId,  NativeCodeID codeId,  NativeTimeType timeType,  List<NativeKLineData> klines, NativeError  err){ }

        public virtual void OnExportData( int reqId,  NativeCodeID codeId,  NativeTimeType timeType, NativeError  err){ }

        public virtual void OnImportData( int reqId,  NativeCodeID codeId,  NativeTimeType timeType, NativeError  err){ }

        /// <summary>
        /// Unlike its siblings, this callback takes the code and time type as plain strings and
        /// adds a double progress value.
        /// </summary>
        public virtual void OnDeleteLocalData( int reqId,  string codeId, string timeType, [MarshalAs(UnmanagedType.U1)] bool islast, NativeError  err, double dRateOfProgress){ }

    }
}
