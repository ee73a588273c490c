/*
 * Backs a portfolio analysis document: it holds the report calculation settings (CalcSetting plus
 * backup copies), exposes bindable properties and commands, and opens strategy detail report
 * documents for selected units. The constructor wires the commands, the spi callbacks and a
 * background worker, then calls LoadData, which seeds CalcSetting from the global report settings
 * and snapshots it into CalcSettingBackup. Opening a report copies that backup, keeps weights only
 * for the groups of the selected units, computes a cash cap with GetCapical, and hands the setting
 * to a new StrategyDetailViewModel, which is shown before it is initialised and run. The
 * data-source IDs in m_mapDataSrcIDAndTradeSolutionName and the entries in m_mapGroupKeys link the
 * selected units to their weight keys. ShowTradeReview caches one saved review directory per
 * report and opens it in a chart through a looked-up strategy.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using SortedRemains = System.Collections.Generic.SortedSet<int>;
using BriviVik.Common;
using System.Windows.Forms;
using BriviVik.Common.Interface;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Rpt;
using LanroVik;
using DevExpress.Mvvm.UI;
using DevExpress.XtraDialogs.Dialogs;
using DevExpress.XtraBars.Alerter;
using ZenleTec.Modules.Entities.TradeUnit;
using torsafen;
using ZenleTec.Services.Model.NativeSpi;
using CyvaNix;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common.Services;
using ZenleTec.Services.Model.Authen;

namespace ZenleTec.Modules.Rpt.Views
{
    public partial class PortfolioReportViewModel : TBViewModel, IDocumentContent
    {
        /// <summary>
        /// Created in the constructor around detailRptData; its Progress event and merge-summary
        /// callback are routed back to this view model.
        /// </summary>
        private StrategyDetailViewModel.DetailRptSpi detailRptSpi;

        private StrategyDetailViewModel.DetailRptData detailRptData = new StrategyDetailViewModel.DetailRptData();
        const string StrWsTradeData = "交易数据";

        const string StrWsImportReport = "导入报告";

        const string StrWsAddDataSource = "添加数据源";

        const string StrChangeName = "重命名";

        public const string StrFileExt = ".crpt.gz";

        public const string StrCsvExt = ".csv";

        private bool m_bInited = false;

        public Action<NativePosOptimizeProgress> PosOptimizeProgressAction { get; set; }

        /// <summary>
        /// One report combo instance is shared by every detail document opened from here, because
        /// Open_Executed and HandleOptimizeStrategyProfit both pass it to Init.
        /// </summary>
        private CNativeReportCombo m_NativeReportCombo = new CNativeReportCombo(NativeReportWorkType.EReport_Analysis);

        /// <summary>
        /// Lazily filled by ShowTradeReview on first use and then reused, so the strategy lookup
        /// happens only until it succeeds once.
        /// </summary>
        private Modules.Entities.Tactic.CFuncModel m_TradeReviceFunc = null;

        private NativeEReportType m_reportCreating;

        private List<int> m_lsDetailIDCalcing = null;

        private List<NativePosOptimizeReport> m_PosOptimizeReports;

        private NativePosOptimizeSetting m_PosOptimizeSetting;

        private PatternReportInfo m_PatternReportInfo;

        private bool m_bHaveNewDataSource;

        private bool m_bSaving;

        private BackgroundWorker m_CalSummaryWorker;

        private bool m_bClosed;

        /// <summary>
        /// Raised by one each time a detail document is opened by Open_Executed or
        /// HandleOptimizeStrategyProfit; those documents get CloseOpenedReport as their close
        /// callback.
        /// </summary>
        private int m_nOpenedReportCount;

        /// <summary>
        /// Keyed by data-source ID; the key set is what CheckResetTotalCapital and
        /// HandleOptimizeStrategyProfit treat as all sources, and Open_Executed looks up each
        /// selected ID here to find its base file name.
        /// </summary>
        private Dictionary<int, UnitNameAndGoodsSetting> m_mapDataSrcIDAndTradeSolutionName = new Dictionary<int, UnitNameAndGoodsSetting>();

        public bool IsExpand { get; set; }

        private int m_ActID = -1;

        /// <summary>
        /// Keyed by a unit's base file name; the stored item supplies the GroupKey under which
        /// weights are kept in mapSrcWeight.
        /// </summary>
        private Dictionary<string, PortfolioReportUnitItem> m_mapGroupKeys = new Dictionary<string, PortfolioReportUnitItem>();

        private List<CNativeArgOptimize> m_lsNativeCreating = new List<CNativeArgOptimize>();

        private BackgroundWorker m_CreateWorker = new BackgroundWorker();

        /// <summary>
        /// Maps each report to the directory its trade review was saved into, so a report is
        /// written to disk at most once per view model.
        /// </summary>
        private Dictionary<CNativePerformReport,string> m_dtTradeReviews = new Dictionary<CNativePerformReport, string>();

        /// <summary>
        /// Manual-reset handle created unsignalled; once set it stays set until it is explicitly
        /// reset.
        /// </summary>
        private EventWaitHandle rptCompleteHandle = new EventWaitHandle(false, EventResetMode.ManualReset);

        private ReportTaskSpi m_spi = new ReportTaskSpi();

        /// <summary>
        /// The order matters: CalcSetting and CalcSettingBackup must exist before LoadData runs,
        /// because LoadData copies into CalcSetting and the TotalCapital setter it calls writes
        /// CalcSetting.dMaxCash.
        /// </summary>
        public PortfolioReportViewModel()
        {
            detailRptSpi = new StrategyDetailViewModel.DetailRptSpi(detailRptData);
            detailRptSpi.Progress += DetailRptSpi_Progress;
            detailRptSpi.MergeSummaryProgressAction = MergeSummary_Progress;
            IsExpand = false;
            SetExpandImage(false);
            FixedTitle = "投资分析";
            OptimizeText = "头寸优化";
            SeqNo = Guid.NewGuid().ToString();
            CombiRptList = new ObservableCollection<COutlineTreeUnitReportData>();
            TotalItems = new BindingList<PortfolioReportTotalItem>();
            OpenCommand = new DelegateCommand<object>(Open_Executed);
            ClearCommand = new DelegateCommand(Clear_Executed);
            CloseCommand = new DelegateCommand(Close_Executed);
            CreateReportCommand = new DelegateCommand(CreateReport_Executed);
            WeightOptimizeCommand = new DelegateCommand(WeightOptimize_Executed);
            SaveAsDefaultCommand = new DelegateCommand(SaveAsDefault_Executed);
            ExpandAllTradeUnitCommand = new DelegateCommand(ExpandAllTradeUnit_Executed);
            IsVisible = true;
            CalcSetting = new NativeCalcSetting();
             CalcSettingBackup = new NativeCalcSetting();
            EnableCreate = true;
            EnableCreateArgs = true;
            CreateText = "报告计算";
            EnableOptimize = true;
            m_spi.PosOptimizeProgressAction = HandlePosOptimizeProgress;
            m_spi.PosOptimizeReportAction = HandlePosOptimizeReport;
            m_CreateWorker.WorkerReportsProgress = true;
            m_CreateWorker.WorkerSupportsCancellation = true;
            m_CreateWorker.DoWork += CreateReport_DoWork;
            m_CreateWorker.ProgressChanged += CreateWorker_ProgressChanged;
            m_CreateWorker.RunWorkerCompleted += CreateReport_RunWorkerCompleted;
            LoadData(new CombiRptLoadDataArgs() { ReportSource = EReportSource.PortfolioReport });
        }

        /// <summary>
        /// Unsubscribes Progress before dropping the spi reference, so the spi no longer calls back
        /// into this view model.
        /// </summary>
        public void Close()
        {
            detailRptData.Clear();
            detailRptData = null;
            detailRptSpi.Progress -= DetailRptSpi_Progress;
            detailRptSpi = null;
        }
        public bool WorkspaceIsChanged { get; set; }

        #region 补充数据成员

        /// <summary>
        /// Every assignment is also written to the log with the new value.
        /// </summary>
        private int m_isActIdFlag { get { return GetProperty<int>(() => m_isActIdFlag); } set { SetProperty<int>(() => m_isActIdFlag, value); CyvaNix.Log.Logger.Info($"PortfolioReportViewModel: m_isActIdFlag = {value}"); } }
        /// <summary>
        /// A non-empty value is mirrored into m_PatternReportInfo.RunningInfo when
        /// checkReportInfo() passes; an empty value, such as the one LoadData sets, only updates
        /// the property.
        /// </summary>
        public string LoadStatusInfo { get { return GetProperty<string>(() => LoadStatusInfo); } set { SetProperty<string>(() => LoadStatusInfo, value); if (!string.IsNullOrEmpty(value) && checkReportInfo()) { m_PatternReportInfo.RunningInfo = value; } } }

        public string CreateText { get { return GetProperty<string>(() => CreateText); } set { SetProperty<string>(() => CreateText, value); } }

        public bool EnableCreate { get { return GetProperty<bool>(() => EnableCreate); } set { SetProperty<bool>(() => EnableCreate, value); } }

        public bool EnableCreateArgs { get { return GetProperty<bool>(() => EnableCreateArgs); } set { SetProperty<bool>(() => EnableCreateArgs, value); } }

        public string OptimizeText { get { return GetProperty<string>(() => OptimizeText); } set { SetProperty<string>(() => OptimizeText, value); } }

        public bool EnableOptimize { get { return GetProperty<bool>(() => EnableOptimize); } set { SetProperty<bool>(() => EnableOptimize, value); } }


        private bool m_isOptimizing = false;

        private bool m_fileImporting = false;

        public string ExpandImage { get { return GetProperty<string>(() => ExpandImage); } set { SetProperty<string>(() => ExpandImage, value); } }



        /// <summary>
        /// Restores only eCalcType from the detail or the normal backup, chosen by the flag, and
        /// notifies CalcType when it differs; unlike the CalcType setter it leaves
        /// WorkspaceIsChanged alone. A null backup makes this a no-op.
        /// </summary>
        public void RefreshCalaType(bool bDetailReport)
        {
            var backup = bDetailReport ? CalcSettingDetailBackup : CalcSettingBackup;
            if (backup == null)
                return;
            if(backup.eCalcType != CalcSetting.eCalcType)
            {
                CalcSetting.eCalcType = backup.eCalcType;
                RaisePropertyChanged(() => CalcType);
                return;
            }
        }

        /// <summary>
        /// Maps the calc type to a two-state index: eFact reads as 0 and every other value reads as
        /// 1. The setter casts values other than 0 and 1 straight to the enum, so setting 5 stores
        /// (NativeReportCalcType)5, which then reads back as 1.
        /// </summary>
        public int CalcType
        {
            get
            {
                if (CalcSetting.eCalcType != NativeReportCalcType.eFact)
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
                switch (value)
                {
                    case 0:
                        {
                            CalcSetting.eCalcType = NativeReportCalcType.eFact; //独立计算
                            break;
                        }
                    case 1:
                        {
                            CalcSetting.eCalcType = NativeReportCalcType.eInvented;//等权计算
                            break;
                        }
                    default:
                        {
                            CalcSetting.eCalcType = (NativeReportCalcType)value;
                            break;
                        }
                }
                RaisePropertyChanged(() => CalcType);
                WorkspaceIsChanged = true;
            }

        }

        /// <summary>
        /// Detail reads as 0 and any other style reads as 1; the setter casts any other value
        /// directly to EStyleType, and unlike CalcType it does not mark the workspace changed.
        /// </summary>
        public int StyleType
        {
            get
            {
                if (ReportStyleType == EStyleType.Detail)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            set
            {
                switch (value)
                {
                    case 0:
                        {
                            ReportStyleType = EStyleType.Detail;
                            break;
                        }
                    case 1:
                        {
                            ReportStyleType = EStyleType.Day;
                            break;
                        }
                    default:
                        {
                            ReportStyleType = (EStyleType)value;
                            break;
                        }
                }
                RaisePropertyChanged(() => StyleType);
            }

        }
        /// <summary>
        /// Exposes dMaxCash divided by 10000: a dMaxCash of 250000 reads as 25, and setting 25
        /// stores 250000. Negative input is clamped, so setting -3 stores 0.
        /// </summary>
        public double TotalCapital
        {
            get
            {
                return CalcSetting.dMaxCash / 10000;
            }
            set
            {
                CalcSetting.dMaxCash = (value > 0 ? value : 0) * 10000;
                RaisePropertyChanged("TotalCapital");
                WorkspaceIsChanged = true;
            }
        }

        /// <summary>
        /// Recomputes the cap from all current data sources through CheckResetTotalCapital.
        /// </summary>
        public void AddTotalCapital(double capital)
        {
            CheckResetTotalCapital();
        }

        /// <summary>
        /// Writes dMaxCash directly instead of going through the TotalCapital setter, so the value
        /// is not clamped and WorkspaceIsChanged is not set; the maximum-lot output of GetCapical
        /// is discarded.
        /// </summary>
        public void CheckResetTotalCapital()
        {
            int nMaxTotalLot;
            var fBuyCapital = this.GetCapical(m_mapDataSrcIDAndTradeSolutionName.Keys.ToList(), CalcSetting.weightSetting, out nMaxTotalLot);
            CalcSetting.dMaxCash = fBuyCapital;
            RaisePropertyChanged("TotalCapital");
        }
        #endregion
        /// <summary>
        /// 把工具栏中的头寸统计完毕后的刷新委托
        /// </summary>
        public Action<SortedRemains> RefreshRefreshUnitsSelectAction { get; set; }

        public ObservableCollection<COutlineTreeUnitReportData> CombiRptList { get; set; }

        public BindingList<PortfolioReportTotalItem> TotalItems { get; set; }

        public COutlineTreeUnitReportData TotalReportData { get; set; }

        public bool VirtualTotal { get; set; }

        /// <summary>
        /// Returns the fixed total label whenever VirtualTotal is set or TotalReportData is null;
        /// otherwise it returns the total row's own unit name.
        /// </summary>
        public string ReadTotalUnitName()
        {
            if (this.VirtualTotal == true)
            {
                return "汇总";
            }
            else if (this.TotalReportData != null)
            {
                return this.TotalReportData.UnitName;
            }
            else
            {
                return "汇总";
            }
        }

        public DelegateCommand<object> OpenCommand { get; set; }
        #region Tool命令
        public DelegateCommand CreateReportCommand { get; set; }
        public DelegateCommand WeightOptimizeCommand { get; set; }
        public DelegateCommand SaveAsDefaultCommand { get; set; }
        public DelegateCommand ExpandAllTradeUnitCommand { get; set; }
        #endregion
        public DelegateCommand ClearCommand { get; set; }

        public DelegateCommand CloseCommand { get; set; }

        public bool IsVisible { get; set; }

        public string FixedTitle { get; private set; }

        public string SeqNo { get; private set; }

        public NativeCalcSetting CalcSetting { get; set; }

        public EStyleType ReportStyleType { get; set; }

        public NativeCalcSetting CalcSettingBackup { get; set; }

        public NativeCalcSetting OptimizeCalcSettingBackup { get; set; }

        public NativeCalcSetting CalcSettingDetailBackup { get; set; }

        public Action RefreshNColTextsAction { get; set; }

        public DateTime BeginDate { get { return GetProperty<DateTime>(() => BeginDate); } set { SetProperty<DateTime>(() => BeginDate, value); WorkspaceIsChanged = true; } }

        public DateTime EndDate { get { return GetProperty<DateTime>(() => EndDate); } set { SetProperty<DateTime>(() => EndDate, value); WorkspaceIsChanged = true; } }

        /// <summary>
        /// Resets the settings to the global defaults: it copies the global report settings in,
        /// forces dynamic weighting, zeroes the capital and snapshots the result as
        /// CalcSettingBackup, which later report opens read from.
        /// </summary>
        public void LoadData(CombiRptLoadDataArgs loadDataArg)
        {
            EReportSource eRptSource = loadDataArg.ReportSource;
            // 计算选项设置默认值
            SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.ReportCalcSetting.CopyTo(CalcSetting, false, false);
            // Whatever weighting type the global settings hold, the portfolio view always works
            // with dynamic weighting.
            if(CalcSetting.weightSetting.eWeighType!=NativeWeighType.eDynamicWeigh)
            {
                CalcSetting.weightSetting.eWeighType = NativeWeighType.eDynamicWeigh;
            }
            // Goes through the TotalCapital setter, so it also sets WorkspaceIsChanged to true.
            TotalCapital = 0;
            RaisePropertyChanged(() => CalcType);
            // The snapshot is taken after the dynamic-weighting and zero-capital adjustments, so
            // the backup carries them too.
            CalcSettingBackup = ZenleTec.Modules.Entities.Rpt.ReportCalcSetting.GetCopyNativeSetting(CalcSetting);
            m_bInited = true;
            LoadStatusInfo = string.Empty;
        }

        #region Tool命令
        /// <summary>
        /// Expects obj to be a List of COutlineTreeUnitReportData; nothing runs unless the
        /// permission query reports the feature as enabled.
        /// </summary>
        private void Open_Executed(object obj)
        {
            var permissionResult = ServiceLocator.Current.GetInstance<IModuleService>().QryPermissionAndPrompt(NativePrivilegeType.PSA_STRATEGYINVESTORREPORT, false);
            if (!permissionResult.Enable)
                return;
            var units = (obj as List<COutlineTreeUnitReportData>);
            // The document counts as a total view when several units are selected or the total row
            // is among them.
            bool totalCapital = units.Count > 1 || units.Contains(TotalReportData);
            var ids = units.SelectMany(c => c.listID).ToList();
            var setting = ReportCalcSetting.GetCopyNativeSetting(CalcSettingBackup);
            // The weights are rebuilt below, so the copy keeps weights only for the groups of the
            // selected IDs.
            setting.weightSetting.mapSrcWeight.Clear();
            // The cap is computed from the backup's weights, not from the rebuilt map.
            double max = this.GetCapical(ids, CalcSettingBackup.weightSetting, out var maxLot);
            setting.dMaxCash = max;
            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            var viewModel = ServiceLocator.Current.GetInstance<StrategyDetailViewModel>();
            if (checkReportInfo())
            {
                viewModel.PatternReportInfo = m_PatternReportInfo;
            }
            viewModel.OnCloseAction = CloseOpenedReport;
            m_nOpenedReportCount += 1;
            // IDs that are not in the data-source map, or whose file name has no group entry, add
            // no weight. Several IDs in the same group add one entry: IDs 3 and 7 in group A, with
            // A weighted 2 in the backup, give A=2, while a group missing from the backup gets 1.
            foreach (var id in ids)
            {
                if (m_mapDataSrcIDAndTradeSolutionName.ContainsKey(id))
                {
                    var unit = m_mapDataSrcIDAndTradeSolutionName[id];
                    PortfolioReportUnitItem item;
                    if (m_mapGroupKeys.TryGetValue(unit.BaseName.FileName, out item))
                    {
                        if (!setting.weightSetting.mapSrcWeight.ContainsKey(item.GroupKey))
                        {
                            setting.weightSetting.mapSrcWeight.Add(item.GroupKey, 
                                CalcSettingBackup.weightSetting.mapSrcWeight.ContainsKey(item.GroupKey) ? CalcSettingBackup.weightSetting.mapSrcWeight[item.GroupKey] : 1);
                        }
                    }
                }
            }
            viewModel.CalcSetting = setting;
            viewModel.IsTotalCapital = totalCapital;
            // Total views show the number of weighted groups in the title; otherwise the first
            // selected unit's display name is used.
            viewModel.FixedTitle += totalCapital ? string.Format(" 汇总({0})_", setting.weightSetting.mapSrcWeight.Count) : (" " + units[0].NameBaseModel.ShowName + "_");
            var myOpenedDocument = new StrategyDetailUC { ViewModel = viewModel };
            // The document is shown first, then initialised with the shared combo and the selected
            // IDs, then run over the backup's begin and end times.
            moduleService.ShowDockDocument(myOpenedDocument, typeof(StrategyDetailUC).AssemblyQualifiedName, viewModel, ModuleItemConstant.StrategyDetailView);
            viewModel.Init(m_NativeReportCombo, units.SelectMany(c => c.listID).ToList());
            viewModel.DoCreateWork(CalcSettingBackup.weightSetting.nBeginTime, CalcSettingBackup.weightSetting.nEndTime, 0l);
        }

        /// <summary>
        /// Opens a detail document with weights taken from an optimisation result. Each group looks
        /// up its file name in data.MapSrcWeight and falls back to its own Mul. Groups X with Mul 1
        /// and Y with Mul 2, where only X's file has a weight of 0.5, give X=0.5 and Y=2.
        /// </summary>
        private void HandleOptimizeStrategyProfit(CArgOptimalData data, ReportCalcSetting setting)
        {
            var nativeSetting = setting.ToNative();
            nativeSetting.weightSetting.mapSrcWeight.Clear();
            foreach (var group in setting.GroupMulItems)
            {
                string fileName = UnitNameBaseModel.GetFileName(group.GroupKey);
                double groupWeight;
                if (data.MapSrcWeight.TryGetValue(fileName, out groupWeight))
                {
                    nativeSetting.weightSetting.mapSrcWeight.Add(group.GroupKey,groupWeight);
                }
                else
                {
                    nativeSetting.weightSetting.mapSrcWeight.Add(group.GroupKey, group.Mul);
                }
            }
            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            var viewModel = ServiceLocator.Current.GetInstance<StrategyDetailViewModel>();
            viewModel.OnCloseAction = CloseOpenedReport;
            m_nOpenedReportCount += 1;
            viewModel.CalcSetting = nativeSetting;
            // Unlike Open_Executed, there is no permission check, no pattern info is passed, the
            // document is never a total-capital view, and Init receives every known data-source
            // ID.
            viewModel.IsTotalCapital = false;
            viewModel.FixedTitle += string.Format(" 汇总({0})_", nativeSetting.weightSetting.mapSrcWeight.Count);
            var myOpenedDocument = new StrategyDetailUC { ViewModel = viewModel };
            moduleService.ShowDockDocument(myOpenedDocument, typeof(StrategyDetailUC).AssemblyQualifiedName, viewModel, ModuleItemConstant.StrategyDetailView);
            viewModel.Init(m_NativeReportCombo, m_mapDataSrcIDAndTradeSolutionName.Keys.ToList());
            viewModel.DoCreateWork(CalcSettingBackup.weightSetting.nBeginTime, CalcSettingBackup.weightSetting.nEndTime, 0l);
        }
        #region 生成报告

        #endregion

        #region 头寸优化

        #endregion

        #region 保存为默认设置
        #endregion

        #region 一键展开收缩
        #endregion

        #region 生成策略
        #endregion
        #endregion

        /// <summary>
        /// Returns an empty string on success or a message describing the failure; the caller shows
        /// the text rather than catching exceptions.
        /// </summary>
        public string ShowTradeReview(CNativePerformReport report)
        {
            if (m_TradeReviceFunc == null)
            {
                var modualService = ServiceLocator.Current.GetInstance<ITacticManagerService>();
                m_TradeReviceFunc =  modualService.GetStrategy("TradeReView", true);
            }
            if(m_TradeReviceFunc == null)
            {
                return "获取转换公式失败！";
            }
            CTacticSetting set = new CTacticSetting(m_TradeReviceFunc, true);
            // The first parameter carries the review directory, so a strategy without parameters
            // cannot be used.
            if(set.Parameters.Count<1)
            {
                return "转换公式无有效设置参数！";
            }
            // The review is saved to a new random directory under the cache path only on a
            // report's first call; a failed save returns its note and caches nothing, so the next
            // call tries again.
            if(!m_dtTradeReviews.ContainsKey(report))
                {
                    string strFile = BriviVik.Common.FileCommon.CreateRadomDirectory(AppConfig.Instance.StrategyProfitCachePath);
                    var error = report.saveTradeReview(strFile);
                   
                    if(!error.Succcess)
                    {
                        return error.note;
                    }
                    m_dtTradeReviews.Add(report, strFile);
                }
            set.Parameters[0].Value = m_dtTradeReviews[report];
            List<NativeSysSetting> sysSets = report.getSysSetting();
            string groupname = string.Empty;
            // One system setting names the chart unit after it, several use a summary label with
            // their count, and none leaves the group name empty.
            if (sysSets.Count == 1)
            {
                groupname = sysSets[0].strName;
            }
            else if (sysSets.Count > 1)
            {
                groupname = string.Format("汇总({0})", sysSets.Count);
            }
                var unit = new TradeUnitModel { UnitName = $"复盘 {groupname}" };
                unit.Formulars.Add(new TradeFormularModel(set));
                ServiceLocator.Current.GetInstance<IModuleService>().ShowKChartUserControl(unit, ZenleTec.Services.Model.GoodsProperty.eTradeQuoteType.ByGoodsSetting, false);
            return string.Empty;
        }

    }
}
