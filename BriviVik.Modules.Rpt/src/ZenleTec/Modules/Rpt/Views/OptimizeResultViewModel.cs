/**
 * 参数优化报告
 **/
using DevExpress.Data;
using DevExpress.Mvvm;
using DevExpress.XtraBars;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using LanroVik;
using BriviVik.Common;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.View;
using BriviVik.Modules.Common.View.Common;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.StrategyResearch;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.KChart;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.Model.NativeSpi;
using CyvaNix.Log;

namespace ZenleTec.Modules.Rpt.Views
{
    // 优化结果界面
    // eReportType == Normal，参数优化；eReportType == SameCombination， 相同品种的参数优化；eReportType = CrossCombination，不同品种的参数优化
    [Export(typeof(OptimizeResultViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class OptimizeResultViewModel : TBViewModel, IDocumentContent
    {
        /// <summary>优化对象</summary>
        private ZenleTec.Modules.Entities.Rpt.COptimizeRptViewInfo m_OptimizeRptViewInfo;
        /// <summary>
        /// Arguments of the optimization task this report shows. Every Init overload except the
        /// portfolio one assigns it, and the portfolio Init sets it to null.
        /// OpenOptimizeRpts_Executed swaps it for the task picked in its dialog once the new rows
        /// are loaded. Most apply, export, summary and detail paths dereference it.
        /// </summary>
        private COptimizeRptArgs m_OptimizeRptArgs;
        /// <summary>
        /// Last summary list handed to CreateTreeListDatas. CheckRefreshDatasByUI reads a non-null
        /// value here, or in m_lsOptimizeReports, as rows that have not yet reached the grid. It
        /// sets both to null after copying, so a second call without new data returns false.
        /// </summary>
        private List<torsafen.NativeSummaryReport> m_lsReportDatas;
        /// <summary>
        /// Portfolio counterpart of m_lsReportDatas. The NativePosOptimizeReport overload of
        /// CreateTreeListDatas sets it, and CheckRefreshDatasByUI clears it the same way.
        /// </summary>
        private List<torsafen.NativePosOptimizeReport> m_lsOptimizeReports;
        /// <summary>
        /// Native optimizer created only by the strategy-research Init, which registers
        /// m_ArgOptimizeSpi on it. In every other mode it stays null, so Cancel_Executed returns at
        /// once there. CheckDisposeInstance detaches it from this field before disposing it on a
        /// background task.
        /// </summary>
        private torsafen.CNativeArgOptimize m_NativeArgOptimize;                                                               /**创建交易优化服务*/
        /// <summary>
        /// Runs Optimize_DoWork. It is created only by the strategy-research Init, so the null
        /// checks in OnDestroy and CheckDisposeInstance treat the other modes as having no
        /// optimization running.
        /// </summary>
        private BackgroundWorker m_Worker = null;
        /// <summary>
        /// Optimize setting for this report. It supplies the target, strategy code, ShowNum, thread
        /// count and the sliding flag. Most Init overloads build it with the COptimizeSetting
        /// constructor, and the portfolio Init sets it to null.
        /// </summary>
        private COptimizeSetting m_optimizeSetting = null;
        /// <summary>
        /// K-line chart that the strategy-research optimization was started from. CheckApplyToChart
        /// writes parameters into it, and ApplyUnitChart_Executed skips it while walking the other
        /// matched charts.
        /// </summary>
        private IKChartGraphInstance m_kChartGraphInstance;
        /// <summary>
        /// Receives the output of CNativeReportCombo.StartGenerate through detailRptSpi.
        /// CalculateWorker_DoWork clears it before each run and reads TotalReport from it
        /// afterwards.
        /// </summary>
        private StrategyDetailViewModel.DetailRptData detailRptData = new StrategyDetailViewModel.DetailRptData();
        /// <summary>
        /// Bound to detailRptData in the constructor. Its Progress event feeds
        /// DetailRptSpi_Progress, which reports progress for the total group only.
        /// </summary>
        private StrategyDetailViewModel.DetailRptSpi detailRptSpi;
        private IBatchOptimizeService m_service;
        private IStrategyResearchService m_StrategyResearchService;
        /// <summary>
        /// Native key of this task's group. When CalcSetting has no GroupMulItems, detail reports
        /// weight this single key with 1, and the summary worker adds a multiplier item for it. It
        /// is null in portfolio mode.
        /// </summary>
        private torsafen.NativeGroupKey m_nativeGroupKey;
        /// <summary>
        /// In portfolio mode ShowDetailRpt calls this with the row and CalcSettingBackup instead of
        /// opening a detail document itself.
        /// </summary>
        private Action<CArgOptimalData, ReportCalcSetting> PortfolioStrategyProfitAction;
        /// <summary>当前应用的最佳参数</summary>
        private CArgOptimalData m_bestParamData;
        /// <summary>
        /// Backing field of m_isActIdUsing, whose setter also writes a log line on every change.
        /// </summary>
        private bool actIdIsUsing;
        /// <summary>多选汇总计算</summary>
        private BackgroundWorker m_CalSummaryWorker;
        /// <summary>
        /// Created by the first summary run and reused by later ones. Detail views for the summary
        /// row are initialised from it, and clearTotalData resets the total row only once it
        /// exists.
        /// </summary>
        private torsafen.CNativeReportCombo nativeReportCombo;
        /// <summary>
        /// Set by OnDestroy. CheckDisposeInstance releases native objects only once this is true
        /// and no worker or opened detail view still needs them.
        /// </summary>
        private bool m_bClosed;
        /// <summary>
        /// Count of detail documents opened with CloseOpenedReport as their close callback.
        /// ShowDetailRpt and ShowSlidingDetailRpt raise it when they set that callback, and
        /// CloseOpenedReport lowers it. Disposal waits until it is below 1.
        /// </summary>
        private int m_nOpenedReportCount;
        /// <summary>原始的优化结果</summary>
        private List<CArgOptimalData> m_OrignalRptList = new List<CArgOptimalData>();
        /// <summary>
        /// Receives native optimizer callbacks. The constructor wires its delegates and events, and
        /// CheckDisposeInstance unhooks them and sets the field to null.
        /// </summary>
        private ArgOptimizeSpi m_ArgOptimizeSpi = new ArgOptimizeSpi();
        /// <summary>
        /// Forwards combination-report progress to OnCombineOptProgress. It is passed to every
        /// Generate*Report call in CreateReportWork.
        /// </summary>
        private CombinationReportSpi m_CombinationReportSpi = new CombinationReportSpi();
        /// <summary>
        /// Runs CreateReportWork with a two-element List&lt;long&gt; holding the begin and end
        /// times in Unix milliseconds. BackgroundWorker throws InvalidOperationException when
        /// RunWorkerAsync is called while busy, so a new generation can start only after the
        /// previous one has completed.
        /// </summary>
        private BackgroundWorker m_CreateWorker = new BackgroundWorker();
        /// <summary>
        /// Id of the report generation in progress, taken from GenUniqueID in CreateReportWork; it
        /// is -1 when idle. OnDestroy passes it to StopSummary or Stop so the native side can
        /// abandon that generation.
        /// </summary>
        private int m_ActID = -1;
        /// <summary>
        /// Optimizer objects fed to a chart-source combination generation. They are kept so
        /// OnDestroy can stop exactly those, and the list is reset to empty when the generation
        /// completes.
        /// </summary>
        private List<torsafen.CNativeArgOptimize> m_lsNativeCreating = new List<torsafen.CNativeArgOptimize>();

        /// <summary>
        /// Display precision for optimized parameter values. It is 3 unless the portfolio Init
        /// passes another digit.
        /// </summary>
        public uint OptimizeColDigit { get; set; } = 3;

        public OptimizeResultViewModel()
        {
            // detailRptData is wrapped in the spi before any summary can start, because
            // CalculateWorker_DoWork passes detailRptSpi to StartGenerate.
            detailRptSpi = new StrategyDetailViewModel.DetailRptSpi(detailRptData);
            detailRptSpi.Progress += DetailRptSpi_Progress;

            // Both services are resolved once through the service locator and kept for the life of
            // the view model.
            m_service = ServiceLocator.Current.GetInstance<IBatchOptimizeService>();
            m_StrategyResearchService = ServiceLocator.Current.GetInstance<IStrategyResearchService>();
            this.InitSelectRow = -1;
            this.FixedTitle = "参数优化报告";
            // A fresh GUID per instance. The dispose log lines include it so several open reports
            // can be told apart.
            this.SeqNo = System.Guid.NewGuid().ToString();
            OptimizeColumns = new List<KeyValuePair<string, string>>();
            this.StartParams = new List<string>();
            this.ExTargetColumns = new List<KeyValuePair<string, string>>();
            this.ExTargets = new List<string>();
            // The grid collection starts with one blank CArgOptimalData row. The first
            // CheckRefreshDatasByUI call clears it and copies in the real rows.
            CombiRptList = new ObservableCollection<CArgOptimalData>();
            CombiRptList.Add(new CArgOptimalData());

            // DevExpress RealTimeSource over CombiRptList. Grid rows reach the command handlers as
            // RealTimeProxyForObject, which is why GetDataByObject finds rows by their Seq value.
            Datas = new RealTimeSource() { DataSource = CombiRptList };
            IsEditable = true;
            CalcSetting = new ReportCalcSetting();
            // Static weighting is the default. Only the weight dialog or the merge in
            // CheckSetCalcSetting changes it afterwards.
            CalcSetting.eWeighType = torsafen.NativeWeighType.eStaticWeigh;
            this.MapSettingVisible = false;
            // The weight button stays hidden unless the combination Init shows it.
            SetWeightVisibility = BarItemVisibility.Never;

            CalcSettingBackup = new ReportCalcSetting();
            LBeginTime = 0;
            LEndTime = 0;
            eReportType = EReportType.Normal;
            RptResultVisibility = false;
            ProcessVisibility = true;
            BarChartVisibility = false;
            LineChartVisibility = false;
            AreaChartVisibility = false;
            ChartVisibility = false;

            // Start on the progress panel. Every Init overload except the strategy-research one
            // switches to the result table immediately.
            SetRptDisplayleItem(ERptDisplayleItem.RptProcess);

            // The status delegate updates progress and marks the task finished, and the result
            // delegate builds the rows. The two events record the bar count and changed layer
            // settings.
            m_ArgOptimizeSpi.ArgOptimizeStatusDelegate = this.OnCurrentOptimizeStatus;                         /**指定一个生成交易优化信息的事件接收者**代理事件*/
            m_ArgOptimizeSpi.OptimizeDataLayerNotify += OnOptimizeDataLayerNotify;     /**指定一个生成优化数据层信息的事件接收者*/
            m_ArgOptimizeSpi.OptimizeLayerSettingNotify += OnOptimizeLayerSettingNotify; /**指定一个优化数据层变化信息的事件接收者*/
            m_ArgOptimizeSpi.OptimizedResultDelegate = this.OnOptimizedResultDelegate;                        /**指定一个生成优化参数信息的事件接收者**代理事件*/

            // Progress values below zero come from the data-loading stage and the others from
            // report generation; OnCombineOptProgress labels them differently.
            m_CombinationReportSpi.OnProgressAction = OnCombineOptProgress;

            #region 命令
            // Commands bound by the view. Handlers that take an object receive either a grid row
            // proxy or a list of selected rows.
            this.OpenOptimizeReportCommand = new DelegateCommand(this.OpenOptimizeRpts_Executed);
            this.SaveCommand = new DelegateCommand(this.Save_Executed);
            this.SetWeightCommand = new DelegateCommand(this.SetWeight_Executed);
            this.SaveAsDefaultCommand = new DelegateCommand(this.SaveAsDefault_Executed);
            this.CreateReportCommand = new DelegateCommand(this.CreateReport_Executed);
            this.ApplyCommand = new DelegateCommand<object>(this.Apply_Executed);
            this.ApplyUnitChartCommand = new DelegateCommand<object>(this.ApplyUnitChart_Executed);
            this.ExportTradeUnitCommand = new DelegateCommand<object>(ExportTradeUnit_Executed);
            // ProfitTest_CanExecuted returns true in every case, so each handler checks
            // IsEnableSetting itself.
            this.StrategyProfitRptCommand = new DelegateCommand<object>(this.StrategyProfitRpt_Executed, this.ProfitTest_CanExecuted);
            this.MultiProfitRptCommand = new DelegateCommand<object>(this.MultiProfitRpt_Executed);
            this.MultiDetailProfitRptCommand = new DelegateCommand<object>(this.MultiDetailProfitRpt_Executed);
            this.ProgramFilterCommand = new DelegateCommand(this.ProgramFilter_Executed);
            this.ClearCommand = new DelegateCommand(this.Clear_Executed);
            this.CloseCommand = new DelegateCommand(this.Close_Executed);
            this.CancelCommand = new DelegateCommand(this.Cancel_Executed);
            // Double-clicking a row runs the same handler as the single-row profit report command.
            this.MouseDoubleClickCommand = new DelegateCommand<object>(this.StrategyProfitRpt_Executed, this.ProfitTest_CanExecuted);
            this.LineChartCommand = new DelegateCommand<object>(LineChart_Excuted);
            this.BarChartCommand = new DelegateCommand<object>(BarChart_Excuted);
            this.AreaChartCommand = new DelegateCommand<object>(AreaChart_Excuted);
            this.TableChartCommand = new DelegateCommand<object>(TableChart_Excuted);
            this.ExpandAllTradeUnitCommand = new DelegateCommand(this.ExpandAllTradeUnit_Executed);
            ListChartSerires = new ObservableCollection<RptChartSerires>();
            #endregion

            m_CreateWorker.WorkerReportsProgress = true;
            // Report generation runs off the UI thread. Its completion handler resets m_ActID and
            // loads the returned rows.
            m_CreateWorker.DoWork += CreateWorker_DoWork;
            m_CreateWorker.RunWorkerCompleted += CreateWorker_RunWorkerCompleted;
        }

        /// <summary>是否滑动优化结果</summary>
        public bool IsSlidingResult { get { return m_optimizeSetting.SlidingArgsSetting.IsActitive; } }
        /// <summary>是否展开</summary>
        public bool IsExpand { get; set; }
        /// <summary>展开标志</summary>
        public string ExpandImage { get { return GetProperty(() => ExpandImage); } set { SetProperty(() => ExpandImage, value); } }

        /// <summary>
        /// 展开优化单元
        /// </summary>
        private void ExpandAllTradeUnit_Executed()
        {
            // Each click flips the state kept in IsExpand and applies the new state to every
            // displayed row.
            var bIsExpand = !IsExpand;
            foreach (var d in this.CombiRptList)
            {
                // A row that already holds the target value is first set to the opposite value, so
                // its Expand setter receives a real change before the final assignment.
                if (d.Expand == bIsExpand)
                {
                    d.Expand = !bIsExpand;
                }
                d.Expand = bIsExpand;
            }
            // IsExpand is a plain property with no change notification; the visible icon is
            // updated through ExpandImage.
            IsExpand = bIsExpand;
            // 设置展开标志
            SetExpandImage(bIsExpand);
        }
        /// <summary>
        /// 设置展开标志
        /// </summary>
        /// <param name="expand">是否展开</param>
        private void SetExpandImage(bool expand)
        {
            // RptConst supplies the two icon values; true selects the expanded icon.
            if (expand)
            {
                ExpandImage = RptConst.ExpandImage;
            }
            else
            {
                ExpandImage = RptConst.CollapseImage;
            }
        }

        /// <summary>
        /// 计算
        /// 0复权 1不复权
        /// </summary>
        public int CalcType
        {
            get
            {
                // Any calc type other than eFact reads as 1, so a value stored through the
                // setter's default branch also reads back as 1.
                if (this.CalcSetting.eCalcType != torsafen.NativeReportCalcType.eFact)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                // 0 and 1 map to the two named calc types. Any other number is cast to the enum
                // unchanged.
                switch (value)
                {
                    case 0:
                        this.CalcSetting.eCalcType = torsafen.NativeReportCalcType.eFact;
                        break;
                    case 1:
                        this.CalcSetting.eCalcType = torsafen.NativeReportCalcType.eInvented;
                        break;
                    default:
                        this.CalcSetting.eCalcType = (torsafen.NativeReportCalcType)value;
                        break;
                }

                this.RaisePropertyChanged(() => CalcType);
            }
        }
        /// <summary>
        /// 初始化资金
        /// </summary>
        public double InitCapital
        {
            get
            {
                // The setting holds plain currency units, while the property shows ten-thousands:
                // a dInitCapital of 1,500,000 reads as 150.
                return this.CalcSetting.dInitCapital / 10000d;
            }
            set
            {
                this.SetProperty(() => InitCapital, value);
                // Writing 80 stores 800,000. The change notification is raised before CalcSetting
                // is updated.
                this.CalcSetting.dInitCapital = value * 10000d;
            }
        }

        /// <summary>设置当前行</summary>
        public Action<int> SetCurrentRowAction { get; set; }
        /// <summary>
        /// Invoked after a summary or sliding total replaces TotalReportData, so the view can
        /// redraw the total row.
        /// </summary>
        public Action RefreshTotalAction { get; set; }
        /// <summary>初始选择行</summary>
        public int InitSelectRow { get; set; }
        /// <summary>报告来源eReportSource</summary>
        public EReportSource eReportSource { get; set; }
        /// <summary>
        /// Normal for a single task, or SameCombination or CrossCombination when set by the
        /// combination Init. It selects the column builder, the best-row lookup, the way reports
        /// are generated and the way parameters are applied.
        /// </summary>
        public EReportType eReportType { get; set; }
        /// <summary>
        /// Settings the user is editing. CalcSettingBackup is the snapshot that produced the rows
        /// currently shown.
        /// </summary>
        public ReportCalcSetting CalcSetting { get; set; }
        /// <summary>
        /// Replaced by a copy of CalcSetting whenever rows are loaded. Detail reports, export,
        /// filtering and summaries read this snapshot, so unapplied edits in CalcSetting do not
        /// affect them.
        /// </summary>
        public ReportCalcSetting CalcSettingBackup { get; set; }
        public DateTime BeginDate { get { return GetProperty(() => BeginDate); } set { SetProperty(() => BeginDate, value); } }
        public DateTime EndDate { get { return GetProperty(() => EndDate); } set { SetProperty(() => EndDate, value); } }
        /// <summary>
        /// Unix-millisecond bounds of the shown report. UpdateFinalOptimizeReport derives BeginDate
        /// and EndDate from them, and ResetBeginEndDateByResult derives them back from those dates.
        /// </summary>
        public long LBeginTime { get; set; }
        public long LEndTime { get; set; }

        /// <summary>表格</summary>
        public List<KeyValuePair<string, string>> OptimizeColumns { get; set; }
        /// <summary>
        /// Parameter keys in column order. The form is "Strategy.Param", or the same prefixed with
        /// the unit's StrKey in cross mode, or a group file name in portfolio mode. Index n matches
        /// column dParameter{n}, and every row is built by passing this list to CArgOptimalData.
        /// </summary>
        public List<string> StartParams { get; set; }
        public List<KeyValuePair<string, string>> ExTargetColumns { get; set; }                                                   /**额外的回测指标*/
        /// <summary>
        /// Extra target names that follow the parameter columns. ResetExTargetCols trims it so
        /// parameters plus extras never exceed 100 columns.
        /// </summary>
        public List<string> ExTargets { get; set; }
        public RealTimeSource Datas { get; set; }
        /// <summary>
        /// Bound grid rows. CheckRefreshDatasByUI and Clear_Executed fill them from
        /// m_OrignalRptList, and the filter dialog fills them with its selection.
        /// </summary>
        public ObservableCollection<CArgOptimalData> CombiRptList { get; set; }
        public DelegateCommand OpenOptimizeReportCommand { get; set; }
        /// <summary>
        /// 鼠标双击
        /// </summary>
        public DelegateCommand<object> MouseDoubleClickCommand { get; set; }

        /// <summary>
        /// 工具栏button
        /// </summary>
        public DelegateCommand SaveCommand { get; set; }
        public DelegateCommand RedoCommand { get; set; }                     //重试
        public DelegateCommand SetWeightCommand { get; set; }
        public DelegateCommand SaveAsDefaultCommand { get; set; }
        public DelegateCommand CreateReportCommand { get; set; }
        public DelegateCommand<object> ApplyCommand { get; set; }
        public DelegateCommand<object> ApplyUnitChartCommand { get; set; }                                              /**应用策略单元和图表*/
        public DelegateCommand<object> ExportTradeUnitCommand { get; set; }                                             /**策略单元导出*/
        public DelegateCommand<object> StrategyProfitRptCommand { get; set; }
        public DelegateCommand<object> MultiProfitRptCommand { get; set; }
        public DelegateCommand<object> MultiDetailProfitRptCommand { get; set; }
        public DelegateCommand AutoFilterCommand { get; set; }
        public DelegateCommand ProgramFilterCommand { get; set; }
        public DelegateCommand ClearCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand CancelCommand { get; set; }
        public DelegateCommand<object> LineChartCommand { get; set; }
        public DelegateCommand<object> BarChartCommand { get; set; }
        public DelegateCommand<object> AreaChartCommand { get; set; }
        public DelegateCommand<object> TableChartCommand { get; set; }
        /// <summary>策略单元展开,折叠</summary>
        public DelegateCommand ExpandAllTradeUnitCommand { get; set; }
        /// <summary>
        /// Also returned as the document title; the portfolio Init replaces it.
        /// </summary>
        public string FixedTitle { get; private set; }
        public string SeqNo { get; private set; }
        #region 界面控件
        /// <summary>进度标题</summary>
        public string LoadStatusInfo { get { return GetProperty(() => LoadStatusInfo); } set { SetProperty(() => LoadStatusInfo, value); } }
        /// <summary>按键设置</summary>
        public bool MapSettingVisible { get { return GetProperty(() => MapSettingVisible); } set { SetProperty(() => MapSettingVisible, value); } }
        /// <summary>权重设置按钮</summary>
        public BarItemVisibility SetWeightVisibility { get { return GetProperty(() => SetWeightVisibility); } set { SetProperty(() => SetWeightVisibility, value); } }

        /// <summary>根据类型来显示（天/节点）</summary>
        public bool MultiCmdVisible
        {
            get
            {
                // Multi-selection commands appear only for single-task reports.
                return eReportType == EReportType.Normal;
            }
        }
        /// <summary>结果显示 ProgressVisibility || RptResultVisibility</summary>
        public bool RptResultVisibility { get { return GetProperty(() => RptResultVisibility); } set { SetProperty(() => RptResultVisibility, value); } }
        /// <summary>结果表格</summary>
        public bool RptTableVisible { get { return GetProperty(() => RptTableVisible); } set { SetProperty(() => RptTableVisible, value); } }
        /// <summary>进度显示</summary>
        public bool ProcessVisibility
        {
            get { return GetProperty(() => ProcessVisibility); }
            set
            {
                SetProperty(() => ProcessVisibility, value);
                // While progress is shown the settings panel is read-only. Hiding progress makes
                // it editable again.
                if (value)
                {
                    IsEditable = false;
                }
                else
                {
                    IsEditable = true;
                }
            }
        }
        /// <summary>进度窗口显示</summary>
        public bool RptProcessVisible { get { return GetProperty(() => RptProcessVisible); } set { SetProperty(() => RptProcessVisible, value); } }
        /// <summary>图表显示</summary>
        public bool RptChartVisible { get { return GetProperty(() => RptChartVisible); } set { SetProperty(() => RptChartVisible, value); } }

        private ERptDisplayleItem RptDisplayleItem { get; set; }
        /// <summary>柱状图</summary>
        public bool BarChartVisibility { get { return GetProperty(() => BarChartVisibility); } set { SetProperty(() => BarChartVisibility, value); } }
        /// <summary>折线图</summary>
        public bool LineChartVisibility { get { return GetProperty(() => LineChartVisibility); } set { SetProperty(() => LineChartVisibility, value); } }

        /// <summary>面积图</summary>
        public bool AreaChartVisibility { get { return GetProperty(() => AreaChartVisibility); } set { SetProperty(() => AreaChartVisibility, value); } }
        /// <summary>范围矩阵图</summary>
        public bool ChartVisibility { get { return GetProperty(() => ChartVisibility); } set { SetProperty(() => ChartVisibility, value); } }
        /// <summary>图表序列</summary>
        public ObservableCollection<RptChartSerires> ListChartSerires { get; set; }
        /// <summary>参数配置界面是否可编辑</summary>
        public bool IsEditable { get { return GetProperty(() => IsEditable); } set { SetProperty(() => IsEditable, value); } }
        /// <summary>参数设置界面是否可使用</summary>
        public bool IsEnableSetting { get { return GetProperty(() => IsEnableSetting); } set { SetProperty(() => IsEnableSetting, value); } }
        /// <summary>优化目标描述</summary>
        public string TargetDesc { get; set; }
        /// <summary>品种名称描述</summary>
        public string GoodsName { get { return GetProperty(() => GoodsName); } set { SetProperty(() => GoodsName, value); } }
        /// <summary>优化策略（策略代码）</summary>
        public string TacticCode { get; set; }
        /// <summary>优化范围</summary>
        public string OptimizeRange { get; set; }
        /// <summary>待优化完成百分比</summary>
        public int ProgressValue { get { return GetProperty(() => ProgressValue); } set { SetProperty(() => ProgressValue, value); } }
        /// <summary>全部参数个数</summary>
        public Int64 TotalCounters { get { return GetProperty(() => TotalCounters); } set { SetProperty(() => TotalCounters, value); } }
        /// <summary>已处理参数个数</summary>
        public Int64 ElaspedCounters { get { return GetProperty(() => ElaspedCounters); } set { SetProperty(() => ElaspedCounters, value); } }
        /// <summary>已耗时间</summary>
        public string ElaspedTimes { get { return GetProperty(() => ElaspedTimes); } set { SetProperty(() => ElaspedTimes, value); } }
        /// <summary>剩余时间</summary>
        public string LeftTimes { get { return GetProperty(() => LeftTimes); } set { SetProperty(() => LeftTimes, value); } }
        /// <summary>当前参数</summary>
        public string CurrentParams { get { return GetProperty(() => CurrentParams); } set { SetProperty(() => CurrentParams, value); } }
        /// <summary>最佳参数版</summary>
        public string BestParams { get { return GetProperty(() => BestParams); } set { SetProperty(() => BestParams, value); } }
        /// <summary>目标值</summary>
        public double TargetValue { get { return GetProperty(() => TargetValue); } set { SetProperty(() => TargetValue, value); } }
        #endregion

        /// <summary>
        /// Called with the parameter and extra column counts from before the rebuild in
        /// OpenOptimizeRpts_Executed.
        /// </summary>
        public Action<int, int> RefreshOptimizeColumns { get; set; }
        /// <summary>
        /// Invoked after CalcSettingBackup is refreshed, so the view can update its column texts.
        /// </summary>
        public Action RefreshNColTextsAction { get; set; }
        /// <summary>状态信息刷新</summary>
        public Action<string> RefreshStatuInfoAction { get; set; }
        /// <summary>汇总报告</summary>
        public COutlineRptData TotalReportData { get; set; }

        #region 初始化
        /// <summary>
        /// 参数优化报告 双击
        /// </summary>
        /// <param name="rptArgs">参数优化 运行状态中 双击打开的参数优化报告信息</param>
        public void Init(COptimizeRptArgs rptArgs)
        {
            // Used for a report opened from the batch optimization list. The task has already run,
            // so this reloads its stored summaries synchronously and goes straight to the table.
            this.eReportSource = EReportSource.BatchOptimize;
            m_workSpaceName = ModuleItemConstant.BatchOptimizeView.ModuleTitle;
            // The task's settings are copied first and the system report settings second, so for
            // any field the second call writes, the system value is the one that remains.
            this.CalcSetting.CopyFrom(rptArgs.ReportCalcSetting, false, false);
            this.CalcSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ReportCalcSetting, true, true);       //使用系统的历史配置情况
            // Weighting is forced to static after both copies, whatever either source held.
            this.CalcSetting.eWeighType = torsafen.NativeWeighType.eStaticWeigh;         //双击打开的参数优化报告加权方式
            // CopyFrom writes eCalcType directly, so the bound CalcType is notified by hand.
            this.RaisePropertyChanged(() => CalcType);
            this.m_OptimizeRptArgs = rptArgs;
            // The group key depends on the workspace name, so m_workSpaceName must be set before
            // this call.
            m_nativeGroupKey = m_OptimizeRptArgs.ConvertToNativeName(CurrentWorkSpaceName);
            m_optimizeSetting = new COptimizeSetting(rptArgs.OptimizeSetting);
            this.m_OptimizeRptViewInfo = rptArgs.ViewInfo;

            ProcessVisibility = false;
            RptResultVisibility = true;
            SetRptDisplayleItem(ERptDisplayleItem.RptResult);

            m_OptimizeRptViewInfo.ChartDesc = GoodsName = rptArgs.ViewInfo.TaskName;
            // nTarget is cast to NativeOptimizeFlag only to obtain its description text.
            TargetDesc = torsafen.CNativeEnumConvert.ConvertToDescription((torsafen.NativeOptimizeFlag)m_optimizeSetting.nTarget);
            TacticCode = m_optimizeSetting.Code;
            // Columns, StartParams and ExTargets must exist before any rows are built, because
            // CreateTreeListDatas passes StartParams and ExTargets to each CArgOptimalData.
            ResetOptimizeColumns(m_optimizeSetting);

            long lBeginTime, lEndTime;
            lBeginTime = 0;
            lEndTime = 0;
            // Both times go in as 0 and come back as the range the service reports. The query uses
            // a fresh unique id.
            List<torsafen.NativeSummaryReport> lsReportDatas = m_service.GetSummaryReports(
                            rptArgs.TaskID, CalcSetting.ToNativeReport(), ref lBeginTime, ref lEndTime, torsafen.TBNativeInit.GenUniqueID());
            // When the service returns no range, ResetBeginEndDateByResult takes it from the first
            // row. On a fresh instance the row list is still empty here, so the stored begin and
            // end of the view info are used.
            if (lBeginTime == 0 && lEndTime == 0)
                ResetBeginEndDateByResult();
            else
            {
                LBeginTime = lBeginTime;
                LEndTime = lEndTime;
            }
            // Snapshot of the settings that produced these rows.
            this.CalcSettingBackup = GetCopyCalcSetting(CalcSetting);
            RefreshNColTextsAction?.Invoke();
            // Sets the dates from LBeginTime and LEndTime, builds the rows and pushes them into
            // the grid.
            UpdateFinalOptimizeReport(lsReportDatas);
            // Settings commands become usable only once data is loaded.
            IsEnableSetting = true;
        }

        private string m_workSpaceName = string.Empty;
        /// <summary>
        /// 当前工作区名称
        /// </summary>
        public string CurrentWorkSpaceName { get { return m_workSpaceName; } }
        /// <summary>
        /// 参数优化报告 参数优化窗口打开
        /// </summary>
        /// <param name="workSpaceName">工作区</param>
        /// <param name="groupname">策略组</param>
        /// <param name="unitname">策略单元</param>
        /// <param name="goods">品种</param>
        /// <param name="tradeSolution">交易组合（优化中间参数）</param>
        /// <param name="optimizesetting">参数优化</param>
        /// <param name="reportCalcSetting">报告计算设置</param>
        /// <param name="tacticTradeSetting">策略交易设置</param>
        /// <param name="kChartGraphInstance">K线图形实例</param>
        public void Init(string workSpaceName, string groupname, string unitname, List<TradeGoodsModel> goods,
            torsafen.CNativeTradeSolution tradeSolution, COptimizeSetting optimizesetting, ReportCalcSetting reportCalcSetting,
            CTacticTradeSetting tacticTradeSetting, IKChartGraphInstance kChartGraphInstance)
        {
            // Used when an optimization is started from a chart. It builds the task arguments,
            // creates a native optimizer and runs it on m_Worker. Progress and results then arrive
            // through the spi callbacks, and Optimize_RunWorkerCompleted finishes the display.
            m_workSpaceName = workSpaceName;
            this.eReportSource = EReportSource.StrategyResearch;
            m_kChartGraphInstance = kChartGraphInstance;
            this.CalcSetting.CopyFrom(reportCalcSetting, false, false);
            this.CalcSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ReportCalcSetting, true, true);       //使用系统的历史配置情况
            this.CalcSetting.eWeighType = torsafen.NativeWeighType.eStaticWeigh;
            // The capital passed in is written last, so it overrides whatever the two copies above
            // wrote.
            this.CalcSetting.dInitCapital = reportCalcSetting.dInitCapital;
            this.RaisePropertyChanged(() => CalcType);
            TargetDesc = torsafen.CNativeEnumConvert.ConvertToDescription((torsafen.NativeOptimizeFlag)optimizesetting.nTarget);
            // A new COptimizeSetting is built from the caller's setting. The columns, the task
            // arguments and the view info all use this instance.
            this.m_optimizeSetting = new COptimizeSetting(optimizesetting);

            // This path stays on the progress panel until the worker completes.
            SetRptDisplayleItem(ERptDisplayleItem.RptProcess);

            TacticCode = optimizesetting.Code;

            ResetOptimizeColumns(m_optimizeSetting);

            #region 报告参数
            // tradeSolution is stored in the arguments and is also handed to the native optimizer
            // below.
            m_OptimizeRptArgs = new COptimizeRptArgs(groupname, unitname, goods, tradeSolution, m_optimizeSetting, reportCalcSetting, tacticTradeSetting);
            m_nativeGroupKey = m_OptimizeRptArgs.ConvertToNativeName(CurrentWorkSpaceName);
            // CreateViewInfo resets the progress fields of m_OptimizeRptArgs.ViewInfo and reads
            // m_optimizeSetting.nTarget, so both fields must be assigned before it runs.
            m_OptimizeRptViewInfo = CreateViewInfo();
            m_OptimizeRptViewInfo.ChartDesc = GoodsName = m_OptimizeRptArgs.OptimizeSetting.ShowName;
            // Target, target text and state text are copied from the view info into the arguments
            // that the batch service later receives.
            m_OptimizeRptArgs.Target = this.m_OptimizeRptViewInfo.nTarget;
            m_OptimizeRptArgs.TargetDesc = this.m_OptimizeRptViewInfo.TargetDesc;
            m_OptimizeRptArgs.TaskStateDesc = this.m_OptimizeRptViewInfo.TaskStateDesc;
            #endregion
            //创建交易优化服务
            m_NativeArgOptimize = new torsafen.CNativeArgOptimize(torsafen.NativeTradeSolutionType.TS_TYPE_TRADEUNIT, tradeSolution);        /**指定 一个交易优化信息的交易计划文件路径 和交易种类(交易计划订阅或交易优化) 创建交易优化服务*/
            // Registration happens before the worker starts, so the spi is in place when
            // BeginOptimize runs.
            m_NativeArgOptimize.registerStatusSpi(m_ArgOptimizeSpi);                                                                    /**注册 一个交易优化相关信息的事件处理者*/

            this.m_Worker = new BackgroundWorker();
            // Cancellation support lets Cancel_Executed and OnDestroy end the polling loop in
            // Optimize_DoWork.
            this.m_Worker.WorkerSupportsCancellation = true;
            this.m_Worker.DoWork += Optimize_DoWork;
            this.m_Worker.RunWorkerCompleted += Optimize_RunWorkerCompleted;
            this.m_Worker.RunWorkerAsync();
        }
        /// <summary>
        /// 参数优化报告 结果优化窗口打开
        /// </summary>
        /// <param name="optimizeSetting">参数优化设置</param>
        /// <param name="units">品种</param>
        /// <param name="bSame"></param>
        /// <param name="source"></param>
        /// <param name="strategyResearchModel"></param>
        public void Init(COptimizeSetting optimizeSetting, List<CombinationSettingUnit> units, bool bSame, EReportSource source, StrategyResearchModel strategyResearchModel = null)
        {
            // Used for a combined report over several finished tasks; bSame selects
            // SameCombination, otherwise CrossCombination. units must not be empty, because First
            // throws on an empty sequence.
            ProcessVisibility = false;
            RptResultVisibility = true;
            this.MapSettingVisible = true;
            SetRptDisplayleItem(ERptDisplayleItem.RptResult);
            SetWeightVisibility = BarItemVisibility.Always;
            this.eReportSource = source;
            // For chart sources the research model is needed later by ApplyBestParam and by the
            // summary worker.
            m_srcResearchModel = strategyResearchModel;
            eReportType = bSame ? EReportType.SameCombination : EReportType.CrossCombination;
            var firstUnit = units.First();
            // Batch units carry a COptimizeRptArgs in DataObject, and other sources carry an
            // ArgOptimizeTaskInfo that wraps one. The first unit's arguments become
            // m_OptimizeRptArgs.
            if (source == EReportSource.BatchOptimize)
            {
                m_workSpaceName = ModuleItemConstant.BatchOptimizeView.ModuleTitle;
                m_OptimizeRptArgs = firstUnit.DataObject as COptimizeRptArgs;
            }
            else
            {
                m_workSpaceName = firstUnit.WorkSpace;
                m_OptimizeRptArgs = (firstUnit.DataObject as ArgOptimizeTaskInfo).OptimizeRptArgs;
            }
            m_optimizeSetting = new COptimizeSetting(optimizeSetting);
            m_CombinationSettingUnits = units;
            // The same extraction as above, applied to every unit in order.
            var arg_rpts = source == EReportSource.BatchOptimize ? units.Select(c => c.DataObject as COptimizeRptArgs).ToList() :
                                                        units.Select(c => (c.DataObject as ArgOptimizeTaskInfo).OptimizeRptArgs).ToList();

            // Merges the units' report settings into CalcSetting and builds one multiplier item
            // per unit name.
            CheckSetCalcSetting(arg_rpts.Select(c => c.OptimizeSetting as UnitNameBaseModel).ToList(), arg_rpts.Select(c => c.ReportCalcSetting).ToList());
            // Same-strategy combinations share one column set, taken from the last layer of the
            // first task. Cross combinations get prefixed columns for each task.
            if (bSame)
                ResetOptimizeColumns(arg_rpts.First().OptimizeSetting, true);
            else
                ResetOptimizeColumns(arg_rpts);

            #region 组合报告
            m_NativeCombinationReport = new torsafen.TBNativeCombinationReport();
            // filter_list is the keyword list for the current latest settings, followed by the
            // first task's user targets.
            var nativeOptOption = new torsafen.NativeCombinationOptSetting()
            {
                strOptFlag = COptimizeSetting.GetTargetDesc(m_optimizeSetting.nTarget, m_OptimizeRptArgs.OptimizeSetting.userOptimizeTargetLists),
                bestShowNum = m_optimizeSetting.ShowNum,
                threadNum = m_optimizeSetting.ThreadNum,
                filter_list = COptimizeSetting.GetOptimizekeyWords(CalcSetting.LatestSettings).Concat(m_OptimizeRptArgs.OptimizeSetting.userOptimizeTargetLists).ToArray()
            };
            m_NativeCombinationReport.SetCombinationOptSetting(nativeOptOption);
            LoadStatusInfo = "正在加载数据……";
            // Generation starts at once with both times 0. CreateReportWork passes them by ref to
            // the native call and, when reports come back, stores the returned values in
            // LBeginTime and LEndTime.
            m_CreateWorker.RunWorkerAsync(new List<long>() { 0, 0 });

            #endregion
        }
        /// <summary>
        /// 优化滑动结果
        /// </summary>
        /// <param name="researchModel"></param>
        /// <param name="task"></param>
        public void Init(StrategyResearchModel researchModel, ResearchUnitModel task)
        {
            // Used for a report reopened from a research unit's stored results. Like the batch
            // Init it loads summaries synchronously, but through the strategy research service and
            // with the chart source.
            m_workSpaceName = researchModel.WorkSpaceName;
            eReportSource = EReportSource.Chart;
            CalcSetting.CopyFrom(task.ReportCalcSetting, false, false);
            CalcSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ReportCalcSetting, true, true);
            CalcSetting.eWeighType = torsafen.NativeWeighType.eStaticWeigh;
            // The unit's trade setting is applied after both copies, so its values take precedence
            // over them.
            CalcSetting.Update(task.TacticTradeSetting);
            this.RaisePropertyChanged(() => CalcType);

            m_srcResearchModel = researchModel;
            m_srcResearchUnitModel = task;
            ProcessVisibility = false;
            RptResultVisibility = true;
            SetRptDisplayleItem(ERptDisplayleItem.RptResult);

            #region 转换数据
            // The goods list holds the main goods first when present, then each child in order.
            var goods = new List<TradeGoodsModel>();
            if (task.Main != null)
                goods.Add(new TradeGoodsModel(task.Main.GoodsSetting));
            foreach (var c in task.Childs)
                goods.Add(new TradeGoodsModel(c.GoodsSetting));

            //兼容处理
            m_OptimizeRptArgs = new COptimizeRptArgs(task.GroupName, task.UnitName, goods, null, new COptimizeSetting(task.OptimizeSetting), new ReportCalcSetting(task.ReportCalcSetting), task.TacticTradeSetting);
            m_nativeGroupKey = m_OptimizeRptArgs.ConvertToNativeName(CurrentWorkSpaceName);
            m_OptimizeRptArgs.ViewInfo = new COptimizeRptViewInfo(task.OptimizeViewInfo, m_OptimizeRptArgs.OptimizeSetting.UserOptTargetsEx);
            // Plain reference assignment, so m_optimizeSetting is the same object as the
            // arguments' setting here.
            m_optimizeSetting = m_OptimizeRptArgs.OptimizeSetting;
            m_OptimizeRptViewInfo = m_OptimizeRptArgs.ViewInfo;

            m_OptimizeRptViewInfo.ChartDesc = GoodsName = m_OptimizeRptArgs.ViewInfo.TaskName;
            TargetDesc = torsafen.CNativeEnumConvert.ConvertToDescription((torsafen.NativeOptimizeFlag)m_optimizeSetting.nTarget);
            TacticCode = m_optimizeSetting.Code;
            ResetOptimizeColumns(m_optimizeSetting);
            #endregion

            long lBeginTime, lEndTime;
            lBeginTime = 0;
            lEndTime = 0;

            List<torsafen.NativeSummaryReport> lsReportDatas = m_StrategyResearchService.GetSummaryReports(researchModel, task, CalcSetting.ToNativeReport(), ref lBeginTime, ref lEndTime, torsafen.TBNativeInit.GenUniqueID());
            if (lBeginTime == 0 && lEndTime == 0)
                ResetBeginEndDateByResult();
            else
            {
                LBeginTime = lBeginTime;
                LEndTime = lEndTime;
            }
            this.CalcSettingBackup = GetCopyCalcSetting(CalcSetting);
            RefreshNColTextsAction?.Invoke();
            UpdateFinalOptimizeReport(lsReportDatas);
            IsEnableSetting = true;
        }
        ///<summary>计算设置是否一致</summary>
        private bool CheckSetCalcSetting(List<UnitNameBaseModel> lsNames, List<ReportCalcSetting> lsSettings)
        {
            // Merges several units' report settings into CalcSetting. Capital is summed; calc
            // type, weighting and latest settings come from the first unit when all units agree,
            // otherwise from the system report settings.
            bool bResetted = false;
            double dInitCapital = 0;
            // Two units with 100,000 and 250,000 give 350,000, which InitCapital shows as 35.
            foreach (var s in lsSettings)
                dInitCapital += s.dInitCapital;
            this.CalcSetting.dInitCapital = dInitCapital;
            // The flag is set here unconditionally, so the method returns true on every path.
            bResetted = true;
            var firstSetting = lsSettings.FirstOrDefault();
            // An empty list gives a null firstSetting, which falls back to the system values.
            if (firstSetting != null && lsSettings.All(c => c.eCalcType == firstSetting.eCalcType))
                this.CalcSetting.eCalcType = firstSetting.eCalcType;
            else
            {
                this.CalcSetting.eCalcType = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ReportCalcSetting.eCalcType;
                bResetted = true;
            }
            // eCalcType was written directly, so the bound property is notified by hand.
            this.RaisePropertyChanged(() => CalcType);

            if (firstSetting != null && lsSettings.All(c => c.eWeighType == firstSetting.eWeighType))
                this.CalcSetting.eWeighType = firstSetting.eWeighType;
            else
            {
                this.CalcSetting.eWeighType = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ReportCalcSetting.eWeighType;
                bResetted = true;
            }
            if (firstSetting != null && lsSettings.All(c => c.EqualLatestSettings(firstSetting)))
                this.CalcSetting.CopyLatestSettings(firstSetting);
            else
            {
                this.CalcSetting.CopyLatestSettings(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ReportCalcSetting);
                bResetted = true;
            }

            // The multiplier list is rebuilt with one item per unit name, each using the
            // multiplier the system settings hold for that name.
            this.CalcSetting.GroupMulItems.Clear();
            foreach (var nameModel in lsNames)
            {
                // EqualsName is checked against the items already added, so a unit name that
                // repeats adds only one item.
                if (CalcSetting.GroupMulItems.FirstOrDefault(c => nameModel.EqualsName(c.GroupKey)) == null)
                    this.CalcSetting.GroupMulItems.Add(new ReportCalcGroupMulItem(nameModel.ConvertToNativeName(this.CurrentWorkSpaceName), SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ReportCalcSetting.GetItemMul(nameModel)));
            }
            return bResetted;
        }
        /// <summary>
        /// 参数优化报告 更多报告区间切换
        /// </summary>
        /// <param name="calcSetting">报告计算设置</param>
        /// <param name="digit">优化参数的显示精度</param>
        /// <param name="lsReports">报告</param>
        /// <param name="StrategyProfitAction"></param>
        public void Init(torsafen.NativeCalcSetting calcSetting, uint digit, List<torsafen.NativePosOptimizeReport> lsReports,
            Action<CArgOptimalData, ReportCalcSetting> StrategyProfitAction)
        {
            // Used for an optimization that comes from portfolio analysis. Rows are
            // NativePosOptimizeReport weight combinations, and there is no task, group key or
            // optimize setting. Detail requests go to StrategyProfitAction.
            this.eReportSource = EReportSource.PortfolioReport;
            FixedTitle = "投资分析优化报告";
            PortfolioStrategyProfitAction = StrategyProfitAction;
            m_workSpaceName = ModuleItemConstant.PortfolioReportView.ModuleTitle;
            CalcSetting.CopyFrom(calcSetting, false, false);
            // The native setting's dMaxCash becomes the initial capital.
            CalcSetting.dInitCapital = calcSetting.dMaxCash;
            CalcSetting.eWeighType = torsafen.NativeWeighType.eStaticWeigh;
            this.RaisePropertyChanged(() => CalcType);
            ProcessVisibility = false;
            RptResultVisibility = true;
            SetRptDisplayleItem(ERptDisplayleItem.RptResult);

            // These members stay null in this mode. ShowDetailRpt returns through
            // PortfolioStrategyProfitAction before it reaches code that reads them.
            m_OptimizeRptArgs = null;
            m_nativeGroupKey = null;
            m_optimizeSetting = null;
            m_OptimizeRptViewInfo = null;
            var optArg = lsReports.FirstOrDefault();
            // Columns are the group keys in the first report's weight map, one per distinct file
            // name.
            ResetOptimizeColumns(optArg?.mapSrcWeight.Keys.ToList());

            OptimizeColDigit = digit;
            // The range comes from the weight setting passed in, not from a service query.
            LBeginTime = calcSetting.weightSetting.nBeginTime;
            LEndTime = calcSetting.weightSetting.nEndTime;
            this.CalcSettingBackup = GetCopyCalcSetting(CalcSetting);
            RefreshNColTextsAction?.Invoke();
            UpdateFinalOptimizeReport(lsReports);
            IsEnableSetting = true;
        }

        /// <summary>
        /// 检查前端的刷新，结果界面过滤后刷新 true 有更新
        /// </summary>
        /// <param name="bApplyToChart"></param>
        /// <returns></returns>
        public bool CheckRefreshDatasByUI(bool bApplyToChart = false)
        {
            // When nothing new has been loaded since the last call, the grid is left unchanged.
            if (m_lsReportDatas == null && m_lsOptimizeReports == null)
            {
                return false;
            }
            // Data is marked as consumed before the rebuild, so later calls act only after
            // CreateTreeListDatas runs again.
            m_lsReportDatas = null;
            m_lsOptimizeReports = null;
            InitSelectRow = -1;
            int nBestIndex = -1;
            // Portfolio rows have no best row. In the other modes the best row is the one matching
            // the parameters currently stored in the settings.
            if (eReportSource != EReportSource.PortfolioReport)
            {
                if (eReportType == EReportType.CrossCombination)
                {
                    // Cross mode compares each row with every unit's last-layer settings, keyed by
                    // the unit's StrKey.
                    var mapUnitStrategyArgSettings = GetDtUnitStrategyArgSettings();
                    nBestIndex = m_OrignalRptList.FindIndex(c => c.EqualParam(mapUnitStrategyArgSettings, StartParams));
                }
                else if (eReportType == EReportType.SameCombination)
                {
                    // Same-strategy mode takes the first row as the best one.
                    if (m_OrignalRptList.Count > 0)
                        nBestIndex = 0;
                }
                else
                {
                    // For a single task, rows are matched against the last optimize layer of the
                    // task's settings.
                    var strategyArgSettings = m_OptimizeRptArgs.OptimizeSetting.OptimizeLayers.Last().StrategyArgSettings;
                    nBestIndex = m_OrignalRptList.FindIndex(c => c.EqualParam(strategyArgSettings, StartParams));
                }

                if (nBestIndex >= 0)
                {
                    m_bestParamData = m_OrignalRptList[nBestIndex];
                    m_bestParamData.IsBestParam = true;
                    if (bApplyToChart)
                    {
                        // When the caller asks for it, the best parameters are also pushed to the
                        // source chart.
                        CheckApplyToChart(m_bestParamData);
                    }
                }
            }

            #region 更新过滤后数据CombiRptList
            CombiRptList.Clear();
            foreach (var c in m_OrignalRptList)
            {
                CombiRptList.Add(c);
            }
            #endregion

            // Index 0 is not selected here, so only a best row further down moves the current row.
            // Without a view action attached, the index is kept in InitSelectRow.
            if (nBestIndex > 0)
            {
                if (this.SetCurrentRowAction != null)
                {
                    SetCurrentRowAction(nBestIndex);                     //刷新优化结果报告界面
                }
                else
                {
                    this.InitSelectRow = nBestIndex;                     //刷新优化结果报告平台
                }
            }
            return true;
        }
        /// <summary>获取单元的特定优化参数</summary>
        private Dictionary<string, List<StrategyArgSetting>> GetDtUnitStrategyArgSettings()
        {
            // The dictionary stays empty unless the report is a cross combination with units. Each
            // unit adds its StrKey mapped to the strategy settings of its last layer, read from
            // the unit's arguments as in the combination Init.
            var dt = new Dictionary<string, List<StrategyArgSetting>>();
            if (this.m_CombinationSettingUnits != null && eReportType == EReportType.CrossCombination)
            {
                COptimizeRptArgs arg;
                foreach (var unit in this.m_CombinationSettingUnits)
                {
                    if (eReportSource == EReportSource.BatchOptimize)
                        arg = unit.DataObject as COptimizeRptArgs;
                    else
                        arg = (unit.DataObject as ArgOptimizeTaskInfo).OptimizeRptArgs;
                    dt.Add(arg.OptimizeSetting.StrKey, arg.OptimizeSetting.OptimizeLayers.Last().StrategyArgSettings);
                }
            }
            return dt;
        }

        /// <summary>
        /// 刷新当前报告界面
        /// </summary>
        public void Refresh()
        {
            // Called repeatedly while a run is in progress. It copies the view info into the bound
            // properties only when new info has arrived, then clears that flag.
            if (!m_OptimizeRptViewInfo.bHaveNewInfo)
            {
                return;
            }
            this.m_OptimizeRptViewInfo.bHaveNewInfo = false;
            GoodsName = this.m_OptimizeRptViewInfo.ChartDesc;
            // Progress is a fraction, so 0.457 becomes 45 after the cast truncates.
            ProgressValue = (int)(this.m_OptimizeRptViewInfo.Progress * 100);
            TotalCounters = this.m_OptimizeRptViewInfo.TotalNum;
            ElaspedCounters = this.m_OptimizeRptViewInfo.RunNum;
            ElaspedTimes = this.m_OptimizeRptViewInfo.ElapsedDesc;
            LeftTimes = this.m_OptimizeRptViewInfo.LeaveDesc;
            CurrentParams = this.m_OptimizeRptViewInfo.CurrentParamDesc;
            BestParams = this.m_OptimizeRptViewInfo.BestParamDesc;
            TargetValue = this.m_OptimizeRptViewInfo.BestValue;
        }

        /// <summary>
        /// 设置RptDisplayleItem显示
        /// </summary>
        /// <param name="displayleItem"></param>
        private void SetRptDisplayleItem(ERptDisplayleItem displayleItem)
        {
            // Exactly one of the table, progress and chart panels becomes visible.
            RptTableVisible = (displayleItem == ERptDisplayleItem.RptResult);
            RptProcessVisible = (displayleItem == ERptDisplayleItem.RptProcess);
            RptChartVisible = (displayleItem == ERptDisplayleItem.RptChart);
        }
        /// <summary>填充表格</summary>
        private void ResetOptimizeColumns(COptimizeSetting cOptimizeSetting, bool bSame = false)
        {
            // Appends to the existing lists, so a rebuild must first clear OptimizeColumns,
            // StartParams, ExTargets and ExTargetColumns, as OpenOptimizeRpts_Executed does. User
            // targets are added before the try, so they reach ResetExTargetCols even on an early
            // return.
            ExTargets.AddRange(cOptimizeSetting.userOptimizeTargetLists);
            try
            {
                // With no layers there are no parameter columns; the finally block still builds
                // the extra-target columns.
                if (cOptimizeSetting.OptimizeLayers.Count < 1) return;
                //找到本次参数优化的属性
                HashSet<string> hsParameters = new HashSet<string>();
                HashSet<string> hsStrategys = new HashSet<string>();
                IEnumerable<OptimizeLayer> enOptLayers;
                // bSame limits the search for stepped parameters to the last layer.
                if (!bSame)
                    enOptLayers = cOptimizeSetting.OptimizeLayers;
                else
                {
                    enOptLayers = new List<OptimizeLayer>() { cOptimizeSetting.OptimizeLayers.Last() };
                }
                foreach (var optLayer in enOptLayers)
                {
                    foreach (var st in optLayer.StrategyArgSettings)
                    {
                        foreach (var para in st.OptimizeParameters)
                        {
                            // Only numeric parameters with stepping enabled count as optimized.
                            if (para.IsNumric && para.EnabledStep)
                            {
                                var key = string.Format("{0}.{1}", para.StrategyName, para.Name);
                                if (!hsParameters.Contains(key))
                                    hsParameters.Add(key);
                                if (!hsStrategys.Contains(para.StrategyName))
                                    hsStrategys.Add(para.StrategyName);
                            }
                        }
                    }
                }
                if (hsParameters.Count < 1) return;

                int index = 0;
                //找到当前状态结构下的列 并且是多选中的参数的属性生成列
                var lastLayer = cOptimizeSetting.OptimizeLayers.LastOrDefault();
                // With a single optimized strategy the headers drop the strategy prefix. For
                // example, strategy "MA" with stepped "Fast" and "Slow" gives headers "Fast" and
                // "Slow" bound to dParameter0 and dParameter1, with StartParams "MA.Fast" and
                // "MA.Slow".
                var lastStrgyMore = hsStrategys.Count == 1;
                // Columns follow the last layer's parameter order. A numeric parameter in that
                // layer gets a column when it was stepped in any of the searched layers.
                foreach (var st in lastLayer.StrategyArgSettings)
                {
                    foreach (var para in st.OptimizeParameters)
                    {
                        if (para.IsNumric)
                        {
                            #region 列
                            var key = string.Format("{0}.{1}", para.StrategyName, para.Name);
                            if (hsParameters.Contains(key))
                            {
                                var curIndex = index++;
                                StartParams.Add(key);
                                OptimizeColumns.Add(new KeyValuePair<string, string>(lastStrgyMore ? para.Name : key, string.Format("dParameter{0}", curIndex)));

                            }
                            #endregion
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, and the columns built before the error are kept.
                Logger.Error("OptimizeResultViewModel.ResetOptimizeColumns.Setting 发生异常:", ex);
            }
            finally
            {
                ResetExTargetCols();
            }
        }
        /// <summary>添加单元参数，额外参数</summary>
        private void ResetOptimizeColumns(List<COptimizeRptArgs> lsTasks)
        {
            // Used for cross combinations: each task adds its own parameter columns. index runs
            // across all tasks, so column numbers never repeat between tasks.
            List<string> lsAllExTargets = new List<string>();
            try
            {
                int index = 0;
                foreach (var rptArg in lsTasks)
                {
                    var optSetting = rptArg.OptimizeSetting;
                    foreach (var target in optSetting.userOptimizeTargetLists)
                    {
                        lsAllExTargets.Add(target);
                    }
                    // A task without layers or stepped parameters still contributes its user
                    // targets.
                    if (optSetting.OptimizeLayers.Count < 1) continue;
                    //找到本次参数优化的属性
                    HashSet<string> hsParameters = new HashSet<string>();
                    foreach (var optLayer in optSetting.OptimizeLayers)
                    {
                        foreach (var st in optLayer.StrategyArgSettings)
                        {
                            foreach (var para in st.OptimizeParameters)
                            {
                                if (para.IsNumric && para.EnabledStep)
                                {
                                    var key = string.Format("{0}.{1}", para.StrategyName, para.Name);
                                    if (!hsParameters.Contains(key))
                                        hsParameters.Add(key);
                                }
                            }
                        }
                    }
                    if (hsParameters.Count < 1) continue;

                    //找到当前状态结构下的列 并且是多选中的参数的属性生成列
                    var lastLayer = optSetting.OptimizeLayers.LastOrDefault();
                    foreach (var st in lastLayer.StrategyArgSettings)
                    {
                        foreach (var para in st.OptimizeParameters)
                        {
                            if (para.IsNumric)
                            {
                                #region 列
                                var key = string.Format("{0}.{1}", para.StrategyName, para.Name);

                                if (hsParameters.Contains(key))
                                {
                                    var curIndex = index++;
                                    // Keys carry the task's StrKey for matching rows, and headers
                                    // carry its ShowName. A task keyed "K1" with "MA.Fast" adds
                                    // the StartParams entry "K1.MA.Fast".
                                    StartParams.Add(rptArg.OptimizeSetting.StrKey + "." + key);
                                    OptimizeColumns.Add(new KeyValuePair<string, string>(rptArg.OptimizeSetting.ShowName + "." + key, string.Format("dParameter{0}", curIndex)));

                                }
                                #endregion
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Error("OptimizeResultViewModel.ResetOptimizeColumns 发生异常:", ex);
            }
            finally
            {
                // Extra targets are trimmed and counted, and one is kept only when its count
                // equals the number of tasks. Tasks listing {"X","Y"} and {"X"} give X twice and Y
                // once, so with two tasks only X is kept.
                var groups = lsAllExTargets.ToArray().Select(t => (t.Trim())).GroupBy(c => c);
                foreach (var gp in groups.Select(t => new { count = t.Count(), key = t.Key }).ToArray())
                {
                    if (gp.count == lsTasks.Count)
                        ExTargets.Add(gp.key);

                }
                ResetExTargetCols();
            }
        }
        /// <summary>添加单元参数，额外参数，（包含数据层）</summary>
        private void ResetOptimizeColumns(List<torsafen.NativeGroupKey> lsGroupKey)
        {
            try
            {
                // Portfolio columns: one per distinct file name from
                // UnitNameBaseModel.GetFileName. The same name serves as the header and as the
                // StartParams key, and an empty list gives no parameter columns.
                if (lsGroupKey.Count < 1) return;
                HashSet<string> hsParams = new HashSet<string>();
                int index = 0;
                foreach (var group in lsGroupKey)
                {
                    var key = UnitNameBaseModel.GetFileName(group);
                    if (!hsParams.Contains(key))
                    {
                        hsParams.Add(key);

                        #region 列
                        var curIndex = index++;
                        StartParams.Add(key);
                        OptimizeColumns.Add(new KeyValuePair<string, string>(key, string.Format("dParameter{0}", curIndex)));
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("OptimizeResultViewModel.ResetOptimizeColumns.GropuKey 发生异常:", ex);
            }
            finally
            {
                ResetExTargetCols();
            }
        }
        /// <summary>设置额外的优化列</summary>
        private void ResetExTargetCols()
        {
            //参数选项卡
            int curIndex = this.OptimizeColumns.Count;

            //总参数列数为100
            if (curIndex + this.ExTargets.Count > 100)
            {
                // Extra columns are cut so the total stays at 100. With 95 parameter columns and 8
                // extras the total is 3 over, so RemoveRange(5, 3) keeps the first 5 extras.
                this.ExTargets.RemoveRange(100 - curIndex, curIndex + this.ExTargets.Count - 100);
            }
            foreach (var column in this.ExTargets)
            {
                // Extra columns continue the dParameter numbering after the parameter columns;
                // with 95 parameters they use dParameter95 to dParameter99.
                this.ExTargetColumns.Add(new KeyValuePair<string, string>(column, string.Format("dParameter{0}", curIndex++)));
            }
        }
        #endregion

        #region 控件设置事件

        /// <summary>
        /// 打开多个参数优化报告（批量参数优化）
        /// </summary>
        private void OpenOptimizeRpts_Executed()
        {
            // Opens a dialog to choose another batch task, then reloads this view with that task
            // using the same settings snapshot and the current date range.
            var viewModel = ServiceLocator.Current.GetInstance<OpenOptimizeReportViewModel>();
            viewModel.Init(m_OptimizeRptArgs);
            var ctrl = new OpenOptimizeReportUC();
            ctrl.ViewModel = viewModel;
            var formOptions = new BriviVik.Common.Interface.FormOptions(viewModel.FixedTitle, ctrl.Size, true, null);
            var dialogResult = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().DialogUserControl(ctrl, formOptions);  /**启动一个UC控件提示框*/
            if (dialogResult != System.Windows.Forms.DialogResult.OK)
                return;
            /**重新打开界面*/
            /**仅影响当前界面*/
            if (viewModel.bResultOK)
            {
                if (viewModel.m_CurrentTask == null)
                    return;

                // The old counts are captured before clearing, so RefreshOptimizeColumns can be
                // told how many columns existed before.
                int nOldOptimizeColumnsCount = OptimizeColumns.Count;
                OptimizeColumns.Clear();
                int nOldExTargetColumnsCount = ExTargetColumns.Count;
                ExTargetColumns.Clear();
                StartParams.Clear();
                ExTargets.Clear();
                ResetOptimizeColumns(viewModel.m_CurrentTask.OptimizeSetting);
                // The current range goes in, and the range the service returns replaces it.
                long lBeginTime = LBeginTime, lEndTime = LEndTime;
                var lsReportDatas = m_service.GetSummaryReports(viewModel.m_CurrentTask.TaskID, CalcSettingBackup.ToNativeReport(), ref lBeginTime, ref lEndTime, torsafen.TBNativeInit.GenUniqueID());
                LBeginTime = lBeginTime;
                LEndTime = lEndTime;
                UpdateFinalOptimizeReport(lsReportDatas);
                if (this.RefreshOptimizeColumns != null)
                    RefreshOptimizeColumns(nOldOptimizeColumnsCount, nOldExTargetColumnsCount);
                // The view switches to the chosen task only after its rows are loaded.
                m_OptimizeRptArgs = viewModel.m_CurrentTask;
            }
        }

        /// <summary>程序配置 额外的优化指标</summary>
        private void ProgramFilter_Executed()
        {
            // There is nothing to filter when both lists are empty.
            if (CombiRptList.Count == 0 && m_OrignalRptList.Count == 0) return;
            var viewModel = new OptimizeResultFilterTemplateViewModel();
            // The dialog filters the full row list using the keywords of the settings snapshot and
            // the task's user targets.
            viewModel.Init(m_OrignalRptList, CalcSettingBackup.LatestSettings);
            viewModel.ReSetUserOptTargetList(m_optimizeSetting.userOptimizeTargetLists);
            var ctrl = new OptimizeResultFilterTemplateUC();
            ctrl.ViewModel = viewModel;
            var formOptions = new BriviVik.Common.Interface.FormOptions(viewModel.FixedTitle, ctrl.Size, true, null);
            ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().DialogUserControl(ctrl, formOptions);
            if (viewModel.bResultOK)
            {
                CombiRptList.Clear();
                var count = 0;
                var combiDatas = new List<CArgOptimalData>();
                foreach (var d in viewModel.SelectDataList)
                {
                    combiDatas.Add(d);
                    count++;
                    // At most ShowNum rows are shown: a selection of 80 with ShowNum 50 keeps the
                    // first 50 in the dialog's order.
                    if (count >= m_optimizeSetting.ShowNum)
                    {
                        break;
                    }
                }
                foreach (var d in combiDatas)
                {
                    CombiRptList.Add(d);
                }
            }
        }

        /// <summary>导出结果</summary>
        private void Save_Executed()
        {
            if (CombiRptList.Count == 0 && m_OrignalRptList.Count == 0) return;
            System.Windows.Forms.SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            //设置文件类型
            saveFileDialog1.DefaultExt = "*.csv";

            //设置默认文件名（可以不设置）
            saveFileDialog1.FileName = "";

            //设置默认格式（可以不设置）
            saveFileDialog1.Filter = "优化结果(*.csv)|*.csv";

            //设置默认路径（可以不设置）
            saveFileDialog1.InitialDirectory = System.IO.Path.Combine(CyvaNix.Common.CUserEnv.CurrentUserConfigPath, "另存为");
            //设置对话框标题（可以不设置）
            saveFileDialog1.Title = "参数优化结果";
            //点了保存按钮进入
            if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The dialog has already confirmed the path; ExportOptimizeReport writes to it.
                string localFilePath = saveFileDialog1.FileName.ToString(); //获得文件路径
                string result = this.ExportOptimizeReport(localFilePath);
                // A non-empty result is the error text from ExportOptimizeReport, and null means
                // the export succeeded.
                if (!string.IsNullOrEmpty(result))
                {
                    this.MessageBoxService.ShowMessage(result, "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }
                this.MessageBoxService.ShowMessage("导出成功！", "提示", MessageButton.OK, MessageIcon.Information);
            }
        }
        /// <summary>
        /// 导出优化报告
        /// </summary>
        /// <param name="filePath"></param>
        private string ExportOptimizeReport(string filePath)
        {
            // Writes the displayed rows as CSV: a sequence column, the parameter columns, the
            // keyword columns for the settings snapshot, then the extra-target columns. It returns
            // null on success or an error text.
            string result = null;
            BriviVik.Common.FileCommon.FileIsExits(filePath);
            try
            {
                StringBuilder strHeaderText = new StringBuilder();
                // FileMode.Truncate opens an existing file and throws if the file does not exist.
                // Any exception from here on becomes the "Export failed" result.
                FileStream _fileStream = new FileStream(filePath, FileMode.Truncate, System.IO.FileAccess.Write, System.IO.FileShare.Read);
                _fileStream.SetLength(0);
                StreamWriter _streamWriter = new StreamWriter(_fileStream, Encoding.Default);
                Type dataType = typeof(CArgOptimalData);
                strHeaderText.Remove(0, strHeaderText.Length);
                strHeaderText.Append("序号");
                strHeaderText.Append(",");
                // Each parameter header is followed by a comma, so the keyword block can be
                // appended directly after it.
                foreach (var param in OptimizeColumns)
                {
                    strHeaderText.Append(string.Format("{0}", param.Key));
                    strHeaderText.Append(",");
                }
                strHeaderText.Append(string.Join(",", COptimizeSetting.GetOptimizekeyWords(CalcSettingBackup.LatestSettings)));
                // Extra headers put the comma before the name, because the keyword block does not
                // end with one.
                foreach (var param in ExTargetColumns)
                {
                    strHeaderText.Append(",");
                    strHeaderText.Append(string.Format("{0}", param.Key));
                }
                _streamWriter.Write(strHeaderText);
                _streamWriter.Write("\n");
                //写内容
                double propertyValue = 0;
                foreach (var arg in CombiRptList)
                {
                    strHeaderText.Remove(0, strHeaderText.Length);
                    strHeaderText.AppendFormat("{0}", arg.Seq);
                    strHeaderText.Append(",");
                    foreach (var param in OptimizeColumns)
                    {
                        // Values are read by reflection from the property named in the column's
                        // Value, such as dParameter3, and an absent property writes 0. The value
                        // is cast to double, so these properties must be of type double.
                        PropertyInfo pyInfoStart = dataType.GetProperty(param.Value);
                        propertyValue = 0;
                        if (pyInfoStart != null)
                        {
                            propertyValue = (double)pyInfoStart.GetValue(arg, null);
                        }
                        strHeaderText.Append(propertyValue);
                        strHeaderText.Append(",");
                    }
                    // The keyword values come in the same order as the keyword headers written
                    // above.
                    strHeaderText.Append(string.Join(",", COptimizeSetting.ConverToOptimizeKeyDatas(arg)));
                    foreach (var param in ExTargetColumns)
                    {
                        strHeaderText.Append(",");
                        PropertyInfo pyInfoStart = dataType.GetProperty(param.Value);
                        propertyValue = 0;
                        if (pyInfoStart != null)
                        {
                            propertyValue = (double)pyInfoStart.GetValue(arg, null);
                        }
                        strHeaderText.Append(propertyValue);
                    }
                    _streamWriter.Write(strHeaderText);
                    _streamWriter.Write("\n");
                }
                // Closing the writer flushes the buffered text to the file.
                _streamWriter.Close();
                _fileStream.Close();
            }
            catch
            {
                result = "Export failed";
            }
            return result;
        }
        private void Optimize_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread after Optimize_DoWork. The state text is copied first, so it
            // is current even when the view has already closed and is disposed below.
            this.m_OptimizeRptArgs.TaskStateDesc = this.m_OptimizeRptViewInfo.TaskStateDesc;
            if (CheckDisposeInstance())
                return;
            ProcessVisibility = false;
            RptResultVisibility = true;
            SetRptDisplayleItem(ERptDisplayleItem.RptResult);
            // Only a run that finished without cancellation loads results; a cancelled run just
            // switches panels.
            if (!this.m_OptimizeRptViewInfo.bIsCancel && this.m_OptimizeRptArgs.IsFinish)
            {
                this.m_OptimizeRptArgs.TaskState = torsafen.NativeOptimizeStatus.ARG_OPT_WAIT;
                if (m_optimizeSetting.SlidingArgsSetting.IsActitive)
                {
                    // For sliding results, this pushes the rows built by OnOptimizedResultDelegate
                    // into the grid and applies the best row to the source chart.
                    this.CheckRefreshDatasByUI(true);
                }
                m_OptimizeRptViewInfo.ChartDesc = GoodsName = m_OptimizeRptArgs.OptimizeSetting.ShowName;
                CalcSettingBackup = GetCopyCalcSetting(CalcSetting);
                RefreshNColTextsAction?.Invoke();
                // The report dates come from the first row.
                ResetBeginEndDateByResult();

                // Tells the batch service that the running task is done.
                m_service.RunningTaskFinished(m_OptimizeRptArgs.TaskID);
                IsEnableSetting = true;
            }
        }
        private void Optimize_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs in the background. It starts the native optimization and polls every 500 ms
            // until the worker is cancelled, the view info is flagged as cancelled, or a callback
            // sets IsFinish.
            this.m_OptimizeRptViewInfo.BeginCalcTime();            /**设定开始交易优化倒计时实体*/
            this.m_OptimizeRptArgs.IsFinish = false;
            // Native settings are built from the workspace name and the task's report settings.
            var strategyTradeSetting = m_optimizeSetting.ConvertToNativeArgOptimize(CurrentWorkSpaceName, m_OptimizeRptArgs.ReportCalcSetting, null);
            // When BeginOptimize returns false the loop is skipped, IsFinish stays false, and the
            // completion handler loads nothing.
            if (m_NativeArgOptimize.BeginOptimize(strategyTradeSetting, 0))    //开始运行优化计算
            {
                while (!this.m_Worker.CancellationPending && !this.m_OptimizeRptViewInfo.bIsCancel && !this.m_OptimizeRptArgs.IsFinish)        /**交易优化未结束时，进入暂停*/
                {
                    System.Threading.Thread.Sleep(500);
                }
                // The final state is CANCEL only when the view info was flagged; a worker
                // cancellation alone records WAIT.
                this.m_OptimizeRptArgs.TaskState = this.m_OptimizeRptViewInfo.TaskState = this.m_OptimizeRptViewInfo.bIsCancel ? torsafen.NativeOptimizeStatus.ARG_OPT_CANCEL : torsafen.NativeOptimizeStatus.ARG_OPT_WAIT;
                if (!this.m_OptimizeRptViewInfo.bIsCancel && this.m_OptimizeRptArgs.IsFinish)
                {
                    // Only a finished, uncancelled run is handed to the batch service together
                    // with its optimizer.
                    this.m_service.PushFinishedTask(this.m_OptimizeRptArgs, m_NativeArgOptimize);
                }
            }
            // Timing ends in every case, including when BeginOptimize fails.
            this.m_OptimizeRptViewInfo.EndCalcTime();
        }

        /// <summary>
        /// 创建优化报告
        /// </summary>
        /// <returns></returns>
        private COptimizeRptViewInfo CreateViewInfo()
        {
            // Resets the progress fields of the arguments' existing view info and returns that
            // same object, so m_OptimizeRptArgs.ViewInfo and m_OptimizeRptViewInfo refer to one
            // instance.
            var viewInfo = this.m_OptimizeRptArgs.ViewInfo;
            // The total starts at 1 rather than 0, and the remaining-seconds field is set from it.
            viewInfo.TotalNum = 1;
            viewInfo.RunNum = 0;
            viewInfo.Progress = 0;
            viewInfo.LeaveSec = (int)viewInfo.TotalNum;
            viewInfo.ElapsedSec = 0;
            viewInfo.CurrentParamDesc = string.Empty;
            viewInfo.BestParamDesc = string.Empty;
            viewInfo.BestValue = 0;
            viewInfo.nTarget = this.m_optimizeSetting.nTarget;
            return viewInfo;
        }
        /// <summary>
        /// 清空
        /// </summary>
        private void Clear_Executed()
        {
            // Undoes a filter by restoring every loaded row.
            CombiRptList.Clear();       //刷新优化结果平台
            foreach (var c in m_OrignalRptList)
            {
                CombiRptList.Add(c);
            }
        }

        public Action CloseViewAction { get; set; }
        /// <summary> 图表 关闭</summary>
        private void Close_Executed()
        {
            // A close action supplied by the view takes priority over closing through the document
            // owner.
            if (this.CloseViewAction != null)
            {
                this.CloseViewAction();
                return;
            }
            else if (this.DocumentOwner != null)
            {
                this.DocumentOwner.Close(this, true);
            }
        }
        /// <summary>
        /// 结束参数优化 取消
        /// </summary>
        private void Cancel_Executed()
        {
            // Only a run started from a chart has an optimizer to cancel. The cancel flag ends the
            // polling loop, the native optimizer is told to stop, both panels are hidden, the
            // worker is cancelled and the window closes.
            if (this.m_NativeArgOptimize == null)
                return;
            this.m_OptimizeRptViewInfo.bIsCancel = true;
            this.m_NativeArgOptimize.CancelOptimize();
            ProcessVisibility = false;
            RptResultVisibility = false;
            this.m_Worker.CancelAsync();
            this.Close_Executed();              //参数优化单独开一个窗口
        }
        /// <summary>权重设置</summary>
        private void SetWeight_Executed()
        {
            // Edits per-group weights and the weight type on CalcSetting. The shown rows stay tied
            // to CalcSettingBackup, so the change affects the next generation.
            var ctrl = new WeightSettingUC();
            var viewModel = ctrl.ViewModel;
            viewModel.Initialize(CalcSetting.GetDtGroupItems());
            viewModel.WeightType = CalcSetting.eWeighType;
            var formOptions = new BriviVik.Common.Interface.FormOptions(viewModel.Title as string)
            {
                Owner = null,
                FormSize = ctrl.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };
            bool bResult = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().DialogUserControl(ctrl, formOptions) == System.Windows.Forms.DialogResult.OK;
            if (!bResult)
                return;
            // The dialog's values are applied only after it returns OK.
            CalcSetting.ResetGroupItemsWithDt(viewModel.WeightDictionary);
            CalcSetting.eWeighType = viewModel.WeightType;
        }
        /// <summary>保存当前报告设置</summary>
        private void SaveAsDefault_Executed()
        {
            // Copies the current settings into the system report settings and saves them. Later
            // Init calls copy these system values.
            SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ReportCalcSetting.CopyFrom(CalcSetting, true, false);
            SysGlobals.SaveSysTradeSettings();
            CyvaNix.Common.ClientMessage.ShowMessage("设为默认", torsafen.ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, torsafen.ENotifyMsgLevel.Info, "报告设置保存为默认成功");
        }
        /// <summary>重新生成报告</summary>
        private void CreateReport_Executed()
        {
            // Regenerates the report with the current CalcSetting over the dates chosen in the UI.
            // A running summary is cancelled and the total row cleared first, since both belong to
            // the old rows.
            EndCalculate();
            this.LoadStatusInfo = "正在加载数据……";
            this.IsEnableSetting = false;
            clearTotalData();
            // The end bound covers the whole EndDate: any time on that day becomes 23:59:59.950 of
            // the same day, expressed in Unix milliseconds.
            m_CreateWorker.RunWorkerAsync(new List<long>() { CyvaNix.Common.NormalCommon.DateTimeToUnixMillTime(this.BeginDate), CyvaNix.Common.NormalCommon.DateTimeToUnixMillTime(this.EndDate.AddDays(1).Date.AddMilliseconds(-50)) });
        }
        /// <summary>报告生成标识是否在使用</summary>
        private bool m_isActIdUsing
        {
            get { return actIdIsUsing; }
            set
            {
                // True from the moment CreateReportWork takes an id until the completion handler
                // runs; OnDestroy stops a generation only while it is true.
                actIdIsUsing = value;
                Logger.Info(string.Format("OptimizeResultViewModel: m_isActIdUsing = {0}", value));
            }
        }
        private void CreateWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The generation has ended, so the id and the list of optimizers to stop are released
            // before anything else.
            m_isActIdUsing = false;
            m_ActID = -1;
            m_lsNativeCreating = new List<torsafen.CNativeArgOptimize>();
            // After the view has closed, this may be the last busy worker, so disposal is
            // attempted and the results are dropped.
            if (CheckDisposeInstance())
                return;
            IsEnableSetting = true;
            // A string result is the error note from CreateReportWork.
            if (e.Result is string)
            {
                this.LoadStatusInfo = string.Format("加载数据失败,{0}", e.Result);
                return;
            }
            RefreshNColTextsAction?.Invoke();
            var lsReports = e.Result as List<torsafen.NativeSummaryReport>;
            // A null or empty result leaves the previous rows in place and reports no data.
            if (lsReports != null && lsReports.Count > 0)
            {
                UpdateFinalOptimizeReport(lsReports);
                this.LoadStatusInfo = "加载数据完成";
                return;
            }
            this.LoadStatusInfo = "无数据";
        }
        private void CreateWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a thread-pool thread with {begin, end} in Unix milliseconds. Errors come
            // back as a string result rather than as an exception.
            var dataArgs = e.Argument as List<long>;
            string strError = string.Empty;
            var lsReports = CreateReportWork(dataArgs[0], dataArgs[1], ref strError);
            if (string.IsNullOrEmpty(strError))
            {
                e.Result = lsReports;
            }
            else
            {
                e.Result = strError;
            }
        }
        #region NativeQueryReportCombo，组合报告（查询）
        /// <summary>
        /// Native generator for combination reports. The combination Init creates it and sets its
        /// options, and CheckDisposeInstance disposes it on a background task.
        /// </summary>
        private torsafen.TBNativeCombinationReport m_NativeCombinationReport;
        /// <summary>
        /// Units of a combination report, in the order given to Init.
        /// </summary>
        private List<CombinationSettingUnit> m_CombinationSettingUnits;
        /// <summary>
        /// Research model and unit for chart sources, used to fetch summaries, apply parameters and
        /// locate the optimizer for summaries.
        /// </summary>
        private StrategyResearchModel m_srcResearchModel;
        private ResearchUnitModel m_srcResearchUnitModel;
        /// <summary>
        /// Maps each report key to its native data-source ids. Every ConvertDtDataToList call
        /// rebuilds it, and ShowDetailRpt reads it for combination rows, so a row's Key must be
        /// present.
        /// </summary>
        Dictionary<long, List<int>> m_dtKeySrcs = new Dictionary<long, List<int>>();

        /// <summary>
        /// 用来汇总数据源id(data_id)
        /// </summary>
        /// <param name="dtDatas"></param>
        /// <returns></returns>
        private List<torsafen.NativeSummaryReport> ConvertDtDataToList(Dictionary<int, torsafen.NativeCombinationOptReport> dtDatas, bool bSame)
        {
            // Turns native combination results into summary rows, one per key that has at least
            // one report. Same-strategy rows take the first report's parameters; cross rows
            // concatenate every unit's parameters, with strategy names prefixed by the unit key.
            m_dtKeySrcs.Clear();
            List<torsafen.NativeSummaryReport> lsResult = new List<torsafen.NativeSummaryReport>();
            foreach (var kv in dtDatas)
            {
                // Entries without reports are skipped and get no data-source mapping.
                if (kv.Value.reports == null || kv.Value.reports.Count < 1) continue;
                torsafen.NativeSummaryReport rpt = new torsafen.NativeSummaryReport();
                rpt.key = kv.Key;
                rpt.outlineData = kv.Value.summaryReport.stOutlineReportData;
                m_dtKeySrcs.Add(kv.Key, kv.Value.summaryReport.vnDataSrcId);
                if (bSame)
                {
                    rpt.parameters = kv.Value.reports[0].Key;
                }
                else
                {
                    List<torsafen.NativeStrategyArgParam> lsParams = new List<torsafen.NativeStrategyArgParam>();
                    foreach (var p in kv.Value.reports)
                    {
                        UnitNameBaseModel nameModel = new UnitNameBaseModel(p.Value);
                        foreach (var para in p.Key)
                        {
                            // Strategy "MA" in a unit whose StrKey is "U1" becomes "U1.MA", which
                            // matches the prefixed StartParams built for cross columns.
                            para.strategy_name = string.Format("{0}.{1}", nameModel.StrKey, para.strategy_name);
                            lsParams.Add(para);
                        }
                    }
                    rpt.parameters = lsParams.ToArray();
                }
                lsResult.Add(rpt);
            }
            return lsResult;
        }
        /// <summary>
        /// 创建报告
        /// </summary>
        private List<torsafen.NativeSummaryReport> CreateReportWork(long nBeginTime, long nEndTime, ref string strError)
        {
            // Runs on m_CreateWorker. It takes a fresh id, dispatches by report type and source to
            // the matching service or native generator, and on success stores the returned range
            // and a settings snapshot. On a native error it returns null and sets strError.
            List<torsafen.NativeSummaryReport> lsReports = null;
            m_ActID = torsafen.TBNativeInit.GenUniqueID();
            m_isActIdUsing = true;
            if (this.eReportType == EReportType.Normal)
            {
                // Regenerating a single task uses the same services as the matching Init
                // overloads.
                if (eReportSource == EReportSource.Chart)
                {
                    lsReports = m_StrategyResearchService.GetSummaryReports(m_srcResearchModel, m_srcResearchUnitModel, CalcSetting.ToNativeReport(), ref nBeginTime, ref nEndTime, m_ActID);
                }
                else
                {
                    lsReports = m_service.GetSummaryReports(m_OptimizeRptArgs.TaskID, CalcSetting.ToNativeReport(), ref nBeginTime, ref nEndTime, m_ActID);
                }
            }
            else
            {
                // Combination generation takes the full native setting, with the requested range
                // written into its weight setting.
                var setting = CalcSetting.ToNative();
                setting.weightSetting.nBeginTime = nBeginTime;
                setting.weightSetting.nEndTime = nEndTime;
                setting.eReportFlag = 4;

                torsafen.NativeError error;
                Dictionary<int, torsafen.NativeCombinationOptReport> dtDatas = new Dictionary<int, torsafen.NativeCombinationOptReport>();
                if (eReportSource == EReportSource.Chart)
                {
                    // Chart sources pass each unit's optimizer object, and the list is kept in
                    // m_lsNativeCreating for OnDestroy.
                    List<KeyValuePair<torsafen.CNativeArgOptimize, torsafen.NativeCombinationOptRule>> lsCombins = new List<KeyValuePair<torsafen.CNativeArgOptimize, torsafen.NativeCombinationOptRule>>();
                    List<torsafen.CNativeArgOptimize> lsContext = new List<torsafen.CNativeArgOptimize>();
                    if (eReportType == EReportType.SameCombination)
                    {
                        foreach (var unit in this.m_CombinationSettingUnits)
                        {
                            ArgOptimizeTaskInfo task = unit.DataObject as ArgOptimizeTaskInfo;
                            // ConvetToNative(true) builds same-strategy rules, and false builds
                            // cross rules.
                            lsCombins.Add(new KeyValuePair<torsafen.CNativeArgOptimize, torsafen.NativeCombinationOptRule>(task.ArgOptimizeObject, unit.ConvetToNative(true)));
                            lsContext.Add(task.ArgOptimizeObject);
                        }
                        m_lsNativeCreating = lsContext;
                        error = m_NativeCombinationReport.GenerateSameStrategyReport(lsCombins, setting, m_CombinationReportSpi, ref nBeginTime, ref nEndTime, ref dtDatas, m_ActID);
                        // On a native error the message is returned and the previous rows stay on
                        // screen.
                        if (error.no != torsafen.NativeErrCode.EN_OK)
                        {
                            strError = error.note;
                            return null;
                        }
                        if (dtDatas != null && dtDatas.Count > 0)
                        {
                            lsReports = ConvertDtDataToList(dtDatas, true);
                        }

                    }
                    else
                    {
                        foreach (var unit in this.m_CombinationSettingUnits)
                        {
                            ArgOptimizeTaskInfo task = unit.DataObject as ArgOptimizeTaskInfo;
                            lsCombins.Add(new KeyValuePair<torsafen.CNativeArgOptimize, torsafen.NativeCombinationOptRule>(task.ArgOptimizeObject, unit.ConvetToNative(false)));
                            lsContext.Add(task.ArgOptimizeObject);
                        }
                        m_lsNativeCreating = lsContext;
                        error = m_NativeCombinationReport.GenerateCrossCombinationReport(lsCombins, setting, m_CombinationReportSpi, ref nBeginTime, ref nEndTime, ref dtDatas, m_ActID);
                        if (error.no != torsafen.NativeErrCode.EN_OK)
                        {
                            strError = error.note;
                            return null;
                        }
                        if (dtDatas != null && dtDatas.Count > 0)
                        {
                            lsReports = ConvertDtDataToList(dtDatas, false);
                        }
                    }
                }
                else
                {
                    // Batch sources identify each unit by TaskID and use the batch service's
                    // shared native optimizer.
                    List<KeyValuePair<string, torsafen.NativeCombinationOptRule>> lsCombins = new List<KeyValuePair<string, torsafen.NativeCombinationOptRule>>();
                    if (eReportType == EReportType.SameCombination)
                    {
                        foreach (var unit in this.m_CombinationSettingUnits)
                        {
                            var sdUnit = unit.DataObject as COptimizeRptArgs;
                            lsCombins.Add(new KeyValuePair<string, torsafen.NativeCombinationOptRule>(sdUnit.TaskID, unit.ConvetToNative(true)));
                        }
                        error = m_NativeCombinationReport.GenerateSameStrategyReport(lsCombins, m_service.NativeMultiArgOptimize, setting, m_CombinationReportSpi, ref nBeginTime, ref nEndTime, ref dtDatas, m_ActID);
                        if (error.no != torsafen.NativeErrCode.EN_OK)
                        {
                            strError = error.note;
                            return null;
                        }
                        if (dtDatas != null && dtDatas.Count > 0)
                        {
                            lsReports = ConvertDtDataToList(dtDatas, true);
                        }
                    }
                    else
                    {
                        foreach (var unit in this.m_CombinationSettingUnits)
                        {
                            var sdUnit = unit.DataObject as COptimizeRptArgs;
                            lsCombins.Add(new KeyValuePair<string, torsafen.NativeCombinationOptRule>(sdUnit.TaskID, unit.ConvetToNative(false)));
                        }
                        error = m_NativeCombinationReport.GenerateCrossCombinationReport(lsCombins, m_service.NativeMultiArgOptimize, setting, m_CombinationReportSpi, ref nBeginTime, ref nEndTime, ref dtDatas, m_ActID);
                        if (error.no != torsafen.NativeErrCode.EN_OK)
                        {
                            strError = error.note;
                            return null;
                        }
                        if (dtDatas != null && dtDatas.Count > 0)
                        {
                            lsReports = ConvertDtDataToList(dtDatas, false);
                        }
                    }
                }
            }
            // When no reports come back, the range and the snapshot keep their previous values.
            if (lsReports == null) return lsReports;
            this.LBeginTime = nBeginTime;
            this.LEndTime = nEndTime;
            // The snapshot is taken from the settings used for this generation.
            this.CalcSettingBackup = GetCopyCalcSetting(CalcSetting);
            return lsReports;
        }

        #endregion

        private ReportCalcSetting GetCopyCalcSetting(ReportCalcSetting setting)
        {
            // Returns a new ReportCalcSetting built from the given one.
            return new ReportCalcSetting(setting);
        }
        /// <summary>
        /// 结合K线图显示：
        /// 1. 应用此参数（不处于自动交易，如果处于投资组合，就暂停）
        /// 2. 继续自动交易
        /// </summary>
        /// <param name="_Model"></param>
        private void ApplyBestParam(CArgOptimalData _Model)
        {
            // Marks the chosen row as best and writes its parameters and capital back into the
            // stored settings: the task's last layer in single mode, or each unit's last layer in
            // combination modes. Batch sources save through the batch service, and chart sources
            // update the research unit and each matching strategy.
            if (m_bestParamData != null)
            {
                m_bestParamData.IsBestParam = false;
            }
            m_bestParamData = _Model;
            m_bestParamData.IsBestParam = true;
            switch (eReportType)
            {
                case EReportType.Normal:
                    {
                        // The row's capital becomes the task's initial capital.
                        m_OptimizeRptArgs.ReportCalcSetting.dInitCapital = _Model.dInitCapital;
                        var optLayer = m_OptimizeRptArgs.OptimizeSetting.OptimizeLayers.LastOrDefault();

                        if (optLayer != null)
                            ClientHelper.UpdateLayerParameters(_Model.GetStrategyStartArgParams(null), optLayer);
                        #region 保存本次优化设置 为查找报告用
                        if (eReportSource == EReportSource.BatchOptimize)
                        {
                            m_service.SetArgOptSettings(m_OptimizeRptArgs, new COptimizeSetting(m_OptimizeRptArgs.OptimizeSetting),
                                                            new ReportCalcSetting(m_OptimizeRptArgs.ReportCalcSetting), false);
                            // The task profile is saved after every change.
                            m_service.SaveTaskProfile();

                        }
                        else if (eReportSource == EReportSource.Chart)
                        {
                            m_StrategyResearchService.SetArgOptSettings(m_srcResearchModel, m_srcResearchUnitModel, new COptimizeSetting(m_OptimizeRptArgs.OptimizeSetting),
                                                            new ReportCalcSetting(m_OptimizeRptArgs.ReportCalcSetting), false);
                            foreach (var strategy in _Model.GetStrategyStartArgParams(null))
                            {
                                // Strategies are matched by code, and parameters for strategies
                                // absent from the unit are skipped.
                                var tacticSetting = m_srcResearchUnitModel.Tactics.FirstOrDefault(x => x.Master.Code == strategy.strategy_name);
                                if (tacticSetting != null)
                                {
                                    ClientHelper.ApplyNativeArgToParams(strategy.@params, tacticSetting);
                                    m_StrategyResearchService.SetFormularParameterSetting(m_srcResearchModel, m_srcResearchUnitModel, tacticSetting);
                                }
                            }
                        }
                        #endregion
                        break;
                    }
                default:
                    foreach (var unit in this.m_CombinationSettingUnits)
                    {
                        if (eReportSource == EReportSource.BatchOptimize)
                        {
                            var item = unit.DataObject as COptimizeRptArgs;
                            List<torsafen.NativeStrategyArgParam> unitParams;
                            // Same-strategy units all receive the full parameter set; cross units
                            // receive only the parameters recorded under their StrKey.
                            if (eReportType == EReportType.SameCombination)
                                unitParams = _Model.GetStrategyStartArgParams(null);
                            else
                                unitParams = _Model.GetUnitParams(item.OptimizeSetting.StrKey, null);
                            var optLayer = item.OptimizeSetting.OptimizeLayers.LastOrDefault();
                            if (optLayer != null)
                                ClientHelper.UpdateLayerParameters(unitParams, optLayer);
                            item.ReportCalcSetting.dInitCapital = _Model.dInitCapital;
                            m_service.SetArgOptSettings(item, new COptimizeSetting(item.OptimizeSetting),
                                                                new ReportCalcSetting(item.ReportCalcSetting), false);
                            m_service.SaveTaskProfile();

                        }
                        else
                        {
                            var item = (unit.DataObject as ArgOptimizeTaskInfo).OptimizeRptArgs;
                            List<torsafen.NativeStrategyArgParam> unitParams;
                            if (eReportType == EReportType.SameCombination)
                                unitParams = _Model.GetStrategyStartArgParams(null);
                            else
                                unitParams = _Model.GetUnitParams(item.OptimizeSetting.StrKey, null);

                            var optLayer = item.OptimizeSetting.OptimizeLayers.LastOrDefault();
                            if (optLayer != null)
                                ClientHelper.UpdateLayerParameters(unitParams, optLayer);

                            // The research unit is found by name. When none matches, neither the
                            // capital nor the parameters reach the research service for that unit.
                            var groupRptArgs = m_srcResearchModel.Units.Find(c => c.EqualsName(item.OptimizeSetting));
                            if (groupRptArgs != null)
                            {
                                item.ReportCalcSetting.dInitCapital = _Model.dInitCapital;
                                m_StrategyResearchService.SetArgOptSettings(m_srcResearchModel, groupRptArgs, new COptimizeSetting(item.OptimizeSetting),
                                                                new ReportCalcSetting(item.ReportCalcSetting), false);
                                foreach (var strategy in unitParams)
                                {
                                    var tacticSetting = groupRptArgs.Tactics.FirstOrDefault(x => x.Master.Code == strategy.strategy_name);
                                    if (tacticSetting != null)
                                    {
                                        ClientHelper.ApplyNativeArgToParams(strategy.@params, tacticSetting);
                                        m_StrategyResearchService.SetFormularParameterSetting(m_srcResearchModel, groupRptArgs, tacticSetting);
                                    }
                                }
                            }
                        }
                    }
                    break;
            }

            // The chart update comes last and only acts in StrategyResearch mode.
            CheckApplyToChart(_Model);

        }
        /// <summary>应用到K线图表</summary>
        private void CheckApplyToChart(ZenleTec.Modules.Entities.Rpt.CArgOptimalData _Model)
        {
            // Only reports started from a chart have a chart to update.
            if (eReportSource != EReportSource.StrategyResearch) return;

            #region 应用到K线图表
            var kGraphInstance = m_kChartGraphInstance;
            // Without a trade solution service the chart is left unchanged.
            if (kGraphInstance.TradeSolutionService != null)
            {
                // The auto state is read before the parameters change. Auto trading is switched
                // back on only when it was on and the system setting allows restoring it.
                var bIsCurrentAuto = kGraphInstance.TradeModel.IsStatuAuto;
                #region 修改参数
                var lsFormulars = kGraphInstance.TradeModel.ReadAllFormular();
                foreach (var strategy in _Model.GetStrategyStartArgParams(null))
                {
                    var formular = lsFormulars.FirstOrDefault(x => x.TacticSetting.Master.Code == strategy.strategy_name);
                    if (formular != null)
                    {
                        ClientHelper.ApplyNativeArgToParams(strategy.@params, formular.TacticSetting);
                        kGraphInstance.TradeSolutionService.SetStrategyParams(formular.TacticSetting);
                    }
                }
                #endregion
                if (bIsCurrentAuto && SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.EnableOptimizeRestoreAuto)
                    kGraphInstance.TradeSolutionService.SetAutoStatu(true, false);
            }
            #endregion
        }
        /// <summary>
        /// 应用到策略单元
        /// </summary>
        /// <param name="m_Object"></param>
        private void Apply_Executed(object m_Object)
        {
            // The command parameter is the focused row proxy. A missing or unmatched row shows a
            // prompt instead.
            var _Model = GetDataByObject(m_Object as RealTimeProxyForObject);       /**该参数类的队列双击获取的值*/
            if (_Model == null)
            {
                this.MessageBoxService.ShowMessage("请选择操作的优化参数！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            ApplyBestParam(_Model);
        }
        /// <summary>
        /// 应用策略单元和图表
        /// </summary>
        /// <param name="m_Object"></param>
        private void ApplyUnitChart_Executed(object m_Object)
        {
            // Applies the row as Apply_Executed does, then lets the user pick workspaces and
            // pushes the same parameters to every matched trade unit and K-line chart in them.
            var _Model = GetDataByObject(m_Object as RealTimeProxyForObject);       /**该参数类的队列双击获取的值*/
            if (_Model == null)
            {
                this.MessageBoxService.ShowMessage("请选择操作的优化参数！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            ApplyBestParam(_Model);

            var wsKeys = m_service.GetAllUnitChartWorkspaceNames();
            if (wsKeys.Count == 0)
            {
                this.MessageBoxService.ShowMessage("没有可以匹配图表和单元的工作区！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var ctrl = new SelectWorkspacesUC();
            var viewModel = ctrl.ViewModel;
            viewModel.Init(wsKeys.ToList());
            var formOptions = new BriviVik.Common.Interface.FormOptions("请选择要匹配图表和单元的工作区", ctrl.Size, true, null);
            var dialogResult = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().DialogUserControl(ctrl, formOptions);
            // Cancelling or choosing nothing stops here, after the stored settings have already
            // been updated.
            if (dialogResult != System.Windows.Forms.DialogResult.OK || viewModel.HsResult == null || viewModel.HsResult.Count == 0) return;

            List<TradeTreeUnitModelMapper> unitMappers = m_service.SelectedMatchedTradeUnits(m_OptimizeRptArgs, viewModel.HsResult);
            bool bCurrentLoad = false;
            bool bCurrentAuto = false;
            foreach (var unit in unitMappers)
            {
                var progTradeService = m_service.GetProgramTradeService(unit.ProgramTradeSolutionID);
                if (progTradeService != null)
                {
                    // Load and auto states are read for each unit before editing. After the
                    // update, a loaded unit is started again, and an auto unit resumes auto
                    // trading when restoring is enabled.
                    bCurrentLoad = unit.TradeTreeUM.IsStatuLoaded;
                    bCurrentAuto = unit.TradeTreeUM.AutoStarting;
                    #region 修改参数
                    foreach (var strategy in _Model.GetStrategyStartArgParams(null))
                    {
                        var formular = unit.TradeTreeUM.DataObject.Formulars.FirstOrDefault(x => x.TacticSetting.Master.Code == strategy.strategy_name);
                        if (formular != null)
                        {
                            ClientHelper.ApplyNativeArgToParams(strategy.@params, formular.TacticSetting);
                            progTradeService.SetFormularParameterSetting(unit.TradeTreeUM.DataObject, formular.TacticSetting);
                        }
                    }
                    #endregion
                    if (bCurrentAuto && SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.EnableOptimizeRestoreAuto)
                        progTradeService.StartAutoTrade(new List<TradeUnitModel>() { unit.TradeTreeUM.DataObject }, false);
                    if (bCurrentLoad)
                        progTradeService.StartTradeUnit(unit.TradeTreeUM.DataObject);
                }
            }

            var instances = m_service.SelectedMatchedKLineInstance(m_OptimizeRptArgs, viewModel.HsResult);

            foreach (var e in instances)
            {
                // The chart this report came from was already updated by ApplyBestParam, so it is
                // skipped here.
                if (e != m_kChartGraphInstance)
                {
                    #region KChart
                    bCurrentAuto = e.TradeModel.IsStatuAuto;
                    #region 修改参数
                    var lsFormulars = e.TradeModel.ReadAllFormular();
                    foreach (var strategy in _Model.GetStrategyStartArgParams(null))
                    {
                        var formular = lsFormulars.FirstOrDefault(x => x.TacticSetting.Master.Code == strategy.strategy_name);
                        if (formular != null)
                        {
                            ClientHelper.ApplyNativeArgToParams(strategy.@params, formular.TacticSetting);
                            e.TradeSolutionService.SetStrategyParams(formular.TacticSetting);
                        }
                    }
                    #endregion
                    if (bCurrentAuto && SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.EnableOptimizeRestoreAuto)
                        e.TradeSolutionService.SetAutoStatu(true, false);
                    #endregion
                }
            }
        }

        /// <summary>
        /// 仅交易单元中有优化
        /// trading(Export Trading Unit)
        /// </summary>
        /// <param name="obj"></param>
        private void ExportTradeUnit_Executed(object obj)
        {
            // Exports one trade-unit XML file per selected row. The selection must contain at
            // least one row that maps to data.
            var amnySelect = obj as System.Collections.Generic.IList<object>;
            if (amnySelect == null || amnySelect.Count < 1)
            {
                MessageBoxService.ShowMessage("请至少选择1条记录！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var lsDatas = new List<ZenleTec.Modules.Entities.Rpt.CArgOptimalData>(amnySelect.Count);
            foreach (var d in amnySelect)
            {
                var obj_data = GetDataByObject(d as RealTimeProxyForObject);
                if (obj_data != null)
                {
                    lsDatas.Add(obj_data);
                }
            }
            if (lsDatas.Count < 1)
            {
                MessageBoxService.ShowMessage("请至少选择1条记录！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog1.DefaultExt = "*.xml";
            saveFileDialog1.Filter = "策略单元(*.xml)|*.xml";
            saveFileDialog1.InitialDirectory = CyvaNix.Common.DefineHelper.Instance.LastWorkSpaceDirPath;
            saveFileDialog1.Title = "策略单元导出";
            saveFileDialog1.FileName = "优化结果导出单元";
            if (saveFileDialog1.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            var filePath = saveFileDialog1.FileName;
            // The chosen folder is remembered as the last workspace directory. The file name typed
            // in the dialog only decides that folder.
            var dirPath = CyvaNix.Common.DefineHelper.Instance.LastWorkSpaceDirPath = System.IO.Path.GetDirectoryName(filePath);
            // The export continues on a thread-pool task; the command returns at once and a
            // notification reports the outcome.
            Task.Run(() =>
            {
                // One unit model is built and reused, and each row rewrites its parameters and
                // GroupName before it is saved.
                var unitModel = m_service.GetNewTradeUnit(m_OptimizeRptArgs);
                var smTacticManagerService = ServiceLocator.Current.GetInstance<ITacticManagerService>();
                foreach (var formular in unitModel.Formulars)
                {
                    // Strategy definitions are refreshed from the tactic manager when it finds
                    // them.
                    var funcModel = smTacticManagerService.GetStrategy(formular.Code, true, formular.TacticSetting.Master.Author);
                    if (funcModel != null)
                    {
                        formular.TacticSetting.Master = funcModel;
                    }
                }
                var baseName = unitModel.GroupName;
                var fileNames = new List<string>(StartParams.Count);
                foreach (var arg in lsDatas)
                {
                    fileNames.Clear();
                    // Only the optimized parameters listed in StartParams are applied and used in
                    // the name.
                    foreach (var strategy in arg.GetStrategyStartArgParams(StartParams))
                    {
                        var formular = unitModel.Formulars.FirstOrDefault(x => x.TacticSetting.Master.Code == strategy.strategy_name);
                        if (formular != null)
                        {
                            ClientHelper.ApplyNativeArgToParams(strategy.@params, formular.TacticSetting);
                            foreach (var p in strategy.@params)
                                fileNames.Add(p.defaultValue);
                        }
                    }
                    // Base name "Grp" with values 5 and 20 gives "Grp(5,20)". With no matching
                    // strategies the base name is kept; the file path uses unitModel.FileName.
                    unitModel.GroupName = fileNames.Count == 0 ? baseName : baseName + "(" + string.Join(",", fileNames) + ")";
                    m_service.SaveTradeUnit(unitModel, System.IO.Path.Combine(dirPath, unitModel.FileName + ".xml"));
                }
                CyvaNix.Common.ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, torsafen.ENotifyMsgLevel.Info, string.Format("成功导出{0}个策略单元到{1}", lsDatas.Count, dirPath));

            });
        }
        /// <summary>
        /// 按优化策略参数查看
        /// </summary>
        /// <param name="obj"></param>
        private void StrategyProfitRpt_Executed(object obj)
        {
            // Ignored while settings are disabled, which covers loading and regeneration.
            if (!IsEnableSetting)
                return;
            this.ShowDetailRpt(GetDataByObject(obj as RealTimeProxyForObject));
        }
        /// <summary>
        /// 不同品种盈亏测试（多选）
        /// </summary>
        /// <param name="obj"></param>
        private void MultiProfitRpt_Executed(object obj)
        {
            // Sums at least two selected rows into one total report on a background worker.
            var amnySelect = obj as System.Collections.Generic.IList<object>;
            if (amnySelect == null || amnySelect.Count < 2)
            {
                MessageBoxService.ShowMessage("请至少选择2条记录！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var lsDatas = new List<CArgOptimalData>(amnySelect.Count);
            foreach (var d in amnySelect)
            {
                var obj_data = GetDataByObject(d as RealTimeProxyForObject);
                if (obj_data != null)
                {
                    lsDatas.Add(obj_data);
                }
            }
            if (lsDatas.Count < 2)
            {
                MessageBoxService.ShowMessage("请至少选择2条记录！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            clearTotalData();
            BeginCalculate(lsDatas);
        }
        /// <summary>
        /// 明细盈亏测试
        /// </summary>
        /// <param name="obj"></param>
        private void MultiDetailProfitRpt_Executed(object obj)
        {
            if (!IsEnableSetting)
                return;
            // The object is passed unchanged, so it must already be a CArgOptimalData or a
            // COutlineReport.
            ShowDetailRpt(obj);
        }
        private bool ProfitTest_CanExecuted(object obj)
        {
            return true;
        }
        private async void ShowDetailRpt(object model)
        {
            // Opens a docked detail document for one row or for the summary row, after a
            // permission check. In portfolio mode the supplied callback handles the request
            // instead.
            if (model == null)
                return;
            var arg_opt = model as CArgOptimalData;
            var arg_reply = model as COutlineReport;
            if (arg_opt == null && arg_reply == null)
                return;
            //详细报告显示
            if (!ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().QryPermissionAndPrompt(torsafen.NativePrivilegeType.PSA_BATCHOPTIMIZE, true).Enable)
                return;
            if (eReportSource == EReportSource.PortfolioReport)
            {
                PortfolioStrategyProfitAction?.Invoke(arg_opt, CalcSettingBackup);
                return;
            }
            // The detail view uses the settings snapshot, not the settings being edited.
            var rptSetting = CalcSettingBackup.ToNative();
            var modulerService = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>();
            var detailModel = ServiceLocator.Current.GetInstance<StrategyDetailViewModel>();
            detailModel.CalcSetting = rptSetting;

            // The weight map comes from the current group multipliers. With none, the task's group
            // key alone weighs 1, and the total-capital flag is set when more than one group is
            // weighed.
            if (CalcSetting.GroupMulItems.Count > 0)
            {
                rptSetting.weightSetting.mapSrcWeight = CalcSetting.GetDtGroupItems();
            }
            else
            {
                rptSetting.weightSetting.mapSrcWeight.Clear();
                rptSetting.weightSetting.mapSrcWeight.Add(m_nativeGroupKey, 1);
            }
            detailModel.IsOptimizeResult = true;
            detailModel.IsTotalCapital = rptSetting.weightSetting.mapSrcWeight.Count > 1;
            detailModel.FixedTitle += (arg_opt == null ? string.Format(" {0}_", arg_reply?.strDataSrc) : string.Format(" {0}_", m_OptimizeRptArgs.OptimizeSetting.ShowName));
            var detailInfo = new StrategyDetailUC();
            detailInfo.ViewModel = detailModel;
            modulerService.ShowDockDocument(detailInfo, typeof(StrategyDetailUC).AssemblyQualifiedName, detailModel, ModuleItemConstant.StrategyDetailView);
            // A COutlineReport is the summary row; its detail is built from nativeReportCombo with
            // its list of ids, over the current report range.
            if (arg_opt == null)
            {
                rptSetting.dMaxCash = arg_reply.dInitCapital;
                detailModel.Init(nativeReportCombo, arg_reply.listID);
                detailModel.OnCloseAction = CloseOpenedReport;

                m_nOpenedReportCount++;
                detailModel.DoCreateWork(LBeginTime, LEndTime, 0);
            }
            else
            {
                rptSetting.dMaxCash = arg_opt.dInitCapital;
                // Single-task rows initialise the detail from whichever source owns the data.
                if (eReportType == EReportType.Normal)
                {
                    if (eReportSource != EReportSource.PortfolioReport)
                    {
                        var testParam = arg_opt.GetStrategyStartArgParams(null);
                        ClientHelper.ResetDllPathFromLayer(testParam, m_OptimizeRptArgs.OptimizeSetting.OptimizeLayers.LastOrDefault());
                        if (eReportSource == EReportSource.StrategyResearch)
                        {
                            // Only the paths that set OnCloseAction raise the counter, so each
                            // increase is matched by one CloseOpenedReport call.
                            await detailModel.Init(m_NativeArgOptimize, testParam, 0, 0);
                            detailModel.OnCloseAction = CloseOpenedReport;
                            m_nOpenedReportCount++;
                        }
                        else if (eReportSource == EReportSource.BatchOptimize)
                            await detailModel.Init(m_OptimizeRptArgs, testParam, 0, 0);
                        else
                            await detailModel.Init(m_srcResearchModel, m_srcResearchUnitModel, testParam, 0, 0);
                    }
                    // Detail generation covers the row's own time range.
                    detailModel.DoCreateWork(arg_opt.BeginTime, arg_opt.EndTime, 0);
                }
                else
                {
                    // Combination rows look up their data-source ids by row key in m_dtKeySrcs.
                    await detailModel.Init(m_NativeCombinationReport, m_dtKeySrcs[arg_opt.Key], arg_opt.Key, this.eReportType, eReportSource);
                    detailModel.OnCloseAction = CloseOpenedReport;
                    m_nOpenedReportCount++;
                    detailModel.DoCreateWork(arg_opt.BeginTime, arg_opt.EndTime, 0);
                }
            }
        }
        /// <summary>
        /// 滑动优化区间的详细报告
        /// </summary>
        /// <param name="model"></param>
        public async void ShowSlidingDetailRpt(object model)
        {
            // Follows ShowDetailRpt for one sliding-window child or the sliding total, passing the
            // window's key and index instead of a parameter list.
            if (model == null)
                return;
            var slidingData = model as CSlidingArgOptimizeData;
            if (slidingData == null)
                return;
            if (!ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().QryPermissionAndPrompt(torsafen.NativePrivilegeType.PSA_BATCHOPTIMIZE, true).Enable)
                return;
            var rptSetting = CalcSettingBackup.ToNative();
            var modulerService = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>();
            var detailModel = ServiceLocator.Current.GetInstance<StrategyDetailViewModel>();
            rptSetting.dMaxCash = slidingData.dInitCapital;
            detailModel.CalcSetting = rptSetting;

            if (CalcSetting.GroupMulItems.Count > 0)
            {
                rptSetting.weightSetting.mapSrcWeight = CalcSetting.GetDtGroupItems();
            }
            else
            {
                rptSetting.weightSetting.mapSrcWeight.Clear();
                rptSetting.weightSetting.mapSrcWeight.Add(m_nativeGroupKey, 1);
            }
            detailModel.IsOptimizeResult = true;
            detailModel.IsTotalCapital = rptSetting.weightSetting.mapSrcWeight.Count > 1;
            // ReferenceEquals tells the total row apart from an ordinary window.
            detailModel.FixedTitle += (ReferenceEquals(slidingData, TotalReportData) ? string.Format(" {0}_", TotalReportData?.strDataSrc) : string.Format(" {0}_", m_OptimizeRptArgs.OptimizeSetting.ShowName));
            var detailInfo = new StrategyDetailUC();
            detailInfo.ViewModel = detailModel;
            modulerService.ShowDockDocument(detailInfo, typeof(StrategyDetailUC).AssemblyQualifiedName, detailModel, ModuleItemConstant.StrategyDetailView);
            if (eReportType == EReportType.Normal)
            {
                if (eReportSource == EReportSource.StrategyResearch)
                {
                    await detailModel.Init(m_NativeArgOptimize, null, slidingData.Key, slidingData.Index);
                    detailModel.OnCloseAction = CloseOpenedReport;
                    m_nOpenedReportCount++;
                }
                else if (eReportSource == EReportSource.BatchOptimize)
                    await detailModel.Init(m_OptimizeRptArgs, null, slidingData.Key, slidingData.Index);
                else
                    await detailModel.Init(m_srcResearchModel, m_srcResearchUnitModel, null, slidingData.Key, slidingData.Index);
            }
            // Combination report types skip Init and only start generation over the window's
            // range.
            detailModel.DoCreateWork(slidingData.BeginTime, slidingData.EndTime, 0);
        }
        /// <summary>
        /// 根据滑动优化区间生成策略单元
        /// </summary>
        /// <param name="parentModel"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public TradeUnitModel GetUnitModel(object parentModel, object model)
        {
            // Builds a trade unit for one sliding window: each goods' data range is set to the
            // window and the parent row's parameters are applied. It returns null for objects that
            // are not windows and for the last window of a row.
            var slidingData = model as CSlidingArgOptimizeData;
            if (slidingData == null)
                return null;
            var optData = parentModel as CArgOptimalData;
            if (optData == null)
                optData = model as CArgOptimalData;
            if (optData == null || ReferenceEquals(slidingData, optData.Childs.LastOrDefault()))
                return null;
            var rangeSetting = new DataRangeSetting();
            // A begin-end range with an enabled end date, converted into a DataRange before it is
            // copied.
            rangeSetting.RangeType = torsafen.NativeDataRangeType.BEGINEND;
            rangeSetting.SampleStartDate = CyvaNix.Common.NormalCommon.UnixMillTimeToDateTime(slidingData.BeginTime);
            rangeSetting.SampleEndDate = CyvaNix.Common.NormalCommon.UnixMillTimeToDateTime(slidingData.EndTime);
            rangeSetting.EnableSampleEndDate = true;
            rangeSetting.SampleSettingToDataRange(true);
            var unitModel = m_service.GetNewTradeUnit(m_OptimizeRptArgs);
            foreach (var goods in unitModel.Goods)
            {
                // Only the range part is copied into each goods setting.
                goods.GoodsSetting.DataRangeSetting.DataRange.CopyFrom(rangeSetting.DataRange, ZenleTec.Services.Model.GoodsProperty.EDataRangeCopyFlag.Range);
                goods.GoodsSetting.DataRangeSetting.SampleSettingFromDataRange();
            }
            foreach (var strategy in optData.GetStrategyStartArgParams(null))
            {
                var formular = unitModel.Formulars.FirstOrDefault(x => x.TacticSetting.Master.Code == strategy.strategy_name);
                if (formular != null)
                {
                    ClientHelper.ApplyNativeArgToParams(strategy.@params, formular.TacticSetting);
                }
            }
            return unitModel;
        }
        #region 盈亏测试
        private void DetailRptSpi_Progress(object sender, StrategyDetailViewModel.DetailRptProgressEventArgs e)
        {
            // Only progress of the total group is shown; P2 formats 0.1234 as about 12.34%.
            if (!StrategyDetailViewModel.DetailRptSpi.IsTotalGroup(e.GroupKey))
                return;
            this.RefreshStatuInfoAction?.Invoke(string.Format("报告生成进度：{0:P2}", e.Progress));
        }
        /// <summary>
        /// 开始多选汇总计算
        /// </summary>
        /// <param name="lsDatas"></param>
        public void BeginCalculate(List<CArgOptimalData> lsDatas)
        {
            // Cancels any running summary and replaces m_CalSummaryWorker, so the old worker's
            // completion is ignored.
            EndCalculate();
            var worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += CalculateWorker_DoWork;
            worker.RunWorkerCompleted += CalculateWorker_RunWorkerCompleted;
            m_CalSummaryWorker = worker;
            LoadStatusInfo = "正在汇总...";
            worker.RunWorkerAsync(lsDatas);
        }
        private void CalculateWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Results from a replaced or cancelled worker are dropped.
            var worker = sender as BackgroundWorker;
            if (worker != m_CalSummaryWorker || worker.CancellationPending)
                return;
            m_CalSummaryWorker = null;
            LoadStatusInfo = string.Empty;
            // After the view has closed, this may be the last busy worker, so disposal is
            // attempted.
            if (CheckDisposeInstance())
                return;
            var strError = e.Result as string;
            if (!string.IsNullOrEmpty(strError))
            {
                MessageBoxService.ShowMessage(strError, "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (RefreshTotalAction != null)
                RefreshTotalAction();
        }
        private void CalculateWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Builds one layer setting per row, holding every data-layer index and the row's
            // parameters with DLL paths taken from the last layer, and sums the capital. It then
            // adds the sources to the shared report combo and generates the total into
            // detailRptData, checking for cancellation between steps.
            var worker = sender as BackgroundWorker;
            var lsDatas = e.Argument as List<CArgOptimalData>;
            int[] layerIndexs = m_OptimizeRptArgs.GetAllDataLayerIndex().ToArray();
            var lsLayerSettings = new List<torsafen.NativeLayerReportSetting>(lsDatas.Count);
            var lastLayer = m_OptimizeRptArgs.OptimizeSetting.OptimizeLayers.LastOrDefault();
            double dInitCapital = 0;
            foreach (var data in lsDatas)
            {
                var testParam = data.GetStrategyStartArgParams(null);
                ClientHelper.ResetDllPathFromLayer(testParam, lastLayer);
                var layerSetting = new torsafen.NativeLayerReportSetting();
                layerSetting.layerIndex = layerIndexs;
                layerSetting.param = testParam.ToArray();
                lsLayerSettings.Add(layerSetting);
                dInitCapital += data.dInitCapital;
            }
            if (worker.CancellationPending)
                return;
            torsafen.NativeError error = null;
            var lsDataSrcIds = new List<List<int>>();
            var reportCombo = nativeReportCombo;
            // Created on first use and kept for later runs and for detail views.
            if (reportCombo == null)
                nativeReportCombo = reportCombo = new torsafen.CNativeReportCombo(torsafen.NativeReportWorkType.EReport_Strategy);
            // Each call on the combo is serialised with lock, because a cancelled worker can still
            // be running while a newer one starts.
            lock (reportCombo)
            {
                reportCombo.ClearDataSrc();
            }
            // Batch sources reference their data by TaskID through the batch service's optimizer;
            // the others use an optimizer object and a report path.
            if (eReportSource == EReportSource.BatchOptimize)
            {
                var lsSources = new List<KeyValuePair<string, torsafen.NativeLayerReportSetting>>();
                foreach (var layerSetting in lsLayerSettings)
                    lsSources.Add(new KeyValuePair<string, torsafen.NativeLayerReportSetting>(m_OptimizeRptArgs.TaskID, layerSetting));
                if (worker.CancellationPending)
                    return;
                lock (reportCombo)
                {
                    error = reportCombo.AddDataSources(m_service.NativeMultiArgOptimize, lsSources, ref lsDataSrcIds, torsafen.TBNativeInit.GenUniqueID());
                }
            }
            else
            {
                torsafen.CNativeArgOptimize argOptimize = null;
                string reportPath = string.Empty;
                if (eReportSource == EReportSource.StrategyResearch)
                {
                    argOptimize = m_NativeArgOptimize;
                }
                else
                {
                    var taskInfo = m_StrategyResearchService.GetArgOptimizeTaskInfo(m_srcResearchModel, m_srcResearchUnitModel);
                    argOptimize = taskInfo.ArgOptimizeObject;
                    reportPath = taskInfo.ReportPath;
                }
                var lsSources = new List<KeyValuePair<torsafen.CNativeArgOptimize, KeyValuePair<string, torsafen.NativeLayerReportSetting>>>();
                foreach (var layerSetting in lsLayerSettings)
                    lsSources.Add(new KeyValuePair<torsafen.CNativeArgOptimize, KeyValuePair<string, torsafen.NativeLayerReportSetting>>(argOptimize, new KeyValuePair<string, torsafen.NativeLayerReportSetting>(reportPath, layerSetting)));
                if (worker.CancellationPending)
                    return;
                lock (reportCombo)
                {
                    error = reportCombo.AddDataSources(lsSources, ref lsDataSrcIds, torsafen.TBNativeInit.GenUniqueID());
                }
            }
            if (worker.CancellationPending)
                return;
            if (error.no != torsafen.NativeErrCode.EN_OK)
            {
                e.Result = string.Format("计算汇总时，数据源添加失败，{0}", error.note);
                return;
            }
            var lsIds = new List<int>();
            if (lsDataSrcIds != null)
            {
                foreach (var ids in lsDataSrcIds)
                {
                    foreach (var id in ids)
                        lsIds.Add(id);
                }
            }
            // Fewer than two ids cannot form a summary.
            if (lsIds.Count < 2)
            {
                e.Result = "计算汇总时，数据源添加失败！";
                return;
            }
            if (worker.CancellationPending)
                return;
            long nBeginTime = LBeginTime;
            long nEndTime = LEndTime;
            // Without multipliers, one item for this group is added with the system multiplier.
            // The item stays in the snapshot for later runs.
            if (CalcSettingBackup.GroupMulItems.Count == 0 && m_nativeGroupKey != null)
            {
                CalcSettingBackup.GroupMulItems.Add(new ReportCalcGroupMulItem(m_nativeGroupKey, SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ReportCalcSetting.GetItemMul(m_nativeGroupKey)));
            }
            var calcSetting = CalcSettingBackup.ToNative();
            // The summed capital of the chosen rows becomes the cash for the total.
            calcSetting.dMaxCash = dInitCapital;
            calcSetting.eReportFlag = 4;
            calcSetting.weightSetting.nBeginTime = nBeginTime;
            calcSetting.weightSetting.nEndTime = nEndTime;
            detailRptData.Clear();
            lock (reportCombo)
            {
                error = reportCombo.StartGenerate(lsIds, calcSetting, detailRptSpi);
            }
            if (!error.Succcess)
            {
                e.Result = error.note;
                return;
            }
            if (detailRptData.TotalReport == null)
            {
                e.Result = "计算汇总失败！";
                return;
            }
            if (worker.CancellationPending)
                return;
            // With three source lists the total row is named 总[3].
            var totalData = new COutlineTreeUnitReportData(detailRptData.TotalReport);
            totalData.NameBaseModel.UnitName = string.Format("总[{0}]", lsDataSrcIds.Count);
            // Assigned from the worker thread; the completion handler then calls
            // RefreshTotalAction.
            TotalReportData = totalData;
        }
        /// <summary>
        /// 结束汇总计算
        /// </summary>
        public void EndCalculate()
        {
            // Requests cancellation and drops the reference, so that worker's completion is
            // ignored.
            var worker = m_CalSummaryWorker;
            if (worker != null)
                worker.CancelAsync();
            m_CalSummaryWorker = null;
            LoadStatusInfo = string.Empty;
        }
        private void clearTotalData()
        {
            // The total row is cleared only once a combo exists.
            if (nativeReportCombo != null)
            {
                TotalReportData = null;
                if (RefreshTotalAction != null)
                    RefreshTotalAction();
            }
        }
        /// <summary>
        /// 添加数据源到投资组合报告
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="batchLayerFlag"></param>
        public void AddDataSrcToPortfolioReport(object obj, BatchLayerFlag batchLayerFlag)
        {
            // Sends the selected rows to the portfolio report selector as data sources. The
            // argument must be a list of selected rows.
            var amnySelect = obj as System.Collections.Generic.IList<object>;
            var lsDatas = new List<CArgOptimalData>(amnySelect.Count);
            foreach (var d in amnySelect)
            {
                var obj_data = GetDataByObject(d as RealTimeProxyForObject);
                if (obj_data != null)
                {
                    lsDatas.Add(obj_data);
                }
            }
            if (lsDatas.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择要添加的记录！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (!ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().QryPermissionAndPrompt(torsafen.NativePrivilegeType.PSA_ACCOUNTANALYSIS, true).Enable)
                return;
            int[] layerIndexs = m_OptimizeRptArgs.GetAllDataLayerIndex().ToArray();
            var lsLayerSettings = new List<torsafen.NativeLayerReportSetting>(lsDatas.Count);
            var lsDescs = new List<string>(lsDatas.Count);
            var lastLayer = m_OptimizeRptArgs.OptimizeSetting.OptimizeLayers.LastOrDefault();
            double dInitCapital = 0;
            foreach (var data in lsDatas)
            {
                // The description joins the optimized parameters as name(value) with "_", for
                // example "Fast(5)_Slow(20)".
                lsDescs.Add(string.Join("_", data.GetStrategyStartArgParams(StartParams).SelectMany(c => c.@params.Select(p => p.strName + "(" + p.defaultValue + ")"))));
                var testParam = data.GetStrategyStartArgParams(null);
                ClientHelper.ResetDllPathFromLayer(testParam, lastLayer);
                var layerSetting = new torsafen.NativeLayerReportSetting();
                layerSetting.layerIndex = layerIndexs;
                layerSetting.param = testParam.ToArray();
                lsLayerSettings.Add(layerSetting);
                dInitCapital += data.dInitCapital;
            }
            var loadArgs = new CombiRptLoadDataArgs() { WorkSpace = m_workSpaceName, OptimizeArg = m_OptimizeRptArgs, DescList = lsDescs };
            // The sources take the same two shapes as in the summary worker. Every non-batch
            // source, StrategyResearch included, is tagged as Chart.
            if (eReportSource == EReportSource.BatchOptimize)
            {
                var lsSources = new List<KeyValuePair<string, torsafen.NativeLayerReportSetting>>();
                foreach (var layerSetting in lsLayerSettings)
                    lsSources.Add(new KeyValuePair<string, torsafen.NativeLayerReportSetting>(m_OptimizeRptArgs.TaskID, layerSetting));
                loadArgs.ReportSource = EReportSource.BatchOptimize;
                loadArgs.ExInfos = lsSources;
            }
            else
            {
                torsafen.CNativeArgOptimize argOptimize = null;
                string reportPath = string.Empty;
                if (eReportSource == EReportSource.StrategyResearch)
                {
                    argOptimize = m_NativeArgOptimize;
                }
                else
                {
                    var taskInfo = m_StrategyResearchService.GetArgOptimizeTaskInfo(m_srcResearchModel, m_srcResearchUnitModel);
                    argOptimize = taskInfo.ArgOptimizeObject;
                    reportPath = taskInfo.ReportPath;
                }
                var lsSources = new List<KeyValuePair<torsafen.CNativeArgOptimize, KeyValuePair<string, torsafen.NativeLayerReportSetting>>>();
                foreach (var layerSetting in lsLayerSettings)
                    lsSources.Add(new KeyValuePair<torsafen.CNativeArgOptimize, KeyValuePair<string, torsafen.NativeLayerReportSetting>>(argOptimize, new KeyValuePair<string, torsafen.NativeLayerReportSetting>(reportPath, layerSetting)));
                loadArgs.ReportSource = EReportSource.Chart;
                loadArgs.ExInfos = lsSources;
            }
            loadArgs.LayerFlag = batchLayerFlag;
            ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().ShowPortfolioReportSelect(loadArgs);
        }
        #endregion

        #region 图表的访问
        /// <summary>
        /// 折线图访问
        /// </summary>
        /// <param name="obj"></param>
        private void LineChart_Excuted(object obj)
        {
            this.Graphic_Executed(ERptChart.Line, obj);
        }
        /// <summary>
        /// 柱状图访问
        /// </summary>
        /// <param name="obj"></param>
        private void BarChart_Excuted(object obj)
        {
            this.Graphic_Executed(ERptChart.Bar, obj);
        }
        /// <summary>
        /// 面积图访问
        /// </summary>
        /// <param name="obj"></param>
        private void AreaChart_Excuted(object obj)
        {
            this.Graphic_Executed(ERptChart.Area, obj);
        }
        /// <summary>
        /// 矩阵图访问
        /// </summary>
        /// <param name="obj"></param>
        private void TableChart_Excuted(object obj)
        {
            this.Graphic_Executed(ERptChart.Table, obj);
        }
        /// <summary>
        /// 图表展示
        /// </summary>
        /// <param name="chart"></param>
        /// <param name="obj"></param>
        private void Graphic_Executed(ERptChart chart, object obj)
        {
            // Switches between the three chart types and the table; Table, and any other value,
            // restore the table.
            switch (chart)
            {
                case ERptChart.Line: //折线图
                    this.RptResultVisibility = false;
                    this.BarChartVisibility = false;
                    this.LineChartVisibility = true;
                    this.AreaChartVisibility = false;
                    this.ChartVisibility = true;
                    SetRptDisplayleItem(ERptDisplayleItem.RptChart);
                    break;
                case ERptChart.Bar: //直方图
                    this.RptResultVisibility = false;
                    this.BarChartVisibility = true;
                    this.LineChartVisibility = false;
                    this.AreaChartVisibility = false;
                    this.ChartVisibility = true;
                    SetRptDisplayleItem(ERptDisplayleItem.RptChart);
                    break;
                case ERptChart.Area: //面积图
                    this.RptResultVisibility = false;
                    this.BarChartVisibility = false;
                    this.LineChartVisibility = false;
                    this.AreaChartVisibility = true;
                    this.ChartVisibility = true;
                    SetRptDisplayleItem(ERptDisplayleItem.RptChart);
                    break;
                case ERptChart.Table: //矩阵图
                default:
                    this.RptResultVisibility = true;
                    this.BarChartVisibility = false;
                    this.LineChartVisibility = false;
                    this.AreaChartVisibility = false;
                    this.ChartVisibility = false;
                    SetRptDisplayleItem(ERptDisplayleItem.RptResult);
                    break;
            }
        }
        #endregion

        #region 智能筛选
        /// <summary>智能筛选</summary>
        private void AutoFilter_Executed()
        {
            MessageBoxService.ShowMessage("功能未实现！", "提示", MessageButton.OK, MessageIcon.Information);
        }
        #endregion

        #endregion

        #region OptRespHandler

        /// <summary>
        /// 最终优化结果报告刷新
        /// </summary>
        /// <param name="lsReportDatas"></param>
        private void UpdateFinalOptimizeReport(List<torsafen.NativeSummaryReport> lsReportDatas)
        {
            // Dates are taken from LBeginTime and LEndTime, so callers must set those first.
            this.BeginDate = CyvaNix.Common.NormalCommon.UnixMillTimeToDateTime(LBeginTime);
            this.EndDate = CyvaNix.Common.NormalCommon.UnixMillTimeToDateTime(LEndTime);
            CreateTreeListDatas(lsReportDatas);
            CheckRefreshDatasByUI(false);
        }
        private void UpdateFinalOptimizeReport(List<torsafen.NativePosOptimizeReport> lsReports)
        {
            this.BeginDate = CyvaNix.Common.NormalCommon.UnixMillTimeToDateTime(LBeginTime);
            this.EndDate = CyvaNix.Common.NormalCommon.UnixMillTimeToDateTime(LEndTime);
            CreateTreeListDatas(lsReports);
            CheckRefreshDatasByUI(false);
        }

        /// <summary>
        /// 交易优化结果表格
        /// </summary>
        /// <param name="lsReportDatas">单元参数，优化参数，开始时间，结束时间，优劣值，区间序号的结构体信息</param>
        private void CreateTreeListDatas(List<torsafen.NativeSummaryReport> lsReportDatas)
        {
            // Groups summaries by key: the first report for a key becomes a numbered row, and
            // later reports with that key become sliding-window children. With sliding active, a
            // key-0 report after the first row is the sliding total.
            Dictionary<long, CArgOptimalData> dt = new Dictionary<long, CArgOptimalData>();
            int seq = 1;
            foreach (var report in lsReportDatas)
            {
                // Keys 7,7,7,9,0 with sliding active give row Seq 1 for key 7 with two children,
                // row Seq 2 for key 9, and the total from key 0.
                if (report.key == 0 && seq > 1 && m_optimizeSetting.SlidingArgsSetting.IsActitive)
                {
                    TotalReportData = new CSlidingArgOptimizeData(report);
                    if (RefreshTotalAction != null)
                        RefreshTotalAction();
                    continue;
                }
                if (!dt.ContainsKey(report.key))
                {
                    // Seq counts rows only, not children, so it is unique among rows and
                    // GetDataByObject can find rows by it.
                    dt.Add(report.key, new CArgOptimalData(report, this.StartParams, this.ExTargets) { Seq = seq++ });
                }
                else
                {
                    dt[report.key].Childs.Add(new CSlidingArgOptimizeData(report));
                }
            }
            m_lsReportDatas = lsReportDatas;
            m_OrignalRptList.Clear();
            // Rows follow the order in which their keys first appear.
            m_OrignalRptList.AddRange(dt.Values);
        }
        private void CreateTreeListDatas(List<torsafen.NativePosOptimizeReport> lsReports)
        {
            List<CArgOptimalData> lsResult = new List<CArgOptimalData>();
            int seq = 1;
            foreach (var report in lsReports)
            {
                var rpt = new CArgOptimalData(report, this.StartParams, this.ExTargets) { Seq = seq++ };
                // Portfolio reports carry no native key, so the row's Key is its Seq.
                rpt.Key = rpt.Seq;
                lsResult.Add(rpt);
            }
            m_lsOptimizeReports = lsReports;
            m_OrignalRptList.Clear();
            m_OrignalRptList.AddRange(lsResult);
        }
        /// <summary>
        /// 当前交易优化状态
        /// </summary>
        /// <param name="optInfo"></param>
        private void OnCurrentOptimizeStatus(torsafen.NativeCurrentOptInfo optInfo)
        {
            // Over, run error and cancel all set IsFinish, which ends the polling loop in
            // Optimize_DoWork.
            m_OptimizeRptViewInfo.Updata(optInfo);
            if (optInfo.opt_status == torsafen.NativeOptimizeStatus.ARG_OPT_OVER || optInfo.opt_status == torsafen.NativeOptimizeStatus.ARG_OPT_RUNERROR ||
                optInfo.opt_status == torsafen.NativeOptimizeStatus.ARG_OPT_CANCEL)
            {
                m_OptimizeRptArgs.IsFinish = true;
            }

        }

        /// <summary>
        /// 优化数据层
        /// </summary>
        private void OnOptimizeDataLayerNotify(object sender, OptimizeDataLayerNotifyEventArgs e)
        {
            var arg = e.DataLayerInfoList.FirstOrDefault();
            if (arg != null)
            {
                // The bar count comes from the first data layer only.
                m_OptimizeRptArgs.BarCount = m_OptimizeRptViewInfo.BarCount = Convert.ToInt32(arg.barCount);
            }
        }
        /// <summary>
        /// 优化数据层变化
        /// </summary>
        private void OnOptimizeLayerSettingNotify(object sender, OptimizeLayerSettingNotifyEventArgs e)
        {
            // Changed layer settings go to the batch service, and the trade setting is stored on
            // the task arguments.
            m_service.UpdateLayerSettings(m_OptimizeRptArgs, e.LayerSettingInfoList);
            m_OptimizeRptArgs.UpdateTradeSetting(e.StrategyTradeSetting);
        }
        /// <summary>
        /// 优化结果通知
        /// </summary>
        /// <param name="optimalResult"></param>
        private void OnOptimizedResultDelegate(torsafen.NativeOptimalResult optimalResult)
        {
            // Builds the rows from the final result, writes the optimized parameters into the
            // layers, records the result info, and sets IsFinish, which ends the polling loop.
            CreateTreeListDatas(optimalResult.report.ToList());
            ClientHelper.UpdateOptimizeParameters(optimalResult.@params, m_optimizeSetting.OptimizeLayers);
            m_OptimizeRptViewInfo.OptimitalTemplateDesc = optimalResult.note;
            m_OptimizeRptViewInfo.SetDataRangeBeginEnd(optimalResult.beginBarTime, optimalResult.endBarTime);
            m_OptimizeRptViewInfo.FinishedTime = optimalResult.finishTime;
            m_OptimizeRptViewInfo.ResultCount = optimalResult.filterCount;
            m_OptimizeRptArgs.IsFinish = true;
            m_OptimizeRptArgs.GetAllPropertyFromViewInfo();
        }

        /// <summary>
        /// 组合报告计算中
        /// </summary>
        /// <param name="progress"></param>
        private void OnCombineOptProgress(torsafen.NativeCombineOptProgress progress)
        {
            // -0.25 shows as data preparation at 25.00%.
            if (progress.progress < 0)        //加载数据源的进度
            {
                this.RefreshStatuInfoAction?.Invoke(string.Format("数据准备进度：{0:P2}", -progress.progress));
            }
            else
            {
                this.RefreshStatuInfoAction?.Invoke(string.Format("报告生成进度：{0:P2}", progress.progress));
            }
        }
        #endregion

        /// <summary>
        /// 根据回测结果设置汇总的开始结束日期
        /// </summary>
        private void ResetBeginEndDateByResult()
        {
            // Takes the range from the first row, otherwise from the view info, then derives the
            // bounds from the dates, so the end becomes 23:59:59.950 of the end day.
            var rpts = this.m_OrignalRptList;
            var result = rpts?.FirstOrDefault();
            if (result != null)
            {
                this.BeginDate = CyvaNix.Common.NormalCommon.UnixMillTimeToDateTime(result.BeginTime);
                this.EndDate = CyvaNix.Common.NormalCommon.UnixMillTimeToDateTime(result.EndTime);
            }
            else
            {
                // m_OptimizeRptViewInfo is null in portfolio mode, and the portfolio Init does not
                // call this method.
                this.BeginDate = CyvaNix.Common.NormalCommon.UnixMillTimeToDateTime(this.m_OptimizeRptViewInfo.lBeginTime);
                this.EndDate = CyvaNix.Common.NormalCommon.UnixMillTimeToDateTime(this.m_OptimizeRptViewInfo.lEndTime);
            }
            LBeginTime = CyvaNix.Common.NormalCommon.DateTimeToUnixMillTime(BeginDate);
            LEndTime = CyvaNix.Common.NormalCommon.DateTimeToUnixMillTime(EndDate.AddDays(1).Date.AddMilliseconds(-50));

        }
        /// <summary>
        /// 根据对象返回优化结果
        /// </summary>
        /// <param name="_Model"></param>
        /// <returns></returns>
        private CArgOptimalData GetDataByObject(DevExpress.Data.RealTimeProxyForObject _Model)
        {
            // The proxy's Content holds property descriptor and value pairs, and the Seq entry
            // identifies the row in CombiRptList. A null proxy, or a Seq that is not displayed,
            // gives null.
            if (_Model == null || _Model.Content == null)
                return null;

            var kvp = _Model.Content.Where(n => ((MemberDescriptor)n.Key).Name == "Seq").FirstOrDefault();
            var nSeq = (int)kvp.Value;
            var iData = CombiRptList.FirstOrDefault(c => c.Seq == nSeq);

            return iData as CArgOptimalData;
        }

        #region IDocumentContent
        public Object Title
        {
            get
            {
                return FixedTitle;
            }
        }

        public IDocumentOwner DocumentOwner
        {
            get;
            set;
        }

        /// <summary>
        /// Left empty, so closing is never vetoed.
        /// </summary>
        public void OnClose(System.ComponentModel.CancelEventArgs e)
        {
        }
        /// <summary>
        /// 关闭摁钮
        /// </summary>
        public void OnDestroy()
        {
            // Called when the document closes. It marks the view closed, cancels a running
            // optimization, stops an in-progress generation by its id, then attempts disposal,
            // which otherwise waits for the busy work to finish.
            Logger.Info("OptimizeResultViewModel Destroy Start");
            m_bClosed = true;

            if (this.m_Worker != null && this.m_Worker.IsBusy)
            {
                this.m_OptimizeRptViewInfo.bIsCancel = true;
                this.m_NativeArgOptimize?.CancelOptimize();
                this.m_Worker.CancelAsync();
            }

            if (m_isActIdUsing)
            {
                m_isActIdUsing = false;
                // The stop target mirrors the dispatch in CreateReportWork.
                if (eReportType == EReportType.Normal)
                {
                    if (eReportSource == EReportSource.Chart)
                    {
                        m_StrategyResearchService.StopSummary(m_srcResearchModel, m_srcResearchUnitModel, m_ActID);
                    }
                    else
                    {
                        m_service.StopSummary(m_ActID);                     //关闭：通知报告窗口停止汇总
                    }
                }
                else
                {
                    if (eReportSource == EReportSource.Chart)
                    {
                        m_NativeCombinationReport.Stop(m_lsNativeCreating, m_ActID);
                        m_lsNativeCreating = new List<torsafen.CNativeArgOptimize>();
                    }
                    else
                    {
                        m_NativeCombinationReport.Stop(m_service.NativeMultiArgOptimize, m_ActID);
                    }
                }
                m_ActID = -1;
            }
            CheckDisposeInstance();
            Logger.Info("OptimizeResultViewModel Destroy End");
        }

        /// <summary>
        /// 资源释放
        /// </summary>
        /// <returns>true是否释放成功</returns>
        private bool CheckDisposeInstance()
        {
            //关闭：通知释放
            if (m_bClosed && !m_CreateWorker.IsBusy && (this.m_Worker == null || !this.m_Worker.IsBusy) && m_nOpenedReportCount < 1 && this.m_CalSummaryWorker == null)
            {
                // Release happens only when the view is closed, no worker is busy, no opened
                // detail report remains and no summary worker is set. Every completion handler
                // calls this, so whichever piece finishes last performs the release.
                Logger.Info(string.Format("{0}({1}) Dispose Start......", this.FixedTitle, this.SeqNo));
                m_ArgOptimizeSpi.OptimizeDataLayerNotify -= OnOptimizeDataLayerNotify;
                m_ArgOptimizeSpi.OptimizeLayerSettingNotify -= OnOptimizeLayerSettingNotify;
                EndCalculate();
                CombiRptList.Clear();       //刷新优化结果平台
                m_OrignalRptList.Clear();

                var nativeArgOptimize = this.m_NativeArgOptimize;
                this.m_NativeArgOptimize = null;
                var nativeCombinationReport = this.m_NativeCombinationReport;
                this.m_NativeCombinationReport = null;
                m_ArgOptimizeSpi.ArgOptimizeStatusDelegate = null;
                m_ArgOptimizeSpi.OptimizedResultDelegate = null;
                m_ArgOptimizeSpi = null;

                m_CombinationReportSpi.OnProgressAction = null;
                m_CombinationReportSpi = null;
                // Native objects are disposed on a background task after the status spi is
                // unregistered.
                Task.Run(() =>
                {
                    if (nativeArgOptimize != null)
                    {
                        nativeArgOptimize.registerStatusSpi(null);
                        nativeArgOptimize.Dispose();
                        nativeArgOptimize = null;
                    }
                    if (nativeCombinationReport != null)
                    {
                        nativeCombinationReport.Dispose();
                        nativeCombinationReport = null;
                    }
                });

                Logger.Info(string.Format("{0}({1}) Dispose End", this.FixedTitle, this.SeqNo));
                return true;
            }
            return false;
        }
        private void CloseOpenedReport()
        {
            // Called when a detail view opened with this callback closes; disposal may now go
            // ahead.
            m_nOpenedReportCount--;
            this.CheckDisposeInstance();
        }
        #endregion
    }
}
