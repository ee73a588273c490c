/*
 * Holds the display and persistence state of one optimization task. Native progress structs come
 * in through the two Updata overloads, the bound UI reads formatted text derived from the stored
 * numbers, and ConvertToNativeStatus packs part of that state back into a native status. Most
 * properties live in the BindableBase property store through GetProperty and SetProperty. Several
 * setters also raise change notifications for a derived read-only text such as Percent,
 * ElapsedDesc, LeaveDesc or TaskStateDesc. The optimization target is kept both as the Target text
 * and as a cached integer, where indexes past the built-in NativeOptimizeFlag values select names
 * from a user target list held by a separate CUserOptTargetsEx object.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using System.Xml.Serialization;
using CyvaNix.Common;
using System.Diagnostics;

namespace ZenleTec.Modules.Entities.Rpt
{
    /// <summary>
    /// Wraps the user-defined target name list in its own object. The copy constructor below stores
    /// a passed holder by reference, so every view info built from the same holder reads and
    /// replaces the same list.
    /// </summary>
    public class CUserOptTargetsEx
    {
        /// <summary>
        /// Starts as an empty list, so a new holder resolves no user targets until names are added.
        /// </summary>
        public List<string> userOptTargetList { get; set; } = new List<string>();

        public CUserOptTargetsEx()
        {

        }
    }

    [Serializable]
    public class COptimizeRptViewInfo : BindableBase
    {
        private Stopwatch m_stopwatch = new Stopwatch();

        /// <summary>
        /// Puts a new task in the waiting state with the current time as creation time.
        /// UserOptTargetsEx is created here because userOptTargetList, nTarget and TargetDesc
        /// dereference it without a null check.
        /// </summary>
        public COptimizeRptViewInfo()
        {
            TaskState = NativeOptimizeStatus.ARG_OPT_WAIT;
            CreateTime = DateTime.Now;
            // The formatted DateTime.MinValue is the not-finished text until
            // UpdateFinishTimeWithNow writes the real finish time; Reset writes it back.
            FinishedTime = DateTime.MinValue.ToString("yyyy/MM/dd HH:mm:ss");
            IsTemporary = false;
            bIsCancel = false;
            UserOptTargetsEx = new CUserOptTargetsEx();
        }

        public void UpdateFinishTimeWithNow()
        {
            FinishedTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
        }

        /// <summary>
        /// Builds a copy of src that resolves user targets through targetsEx instead of src's
        /// holder. Unlike CopySubInfo it copies TaskName but not FinishedTime or ResultCount. The
        /// parameterless constructor does not run, so fields not listed keep their type defaults.
        /// </summary>
        public COptimizeRptViewInfo(COptimizeRptViewInfo src, CUserOptTargetsEx targetsEx)
        {
            // Must be assigned before the nTarget line, because the nTarget setter passes
            // userOptTargetList, which reads through UserOptTargetsEx, to
            // COptimizeSetting.GetTargetStr.
            UserOptTargetsEx = targetsEx;
            TaskName = src.TaskName;
            TaskState = src.TaskState;
            BestFormat = src.BestFormat;
            Code = src.Code;
            DataRangeDesc = src.DataRangeDesc;
            BestParamDesc = src.BestParamDesc;
            BestValue = src.BestValue;
            ChartDesc = src.ChartDesc;
            CurrentParamDesc = src.CurrentParamDesc;
            ElapsedSec = src.ElapsedSec;
            LeaveSec = src.LeaveSec;
            RunNum = src.RunNum;
            Progress = src.Progress;
            QueuePos = src.QueuePos;
            TacticCode = src.TacticCode;
            // Going through the nTarget getter and setter resolves src's target to an index and
            // rebuilds Target from it against targetsEx's names, so the Target text is not copied
            // directly.
            nTarget = src.nTarget;
            TotalNum = src.TotalNum;
            LayerRunNum = src.LayerRunNum;
            bIsCancel = src.bIsCancel;
            OptimitalTemplateDesc = src.OptimitalTemplateDesc;
            lBeginTime = src.lBeginTime;
            lEndTime = src.lEndTime;
            CreateTime = src.CreateTime;
        }

        /// <summary>
        /// 从另外的克隆出来  不包括taskname info TargetEx等
        /// </summary>
        /// <param name="src"></param>
        public void CopySubInfo(COptimizeRptViewInfo src)
        {
            // Copies progress, results and times from src but keeps this object's TaskName and
            // UserOptTargetsEx. nTarget is resolved on src and written through this object's
            // setter, so the target name is looked up in this object's user list.
            TaskState = src.TaskState;
            BestFormat = src.BestFormat;
            Code = src.Code;
            DataRangeDesc = src.DataRangeDesc;
            BestParamDesc = src.BestParamDesc;
            BestValue = src.BestValue;
            ChartDesc = src.ChartDesc;
            CurrentParamDesc = src.CurrentParamDesc;
            ElapsedSec = src.ElapsedSec;
            LeaveSec = src.LeaveSec;
            RunNum = src.RunNum;
            Progress = src.Progress;
            QueuePos = src.QueuePos;
            TacticCode = src.TacticCode;
            nTarget = src.nTarget;
            TotalNum = src.TotalNum;
            LayerRunNum = src.LayerRunNum;
            bIsCancel = src.bIsCancel;
            OptimitalTemplateDesc = src.OptimitalTemplateDesc;
            CreateTime = src.CreateTime;
            FinishedTime = src.FinishedTime;
            ResultCount = src.ResultCount;
            lBeginTime = src.lBeginTime;
            lEndTime = src.lEndTime;
        }

        /// <summary>
        /// Clears only the run counters and the cancel flag, keeping TaskState, TotalNum, the best
        /// result and the times.
        /// </summary>
        public void ResetElapsed()
        {
            bIsCancel = false;
            ElapsedSec = 0;
            LeaveSec = 0;
            RunNum = 0;
            Progress = 0;
            QueuePos = 0;
        }

        /// <summary>
        /// Returns the task to the waiting state with a new CreateTime, the not-finished
        /// FinishedTime and zeroed results and counters. TaskName, Code, ChartDesc, DataRangeDesc
        /// and the target stay as they are.
        /// </summary>
        public void Reset()
        {
            TaskState = NativeOptimizeStatus.ARG_OPT_WAIT;
            CreateTime = DateTime.Now;
            FinishedTime = DateTime.MinValue.ToString("yyyy/MM/dd HH:mm:ss");
            bIsCancel = false;
            BestParamDesc = string.Empty;
            BestValue = 0;
            ElapsedSec = 0;
            LeaveSec = 0;
            RunNum = 0;
            Progress = 0;
            TotalNum = 0;
            QueuePos = 0;
            ResultCount = 0;
        }

        /// <summary>
        /// 年月日 时分秒
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        public void SetDataRangeBeginEnd(long beginTime, long endTime)
        {
            // Values below 3600 * 1000 = 3,600,000 are rejected and leave lBeginTime, lEndTime and
            // DataRangeDesc unchanged. Both values must pass, so a begin of 0 with a valid end
            // changes nothing.
            if (beginTime < 3600 * 1000 || endTime < 3600 * 1000)
            {
                return;
            }
            // The assignments inside the calls store the raw millisecond values only after the
            // guard. The description keeps the two dates in yyyy/MM/dd joined by a hyphen and
            // drops the time of day.
            DateTime dtBegin = NormalCommon.UnixMillTimeToDateTime(lBeginTime = beginTime);
            DateTime dtEnd = NormalCommon.UnixMillTimeToDateTime(lEndTime = endTime);
            DataRangeDesc = string.Format("{0}-{1}", dtBegin.ToString("yyyy/MM/dd"), dtEnd.ToString("yyyy/MM/dd"));
        }

        /// <summary>
        /// Sets the range text directly, unlike SetDataRangeBeginEnd, which derives it from
        /// timestamps; lBeginTime and lEndTime are not touched here.
        /// </summary>
        public void UpdateDataRange(string strDataRange, int barCount)
        {
            DataRangeDesc = strDataRange;
            BarCount = barCount;
        }

        /// <summary>
        /// Restart zeroes the stopwatch before starting it, so each BeginCalcTime measures from
        /// that call; EndCalcTime freezes the elapsed value.
        /// </summary>
        public void BeginCalcTime()
        {
            m_stopwatch.Restart();
        }

        public void EndCalcTime()
        {
            m_stopwatch.Stop();
        }

        [XmlAttribute]
        /// <summary>
        /// 选优策略Code
        /// </summary>
        public string TacticCode
        {
            get { return GetProperty(() => TacticCode); }
            set { SetProperty(() => TacticCode, value); }
        }
        /// <summary>
        /// 开始日期
        /// </summary>
        [XmlAttribute]
        public long lBeginTime { get; set; }
        /// <summary>
        /// 结束日期
        /// </summary>
        [XmlAttribute]
        public long lEndTime { get; set; }

        [XmlAttribute]
        /// <summary>
        /// 周期合约
        /// 周期 单合约  小周期套大周期
        /// 时间  单一、连续 
        /// </summary>
        public string ChartDesc
        {
            get { return GetProperty(() => ChartDesc); }
            set { SetProperty(() => ChartDesc, value); }
        }
        [XmlAttribute]
        /// <summary>
        /// 总次数
        /// </summary>
        public long TotalNum
        {
            get { return GetProperty(() => TotalNum); }
            set { SetProperty(() => TotalNum, value); }
        }
        [XmlAttribute]
        /// <summary>
        /// 已运行次数
        /// </summary>
        public long RunNum
        {
            get { return GetProperty(() => RunNum); }
            set { SetProperty(() => RunNum, value); }
        }

        [XmlAttribute]
        /// <summary>
        /// 进度
        /// </summary>
        public double Progress
        {
            get { return GetProperty(() => Progress); }
            // Percent has no setter or stored value, so this notification is what refreshes its
            // binding whenever Progress changes.
            set { SetProperty(() => Progress, value); RaisePropertyChanged("Percent"); }
        }
        [XmlAttribute]
        /// <summary>
        /// 当前队列位置
        /// </summary>
        public int QueuePos
        {
            get { return GetProperty(() => QueuePos); }
            set { SetProperty(() => QueuePos, value); }
        }
        [XmlIgnore]
        /// <summary>
        /// 进度
        /// </summary>
        public string Percent
        {
            // P2 multiplies by 100 and keeps two decimals, so Progress is read as a fraction. For
            // example, 0.1234 shows as 12.34% in the current culture's percent format.
            get { return string.Format("{0:P2}", Progress); }
        }
        [XmlAttribute]
        /// <summary>
        /// 已运行(秒)
        /// </summary>
        public int ElapsedSec
        {
            get { return (GetProperty(() => ElapsedSec)); }
            // ElapsedDesc is computed from this value, so its change is raised here too; LeaveSec
            // does the same for LeaveDesc.
            set { SetProperty(() => ElapsedSec, value); RaisePropertyChanged("ElapsedDesc"); }
        }
        [XmlIgnore]
        /// <summary>
        /// 已运行(秒)
        /// </summary>
        public string ElapsedDesc
        {
            get { return NormalCommon.ConverSecToHHMMSS(ElapsedSec); }
        }
        [XmlAttribute]
        /// <summary>
        /// 剩余(秒)
        /// </summary>
        public int LeaveSec
        {
            get { return (GetProperty(() => LeaveSec)); }
            set { SetProperty(() => LeaveSec, value); RaisePropertyChanged("LeaveDesc"); }
        }
        [XmlIgnore]
        /// <summary>
        /// 剩余(秒)
        /// </summary>
        public string LeaveDesc
        {
            get { return NormalCommon.ConverSecToHHMMSS(LeaveSec); }
        }
        [XmlAttribute]
        /// <summary>
        /// 当前参数
        /// </summary>
        public string CurrentParamDesc
        {
            get { return GetProperty(() => CurrentParamDesc); }
            set { SetProperty(() => CurrentParamDesc, value); }
        }
        [XmlAttribute]
        /// <summary>
        /// 最优参数
        /// </summary>
        public string BestParamDesc
        {
            get { return GetProperty(() => BestParamDesc); }
            set { SetProperty(() => BestParamDesc, value); }
        }
        [XmlIgnore]
        public string TargetDesc
        {
            get
            {
                // Indexes below the number of NativeOptimizeFlag names map to that enum's
                // description. The next indexes map to userOptTargetList in order, and anything
                // past both falls back to eNetProfit. If the enum has N names, nTarget N + 1 gives
                // userOptTargetList[1].
                int nTe = nTarget;
                int ntarNum = Enum.GetNames(typeof(NativeOptimizeFlag)).GetLength(0);
                if (nTe < ntarNum)
                {
                    return CNativeEnumConvert.ConvertToDescription((NativeOptimizeFlag)nTe);
                }
                else if ((nTe - ntarNum) < userOptTargetList.Count)
                {
                    return userOptTargetList[nTe - ntarNum];
                }
                else
                {
                    return CNativeEnumConvert.ConvertToDescription(NativeOptimizeFlag.eNetProfit);
                }

            }
        }

        [XmlIgnore]
        public CUserOptTargetsEx UserOptTargetsEx { get; set; }

        [XmlIgnore]
        public List<string> userOptTargetList
        {
            // Reads and writes go through UserOptTargetsEx. Replacing the list here replaces it
            // for every object sharing that holder, and a null UserOptTargetsEx makes both
            // accessors throw.
            get { return UserOptTargetsEx.userOptTargetList; }
            set { UserOptTargetsEx.userOptTargetList = value; }
        }

        [XmlAttribute]
        public string LayerRunNum
        {
            get { return GetProperty(() => LayerRunNum); }
            set { SetProperty(() => LayerRunNum, value); }
        }
        /// <summary>
        /// 目前最优指标
        /// </summary>
        [XmlAttribute]
        public double BestValue
        {
            get { return GetProperty(() => BestValue); }
            set { SetProperty(() => BestValue, value); }
        }

        [XmlAttribute]
        /// <summary>
        /// 格式化指标
        /// </summary>
        public string BestFormat { get; set; }

        /// <summary>
        /// 目标函数
        /// </summary>
        [XmlAttribute]
        public string Target { get; set; }

        /// <summary>
        /// 优化目标int
        /// </summary>
        [XmlIgnore]
        public int nTarget
        {
            get
            {
                // ntarget caches the resolved index, with -1 meaning not yet resolved. Once it is
                // set, later reads ignore Target, and only the nTarget setter updates both
                // together.
                if (ntarget >= 0)
                {
                    return ntarget;
                }
                // Resolution order: an empty Target gives eNetProfit and a NativeOptimizeFlag name
                // gives its value. A user target name gives COptimizeSetting.GetMaxTargetCount()
                // plus its list position. Any other text falls back to eNetProfit.
                if (string.IsNullOrEmpty(Target))
                {
                    ntarget = (int)NativeOptimizeFlag.eNetProfit;
                    return ntarget;
                }
                NativeOptimizeFlag natFlag;
                // Enum.TryParse also accepts numeric text, so a Target of "3" resolves to 3 here
                // rather than being searched in the user list.
                if (Enum.TryParse(Target, out natFlag))
                {
                    ntarget = (int)natFlag;
                    return ntarget;
                }
                //是用户新加的优化函数
                int nIndex = userOptTargetList.IndexOf(Target);
                // If GetMaxTargetCount() returns M, the user name at list position 2 resolves to M
                // + 2.
                if (nIndex >= 0)
                {
                    ntarget = COptimizeSetting.GetMaxTargetCount() + nIndex;
                    return ntarget;
                }
                ntarget = (int)NativeOptimizeFlag.eNetProfit;
                return ntarget;
            }
            set
            {
                // GetTargetStr takes value by ref, so the index cached on the next line is
                // whatever it leaves after building the Target text. The explicit notification is
                // needed because ntarget is a plain field outside the property store.
                Target = COptimizeSetting.GetTargetStr(ref value, userOptTargetList);
                ntarget = value;
                RaisePropertyChanged("nTarget");
            }
        }
        [XmlIgnore]
        private int ntarget = -1;
        [XmlAttribute]
        /// <summary>
        /// 优化合约
        /// </summary>
        public string Code
        {
            get { return GetProperty(() => Code); }
            set { SetProperty(() => Code, value); }
        }
        [XmlAttribute]
        /// <summary>
        /// 数据范围y/m/d
        /// </summary>
        public string DataRangeDesc
        {
            get { return GetProperty(() => DataRangeDesc); }
            set { SetProperty(() => DataRangeDesc, value); }
        }

        [XmlAttribute]
        /// <summary>
        /// 当前合约K线数量
        /// </summary>
        public int BarCount { get; set; }

        [XmlAttribute]
        /// <summary>
        /// 状态
        /// </summary>
        public NativeOptimizeStatus TaskState
        {
            get { return GetProperty(() => TaskState); }
            set { SetProperty(() => TaskState, value); RaisePropertyChanged("TaskStateDesc"); }
        }
        [XmlIgnore]
        /// <summary>
        /// 状态
        /// </summary>
        public bool IsLoadingOrRunning
        {
            // Waiting, loading kline data and running count as active; none of these are among the
            // finished states checked by IsStateFinished.
            get { return TaskState == NativeOptimizeStatus.ARG_OPT_WAIT || TaskState == NativeOptimizeStatus.ARG_OPT_RUN || TaskState == NativeOptimizeStatus.ARG_OPT_KLINEDATA; }
        }
        [XmlIgnore]
        /// <summary>
        /// 是否正在重新计算优化目标值
        /// </summary>
        public bool IsTargetReseting
        {
            get { return GetProperty(() => IsTargetReseting); }
            set { SetProperty(() => IsTargetReseting, value); RaisePropertyChanged("TaskStateDesc"); }
        }
        [XmlAttribute]
        /// <summary>
        /// 优化结果记录数
        /// </summary>
        public long ResultCount { get; set; }
        [XmlAttribute]
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        [XmlAttribute]
        /// <summary>
        /// 完成时间
        /// </summary>
        public string FinishedTime { get; set; }
        [XmlIgnore]
        /// <summary>
        /// 是否任务已经结束
        /// </summary>
        public bool IsStateFinished
        {
            get
            {
                // Completed and cancelled count as finished, along with the three error states
                // that IsStateError checks, so every error state is also a finished state.
                return TaskState == NativeOptimizeStatus.ARG_OPT_OVER ||
                  TaskState == NativeOptimizeStatus.ARG_OPT_CANCEL ||
                  TaskState == NativeOptimizeStatus.ARG_OPT_DATAERROR ||
                  TaskState == NativeOptimizeStatus.ARG_OPT_NODATA ||
                  TaskState == NativeOptimizeStatus.ARG_OPT_RUNERROR;
            }
        }
        [XmlIgnore]
        /// <summary>
        /// 是否任务出错
        /// </summary>
        public bool IsStateError
        {
            get
            {
                return TaskState == NativeOptimizeStatus.ARG_OPT_DATAERROR ||
                  TaskState == NativeOptimizeStatus.ARG_OPT_NODATA ||
                  TaskState == NativeOptimizeStatus.ARG_OPT_RUNERROR;
            }
        }
        [XmlIgnore]
        /// <summary>
        /// 优化过程
        /// </summary>
        public string TaskStateDesc
        {
            get
            {
                //正在计算优化结果
                if (IsTargetReseting)
                {
                    // A target reset in progress overrides whatever TaskState holds.
                    return "重设中...";
                }
                string stateText = CNativeEnumConvert.ConvertToDescription(TaskState);
                if (IsStateFinished)
                {
                    // Finished states get the progress appended. For example, a cancelled task at
                    // Progress 0.5 shows its state description followed by (50.00%).
                    stateText = string.Format("{0}({1:P2})", stateText, Progress);
                }
                return stateText;
            }
        }
        [XmlAttribute]
        public string TaskName
        {
            get { return GetProperty(() => TaskName); }
            set { SetProperty(() => TaskName, value); }
        }

        [XmlAttribute]
        public string DataPath { get; set; }

        public string OptimitalTemplateDesc
        {
            get { return GetProperty(() => OptimitalTemplateDesc); }
            set { SetProperty(() => OptimitalTemplateDesc, value); }
        }

        [XmlAttribute]
        public bool IsTemporary { get; set; }

        [XmlIgnore]
        public int TotalCopyNum
        {
            get { return GetProperty(() => TotalCopyNum); }
            set { SetProperty(() => TotalCopyNum, value); }
        }

        [XmlIgnore]
        public int CopiedNum
        {
            get { return GetProperty(() => CopiedNum); }
            set { SetProperty(() => CopiedNum, value); }
        }


        [XmlAttribute]
        public string OptimzeRptRangeDesc
        {
            get { return GetProperty(() => OptimzeRptRangeDesc); }
            set { SetProperty(() => OptimzeRptRangeDesc, value); }
        }
        [XmlIgnore]
        /// <summary>
        /// 是否已经被取消
        /// </summary>
        public bool bIsCancel { get; set; }

        /// <summary>
        /// Set by the first Updata overload and not cleared anywhere in this class, so clearing it
        /// after the new values are consumed is left to the caller.
        /// </summary>
        public bool bHaveNewInfo { get; set; }

        /// <summary>
        /// 更新信息区
        /// </summary>
        /// <param name="optInfo"></param>
        /// <returns></returns>
        public bool Updata(NativeCurrentOptInfo optInfo)
        {
            // Copies a full progress snapshot from the native info and converts the millisecond
            // times to whole seconds. The setters raise the dependent text notifications, and the
            // method returns true in every case.
            ChartDesc = optInfo.chart_set;
            TaskState = optInfo.opt_status;
            TotalNum = optInfo.total_test_count;
            RunNum = optInfo.tested_count;
            Progress = optInfo.progress;
            QueuePos = optInfo.queuePos;
            ElapsedSec = MillSecToIntSec(optInfo.time_used);
            LeaveSec = MillSecToIntSec(optInfo.time_left);
            CurrentParamDesc = optInfo.cur_arg;
            BestParamDesc = optInfo.cur_best_arg;
            BestValue = optInfo.cur_best_value;
            bHaveNewInfo = true;
            return true;
        }
        /// <summary>
        /// 毫秒转为秒级别的
        /// </summary>
        /// <param name="millsec"></param>
        /// <returns></returns>
        public int MillSecToIntSec(long millsec)
        {
            // Adding 500 before dividing rounds to the nearest second: 1499 ms gives 1 and 1500 ms
            // gives 2. Results too large for int are clamped to int.MaxValue.
            long intv = (millsec + 500) / 1000;
            if (intv <= int.MaxValue)
            {
                return (int)intv;
            }
            return int.MaxValue;
        }

        public bool Updata(NativeMultiOptStatus status)
        {
            // Updates only the fields a multi-optimization status carries; TotalNum, QueuePos,
            // LeaveSec and the best values keep their previous values.
            RunNum = status.tested_count;
            TaskState = status.status;
            ElapsedSec = MillSecToIntSec(status.time_used);
            Progress = status.progress;
            return true;
        }
        /// <summary>
        /// 转换成本机状态
        /// </summary>
        /// <returns></returns>
        public NativeMultiOptStatus ConvertToNativeStatus()
        {
            // Mirrors the second Updata overload and adds TotalNum. time_used is rebuilt from
            // whole seconds, so 1499 ms read earlier comes back as 1000 ms.
            return new NativeMultiOptStatus()
            {
                status = TaskState,
                tested_count = RunNum,
                progress = Progress,
                time_used = ElapsedSec * 1000,
                total_count = TotalNum
            };
        }
    }
}
