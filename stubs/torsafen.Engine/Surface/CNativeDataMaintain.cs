// Stand-in for the native engine behind CNativeDataMaintain (the C++ half of torsafen is not here): the members
// the client calls. Each call site is named above its member; the engine stand-in fills the bodies.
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

        public torsafen.NativeError DeleteLocalData(System.Collections.Generic.List<torsafen.NativeKlineCode> arg0, torsafen.NativeDelKlineInfo arg1, object arg2, int arg3)
        {
            var spi = (CNativeDataMaintainSpi)arg2;
            Later(() =>
            {
                for (int i = 0; i < arg0.Count; i++)
                {
                    var codeId = arg0[i].codeID;
                    var kept = StandInEngine.Bars(codeId).Where(b => arg1.delType == NativeDelKlineType.kDelFront ? b.Time >= arg1.time
                        : arg1.delType == NativeDelKlineType.kDelback && b.Time <= arg1.time).ToList();
                    if (StandInEngine.Find(codeId) != null)
                        StandInEngine.SaveBars(codeId, kept);
                    spi.OnDeleteLocalData(arg3, codeId.code, arg0[i].timeType.ToString(), i == arg0.Count - 1, new NativeError(), (i + 1) * 100.0 / arg0.Count);
                }
            });
            return new NativeError();
        }

        public torsafen.NativeError DownLoadData(System.Collections.Generic.List<torsafen.NativeMDQuery> arg0, System.Collections.Generic.List<torsafen.NativeTimeType> arg1, CNativeDataMaintainSpi arg2, int arg3)
        {
            // The bars of the engine stand-in (bars_<code>.csv) are handed to the callback as they are, for
            // every period asked, until the request is stopped.
            Later(() =>
            {
                for (int i = 0; i < arg0.Count; i++)
                {
                    foreach (var timeType in arg1)
                    {
                        lock (s_stopped)
                            if (s_stopped.Contains(arg3))
                                return;
                        arg2.OnLocalKline(arg3, arg0[i].codeID, timeType, StandInEngine.Bars(arg0[i].codeID), new NativeError());
                        arg2.OnDownLoadData(arg3, arg0[i].codeID, timeType, i == arg0.Count - 1 && timeType == arg1.Last(), new NativeError());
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
        public torsafen.NativeError ImportLocalData(torsafen.NativeCodeID arg0, torsafen.NativeTimeType arg1, string arg2, object arg3, int arg4)
        {
            var contract = StandInEngine.Find(arg0);
            if (contract == null)
                return new NativeError(NativeErrCode.EN_NOT_EXIST, "合约不存在: " + arg0.code);
            var imported = new List<NativeKLineData>();
            int lineNo = 0;
            foreach (var line in File.ReadAllLines(arg2))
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
                    return new NativeError(NativeErrCode.EN_INVALID_PARAM, Path.GetFileName(arg2) + " 第" + lineNo + "行格式错误");
                imported.Add(new NativeKLineData { Time = new DateTimeOffset(time).ToUnixTimeMilliseconds(), OpenPrice = open, HighPrice = high, LowPrice = low, ClosePrice = close, Vol = vol });
            }
            var times = new HashSet<long>(imported.Select(b => b.Time));
            StandInEngine.SaveBars(contract.CodeId, StandInEngine.Bars(contract.CodeId).Where(b => !times.Contains(b.Time)).Concat(imported));
            var spi = (CNativeDataMaintainSpi)arg3;
            Later(() => spi.OnImportData(arg4, contract.CodeId, arg1, new NativeError()));
            return new NativeError();
        }

        public void StopDownLoadData(int arg0)
        {
            lock (s_stopped)
                s_stopped.Add(arg0);
        }
    }
}
