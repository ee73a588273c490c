// Stand-in for the native engine behind CNativeDataMaintain (the C++ half of torsafen is not here): the members
// the client calls. The engine stand-in fills the bodies.
// The local bars are the stand-in's bar files (bars_<code>.csv, one-minute bars); an import adds the bars of the
// user's file at their times whatever their period, a delete removes the bars before (or after) the given time,
// a download hands each contract's bars back. Every answer comes after the call has returned, as the client sets
// its request id only then.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace torsafen
{
    partial class CNativeDataMaintain
    {
        private static readonly HashSet<int> s_stopped = new HashSet<int>();

        private static void Later(Action answer)
        {
            System.Threading.Tasks.Task.Delay(200).ContinueWith(t => answer());
        }

        public torsafen.NativeError DeleteLocalData(System.Collections.Generic.List<torsafen.NativeKlineCode> klineCodes, torsafen.NativeDelKlineInfo delInfo, object maintainSpi, int reqId)
        {
            var spi = (CNativeDataMaintainSpi)maintainSpi;
            Later(() =>
            {
                for (int i = 0; i < klineCodes.Count; i++)
                {
                    var codeId = klineCodes[i].codeID;
                    var kept = StandInEngine.Bars(codeId).Where(b => delInfo.delType == NativeDelKlineType.kDelFront ? b.Time >= delInfo.time
                        : delInfo.delType == NativeDelKlineType.kDelback && b.Time <= delInfo.time).ToList();
                    if (StandInEngine.Find(codeId) != null)
                        StandInEngine.SaveBars(codeId, kept);
                    spi.OnDeleteLocalData(reqId, codeId.code, klineCodes[i].timeType.ToString(), i == klineCodes.Count - 1, new NativeError(), (i + 1) * 100.0 / klineCodes.Count);
                }
            });
            return new NativeError();
        }

        public torsafen.NativeError DownLoadData(System.Collections.Generic.List<torsafen.NativeMDQuery> queries, System.Collections.Generic.List<torsafen.NativeTimeType> timeTypes, CNativeDataMaintainSpi spi, int reqId)
        {
            // The bars of the engine stand-in (bars_<code>.csv) are handed to the callback as they are, for
            // every period asked, until the request is stopped.
            Later(() =>
            {
                for (int i = 0; i < queries.Count; i++)
                {
                    foreach (var timeType in timeTypes)
                    {
                        lock (s_stopped)
                            if (s_stopped.Contains(reqId))
                                return;
                        spi.OnLocalKline(reqId, queries[i].codeID, timeType, StandInEngine.Bars(queries[i].codeID), new NativeError());
                        spi.OnDownLoadData(reqId, queries[i].codeID, timeType, i == queries.Count - 1 && timeType == timeTypes.Last(), new NativeError());
                    }
                }
            });
            return new NativeError();
        }

        public int getRequestId()
        {
            return Module1.GetRequestID();
        }

        // The file is the client's export format: '#' lines, then "time,open,high,low,close,turnover,volume,openInt"
        // with the time as yyyy/MM/dd HH:mm:ss.f; bars at times the contract holds are replaced.
        public torsafen.NativeError ImportLocalData(torsafen.NativeCodeID codeID, torsafen.NativeTimeType timeType, string filePath, object maintainSpi, int reqId)
        {
            var contract = StandInEngine.Find(codeID);
            if (contract == null)
                return new NativeError(NativeErrCode.EN_NOT_EXIST, "合约不存在: " + codeID.code);
            var imported = new List<NativeKLineData>();
            int lineNo = 0;
            foreach (var line in File.ReadAllLines(filePath))
            {
                lineNo++;
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                    continue;
                var f = line.Split(',');
                DateTime time;
                double open, high, low, close;
                long vol;
                if (f.Length < 7 || !DateTime.TryParseExact(f[0].Trim(), new[] { "yyyy/M/d H:mm:ss.f", "yyyy/M/d H:mm:ss", "yyyy/M/d H:mm" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out time)
                    || !double.TryParse(f[1], NumberStyles.Float, CultureInfo.InvariantCulture, out open) || !double.TryParse(f[2], NumberStyles.Float, CultureInfo.InvariantCulture, out high)
                    || !double.TryParse(f[3], NumberStyles.Float, CultureInfo.InvariantCulture, out low) || !double.TryParse(f[4], NumberStyles.Float, CultureInfo.InvariantCulture, out close)
                    || !long.TryParse(f[6], NumberStyles.Integer, CultureInfo.InvariantCulture, out vol))
                    return new NativeError(NativeErrCode.EN_INVALID_PARAM, Path.GetFileName(filePath) + " 第" + lineNo + "行格式错误");
                imported.Add(new NativeKLineData { Time = new DateTimeOffset(time).ToUnixTimeMilliseconds(), OpenPrice = open, HighPrice = high, LowPrice = low, ClosePrice = close, Vol = vol });
            }
            var times = new HashSet<long>(imported.Select(b => b.Time));
            StandInEngine.SaveBars(contract.CodeId, StandInEngine.Bars(contract.CodeId).Where(b => !times.Contains(b.Time)).Concat(imported));
            var spi = (CNativeDataMaintainSpi)maintainSpi;
            Later(() => spi.OnImportData(reqId, contract.CodeId, timeType, new NativeError()));
            return new NativeError();
        }

        public void StopDownLoadData(int reqId)
        {
            lock (s_stopped)
                s_stopped.Add(reqId);
        }
    }
}
