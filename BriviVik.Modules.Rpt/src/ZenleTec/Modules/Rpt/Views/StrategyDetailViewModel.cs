/*
 * Builds and shows a strategy performance report in one document view. An Init overload loads
 * native data sources into a CNativeReportCombo. DoCreateWork then runs generation on a
 * BackgroundWorker: CreateReport starts the native engine with the current NativeCalcSetting and
 * the nested DetailRptSpi, which stores outline and performance reports in the shared
 * DetailRptData and raises progress that ends up in LoadStatusInfo. On completion the merged
 * CNativePerformReport goes to ReportResultAction and the date range is updated. Closing sets
 * m_bClosed, and CheckDisposeInstance frees the native objects once the worker is idle, called
 * from OnDestroy or from the completion handler.
 */
using DevExpress.Mvvm;
using DevExpress.XtraEditors;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using torsafen;
using LanroVik;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.View;
using BriviVik.Modules.Common.ViewModel.Common;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.StrategyResearch;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.Model;
using CyvaNix.Common;
using CyvaNix.Log;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 报告展示
    /// </summary>
    [Export(typeof(StrategyDetailViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class StrategyDetailViewModel : TBViewModel, IDocumentContent
    {

        #region 字段
        /// <summary>
        /// Backs IsShowTradeReviews. It is set from the equity-style flag the worker returns and
        /// changes only through CheckResetIsEquityReport, so bindings are notified.
        /// </summary>
        private bool m_IsEquityReport = false;
        /// <summary>
        /// Callback object passed to StartGenerate. It writes into the detailRptData instance it
        /// got at construction, and its Progress event feeds m_CreateWorker progress reports.
        /// CheckDisposeInstance unhooks and nulls it.
        /// </summary>
        private StrategyDetailViewModel.DetailRptSpi detailRptSpi;
        /// <summary>
        /// Filled by detailRptSpi callbacks during generation. The spi keeps the instance it was
        /// built with, so replacing this field through RptData does not change where the callbacks
        /// write.
        /// </summary>
        private DetailRptData detailRptData = new DetailRptData();
        /// <summary>
        /// Folder of the trade review files written by saveTradeReview. Empty means none have been
        /// written for the current report. CreateReport resets it, so each new report writes a
        /// fresh folder.
        /// </summary>
        private string m_strTradeReviewPath = string.Empty;

        /// <summary>
        /// Strategy used for trade review. It is fetched from ITacticManagerService on the first
        /// review request and then reused.
        /// </summary>
        private CFuncModel m_TradeReviceFunc;
        //是否创建方
        private bool m_IsCreartOwer = false;
        /// <summary>
        /// Set only while the CNativeArgOptimize Init overload's background task runs, so
        /// CheckDisposeInstance can stop that optimization if the view closes mid-load. It is
        /// nulled when the task ends.
        /// </summary>
        private CNativeArgOptimize m_nativeArgOptimize;

        /// <summary>
        /// Unique ID from TBNativeInit.GenUniqueID. It is passed to AddDataSources and later to
        /// Stop, so the native side can match this view's work.
        /// </summary>
        private int m_ActID = -1;
        /// <summary>
        /// True from DoCreateWork until RunWorkerCompleted finishes. While set,
        /// TradeReview_Executed and CanCreate refuse to act.
        /// </summary>
        private bool m_bCreating;
        /// <summary>
        /// Set by OnDestroy. Once true, CheckDisposeInstance releases everything as soon as the
        /// worker is not busy.
        /// </summary>
        private bool m_bClosed;
        /// <summary>
        /// Native report engine. The async Init overloads create it (owned by this view); the
        /// synchronous Init takes it from the caller (not owned), as recorded in m_IsCreartOwer.
        /// </summary>
        private torsafen.CNativeReportCombo nativeReportCombo;
        /// <summary>
        /// Data source IDs filled by AddDataSources. They are used to start and stop generation, to
        /// compute capital and to group units in CheckMapUnitIDs.
        /// </summary>
        private List<int> listSrcID = new List<int>();

        private string[] pages = new string[] { "Summary.html", "TradeDetails.html", "ProfitDetail.html", "StageYearSummary.html", "StageMonthSummary.html", "StageWeekSummary.html", "StageDaySummary.html", "GraphAnalysis.html", "SysSetting.html", "FieldTips.html" };

        //加载数据后台任务
        private BackgroundWorker m_CreateWorker = new BackgroundWorker();

        //<unitNmae, unitids> 互斥单元字典对
        private Dictionary<string, List<int>> m_mapUnitIDs = null;

        #endregion

        #region 构造函数

        /// <summary>
        /// constructor
        /// </summary>
        public StrategyDetailViewModel()
        {
            // The spi writes straight into detailRptData, so both are created together. Its
            // progress is relayed through m_CreateWorker.ReportProgress, so LoadStatusInfo changes
            // on the thread that started the worker.
            detailRptSpi = new DetailRptSpi(detailRptData);
            detailRptSpi.Progress += DetailRptSpi_Progress;

            FixedTitle = "测试报告";
            SeqNo = Guid.NewGuid().ToString();

            TradeReviewCommand = new DelegateCommand(TradeReview_Executed);
            CloseCommand = new DelegateCommand(Close_Executed);
            SaveCommand = new DelegateCommand(Save_Executed);
            CreateReportCommand = new DelegateCommand(CreateReport_Executed);
            SetWeightCommand = new DelegateCommand(SetWeight_Executed);
            SaveAsDefaultCommand = new DelegateCommand(SaveAsDefault_Executed);

            //默认显示时间控件
            IsShowDataRange = true;

            // Both dates start at 1 Jan 1970. RefreshCalcSettingTime maps any year up to 1970 to
            // 0, and the completion handler clamps earlier dates back to this value.
            BeginDate = new DateTime(1970, 1, 1);
            EndDate = new DateTime(1970, 1, 1);
            LoadStatusInfo = "正在加载数据……";

            m_CreateWorker.WorkerSupportsCancellation = true;
            m_CreateWorker.WorkerReportsProgress = true;
            // DoCreateWork packs [begin, end, onlyBase] as a List<long> argument. DoWork puts a
            // bool or List<long> into Result, and RunWorkerCompleted reads that shape to decide
            // success.
            m_CreateWorker.DoWork += CreateReport_DoWork;
            m_CreateWorker.ProgressChanged += CreateWorker_ProgressChanged;
            m_CreateWorker.RunWorkerCompleted += CreateReport_RunWorkerCompleted;
        }

        private void DetailRptSpi_Progress(object sender, DetailRptProgressEventArgs e)
        {
            // Only total-group progress is forwarded, meaning a null key or one with empty group
            // and unit names. Per-unit progress is dropped, so the status line shows overall
            // progress.
            if (!DetailRptSpi.IsTotalGroup(e.GroupKey)) { return; }

            // The percent argument is unused by CreateWorker_ProgressChanged; the event args
            // travel as UserState instead.
            m_CreateWorker.ReportProgress(0, e);
        }

        public DetailRptData RptData
        {
            get
            {
                return detailRptData;
            }
            set
            {
                // Replaces only this field. detailRptSpi.RptData still points at the instance
                // given in the constructor.
                detailRptData = value;
            }
        }
        #endregion

        /// <summary>
        /// 初始化单个策略报告视图
        /// </summary>
        /// <param name="task"></param>
        /// <param name="argParams"></param>
        /// <param name="key"></param>
        /// <param name="index"></param>
        public async Task Init(COptimizeRptArgs task, List<NativeStrategyArgParam> argParams, long key = 0, int index = 0)
        {
            // Marks this view as the creator of nativeReportCombo, so CheckDisposeInstance clears
            // and disposes it here instead of calling OnCloseAction.
            m_IsCreartOwer = true;

            nativeReportCombo = new CNativeReportCombo(NativeReportWorkType.EReport_Analysis);

            // Data sources are added off the calling thread. An awaiting caller resumes once
            // listSrcID is filled.
            await Task.Run(() =>
            {
                // Flag 1 tells CheckDisposeInstance to stop batch-optimize work for m_ActID if the
                // view closes during this load. It drops back to 0 at the end, so later closes
                // skip that Stop.
                m_isActIdFlag = 1;
                m_ActID = TBNativeInit.GenUniqueID();

                List<int> listID = new List<int>();

                var nativeMultiArgOptimize = ServiceLocator.Current.GetInstance<IBatchOptimizeService>().NativeMultiArgOptimize;

                // A null argParams selects one parameter combination by index and key, with key
                // truncated to int. Otherwise the explicit parameter list is sent.
                if (argParams == null)
                {
                    nativeReportCombo.AddDataSources(nativeMultiArgOptimize, task.TaskID, index, (int)key, ref listID, m_ActID);
                }
                else
                {
                    nativeReportCombo.AddDataSources(nativeMultiArgOptimize, task.TaskID, argParams.ToArray(), ref listID, m_ActID);
                }

                // If AddDataSources leaves the ref list null, the previous listSrcID is kept.
                if (listID != null)
                {
                    this.listSrcID = listID;
                }
                m_isActIdFlag = 0;
            });
        }

        /// <summary>
        /// 初始化视图
        /// </summary>
        /// <param name="researchModel">研究概要</param>
        /// <param name="task">任务</param>
        /// <param name="argParams">合约参数</param>
        /// <param name="key">选择参数下发</param>
        /// <param name="index">组合序号</param>
        public async Task Init(StrategyResearchModel researchModel,
            ResearchUnitModel task,
            List<NativeStrategyArgParam> argParams,
            long key = 0,
            int index = 0)
        {
            // Resolves the native optimization object for the research unit and delegates to the
            // CNativeArgOptimize overload, which does the ownership and flag handling.
            var argOptimize = ServiceLocator.Current.GetInstance<IStrategyResearchService>().GetNativeArgOptimize(researchModel, task);
            await Init(argOptimize, argParams, key: key, index: index);
        }

        /// <summary>
        /// 初始化视图
        /// </summary>
        /// <param name="argOptimize">参数优化对象</param>
        /// <param name="argParams">合约参数</param>
        /// <param name="key">选择参数下发</param>
        /// <param name="index">组合序号</param>
        public async Task Init(CNativeArgOptimize argOptimize,
            List<NativeStrategyArgParam> argParams,
            long key = 0,
            int index = 0)
        {
            m_IsCreartOwer = true;
            nativeReportCombo = new CNativeReportCombo(NativeReportWorkType.EReport_Analysis);

            await Task.Run(() =>
            {
                // Flag 2 together with m_nativeArgOptimize lets CheckDisposeInstance stop this
                // optimization if the view closes while loading. Both are cleared once loading
                // ends.
                m_isActIdFlag = 2;
                m_nativeArgOptimize = argOptimize;

                List<int> listID = new List<int>();

                m_ActID = TBNativeInit.GenUniqueID();

                if (argParams == null)
                {
                    // Same split as the batch overload: index and key pick a single combination
                    // when argParams is null.
                    nativeReportCombo.AddDataSources(m_nativeArgOptimize,index, (int)key, ref listID, m_ActID);
                }
                else
                {
                    nativeReportCombo.AddDataSources(m_nativeArgOptimize, argParams.ToArray(), ref listID, m_ActID);
                }

                if (listID != null)
                {
                    this.listSrcID = listID;
                }
                m_isActIdFlag = 0;

                // Dropping the reference means a close after loading issues no Stop for this
                // optimization.
                m_nativeArgOptimize = null;
            });
        }

        /// <summary>
        /// 初始化视图
        /// </summary>
        /// <param name="combinationNative">native对象</param>
        /// <param name="combinationSrcs">序列化集合序列号</param>
        /// <param name="combinationSeq">序列化集合序列号</param>
        /// <param name="type">测试类型</param>
        /// <param name="source">测试来源</param>
        public async Task Init(TBNativeCombinationReport combinationNative, List<int> combinationSrcs, long combinationSeq, EReportType type, EReportSource source)
        {
            // This overload fills listSrcID in place through ref and never sets m_isActIdFlag, so
            // closing it issues no Stop call. combinationSeq is truncated to int.
            m_IsCreartOwer = true;

            nativeReportCombo = new CNativeReportCombo(NativeReportWorkType.EReport_Analysis);

            await Task.Run(() =>
            {
                nativeReportCombo.AddDataSources(combinationNative, (int)combinationSeq, ref listSrcID);
            });
        }

        /// <summary>
        /// 初始化视图，提供外部C++对象
        /// </summary>
        /// <param name="report">CnativePerformReport</param>
        /// <param name="listID">组合单位ID</param>
        public void Init(CNativeReportCombo report, List<int> listID)
        {
            // The caller keeps ownership of the engine. On close this view invokes OnCloseAction
            // instead of disposing it.
            m_IsCreartOwer = false;

            nativeReportCombo = report;

            // A null listID keeps whatever listSrcID already held.
            if (listID != null)
            {
                this.listSrcID = listID;
            }
        }

        #region Documents Properties

        /// <summary>
        /// 释放Action
        /// </summary>
        public Action ReleaseAction { get; set; }
        /// <summary>
        /// 关闭Action
        /// </summary>
        public Action OnCloseAction { get; set; }

        /// <summary>
        /// FixedTitle also serves as the document Title and appears in dispose log lines. SeqNo is
        /// a GUID string set in the constructor that tells instances apart in those logs.
        /// </summary>
        public string FixedTitle { get; set; }
        public string SeqNo { get; set; }

        #endregion

        #region 数据

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginDate
        {
            get { return GetProperty(() => BeginDate); }
            set { SetProperty(() => BeginDate, value); }
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndDate
        {
            get { return GetProperty(() => EndDate); }
            set { SetProperty(() => EndDate, value); }
        }

        /// <summary>
        /// 计算设置
        /// </summary>
        public NativeCalcSetting CalcSetting { get; set; }

        /// <summary>
        /// 是否显示交易复盘
        /// </summary>
        public bool IsShowTradeReviews
        {
            // Trade review is hidden for equity-style reports. With no setter, changes are
            // announced by CheckResetIsEquityReport.
            get { return !m_IsEquityReport; }
        }

        private void CheckResetIsEquityReport(bool isEquityReport)
        {
            // Notifies only on an actual change, so repeated completions with the same style raise
            // nothing.
            if (m_IsEquityReport != isEquityReport)
            {
                m_IsEquityReport = isEquityReport;
                this.RaisePropertyChanged("IsShowTradeReviews");
            }
        }

        /// <summary>
        /// 单位 万
        /// </summary>
        public double InitCapitalByW
        {
            // Shows CalcSetting.dMaxCash in units of 10,000: a dMaxCash of 1,500,000 reads as 150.
            // Setting 150 stores 1,500,000, and negative input stores 0. CalcSetting must already
            // be assigned, or either accessor throws NullReferenceException.
            get { return CalcSetting.dMaxCash / 10000.0; }
            set
            {
                CalcSetting.dMaxCash = (value > 0 ? value : 0) * 10000.0;
                this.RaisePropertyChanged("InitCapitalByW");
            }
        }

        /// <summary>
        /// 已运行非结束报告信息
        /// </summary>
        public PatternReportInfo PatternReportInfo { get; set; }

        public bool checkReportInfo()
        {
            // True only for a tracked report that is unfinished and has no error. Every write to
            // PatternReportInfo checks this first, so a finished or failed run keeps its final
            // state.
            return PatternReportInfo != null && !PatternReportInfo.IsFinished && string.IsNullOrEmpty(PatternReportInfo.ErrorMsg);
        }

        public string StrInitCapital
        {
            get { return IsTotalCapital ? ("组合最大投入资金(万): ") : "最大投入资金(万): "; }
        }

        /// <summary>
        /// 是否组合
        /// </summary>
        public bool IsTotalCapital
        {
            get { return GetProperty(() => IsTotalCapital); }
            set
            {
                // IsTotalCapital also selects eReportFlag 16 rather than 8 in CreateReport. The
                // extra notifications refresh the label and capital bindings.
                SetProperty(() => IsTotalCapital, value);
                this.RaisePropertyChanged("StrInitCapital");
                this.RaisePropertyChanged("EnableChangeCapital");
            }
        }

        /// <summary>
        /// 权重设置激活状态
        /// </summary>
        public bool EnableSetWeight
        {
            // Weights can be edited only for a combined report that is not an optimization result.
            get { return IsTotalCapital && !IsOptimizeResult; }
        }

        /// <summary>
        /// 最大投入资金激活
        /// </summary>
        public bool EnableChangeCapital
        {
            get { return true; }
        }

        /// <summary>
        /// 是否是寻优结果
        /// </summary>
        public bool IsOptimizeResult { get; set; }
        /// <summary>
        /// 活动测试来源标识：1为批量优化，2为参数优化
        /// </summary>
        private int m_isActIdFlag
        {
            // 0 means no load in progress, 1 a batch-optimize load, 2 a parameter-optimize load.
            // Every change is logged.
            get { return GetProperty(() => m_isActIdFlag); }
            set
            {
                SetProperty(() => m_isActIdFlag, value);
                Logger.Info(string.Format("StrategyDetailViewModel: m_isActIdFlag = {0}", value));
            }
        }

        /// <summary>
        /// 当前加载数据状态信息
        /// </summary>
        public string LoadStatusInfo
        {
            get { return GetProperty(() => LoadStatusInfo); }
            set
            {
                SetProperty(() => LoadStatusInfo, value);
                // While a tracked report is active, each non-empty status is mirrored into
                // PatternReportInfo.RunningInfo.
                if (!string.IsNullOrEmpty(value) && checkReportInfo())
                {
                    PatternReportInfo.RunningInfo = value;
                }
            }
        }
        #endregion

        #region 命令
        /// <summary>
        /// 交易复盘
        /// </summary>
        public DelegateCommand TradeReviewCommand { get; set; }

        /// <summary>
        /// 关闭
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }
        /// <summary>
        /// 保存
        /// </summary>
        public DelegateCommand SaveCommand { get; set; }
        /// <summary>
        /// 创建报告
        /// </summary>
        public DelegateCommand CreateReportCommand { get; set; }

        /// <summary>
        /// 设置权重
        /// </summary>
        public DelegateCommand SetWeightCommand { get; set; }

        /// <summary>
        /// 保存为默认设置
        /// </summary>
        public DelegateCommand SaveAsDefaultCommand { get; set; }


        /// <summary>
        /// 是否显示时间段
        /// </summary>
        public bool IsShowDataRange { get; set; }
        #endregion 命令

        /// <summary>
        /// 关闭视图Action
        /// </summary>
        public Action CloseViewAction { get; set; }

        #region 命令方法
        /// <summary>
        /// 关闭视图
        /// </summary>
        private void Close_Executed()
        {
            // Only invokes the host-supplied action. Native cleanup happens later in OnDestroy.
            if (CloseViewAction != null) CloseViewAction();
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void Save_Executed()
        {
            // PerformData is the merged report from the last successful generation. It is null
            // before the first run or after DisposePerformDatas.
            if (detailRptData.PerformData == null)
            {
                MessageBoxService.ShowMessage("无有效数据源！", "保存交易记录及资产变化明细");
                return;
            }

            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            if (dlg.ShowDialog() != DialogResult.OK)
                return;


            // Writes CSV files into the chosen folder. On failure, NativeError.note holds the text
            // shown to the user.
            NativeError error = detailRptData.PerformData.saveCsv(dlg.SelectedPath);
            if (error.Succcess)
            {
                MessageBoxService.ShowMessage("保存成功！", "保存交易记录及资产变化明细");
            }
            else
                MessageBoxService.ShowMessage(error.note, "保存交易记录及资产变化明细");
        }

        /// <summary>
        /// 复盘逻辑处理
        /// </summary>
        private void TradeReview_Executed()
        {
            // Checks run in order: no generation running, a report exists, the review strategy is
            // available and has at least one parameter. Each failure shows its own message and
            // stops.
            if (m_bCreating)
            {
                MessageBoxService.ShowMessage("请等待报告生成结束后操作！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            if (detailRptData.PerformData == null)
            {
                MessageBoxService.ShowMessage("未发现有效报告！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            if (m_TradeReviceFunc == null)
            {
                var svr = ServiceLocator.Current.GetInstance<ITacticManagerService>();
                // Looks up the strategy named "TradeReView" and caches it. The lookup repeats on
                // later clicks only while it keeps returning null.
                m_TradeReviceFunc = svr.GetStrategy("TradeReView", true, "");
            }

            if (m_TradeReviceFunc == null)
            {
                MessageBoxService.ShowMessage("获取转换公式失败！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // The strategy's first parameter receives the review folder path, so a strategy with
            // no parameters cannot be used.
            CTacticSetting setting = new CTacticSetting(m_TradeReviceFunc, true);
            if (setting.Parameters.Count < 1)
            {
                MessageBoxService.ShowMessage("转换公式无有效设置参数！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // 创建目录
            if (string.IsNullOrEmpty(m_strTradeReviewPath))
            {
                // Review files are written once per generated report into a new randomly named
                // folder under the profit cache path. On a write failure the path stays empty, so
                // the next click retries.
                string strPath = BriviVik.Common.FileCommon.CreateRadomDirectory(AppConfig.Instance.StrategyProfitCachePath);

                NativeError error = detailRptData.PerformData.saveTradeReview(strPath);
                if (!error.Succcess)
                {
                    MessageBoxService.ShowMessage(error.note, "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }

                m_strTradeReviewPath = strPath;
            }

            setting.Parameters[0].Value = m_strTradeReviewPath;

            // Builds the unit name from the report's system settings. One setting gives its name;
            // three settings give "汇总(3)"; none leaves the name empty, giving "复盘 ".
            List<NativeSysSetting> nativeSysSettings = detailRptData.PerformData.getSysSetting();
            string name = string.Empty;
            if (nativeSysSettings.Count == 1)
            {
                name = nativeSysSettings[0].strName;
            }
            else if (nativeSysSettings.Count > 1)
            {
                name = string.Format("汇总({0})", nativeSysSettings.Count);
            }
            TradeUnitModel newUnitModel = new TradeUnitModel
            {
                UnitName = "复盘 " + name,
            };
            newUnitModel.Formulars.Add(new TradeFormularModel(setting));

            // Opens a K-chart for a new trade unit whose single formula is the review strategy
            // pointed at the saved folder.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowKChartUserControl(newUnitModel, ZenleTec.Services.Model.GoodsProperty.eTradeQuoteType.ByGoodsSetting, false);
        }

        /// <summary>
        /// 判断是否可以重新生成
        /// </summary>
        /// <returns></returns>
        public bool CanCreate()
        {
            // Also false before any Init assigns nativeReportCombo, or after CheckDisposeInstance
            // nulls it. Both cases show the same wait message.
            if (m_bCreating || null == nativeReportCombo)
            {
                MessageBoxService.ShowMessage("请等待报告生成结束后操作！", "提示", MessageButton.OK, MessageIcon.Information);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 重置计算setting设置的开始结束时间
        /// 手动指定起始日期后，需要更新设置以保证后续加载信息正确
        /// </summary>
        public void RefreshCalcSettingTime()
        {
            // Years up to 1970 become 0, which CalcSetting receives as an unbounded start or end.
            // Later dates become millisecond values from NormalCommon.DateTimeToUnixMillTime.
            CalcSetting.weightSetting.nBeginTime = BeginDate.Year > 1970 ? NormalCommon.DateTimeToUnixMillTime(BeginDate) : 0;
            CalcSetting.weightSetting.nEndTime = EndDate.Year > 1970 ? NormalCommon.DateTimeToUnixMillTime(EndDate) : 0;
        }

        private void CreateReport_Executed()
        {
            // Unlike RefreshCalcSettingTime, this converts both dates without the 1970 check.
            long nBeginTime = NormalCommon.DateTimeToUnixMillTime(BeginDate);
            long nEndTime = NormalCommon.DateTimeToUnixMillTime(EndDate);

            DoCreateWork(nBeginTime, nEndTime);
        }

        /// <summary>
        /// 检查是否设置
        /// </summary>
        private void CheckSetting()
        {
            //配置信息
            if (CalcSetting != null)
            {
                // A setting already supplied is kept. Only when none exists are the global report
                // defaults converted with ToNative. CreateReport calls this on the worker thread.
                return;
            }

            CalcSetting = BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ReportCalcSetting.ToNative();
        }

        /// <summary>
        /// 刷新资金数据
        /// </summary>
        public void RefreshCapital()
        {
            int nValidGroupCount;
            // Computes capital over all data sources with the current weights. InitCapitalByW
            // divides it by 10,000 for display and its setter multiplies it back into dMaxCash.
            double initialCapital = PortfolioReportViewModel.GetCapical(nativeReportCombo, listSrcID, CalcSetting.weightSetting, out nValidGroupCount);
            InitCapitalByW = initialCapital / 10000.0;
        }

        /// <summary>
        /// 批量重置组合中单据的资金(乘以mul)
        /// 1、总的按照比重放大
        /// 2、单个的放大相同倍数
        /// </summary>
        /// <param name="mul"></param>
        public void ChangeReportsCapital(double mul)
        {
            // Scales capital once per unit group. The first ID's group key stands for the group,
            // and groups with no IDs or a failed key lookup are skipped. groupKey starts null and
            // is reused across iterations through ref.
            CheckMapUnitIDs();

            NativeGroupKey groupKey = null;

            foreach (var kp in m_mapUnitIDs)
            {
                if (0 == kp.Value.Count || !nativeReportCombo.GetDataSrcGroupKey(kp.Value[0], ref groupKey).Succcess)
                    continue;

                nativeReportCombo.SetDataSrcCapitalRatio(groupKey, mul);
            }
        }

        protected virtual IDialogService DialogService
        {
            get { return this.GetService<IDialogService>(); }
        }

        /// <summary>
        /// 为单位构造单位集合
        /// </summary>
        private void CheckMapUnitIDs()
        {
            // Built lazily once per instance from listSrcID. IDs whose group key lookup fails are
            // left out.
            if (m_mapUnitIDs != null)
                return;

            m_mapUnitIDs = new Dictionary<string, List<int>>();

            // The same NativeGroupKey object is passed by ref on every iteration and refilled for
            // each ID.
            NativeGroupKey groupKey = new NativeGroupKey();
            List<int> listID = null;

            foreach (var id in listSrcID)
            {
                if (!nativeReportCombo.GetDataSrcGroupKey(id, ref groupKey).Succcess)
                    continue;

                // Groups IDs by the name from UnitNameBaseModel.GetFileName. IDs 4 and 7 whose
                // keys give the same name end up as one entry holding [4, 7].
                string gun = UnitNameBaseModel.GetFileName(groupKey);

                if (!m_mapUnitIDs.TryGetValue(gun, out listID))
                {
                    m_mapUnitIDs.Add(gun, listID = new List<int>());
                }

                listID.Add(id);
            }
        }

        /// <summary>
        /// 弹出权重设置窗口
        /// </summary>
        private void SetWeight_Executed()
        {
            // Builds a weight setting for the current date range for the dialog's preview
            // callback. CalcSetting changes only after the dialog returns OK.
            CheckMapUnitIDs();

            ReportWeightSettingUC uc = new ReportWeightSettingUC();
            ReportWeightSettingViewModel vmodel = uc.ViewModel;

            vmodel.WeightType = CalcSetting.weightSetting.eWeighType;

            NativeWeightSetting nativeWeightSetting = new NativeWeightSetting
            {
                nBeginTime = NormalCommon.DateTimeToUnixMillTime(BeginDate),
                nEndTime = NormalCommon.DateTimeToUnixMillTime(EndDate),
            };

            vmodel.Initialize(CalcSetting.weightSetting.mapSrcWeight, InitCapitalByW, (map, isOrginal) =>
            {
                // The callback receives a weight map and isOrginal. isOrginal selects no
                // weighting; otherwise the dialog's chosen weight type is used.
                nativeWeightSetting.mapSrcWeight = map;

                if (isOrginal)
                    nativeWeightSetting.eWeighType = NativeWeighType.eNotWeigh;
                else
                {
                    nativeWeightSetting.eWeighType = vmodel.WeightType;
                }
                List<int> listDataSrcs = new List<int>();
                // A map with more than one entry uses every data source. Exactly one entry uses
                // only that unit's IDs from m_mapUnitIDs. An empty map gives an empty list.
                if (map.Count > 1)
                {
                    listDataSrcs.AddRange(listSrcID);
                }
                else if (map.Count == 1)
                {
                    string gun = UnitNameBaseModel.GetFileName(map.First().Key);

                    List<int> listTmp;
                    if (m_mapUnitIDs.TryGetValue(gun, out listTmp))
                    {
                        listDataSrcs.AddRange(listTmp);
                    }
                }

                // Dynamic weighting with one selected unit but several weight rows uses the
                // dialog's full weight dictionary instead of the single-entry map.
                if (nativeWeightSetting.eWeighType == NativeWeighType.eDynamicWeigh)
                {
                    if (map.Count == 1 && vmodel.WeightInfo.Count > 1)
                    {
                        nativeWeightSetting.mapSrcWeight = vmodel.WeightDictionary;
                    }
                }

                int validGroupCount;
                double initialCapital = PortfolioReportViewModel.GetCapical(nativeReportCombo, listDataSrcs, nativeWeightSetting, out validGroupCount);

                // Returned in units of 10,000 to match InitCapitalByW.
                return initialCapital / 10000.0;
            });

            FormOptions options;
            options = new FormOptions(vmodel.Title as string)
            {
                Owner = null,
                FormSize = uc.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
            };

            // Any result other than OK leaves CalcSetting untouched.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, options) != DialogResult.OK)
                return;

            CalcSetting.weightSetting.mapSrcWeight = vmodel.WeightDictionary;
            CalcSetting.weightSetting.eWeighType = vmodel.WeightType;
            // For optimization results the capital is kept, not replaced by the dialog total.
            if (!IsOptimizeResult)
            {
                InitCapitalByW = vmodel.TotalCapital;
            }
        }

        private void SaveAsDefault_Executed()
        {
            // Copies the current calculation setting into the global trade settings, then persists
            // them.
            SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ReportCalcSetting.CopyFrom(CalcSetting, true, false);
            SysGlobals.SaveSysTradeSettings();

            ClientMessage.ShowMessage("设为默认", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Info, "报告设置保存为默认成功");
        }
        #endregion

        #region private methods

        void CreateReport_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Shared by both success paths. When zip data is enabled, running info moves to the
            // PDF stage, and the merged report goes to ReportResultAction.
            Action setFinishedData = () =>
            {
                LoadStatusInfo = "加载数据完成";
                if (checkReportInfo() && PatternReportInfo.EnableZipData)
                {
                    PatternReportInfo.RunningInfo = "生成pdf报告...";
                }
                if (ReportResultAction != null) { ReportResultAction(detailRptData.PerformData); }
            };

            // If the view has already closed, this completion performs the release and the result
            // is ignored. A tracked report is marked as cancelled.
            if (CheckDisposeInstance())
            {
                if (checkReportInfo())
                {
                    PatternReportInfo.ErrorMsg = "策略报告取消生成";
                }
                return;
            }

            // Result shapes: a three-item List<long> is a full report [begin, end, equity flag];
            // true is a finished base-only run; anything else, false or null, is a failure.
            List<long> endTimes = e.Result as List<long>;
            if (endTimes == null || endTimes.Count < 3)
            {
                if (e.Result is bool && true == (bool)e.Result)
                {
                    setFinishedData();
                }
                else
                {
                    if (checkReportInfo())
                    {
                        PatternReportInfo.ErrorMsg = "详细报告加载数据失败";
                    }
                    LoadStatusInfo = "加载数据失败";
                }
            }
            else
            {
                // Shows the report's actual range. Dates before 1970 are clamped to 1 Jan 1970.
                this.BeginDate = NormalCommon.UnixMillTimeToDateTime(endTimes[0]);
                this.EndDate = NormalCommon.UnixMillTimeToDateTime(endTimes[1]);
                if (BeginDate.Year < 1970) { BeginDate = new DateTime(1970, 1, 1); }
                if (EndDate.Year < 1970) { EndDate = new DateTime(1970, 1, 1); }
                setFinishedData();

                // Here the third item is the equity flag, not the only-base flag it was in the
                // worker argument.
                CheckResetIsEquityReport(endTimes[2] != 0);
            }
            // Cleared last, so trade review and CanCreate stay blocked until the result has been
            // applied.
            m_bCreating = false;
        }

        /// <summary>
        /// 获取最终生成的测试报告后续操作
        /// </summary>
        public Action<CNativePerformReport> ReportResultAction { get; set; }

        void CreateWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            DetailRptProgressEventArgs args = e.UserState as DetailRptProgressEventArgs;
            if (args == null) { return; }
            // Progress is a fraction. At or above 1, within 1e-6, a generating-results message is
            // shown; otherwise a percentage, so 0.4567 shows as 45.67 percent.
            if (args.Progress > 1 || NormalCommon.IsZero(1 - args.Progress, 1e-06))
            {
                LoadStatusInfo = "正在生成结果...";
            }
            else
            {
                LoadStatusInfo = string.Format("报告生成进度：{0:P2}", args.Progress);
            }
        }

        void CreateReport_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument must be [begin, end, onlyBase]. Anything shorter yields false, which
            // completion treats as failure.
            List<long> endTimes = e.Argument as List<long>;
            if (endTimes == null || endTimes.Count < 3)
            {
                e.Result = false;
                return;
            }

            long nBeginTime = endTimes[0];
            long nEndTime = endTimes[1];
            bool bOnlyBaseData = endTimes[2] != 0;
            bool isEquityReport = false;
            if (bOnlyBaseData)
            {
                // Base-only runs skip native generation. Completion then runs setFinishedData
                // without touching dates, and PerformData is whatever the last full run left.
                e.Result = true;
            }
            else
            {
                // CreateReport may replace the times with the report's real range. They are
                // returned so completion can show them.
                if (CreateReport(ref nBeginTime, ref nEndTime, ref isEquityReport))
                {
                    e.Result = new List<long>() { nBeginTime, nEndTime, (isEquityReport ? 1 : 0) };
                }
                else
                {
                    e.Result = null;
                }
            }
        }

        /// <summary>
        /// 触发加载数据
        /// </summary>
        /// <param name="nBeginTime"></param>
        /// <param name="nEndTime"></param>
        public void DoCreateWork(long nBeginTime, long nEndTime, long bOnlyChartBase = 0)
        {
            //创建报告
            if (CalcSetting.weightSetting.eWeighType != NativeWeighType.eStaticWeigh)
            {
                // Every run forces static weighting, so a dynamic type chosen in SetWeight is
                // replaced before generation starts.
                CalcSetting.weightSetting.eWeighType = NativeWeighType.eStaticWeigh;
            }
            m_bCreating = true;
            LoadStatusInfo = "正在加载数据……";
            // RunWorkerAsync throws InvalidOperationException while the worker is busy. CanCreate
            // reports false while m_bCreating is set.
            m_CreateWorker.RunWorkerAsync(new List<long>() { nBeginTime, nEndTime, bOnlyChartBase });
        }

        bool CreateReport(ref long nBeginTime, ref long nEndTime, ref bool isEquityReport)
        {
            // Runs on the worker thread.
            CheckSetting();

            // Flag 16 for combined maximum capital, 8 for single.
            CalcSetting.eReportFlag = IsTotalCapital ? 16 : 8;      // 最大投入资金类型

            // Earlier performance reports are disposed and all holders emptied, so callbacks from
            // this run fill clean collections. The review folder is reset for the new report.
            detailRptData.DisposePerformDatas();
            detailRptData.Clear();
            m_strTradeReviewPath = string.Empty;

            CalcSetting.weightSetting.nBeginTime = nBeginTime;
            CalcSetting.weightSetting.nEndTime = nEndTime;

            // 调用新接口
            NativeError error = nativeReportCombo?.StartGenerate(listSrcID, CalcSetting, detailRptSpi);

            // A null nativeReportCombo gives a null error, which counts as failure.
            if (error != null && error.Succcess)
            {
                // Merges the child reports collected by the callbacks. With exactly one child,
                // that child is used directly.
                detailRptData.CreatePerformData(CalcSetting, true);
                isEquityReport = detailRptData.PerformData.isEquityStyle();

                // If the report has no range, the requested times are returned unchanged.
                BeginEndTime beginEndTime = detailRptData.PerformData.getBeginEndTime();
                if (beginEndTime != null)
                {
                    nBeginTime = beginEndTime.nBeginTime;
                    nEndTime = beginEndTime.nEndTime;
                }
            }
            return error != null && error.Succcess;
        }

        /// <summary>
        /// 检查是否可以Dispose
        /// </summary>
        bool CheckDisposeInstance()
        {
            // Acts only after close and while the worker is idle. Both OnDestroy and the
            // completion handler call it, so whichever runs with the worker idle performs the
            // release. The field is nulled first, so CanCreate and other paths see no engine.
            if (m_bClosed && !m_CreateWorker.IsBusy)
            {
                Logger.Info(string.Format("{0}({1}) Dispose Start......", FixedTitle, SeqNo));

                CNativeReportCombo reportInstance = this.nativeReportCombo;
                this.nativeReportCombo = null;
                if (reportInstance != null)
                {
                    // The Stop call depends on which load was running: batch optimize by m_ActID,
                    // or the parameter optimization still held in m_nativeArgOptimize.
                    if (m_isActIdFlag == 1)
                    {
                        //释放批量优化队列时强制停止尚未释放的测试
                        var nativeMultiArgOptimize = ServiceLocator.Current.GetInstance<IBatchOptimizeService>().NativeMultiArgOptimize;
                        reportInstance.Stop(nativeMultiArgOptimize, m_ActID);
                    }
                    else if (m_isActIdFlag == 2)
                    {
                        if (m_nativeArgOptimize != null)
                        {
                            //释放批量优化队列时强制停止尚未释放的测试
                            reportInstance.Stop(new List<CNativeArgOptimize>() { m_nativeArgOptimize }, m_ActID);
                        }
                    }

                    // 如果是创建方，native进行释放；非创建方触发释放操作
                    if (m_IsCreartOwer)
                    {
                        // An owned engine is cleared and disposed on the thread pool. For a
                        // borrowed one, OnCloseAction notifies the owner, and GC.Collect runs only
                        // when that action is set.
                        Task.Run(() =>
                        {
                            //如果有层报告则清理，没有则不处理
                            reportInstance.ClearDataSrc();

                            reportInstance.Dispose();
                            reportInstance = null;

                            GC.Collect();
                        });
                    }
                    else
                    {
                        if (OnCloseAction != null)
                        {
                            OnCloseAction();
                            GC.Collect();
                        }
                    }
                }

                // Report data is released in the background too, and the spi is unhooked so it
                // raises nothing into this instance.
                Task.Run(() =>
                {
                    if (detailRptData.PerformData != null)
                    {
                        detailRptData.DisposePerformDatas();
                    }
                    detailRptData.Clear();
                    detailRptData = null;

                    //解关联
                    detailRptSpi.Progress -= DetailRptSpi_Progress;
                    detailRptSpi = null;
                });

                Logger.Info(string.Format("{0}({1}) Dispose End", FixedTitle, SeqNo));
                // True tells the completion handler to skip result processing.
                return true;
            }
            return false;
        }

        #endregion

        #region IDocumentConent
        public object Title
        {
            get { return (FixedTitle); }
        }
        public IDocumentOwner DocumentOwner { get; set; }

        public void OnClose(CancelEventArgs e)
        {
        }

        public void OnDestroy()
        {
            Logger.Info("StrategyDetailViewModel Destroy Start");
            try
            {
                // Invoked at most once; it is cleared after the call.
                if (ReleaseAction != null)
                {
                    ReleaseAction();
                    ReleaseAction = null;
                }
                // Set before the busy check, so a running worker's completion also goes through
                // CheckDisposeInstance and releases.
                m_bClosed = true;

                if (m_CreateWorker.IsBusy)
                {
                    // Asks the native engine to stop the running generation. The release then
                    // waits for the worker's completion.
                    nativeReportCombo?.StopGenerate(listSrcID);
                }

                //报告在测试过程中关闭会发生提示线程退出问题，
                //需等到后台任务异步结束再进行析构操作
                CheckDisposeInstance();
            }
            catch
            {

            }
            Logger.Info("StrategyDetailViewModel Destroy End");
        }
        #endregion

        #region other internal class

        /// <summary>
        /// Native callback sink. Progress becomes the Progress event, merge-summary progress goes
        /// to MergeSummaryProgressAction, and outline and performance reports are stored in
        /// RptData.
        /// </summary>
        public class DetailRptSpi : CNativeReportComboSpi
        {
            public DetailRptSpi(DetailRptData detailRptData)
            {
                RptData = detailRptData;
            }

            public event EventHandler<DetailRptProgressEventArgs> Progress;
            public Action<double> MergeSummaryProgressAction { get; set; }

            public DetailRptData RptData { get; private set; }

            public static bool IsTotalGroup(NativeGroupKey groupKey)
            {
                // && binds tighter than ||, so the test is a null key or both names empty.
                return groupKey == null || string.IsNullOrEmpty(groupKey.group_name) && string.IsNullOrEmpty(groupKey.unit_name);
            }

            public override void onReportProgress(NativeGroupKey groupKey, double progress)
            {
                DetailRptProgressEventArgs evArgs = new DetailRptProgressEventArgs();
                evArgs.GroupKey = groupKey;
                evArgs.Progress = progress;
                Progress?.Invoke(this, evArgs);
            }

            /// <summary>
            /// 汇总区域
            /// </summary>
            public override void onMergeSummaryProgress(double progress)
            {
                MergeSummaryProgressAction?.Invoke(progress);
            }

            /// <summary>
            /// 账户概要数据
            /// </summary>
            /// <param name="report"></param>
            public override void onOutLineReport(NativeGroupKey groupKey, NativeOutlineReport report)
            {
                // An outline whose key has empty group and unit names becomes TotalReport; the
                // rest go into the bag.
                RptData.Add(groupKey, report);
            }

            public override void onOutLineReport(int unitId, NativeOutlineReport report)
            {
                // Per-unit outlines are stored by ID in the layer map, and a repeated ID
                // overwrites the earlier one.
                RptData.Add(unitId, report);
            }

            /// <summary>
            /// 绩效报告数据
            /// </summary>
            /// <param name="report"></param>
            public override void onPerformReport(NativeGroupKey grpKey, CNativePerformReport report)
            {
                RptData.Add(grpKey, report);
            }
        }

        /// <summary>
        /// Holds the report parts from one generation run. Performance report writes and snapshots
        /// go through a lock on htPerformReport.
        /// </summary>
        public class DetailRptData
        {
            /// <summary>
            /// 单位账户概要
            /// </summary>
            public ConcurrentBag<NativeOutlineReport> lsOutlineReport = new ConcurrentBag<NativeOutlineReport>();

            /// <summary>
            /// 层概要
            /// </summary>
            public Dictionary<int, NativeOutlineReport> htLayerOutlineReport = new Dictionary<int, NativeOutlineReport>();

            /// <summary>
            /// 总账户概要
            /// </summary>
            public NativeOutlineReport TotalReport { get; private set; }


            /// <summary>
            /// 绩效报告列表
            /// </summary>
            public Dictionary<NativeGroupKey, CNativePerformReport> htPerformReport = new Dictionary<NativeGroupKey, CNativePerformReport>();

            /// <summary>
            /// 系统配置列表
            /// </summary>
            public List<NativeSysSetting> ListSysSetting { get; set; } = new List<NativeSysSetting>();

            /// <summary>
            /// PerformData is dropped here without being disposed, which is why CreateReport calls
            /// DisposePerformDatas first.
            /// </summary>
            public void Clear()
            {
                //清理所有列表
                ListSysSetting.Clear();
                lsOutlineReport = new ConcurrentBag<NativeOutlineReport>();

                TotalReport = null;

                htLayerOutlineReport.Clear();
                htPerformReport.Clear();

                PerformData = null;
            }

            public void Add(NativeGroupKey groupKey, NativeOutlineReport outlineReport)
            {
                // A null key or empty group and unit names marks the total outline.
                if (string.IsNullOrEmpty(groupKey?.group_name) && string.IsNullOrEmpty(groupKey?.unit_name))
                {
                    TotalReport = outlineReport;
                }
                else
                {
                    lsOutlineReport.Add(outlineReport);
                }
            }

            public void Add(int layerID, NativeOutlineReport outlineReport)
            {
                lock (htLayerOutlineReport)
                {
                    htLayerOutlineReport[layerID] = outlineReport;
                }
            }

            public void Add(NativeGroupKey groupKey, CNativePerformReport report)
            {
                // Total-group performance reports are discarded. PerformData is later built from
                // the unit reports in CreatePerformData.
                if (string.IsNullOrEmpty(groupKey?.group_name) && string.IsNullOrEmpty(groupKey?.unit_name))
                {
                    //没用
                    return;
                }

                lock (htPerformReport)
                {
                    htPerformReport[groupKey] = report;
                }
            }

            /// <summary>
            /// 释放绩效报告，码表留着
            /// </summary>
            public void DisposePerformDatas()
            {
                try
                {
                    int nDipose = 0;

                    // The snapshot is taken under the lock before clearing. PerformData is removed
                    // from it, so when it is itself one of the children (the single-unit case) it
                    // is not disposed twice.
                    var childReports = GetChildReports();

                    // 先清空，已清空的不再影响
                    htPerformReport.Clear();

                    if (PerformData != null)
                    {
                        childReports.Remove(PerformData);
                        PerformData.Dispose();
                        PerformData = null;
                        ++nDipose;
                    }

                    foreach (var report in childReports)
                    {
                        report.Dispose();
                        ++nDipose;
                    }

                    // Only logs when something was disposed.
                    if (nDipose > 0)
                    {
                        Logger.Info(string.Format("DetailRptData.DisposePerformDatas Count {0}", nDipose));
                    }
                }
                catch
                {

                }
            }

            List<CNativePerformReport> GetChildReports()
            {
                //锁定其它线程操作
                List<CNativePerformReport> lsReports = null;
                // Copies the values under the same lock used by Add, so callers iterate a stable
                // list.
                lock (htPerformReport)
                {
                    lsReports = htPerformReport.Values.ToList();
                }
                return lsReports;
            }

            /// <summary>
            /// 创建报告
            /// </summary>
            /// <param name="setting"></param>
            /// <param name="bUnitCreate">是否单位创建需要检查单位为1的情况</param>
            public void CreatePerformData(NativeCalcSetting setting, bool bUnitCreate)
            {
                // With bUnitCreate and one child, that child becomes PerformData. With three
                // children, a new combined report is built and calcReport computes it.
                var datas = GetChildReports();

                if (bUnitCreate && datas.Count == 1)
                {
                    PerformData = datas.First();
                    return;
                }

                PerformData = new CNativePerformReport(datas, setting);
                PerformData.calcReport();
            }

            public CNativePerformReport PerformData { get; set; }

            public NativeCodeID GetCurrentCodeID(CNativePerformReport report)
            {
                return new NativeCodeID();
            }

            public static List<NativeNetValue> GetBenchNetValueList(CNativePerformReport report, NativeCodeID codeID)
            {
                return new List<NativeNetValue>();
            }
        }

        public class DetailRptProgressEventArgs : EventArgs
        {
            public DetailRptProgressEventArgs()
            {
                // GroupKey stays null, which IsTotalGroup treats as the total group.
                Progress = 0;
            }
            public DetailRptProgressEventArgs(NativeGroupKey groupKey, double progress)
            {
                GroupKey = groupKey;
                Progress = progress;
            }
            public NativeGroupKey GroupKey { get; set; }
            public double Progress { get; set; }
        }

        #endregion
    }
}
