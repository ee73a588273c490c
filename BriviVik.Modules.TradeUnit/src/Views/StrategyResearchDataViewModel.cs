/*
 * Backs the strategy-research data tree. It keeps one ResearchTreeUnitModel row for each unit of a
 * StrategyResearchModel and exposes the DelegateCommands that act on the selected rows. Each
 * change is sent to IStrategyResearchService first, and the tree rows are then updated to match
 * the result. Init must run before any command, because it supplies ResearchService and
 * StrategyResearchModel; Close releases both. Batch creation and loading run with IsCreatingUnits
 * set, and most editing commands refuse to run while it is set. Those long jobs report progress
 * through a small queue that the view drains with PopProgressInfo. Selection arrives as tree nodes
 * in SelectedResearchUnits and CurrentResearchUnit, and the Read… helpers reduce it to distinct
 * units or to per-unit goods groups.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel.Composition;
using BriviVik.Modules.Common.ViewModels;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Entities.StrategyResearch;
using System.Collections.Generic;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Log;
using System.Threading;
using System.Threading.Tasks;
using static CyvaNix.Common.NormalCommon;
using ZenleTec.Modules.Entities.Rpt;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities.Rpt;
using System.ComponentModel;
using CyvaNix.Common;
using System.IO;
using System.Windows.Forms;
using System.Collections.Concurrent;
using DevExpress.XtraEditors;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.Common;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors.Controls;
using BriviVik.Modules.TradeUnit.ViewModels;
using DevExpress.Mvvm;
using System;
using BriviVik.Modules.Common.View.Common;
using ZenleTec.Modules.Entities.TradeUnit;
using System.Xml.Serialization;
using SELREREX.TradeChart;
using BriviVik.Common;
using DevExpress.XtraBars;
using DevExpress.Mvvm.DataAnnotations;
using torsafen;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Common;
using ZenleTec.Modules.Services;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.Chart;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.Tactic;
using BriviVik.Modules.KChart.Views;
using ZenleTec.Services.GoodsProperty;
using DevExpress.Mvvm.UI;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.Insert;
using BriviVik.Modules.Common.ViewModel.Common;
using BriviVik.Modules.Rpt.Views;
using ZenleTec.Modules.Interfaces.Rpt;
using DevExpress.Mvvm.POCO;
using LanroVik;
using BriviVik.Base;
using BriviVik.Modules.TradeUnit.Services;
using ZenleTec.Modules.Rpt;
using ZenleTec.Modules.Rpt.Views.BatchOptimizeItems;
using ZenleTec.Modules.Entities.Trade;
using BriviVik.Modules.TradeUnit.Resources;
using ZenleTec.Modules.Interfaces.Tactic;
using BriviVik.Common.CustomQuote;
using BriviVik.Common.Quote;
using BriviVik.Modules.Entities;
using BriviVik.Modules.KChart.Services;
using BriviVik.Modules.Rpt;
using CyvaNix;
using Microsoft.Win32;
using ZenleTec.Modules.Interfaces.Insert;
using System.Linq.Expressions;
using ZenleTec.Modules.Interfaces.Trade;
using BriviVik.Modules.Services;
using zenletec = ZenleTec.Modules.Entities.StrategyResearch;

namespace BriviVik.Modules.TradeUnit.Views
{
    using ZenleTec.Modules.Rpt.Views;
    [Export(typeof(StrategyResearchDataViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    /// <summary>
    /// 策略资源管理ViewModel
    /// </summary>
    /// 策略研究数据源视图模型
    public partial class StrategyResearchDataViewModel : BaseDocumentGangedViewModel
    {


        /// <summary>
        /// Goods-setting service passed in by the MEF importing constructor.
        /// </summary>
        private IGoodsSettingService m_GoodsService = null;
        /// <summary>
        /// Snapshot taken by Copy_Executed and read by Paste_Executed. While it is null,
        /// Paste_CanExecuted returns false, so the paste command stays disabled until the first
        /// copy.
        /// </summary>
        private ResearchUnitModel m_CopyUnit;
        /// <summary>
        /// Result slot for GoodsSwitch_Executed. ShowSwitchGoods clears it, and
        /// insertGoodsService_Inserted fills it with the first symbol picked. If it is still null
        /// after the picker closes, the user chose nothing.
        /// </summary>
        private GoodsKey m_SwitchGoods;

        /// <summary>
        /// MEF builds this view model. Because the creation policy is NonShared, each research
        /// document gets its own instance with its own selection, copy buffer and progress queue.
        /// </summary>
        [ImportingConstructor]
        public StrategyResearchDataViewModel(IGoodsSettingService service)
        {
            // Starts with the collapse image, which matches IsExpand's default of false, so the
            // first ExpandAll toggles to expanded.
            this.SetExpandImage(false);

            this.m_GoodsService = service;
            // Both collections are created once here. ResearchUnits has no setter, so bindings
            // made against it stay valid for the lifetime of the instance.
            this.ResearchUnits = new ObservableCollection<ResearchTreeUnitModel>();
            this.SelectedResearchUnits = new ObservableCollection<ResearchTreeGoodsModel>();

            // Commands must exist before anything sets IsSorting, because that setter calls
            // RaiseCanExecuteChanged on the four move commands.
            InitCommands();
        }

        /// <summary>
        /// Convenience overload that seeds the copy dialog with the unit's own stored report and
        /// optimise settings. ArgOptCopy_Executed uses it.
        /// </summary>
        private ResearchUnitArgOptCopyViewModel CreateCopyViewModel(ResearchUnitModel unit)
        {
            return CreateCopyViewModel(unit, unit.ReportCalcSetting, unit.OptimizeSetting);
        }

        /// <summary>
        /// Builds the model for the optimise-parameter copy dialog. The caller supplies the
        /// settings to copy from. TaskSetting_Executed passes the values still being edited in its
        /// dialog, so they can be copied to other units before they are saved on the source unit.
        /// </summary>
        private ResearchUnitArgOptCopyViewModel CreateCopyViewModel(ResearchUnitModel unit, ReportCalcSetting reportCalcSetting, COptimizeSetting optimizeSetting)
        {
            // Copy targets are every other unit (compared by reference) that is still editable and
            // has at least one optimise layer. Each target is paired with its display name and
            // carries the unit itself as taskObj, so FillBackSetting can find it again.
            var otherSettings = this.StrategyResearchModel.Units
                .Where(x => !ReferenceEquals(unit, x) && x.EnableChange && x.OptimizeSetting.OptimizeLayers.Count > 0)
                .Select(x => Tuple.Create(x.OptimizeSetting, new COptimizeRptArgsIDNamePair { strName = x.ShowName, taskObj = x }))
                .ToArray();

            return new ResearchUnitArgOptCopyViewModel(unit.OptimizeViewInfo.TaskName, reportCalcSetting, optimizeSetting, otherSettings);
        }

        /// <summary>
        /// Applies a confirmed copy dialog. For each chosen target it clones the target's current
        /// settings, lets the dialog overwrite the copied parts, stores the result through the
        /// service, and pushes the last optimise layer onto the target's tactics.
        /// </summary>
        private void FillBackSetting(ResearchUnitArgOptCopyViewModel vm)
        {
            foreach (COptimizeRptArgsIDNamePair pair in vm.SelectedTasks)
            {
                var unit = pair.taskObj as ResearchUnitModel;
                // Targets whose taskObj is not a ResearchUnitModel are skipped. So are targets
                // that stopped being editable while the dialog was open, for example because they
                // started running.
                if (unit != null && unit.EnableChange)
                {
                    // Fresh copies are built so the dialog writes into new objects, and those new
                    // instances are what the service receives.
                    var optimizeSetting = new COptimizeSetting(unit.OptimizeSetting);
                    var reportCalcSetting = new ReportCalcSetting(unit.ReportCalcSetting);
                    vm.FillBackSetting(optimizeSetting, reportCalcSetting);

                    this.ResearchService.SetArgOptSettings(this.StrategyResearchModel, unit, optimizeSetting, reportCalcSetting, true);
                    // LastOrDefault yields null when the new setting has no layers. That null is
                    // passed straight to ApplyLayerToTactics.
                    ClientHelper.ApplyLayerToTactics(optimizeSetting.OptimizeLayers.LastOrDefault(), unit.Tactics);
                }
            }
            // Set after the loop whether or not any target was actually updated.
            this.StrategyResearchModel.WorkspaceIsChanged = true;
        }

        /// <summary>
        /// Progress hand-off between worker code and the UI poller. Creation and loading push from
        /// background threads, so a ConcurrentQueue is used. Readers call PopProgressInfo.
        /// </summary>
        internal ConcurrentQueue<TradeUnitProgressInfo> UnitsProgressQueue { get; private set; } = new ConcurrentQueue<TradeUnitProgressInfo>();
        /// <summary>
        /// Split-task defaults that persist across calls to ShowBatchCreateOptionTaskView. The same
        /// object is passed to the dialog's Reset and to the split service, so the user's last
        /// entries are offered again next time. Period starts at 12 and Repeat at 3.
        /// </summary>
        private TradeUnitSplitInfo tradeUnitSplitInfo = new TradeUnitSplitInfo { Period = 12, Repeat = 3 };

        /// <summary>
        /// Attaches the service and model, then wraps each existing unit in a tree row.
        /// ResearchUnits is not cleared first, so a second call on the same instance appends
        /// duplicate rows.
        /// </summary>
        public void Init(IStrategyResearchService service, StrategyResearchModel model)
        {
            ResearchService = service;
            StrategyResearchModel = model;

            foreach (var unit in model.Units)
            {
                this.ResearchUnits.Add(new ResearchTreeUnitModel(unit));
            }
        }

        /// <summary>
        /// Shuts the document down. If a batch create or load is running, it sets the cancel flag
        /// and blocks the calling thread until the worker clears IsCreatingUnits. It then drops the
        /// service and model, releases each row's data and empties both collections. Always returns
        /// true.
        /// </summary>
        public override bool Close()
        {
            if (this.IsCreatingUnits)
            {
                this.IsCancelLoading = true;
                // The create and load loops test IsCancelLoading between units. The wait therefore
                // ends only after the unit currently being processed has finished its service
                // calls.
                SpinWait.SpinUntil(() => !IsCreatingUnits);
            }

            ResearchService = null;
            StrategyResearchModel = null;
            // ClearData is called on each row before the list is emptied, so row-held data is
            // released even if something else still references a row.
            foreach (var a in this.ResearchUnits)
            {
                a.ClearData();
            }
            this.ResearchUnits.Clear();
            this.SelectedResearchUnits.Clear();

            // Releases the host's callback so the host is no longer reachable from this instance.
            this.SyncKLineAction = null;

            return true;
        }

        /// <summary>
        /// Rebuilds this document's units from another model's unit list. Each source unit goes
        /// through ResearchService.LoadUnit against this.StrategyResearchModel, and the returned
        /// unit becomes a new row. The parameter shares its name with the ResearchUnitModel type.
        /// </summary>
        public void LoadResearchUnits(StrategyResearchModel ResearchUnitModel)
        {
            // Progress counts loaded units against the source count with Times fixed at 1. For
            // example, with 5 units Current climbs from 0 to 5.
            var progress = new TradeUnitProgressInfo()
            {
                ProcName = "正在加载策略单元",
                Current = 0,
                Times = 1,
                Total = ResearchUnitModel.Units.Count
            };
            try
            {
                // Set inside the try so the finally block always clears it, even when LoadUnit
                // throws.
                this.IsCreatingUnits = true;
                this.PushProgressInfo(progress);

                // Both the model's unit list and the rows are emptied before loading, so the
                // result contains only the reloaded units, in the source list's order.
                this.StrategyResearchModel.Units.Clear();
                this.ResearchUnits.Clear();

                foreach (var unit in ResearchUnitModel.Units)
                {
                    // Cancellation is checked both before and after LoadUnit. A cancel that
                    // arrives during a slow load discards that unit's row instead of adding it.
                    if (this.IsCancelLoading)
                        break;

                    var tUnit = this.ResearchService.LoadUnit(this.StrategyResearchModel, unit);

                    if (this.IsCancelLoading)
                        break;

                    this.ResearchUnits.Add(new ResearchTreeUnitModel(tUnit));

                    progress.Current++;
                    this.PushProgressInfo(progress);
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed. Units loaded before the failure keep their
                // rows.
                Logger.Error("StrategyResearchDataViewModel.LoadResearchUnits 发生异常:", e);
            }
            finally
            {
                this.IsCreatingUnits = false;
                // Forces progress to complete even after a cancel or an exception, so the progress
                // display can close. For example, with 5 units and a cancel after 2, Current jumps
                // from 2 to 5.
                progress.Current = ResearchUnitModel.Units.Count * progress.Times;
                this.PushProgressInfo(progress);
            }

        }

        /// <summary>
        /// Only Close sets this flag, and nothing here sets it back to false, so it stays raised
        /// for the rest of the instance's life.
        /// </summary>
        public bool IsCancelLoading { get; set; } = false;

        /// <summary>
        /// Applies an externally chosen order, such as one produced by drag sorting. The service is
        /// told the new order of the underlying models first. The existing row objects are then
        /// re-added in that order rather than recreated, so their expand state and other row data
        /// survive.
        /// </summary>
        public void ResetUnitsSort(List<ResearchTreeUnitModel> lsUnits)
        {
            this.WorkspaceIsChanged = true;
            this.ResearchService.ResetUnitsSort(this.StrategyResearchModel, lsUnits.Select(c => c.DataObject).ToList());
            this.ResearchUnits.Clear();
            foreach (var a in lsUnits)
                this.ResearchUnits.Add(a);
        }

        /// <summary>
        /// Handler installed by the host. SyncKLine_Executed passes it the selected units after
        /// marking their selected goods. If it is null the command does nothing.
        /// </summary>
        public Action<List<ResearchUnitModel>> SyncKLineAction { get; set; } = null;

        /// <summary>
        /// Drops a push when two entries are already waiting. Callers keep mutating and re-pushing
        /// the same TradeUnitProgressInfo instance, and it is a reference type (PopProgressInfo can
        /// return null). A dropped push therefore loses nothing: the reader sees the latest Current
        /// the next time it dequeues that object.
        /// </summary>
        private void PushProgressInfo(TradeUnitProgressInfo tradeUnitProgressInfo)
        {
            if (this.UnitsProgressQueue.Count < 2)
                this.UnitsProgressQueue.Enqueue(tradeUnitProgressInfo);
        }

        /// <summary>
        /// Returns null when nothing is queued, so the poller can call it on every tick.
        /// </summary>
        internal TradeUnitProgressInfo PopProgressInfo()
        {
            // TryDequeue never blocks, so this is safe to call from a UI timer.
            if (this.UnitsProgressQueue.TryDequeue(out TradeUnitProgressInfo info))
            {
                return info;
            }
            return null;
        }

        /// <summary>
        /// Set by Init and cleared by Close. Commands dereference it without null checks, so they
        /// are only valid between those two calls.
        /// </summary>
        public IStrategyResearchService ResearchService { get; private set; } = null;
        /// <summary>
        /// Same lifetime as ResearchService. WorkspaceIsChanged reads through this property, so
        /// touching that flag after Close throws a NullReferenceException.
        /// </summary>
        public StrategyResearchModel StrategyResearchModel { get; private set; } = null;
        /// <summary>
        /// Pass-through to the model's dirty flag. Commands set it to true after changing units so
        /// the workspace is saved later.
        /// </summary>
        public bool WorkspaceIsChanged { get => this.StrategyResearchModel.WorkspaceIsChanged; set => this.StrategyResearchModel.WorkspaceIsChanged = value; }
        public ObservableCollection<ResearchTreeUnitModel> ResearchUnits { get; } = null;

        /// <summary>
        /// Busy flag for batch create and load. BatchNewResearchUnit_Executed sets it before
        /// starting the background task, and the task's finally block clears it. Editing commands
        /// test it and refuse to run while it is true.
        /// </summary>
        public bool IsCreatingUnits { get; set; } = false;

        /// <summary>
        /// The focused tree node, which may be a unit row or one of its goods rows. Many commands
        /// check its unit's EnableChange as a gate, yet then act on the whole selection. DevExpress
        /// GetProperty/SetProperty store the value and raise PropertyChanged.
        /// </summary>
        public ResearchTreeGoodsModel CurrentResearchUnit
        {
            get { return GetProperty(() => CurrentResearchUnit); }
            set { SetProperty(() => CurrentResearchUnit, value); }
        }
        /// <summary>
        /// Multi-selection from the tree. It can mix unit rows and goods rows, and several of them
        /// may belong to the same unit. The Read… helpers collapse it by DataObject.
        /// </summary>
        public ObservableCollection<ResearchTreeGoodsModel> SelectedResearchUnits { get; private set; }

        /// <summary>
        /// Image key for the expand/collapse button, chosen by SetExpandImage from TradeUnitConst.
        /// </summary>
        public string ExpandImage
        {
            get { return GetProperty(() => ExpandImage); }
            set
            {
                SetProperty(() => ExpandImage, value);
            }
        }
        /// <summary>
        /// While true, MoveTask_CanExecuted returns false for all four move commands. The setter
        /// raises CanExecuteChanged on each of them so bound buttons enable or disable immediately.
        /// </summary>
        public bool IsSorting
        {
            get { return GetProperty(() => IsSorting); }
            set
            {
                SetProperty(() => IsSorting, value);
                MoveUpTaskCommand.RaiseCanExecuteChanged();
                MoveDownTaskCommand.RaiseCanExecuteChanged();
                MoveTopTaskCommand.RaiseCanExecuteChanged();
                MoveBottomTaskCommand.RaiseCanExecuteChanged();
            }
        }
        #region 生成命令
        /// <summary>
        /// All command properties are filled by InitCommands. The setters are public, so a host
        /// could replace individual commands.
        /// </summary>
        public DelegateCommand BatchNewResearchUnitCommand { get; set; }
        public DelegateCommand CloseResearchUnitCommand { get; set; }
        public DelegateCommand AppendSubGoodsCommand { get; set; }
        public DelegateCommand SetDataSourceCommand { get; set; }
        public DelegateCommand BatchSetDataSourceCommand { get; set; }
        public DelegateCommand DeleteDataSourceCommand { get; set; }
        public DelegateCommand ClearDatasCommand { get; set; }
        public DelegateCommand BatchSettingCommand { get; set; }
        public DelegateCommand SyncByMainRangeCommand { get; set; }
        public DelegateCommand GoodsSwitchCommand { get; set; }
        public DelegateCommand EditorTacticsCommand { get; set; }
        public DelegateCommand SetTacticsCommand { get; set; }
        public DelegateCommand BatchSetTacticsCommand { get; set; }
        public DelegateCommand GroupRenameCommand { get; set; }
        public DelegateCommand UnitRenameCommand { get; set; }
        public DelegateCommand SyncKLineCommand { get; set; }
        public DelegateCommand OptimizeThreadSettingCommand { get; set; }
        public DelegateCommand TaskSettingCommand { get; set; }
        public DelegateCommand OpenReportCommand { get; set; }
        public DelegateCommand OpenMultiReportCommand { get; set; }
        public DelegateCommand ApplyUnitChartCommand { get; set; }
        public DelegateCommand SameTacticCombinationCommand { get; set; }
        public DelegateCommand CrossCombinationCommand { get; set; }
        public DelegateCommand ImportCommand { get; set; }
        public DelegateCommand ExportCommand { get; set; }
        public DelegateCommand CopyCommand { get; set; }
        public DelegateCommand PasteCommand { get; set; }
        public DelegateCommand ArgOptCopyCommand { get; set; }
        public DelegateCommand ResetTargetTemplateCommand { get; set; }

        public DelegateCommand OptimizeParamCloseCommand { get; set; }

        public DelegateCommand ReloadTacticCommand { get; set; }
        public DelegateCommand ResetTacticsCommand { get; set; }
        public DelegateCommand BatchInsertOptimizeTaskCommand { get; set; }
        public DelegateCommand ImportTradeUnitCommand { get; set; }
        public DelegateCommand ExportTradeUnitCommand { get; set; }

        /// <summary>
        /// RunTasksCommand, ParallelTasksCommand and OverTasksCommand start sequential
        /// optimisation, start parallel optimisation, and stop optimisation for the selected units.
        /// </summary>
        public DelegateCommand RunTasksCommand { get; set; }
        public DelegateCommand ParallelTasksCommand { get; set; }
        public DelegateCommand OverTasksCommand { get; set; }
        public DelegateCommand ExpandAllTradeUnitCommand { get; set; }
        public DelegateCommand OpenTacticReportCommand { get; set; }
        public DelegateCommand SplitOptimizeTaskCommand { get; set; }
        public DelegateCommand MoveUpTaskCommand { get; set; }
        public DelegateCommand MoveDownTaskCommand { get; set; }
        public DelegateCommand MoveTopTaskCommand { get; set; }
        public DelegateCommand MoveBottomTaskCommand { get; set; }

        /// <summary>
        /// The only generic command. It receives an object that AddToCust_Executed turns into the
        /// owner form of its dialog.
        /// </summary>
        public DelegateCommand<object> AddToCustCommand { get; set; }

        /// <summary>
        /// Remembers the add-to-custom-quote choices between invocations. AddToCust_Executed seeds
        /// each new dialog from it and copies the confirmed choices back into it.
        /// </summary>
        private AddToCustQuoteViewModel addToCustQuoteViewModel = new AddToCustQuoteViewModel();

        /// <summary>
        /// Wires each command to its handler. Only Paste, BatchInsertOptimizeTask and the four move
        /// commands get a CanExecute predicate; every other command is always enabled.
        /// </summary>
        private void InitCommands()
        {
            BatchNewResearchUnitCommand = new DelegateCommand(BatchNewResearchUnit_Executed);
            CloseResearchUnitCommand = new DelegateCommand(CloseResearchUnit_Executed);
            AppendSubGoodsCommand = new DelegateCommand(AppendSubGoods_Executed);
            SetDataSourceCommand = new DelegateCommand(SetDataSource_Executed);
            BatchSetDataSourceCommand = new DelegateCommand(BatchSetDataSource_Executed);
            DeleteDataSourceCommand = new DelegateCommand(DeleteDataSource_Executed);
            ClearDatasCommand = new DelegateCommand(ClearDatas_Executed);
            BatchSettingCommand = new DelegateCommand(BatchSetting_Executed);
            SyncByMainRangeCommand = new DelegateCommand(SyncByMainRange_Executed);
            GoodsSwitchCommand = new DelegateCommand(GoodsSwitch_Executed);
            EditorTacticsCommand = new DelegateCommand(EditorTactics_Executed);
            SetTacticsCommand = new DelegateCommand(SetTactics_Executed);
            BatchSetTacticsCommand = new DelegateCommand(BatchSetTactics_Executed);
            GroupRenameCommand = new DelegateCommand(GroupRename_Executed);
            UnitRenameCommand = new DelegateCommand(UnitRename_Executed);
            SyncKLineCommand = new DelegateCommand(SyncKLine_Executed);
            OptimizeThreadSettingCommand = new DelegateCommand(OptimizeThreadSetting_Executed);
            TaskSettingCommand = new DelegateCommand(TaskSetting_Executed);
            OpenReportCommand = new DelegateCommand(OpenReport_Executed);
            OpenMultiReportCommand = new DelegateCommand(OpenMultiReport_Executed);
            ApplyUnitChartCommand = new DelegateCommand(ApplyUnitChart_Executed);
            SameTacticCombinationCommand = new DelegateCommand(SameTacticCombination_Executed);
            CrossCombinationCommand = new DelegateCommand(CrossCombination_Executed);
            ImportCommand = new DelegateCommand(Import_Executed);
            ExportCommand = new DelegateCommand(Export_Executed);
            CopyCommand = new DelegateCommand(Copy_Executed);
            // Paste becomes executable only once m_CopyUnit is set. Copy_Executed raises
            // CanExecuteChanged on the first copy.
            PasteCommand = new DelegateCommand(Paste_Executed, Paste_CanExecuted);
            ArgOptCopyCommand = new DelegateCommand(ArgOptCopy_Executed);
            ResetTargetTemplateCommand = new DelegateCommand(ResetTargetTemplate_Executed);
            OptimizeParamCloseCommand = new DelegateCommand(OptimizeParamClose_Executed);
            ReloadTacticCommand = new DelegateCommand(ReloadTactic_Executed);
            ResetTacticsCommand = new DelegateCommand(ResetTactics_Executed);
            BatchInsertOptimizeTaskCommand = new DelegateCommand(BatchInsertOptimizeTask_Executed, BatchInsertOptimizeTask_CanExecuted);
            ImportTradeUnitCommand = new DelegateCommand(ImportTradeUnit_Executed);
            ExportTradeUnitCommand = new DelegateCommand(ExportTradeUnit_Executed);
            RunTasksCommand = new DelegateCommand(Run_Executed);
            ParallelTasksCommand = new DelegateCommand(ParallelTasks_Executed);
            OverTasksCommand = new DelegateCommand(Over_Executed);
            ExpandAllTradeUnitCommand = new DelegateCommand(ExpandAllTradeUnit_Executed);
            OpenTacticReportCommand = new DelegateCommand(OpenTacticReport_Executed);
            SplitOptimizeTaskCommand = new DelegateCommand(SplitOptimizeTask_Executed);
            // All four move commands share MoveTask_CanExecuted, so IsSorting disables them
            // together.
            MoveUpTaskCommand = new DelegateCommand(MoveUpTask_Executed, MoveTask_CanExecuted);
            MoveDownTaskCommand = new DelegateCommand(MoveDownTask_Executed, MoveTask_CanExecuted);
            MoveTopTaskCommand = new DelegateCommand(MoveTopTask_Executed, MoveTask_CanExecuted);
            MoveBottomTaskCommand = new DelegateCommand(MoveBottomTask_Executed, MoveTask_CanExecuted);
            this.AddToCustCommand = new DelegateCommand<object>(AddToCust_Executed);
        }


        /// <summary>
        /// Creates units in bulk. It refuses while a create or load is running, then shows the
        /// creation dialog. The dialog's OkAction validates the input and decides how name clashes
        /// are handled. After OK, InternalCreate runs on the thread pool.
        /// </summary>
        private void BatchNewResearchUnit_Executed()
        {
            if (IsCreatingUnits)
            {
                this.MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // Existing unit file names are captured before the dialog opens. OkAction compares the
            // names the user is about to create against this list.
            var lsAllFileNames = ResearchService.GetAllUnitFileNames(StrategyResearchModel);
            // Captured by the OkAction closure. Whatever value it holds when the dialog closes is
            // the clash policy the background task uses.
            var sPrompt = EBatchNewUnitPromptResult.AutoRename;
            var uc = new CreateTradeUnitUC();
            var _ViewModel = uc.ViewModel;

            // Resets the creation dialog to its starting state before it is shown.
            _ViewModel.Reset(true, true);
            // Runs when the user presses OK. Setting x.Cancel keeps the dialog open so the input
            // can be corrected.
            _ViewModel.OkAction = (x) =>
            {
                // The group prefix is only validated when no formulas are added, because with
                // formulas InternalCreate names units after tactic codes instead of StrPreFix. An
                // empty prefix passes this check.
                if (!_ViewModel.EnableAddFormula && !string.IsNullOrEmpty(_ViewModel.StrPreFix) && !NormalCommon.IsValidCode(_ViewModel.StrPreFix, false))
                {
                    this.MessageBoxService.ShowMessage("单元组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                    x.Cancel = true;
                    return;
                }

                // When the add-formula option is on, at least one tactic must be listed.
                if (_ViewModel.EnableAddFormula && _ViewModel.TacticsOnCreateUnitViewModel.Tactics.Count < 1)
                {
                    this.MessageBoxService.ShowMessage("选择添加公式后，请最少添加一个公式", "提示", MessageButton.OK, MessageIcon.Information);
                    x.Cancel = true;
                }

                // Reset on every OK press so an answer given on an earlier attempt does not carry
                // over.
                sPrompt = EBatchNewUnitPromptResult.AutoRename;
                if (_ViewModel.IsBatchNewUnitHaveSameName(lsAllFileNames))
                {
                    // Asks the user how to handle the clash. Change keeps the dialog open so names
                    // can be edited. Any other answer is passed to the create helpers: Recover
                    // deletes the old unit first, and Ignore makes the goods and plate helpers
                    // skip that unit.
                    sPrompt = uc.GetPromptResult();

                    if (sPrompt == EBatchNewUnitPromptResult.Change)
                    {
                        x.Cancel = true;
                    }
                }
            };

            // Modal, fixed-size dialog that Escape can close. The owner is left null.
            FormOptions formOption = new FormOptions("策略研究--新建单元")
            {
                Owner = null,
                FormSize = uc.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };
            // Anything other than OK abandons the batch before any unit is created.
            var sret = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, formOption);
            if (sret != System.Windows.Forms.DialogResult.OK)
                return;

            // The FileName-to-row map is built on the UI thread before the worker starts. The
            // helpers consult it for clashes and remove entries when Recover deletes a unit.
            var htAllNameUnits = this.ReadAllResearchDtTreeUnits();

            // Set before Task.Run so other commands see the busy state immediately, even before
            // the task is scheduled.
            this.IsCreatingUnits = true;
            // The batch runs off the UI thread. Progress reaches the view only through the queue.
            Task.Run(() =>
            {
                try
                {
                    // All the work happens here. The finally block below runs whether it
                    // completes, is cancelled or throws.
                    InternalCreate(_ViewModel, htAllNameUnits, sPrompt);
                }
                catch (Exception ex)
                {
                    Logger.Error("StrategyResearchDataViewModel.BatchNewResearchUnit_Executed 发生异常:", ex);
                }
                finally
                {
                    // Marked dirty even when creation failed part-way, because some units may
                    // already have been created.
                    this.WorkspaceIsChanged = true;

                    // Cleared before the closing progress push, so a poller that sees completion
                    // also sees the instance as no longer busy.
                    this.IsCreatingUnits = false;
                    // A separate 1-of-1 progress entry tells the poller that the whole batch is
                    // finished, independent of the per-helper progress objects.
                    var progress = new TradeUnitProgressInfo()
                    {
                        ProcName = "正在创建策略单元",
                        Current = 1,
                        Total = 1
                    };
                    this.PushProgressInfo(progress);
                }
            });
        }

        #endregion

        #region 业务
        /// <summary>
        /// Picks the create helper from three choices: plates or individual goods as the source,
        /// whether formulas are added, and whether each formula gets its own units. The name prefix
        /// is StrPreFix when there are no formulas, a combined tactic name when formulas are added
        /// together, and each tactic's own code when they are split. For example, tactics A and B
        /// split over 3 goods in BatchUnit mode give 6 units, three prefixed A and three prefixed
        /// B.
        /// </summary>
        private void InternalCreate(CreateTradeUnitViewModel _ViewModel, Dictionary<string, ResearchTreeUnitModel> htAllNameUnits, EBatchNewUnitPromptResult sPrompt)
        {
            //创建交易单元
            if (_ViewModel.EnablePlateCreate)
            {
                //创建板块

                List<PlateModel> listNewPlate = _ViewModel.GetPlates();

                // Without formulas, StrPreFix names the units. If no plates were chosen, a single
                // empty unit is created.
                if(_ViewModel.EnableAddFormula == false)
                {
                    //不添加公式
                    if (listNewPlate.Count < 1)
                    {
                        //无品种
                        CreateUnitNoGoods(_ViewModel.StrPreFix, htAllNameUnits, sPrompt, null);
                    }
                    else
                    {
                        //批量产生品种单元

                        BatchNewUnitWithPlate(_ViewModel.StrPreFix, listNewPlate, htAllNameUnits, sPrompt, _ViewModel.NewUnitFlag, null);
                    }
                }
                else
                {
                    //添加公式
                    List<CTacticSetting> lsNewTactics = _ViewModel.GetTactics();

                    // With formulas added together, the prefix comes from
                    // TradeUnitModel.GetUnitNameByTactics over all tactic codes, and every unit
                    // receives all the tactics.
                    if(_ViewModel.EnableSplitUnit == false)
                    {
                        //不单独添加公式
                        string strTactics = TradeUnitModel.GetUnitNameByTactics(lsNewTactics.Select(c => c.Master.Code).ToList(), true);
                        // No plates chosen: one empty unit carrying every tactic.
                        if (listNewPlate.Count < 1)
                        {
                            //无品种
                            CreateUnitNoGoods(strTactics, htAllNameUnits, sPrompt, lsNewTactics);
                        }
                        else
                        {
                            //批量产生品种单元
                            BatchNewUnitWithPlate(strTactics, listNewPlate, htAllNameUnits, sPrompt, _ViewModel.NewUnitFlag, lsNewTactics);
                        }
                    }
                    else
                    {
                        //单独公式
                        if (listNewPlate.Count < 1)
                        {
                            //无品种
                            foreach (var item in lsNewTactics)
                            {
                                // Split mode without plates: one empty unit per tactic, named by
                                // the tactic code and given only that tactic.
                                CreateUnitNoGoods(item.Master.Code, htAllNameUnits, sPrompt, new List<CTacticSetting> { item });
                            }
                        }
                        else
                        {
                            // Split mode with plates: the whole plate batch is repeated once per
                            // tactic, so N plates and T tactics give up to N×T units in BatchUnit
                            // mode.
                            foreach (var item in lsNewTactics)
                            {
                                //批量产生品种单元
                                BatchNewUnitWithPlate(item.Master.Code, listNewPlate, htAllNameUnits, sPrompt, _ViewModel.NewUnitFlag, new List<CTacticSetting> { item });
                            }
                        }
                    }
                }
            }
            else
            {
                //创建品种

                List<GoodsSettingModel> listNewGoods = _ViewModel.GetGoods();

                // The goods branch mirrors the plate branch but passes individual goods settings
                // to BatchNewUnitGoods.
                if (_ViewModel.EnableAddFormula == false)
                {
                    //不添加公式
                    if (listNewGoods.Count < 1)
                    {
                        //无品种
                        CreateUnitNoGoods(_ViewModel.StrPreFix, htAllNameUnits, sPrompt, null);
                    }
                    else
                    {
                        //批量产生品种单元

                        BatchNewUnitGoods(_ViewModel.StrPreFix, listNewGoods, htAllNameUnits, sPrompt, _ViewModel.NewUnitFlag, null);
                    }
                }
                else
                {
                    //添加公式
                    List<CTacticSetting> lsNewTactics = _ViewModel.GetTactics();
                    // Formulas added together: one shared name built from all tactic codes.
                    if (_ViewModel.EnableSplitUnit == false)
                    {
                        //不单独添加公式
                        string strTactics = TradeUnitModel.GetUnitNameByTactics(lsNewTactics.Select(c => c.Master.Code).ToList(), true);
                        // No goods chosen: one empty unit carrying the tactics.
                        if (listNewGoods.Count < 1)
                        {
                            //无品种
                            CreateUnitNoGoods(strTactics, htAllNameUnits, sPrompt, lsNewTactics);
                        }
                        else
                        {
                            //批量产生品种单元
                            BatchNewUnitGoods(strTactics, listNewGoods, htAllNameUnits, sPrompt, _ViewModel.NewUnitFlag, lsNewTactics);
                        }
                    }
                    else
                    {
                        //单独公式
                        if (listNewGoods.Count < 1)
                        {
                            //无品种
                            foreach (var item in lsNewTactics)
                            {
                                // One empty unit per tactic, as in the plate branch.
                                CreateUnitNoGoods(item.Master.Code, htAllNameUnits, sPrompt, new List<CTacticSetting> { item });
                            }
                        }
                        else
                        {
                            // Each tactic repeats the whole goods batch under its own code.
                            foreach (var item in lsNewTactics)
                            {
                                //批量产生品种单元
                                BatchNewUnitGoods(item.Master.Code, listNewGoods, htAllNameUnits, sPrompt, _ViewModel.NewUnitFlag, new List<CTacticSetting> { item });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates one unit with no goods under the group strPreFix and a fixed unit-name part. On
        /// a clash with an existing file name, only Recover changes anything: the old unit is
        /// deleted first. Under any other answer a unit is still created, under whatever name
        /// NewUnitNameWithGroup returns.
        /// </summary>
        private void CreateUnitNoGoods(string strPreFix, Dictionary<string, ResearchTreeUnitModel> htAllNameUnits, EBatchNewUnitPromptResult sPrompt, List<CTacticSetting> lsNewTactics)
        {
            // UnitNameBaseModel combines group and unit name and derives FileName, which is the
            // key used in htAllNameUnits.
            UnitNameBaseModel unitinfo = new UnitNameBaseModel(strPreFix, "研究单元");

            // Clash test against the map captured before the worker started, kept current by
            // earlier Recover deletions in the same batch.
            if (htAllNameUnits.ContainsKey(unitinfo.FileName))
            {
                // Recover deletes the old unit from the service, the tree and the map, so later
                // units in the same batch no longer clash with it.
                if (sPrompt == EBatchNewUnitPromptResult.Recover)
                {
                    //删除单元
                    ResearchService.RemoveUnits(StrategyResearchModel, new List<ResearchUnitModel> { htAllNameUnits[unitinfo.FileName].DataObject });
                    // The row is removed from ResearchUnits using the reference held in the map.
                    ResearchUnits.Remove(htAllNameUnits[unitinfo.FileName]);
                    htAllNameUnits.Remove(unitinfo.FileName);
                }
            }

            // The final unit name comes from the service for this group, not from
            // unitinfo.UnitName directly.
            string strUnit = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, unitinfo.GroupName, unitinfo.UnitName);

            //不带品种创建
            ResearchUnitModel unitResear = ResearchService.CreateUnit(StrategyResearchModel, unitinfo.GroupName, strUnit, null);

            //应用公式
            if (lsNewTactics != null && lsNewTactics.Count > 0)
            {   
                // Tactics are applied in a second service call after the unit exists. A null or
                // empty list leaves the unit without formulas.
                ResearchService.TacticSetting(StrategyResearchModel, new List<ResearchUnitModel> { unitResear }, lsNewTactics);
            }

            //在ResearchUnits末尾添加
            ResearchUnits.Add(new ResearchTreeUnitModel(unitResear));
        }

        /// <summary>
        /// Creates units from individual goods. In BatchUnit mode each goods gets its own unit
        /// named "{Goods}_{TermDescEx}", so goods X with term T gives X_T. In the other mode a
        /// single unit is named after the first goods: that goods becomes the one passed to
        /// CreateUnit and the rest are appended.
        /// </summary>
        private void BatchNewUnitGoods(string strPreFix
            , List<GoodsSettingModel> lsNewGoods
            , Dictionary<string, ResearchTreeUnitModel> htAllNameUnits
            , EBatchNewUnitPromptResult sPrompt
            , EBatchNewUnitFlag newUnitFlag
            , List<CTacticSetting> lsNewTactics)
        {
            // BatchUnit progress counts goods; the combined mode counts a single unit.
            if (newUnitFlag == EBatchNewUnitFlag.BatchUnit)
            {
                //进度
                TradeUnitProgressInfo info = new TradeUnitProgressInfo();

                info.ProcName = "正在创建策略单元";
                info.Current = 0;
                // Total equals the number of goods, and each goods advances Current by one,
                // whether it is created or skipped.
                info.Total = lsNewGoods.Count;

                // Pushes the starting 0-of-N state.
                PushProgressInfo(info);

                //单品种产生单元
                foreach (GoodsSettingModel goodssetting in lsNewGoods)
                {
                    //取消
                    if (IsCancelLoading)
                    {
                        // Cancellation stops the loop. Units already created keep their rows.
                        return;
                    }

                    // Unit name format is goods code, an underscore, then the range's term
                    // description.
                    UnitNameBaseModel unitinfo = new UnitNameBaseModel(strPreFix, string.Format("{0}_{1}", goodssetting.DataRangeSetting.DataRange.GoodsKey.Goods, goodssetting.DataRangeSetting.DataRange.TermDescEx));

                    // Clash check by file name. Recover deletes the old unit, Ignore skips this
                    // goods, and AutoRename falls through to creation.
                    if (htAllNameUnits.ContainsKey(unitinfo.FileName))
                    {
                        // Ignore skips this goods but still advances progress, so Current still
                        // reaches Total.
                        if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                        {
                            info.Current += 1;
                            PushProgressInfo(info);
                            continue;
                        }
                        else if (sPrompt == EBatchNewUnitPromptResult.Recover)
                        {
                            //删除单元
                            ResearchService.RemoveUnits(StrategyResearchModel, new List<ResearchUnitModel> { htAllNameUnits[unitinfo.FileName].DataObject });
                            ResearchUnits.Remove(htAllNameUnits[unitinfo.FileName]);
                            htAllNameUnits.Remove(unitinfo.FileName);
                        }
                    }

                    // The service supplies the unit name actually used within the group.
                    string strUnit = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, unitinfo.GroupName, unitinfo.UnitName);

                    // The goods setting is handed to CreateUnit, which builds the unit around it.
                    ResearchUnitModel unitResear = ResearchService.CreateUnit(StrategyResearchModel, unitinfo.GroupName, strUnit, goodssetting);

                    if (lsNewTactics != null && lsNewTactics.Count > 0)
                    {
                        ResearchService.TacticSetting(StrategyResearchModel, new List<ResearchUnitModel> { unitResear }, lsNewTactics);
                    }

                    ResearchTreeUnitModel viewmodeluns = new ResearchTreeUnitModel(unitResear);
                    // Fills the row's displayed data-range text. False is passed as the flag, as
                    // at the other call sites here.
                    viewmodeluns.RefreshRangeShowValues(false);

                    //在ResearchUnits末尾添加
                    ResearchUnits.Add(viewmodeluns);

                    info.Current += 1;
                    PushProgressInfo(info);
                }
            }
            else
            {
                //第一品种
                GoodsSettingModel firstGoodsSetting = lsNewGoods.FirstOrDefault();
                // An empty goods list creates nothing and pushes no progress.
                if (firstGoodsSetting == null)
                {
                    return;
                }

                //进度
                TradeUnitProgressInfo info = new TradeUnitProgressInfo();

                info.ProcName = "正在创建策略单元";
                info.Current = 0;
                // A single unit is created in this mode, so Total is 1.
                info.Total = 1;

                PushProgressInfo(info);

                //剩余的品种
                List<GoodsSettingModel> lsRestGoods = (lsNewGoods.Count > 1) ? lsNewGoods.GetRange(1, lsNewGoods.Count - 1) : new List<GoodsSettingModel>();

                //单品种产生单元
                UnitNameBaseModel unitinfo = new UnitNameBaseModel(strPreFix, string.Format("{0}_{1}", firstGoodsSetting.DataRangeSetting.DataRange.GoodsKey.Goods, firstGoodsSetting.DataRangeSetting.DataRange.TermDescEx));
                // Clash check on the name derived from the first goods.
                if (htAllNameUnits.ContainsKey(unitinfo.FileName))
                {
                    if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                    {
                        info.Current += 1;
                        PushProgressInfo(info);
                        // Ignore abandons the whole combined unit, including all remaining goods.
                        return;
                    }
                    else if (sPrompt == EBatchNewUnitPromptResult.Recover)
                    {
                        //删除单元
                        ResearchService.RemoveUnits(StrategyResearchModel, new List<ResearchUnitModel> { htAllNameUnits[unitinfo.FileName].DataObject });
                        ResearchUnits.Remove(htAllNameUnits[unitinfo.FileName]);
                        htAllNameUnits.Remove(unitinfo.FileName);
                    }
                }

                // The name is resolved by the service after any Recover deletion.
                string strUnit = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, unitinfo.GroupName, unitinfo.UnitName);

                ResearchUnitModel unitResear = ResearchService.CreateUnit(StrategyResearchModel, unitinfo.GroupName, strUnit, firstGoodsSetting);

                if (lsNewTactics != null && lsNewTactics.Count > 0)
                {
                    ResearchService.TacticSetting(StrategyResearchModel, new List<ResearchUnitModel> { unitResear }, lsNewTactics);
                }

                ResearchTreeUnitModel viewmodeluns = new ResearchTreeUnitModel(unitResear);
                // The remaining goods go through AppendTradeGoods. That method inspects the unit's
                // current main to decide whether the first item replaces it or everything is added
                // as children.
                if (lsRestGoods.Count > 0)
                {
                    AppendTradeGoods(new List<ResearchTreeUnitModel> { viewmodeluns }, lsRestGoods, false);
                }

                //加载数据范围显示值
                viewmodeluns.RefreshRangeShowValues(false);
                // Child rows are refreshed as well, because they were added after the unit row was
                // built.
                foreach (var goodstem in viewmodeluns.Goods)
                {
                    goodstem.RefreshRangeShowValues(false);
                }

                //在ResearchUnits末尾添加
                ResearchUnits.Add(viewmodeluns);

                info.Current += 1;
                PushProgressInfo(info);
            }
        }

        /// <summary>
        /// Same structure as BatchNewUnitGoods, but the sources are plates. In BatchUnit mode each
        /// plate becomes a unit named by the prefix and the plate's GoodsCode: its first goods is
        /// passed to CreateUnit and the rest are appended. In the other mode one unit named after
        /// the first plate receives the goods of every plate.
        /// </summary>
        private void BatchNewUnitWithPlate(string strPreFix
            , List<PlateModel> listNewPlate
            , Dictionary<string, ResearchTreeUnitModel> htAllNameUnits
            , EBatchNewUnitPromptResult sPrompt
            , EBatchNewUnitFlag newUnitFlag
            , List<CTacticSetting> lsNewTactics)
        {

            // BatchUnit progress counts plates, not goods.
            if (newUnitFlag == EBatchNewUnitFlag.BatchUnit)
            {
                //单品种产生单元
                TradeUnitProgressInfo info = new TradeUnitProgressInfo();

                info.ProcName = "正在创建策略单元";
                info.Current = 0;
                info.Total = listNewPlate.Count;

                PushProgressInfo(info);

                // Each plate is handled independently. A cancel leaves the units already created
                // in place.
                foreach (PlateModel plate in listNewPlate)
                {
                    //取消
                    if (IsCancelLoading)
                    {
                        return;
                    }

                    // The plate's GoodsCode becomes the unit-name part.
                    UnitNameBaseModel unitinfo = new UnitNameBaseModel(strPreFix, plate.GoodsCode);

                    if (htAllNameUnits.ContainsKey(unitinfo.FileName))
                    {
                        if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                        {
                            info.Current += 1;
                            PushProgressInfo(info);
                            continue;
                        }
                        else if (sPrompt == EBatchNewUnitPromptResult.Recover)
                        {
                            //删除单元
                            ResearchService.RemoveUnits(StrategyResearchModel, new List<ResearchUnitModel> { htAllNameUnits[unitinfo.FileName].DataObject });
                            ResearchUnits.Remove(htAllNameUnits[unitinfo.FileName]);
                            htAllNameUnits.Remove(unitinfo.FileName);
                        }
                    }

                    //第一品种
                    string strUnit = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, unitinfo.GroupName, unitinfo.UnitName);

                    // An empty plate yields null here and an empty remainder, so CreateUnit
                    // receives no goods for that plate.
                    var firstGoodsSetting = plate.GoodsSettingList.FirstOrDefault();
                    // Everything after the first goods of the plate. The list is empty when the
                    // plate has one goods or none.
                    List<GoodsSettingModel> lsRestGoods = (plate.GoodsSettingList.Count > 1) ? plate.GoodsSettingList.GetRange(1, plate.GoodsSettingList.Count - 1) : new List<GoodsSettingModel>();

                    // The first goods of the plate is passed to CreateUnit, which builds the unit
                    // around it.
                    ResearchUnitModel unitResear = ResearchService.CreateUnit(StrategyResearchModel, unitinfo.GroupName, strUnit, firstGoodsSetting);

                    if (lsNewTactics != null && lsNewTactics.Count > 0)
                    {
                        ResearchService.TacticSetting(StrategyResearchModel, new List<ResearchUnitModel> { unitResear }, lsNewTactics);
                    }

                    ResearchTreeUnitModel viewmodeluns = new ResearchTreeUnitModel(unitResear);
                    if (lsRestGoods.Count > 0)
                    {
                        AppendTradeGoods(new List<ResearchTreeUnitModel> { viewmodeluns }, lsRestGoods, false);
                    }

                    //刷新数据范围中的信息
                    viewmodeluns.RefreshRangeShowValues(false);
                    foreach (var goodstem in viewmodeluns.Goods)
                    {
                        goodstem.RefreshRangeShowValues(false);
                    }

                    //在ResearchUnits末尾添加
                    ResearchUnits.Add(viewmodeluns);

                    info.Current += 1;
                    PushProgressInfo(info);
                }
            }
            else
            {
                // No plates at all: nothing is created and no progress is pushed.
                PlateModel firstPlateTemplate = listNewPlate.FirstOrDefault();
                if (firstPlateTemplate == null)
                {
                    return;
                }

                // A single combined unit, so progress is 0 of 1 then 1 of 1.
                TradeUnitProgressInfo info = new TradeUnitProgressInfo();

                info.ProcName = "正在创建策略单元";
                info.Current = 0;
                info.Total = 1;

                PushProgressInfo(info);

                //产生第一品种单元
                UnitNameBaseModel unitinfo = new UnitNameBaseModel(strPreFix, firstPlateTemplate.GoodsCode);

                // Clash check on the name taken from the first plate. Ignore abandons the combined
                // unit entirely.
                if (htAllNameUnits.ContainsKey(unitinfo.FileName))
                {
                    if (sPrompt == EBatchNewUnitPromptResult.Ignore)
                    {
                        info.Current += 1;
                        PushProgressInfo(info);
                        return;
                    }
                    else if (sPrompt == EBatchNewUnitPromptResult.Recover)
                    {
                        //删除单元
                        ResearchService.RemoveUnits(StrategyResearchModel, new List<ResearchUnitModel> { htAllNameUnits[unitinfo.FileName].DataObject });
                        ResearchUnits.Remove(htAllNameUnits[unitinfo.FileName]);
                        htAllNameUnits.Remove(unitinfo.FileName);
                    }
                }

                // Initial capacity assumes about 50 goods per plate. It only affects
                // preallocation.
                List<GoodsSettingModel> lsAllGoods = new List<GoodsSettingModel>(listNewPlate.Count * 50);
                // Goods from all plates are flattened in plate order. Goods that appear in several
                // plates are not de-duplicated here.
                foreach (PlateModel plate in listNewPlate)
                {
                    lsAllGoods.AddRange(plate.GoodsSettingList);
                }

                GoodsSettingModel firstGoods = null;
                // If every plate is empty the unit is created with no goods.
                if (lsAllGoods.Count > 0)
                {
                    firstGoods = lsAllGoods[0];
                    lsAllGoods.RemoveAt(0);
                }

                string strUnit = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, unitinfo.GroupName, unitinfo.UnitName);

                // The first flattened goods is passed to CreateUnit, and the rest are appended
                // below.
                ResearchUnitModel unitResear = ResearchService.CreateUnit(StrategyResearchModel, unitinfo.GroupName, strUnit, firstGoods);

                if (lsNewTactics != null && lsNewTactics.Count > 0)
                {
                    ResearchService.TacticSetting(StrategyResearchModel, new List<ResearchUnitModel> { unitResear }, lsNewTactics);
                }

                ResearchTreeUnitModel viewmodeluns = new ResearchTreeUnitModel(unitResear);

                if (lsAllGoods.Count > 0)
                {
                    AppendTradeGoods(new List<ResearchTreeUnitModel> { viewmodeluns }, lsAllGoods, false);
                }

                //加载数据范围显示值
                viewmodeluns.RefreshRangeShowValues(false);
                foreach (var goodstem in viewmodeluns.Goods)
                {
                    goodstem.RefreshRangeShowValues(false);
                }

                //在ResearchUnits末尾添加
                ResearchUnits.Add(viewmodeluns);

                info.Current += 1;
                PushProgressInfo(info);
            }
        }
        #endregion

        /// <summary>
        /// Deletes the selected units after the user confirms. A single service call removes all of
        /// them, and rows are dropped only when that call returns EN_OK.
        /// </summary>
        private void CloseResearchUnit_Executed()
        {
            if (IsCreatingUnits)
            {
                MessageBoxService.ShowMessage(@"正在创建或加载策略单元，请稍后操作！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // Goods rows in the selection count as their owning unit, and each unit appears once.
            List<ResearchTreeUnitModel> lsTreeUnits = ReadSelectedResearchTreeUnits();
            if (lsTreeUnits.Count < 1)
            {
                MessageBoxService.ShowMessage(@"请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // Anything other than OK cancels the deletion.
            if (MessageBoxService.ShowMessage("确定要删除选中的单元？", "确认删除", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
            {
                return;
            }

            // Deletion is all-or-nothing from the tree's point of view: on an error no row is
            // removed and the service's note is shown.
            NativeError error = ResearchService.RemoveUnits(StrategyResearchModel, lsTreeUnits.Select(c => c.DataObject).ToList());
            if (error.no != NativeErrCode.EN_OK)
            {
                MessageBoxService.ShowMessage($@"删除失败，原因{error.note}", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // Marked dirty only after the service confirmed the deletion.
            WorkspaceIsChanged = true;
            foreach (ResearchTreeUnitModel item in lsTreeUnits)
            {
                ResearchUnits.Remove(item);
            }
        }
    

        /// <summary>
        /// Adds or removes sub-goods across the selected units. The screen dialog chooses the
        /// source (designed goods, a plate, or goods derived from each unit's main), the terms, and
        /// the add type. The service expands the defaults by those terms, and the result is then
        /// covered onto, appended to or removed from each unit.
        /// </summary>
        private void AppendSubGoods_Executed()
        {
            // 获取选择的操作单元信息
            List<ResearchTreeUnitModel> selectUnits = ReadSelectedResearchTreeUnits();
            if (selectUnits.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Module service used to open the screening dialog and to expand the goods defaults.
            IModuleService service = ServiceLocator.Current.GetInstance<IModuleService>();
            // A null result means the user cancelled the screen.
            ScreenGoodsAppendSubModel screenGoodsAdd = service.ShowGoodsAppendSubView();
            if (screenGoodsAdd == null)
            {
                return;
            }
            // 收集合约
            List<GoodsKey> goodsSymbolsSource = new List<GoodsKey>();
            // Only the designed-goods and designed-plate modes collect symbols here. The
            // main-based modes build their defaults per unit in the loop below.
            switch (screenGoodsAdd.AppendSubType)
            {
                case EScreenGoodsAppendSubType.DesignGoods:
                    goodsSymbolsSource.AddRange(screenGoodsAdd.DesignGoods);
                    break;
                case EScreenGoodsAppendSubType.DesignPlate:
                    goodsSymbolsSource.AddRange(screenGoodsAdd.DesignPlateGoods);
                    break;
            }

            // 合约设置
            List<GoodsSettingModel> defaultGoodsSettings = new List<GoodsSettingModel>();
            // Passed by ref on every lookup. The same variable is reused across iterations and
            // across the main-based branches.
            string attitude = string.Empty;
            string codeName = string.Empty;
            // Also used below for the main-based defaults.
            IGoodsSettingService goodsSetSrv = ServiceLocator.Current.GetInstance<IGoodsSettingService>();
            foreach (var goodsSymbol in goodsSymbolsSource)
            {
                // Fetches the display name for the symbol and fills attitude through the ref
                // parameter.
                codeName = GoodsPropertyService.Instance.GetCodeNameByCodeID(goodsSymbol, ref attitude);
                // Only symbols for which the lookup leaves attitude empty receive a default
                // setting. Others are silently left out.
                if (string.IsNullOrEmpty(attitude))
                {
                    GoodsSettingModel set = goodsSetSrv.GetGoodsSettingModelFromDefault(goodsSymbol, true);
                    set.GoodsName = codeName;
                    defaultGoodsSettings.Add(set);
                }
            }

            // 追加设置
            Dictionary<ResearchTreeUnitModel, List<GoodsSettingModel>> appendGoodsSettingSource = new Dictionary<ResearchTreeUnitModel, List<GoodsSettingModel>>();
            // In the designed modes every unit shares the same defaults. The main-based modes
            // replace defaultGoodsSettings per unit before expansion.
            foreach (var unitInfo in selectUnits)
            {
                List<GoodsSettingModel> targets;
                // MainGoods uses the unit's own main symbol, with the main's abbreviation as the
                // goods name.
                if (screenGoodsAdd.AppendSubType == EScreenGoodsAppendSubType.MainGoods)
                {
                    if (unitInfo.DataObject.Main == null || unitInfo.DataObject.Main.GoodsSetting == null)
                    {
                        continue;
                    }
                    ResearchGoodsModel goodsModel = unitInfo.DataObject.Main;
                    // The default is built from the main's key, not copied from the main's current
                    // setting, so its range and term come from the defaults.
                    GoodsSettingModel goodsSetting = goodsSetSrv.GetGoodsSettingModelFromDefault(goodsModel.GoodsSetting.GoodsKey, true);
                    goodsSetting.GoodsName = goodsModel.Abbr;
                    defaultGoodsSettings = new List<GoodsSettingModel>
                    {
                       goodsSetting
                    };
                }
                else if (screenGoodsAdd.AppendSubType == EScreenGoodsAppendSubType.Main000Goods)
                {
                    if (unitInfo.DataObject.Main == null || unitInfo.DataObject.Main.GoodsSetting == null)
                    {
                        continue;
                    }
                    ResearchGoodsModel goodsModel = unitInfo.DataObject.Main;
                    // The key is copied so that GetMain000Or888CodeID can write the derived code
                    // into the copy, leaving the unit's main key unchanged.
                    GoodsKey goodsSymbol = new GoodsKey(goodsModel.GoodsSetting.GoodsKey);
                    // The derived code is written into goodsSymbol, the copy made just above.
                    GoodsPropertyService.Instance.GetMain000Or888CodeID(goodsModel.GoodsSetting.GoodsKey, true, goodsSymbol);
                    GoodsSettingModel goodsSetting = goodsSetSrv.GetGoodsSettingModelFromDefault(goodsSymbol, true);
                    goodsSetting.GoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(goodsSymbol, ref attitude);
                    defaultGoodsSettings = new List<GoodsSettingModel> { goodsSetting };
                }
                else if (screenGoodsAdd.AppendSubType == EScreenGoodsAppendSubType.Main999Goods)
                {
                    if (unitInfo.DataObject.Main == null || unitInfo.DataObject.Main.GoodsSetting == null)
                    {
                        continue;
                    }
                    ResearchGoodsModel goodsModel = unitInfo.DataObject.Main;
                    GoodsKey goodsSymbol = new GoodsKey(goodsModel.GoodsSetting.GoodsKey);
                    // Same pattern for the 999 variant: the derived code is written into a copy of
                    // the main's key.
                    GoodsPropertyService.Instance.GetMain999CodeID(goodsModel.GoodsSetting.GoodsKey, goodsSymbol);
                    GoodsSettingModel goodsSetting = goodsSetSrv.GetGoodsSettingModelFromDefault(goodsSymbol, true);
                    goodsSetting.GoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(goodsSymbol, ref attitude);
                    defaultGoodsSettings = new List<GoodsSettingModel> { goodsSetting };
                }

                // The service turns the selected terms and defaults into concrete settings. A unit
                // with no resulting settings is left out entirely.
                targets = service.GetAppendSubGoodsSettingModel(screenGoodsAdd.SelectTerms, defaultGoodsSettings);
                // Each unit is added at most once, because selectUnits comes from
                // ReadSelectedResearchTreeUnits, which de-duplicates by unit.
                if (targets.Count > 0)
                {
                    appendGoodsSettingSource.Add(unitInfo, targets);
                }
            }

            // 修改
            if (appendGoodsSettingSource.Count < 1)
            {
                // Nothing to apply, so the workspace is not marked dirty.
                return;
            }
            // Marked dirty before the per-unit calls, even if some of them fail inside the
            // service.
            this.WorkspaceIsChanged = true;
            // IgnoreSameMain applies to Cover and Add only. Delete matches goods by goods and
            // term, regardless of that option.
            switch (screenGoodsAdd.AddType)
            {
                case EAddType.Cover:
                    foreach (var item in appendGoodsSettingSource)
                    {
                        CoverTradeGoods(new List<ResearchTreeUnitModel> { item.Key }, item.Value, screenGoodsAdd.IgnoreSameMain);
                    }
                    break;
                case EAddType.Add:
                    foreach (var item in appendGoodsSettingSource)
                    {
                        AppendTradeGoods(new List<ResearchTreeUnitModel> { item.Key }, item.Value, screenGoodsAdd.IgnoreSameMain);
                    }
                    break;
                case EAddType.Delete:
                    foreach (var item in appendGoodsSettingSource)
                    {
                        RemoveTradeGoods(new List<ResearchTreeUnitModel> { item.Key }, item.Value);
                    }
                    break;
            }
        }

        /// <summary>
        /// Edits the data source of the focused unit in a dialog. While the dialog is open,
        /// TradeUnitSetAction can push the selected goods to other units. On OK, the focused unit's
        /// goods are replaced with the dialog's list.
        /// </summary>
        private void SetDataSource_Executed()
        {
            if (this.IsCreatingUnits)
            {
                this.MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (this.CurrentResearchUnit == null)
            {
                this.MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            else if (!this.CurrentResearchUnit.DataObject.EnableChange)
            {
                this.MessageBoxService.ShowMessage("不能修改等待及运行中的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Dialog control and its view model. Reset below fills it before it is shown.
            SetUnitDataSourceUC uc = new SetUnitDataSourceUC();
            SetUnitDataSourceViewModel model = uc.ViewModel;
            // The dialog receives the focused unit's full goods list and every other unit as a
            // possible apply target.
            model.Reset(this.CurrentResearchUnit.DataObject.GetAllGoodsSettings(false), this.ResearchUnits.Where(d => d.DataObject != this.CurrentResearchUnit.DataObject).Select(c => c.DataObject).ToList(), this.CurrentResearchUnit.DataObject.ShowName);
            // Runs from inside the open dialog, possibly more than once. Each run applies the
            // dialog's current selection to the units ticked in it.
            model.TradeUnitSetAction = () =>
            {
                List<ResearchTreeUnitModel> readyTradeUnits = new List<ResearchTreeUnitModel>();
                foreach (TradeUnitIDNamePair tradeunit in model.TradeUnitSelects)
                {
                    if (tradeunit.bSelected)
                    {
                        // Targets are matched by Seq against the pair's nID. Units that are
                        // missing or not editable are skipped.
                        ResearchTreeUnitModel target = this.ResearchUnits.FirstOrDefault(c => c.SeqModel.Seq == tradeunit.nID);
                        if (target != null && target.DataObject.EnableChange)
                        {
                            readyTradeUnits.Add(target);
                        }
                    }
                }

                // With no usable target the dialog stays open and nothing is changed.
                if (readyTradeUnits.Count < 1)
                {
                    return;
                }
                this.WorkspaceIsChanged = true;

                // The goods list chosen in the dialog that is applied to the ticked units.
                List<GoodsSettingModel> goodsSettingSource = model.GetSelectGoods();
                // 修改合约后需要复制的属性
                foreach (var item in goodsSettingSource)
                {
                    // Each setting's range is normalised and its sample settings copied into the
                    // range before it is applied. The OK path below repeats this.
                    item.DataRangeSetting.DataRange.CheckResetNValue();
                    item.DataRangeSetting.SampleSettingToDataRange(true);
                }
                switch (model.AddType)
                {
                    case EAddType.Cover:
                        CoverTradeGoods(readyTradeUnits, goodsSettingSource, false);
                        break;
                    case EAddType.Add:
                        AppendTradeGoods(readyTradeUnits, goodsSettingSource, false);
                        break;
                    case EAddType.Delete:
                        RemoveTradeGoods(readyTradeUnits, goodsSettingSource);
                        break;
                }
                // 重置信息
                model.ResetInfos(readyTradeUnits.Select(c => c.DataObject).ToList());
            };
            // 设置交易单元数据源
            IModuleService service = ServiceLocator.Current.GetInstance<IModuleService>();
            List<GoodsSettingModel> settingSource = service.ShowDataSourceSetting(uc, null, string.Empty);
            // A null result means cancel. EnableChange is checked again because the unit may have
            // started running while the dialog was open.
            if (settingSource != null && this.CurrentResearchUnit.DataObject.EnableChange)
            {
                this.WorkspaceIsChanged = true;
                // 修改合约后需要复制的属性
                foreach (var item in settingSource)
                {
                    item.DataRangeSetting.DataRange.CheckResetNValue();
                    item.DataRangeSetting.SampleSettingToDataRange(true);
                }

                // First() locates the row by model reference, and the dialog's whole list replaces
                // the unit's goods.
                CoverTradeGoods(new List<ResearchTreeUnitModel> { this.ResearchUnits.First(c => c.DataObject == this.CurrentResearchUnit.DataObject) },
                        settingSource, false);
            }
        }

        /// <summary>
        /// Copies the goods selected in the top-most selected unit (lowest Seq) to other units
        /// chosen in an apply dialog, using cover, add or delete.
        /// </summary>
        private void BatchSetDataSource_Executed()
        {
            if (this.IsCreatingUnits)
            {
                this.MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // 交易单元数据源
            List<ResearchUnitSelectedGoods> selectUnits = ReadSelectedResearchUnitGoods(true);
            // Passing true to ReadSelectedResearchUnitGoods leaves out goods rows whose source is
            // User, so user-layer goods are never offered as a source.
            if (selectUnits.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作用户的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // Sorting by Seq makes the source the earliest unit in display sequence, not the first
            // one clicked.
            selectUnits.Sort((ResearchUnitSelectedGoods a, ResearchUnitSelectedGoods b) =>
            {
                return a.UnitModel.SeqModel.Seq.CompareTo(b.UnitModel.SeqModel.Seq); // 集合按顺序排列取第一个
            });
            // Only this unit's selected goods are applied. Selections in other units are ignored.
            ResearchUnitSelectedGoods settingSource = selectUnits.First();

            // 获取其他交易单元
            if (this.ResearchUnits.Count < 2)
            {
                this.MessageBoxService.ShowMessage("没有可批量操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Every unit except the source is listed, each with its Seq, display name and
            // comma-joined goods and terms.
            List<TradeUnitIDNamePair> otherTradeUnits = new List<TradeUnitIDNamePair>(this.ResearchUnits.Count - 1);
            foreach (var unit in this.ResearchUnits)
            {
                if (unit.DataObject != settingSource.UnitModel)
                {
                    otherTradeUnits.Add(new TradeUnitIDNamePair(unit.DataObject.SeqModel.Seq, unit.DataObject.ShowName, string.Join(",", unit.DataObject.GetGoodsAndTerms()), false, null));
                }
            }
            // Dialog in which the user ticks target units and picks the add type.
            ApplyToTradeUnitsUC uc = new ApplyToTradeUnitsUC();
            ApplyToTradeUnitsViewModel model = uc.ViewModel;
            // Add is preselected in the apply dialog.
            model.Reset(otherTradeUnits, false, EAddType.Add, true);

            // 打开界面设置批量数据源设置
            IModuleService service = ServiceLocator.Current.GetInstance<IModuleService>();
            // Cancel leaves all units untouched.
            if (service.DialogUserControl(uc, new FormOptions("批量应用", uc.Size, true, null)) != DialogResult.OK)
            {
                return; // 取消设置
            }

            // Targets are resolved by Seq. Units that are not editable are skipped without a
            // message.
            List<ResearchTreeUnitModel> readyTradeUnits = new List<ResearchTreeUnitModel>();
            foreach (TradeUnitIDNamePair tradeunit in model.TradeUnits)
            {
                if (tradeunit.bSelected)
                {
                    ResearchTreeUnitModel target = this.ResearchUnits.FirstOrDefault(c => c.SeqModel.Seq == tradeunit.nID);
                    if (target != null && target.DataObject.EnableChange)
                    {
                        readyTradeUnits.Add(target);
                    }
                }
            }

            if (readyTradeUnits.Count < 1)
            {
                return;
            }
            this.WorkspaceIsChanged = true;

            // List order matters: CoverTradeGoods and AppendTradeGoods treat the first item as the
            // main candidate.
            List<GoodsSettingModel> goodsSettingSource = settingSource.SelectedGoodsList.Select(c => c.GoodsSetting).ToList();

            // Cover replaces a target's goods, Add appends to them, and Delete removes matching
            // child goods.
            switch (model.AddType)
            {
                case EAddType.Cover:
                    CoverTradeGoods(readyTradeUnits, goodsSettingSource, false);
                    break;
                case EAddType.Add:
                    AppendTradeGoods(readyTradeUnits, goodsSettingSource, false);
                    break;
                case EAddType.Delete:
                    RemoveTradeGoods(readyTradeUnits, goodsSettingSource);
                    break;
            }
        }

        /// <summary>
        /// 删除数据源
        /// </summary>
        private void DeleteDataSource_Executed()
        {
            // Unit rows count as a request to delete the main goods, and goods rows as child
            // deletions. The true argument skips goods rows whose source is User.
            List<ResearchUnitSelectedGoods> selectUnits = ReadSelectedResearchUnitGoodsMain(true);
            if (selectUnits.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择用户的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // 只有配置中不能删除
            List<ResearchUnitSelectedGoods> readyTradeUnits = selectUnits.Where(d => d.UnitModel.EnableChange).ToList();
            // An empty list here means no selected unit is still being configured, since only
            // editable units were kept.
            if (readyTradeUnits.Count == 0)
            {
                this.MessageBoxService.ShowMessage("只有状态是:配置中的单元，才可删除数据源 ！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            if (this.MessageBoxService.ShowMessage("确定要删除选中的数据源？", "确认删除", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
            {
                return;
            }
            this.WorkspaceIsChanged = true;
            // Each unit is processed in turn. A child-removal error stops the whole loop, and
            // units processed earlier stay changed.
            foreach (var _TradeUnit in readyTradeUnits)
            {
                ResearchTreeUnitModel target = this.ResearchUnits.FirstOrDefault(c => c.DataObject == _TradeUnit.UnitModel);
                if (target != null)
                {
                    // Child goods are removed first, in one service call per unit, then from the
                    // row.
                    if (_TradeUnit.SelectedGoodsList.Count > 0)
                    {
                        // All selected child goods of this unit are removed in one service call.
                        torsafen.NativeError error = ResearchService.RemoveChildGoods(this.StrategyResearchModel, _TradeUnit.UnitModel, _TradeUnit.SelectedGoodsList);
                        if (error != null && error.no != torsafen.NativeErrCode.EN_OK)
                        {
                            this.MessageBoxService.ShowMessage(string.Format("删除数据源失败，原因:{0}", error.note), "提示", MessageButton.OK, MessageIcon.Information);
                            return;
                        }
                        // The row is updated only after the service reported success.
                        target.RemoveSubGoods(_TradeUnit.SelectedGoodsList);
                    }
                    // A selected unit row means its main goods is deleted.
                    if (_TradeUnit.SelectedMain != null)
                    {
                        // After this call the unit may still have a Main. The branch below treats
                        // a non-null Main as the new main for the row.
                        ResearchService.DeleteMainGoods(this.StrategyResearchModel, _TradeUnit.UnitModel);
                        if (_TradeUnit.UnitModel.Main != null)
                        {
                            // The bar count is read before RefreshGoodsInfo and written back
                            // afterwards, so the row shows the new main's count.
                            uint barCount = _TradeUnit.UnitModel.Main.BarCount;
                            target.GoodsModel = _TradeUnit.UnitModel.Main;
                            // The goods now acting as main is removed from the row's child list,
                            // because the unit row itself displays it.
                            target.RemoveSubGoods(_TradeUnit.UnitModel.Main);
                            target.RefreshGoodsInfo();
                            target.BarCount = barCount;
                        }
                        else
                        {
                            // No main remains: the row's goods fields are cleared.
                            target.ClearGoodsInfo();
                        }
                    }
                    // Recounted once per unit after all changes to it.
                    target.RefreshGoodsCount();
                }
            }
        }

        /// <summary>
        /// Clears stored result data for the selected editable units. The focused unit must itself
        /// be editable, but the action covers the whole selection.
        /// </summary>
        private void ClearDatas_Executed()
        {
            if (this.CurrentResearchUnit == null)
            {
                this.MessageBoxService.ShowMessage("请选择操作的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            else if (!this.CurrentResearchUnit.DataObject.EnableChange)
            {
                this.MessageBoxService.ShowMessage("不能修改等待及运行中的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // Non-editable units are dropped from the selection silently.
            List<ResearchUnitModel> readyTradeUnits = ReadSelectedResearchUnits().Where(c => c.EnableChange).ToList();
            if (readyTradeUnits.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择操作的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // Only the model units are passed; rows are not changed here.
            this.ResearchService.ClearUnitDatas(this.StrategyResearchModel, readyTradeUnits);
        }
    

        /// <summary>
        /// Opens the batch settings dialog seeded from the first selected goods and the first
        /// unit's trade setting. The callback applies the confirmed values to every selected unit
        /// that is still editable.
        /// </summary>
        private void BatchSetting_Executed()
        {
            if (CurrentResearchUnit == null)
            {
                MessageBoxService.ShowMessage("请选择操作的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (!CurrentResearchUnit.DataObject.EnableChange)
            {
                MessageBoxService.ShowMessage("不能修改等待及运行中的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // False includes user-layer goods rows as well.
            var _OpList = ReadSelectedResearchUnitGoods(false);
            if (_OpList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择用户的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The dialog needs a main to seed from. Only the first entry's unit is checked.
            if (_OpList[0].UnitModel.Main == null)
            {
                MessageBoxService.ShowMessage("请选择用户的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The template is the first selected goods of the first entry returned by
            // ReadSelectedResearchUnitGoods.
            var _Setting = _OpList.First().SelectedGoodsList.First().GoodsSetting;
            var _IModuleService = ServiceLocator.Current.GetInstance<IModuleService>();
            // A fresh CProgramTradeSetting is filled from the unit's setting, so edits in the
            // dialog reach units only through the callback.
            var _CProgramTradeSetting = new CProgramTradeSetting();
            _CProgramTradeSetting.UnitSetting.Update(_OpList[0].UnitModel.TacticTradeSetting);
            // The callback receives which parts are enabled, the goods setting, and the unit trade
            // setting.
            _IModuleService.ShowBatchSetting("策略研究--策略单元设置", _Setting, _CProgramTradeSetting, (enableModel, setting, unittradesetting)
              =>
            {
                // EnableChange is tested again at apply time, so units that started running while
                // the dialog was open are left alone.
                var err = ResearchService.BatchSetting(this.StrategyResearchModel, _OpList.Where(c => c.UnitModel.EnableChange).ToList(), enableModel, setting, unittradesetting);
                if (err != null && err.no != torsafen.NativeErrCode.EN_OK)
                {
                    MessageBoxService.ShowMessage(string.Format("策略单元设置失败，原因:{0}", err.note), "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }
                WorkspaceIsChanged = true;
            }
            );
        }
        /// <summary>
        /// Public entry, called by the host, that restores default trade settings for the selected
        /// goods of editable units after a Yes/No confirmation.
        /// </summary>
        public void RestoreCategorySettings()
        {
            // Editable units only, with user-layer goods rows included.
            var _OpList = ReadSelectedResearchUnitGoods(false).Where(c => c.UnitModel.EnableChange).ToList();
            if (_OpList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择可操作的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Only Yes proceeds; No returns without changes.
            if (MessageBoxService.ShowMessage("确定要将选中商品的交易设置恢复为默认？", "恢复品种交易设置", MessageButton.YesNo, MessageIcon.Question) != MessageResult.Yes)
                return;
            ResearchService.RestoreCategorySettings(this.StrategyResearchModel, _OpList.Where(c => c.UnitModel.EnableChange).ToList());
            WorkspaceIsChanged = true;
        }
        /// <summary>
        /// Makes the data range of each selected child goods match its unit's main, after
        /// confirmation. Only the first entry's unit is checked for having a main.
        /// </summary>
        private void SyncByMainRange_Executed()
        {
            var _OpList = ReadSelectedResearchUnitGoods(false).Where(c => c.UnitModel.EnableChange).ToList();
            if (_OpList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择可操作的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Selection must start with a unit that has a main.
            if (_OpList[0].UnitModel.Main == null)
            {
                MessageBoxService.ShowMessage("请选择含有主图层的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (MessageBoxService.ShowMessage("确定要将选中子商品的数据范围同步为和它们主商品的数据范围一致？", "数据范围同步确认", MessageButton.YesNo, MessageIcon.Question) != MessageResult.Yes)
                return;
            // The service performs the actual range synchronisation.
            ResearchService.SyncByMainRange(this.StrategyResearchModel, _OpList.Where(c => c.UnitModel.EnableChange).ToList());
            WorkspaceIsChanged = true;

        }
        /// <summary>
        /// Replaces the selected goods of the selected editable units with one symbol chosen in the
        /// insert-goods picker.
        /// </summary>
        private void GoodsSwitch_Executed()
        {
            if (CurrentResearchUnit == null)
            {
                MessageBoxService.ShowMessage("请选择操作的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (!CurrentResearchUnit.DataObject.EnableChange)
            {
                MessageBoxService.ShowMessage("不能修改等待及运行中的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // True skips goods rows whose source is User.
            var _OpList = ReadSelectedResearchUnitGoods(true);
            if (_OpList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择用户的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The picker reports its choice through insertGoodsService_Inserted, which sets
            // m_SwitchGoods. If that field is still null afterwards, the command ends quietly.
            ShowSwitchGoods();
            if (m_SwitchGoods == null)
            {
                return;
            }
            // EnableChange is applied as a filter here, so non-editable units in the selection are
            // skipped.
            var err = ResearchService.SwitchGoods(this.StrategyResearchModel, _OpList.Where(c => c.UnitModel.EnableChange).ToList(), m_SwitchGoods);
            if (err != null && err.no != torsafen.NativeErrCode.EN_OK)
            {
                MessageBoxService.ShowMessage(string.Format("商品切换失败，原因:{0}", err.note), "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            WorkspaceIsChanged = true;

        }
        /// <summary>
        /// Opens the tactic editor once for each distinct formula used by the selected units.
        /// </summary>
        private void EditorTactics_Executed()
        {
            var _OpList = ReadSelectedResearchTreeUnits();
            if (_OpList.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Used as a set: a formula shared by several units opens only once. Duplicate
            // detection depends on StrategyCodeKey equality.
            var _Strategies = new Dictionary<StrategyCodeKey, bool>();
            foreach (var c in _OpList)
            {
                foreach (var tactic in c.DataObject.Tactics)
                {
                    // The key combines Code and Author, so formulas with the same code from
                    // different authors each open their own editor.
                    var key = new StrategyCodeKey() { Code = tactic.Master.Code, Author = tactic.Master.Author };
                    if (!_Strategies.ContainsKey(key))
                    {
                        _Strategies.Add(key, true);
                    }
                }
            }
            if (_Strategies.Count < 1)
            {
                MessageBoxService.ShowMessage("没有可以操作的公式！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var _IModuleService = ServiceLocator.Current.GetInstance<IModuleService>();
            // Editors open in the order the keys were added.
            foreach (var ss in _Strategies)
            {
                _IModuleService.ShowTacticEditor(ss.Key.Code, ss.Key.Author, false);
            }
        }
        /// <summary>
        /// Edits tactics using the top-most selected unit (lowest Seq) as the template. While the
        /// dialog is open, TradeSettingAction and TradeUnitSetAction apply changes to the template
        /// or to units ticked in the dialog. On OK the template is covered with the dialog's
        /// tactics, and the other selected editable units receive them according to AddType.
        /// </summary>
        private void SetTactics_Executed()
        {
            if (IsCreatingUnits)
            {
                MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var _OpList = ReadSelectedResearchTreeUnits();
            if (_OpList.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Sorting by Seq decides which unit is the template.
            _OpList.Sort((a, b) => a.SeqModel.Seq.CompareTo(b.SeqModel.Seq));
            var firstUnit = _OpList.First();
            if (!firstUnit.DataObject.EnableChange)
            {
                MessageBoxService.ShowMessage("不能修改等待及运行中的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // The second argument is the negation of ModuleItem.IsUICanModify, computed from the
            // workspace's module import setting.
            var ucTradeSetting = new TacticSettingUC(false, !ModuleItem.IsUICanModify(StrategyResearchModel.ModuleImportSetting), false);
            var _ViewModel = ucTradeSetting.ViewModel;
            // Other units are offered as apply targets. The last argument is true when more than
            // one unit is selected.
            _ViewModel.Reset(firstUnit.DataObject.Tactics, ResearchUnits.Where(d => d.DataObject != firstUnit.DataObject).Select(c => c.DataObject).ToList(), firstUnit.DataObject.TacticTradeSetting, 0, 0, _OpList.Count > 1);
            // Applies only the trade setting to the template, immediately and while the dialog
            // stays open.
            _ViewModel.TradeSettingAction = () =>
            {
                WorkspaceIsChanged = true;
                ResearchService.SetTacticTradeSetting(this.StrategyResearchModel,
                    new List<ResearchUnitModel>() { firstUnit.DataObject },
                    _ViewModel.TacticTradeSetting);
            };
            // Pushes the dialog's tactics to the units ticked in the dialog, following AddType,
            // while the dialog stays open.
            _ViewModel.TradeUnitSetAction = () =>
            {
                var _OpList1 = new List<ResearchTreeUnitModel>();
                foreach (var tradeunit in _ViewModel.TradeUnitSelects)
                {
                    if (tradeunit.bSelected)
                    {
                        // Targets matched by Seq; non-editable or missing units skipped.
                        var sourceUnit = ResearchUnits.FirstOrDefault(c => c.SeqModel.Seq == tradeunit.nID);
                        if (sourceUnit != null && sourceUnit.DataObject.EnableChange)
                        {
                            _OpList1.Add(sourceUnit);
                        }
                    }
                }
                if (_OpList1.Count < 1)
                {
                    return;
                }
                // Numeric parameters are normalised before items and parameter values are read.
                _ViewModel.TacticParamItemsViewModel.ResetNumricParams();
                WorkspaceIsChanged = true;
                // The false flag is also used below for the non-template units; the template
                // itself uses true.
                var _TacticItems = _ViewModel.TacticParamItemsViewModel.GetTacticItems(false);
                var _TacticsParameterSelect = _ViewModel.TacticParamItemsViewModel.GetTacticParams(false);
                // Cover replaces formulas, Add appends or updates them, and Delete removes them by
                // code.
                switch (_ViewModel.AddType)
                {
                    case EAddType.Cover:
                        CoverTradeFormulas(_OpList1, _TacticItems, _TacticsParameterSelect);
                        break;
                    case EAddType.Add:
                        AppendTradeFormular(_OpList1, _TacticItems, _TacticsParameterSelect);
                        break;
                    case EAddType.Delete:
                        RemoveTradeFormular(_OpList1, _TacticItems);
                        break;
                }
                // The models of the updated units are what the dialog's ResetInfos receives.
                var _UpdateDataObjects = _OpList1.Select(c => c.DataObject).ToList();
                _ViewModel.ResetInfos(_UpdateDataObjects);
                // Trade settings follow only when the dialog's EnableSetTradeUnit option is on.
                if (_ViewModel.EnableSetTradeUnit)
                {
                    ResearchService.SetTacticTradeSetting(this.StrategyResearchModel,
                        _UpdateDataObjects,
                        _ViewModel.TacticTradeSetting);
                }
            };
            var options = new FormOptions("策略研究--公式应用设置") { Owner = null, FormSize = ucTradeSetting.Size, ShowDialog = true, ShowMaximizeBox = false, ShowMinimizeBox = false, ShowInTaskbar = false, NoResize = false, PressEscKeyToClose = true };
            // Cancel discards dialog edits not already applied through the two actions above.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ucTradeSetting, options) != DialogResult.OK)
            {
                return;
            }
            // Marked dirty on OK even if no unit ends up changed.
            WorkspaceIsChanged = true;
            // Numeric parameters are normalised again before reading the final values.
            _ViewModel.TacticParamItemsViewModel.ResetNumricParams();
            // The template unit receives the dialog items with the true flag and is always
            // covered, whatever AddType is.
            var _TacticItems1 = _ViewModel.TacticParamItemsViewModel.GetTacticItems(true);
            // EnableChange is checked again because the template may have started running while
            // the dialog was open.
            if (firstUnit.DataObject.EnableChange)
            {
                CoverTradeFormulas(new List<ResearchTreeUnitModel>() { ResearchUnits.First(c => c.DataObject == firstUnit.DataObject) }, _TacticItems1, _ViewModel.TacticParamItemsViewModel.GetTacticParams(true));
            }
            // The template is removed so the remaining selected units are processed separately.
            _OpList.RemoveAt(0);
            // Remaining units that are not editable are skipped.
            var _OpList2 = _OpList.Where(c => c.DataObject.EnableChange).ToList();
            if (_OpList2.Count < 1)
            {
                return;
            }
            // Non-template units get the items and parameters read with the false flag.
            _TacticItems1 = _ViewModel.TacticParamItemsViewModel.GetTacticItems(false);
            var _TacticsParameterSelect1 = _ViewModel.TacticParamItemsViewModel.GetTacticParams(false);
            switch (_ViewModel.AddType)
            {
                case EAddType.Cover:
                    CoverTradeFormulas(_OpList2, _TacticItems1, _TacticsParameterSelect1);
                    break;
                case EAddType.Add:
                    AppendTradeFormular(_OpList2, _TacticItems1, _TacticsParameterSelect1);
                    break;
                case EAddType.Delete:
                    RemoveTradeFormular(_OpList2, _TacticItems1);
                    break;
            }
            var _UpdateDataObjects1 = _OpList2.Select(c => c.DataObject).ToList();
            // Trade settings follow only if the dialog asked for them.
            if (_ViewModel.EnableSetTradeUnit)
            {
                ResearchService.SetTacticTradeSetting(this.StrategyResearchModel,
                    _UpdateDataObjects1,
                    _ViewModel.TacticTradeSetting);
            }
        }
    

        #region Tactics的批量设置

        /// <summary>
        /// Copies the formulas and parameter values of the top-most selected unit to the units
        /// ticked in an apply dialog, as Cover, Add or Delete. Optionally the trade setting is
        /// copied too.
        /// </summary>
        private void BatchSetTactics_Executed()
        {
            if (IsCreatingUnits)
            {
                MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            List<ResearchTreeUnitModel> selected = ReadSelectedResearchTreeUnits();
            if (selected.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Sorting by Seq makes the earliest selected unit the source.
            selected.Sort((ResearchTreeUnitModel a, ResearchTreeUnitModel b) =>
            {
                return a.SeqModel.Seq.CompareTo(b.SeqModel.Seq);
            });
            // The source unit whose tactics and parameter values are copied.
            ResearchTreeUnitModel first = selected.First();
            // With fewer than two units in the whole tree there is nothing to apply to.
            if (ResearchUnits.Count < 2)
            {
                MessageBoxService.ShowMessage("没有可批量操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Every other unit is listed with its tactic codes for display. Units are compared by
            // reference.
            List<TradeUnitIDNamePair> aLL = new List<TradeUnitIDNamePair>(ResearchUnits.Count - 1);
            foreach (ResearchTreeUnitModel allItem in ResearchUnits)
            {
                if (!ReferenceEquals(allItem.DataObject, first.DataObject))
                {
                    // The codes are joined with ", " for the display column.
                    string itemDisplay = string.Join(", ", allItem.DataObject.Tactics.Select(c => c.Master.Code));

                    aLL.Add(new TradeUnitIDNamePair(allItem.DataObject.SeqModel.Seq, allItem.DataObject.ShowName
                        , itemDisplay));
                }
            }

            ApplyToTradeUnitsUC applyUC = new ApplyToTradeUnitsUC();
            ApplyToTradeUnitsViewModel viewModel = applyUC.ViewModel;
            // Add is preselected; the second argument is true here, while the data-source batch
            // passes false.
            viewModel.Reset(aLL, true, EAddType.Add, true);
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(applyUC, new FormOptions("批量应用", applyUC.Size, true)) != DialogResult.OK)
            {
                return;
            }

            // Targets resolved by Seq; non-editable ones are skipped.
            List<ResearchTreeUnitModel> selectedNew = new List<ResearchTreeUnitModel>();
            foreach (TradeUnitIDNamePair tradeunit in viewModel.TradeUnits)
            {
                if (tradeunit.bSelected)
                {
                    ResearchTreeUnitModel ev = ResearchUnits.FirstOrDefault((ResearchTreeUnitModel c) => c.SeqModel.Seq == tradeunit.nID);
                    if (ev != null && ev.DataObject.EnableChange)
                    {
                        selectedNew.Add(ev);
                    }
                }
            }
            if (selectedNew.Count < 1)
            {
                return;
            }
            WorkspaceIsChanged = true;
            List<TacticItem> tactics = new List<TacticItem>();
            List<CTacticsParameterSelect> webParameterSelected = new List<CTacticsParameterSelect>();

            // Each source tactic contributes one item and one select entry per parameter.
            // ResetTacticParameters later matches those entries by tactic code and parameter name.
            foreach (CTacticSetting item in first.DataObject.Tactics)
            {
                tactics.Add(new TacticItem(item.Master));
                foreach (CTacticsParameter parameter in item.Parameters)
                {
                    // The parameter object is the source unit's own instance, and only its Value
                    // is read during the copy.
                    webParameterSelected.Add(new CTacticsParameterSelect(item.Master.Code, true, parameter, false));
                }
            }

            // Cover replaces each target's formulas, Add appends new ones and updates existing
            // ones, and Delete removes by code.
            switch(viewModel.AddType)
            {
                case EAddType.Cover:
                    CoverTradeFormulas(selectedNew, tactics, webParameterSelected);
                    break;
                case EAddType.Add:
                    AppendTradeFormular(selectedNew, tactics, webParameterSelected);
                    break;
                case EAddType.Delete:
                    RemoveTradeFormular(selectedNew, tactics);
                    break;
            }

            List<ResearchUnitModel> units = selectedNew.Select(c => c.DataObject).ToList();
            // The trade setting is copied only when the dialog's EnableSetTrade option is on.
            if (viewModel.EnableSetTrade)
            {
                ResearchService.SetTacticTradeSetting(StrategyResearchModel, units, first.DataObject.TacticTradeSetting);
            }
        }

        #endregion

        #region Unit批量分组更名

        /// <summary>
        /// Renames the group of each selected unit. The new group can be typed, derived from goods
        /// and term, from tactics, from goods name and term, or from category, or produced by text
        /// replacement. A unit is only renamed when its file name would actually change.
        /// </summary>
        void GroupRename_Executed()
        {
            if (IsCreatingUnits)
            {
                MessageBoxService.ShowMessage("正在创建或加载单元，请稍后操作！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            List<ResearchTreeUnitModel> selected = ReadSelectedResearchTreeUnits();
            if (selected.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The returned list is not used in this method.
            ResearchService.GetAllUnitFileNames(StrategyResearchModel);

            // Group-rename dialog; false is passed to the constructor, as with the unit rename
            // dialog.
            UnitsRenameFixUC rename = new UnitsRenameFixUC(false);
            UnitsRenameFixViewModel viewModel = rename.ControlModel;
            // The typed-name field starts with the current unit's group name, not the group of a
            // selected unit, and is empty when no unit is focused.
            viewModel.FixStr = CurrentResearchUnit?.DataObject.GroupName;
            // Validation runs on OK, and any failure sets x.Cancel to keep the dialog open. The
            // derived modes need no input and are not checked here.
            viewModel.OKCommand = new DelegateCommand<System.ComponentModel.CancelEventArgs>((x) => 
            {
                //如果是按自定义方式修改组名
                if (viewModel.UnitRenameFlag == EUnitRenameFlag.Custom)
                {
                    if(string.IsNullOrWhiteSpace(viewModel.FixStr))
                    {
                        MessageBoxService.ShowMessage("请输入单元组名！", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    // Typed group names must pass IsValidCode, which the message describes as
                    // letters, Chinese, digits or underscore.
                    if(!NormalCommon.IsValidCode(viewModel.FixStr, false))
                    {
                        MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                }
                else if(viewModel.UnitRenameFlag == EUnitRenameFlag.Replace)
                {
                    if(string.IsNullOrWhiteSpace(viewModel.ReplaceSrc))
                    {
                        MessageBoxService.ShowMessage("请输入原字符和替换字符！", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    // ReplaceDest is validated with true while ReplaceSrc uses false, so the two
                    // strings are checked under different IsValidCode flags.
                    if(!NormalCommon.IsValidCode(viewModel.ReplaceSrc, false) || !NormalCommon.IsValidCode(viewModel.ReplaceDest, true))
                    {
                        MessageBoxService.ShowMessage("原字符和替换字符只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    // Identical source and target text would change nothing, so the dialog refuses
                    // it.
                    if(string.Compare(viewModel.ReplaceSrc, viewModel.ReplaceDest) == 0)
                    {
                        MessageBoxService.ShowMessage("原字符和替换字符相同，请修改后再试", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }                    
                }
            });
            FormOptions formOptions = new FormOptions("策略研究--分组更名") { FormSize = rename.Size, ShowDialog = true, ShowMaximizeBox = false, ShowMinimizeBox = false, ShowInTaskbar = false, NoResize = true, PressEscKeyToClose = true};
            // Cancel leaves every unit as it is.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(rename, formOptions) != DialogResult.OK)
            {
                return;
            }
            // Each mode computes a candidate group and the file name it would produce. Only when
            // that file name differs from the current one is the workspace marked dirty. The final
            // name then comes from NewUnitNameWithGroup before UpdateUnitName applies it.
            switch(viewModel.UnitRenameFlag)
            {
                case EUnitRenameFlag.Custom:
                    foreach (ResearchTreeUnitModel item in selected)
                    {
                        //如果输入的分组名(包括输入的分组名为空或不为空)，与单元名拆分的分组名不同，更改单元名
                        string new_filename = item.DataObject.GetFileNameWithNewGroup(viewModel.FixStr);
                        // Units already in the requested group are left alone and do not mark the
                        // workspace dirty.
                        if(string.Compare(item.DataObject.FileName, new_filename) != 0)
                        {
                            WorkspaceIsChanged = true;
                            // The name passed to UpdateUnitName comes from the service for the new
                            // group, not from the computed file name.
                            new_filename = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, viewModel.FixStr, item.DataObject.UnitName);
                            ResearchService.UpdateUnitName(StrategyResearchModel, item.DataObject, viewModel.FixStr, new_filename);
                        }
                    }
                    break;
                case EUnitRenameFlag.GoodsAndTerm:
                    foreach (ResearchTreeUnitModel item in selected)
                    {
                        //如果品种名与分组名不同，更改单元名
                        string goodscode = item.DataObject.GetNewGroupNameByGoodsCode();
                        // Group derived from the unit's goods code.
                        string new_filename = item.DataObject.GetFileNameWithNewGroup(goodscode);
                        if (string.Compare(item.DataObject.FileName, new_filename) != 0)
                        {
                            WorkspaceIsChanged = true;
                            new_filename = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, goodscode, item.DataObject.UnitName);
                            ResearchService.UpdateUnitName(StrategyResearchModel, item.DataObject, goodscode, new_filename);
                        }
                    }
                    break;
                case EUnitRenameFlag.Tactics:
                    foreach (ResearchTreeUnitModel item in selected)
                    {
                        //如果策略组合名与分组名不同，更改单元名
                        string tactgroup = item.DataObject.GetNewUnitNameByTactics();
                        // Group derived from the unit's tactics.
                        string new_filename = item.DataObject.GetFileNameWithNewGroup(tactgroup);
                        if (string.Compare(item.DataObject.FileName, new_filename) != 0)
                        {
                            WorkspaceIsChanged = true;
                            new_filename = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, tactgroup, item.DataObject.UnitName);
                            ResearchService.UpdateUnitName(StrategyResearchModel, item.DataObject, tactgroup, new_filename);
                        }
                    }
                    break;
                case EUnitRenameFlag.GoodsNameAndTerm:
                    foreach (ResearchTreeUnitModel item in selected)
                    {
                        //如果品种名称与分组名不同，更改单元名
                        string unitName = item.DataObject.GetNewGroupNameByGoodsName();
                        // Group derived from the goods name and term.
                        string new_filename = item.DataObject.GetFileNameWithNewGroup(unitName);
                        if (string.Compare(item.DataObject.FileName, new_filename) != 0)
                        {
                            WorkspaceIsChanged = true;
                            new_filename = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, unitName, item.DataObject.UnitName);
                            ResearchService.UpdateUnitName(StrategyResearchModel, item.DataObject, unitName, new_filename);
                        }
                    }
                    break;
                case EUnitRenameFlag.Category:
                    foreach (ResearchTreeUnitModel item in selected)
                    {
                        //如果分类名与分组名不同，更改单元名
                        string cat = item.DataObject.GetNewGroupNameByCategory();
                        // Group derived from the category.
                        string new_filename = item.DataObject.GetFileNameWithNewGroup(cat);
                        if (string.Compare(item.DataObject.FileName, new_filename) != 0)
                        {
                            WorkspaceIsChanged = true;
                            new_filename = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, cat, item.DataObject.UnitName);
                            ResearchService.UpdateUnitName(StrategyResearchModel, item.DataObject, cat, new_filename);
                        }
                    }
                    break;
                case EUnitRenameFlag.Replace:
                    foreach (ResearchTreeUnitModel item in selected)
                    {
                        // Text replacement on the row's GroupName. For example, group "A_test"
                        // with source "test" and empty target becomes "A_". A replacement that
                        // empties the whole group, such as group "test", is skipped.
                        string newGroupName = item.GroupName.Replace(viewModel.ReplaceSrc, viewModel.ReplaceDest);
                        //如果发生变化，修改单元名
                        if (!string.IsNullOrEmpty(newGroupName) && !newGroupName.Equals(item.GroupName))
                        {
                            // Even after a changed group name, the rename happens only if the
                            // resulting file name differs.
                            string new_filename = item.DataObject.GetFileNameWithNewGroup(newGroupName);
                            if (string.Compare(item.DataObject.FileName, new_filename) != 0)
                            {
                                WorkspaceIsChanged = true;
                                new_filename = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, newGroupName, item.DataObject.UnitName);
                                ResearchService.UpdateUnitName(StrategyResearchModel, item.DataObject, newGroupName, new_filename);
                            }
                        }
                    }
                    break;
            }
        }
        #endregion
    

        /// <summary>
        /// 单元重命名
        /// </summary>
        private void UnitRename_Executed()
        {
            // Renames the unit-name part of the selected units, keeping each unit's group. With
            // one unit selected the user can type a name, which is checked for duplicates. With
            // several units the dialog opens in GoodsAndTerm mode.
            if (IsCreatingUnits)
            {
                MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！",
                    "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var selectedUnits = ReadSelectedResearchTreeUnits();
            if (selectedUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK,
                    MessageIcon.Information);
                return;
            }

            // All current file names, used for the duplicate check on a single typed rename.
            var unitNames = ResearchService.GetAllUnitFileNames(StrategyResearchModel);
            var currentUnit = selectedUnits.First();
            UnitRenameUC view = new UnitRenameUC(false);
            UnitRenameViewModel viewModel = view.ControlModel;
            // Decides whether the single-name controls are shown.
            bool bOnlyFirst = (selectedUnits.Count == 1);
            // Single selection: Custom mode, prefilled with the current name so the user can edit
            // it.
            if (bOnlyFirst)
            {
                viewModel.SingleVisible = true;
                viewModel.UnitRenameFlag = EUnitRenameFlag.Custom;
                viewModel.OldName = currentUnit.DataObject.UnitName;
                viewModel.Name = viewModel.OldName;
            }
            else
            {
                // Several units: the typed-name field is hidden and starts empty, and the default
                // mode derives names from goods and term.
                viewModel.SingleVisible = false;
                viewModel.UnitRenameFlag = EUnitRenameFlag.GoodsAndTerm;
                viewModel.Name = string.Empty;
            }
            // Validation on OK mirrors the group rename and uses x.Cancel to keep the dialog open.
            viewModel.OKCommand = new DevExpress.Mvvm.DelegateCommand<CancelEventArgs>(x =>
            {
                if (viewModel.UnitRenameFlag == EUnitRenameFlag.Custom)
                {
                    if (string.IsNullOrWhiteSpace(viewModel.Name))
                    {
                        MessageBoxService.ShowMessage("请输入单元新名称！", "提示", MessageButton.OK,
                                MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    if (!NormalCommon.IsValidCode(viewModel.Name, false))
                    {
                        MessageBoxService.ShowMessage("新名称只能是字母、中文、数字或下划线，请重新输入",
                            "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }

                    // The duplicate check applies only to a single unit whose name actually
                    // changed. The candidate file name keeps the unit's group.
                    if (bOnlyFirst && (string.Compare(viewModel.Name, viewModel.OldName) != 0) &&
                        unitNames.Contains(currentUnit.DataObject.GetFileNameWithNewName(viewModel.Name)))
                    {
                        MessageBoxService.ShowMessage("单元名称重复！请改名后再试", "提示", MessageButton.OK,
                                MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                }
                else if (viewModel.UnitRenameFlag == EUnitRenameFlag.Replace)
                {
                    if (string.IsNullOrWhiteSpace(viewModel.ReplaceSrc))
                    {
                        MessageBoxService.ShowMessage("请输入原字符和替换字符！", "提示", MessageButton.OK,
                                MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    if (!NormalCommon.IsValidCode(viewModel.ReplaceSrc, false)
                        || !(NormalCommon.IsValidCode(viewModel.ReplaceDest, true)))
                    {
                        MessageBoxService.ShowMessage("原字符和替换字符只能是字母、中文、数字或下划线，请重新输入",
                            "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    if (string.Compare(viewModel.ReplaceSrc, viewModel.ReplaceDest) == 0)
                    {
                        MessageBoxService.ShowMessage("原字符和替换字符相同，请修改后再试",
                            "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                }
            });

            var formOptions = new BriviVik.Common.Interface.FormOptions("策略研究---单元重命名")
            {
                Owner = null,
                FormSize = view.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
            };
            // Only OK applies any rename.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(view, formOptions) == System.Windows.Forms.DialogResult.OK)
            {
                switch (viewModel.UnitRenameFlag)
                {
                    // An unrecognised mode applies nothing.
                    default:
                        {
                            return;
                        }
                    case EUnitRenameFlag.Custom:
                        {
                            // In Custom mode each selected unit receives the typed name.
                            // NewUnitNameWithGroup supplies the name actually passed to
                            // UpdateUnitName.
                            foreach (var selectedUnit in selectedUnits)
                            {
                                var newName = viewModel.Name;
                                var newFileName = selectedUnit.DataObject.GetFileNameWithNewName(newName);
                                if (string.Compare(selectedUnit.DataObject.FileName, newFileName) != 0)
                                {
                                    WorkspaceIsChanged = true;
                                    // The unit keeps its group and only the unit-name part
                                    // changes.
                                    newName = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, selectedUnit.DataObject.GroupName, newName);
                                    ResearchService.UpdateUnitName(StrategyResearchModel, selectedUnit.DataObject, selectedUnit.DataObject.GroupName, newName);
                                }
                            }
                            break;
                        }
                    case EUnitRenameFlag.GoodsAndTerm:
                        {
                            foreach (var selectedUnit in selectedUnits)
                            {
                                // Derived modes skip units whose derivation returns an empty name.
                                var newName = selectedUnit.DataObject.GetNewUnitNameByGoodsAndTerm();
                                if (!string.IsNullOrEmpty(newName))
                                {
                                    var newFileName = selectedUnit.DataObject.GetFileNameWithNewName(newName);
                                    if (string.Compare(selectedUnit.DataObject.FileName, newFileName) != 0)
                                    {
                                        WorkspaceIsChanged = true;
                                        newName = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, selectedUnit.DataObject.GroupName, newName);
                                        ResearchService.UpdateUnitName(StrategyResearchModel, selectedUnit.DataObject, selectedUnit.DataObject.GroupName, newName);
                                    }
                                }
                            }
                            break;
                        }
                    case EUnitRenameFlag.Tactics:
                        {
                            foreach (var selectedUnit in selectedUnits)
                            {
                                var newName = selectedUnit.DataObject.GetNewUnitNameByTactics();
                                if (!string.IsNullOrEmpty(newName))
                                {
                                    var newFileName = selectedUnit.DataObject.GetFileNameWithNewName(newName);
                                    if (string.Compare(selectedUnit.DataObject.FileName, newFileName) != 0)
                                    {
                                        WorkspaceIsChanged = true;
                                        newName = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, selectedUnit.DataObject.GroupName, newName);
                                        ResearchService.UpdateUnitName(StrategyResearchModel, selectedUnit.DataObject, selectedUnit.DataObject.GroupName, newName);
                                    }
                                }
                            }
                            break;
                        }
                    case EUnitRenameFlag.GoodsNameAndTerm:
                        {
                            foreach (var selectedUnit in selectedUnits)
                            {
                                var newName = selectedUnit.DataObject.GetNewUnitNameByGoodsNameAndTerm();
                                if (!string.IsNullOrEmpty(newName))
                                {
                                    var newFileName = selectedUnit.DataObject.GetFileNameWithNewName(newName);
                                    if (string.Compare(selectedUnit.DataObject.FileName, newFileName) != 0)
                                    {
                                        WorkspaceIsChanged = true;
                                        newName = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, selectedUnit.DataObject.GroupName, newName);
                                        ResearchService.UpdateUnitName(StrategyResearchModel, selectedUnit.DataObject, selectedUnit.DataObject.GroupName, newName);
                                    }
                                }
                            }
                            break;
                        }
                    case EUnitRenameFlag.Category:
                        {
                            foreach (var selectedUnit in selectedUnits)
                            {
                                var newName = selectedUnit.DataObject.GetNewUnitNameByCategory();
                                if (!string.IsNullOrEmpty(newName))
                                {
                                    var newFileName = selectedUnit.DataObject.GetFileNameWithNewName(newName);
                                    if (string.Compare(selectedUnit.DataObject.FileName, newFileName) != 0)
                                    {
                                        WorkspaceIsChanged = true;
                                        newName = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, selectedUnit.DataObject.GroupName, newName);
                                        ResearchService.UpdateUnitName(StrategyResearchModel, selectedUnit.DataObject, selectedUnit.DataObject.GroupName, newName);
                                    }
                                }
                            }
                            break;
                        }
                    case EUnitRenameFlag.Replace:
                        {
                            foreach (var selectedUnit in selectedUnits)
                            {
                                // Text replacement on the row's UnitName. Results that are empty
                                // or unchanged are skipped.
                                var newName = selectedUnit.UnitName.Replace(viewModel.ReplaceSrc, viewModel.ReplaceDest);
                                // Only a non-empty, changed result leads to a file-name
                                // comparison.
                                if ((!string.IsNullOrEmpty(newName)) && (!newName.Equals(selectedUnit.UnitName)))
                                {
                                    var newFileName = selectedUnit.DataObject.GetFileNameWithNewName(newName);
                                    if (string.Compare(selectedUnit.DataObject.FileName, newFileName) != 0)
                                    {
                                        WorkspaceIsChanged = true;
                                        newName = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, selectedUnit.DataObject.GroupName, newName);
                                        ResearchService.UpdateUnitName(StrategyResearchModel, selectedUnit.DataObject, selectedUnit.DataObject.GroupName, newName);
                                    }
                                }
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Marks which goods of each selected unit are selected before the K-line sync. It clears
        /// the flag on the main and every child, then sets it on the goods picked in the tree.
        /// </summary>
        private void SetTradeGoodsSelected()
        {
            // False includes user-layer goods rows.
            foreach (var resUnit in ReadSelectedResearchUnitGoods(false))
            {
                if (resUnit.UnitModel.Main != null)
                {
                    resUnit.UnitModel.Main.Selected = false;
                }
                // Children are cleared first, so goods deselected since the last sync lose their
                // flag.
                foreach (var resGoods in resUnit.UnitModel.Childs)
                {
                    resGoods.Selected = false;
                }
                // Null entries, which can come from nodes without a goods model, are skipped.
                foreach (var resGoods in resUnit.SelectedGoodsList)
                {
                    if (resGoods != null)
                    {
                        resGoods.Selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// K线同步变量设置
        /// </summary>
        private void SyncKLine_Executed()
        {
            // Selection flags must be current before the host's handler reads the units.
            SetTradeGoodsSelected();

            // Distinct units of the selection, whatever mix of rows was selected.
            var selectedUnits = ReadSelectedResearchUnits();
            if (selectedUnits.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK,
                                                MessageIcon.Information);
                return;
            }
            // Without a host handler the command only updates the flags.
            if (SyncKLineAction != null)
                SyncKLineAction(selectedUnits);
        }

        /// <summary>
        /// Edits the workspace-wide optimise thread setting. The dialog's object is copied into the
        /// model only on OK, so cancelling leaves the model unchanged.
        /// </summary>
        private void OptimizeThreadSetting_Executed()
        {
            //优化属性设置
            OptimizeThreadSettingUC view = new OptimizeThreadSettingUC(StrategyResearchModel.OptimizeThreadSetting);
            // Taken before the dialog opens; it is the object the dialog edits.
            var optSetttting = view.OptimizeThreadSetting;
            var formOptions = new BriviVik.Common.Interface.FormOptions("策略研究--优化线程设置")
            {
                Owner = null,
                FormSize = view.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
            };
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(view, formOptions)
                == System.Windows.Forms.DialogResult.OK)
            {
                // CopyFrom writes the edited values into the model's existing setting object.
                StrategyResearchModel.OptimizeThreadSetting.CopyFrom(optSetttting);
                WorkspaceIsChanged = true;
            }
        }

        /// <summary>
        /// Opens the optimise settings dialog for the focused unit. The dialog's batch-apply button
        /// can copy its current values to other units. On OK the values are stored on the focused
        /// unit, and its last layer is applied to its tactics.
        /// </summary>
        private void TaskSetting_Executed()
        {
            if (IsCreatingUnits)
            {
                MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！",
                    "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (CurrentResearchUnit == null)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK,
                                                MessageIcon.Information);
                return;
            }
            if (!CurrentResearchUnit.DataObject.EnableChange)
            {
                MessageBoxService.ShowMessage("不能修改等待及运行中的单元！", "提示", MessageButton.OK,
                                                MessageIcon.Information);
                return;
            }
            // The unit must have a last optimise layer with at least one strategy argument, which
            // means formulas have been added.
            OptimizeLayer selLayer = CurrentResearchUnit.DataObject.OptimizeSetting.OptimizeLayers.LastOrDefault();
            if (selLayer == null || selLayer.StrategyArgSettings.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择添加了交易公式的单元！", "提示", MessageButton.OK,
                                                MessageIcon.Information);
                return;
            }
            // Optimise settings dialog; true is passed to its constructor.
            OptimizeSettingUC view = new OptimizeSettingUC(true);
            OptimizeViewModel controlMode = view.ViewModel;
            var researchUnit = CurrentResearchUnit.DataObject;
            // The dialog starts from the unit's stored optimise and report settings and shows its
            // task name.
            controlMode.Init(researchUnit.OptimizeSetting, researchUnit,
                researchUnit.ReportCalcSetting, researchUnit.OptimizeViewInfo.TaskName, true);
            // Opens the copy dialog with the values currently being edited, not yet saved, and
            // applies the result to other units at once.
            controlMode.BatchApplyAction = (setting, calsetting) =>
            {
                // The edited settings become the copy source.
                var copyModel = CreateCopyViewModel(researchUnit, calsetting, setting);
                ResearchUnitArgOptCopyUC copyView = new ResearchUnitArgOptCopyUC(copyModel, true);
                var copyFormOptions = new BriviVik.Common.Interface.FormOptions("策略研究--优化参数复制")
                {
                    Owner = null,
                    FormSize = view.Size,
                    ShowDialog = true,
                    ShowMaximizeBox = false,
                    ShowMinimizeBox = false,
                    ShowInTaskbar = false,
                    NoResize = false,
                    PressEscKeyToClose = true,
                };
                // On OK, FillBackSetting writes the settings to each chosen unit.
                if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(copyView, copyFormOptions)
                    == System.Windows.Forms.DialogResult.OK)
                {
                    // The chosen target units are updated immediately, before the main dialog
                    // closes.
                    FillBackSetting(copyModel);
                }
            };
            var formOptions = new BriviVik.Common.Interface.FormOptions("策略研究--优化参数设置")
            {
                Owner = null,
                FormSize = view.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = false,
                PressEscKeyToClose = true,
            };
            // The return value is ignored; the outcome is read from eOptimizeViewResult.
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(view, formOptions);
            // The callback is cleared so the dialog's view model no longer holds this closure.
            controlMode.BatchApplyAction = null;
            // Only an eOK result on a unit that is still editable is saved.
            if (controlMode.eOptimizeViewResult != EOptimizeViewResult.eOK
                || !CurrentResearchUnit.DataObject.EnableChange)
                return;
            
            // The dialog's values replace the unit's optimise and report settings.
            ResearchService.SetArgOptSettings(StrategyResearchModel,CurrentResearchUnit.DataObject,
                controlMode.OptimizeOptions,controlMode.CalcSetting,true);
            // The last layer of the new setting is applied to the unit's tactics.
            ClientHelper.ApplyLayerToTactics(controlMode.OptimizeOptions.OptimizeLayers.LastOrDefault(),
                CurrentResearchUnit.DataObject.Tactics);
        }

        /// <summary>
        /// Copies the focused unit's stored optimise settings to other units through the copy
        /// dialog. Guards match TaskSetting_Executed.
        /// </summary>
        private void ArgOptCopy_Executed()
        {
            if (IsCreatingUnits)
            {
                MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！",
                    "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (CurrentResearchUnit == null)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK,
                                                MessageIcon.Information);
                return;
            }
            if (!CurrentResearchUnit.DataObject.EnableChange)
            {
                MessageBoxService.ShowMessage("不能修改等待及运行中的单元！", "提示", MessageButton.OK,
                                                MessageIcon.Information);
                return;
            }
            OptimizeLayer selLayer = CurrentResearchUnit.DataObject.OptimizeSetting.OptimizeLayers.LastOrDefault();
            if (selLayer == null || selLayer.StrategyArgSettings.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择添加了交易公式的单元！", "提示", MessageButton.OK,
                                                MessageIcon.Information);
                return;
            }
            
            // The focused unit is the copy source.
            var researchUnit = CurrentResearchUnit.DataObject;
            // The copy source is the unit's stored settings, not values being edited.
            var copyModel = CreateCopyViewModel(researchUnit);
            ResearchUnitArgOptCopyUC copyView = new ResearchUnitArgOptCopyUC(copyModel, true);
            var copyFormOptions = new BriviVik.Common.Interface.FormOptions("策略研究--优化参数复制")
                {
                    Owner = null,
                    FormSize = copyView.Size,
                    ShowDialog = true,
                    ShowMaximizeBox = false,
                    ShowMinimizeBox = false,
                    ShowInTaskbar = false,
                    NoResize = false,
                    PressEscKeyToClose = true,
                };
            // Only OK writes anything to the chosen targets.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(copyView, copyFormOptions)
                == System.Windows.Forms.DialogResult.OK)
            {
                FillBackSetting(copyModel);
            }
        }
    

        /// <summary>
        /// Changes the optimise target or the filter templates of finished units that do not use
        /// sliding optimisation, and re-filters their results. The units affected are set to Wait,
        /// and ResetFilterSetting is called for each.
        /// </summary>
        private void ResetTargetTemplate_Executed()
        {
            if (CurrentResearchUnit == null)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The focused unit must be finished. The work itself then uses the filtered selection.
            if (CurrentResearchUnit.DataObject.IsFinished == false)
            {
                MessageBoxService.ShowMessage("请选择运行完成且未启用递进优化的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Units with sliding optimisation active, or not yet finished, are left out.
            var tasks = ReadSelectedResearchUnits().Where(c => c.IsFinished && c.OptimizeSetting.SlidingArgsSetting.IsActitive == false).ToList();
            if (tasks.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择至少1个运行完成且未启用递进优化的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The earliest unit by Seq seeds the dialog's initial values.
            tasks.Sort((a, b) => { return a.SeqModel.Seq.CompareTo(b.SeqModel.Seq); });

            // The dialog model comes from the service locator.
            var vm = ServiceLocator.Current.GetInstance<ResetTargetTemplateViewModel>();
            vm.Init(tasks.First().OptimizeSetting, tasks.First().ReportCalcSetting);

            var ctl = new ResetTargetTemplateUC() { ViewModel = vm };
            FormOptions options = new FormOptions(vm.FixedTitle, ctl.Size);
            var service = ServiceLocator.Current.GetInstance<IModuleService>();
            // The dialog result is read from vm.IsResultOK rather than from this return value.
            service.DialogUserControl(ctl, options);
            // The view model is detached from the control after the dialog closes.
            ctl.ViewModel = null;
            if (vm.IsResultOK == false)
            {
                return;
            }
            // The two checkboxes decide what the service re-applies.
            bool enableTarget = vm.EnableChangeTarget;
            bool enableTempate = vm.EnableChangeTemplate;
            // With neither option enabled there is nothing to reset.
            if (enableTarget == false && enableTempate == false) {
                return;
            }

            // The confirmed target and template values.
            COptimizeSetting optSetting = vm.OptimizeOptions;

            // One filter object is built and reused for every unit.
            NativeFilterSetting filterSetting = new NativeFilterSetting();
            filterSetting.isOptFlag = enableTarget;
            filterSetting.isTemplate = enableTempate;
            // The description of the chosen target, including user-defined targets.
            filterSetting.strOptFlag = COptimizeSetting.GetTargetDesc(optSetting.nTarget, optSetting.userOptimizeTargetLists);
            // The template texts are copied into an array for the filter.
            filterSetting.templates = optSetting.AutoOptimizeSettings.TemplateTexts.ToArray();

            List<ResearchUnitModel> toResetTasks = new List<ResearchUnitModel>();
            // Decides which units actually need a reset.
            foreach (var task in tasks)
            {
                // A template change resets every unit. A target change alone resets only units
                // whose target differs. For example, with new target 2 and units at targets 1 and
                // 2, only the first is reset.
                if (enableTempate || (enableTarget && task.OptimizeSetting.nTarget != optSetting.nTarget))
                {
                    // Status becomes Wait before the service call, and CallStatuChanged notifies
                    // listeners.
                    task.UnitStatus = EResearchUnitStatus.Wait;
                    task.CallStatuChanged();
                    toResetTasks.Add(task);
                }
            }
            if (toResetTasks.Count < 1)
            {
                return;
            }

            // Each unit is reset in turn.
            foreach (var task in toResetTasks)
            {
                // On success the new target is stored in both OptimizeViewInfo and
                // OptimizeSetting, and the template settings are copied in. On failure every unit
                // in toResetTasks is marked RunError, including units already reset, and the loop
                // continues.
                if (ResearchService.ResetFilterSetting(StrategyResearchModel, task, filterSetting))
                {
                    if (enableTarget)
                    {
                        // The target is written into both the view info and the setting, and
                        // CallProgressChanged then notifies listeners.
                        task.OptimizeViewInfo.nTarget = task.OptimizeSetting.nTarget = optSetting.nTarget;
                        task.CallProgressChanged();
                    }
                    if (enableTempate)
                    {
                        // CopyFrom writes the template values into the unit's existing
                        // auto-optimise settings.
                        task.OptimizeSetting.AutoOptimizeSettings.CopyFrom(optSetting.AutoOptimizeSettings);
                    }
                }
                else
                {
                    // Failure marks the whole reset batch as RunError.
                    foreach (var item in toResetTasks)
                    {
                        item.UnitStatus = EResearchUnitStatus.RunError;
                        item.CallStatuChanged();
                    }
                }
            }
        }

        /// <summary>
        /// For editable selected units, keeps only the last optimise layer (renamed "第1层") and
        /// turns off stepping on every parameter. Units are saved only if something changed, after
        /// confirmation.
        /// </summary>
        private void OptimizeParamClose_Executed()
        {
            // Waiting or running units are excluded by the EnableChange filter.
            var tasks = ReadSelectedResearchUnits().Where(c => c.EnableChange).ToList();
            if (tasks.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择至少1个不是等待或运行中的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            if (MessageBoxService.ShowMessage("确定要将选中策略单元的所有优化参数设为不启用，且优化层级仅保留最后一层？", "确认", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
            {
                return;
            }
            // Each unit is trimmed and saved independently.
            foreach (var task in tasks)
            {
                // Units without layers are left alone.
                if (task.OptimizeSetting.OptimizeLayers.Count < 1)
                {
                    continue;
                }
                // Tracks whether anything changed, so untouched units are not saved.
                bool hasModified = false;
                // Only units with more than one layer are trimmed.
                if (task.OptimizeSetting.OptimizeLayers.Count > 1)
                {
                    // RemoveRange(0, Count-1) keeps only the last element. For example, with 3
                    // layers the first two are removed and the former third becomes index 0.
                    task.OptimizeSetting.OptimizeLayers.RemoveRange(0, task.OptimizeSetting.OptimizeLayers.Count - 1);
                    // The surviving layer is renamed because it is now the first.
                    task.OptimizeSetting.OptimizeLayers[0].LayerName = "第1层";
                    hasModified = true;
                }
                // Stepping is switched off on every parameter of the remaining layer.
                foreach (var opLayer in task.OptimizeSetting.OptimizeLayers)
                {
                    foreach (var settingItem in opLayer.StrategyArgSettings)
                    {
                        foreach (var param in settingItem.OptimizeParameters)
                        {
                            if (param.EnabledStep)
                            {
                                param.EnabledStep = false;
                                hasModified = true;
                            }
                        }
                    }
                }
                // Only modified units are stored through the service.
                if (hasModified)
                {
                    ResearchService.SetArgOptSettings(StrategyResearchModel, task, task.OptimizeSetting, task.ReportCalcSetting, true);
                }
            }
        }

        /// <summary>
        /// Opens the optimisation result view for the focused unit. The unit must be finished and
        /// must contain at least one optimisable tactic. The docked page type depends on whether
        /// sliding optimisation is active.
        /// </summary>
        private void OpenReport_Executed()
        {
            if (CurrentResearchUnit == null)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (CurrentResearchUnit.DataObject.IsFinished == false)
            {
                MessageBoxService.ShowMessage("请选择运行完成的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Checks that at least one tactic has CanOptimize set.
            if (CurrentResearchUnit.DataObject.Tactics.Where(c => c.Master.CanOptimize).Count() == 0)
            {
                MessageBoxService.ShowMessage("包含交易公式的单元才可以查看策略报告！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // The result view is created from the unit's optimise setting.
            IOptmizeResultView rsView = OptimizeResultView.GetNewResultView(CurrentResearchUnit.DataObject.OptimizeSetting);
            OptimizeResultViewModel vm = rsView.ControlModel;
            vm.Init(StrategyResearchModel, CurrentResearchUnit.DataObject);
            // The view type's assembly-qualified name is passed to ShowDockDocument as a key.
            string tsName = rsView.GetType().AssemblyQualifiedName;
            var service = ServiceLocator.Current.GetInstance<IModuleService>();
            // Sliding optimisation opens the sliding result page; otherwise the normal result page
            // opens.
            service.ShowDockDocument(rsView as UserControl, tsName, vm, CurrentResearchUnit.DataObject.OptimizeSetting.SlidingArgsSetting.IsActitive ? ModuleItemConstant.SlidingOptimizeResulView : ModuleItemConstant.OptimizeResultView);
        }

        /// <summary>
        /// Opens a portfolio report over the selected finished units. Formulas that share a code
        /// but come from different authors are rejected. Each unit with an optimisable tactic
        /// contributes its task info and all its data layer indexes.
        /// </summary>
        private void OpenMultiReport_Executed()
        {
            var tasks = ReadSelectedResearchUnits().Where(c => c.IsFinished).ToList();
            if (tasks.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择至少1个运行完成的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Seq order fixes the order in which units are added to the report.
            tasks.Sort((a, b) => { return a.SeqModel.Seq.CompareTo(b.SeqModel.Seq); });

            // Maps each formula code to the authors seen with it. The scan stops as soon as one
            // code has two authors. For example, MA by X in one unit and MA by Y in another
            // rejects the whole request.
            Dictionary<string, HashSet<string>> funcNameAuthors = new Dictionary<string, HashSet<string>>();
            bool needShowSameNameFuncMsg = false;
            foreach (var task in tasks)
            {
                foreach (var tacticItem in task.Tactics)
                {
                    var func = tacticItem.Master;
                    HashSet<string> authors = null;
                    if (funcNameAuthors.ContainsKey(func.Code))
                    {
                        authors = funcNameAuthors[func.Code];
                    }
                    else
                    {
                        authors = new HashSet<string>();
                        funcNameAuthors.Add(func.Code, authors);
                    }
                    // HashSet.Add already ignores duplicates; the Contains check only guards it.
                    if (!authors.Contains(func.Author))
                    {
                        authors.Add(func.Author);
                    }
                    // The inner break stops this unit's scan, and the flag then stops the outer
                    // loop.
                    if (authors.Count > 1)
                    {
                        needShowSameNameFuncMsg = true;
                        break;
                    }
                }
                if (needShowSameNameFuncMsg)
                {
                    break;
                }
            }
            if (needShowSameNameFuncMsg)
            {
                MessageBoxService.ShowMessage("不允许有不同来源，相同名称的公式！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Keyed by the task-info object returned for each unit. Units without optimisable
            // tactics are skipped.
            Dictionary<ArgOptimizeTaskInfo, List<int>> exInfos = new Dictionary<ArgOptimizeTaskInfo, List<int>>();
            foreach (var task in tasks)
            {
                // Units with no optimisable tactic are skipped.
                if (task.Tactics.Where(c => c.Master.CanOptimize).Count() == 0)
                {
                    continue;
                }
                // The service builds the report data for this unit.
                ArgOptimizeTaskInfo info = ResearchService.GetArgOptimizeTaskInfo(StrategyResearchModel, task);
                exInfos.Add(info, info.OptimizeRptArgs.GetAllDataLayerIndex());
            }
            if (exInfos.Count == 0)
            {
                MessageBoxService.ShowMessage("包含交易公式的单元才可以查看策略报告！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The report is labelled with the workspace name and the batch-optimise source.
            CombiRptLoadDataArgs args = new CombiRptLoadDataArgs();
            args.WorkSpace = StrategyResearchModel.WorkSpaceName;
            args.ReportSource = EReportSource.BatchOptimize;
            args.ExInfos = exInfos;

            var service = ServiceLocator.Current.GetInstance<IModuleService>();
            service.ShowOnlyPortfolioReport(args);
        }

        /// <summary>
        /// Public variant of OpenMultiReport called by the host. It adds a batch-optimise
        /// permission check, forwards the chosen layer flag, and opens the portfolio source picker
        /// instead of the report.
        /// </summary>
        public void AddDataSrcToPortfolioReport(BatchLayerFlag batchLayerFlag)
        {
            var tasks = ReadSelectedResearchUnits().Where(c => c.IsFinished).ToList();
            if (tasks.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择至少1个运行完成的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Permission is checked with a prompt. A denied check ends the command.
            if (!ServiceLocator.Current.GetInstance<IModuleService>().QryPermissionAndPrompt(NativePrivilegeType.PSA_BATCHOPTIMIZE, true).Enable)
            {
                return;
            }
            tasks.Sort((a, b) => { return a.SeqModel.Seq.CompareTo(b.SeqModel.Seq); });

            // Same code/author clash rule as OpenMultiReport.
            Dictionary<string, HashSet<string>> funcNameAuthors = new Dictionary<string, HashSet<string>>();
            bool needShowSameNameFuncMsg = false;
            foreach (var task in tasks)
            {
                foreach (var tacticItem in task.Tactics)
                {
                    var func = tacticItem.Master;
                    HashSet<string> authors = null;
                    if (funcNameAuthors.ContainsKey(func.Code))
                    {
                        authors = funcNameAuthors[func.Code];
                    }
                    else
                    {
                        authors = new HashSet<string>();
                        funcNameAuthors.Add(func.Code, authors);
                    }
                    if (!authors.Contains(func.Author))
                    {
                        authors.Add(func.Author);
                    }
                    if (authors.Count > 1)
                    {
                        needShowSameNameFuncMsg = true;
                        break;
                    }
                }
                if (needShowSameNameFuncMsg)
                {
                    break;
                }
            }
            if (needShowSameNameFuncMsg)
            {
                MessageBoxService.ShowMessage("不允许有不同来源，相同名称的公式！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // One entry per unit with optimisable tactics, each with all its data layer indexes.
            Dictionary<ArgOptimizeTaskInfo, List<int>> exInfos = new Dictionary<ArgOptimizeTaskInfo, List<int>>();
            foreach (var task in tasks)
            {
                if (task.Tactics.Where(c => c.Master.CanOptimize).Count() == 0)
                {
                    continue;
                }
                ArgOptimizeTaskInfo info = ResearchService.GetArgOptimizeTaskInfo(StrategyResearchModel, task);
                exInfos.Add(info, info.OptimizeRptArgs.GetAllDataLayerIndex());
            }
            if (exInfos.Count == 0)
            {
                MessageBoxService.ShowMessage("包含交易公式的单元才可以添加数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            CombiRptLoadDataArgs args = new CombiRptLoadDataArgs();
            args.WorkSpace = StrategyResearchModel.WorkSpaceName;
            args.ReportSource = EReportSource.BatchOptimize;
            // The only difference from OpenMultiReport's arguments is the layer flag.
            args.LayerFlag = batchLayerFlag;
            args.ExInfos = exInfos;

            var service = ServiceLocator.Current.GetInstance<IModuleService>();
            // The user then chooses where the data sources go.
            service.ShowPortfolioReportSelect(args);
        }

        /// <summary>
        /// Pushes the parameters of each selected finished unit to charts in the workspaces the
        /// user picks.
        /// </summary>
        private void ApplyUnitChart_Executed()
        {
            var tasks = ReadSelectedResearchUnits().Where(c => c.IsFinished).ToList();
            if (tasks.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择至少1个运行完成的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Batch optimise service used both to list workspaces and to apply parameters.
            var service = ServiceLocator.Current.GetInstance<IBatchOptimizeService>();
            // Workspaces that can match charts to units.
            var workspaceNames = service.GetAllUnitChartWorkspaceNames();
            if (workspaceNames.Count == 0)
            {
                MessageBoxService.ShowMessage("没有可以匹配图表和单元的工作区！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            SelectWorkspacesUC ctl = new SelectWorkspacesUC();
            SelectWorkspacesViewModel vm = ctl.ViewModel;
            // The workspace list is copied before it is handed to the selector.
            vm.Init(workspaceNames.ToList());
            FormOptions options = new FormOptions("请选择要匹配图表和单元的工作区", ctl.Size);
            var modService = ServiceLocator.Current.GetInstance<IModuleService>();
            // Cancel, or an empty selection, applies nothing.
            if (modService.DialogUserControl(ctl, options) != DialogResult.OK || vm.HsResult == null || vm.HsResult.Count == 0)
            {
                return;
            }
            // Every unit is sent to all chosen workspaces.
            foreach (var task in tasks)
            {
                // Main first, then children, in their stored order.
                List<TradeGoodsModel> TradeGoodsModels = new List<TradeGoodsModel>();
                if (task.Main != null)
                {
                    TradeGoodsModels.Add(new TradeGoodsModel(task.Main.GoodsSetting));
                }
                foreach (var childUnit in task.Childs)
                {
                    TradeGoodsModels.Add(new TradeGoodsModel(childUnit.GoodsSetting));
                }
                // The optimise and report settings are passed as new instances, so the service
                // cannot alter the unit's own objects.
                service.ApplyParamtersToChart(new COptimizeRptArgs(task.GroupName, task.UnitName, TradeGoodsModels, null, new COptimizeSetting(task.OptimizeSetting), new ReportCalcSetting(task.ReportCalcSetting), task.TacticTradeSetting), vm.HsResult);
            }
        }

        /// <summary>
        /// Checks whether the given units can be combined. It returns an error message, or an empty
        /// string when they match. The out parameter names the first non-optimised parameter whose
        /// value differs between units; that is only a warning. Every unit is compared with the
        /// first one on the last optimise layer, position by position.
        /// </summary>
        private string CheckParamSame(List<ResearchUnitModel> tasks, bool bCheckDetal, out string ignoreParam)
        {
            // Empty means no differing non-optimised parameter was found.
            ignoreParam = string.Empty;
            // Fewer than two units cannot be compared.
            if (tasks.Count < 2)
            {
                return "请至少选择2个运行完成的单元！";
            }
            // Every unit after the first is compared with the first.
            List<ResearchUnitModel> restUnits = tasks.GetRange(1, tasks.Count - 1);
            ResearchUnitModel firstTask = tasks.First();
            // The stricter check, which also compares optimise target, run count and maximum
            // displayed rows. SameTacticCombination_Executed passes false and skips it.
            if (bCheckDetal)
            {
                if (!restUnits.All(c => c.OptimizeSetting.nTarget == firstTask.OptimizeSetting.nTarget))
                {
                    return "请选择具有相同优化目标的单元！";
                }
                if (!restUnits.All(c => c.OptimizeViewInfo.TotalNum == firstTask.OptimizeViewInfo.TotalNum))
                {
                    return "请选择具有相同优化次数的单元！";
                }
                if (!restUnits.All(c => c.OptimizeSetting.ShowNum == firstTask.OptimizeSetting.ShowNum))
                {
                    return "请选择具有相同最大显示条数的单元！";
                }
            }
            // Requires every unit to have at least one optimise layer, since Last() throws on an
            // empty list.
            List<StrategyArgSetting> firstTaskSettings = firstTask.OptimizeSetting.OptimizeLayers.Last().StrategyArgSettings;
            // The strategy counts must match before positions can be compared.
            if (!restUnits.All(c => c.OptimizeSetting.OptimizeLayers.Last().StrategyArgSettings.Count == firstTaskSettings.Count))
            {
                return "请选择具有相同公式的单元！";
            }
            // Comparison is by position, so order matters: strategies [A,B] against [B,A] are
            // reported as different formulas.
            int i = 0;
            int j = 0;
            foreach (var task in restUnits)
            {
                i = 0;
                // Walks this unit's strategies in step with the first unit's.
                foreach (var item in task.OptimizeSetting.OptimizeLayers.Last().StrategyArgSettings)
                {
                    // i walks the first unit's strategies in step with this unit's.
                    var firstTaskItem = firstTaskSettings[i++];
                    if (item.StrategyName != firstTaskItem.StrategyName
                        || item.StrategyAuthor != firstTaskItem.StrategyAuthor)
                    {
                        return "请选择具有相同公式的单元！";
                    }
                    // Each strategy must have the same number of parameters.
                    if (item.OptimizeParameters.Count != firstTaskItem.OptimizeParameters.Count)
                    {
                        return "请选择具有相同参数的单元！";
                    }
                    // j resets for each strategy's parameter list.
                    j = 0;
                    foreach (var param in item.OptimizeParameters)
                    {
                        var firstTaskParam = firstTaskItem.OptimizeParameters[j++];
                        if (param.Name != firstTaskParam.Name
                            || param.DataType != firstTaskParam.DataType)
                        {
                            return "请选择具有相同参数的单元！";
                        }
                        // Non-numeric parameters are never optimised. A differing value is only
                        // recorded, and only the first such difference is kept.
                        if (param.IsNumric == false)
                        {
                            // Only the first differing parameter is recorded, in the form
                            // Strategy.Param.
                            if (string.IsNullOrEmpty(ignoreParam) && param.StrValue != firstTaskParam.StrValue)
                            {
                                ignoreParam = item.StrategyName + "." + param.Name;
                            }
                        }
                        else
                        {
                            // Numeric parameters must agree on whether stepping is enabled.
                            if (param.EnabledStep != firstTaskParam.EnabledStep)
                            {
                                return "请选择具有相同优化参数的单元！";
                            }
                            // A fixed numeric parameter with a differing original value is noted,
                            // not rejected.
                            if (!param.EnabledStep)
                            {
                                if (string.IsNullOrEmpty(ignoreParam) && param.Orignal != firstTaskParam.Orignal)
                                {
                                    ignoreParam = item.StrategyName + "." + param.Name;
                                }
                            }
                            else if (param.NumericArgConfig.IsDiff(firstTaskParam.NumericArgConfig))
                            {
                                // Stepped parameters must share the same range configuration.
                                return "请选择具有相同优化范围的单元！";
                            }
                        }
                    }
                }
            }
            // Empty means the units can be combined.
            return string.Empty;
        }
    

        #region 命令
        /// <summary>
        /// 相同指标组合
        /// </summary>
        private void SameTacticCombination_Executed()
        {
            // Combines finished units that share formulas and parameters into a same-tactic
            // portfolio result. A differing fixed parameter value asks for confirmation.
            var units = ReadSelectedResearchUnits().Where(c => c.IsFinished).ToList();
            // The lighter check: optimise target, run count and displayed rows may differ.
            string result = CheckParamSame(units, false, out string message);
            if (!string.IsNullOrEmpty(result))
            {
                MessageBoxService.ShowMessage(result, "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // A non-empty message names a non-optimised parameter whose values differ.
            if(!string.IsNullOrEmpty(message))
            {
                // OK continues despite the difference; anything else stops.
                if (MessageBoxService.ShowMessage(message + "等未启用优化的参数有不一致的参数值，确认继续查看同参数报告？", "确认继续", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
                {
                    return;
                }
            }

            // One task info per unit, in selection order.
            List<ArgOptimizeTaskInfo> argOptimizeTaskInfos = units.Select(c => ResearchService.GetArgOptimizeTaskInfo(StrategyResearchModel, c)).ToList();

            var viewModel = new CombinationSettingViewModel();
            // Adds user-defined targets collected from the tasks to the target list.
            viewModel.OptimizeTargetList = viewModel.OptimizeTargetList.Concat(BatchOptimizeViewModel.AddUserOptList(argOptimizeTaskInfos.Select(c => c.OptimizeRptArgs).ToList())).ToList();
            viewModel.OptimizeSetting.userOptimizeTargetLists = BatchOptimizeViewModel.GetUserCrossOptTargetList(argOptimizeTaskInfos.Select(c => c.OptimizeRptArgs).ToList());
            viewModel.Init(argOptimizeTaskInfos.Select(c => c.OptimizeRptArgs.OptimizeSetting).ToList(), argOptimizeTaskInfos.Select(c => new CombinationSettingUnit(c, c.OptimizeRptArgs.OptimizeSetting.GroupName, c.OptimizeRptArgs.OptimizeSetting.UnitName, (int)c.OptimizeRptArgs.ViewInfo.ResultCount, StrategyResearchActionManager.ReadWorkSpaceName(StrategyResearchModel), c.OptimizeRptArgs.TaskID, AppConfig.Instance.CurrentUserStrategyPlatform)).ToList(), false);
            var ucCombinationSetting = new CombinationSettingUC()
            {
                ViewModel = viewModel
            };
            var options = new FormOptions(viewModel.FixedTitle, ucCombinationSetting.Size, true);
            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            if (DialogResult.OK != moduleService.DialogUserControl(ucCombinationSetting, options))
            {
                return;
            }

            var optimizeResultView = new OptimizeResultView();
            OptimizeResultViewModel model = optimizeResultView.ControlModel;

            // True selects same-tactic mode; CrossCombination_Executed passes false.
            model.Init(viewModel.OptimizeSetting, viewModel.Units.ToList(), true, EReportSource.PortfolioReport, StrategyResearchModel);
            string typeName = typeof(OptimizeResultView).AssemblyQualifiedName;
            moduleService.ShowDockDocument(optimizeResultView, typeName, model, ModuleItemConstant.OptimizeResultView);
        }
        /// <summary>
        /// 组合设置命令关联的执行方法
        /// </summary>
        private void CrossCombination_Executed()
        {
            // Cross-combines two or more finished units. Only the last optimise layers are checked
            // for formulas that share a name but have different authors.
            var units = ReadSelectedResearchUnits().Where(c => c.IsFinished).ToList();
            if (units.Count < 2)
            {
                MessageBoxService.ShowMessage("请至少选择2个运行完成的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            List<ArgOptimizeTaskInfo> argOptimizeTaskInfos = units.Select(c => ResearchService.GetArgOptimizeTaskInfo(StrategyResearchModel, c)).ToList();

            #region 校验是否存在同名异源策略
            Dictionary<string, HashSet<string>> existNameDict = new Dictionary<string, HashSet<string>>();
            bool existSameName = false;

            // The inner break leaves only the current unit's scan, but the flag stays true, so the
            // result is the same.
            foreach (var item in argOptimizeTaskInfos)
            {
                foreach (var argSetting in item.OptimizeRptArgs.OptimizeSetting.OptimizeLayers.Last().StrategyArgSettings)
                {
                    HashSet<string> authorSet = null;
                    if (existNameDict.ContainsKey(argSetting.StrategyName))
                    {
                        authorSet = existNameDict[argSetting.StrategyName];
                    }
                    else
                    {
                        authorSet = new HashSet<string>();
                        existNameDict.Add(argSetting.StrategyName, authorSet);
                    }

                    if (!authorSet.Contains(argSetting.StrategyAuthor))
                    {
                        authorSet.Add(argSetting.StrategyAuthor);
                    }

                    if (authorSet.Count > 1)
                    {
                        existSameName = true;
                        break;
                    }
                }
            }

            if (existSameName)
            {
                MessageBoxService.ShowMessage("不允许有不同来源，相同名称的公式！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            #endregion

            var viewModel = new CombinationSettingViewModel();
            viewModel.OptimizeTargetList = viewModel.OptimizeTargetList.Concat(BatchOptimizeViewModel.AddUserOptList(argOptimizeTaskInfos.Select(c => c.OptimizeRptArgs).ToList())).ToList();
            viewModel.OptimizeSetting.userOptimizeTargetLists = BatchOptimizeViewModel.GetUserCrossOptTargetList(argOptimizeTaskInfos.Select(c => c.OptimizeRptArgs).ToList());
            viewModel.Init(argOptimizeTaskInfos.Select(c => c.OptimizeRptArgs.OptimizeSetting).ToList(), argOptimizeTaskInfos.Select(c => new CombinationSettingUnit(c, c.OptimizeRptArgs.OptimizeSetting.GroupName, c.OptimizeRptArgs.OptimizeSetting.UnitName, (int)c.OptimizeRptArgs.ViewInfo.ResultCount, StrategyResearchActionManager.ReadWorkSpaceName(StrategyResearchModel), c.OptimizeRptArgs.TaskID, AppConfig.Instance.CurrentUserStrategyPlatform)).ToList(), true);
            var ucCombinationSetting = new CombinationSettingUC()
            {
                ViewModel = viewModel
            };
            var options = new FormOptions(viewModel.FixedTitle, ucCombinationSetting.Size, true);
            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            if (DialogResult.OK != moduleService.DialogUserControl(ucCombinationSetting, options))
            {
                return;
            }

            var optimizeResultView = new OptimizeResultView();
            OptimizeResultViewModel model = optimizeResultView.ControlModel;

            model.Init(viewModel.OptimizeSetting, viewModel.Units.ToList(), false, EReportSource.PortfolioReport, StrategyResearchModel);
            string typeName = typeof(OptimizeResultView).AssemblyQualifiedName;
            moduleService.ShowDockDocument(optimizeResultView, typeName, model, ModuleItemConstant.OptimizeResultView);
        }
        /// <summary>
        /// 导入命令
        /// </summary>
        private void Import_Executed()
        {
            if (IsCreatingUnits)
            {
                MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Import in research-unit file mode.
            ImportUnits(true);
        }
        /// <summary>
        /// 导出命令
        /// </summary>
        private void Export_Executed()
        {
            // Export in research-unit file mode.
            ExportUnits(true);
        }
        /// <summary>
        /// 复制命令
        /// </summary>
        private void Copy_Executed()
        {
            // Copies the focused unit into the paste buffer.
            if (CurrentResearchUnit == null)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Read before the assignment so CanExecuteChanged is raised only when Paste goes from
            // disabled to enabled.
            bool oldState = Paste_CanExecuted();
            // A snapshot built with the ResearchUnitModel copy constructor, given a new ID from
            // the service.
            m_CopyUnit = new ResearchUnitModel(CurrentResearchUnit.DataObject, false);
            m_CopyUnit.ID = ResearchService.NewID();
            if (!oldState)
            {
                PasteCommand.RaiseCanExecuteChanged();
            }
        }
        /// <summary>
        /// 粘贴是否可执，有复制了才可执行
        /// </summary>
        /// <returns></returns>
        private bool Paste_CanExecuted()
        {
            return m_CopyUnit != null;
        }
        /// <summary>
        /// 粘贴命令
        /// </summary>
        private void Paste_Executed()
        {
            // Pastes parts of m_CopyUnit into the selected editable units. Goods, tactics and
            // optimise settings are each enabled separately in the paste settings dialog, and
            // IsAppend chooses between appending and replacing.
            if (CurrentResearchUnit == null)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (!CurrentResearchUnit.DataObject.EnableChange)
            {
                MessageBoxService.ShowMessage("不能修改等待及运行中的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            List<ResearchTreeUnitModel> readedUnits = ReadSelectedResearchTreeUnits();
            if (readedUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var viewModel = new ResearchUnitPasteSettingUC();
            var model = viewModel.ViewModel;
            IModuleService moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            // Cancel, or a null result, pastes nothing.
            if (DialogResult.OK != moduleService.DialogUserControl(viewModel, new FormOptions("粘贴设置", viewModel.Size, true)) || model.Result == null)
            {
                return;
            }
            ResearchUnitPasteEnableModel enable = model.Result;
            // Only editable selected units are written.
            List<ResearchTreeUnitModel> writeUnits = readedUnits.Where(c => c.DataObject.EnableChange).ToList();//选中的可写单元
            if (writeUnits.Count < 1)
            {
                return;
            }

            if (enable.EnableGoods)
            {
                //粘贴标的
                List<GoodsSettingModel> goods = m_CopyUnit.GetAllGoodsSettings(true);//带路径
                // IsAppend chooses between appending and replacing the target's goods.
                if (enable.IsAppend)
                {
                    AppendTradeGoods(writeUnits, goods, false);
                }
                else
                {
                    CoverTradeGoods(writeUnits, goods, false);
                }
            }
            if (enable.EnableTactic)
            {
                //粘贴指标组合
                List<CTacticSetting> newTactics = KChart.Services.CKChartCopyHelper.Instance.GetNewTacticSettings(m_CopyUnit.Tactics, null, true);
                if (enable.IsAppend)
                {
                    foreach (ResearchTreeUnitModel unit in writeUnits)
                    {
                        ResearchService.AppendTradeFormulaItems(StrategyResearchModel, unit.DataObject, newTactics);
                    }
                }
                else
                {
                    foreach (ResearchTreeUnitModel unit in writeUnits)
                    {
                        ResearchService.CoverTradeFormular(StrategyResearchModel, unit.DataObject, newTactics);
                    }
                }
            }
            // Optimise settings are pasted only if the copy has layers.
            if (enable.EnableOptimize && m_CopyUnit.OptimizeSetting.OptimizeLayers.Count > 0)
            {
                // The pasted optimise setting must match the copy's own optimisable tactics.
                OptimizeLayer firstLayer = m_CopyUnit.OptimizeSetting.OptimizeLayers.First();
                // No arguments in the first layer: nothing more is pasted.
                if (firstLayer.StrategyArgSettings.Count < 1)
                {
                    return;
                }
                foreach (ResearchTreeUnitModel unit in writeUnits)
                {
                    // The tactics come from m_CopyUnit, not from the target, so the two checks
                    // below give the same answer for every target.
                    List<CTacticSetting> tactics = m_CopyUnit.Tactics.Where(c => c.Master.CanOptimize).ToList();
                    // The count of optimisable tactics must equal the first layer's argument
                    // count.
                    if (tactics.Count != firstLayer.StrategyArgSettings.Count)
                    {
                        continue;
                    }
                    // Every optimisable tactic code must appear in the first layer.
                    if (tactics.Exists(c => !firstLayer.StrategyArgSettings.Exists(d => d.StrategyName == c.Master.Code)))
                    {
                        continue;
                    }
                    // Each target receives its own copy of the optimise and report settings.
                    COptimizeSetting optimizeSetting = new COptimizeSetting(m_CopyUnit.OptimizeSetting);
                    ResearchService.SetArgOptSettings(StrategyResearchModel, unit.DataObject, optimizeSetting, new ReportCalcSetting(m_CopyUnit.ReportCalcSetting), true);
                }
            }
        }
        /// <summary>
        /// 重新加载指标命令
        /// </summary>
        private void ReloadTactic_Executed()
        {
            // Reloads the tactics of the selected editable units through the service. The focused
            // unit must itself be editable.
            if (CurrentResearchUnit == null)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (!CurrentResearchUnit.DataObject.EnableChange)
            {
                MessageBoxService.ShowMessage("不能修改等待及运行中的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            List<ResearchUnitModel> readedUnits = ReadSelectedResearchUnits();
            if (readedUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Non-editable units in the selection are filtered out.
            ResearchService.ReloadTasks(StrategyResearchModel, readedUnits.Where(c => c.EnableChange).ToList());
        }
        /// <summary>
        /// 清空指标命令
        /// </summary>
        private void ResetTactics_Executed()
        {
            // Clears tactics on the selected editable units, with the same gate as ReloadTactic.
            if (CurrentResearchUnit == null)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (!CurrentResearchUnit.DataObject.EnableChange)
            {
                MessageBoxService.ShowMessage("不能修改等待及运行中的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            List<ResearchUnitModel> readedUnits = ReadSelectedResearchUnits();
            if (readedUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Non-editable units in the selection are filtered out.
            ResearchService.ResetTactics(StrategyResearchModel, readedUnits.Where(c => c.EnableChange).ToList());
        }

        /// <summary>
        /// 插入优化任务是否可执行
        /// </summary>
        /// <returns></returns>
        private bool BatchInsertOptimizeTask_CanExecuted()
        {
            // Always enabled.
            return true;
        }
        #endregion
    

        #region 批量优化
        /// <summary>
        /// Creates one batch optimise task per selected unit. It needs the batch-optimise
        /// permission, and each unit needs optimisable tactics that the tactic manager can all
        /// resolve. Failures are counted by reason and reported once after the task profile is
        /// saved.
        /// </summary>
        private void BatchInsertOptimizeTask_Executed()
        {
            // A denied permission ends the command.
            if (!ServiceLocator.Current.GetInstance<IModuleService>().QryPermissionAndPrompt(NativePrivilegeType.PSA_BATCHOPTIMIZE, true).Enable)
                return;

            // Distinct units of the selection.
            List<ResearchUnitModel> listUnits = ReadSelectedResearchUnits();
            if (listUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            // Services used to push tasks and to resolve strategies.
            IBatchOptimizeService batchOptimizeSvr = ServiceLocator.Current.GetInstance<IBatchOptimizeService>();
            ITacticManagerService strategySvr = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            int successCount = 0; //成功数量
            bool bNoStrategy = false;//无策略
            bool bInvalidStategy = false; //策略无效
            bool bFailAdd = false; //新建优化任务失败
            // Each unit either succeeds or records one failure reason.
            foreach (var unit in listUnits)
            {
                // Only tactics with CanOptimize set count.
                List<CTacticSetting> tacticsSettings = unit.Tactics.Where(c => c.Master.CanOptimize).ToList();
                if (tacticsSettings.Count == 0)
                {
                    bNoStrategy = true;
                    continue;
                }

                bool bInvalid_Stategy = false;
                // Every optimisable tactic must resolve by code and author; otherwise the unit is
                // skipped.
                foreach (var tacticsSetting in tacticsSettings)
                {
                    if (strategySvr.GetStrategy(tacticsSetting.StrategyCode, true, tacticsSetting.Master.Author) == null)
                    {
                        bInvalid_Stategy = true;
                        break;
                    }
                }
                if (bInvalid_Stategy)
                {
                    bInvalidStategy = true;
                    continue;
                }

                //配置使用全局设置的线程
                StrategyResearchModel.OptimizeThreadSetting.CopyTo(unit.OptimizeSetting, false);

                // Converts the unit into report arguments for the task.
                COptimizeRptArgs args = unit.ConvertToRptArgs();

                //配置使用独立的COptimizeSetting副本
                args.OptimizeSetting = new COptimizeSetting(args.OptimizeSetting);

                // Each task gets its own COptimizeSetting, so later edits to the unit do not reach
                // a queued task.
                if (!batchOptimizeSvr.PushTasksFast(args, true))
                {
                    bFailAdd = true;
                    continue;
                }

                // Counts units whose task was pushed.
                successCount++;
            }

            // The profile is saved even when no task succeeded.
            batchOptimizeSvr.SaveTaskProfile();

            // Each reason is listed once, however many units failed for it.
            List<string> failReasons = new List<string>();
            if (bNoStrategy)
                failReasons.Add("无交易策略");
            if (bInvalidStategy)
                failReasons.Add("策略无效");
            if (bFailAdd)
                failReasons.Add("调用新建优化任务失败");

            // Three outcomes: none succeeded, some succeeded, all succeeded.
            if (successCount == 0)
            {
                MessageBoxService.ShowMessage(string.Format("新建优化任务失败，原因：{0}", string.Join(",", failReasons)), "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            else if (listUnits.Count != successCount)
            {
                MessageBoxService.ShowMessage(string.Format("部分新建优化任务失败，原因：{0}", string.Join(",", failReasons)), "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            MessageBoxService.ShowMessage("已新建优化任务！", "提示", MessageButton.OK, MessageIcon.Warning);
        }
        #endregion

        #region 导入导出

        /// <summary>
        /// XML trade-unit import; refused during batch creation.
        /// </summary>
        private void ImportTradeUnit_Executed()
        {
            if (IsCreatingUnits)
            {
                MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            //导入xml项目
            ImportUnits(false);
        }

        /// <summary>
        /// XML trade-unit export.
        /// </summary>
        private void ExportTradeUnit_Executed()
        {
            //导出xml项目
            ExportUnits(false);
        }

        #endregion

        #region 运行相关

        /// <summary>
        /// Starts sequential optimisation for the selected units that have a task name and are
        /// still editable.
        /// </summary>
        private void Run_Executed()
        {
            //获取优化模块
            var listUnit = ReadSelectedResearchUnits().Where(c => !string.IsNullOrEmpty(c.OptimizeViewInfo.TaskName)).ToList();
            // A unit without a task name has no trading formula, according to the message shown.
            if (listUnit.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择添加了交易公式的单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            // Only units still being configured can start.
            var changeableUnits = listUnit.Where(c => c.EnableChange).ToList();
            if (changeableUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择运行状态为配置中的单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            StrategyResearchModel.WorkspaceIsChanged = true;
            // The service starts the optimisation.
            ResearchService.StartOptimize(StrategyResearchModel, changeableUnits);
        }

        /// <summary>
        /// Same filters as Run_Executed, but the units run in parallel.
        /// </summary>
        private void ParallelTasks_Executed()
        {
            //获取优化模块
            var listUnit = ReadSelectedResearchUnits().Where(c => !string.IsNullOrEmpty(c.OptimizeViewInfo.TaskName)).ToList();
            if (listUnit.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择添加了交易公式的单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            var changeableUnits = listUnit.Where(c => c.EnableChange).ToList();
            if (changeableUnits.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择运行状态为配置中的单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            StrategyResearchModel.WorkspaceIsChanged = true;

            // The service runs the units in parallel.
            ResearchService.ParallelOptimize(StrategyResearchModel, changeableUnits);
        }

        /// <summary>
        /// Stops optimisation for every selected unit, with no status filter.
        /// </summary>
        private void Over_Executed()
        {
            var listUnit = ReadSelectedResearchUnits();
            if (listUnit.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            StrategyResearchModel.WorkspaceIsChanged = true;
            // The service stops the units.
            ResearchService.StopOptimize(StrategyResearchModel, listUnit);
        }

        /// <summary>
        /// Last state chosen by ExpandAll. Rows expanded or collapsed individually do not update
        /// it.
        /// </summary>
        public bool IsExpand { get; set; }

        /// <summary>
        /// Toggles every row to the opposite of IsExpand. A row already in the target state is
        /// first set to the opposite, so each row is assigned a changed value before it lands on
        /// the target. For example, target true and a row already expanded: it is set false, then
        /// true.
        /// </summary>
        private void ExpandAllTradeUnit_Executed()
        {
            //单元收缩或者展开
            bool bExpand = !IsExpand;
            foreach (var unit in ResearchUnits)
            {
                if (unit.Expand == bExpand)
                {
                    unit.Expand = !bExpand;
                }
                unit.Expand = bExpand;
            }

            IsExpand = bExpand;

            SetExpandImage(bExpand);
        }

        /// <summary>
        /// Picks the expand or collapse image from TradeUnitConst.
        /// </summary>
        private void SetExpandImage(bool expand)
        {
            //图片设置
            if (expand)
                ExpandImage = TradeUnitConst.ExpandImage;
            else
                ExpandImage = TradeUnitConst.CollapseImage;
        }

        #endregion

        #region 报告

        private void OpenTacticReport_Executed()
        {
        }

        #endregion

        #region 分段创建优化任务

        /// <summary>
        /// 显示批量优化出相关信息
        /// </summary>
        /// <param name="listResearchUnit"></param>
        void ShowBatchCreateOptionTaskView(List<ResearchUnitModel> listResearchUnit)
        {
            // One unit: the start date is enabled and preset to the main's first bar date,
            // truncated to midnight. Several units: the start date is disabled. The shared
            // tradeUnitSplitInfo is updated either way.
            if (listResearchUnit.Count > 1)
            {
                tradeUnitSplitInfo.EnableStartDate = false;
            }
            else
            {
                tradeUnitSplitInfo.EnableStartDate = true;
                // Reads the main's first bar date.
                DateTime tmStart = listResearchUnit[0].Main.ReadBarStartDate();
                tradeUnitSplitInfo.StartDate = new DateTime(tmStart.Year, tmStart.Month, tmStart.Day);
            }

            // The split dialog edits tradeUnitSplitInfo directly through Reset.
            var svr = new BatchCreateOptimizeTaskUC();
            svr.ViewModel.Reset(tradeUnitSplitInfo);
            FormOptions frmSetting = new FormOptions("分段新建优化任务", svr.Size);
            // Cancel creates no tasks.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(svr, frmSetting) != DialogResult.OK)
            {
                return;
            }
            // Splits every passed unit with the shared settings.
            new StrategyResearchSplitTaskService(listResearchUnit, tradeUnitSplitInfo).DoSplitFast();
            MessageBoxService.ShowMessage("成功分段新建优化任务！", "提示", MessageButton.OK, MessageIcon.Warning);
        }
        #endregion

        #region 分段优化

        /// <summary>
        /// Validates the selected units for segmented optimisation and opens the split dialog.
        /// Every unit needs a Begin-End data range on its main and optimisable tactics that all
        /// resolve. If any unit fails, the reasons are shown and no unit is split.
        /// </summary>
        private void SplitOptimizeTask_Executed()
        {
            var listUnit = ReadSelectedResearchUnits();
            if (listUnit.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            IBatchOptimizeService batchOptimizeSvr = ServiceLocator.Current.GetInstance<IBatchOptimizeService>();
            ITacticManagerService strategySvr = ServiceLocator.Current.GetInstance<ITacticManagerService>();

            bool bNoStrategy = false;//无策略
            bool bInvalidStategy = false; //策略无效
            bool bInvalidDataRange = false; //时间段设置不正确

            // Units that pass every check.
            List<ResearchUnitModel> listSelectUnit = new List<ResearchUnitModel>();
            foreach (var unit in listUnit)
            {
                //范围设置必须是Begin-End格式
                if (unit.Main.GoodsSetting.DataRangeSetting.RangeType != NativeDataRangeType.BEGINEND)
                {
                    bInvalidDataRange = true;
                    continue;
                }

                List<CTacticSetting> tacticsSettings = unit.Tactics.Where(c => c.Master.CanOptimize).ToList();
                if (tacticsSettings.Count == 0)
                {
                    bNoStrategy = true;
                    continue;
                }

                bool bInvalid_Stategy = false;
                foreach (var tacticsSetting in tacticsSettings)
                {
                    if (strategySvr.GetStrategy(tacticsSetting.StrategyCode, true, tacticsSetting.Master.Author) == null)
                    {
                        bInvalid_Stategy = true;
                        break;
                    }
                }
                if (bInvalid_Stategy)
                {
                    bInvalidStategy = true;
                    continue;
                }

                //配置使用全局设置的线程
                StrategyResearchModel.OptimizeThreadSetting.CopyTo(unit.OptimizeSetting, false);

                // Units that passed receive the global thread setting before they are added.
                listSelectUnit.Add(unit);
            }

            List<string> failReasons = new List<string>();
            if (bNoStrategy)
                failReasons.Add("无交易策略");
            if (bInvalidDataRange)
                failReasons.Add("仅支持Begin-End范围的批量分隔");
            if (bInvalidStategy)
                failReasons.Add("策略无效");

            // All-or-nothing: one failing unit stops the whole split.
            if (listUnit.Count != listSelectUnit.Count)
            {
                MessageBoxService.ShowMessage(string.Format("部分分段新建优化任务失败，原因：{0}", string.Join(",", failReasons)), "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            // Only reached when every selected unit passed.
            ShowBatchCreateOptionTaskView(listSelectUnit);
        }

        #endregion

        #region 排序

        /// <summary>
        /// Move commands are disabled while IsSorting is true.
        /// </summary>
        bool MoveTask_CanExecuted()
        {
            return !IsSorting;
        }

        /// <summary>
        /// Moves each selected row up one place, processing indexes in ascending order. A row whose
        /// target slot is held by a selected row that could not move stays put, so blocks at the
        /// top stay in place. For example, selected [0,1,3]: row 0 stays, row 1 stays (slot 0 is
        /// blocked), row 3 moves to 2.
        /// </summary>
        private void MoveUpTask_Executed()
        {
            if (IsCreatingUnits)
            {
                MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            var selectUnits = ReadSelectedResearchTreeUnits();

            // No selection, or everything selected, means nothing can move.
            if (selectUnits.Count < 1 || selectUnits.Count == ResearchUnits.Count)
            {
                return;
            }

            // Positions of the selected rows, sorted ascending.
            var selectIndexs = GetSelectIndexList(ResearchUnits, selectUnits);
            if (selectIndexs.Count < 1)
            {
                return;
            }

            // A single row already at the top cannot move.
            if (selectIndexs.Count == 1 && selectIndexs[0] == 0)
            {
                return;
            }

            // Marked dirty before moving.
            WorkspaceIsChanged = true;

            //上移
            int lastSelIndex = -1;

            foreach (var index in selectIndexs)
            {
                int selIndex = index - 1;
                if (selIndex == lastSelIndex)
                {
                    lastSelIndex = index;
                    continue;
                }

                try
                {
                    // Moving a row up one place never shifts the larger indexes still to be
                    // processed, so the precomputed list stays valid. Exceptions from Move are
                    // swallowed.
                    ResearchUnits.Move(index, selIndex);
                    lastSelIndex = selIndex;
                }
                catch
                {

                }
            }

            //同步修改单元个体文件
            ResearchService.ResetUnitsSort(StrategyResearchModel, ResearchUnits.Select(c => c.DataObject).ToList());
        }

        /// <summary>
        /// Mirror of MoveUp. Indexes are processed descending, starting with lastSelIndex equal to
        /// the count. For example, 5 rows with [4,3,1] selected: 4 and 3 stay at the bottom and 1
        /// moves to 2.
        /// </summary>
        private void MoveDownTask_Executed()
        {
            if (IsCreatingUnits)
            {
                MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            //获取行个数
            int listCount = ResearchUnits.Count;
            IList<ResearchTreeUnitModel> selectUnits = ReadSelectedResearchTreeUnits();

            // No selection, or everything selected, means nothing can move.
            if (selectUnits.Count < 1 || selectUnits.Count == listCount)
            {
                return;
            }

            // True requests descending order.
            var selectIndexs = GetSelectIndexList(ResearchUnits, selectUnits, true);
            if (selectIndexs.Count < 1)
            {
                return;
            }

            // A single row already at the bottom cannot move.
            if (selectIndexs.Count == 1 && selectIndexs[0] == listCount - 1)
            {
                return;
            }

            WorkspaceIsChanged = true;

            //下移 
            int lastSelIndex = listCount;

            foreach (var index in selectIndexs)
            {
                int selIndex = index + 1;
                if (selIndex == lastSelIndex)
                {
                    lastSelIndex = index;
                    continue;
                }

                try
                {
                    // Moving a row down never shifts the smaller indexes processed later.
                    ResearchUnits.Move(index, selIndex);
                    lastSelIndex = selIndex;
                }
                catch
                {

                }
            }

            //同步修改单元个体文件
            ResearchService.ResetUnitsSort(StrategyResearchModel, ResearchUnits.Select(c => c.DataObject).ToList());
        }

        /// <summary>
        /// Packs the selected rows at the top in their original relative order. Each one goes to
        /// the slot after the previous packed row. For example, [2,4] become rows 0 and 1, while
        /// [0,3] leave row 0 in place and move row 3 to 1.
        /// </summary>
        private void MoveTopTask_Executed()
        {
            if (IsCreatingUnits)
            {
                MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            var selectUnits = ReadSelectedResearchTreeUnits();
            // Nothing selected, or everything selected, changes nothing.
            if (selectUnits.Count < 1 || selectUnits.Count == ResearchUnits.Count)
            {
                return;
            }

            var selectIndexs = GetSelectIndexList(ResearchUnits, selectUnits);
            if (selectIndexs.Count < 1)
            {
                return;
            }

            // A single row already at the top is left in place.
            if (selectIndexs.Count == 1 && selectIndexs[0] == 0)
            {
                return;
            }

            WorkspaceIsChanged = true;

            //置顶
            int lastSelIndex = -1;

            foreach (var index in selectIndexs)
            {
                int selIndex = lastSelIndex + 1;
                if (selIndex == index)
                {
                    lastSelIndex = selIndex;
                    continue;
                }

                try
                {
                    // Moving a lower row up shifts only rows above the larger indexes still
                    // pending, so those indexes stay valid.
                    ResearchUnits.Move(index, selIndex);
                    lastSelIndex = selIndex;
                }
                catch
                {

                }
            }

            //同步修改单元个体文件
            ResearchService.ResetUnitsSort(StrategyResearchModel, ResearchUnits.Select(c => c.DataObject).ToList());
        }

        /// <summary>
        /// Packs the selected rows at the bottom, processing descending from the end. For example,
        /// with 5 rows and [1,3] selected: row 3 goes to 4, then row 1 goes to 3.
        /// </summary>
        private void MoveBottomTask_Executed()
        {
            if (IsCreatingUnits)
            {
                MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            //获取行个数
            int size = ResearchUnits.Count;
            IList<ResearchTreeUnitModel> selectUnits = ReadSelectedResearchTreeUnits();

            // Nothing selected, or everything selected, changes nothing.
            if (selectUnits.Count < 1 || selectUnits.Count == size)
            {
                return;
            }

            var selectIndexs = GetSelectIndexList(ResearchUnits, selectUnits, true);
            if (selectIndexs.Count < 1)
            {
                return;
            }

            // A single row already at the bottom is left in place.
            if (selectIndexs.Count == 1 && selectIndexs[0] == size - 1)
            {
                return;
            }

            WorkspaceIsChanged = true;

            //置底 
            int lastSelIndex = size;

            foreach (var index in selectIndexs)
            {
                int selIndex = lastSelIndex - 1;
                if (selIndex == index)
                {
                    lastSelIndex = selIndex;
                    continue;
                }

                try
                {
                    // Each move targets the slot just above the previous packed row.
                    ResearchUnits.Move(index, selIndex);
                    lastSelIndex = selIndex;
                }
                catch
                {

                }
            }

            //同步修改单元个体文件
            ResearchService.ResetUnitsSort(StrategyResearchModel, ResearchUnits.Select(c => c.DataObject).ToList());
        }

        /// <summary>
        /// Converts the selected rows into their positions in the full list. Rows not found are
        /// dropped. The positions are sorted ascending, or descending when bReverse is true, which
        /// the move commands depend on.
        /// </summary>
        IList<int> GetSelectIndexList(ObservableCollection<ResearchTreeUnitModel> tatolTasks, IEnumerable<ResearchTreeUnitModel> selectTasks, bool bReverse = false)
        {
            var ret = new List<int>(selectTasks.Count());
            foreach (var item in selectTasks)
            {
                // Rows are located with IndexOf on the observable collection.
                int nIndex = tatolTasks.IndexOf(item);
                if (nIndex >= 0)
                    ret.Add(nIndex);
            }
            // Sorted so the move loops can rely on the processing order.
            ret.Sort();
            if (bReverse)
                ret.Reverse();

            return ret;
        }

        #endregion

        #region 添加到自选行情

        /// <summary>
        /// Adds goods of running units to a custom quote board. The dialog is seeded from the last
        /// choices, and the confirmed choices are remembered. Only goods whose current position
        /// matches the chosen direction are added.
        /// </summary>
        void AddToCust_Executed(object obj)
        {
            // Only running units contribute.
            List<ResearchUnitSelectedGoodsEx> listSel = ReadSelectedResearchUnitGoodsEx();
            if (listSel.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择已运行的数据源！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            AddToCustQuoteUC userControl = new AddToCustQuoteUC();
            AddToCustQuoteViewModel vmAddToCust = userControl.ViewModel;
            // A custom board must be picked; otherwise the dialog stays open.
            vmAddToCust.OKAction = x =>
            {
                if (string.IsNullOrEmpty(vmAddToCust.CustQuoteId))
                {
                    MessageBoxService.ShowMessage("请选择自定义行情板块", "提示", MessageButton.OK, MessageIcon.Warning);
                    x.Cancel = true;
                    return;
                }
            };
            // Seeds the dialog with the previous choices.
            vmAddToCust.Init(addToCustQuoteViewModel);
            FormOptions options = new FormOptions("添加至自定义行情设置")
            {
                FormSize = userControl.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                StartPosition = FormStartPosition.CenterScreen,
                Owner = ClientHelper.GetOwnerForm(obj)
            };
            DialogResult dialogResult = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(userControl, options);
            // Cleared so the view model no longer holds this closure.
            vmAddToCust.OKAction = null;
            if (dialogResult != DialogResult.OK)
            {
                return;
            }
            // The confirmed choices are stored for next time.
            addToCustQuoteViewModel.Init(vmAddToCust);

            //更新数据源
            var listGoodsKeys = ReadPositionGoodsList(listSel, vmAddToCust);
            if (listGoodsKeys.Count == 0)
            {
                return;
            }

            AddToCustomQuoteGroup(vmAddToCust.CustQuoteId, listGoodsKeys);
        }
        #endregion

        #region 基类

        /// <summary>
        /// Groups the selected goods rows by unit, for units whose status is Running. When
        /// onlyUserLayer is true, rows whose source is User are skipped. A row without a goods
        /// model still registers its unit, with nothing selected.
        /// </summary>
        List<ResearchUnitSelectedGoodsEx> ReadSelectedResearchUnitGoodsEx(bool onlyUserLayer = false)
        {
            var dictUnits = new Dictionary<ResearchUnitModel, ResearchUnitSelectedGoodsEx>();
            // Each selected node is considered in turn.
            foreach (var selGoods in SelectedResearchUnits)
            {
                if (selGoods.DataObject.UnitStatus != EResearchUnitStatus.Running)
                    continue;
                if (onlyUserLayer && selGoods.Source == eTradeGoodsSource.User)
                    continue;
                ResearchUnitSelectedGoodsEx goodsEx;
                if (!dictUnits.ContainsKey(selGoods.DataObject))
                {
                    goodsEx = new ResearchUnitSelectedGoodsEx(selGoods.DataObject);
                    dictUnits.Add(selGoods.DataObject, goodsEx);
                }
                else
                {
                    goodsEx = dictUnits[selGoods.DataObject];
                }
                if (selGoods.GoodsModel != null)
                    goodsEx.SetSelected(selGoods.GoodsModel);
            }

            return dictUnits.Values.ToList();
        }

        #endregion
    

        #region 合约加入自定义报价
        /// <summary>
        /// Gives each selected goods its current position from the service's per-layer strategy
        /// info, indexed by the goods' Index. It then keeps long positions (greater than 0), short
        /// positions (less than 0), or any non-zero position, depending on the dialog flags. The
        /// long flag wins if both are set. Keys are de-duplicated in first-seen order.
        /// </summary>
        private List<GoodsKey> ReadPositionGoodsList(List<ResearchUnitSelectedGoodsEx> listSelectedGoods, AddToCustQuoteViewModel custQuoteViewModel)
        {
            List<ResearchPositionGoodsModel> allData = new List<ResearchPositionGoodsModel>();

            foreach (ResearchUnitSelectedGoodsEx selected in listSelectedGoods)
            {
                List<NativeLayerStrategyInfo> strategyInfoList = ResearchService.GetMultiLayerStrategyInfo(StrategyResearchModel, selected.UnitModel);
                List<ResearchPositionGoodsModel> goodsList = selected.ReadSelectedGoodsList();

                foreach (var item in goodsList)
                {
                    // Goods whose Index is beyond the returned list keep whatever Position they
                    // already had.
                    if (item.Index < strategyInfoList.Count)
                    {
                        item.Position = strategyInfoList[item.Index].position;
                    }
                }
                allData.AddRange(goodsList);
            }

            // Used as a seen-set. De-duplication relies on GoodsKey equality.
            Dictionary<GoodsKey, bool> data = new Dictionary<GoodsKey, bool>();
            List<GoodsKey> codeIDs = new List<GoodsKey>();

            // Three exclusive filters; long is tested first.
            if (custQuoteViewModel.EnableLongPosition)
            {
                foreach (var item in allData)
                {
                    if (item.Position > 0)
                    {
                        if (!data.ContainsKey(item.Orignal.GoodsSetting.GoodsKey))
                        {
                            data.Add(item.Orignal.GoodsSetting.GoodsKey, true);
                            codeIDs.Add(item.Orignal.GoodsSetting.GoodsKey);
                        }
                    }
                }
            }
            else if (custQuoteViewModel.EnableShortPosition)
            {
                foreach (var item in allData)
                {
                    if (item.Position < 0)
                    {
                        if (!data.ContainsKey(item.Orignal.GoodsSetting.GoodsKey))
                        {
                            data.Add(item.Orignal.GoodsSetting.GoodsKey, true);
                            codeIDs.Add(item.Orignal.GoodsSetting.GoodsKey);
                        }
                    }
                }
            }
            else
            {
                foreach (var item in allData)
                {
                    if (item.Position != 0)
                    {
                        if (!data.ContainsKey(item.Orignal.GoodsSetting.GoodsKey))
                        {
                            data.Add(item.Orignal.GoodsSetting.GoodsKey, true);
                            codeIDs.Add(item.Orignal.GoodsSetting.GoodsKey);
                        }
                    }
                }
            }
            return codeIDs;
        }

        /// <summary>
        /// Adds the codes to the custom quote group, then sets comment mark slot 1 to "研究单元" on
        /// each code's comment entry and saves the entries.
        /// </summary>
        private void AddToCustomQuoteGroup(string customQuoteId, List<GoodsKey> listGoods)
        {
            List<NativeCodeID> codeIDs = new List<NativeCodeID>();

            List<long> codes = new List<long>();
            Dictionary<long, string> codeAliases = new Dictionary<long, string>();
            foreach (var item in listGoods)
            {
                // Each key is converted to a code ID for the group call.
                codeIDs.Add(item.ConvertToCodeID());
                codes.Add(item.nCodeID);
                codeAliases.Add(item.nCodeID, "研究单元");
            }
            // The group call receives the codes with three flags and a default code ID.
            CustomQuoteHelper.AddToCustomQuoteGroup(customQuoteId, codeIDs, false, false, true, default(NativeCodeID));

            // Existing comment entities are fetched for the codes.
            var entities = CodeMarkHelper.GetCodeComments(codes);

            // Only entities whose code is in the map are marked.
            foreach (var item in entities)
            {
                if (codeAliases.ContainsKey(item.CodeID))
                {
                    item.SetMark(1, codeAliases[item.CodeID]);
                }
            }

            // Saves the updated entities.
            CodeMarkHelper.SaveCodeComments(entities);
        }
        #endregion
        #region 公式相关
        public void SendCodeId()
        {
        }
        #endregion
        #region 获取选中的研究单元
        /// <summary>
        /// Distinct unit models behind the current selection, whether unit rows or goods rows were
        /// picked.
        /// </summary>
        private List<ResearchUnitModel> ReadSelectedResearchUnits()
        {
            Dictionary<ResearchUnitModel, bool> resultDic = new Dictionary<ResearchUnitModel, bool>();
            foreach (var selectedItem in SelectedResearchUnits)
            {
                // The key check skips units already collected.
                if (resultDic.ContainsKey(selectedItem.DataObject)) continue;
                {
                    resultDic.Add(selectedItem.DataObject, true);
                }
            }

            return resultDic.Keys.ToList();
        }
        /// <summary>
        /// 获取选中的研究单元
        /// </summary>
        private List<ResearchTreeUnitModel> ReadSelectedResearchTreeUnits()
        {
            // Maps the selected nodes to their unit rows, one per unit. A goods row is resolved to
            // its unit's row in ResearchUnits, and goods rows whose unit has no row are dropped.
            Dictionary<ResearchUnitModel, ResearchTreeUnitModel> resultDic = new Dictionary<ResearchUnitModel, ResearchTreeUnitModel>();
            foreach (ResearchTreeGoodsModel _ResearchUnit in SelectedResearchUnits)
            {
                if (resultDic.ContainsKey(_ResearchUnit.DataObject)) continue;

                // Unit rows are also ResearchTreeGoodsModel instances, so the selection can hold
                // both kinds.
                if (_ResearchUnit is ResearchTreeUnitModel)
                {
                    resultDic.Add(_ResearchUnit.DataObject, _ResearchUnit as ResearchTreeUnitModel);
                }
                else
                {
                    // Finds the row whose DataObject is the same unit model.
                    ResearchTreeUnitModel _ResearchTreeUnit = this.ResearchUnits.FirstOrDefault(c => c.DataObject == _ResearchUnit.DataObject);
                    if (_ResearchTreeUnit != null)
                    {
                        resultDic.Add(_ResearchUnit.DataObject, _ResearchTreeUnit);
                    }
                }
            }

            return resultDic.Values.ToList();
        }
        #endregion

        #region 获取所有研究单元

        /// <summary>
        /// Maps each row's FileName to the row. If two rows share a file name, the first one is
        /// kept. The batch create helpers use this map for clash checks and Recover deletions.
        /// </summary>
        private Dictionary<string, ResearchTreeUnitModel> ReadAllResearchDtTreeUnits()
        {
            Dictionary<string, ResearchTreeUnitModel> resultDic = new Dictionary<string, ResearchTreeUnitModel>();
            foreach (var selectedItem in ResearchUnits)
            {
                string fileName = selectedItem.DataObject.FileName;
                if (resultDic.ContainsKey(fileName)) continue;
                {
                    resultDic.Add(selectedItem.DataObject.FileName, selectedItem);
                }
            }

            return resultDic;
        }

        #endregion
        /// <summary>
        /// Groups the selected nodes by unit. Each node's GoodsModel is appended, including the
        /// unit row's own goods model. When onlyUserLayer is true, nodes whose source is User are
        /// skipped.
        /// </summary>
        private List<ResearchUnitSelectedGoods> ReadSelectedResearchUnitGoods(bool onlyUserLayer = false)
        {
            Dictionary<ResearchUnitModel, ResearchUnitSelectedGoods> resultDic = new Dictionary<ResearchUnitModel, ResearchUnitSelectedGoods>();
            foreach (var selectedItem in SelectedResearchUnits)
            {
                ResearchUnitSelectedGoods goodsItem;

                // Passing true drops User-source nodes.
                if (onlyUserLayer && selectedItem.Source == eTradeGoodsSource.User) continue;

                if (!resultDic.ContainsKey(selectedItem.DataObject))
                {
                    goodsItem = new ResearchUnitSelectedGoods(selectedItem.DataObject);
                    resultDic.Add(selectedItem.DataObject, goodsItem);
                }
                else
                {
                    goodsItem = resultDic[selectedItem.DataObject];
                }

                // The node's goods model is appended for its unit.
                goodsItem.Append(selectedItem.GoodsModel);
            }

            return resultDic.Values.ToList();
        }

        /// <summary>
        /// Like ReadSelectedResearchUnitGoods, except that a selected unit row sets SelectedMain
        /// instead of appending, so DeleteDataSource can tell main deletion apart from child
        /// deletion.
        /// </summary>
        private List<ResearchUnitSelectedGoods> ReadSelectedResearchUnitGoodsMain(bool onlyUserLayer = false)
        {
            Dictionary<ResearchUnitModel, ResearchUnitSelectedGoods> resultDic = new Dictionary<ResearchUnitModel, ResearchUnitSelectedGoods>();
            foreach (var selectedItem in SelectedResearchUnits)
            {
                ResearchUnitSelectedGoods goodsItem;

                if (onlyUserLayer && selectedItem.Source == eTradeGoodsSource.User) continue;

                if (!resultDic.ContainsKey(selectedItem.DataObject))
                {
                    goodsItem = new ResearchUnitSelectedGoods(selectedItem.DataObject);
                    resultDic.Add(selectedItem.DataObject, goodsItem);
                }
                else
                {
                    goodsItem = resultDic[selectedItem.DataObject];
                }

                // A unit row marks its main for deletion; a goods row adds a child.
                if (selectedItem is ResearchTreeUnitModel)
                {
                    goodsItem.SelectedMain = selectedItem.GoodsModel;
                }
                else
                {
                    goodsItem.Append(selectedItem.GoodsModel);
                }
            }

            return resultDic.Values.ToList();
        }

        /// <summary>
        /// 替换行情合约 20181023
        /// </summary>
        private void CoverTradeGoods(List<ResearchTreeUnitModel> tradeunitlist, List<GoodsSettingModel> lsGoods, bool ignoreMainSame = false)
        {
            // Replaces each unit's goods. The first item becomes the main, or clears the main when
            // the list is empty. Every unit's children are cleared first. The remaining items are
            // then appended in two passes: formula-sourced items with ignoreMainSame, then
            // user-sourced items without it.
            GoodsSettingModel mainItem = lsGoods.FirstOrDefault();

            List<GoodsSettingModel> subs = new List<GoodsSettingModel>(lsGoods.Count);
            List<GoodsSettingModel> selfSubs = new List<GoodsSettingModel>(lsGoods.Count);
            // Starts at index 1 to skip the main. For example, [M, a(User), b] gives subs [b] and
            // selfSubs [a].
            for (int i = 1, count = lsGoods.Count; i < count; ++i)
            {
                var item = lsGoods[i];
                if (item.Source == eTradeGoodsSource.User)
                {
                    selfSubs.Add(item);
                }
                else
                {
                    subs.Add(item);
                }

            }

            // Each unit is updated independently.
            foreach (var item in tradeunitlist)
            {
                // Units whose children could not be cleared keep their old main, but the append
                // passes below still run for them.
                var no = ResearchService.ClearChildGoods(StrategyResearchModel, item.DataObject).no;

                if (no == NativeErrCode.EN_OK)
                {
                    item.ClearSubGoods();
                    item.RefreshGoodsCount();
                    // An empty source list leaves the unit with no main. The row's goods fields
                    // are reset, GoodsID becomes -1, BarCount 0 and Source Formular.
                    if (mainItem == null)
                    {
                        item.DataObject.Main = null;
                        item.TermDesc = string.Empty;
                        item.GoodsAbbr = string.Empty;
                        item.GoodsCode = string.Empty;
                        item.GoodsCodeType = string.Empty;
                        item.GoodsID = -1;
                        item.StartTime = string.Empty;
                        item.EndTime = string.Empty;

                        item.BarCount = 0;
                        item.Source = eTradeGoodsSource.Formular;
                    }
                    else
                    {
                        // The row takes the new main only when the service accepted it.
                        var errorCode =  ResearchService.ChangeMainGoods(StrategyResearchModel, item.DataObject, mainItem).no;
                        if (errorCode == NativeErrCode.EN_OK)
                        {
                            item.GoodsModel = item.DataObject.Main;
                        }
                    }
                }
            }

            // Each pass's first item runs through AppendTradeGoods' main logic, which depends on
            // the unit's main at that moment.
            if (subs.Count > 0)
            {
                AppendTradeGoods(tradeunitlist, subs
                    , ignoreMainSame
                    );
            }

            if (selfSubs.Count > 0)
            {
                AppendTradeGoods(tradeunitlist, selfSubs
                    );
            }

            // When subs is non-empty, AppendTradeGoods has already called SendCodeId.
            if (subs.Count <= 0)
            {
                SendCodeId();
            }
        }
        /// <summary>
        /// 追加合约 20181023
        /// </summary>
        private void AppendTradeGoods(List<ResearchTreeUnitModel> tradeunitlist, List<GoodsSettingModel> lsGoods, bool ignoreMainSame = false)
        {
            // Adds goods to each unit in one of three ways, depending on the unit's main. With no
            // main, the first item becomes the main (as a copy) and the rest are appended as
            // children. With a user-sourced main and a formula-sourced first item, SwitchMainGoods
            // runs and the rest are appended. Otherwise the whole list, first item included, is
            // appended as children. An empty list returns before SendCodeId.
            if (lsGoods.Count == 0) return;

            GoodsSettingModel mainItem = lsGoods.First();
            // Everything but the first item, used when the first item becomes or replaces the
            // main.
            List<GoodsSettingModel> toAppendSubGoods = new List<GoodsSettingModel>(lsGoods);
            toAppendSubGoods.RemoveAt(0);

            foreach (var _TradeUnit in tradeunitlist)
            {
                // The service fills this with the child positions of the added goods, and rows are
                // inserted at those positions.
                List<int> indexes = new List<int>();

                // A unit with no main takes a copy of the first item as its main.
                if (_TradeUnit.DataObject.Main == null)
                {
                    _TradeUnit.DataObject.Main = new ResearchGoodsModel(new GoodsSettingModel(mainItem));
                    _TradeUnit.DataObject.Main.RefreshDesc();
                    _TradeUnit.GoodsModel = _TradeUnit.DataObject.Main;

                    // A single-item list only sets the main.
                    if (toAppendSubGoods.Count == 0) continue;

                    // Rows are added only after the service reports success.
                    if (ResearchService.AppendChildGoodsItems(StrategyResearchModel, _TradeUnit.DataObject, toAppendSubGoods, indexes).no != NativeErrCode.EN_OK)
                    {
                        continue;
                    }

                    foreach (int index in indexes)
                    {
                        _TradeUnit.AddSubGoods(new ResearchTreeGoodsModel(_TradeUnit.DataObject, _TradeUnit.DataObject.Childs[index]), index);
                    }
                }
                else if (_TradeUnit.DataObject.Main.Source == eTradeGoodsSource.User &&
                    mainItem.Source == eTradeGoodsSource.Formular)
                {
                    // The row's bar count is saved before the switch.
                    uint save_bar_count = _TradeUnit.BarCount;
                    ResearchService.SwitchMainGoods(StrategyResearchModel, _TradeUnit.DataObject, mainItem);

                    _TradeUnit.GoodsModel = _TradeUnit.DataObject.Main;
                    // After the switch, Childs[0] is added as a child row and given the saved bar
                    // count in both the row and the model.
                    _TradeUnit.AddSubGoods(new ResearchTreeGoodsModel(_TradeUnit.DataObject, _TradeUnit.DataObject.Childs[0]), 0);
                    _TradeUnit.Goods[0].BarCount = save_bar_count;
                    _TradeUnit.DataObject.Childs[0].BarCount = save_bar_count;

                    if (toAppendSubGoods.Count == 0) continue;

                    if (ResearchService.AppendChildGoodsItems(StrategyResearchModel, _TradeUnit.DataObject, toAppendSubGoods, indexes).no != NativeErrCode.EN_OK)
                    {
                        continue;
                    }

                    foreach (int index in indexes)
                    {
                        _TradeUnit.AddSubGoods(new ResearchTreeGoodsModel(_TradeUnit.DataObject, _TradeUnit.DataObject.Childs[index]), index);
                    }
                }
                else
                {
                    List<GoodsSettingModel> _textItem = lsGoods;
                    if (ignoreMainSame)
                    {
                        // With ignoreMainSame, only items for which CheckChange returns true
                        // against the main's range and term are kept.
                        _textItem = lsGoods.Where(c=>
                        c.DataRangeSetting.DataRange.CheckChange(_TradeUnit.DataObject.Main.GoodsSetting.DataRangeSetting.DataRange, EDataRangeCopyFlag.Range | EDataRangeCopyFlag.Term)
                        ).ToList();
                    }

                    // Nothing left after filtering: this unit is skipped.
                    if (_textItem.Count < 1)
                        continue;

                    if (ResearchService.AppendChildGoodsItems(StrategyResearchModel, _TradeUnit.DataObject, _textItem, indexes).no != NativeErrCode.EN_OK)
                    {
                        continue;
                    }

                    foreach (int index in indexes)
                    {
                        _TradeUnit.AddSubGoods(new ResearchTreeGoodsModel(_TradeUnit.DataObject, _TradeUnit.DataObject.Childs[index]), index);
                    }
                }
                // Recounted per unit, even when the append failed.
                _TradeUnit.RefreshGoodsCount();
            }

            SendCodeId();
        }
        /// <summary>
        /// 移除合约20181023
        /// </summary>
        private void RemoveTradeGoods(List<ResearchTreeUnitModel> tradeunitlist, List<GoodsSettingModel> lsGoods)
        {
            // Every setting is removed from every unit, one at a time.
            foreach (ResearchTreeUnitModel _TradeUnit in tradeunitlist)
            {
                foreach (GoodsSettingModel item in lsGoods)
                {
                    RemoveTradeGoods(_TradeUnit, item);
                }
            }
            SendCodeId();
        }

        /// <summary>
        /// Removes the children of the unit that match the setting's goods and term. User-sourced
        /// children are kept, the main is never touched, and each row is removed only after the
        /// service succeeds.
        /// </summary>
        private void RemoveTradeGoods(ResearchTreeUnitModel tradeunit, GoodsSettingModel setting)
        {
            // Several children can match the same goods and term, and all of them are processed.
            List<ResearchGoodsModel> item = tradeunit.DataObject.Childs.FindAll(c => c.GoodsSetting.EqualsGoodsAndTerm(setting));
            if (item.Count < 1) return;
            foreach (var selectedItem in item)
            {
                // User-layer goods are never removed here.
                if (selectedItem.Source == eTradeGoodsSource.User) continue;

                NativeErrCode no = ResearchService.RemoveChildGoods(StrategyResearchModel, tradeunit.DataObject, selectedItem).no;
                if (no == NativeErrCode.EN_OK)
                {
                    tradeunit.RemoveSubGoods(selectedItem);
                }
            }
            tradeunit.RefreshGoodsCount();
        }

        /// <summary>
        /// Replaces each unit's formulas with the list in lsTactics order. Formulas the unit
        /// already has are copied with their current parameters, and new ones start from the tactic
        /// with true. Everything is then cloned, the selected parameter values are applied, and the
        /// result is stored through the service.
        /// </summary>
        private void CoverTradeFormulas(List<ResearchTreeUnitModel> lsTradeUnits, List<TacticItem> lsTactics,  List<CTacticsParameterSelect> lsSelects)
        {
            List<CTacticSetting> settings = new List<CTacticSetting>();
            foreach (var item in lsTradeUnits)
            {
                settings.Clear();
                foreach (var tac in lsTactics)
                {
                    // Existing formulas are matched by Master.Code.
                    var _temp = item.DataObject.Tactics.Find(c=>string.Compare(c.Master.Code,tac.Code) == 0);
                    if (_temp == null)
                    {
                        settings.Add(new CTacticSetting(tac.Tactic, true));
                    }
                    else
                    {
                        settings.Add(new CTacticSetting(_temp));
                    }
                }

                // Fresh settings are built, so each unit gets its own objects.
                settings = CKChartCopyHelper.Instance.GetNewTacticSettings(settings, null, true);
                // The selected parameter values overwrite the cloned defaults.
                ResetTacticParameters(settings, lsSelects);
                ResearchService.CoverTradeFormular(this.StrategyResearchModel, item.DataObject, settings);
            }
        }
    

        /// <summary>
        /// 增加公式
        /// </summary>
        private void AppendTradeFormular(List<ResearchTreeUnitModel> tradeunitlist, List<TacticItem> lsTactics, List<CTacticsParameterSelect> lsSelects)
        {
            // For each unit, formulas it already has only get their parameters updated, through a
            // service call when any value changed. Missing formulas are collected and appended
            // together. Errors are shown per unit and the loop continues.
            List<CTacticSetting> lsTempTactics = new List<CTacticSetting>();

            foreach (var tradeunit in tradeunitlist)
            {
                lsTempTactics.Clear();
                //获取需要增加的公式列表
                foreach (var tactic in lsTactics)
                {
                    var setting = tradeunit.DataObject.Tactics.Find(c => string.Compare(c.Master.Code, tactic.Code) == 0);
                    if (setting == null)
                    {
                        lsTempTactics.Add(new CTacticSetting(tactic.Tactic, true));
                    }
                    else
                    {
                        // Mutates the unit's own setting in place before the service stores it.
                        var bChangeA = ResetTacticParameters(new List<CTacticSetting> { setting }, lsSelects);
                        if (bChangeA)
                        {
                            var error = ResearchService.SetFormularParameterSetting(StrategyResearchModel, tradeunit.DataObject, setting);
                            if (error != null && error.no != torsafen.NativeErrCode.EN_OK)
                            {
                                MessageBoxService.ShowMessage(string.Format("在单元:{0}上修改策略:{1}参数失败，原因:{2}", tradeunit.DataObject.ShowName, setting.Master.Code, error.note), "提示", MessageButton.OK, MessageIcon.Warning);
                            }
                        }

                    }
                }
                //如果增加的公式列表数目大于0，则开始增加公式
                if (lsTempTactics.Count >= 1)
                {
                    // New settings are cloned and given the selected parameter values before being
                    // appended.
                    lsTempTactics = CKChartCopyHelper.Instance.GetNewTacticSettings(lsTempTactics, null, true);
                    ResetTacticParameters(lsTempTactics, lsSelects);
                    var error = ResearchService.AppendTradeFormulaItems(StrategyResearchModel, tradeunit.DataObject, lsTempTactics);
                    if (error != null && error.no != torsafen.NativeErrCode.EN_OK)
                    {
                        MessageBoxService.ShowMessage(string.Format("在单元:{0}上插入策略失败，原因:{1}", tradeunit.DataObject.ShowName, error.note), "提示", MessageButton.OK, MessageIcon.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// 删除公式
        /// </summary>
        private void RemoveTradeFormular(List<ResearchTreeUnitModel> tradeunitlist, List<TacticItem> lsTactics)
        {
            // Removes each listed formula code from each unit and then re-checks the unit's
            // optimise settings. A failure shows a message and continues with the next formula.
            foreach (var tradeunit in tradeunitlist)
            {
                foreach (var tactic in lsTactics)
                {
                    var error = ResearchService.RemoveTradeFormular(StrategyResearchModel, tradeunit.DataObject, tactic.Code);
                    if (error != null && error.no != torsafen.NativeErrCode.EN_OK)
                    {
                        MessageBoxService.ShowMessage(string.Format("在策略单元:{0}上删除策略:{1}失败，原因:{2}", tradeunit.DataObject.ShowName, tactic.Code, error.note), "提示", MessageButton.OK, MessageIcon.Warning);
                    }
                }

                // 检测修改所有标的优化列表
                ResearchService.CheckResetArgOptSettings(StrategyResearchModel, tradeunit.DataObject, true);

            }
        }

        /// <summary>
        /// 重设研究单元参数设置
        /// </summary>
        private bool ResetTacticParameters(List<CTacticSetting> lsTactics, List<CTacticsParameterSelect> lsSelects)
        {
            // Copies each selected parameter value into the matching tactic (by code) and
            // parameter (by name) when the value differs. Returns true if anything changed. For
            // example, select (MA, N, "20") against MA with N="10" sets "20" and returns true.
            // Unmatched entries are ignored.
            bool bResult = false;
            foreach (var item in lsSelects)
            {
                CTacticSetting tactic = lsTactics.FirstOrDefault(c => string.Compare(c.Master.Code, item.strTacticCode) == 0);
                if (tactic != null)
                {
                    CTacticsParameter param = tactic.Parameters.Find(c => string.Compare(c.Name, item.Parameter.Name) == 0);
                    if (param != null && string.Compare(param.Value, item.Parameter.Value) != 0)
                    {
                        param.Value = item.Parameter.Value;
                        bResult = true;
                    }
                }
            }
            return bResult;

        }

        /// <summary>
        /// Clears the previous choice, then opens the insert picker, which reports back through
        /// insertGoodsService_Inserted.
        /// </summary>
        private void ShowSwitchGoods()
        {
            m_SwitchGoods = null;

            ClientHelper.ShowInsertGoodsTactic(ESearchType.ValidGoods, insertGoodsService_Inserted, true, true, true);
        }

        /// <summary>
        /// Only the first inserted item is used.
        /// </summary>
        private void insertGoodsService_Inserted(object sender, InsertedEventArgs e)
        {
            if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count > 0)
            {
                m_SwitchGoods = e.InsertGoodsItems[0].CodeID;
            }
        }

        //导入指标单元
        private object GetImportPathResearchUnitObject(string path)
        {
            // Reads a unit file with root "ResearchUnit". Files that carry only OldName have their
            // names rebuilt from it. Returns null when the file could not be read.
            var importobj = BriviVik.Common.XmlSerialize.Deserialize<ResearchUnitModel>(path, "ResearchUnit", true);
            if (importobj != null)
            {
                if (string.IsNullOrEmpty(importobj.UnitName) && !string.IsNullOrEmpty(importobj.OldName))
                {
                    importobj.ResetNamesWithFileNameAndOldGroup(importobj.OldName);
                }
            }
            return importobj;
        }

        //导入交易单元
        public void ImportTradeUnit(TradeUnitModel unit)
        {
            // Public entry used by ImportUnits and by DataOptimize on another instance. The
            // incoming unit's UnitName is replaced with the service-supplied name, then the
            // service converts the trade unit into a research unit.
            unit.UnitName = this.ResearchService.NewUnitNameWithGroup(StrategyResearchModel, unit.GroupName, unit.UnitName);
            AddImportedUnit(ResearchService.GetUnitByTradeUnit(StrategyResearchModel, unit));
        }

        /// <summary>
        /// Registers the unit with the model through LoadUnit, refreshes range text on the unit row
        /// and its goods rows, appends the row, and marks the workspace dirty.
        /// </summary>
        private void AddImportedUnit(ResearchUnitModel tr)
        {
            ResearchTreeUnitModel ru = new ResearchTreeUnitModel(ResearchService.LoadUnit(StrategyResearchModel, tr));
            ru.RefreshRangeShowValues(false);
            foreach (var good in ru.Goods)
            {
                good.RefreshRangeShowValues(false);
            }
            ResearchUnits.Add(ru);
            WorkspaceIsChanged = true;

        }

        /// <summary>
        /// 导入单元: bResearchUnit 时读研究单元文件(*.spf), 否则读策略单元文件(*.xml)并转为研究单元; 可统一改组名, 重名的自动改名.
        /// </summary>
        private void ImportUnits(bool bResearchUnit)
        {
            // Import dialog; the reader and file filter below depend on the file type.
            var uc = new ImportRenameUC();
            var viewModel = uc.ViewModel;
            if (bResearchUnit)
                viewModel.Init(GetImportPathResearchUnitObject, "单元文件(*.spf)|*.spf");
            else
                viewModel.Init(path => BriviVik.Common.XmlSerialize.Deserialize<TradeUnitModel>(path, "TradeUnit", true), "策略单元文件(*.xml)|*.xml");
            // Returning false keeps the import dialog open.
            uc.CheckOkFunc = () =>
            {
                if (viewModel.DtUnits.Count < 1)
                {
                    MessageBoxService.ShowMessage("请选择要导入的单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                    return false;
                }
                if (viewModel.EnableFix && !NormalCommon.IsValidCode(viewModel.FixStr, false))
                {
                    MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Warning);
                    return false;
                }
                return true;
            };
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions("导入单元文件", uc.Size)) != DialogResult.OK)
            {
                return;
            }
            // Each chosen file is imported in turn.
            foreach (var item in viewModel.DtUnits.Values)
            {
                // Both ResearchUnitModel and TradeUnitModel are cast to UnitNameBaseModel, so the
                // group override applies to both.
                if (viewModel.EnableFix)
                    ((UnitNameBaseModel)item).GroupName = viewModel.FixStr;
                // Trade units go through conversion; research units are renamed and loaded
                // directly.
                if (item is TradeUnitModel tradeUnit)
                {
                    ImportTradeUnit(tradeUnit);
                    continue;
                }
                var unit = (ResearchUnitModel)item;
                // The service supplies the unit name used within the group.
                unit.UnitName = this.ResearchService.NewUnitNameWithGroup(StrategyResearchModel, unit.GroupName, unit.UnitName);
                AddImportedUnit(unit);
            }
        }

        private void ExportUnits(bool bResearchUnit)
        {
            // Distinct selected units.
            var units = ReadSelectedResearchUnits();
            if (units.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            // Several units: directory-based export with an optional group override and overwrite
            // prompts. A single unit uses a save-file dialog.
            if (units.Count > 1)
            {
                ExportRenameUC rename = new ExportRenameUC();
                var vm = rename.ViewModel;
                vm.Init(units[0], bResearchUnit ? "*.spf" : "*.xml", bResearchUnit ? "单元文件(*.spf)|*.spf" : "策略单元文件(*.xml)|*.xml");
                // Validates the target directory and, when group override is on, the group name.
                rename.CheckOkFunc = () =>
                {
                    if (string.IsNullOrEmpty(vm.PathStr))
                    {
                        this.MessageBoxService.ShowMessage("请设置导出目录！", "提示", MessageButton.OK, MessageIcon.Warning);
                        return false;
                    }

                    if (vm.EnableFix)
                    {
                        if (string.IsNullOrEmpty(vm.FixStr))
                        {
                            this.MessageBoxService.ShowMessage("请输入组名！", "提示", MessageButton.OK, MessageIcon.Warning);
                            return false;
                        }
                        if (!NormalCommon.IsValidCode(vm.FixStr, false))
                        {
                            this.MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Warning);
                            return false;
                        }
                    }
                    return true;
                };
                // The validation callback is cleared once the dialog closes.
                var dialogResult = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(rename, new FormOptions("批量导出命名", rename.Size, true, null));
                rename.CheckOkFunc = null;
                if (dialogResult != DialogResult.OK)
                {
                    return;
                }
                var path = vm.PathStr;
                try
                {
                    // Errors from creating the directory are ignored. A missing directory then
                    // makes the saves fail, and that failure is logged.
                    Directory.CreateDirectory(path);
                }
                catch { }
                // The overwrite answer carries over between files. AllYes stops further prompts,
                // AllNo skips every existing file, No skips one file, and Cancel ends the whole
                // export.
                ECoverPromptResult result = ECoverPromptResult.Cancel;
                string fileName = string.Empty;
                string oldGroup = string.Empty;
                try
                {
                    foreach (var unit in units)
                    {
                        // With a group override the exported file name uses the new group.
                        if (vm.EnableFix)
                        {
                            fileName = unit.GetFileNameWithNewGroup(vm.FixStr);
                        }
                        else
                        {
                            fileName = unit.FileName;
                        }
                        // The file path is the directory plus the file name with spf or xml.
                        var filePath = System.IO.Path.Combine(path, string.Format("{0}.{1}", fileName, bResearchUnit ? "spf" : "xml"));
                        // A prompt is shown only for files that already exist, and only until
                        // AllYes is chosen.
                        if (File.Exists(filePath) && result != ECoverPromptResult.AllYes)
                        {
                            if (result == ECoverPromptResult.AllNo)
                            {
                                continue;
                            }
                            var promptUC = new CoverPromptUC();
                            var promptVM = promptUC.ViewModel;
                            promptVM.Init("覆盖单元", string.Format("单元文件[{0}]已经存在, 是否覆盖同名文件?", fileName), true);
                            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(promptUC, new FormOptions(promptVM.FixStr, promptUC.Size, true, null));

                            result = promptVM.Result;
                            if (result == ECoverPromptResult.Cancel)
                            {
                                return;
                            }
                            if (result == ECoverPromptResult.No || result == ECoverPromptResult.AllNo)
                            {
                                continue;
                            }
                        }

                        if (vm.EnableFix)
                        {
                            // The group is swapped on the live unit for the save and put back
                            // afterwards.
                            oldGroup = unit.GroupName;
                            unit.GroupName = vm.FixStr;
                            if (bResearchUnit)
                            {
                                ResearchService.SaveUnit(StrategyResearchModel, unit, filePath);
                            }
                            else
                            {
                                ResearchService.SaveAsTradeUnit(StrategyResearchModel, unit, filePath);
                            }
                            unit.GroupName = oldGroup;
                        }
                        else
                        {

                            if (bResearchUnit)
                            {
                                ResearchService.SaveUnit(StrategyResearchModel, unit, filePath);
                            }
                            else
                            {
                                ResearchService.SaveAsTradeUnit(StrategyResearchModel, unit, filePath);
                            }
                        }

                    }

                }
                catch (Exception ex)
                {
                    // An error aborts the remaining files and is logged.
                    Logger.Error("导出策略单元出错", ex);
                }
            }
            else
            {
                var unit = units.First();
                // The save dialog starts with the unit's file name in the last workspace folder.
                var fd = new System.Windows.Forms.SaveFileDialog();
                fd.FileName = unit.FileName;
                fd.Filter = bResearchUnit ? "单元文件(*.spf)|*.spf" : "策略单元文件(*.xml)|*.xml";
                fd.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
                fd.Title = bResearchUnit ? "导出单元" : "导出策略单元";
                if (fd.ShowDialog() != DialogResult.OK)
                    return;
                // The chosen folder is remembered for the next export.
                DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(fd.FileName);
                try
                {

                    if (bResearchUnit)
                    {
                        ResearchService.SaveUnit(StrategyResearchModel, unit, fd.FileName);
                    }
                    else
                    {
                        ResearchService.SaveAsTradeUnit(StrategyResearchModel, unit, fd.FileName);
                    }

                }
                catch (Exception ex)
                {
                    Logger.Error("导出策略单元出错", ex);
                }
            }
        }
        /// <summary>导出单元对话框的状态, 对话框打开期间其他处理也可读取</summary>
        private ImportRenameViewModel globeImportRenameVM;

        /// <summary>
        /// 在后台线程执行 action, 期间以单元进度显示 caption, 完成后进度置满.
        /// </summary>
        private async Task ShowProcessWindow(string caption, Action action, object owner)
        {
            // The same info object is pushed twice. If the second push is dropped, the reader
            // still sees Current 1 the next time it dequeues it.
            var info = new TradeUnitProgressInfo { ProcName = caption, Current = 0, Total = 1 };
            PushProgressInfo(info);
            await Task.Run(action);
            info.Current = 1;
            PushProgressInfo(info);
        }

        public async Task ExportParamUnits()
        {
            // Exports the selected units to .sng files. A rename view model is built over the
            // units, keyed by file name, and the rename dialog can derive each file name from
            // parameter text. The files are written to the chosen directory on a background
            // thread.
            ImportRenameViewModel importRenameViewModel = new ImportRenameViewModel();
            var dicts = new Dictionary<string, object>();
            ResearchTreeUnitModel tru;
            var allUnits = ReadSelectedResearchUnits();
            if (allUnits.Count <= 0)
            {
                MessageBoxService.ShowMessage("未选择导出的单元", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            foreach (var u in allUnits)
            {
                tru = new ResearchTreeUnitModel(u);
                // Keyed by file name; Dictionary.Add throws if two selected units share a file
                // name.
                dicts.Add(tru.DataObject.FileName, tru);
            }
            // The reader tries root "ResearchTreeUnitModel" first, then "ResearchUnit".
            importRenameViewModel.FilterReadCode = (p) =>
            {
                object importobj = BriviVik.Common.XmlSerialize.Deserialize<ResearchTreeUnitModel>(p, "ResearchTreeUnitModel");
                if (importobj == null)
                    importobj = BriviVik.Common.XmlSerialize.Deserialize<ResearchUnitModel>(p, "ResearchUnit");
                return importobj;
            };
            importRenameViewModel.Init(dicts, "*.sng", "单元文件(*.sng)|*.sng");
            string[] oldCode;
            // When a filter reader exists, the FilterRegEx characters become single-character
            // strings, and ParamText is compared against them.
            if (importRenameViewModel.FilterReadAction != null)
            {
                oldCode = importRenameViewModel.FilterRegEx.ToCharArray().Select(p => p.ToString()).ToArray();
            }
            else
            {
                oldCode = new string[0];
            }

            var uc = new ImportRenameUC();
            // Validates the selection and group name, then rebuilds DtUnits keyed by the new file
            // names. Duplicate target names are listed in a notice.
            uc.CheckOkFunc = () =>
            {
                if (importRenameViewModel.DtUnits.Count < 1)
                {
                    MessageBoxService.ShowMessage("请选择要导入的单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                    return false;
                }
                if (importRenameViewModel.EnableFix)
                {
                    if (string.IsNullOrEmpty(importRenameViewModel.FixStr))
                    {
                        MessageBoxService.ShowMessage("请输入组名！", "提示", MessageButton.OK, MessageIcon.Warning);
                        return false;
                    }
                    if (!NormalCommon.IsValidCode(importRenameViewModel.FixStr, false))
                    {
                        MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Warning);
                        return false;
                    }
                }

                var deupNames = new List<string>();
                Dictionary<string, object> htNewUnits = new Dictionary<string, object>();
                foreach (var item in importRenameViewModel.DtUnits)
                {
                    var unit = (UnitNameBaseModel)item.Value;
                    var newFileName = importRenameViewModel.EnableFix ? unit.GetFileNameWithNewGroup(importRenameViewModel.FixStr) : item.Key;

                    if (htNewUnits.ContainsKey(newFileName))
                    {
                        htNewUnits[newFileName] = unit;
                        deupNames.Add(newFileName);
                    }
                    else
                    {
                        htNewUnits.Add(newFileName, unit);
                    }
                }

                if (deupNames.Count > 0)
                {
                    var dr = MessageBoxService.ShowMessage(string.Format("选择导出单元中存在同名:[{0}], 只导出第一个同名单元文件。", string.Join(",", deupNames)), "提示", MessageButton.OK);
                }
                importRenameViewModel.DtUnits = htNewUnits;
                return true;
            };
            // Builds the new file name shown in the dialog. Without a filter reader it inserts
            // FixStr at FixPosition. With one, it joins the reader's output with a parameter
            // suffix.
            uc.Modifycodes = (p) =>
            {
                if (importRenameViewModel.FilterReadAction == null)
                {
                    return CyvaNix.Common.NormalCommon.SubFileName(p, importRenameViewModel.FixStr, importRenameViewModel.FixPosition);
                }
                else
                {
                    string defapparam = string.Empty;
                    try
                    {
                        // If ParamText is one of the FilterRegEx characters, the suffix comes from
                        // the file name through SettingParamHelper, or from FilterParam when the
                        // name has none. Otherwise ParamText is used directly, and any exception
                        // falls back to FilterParam.
                        if (oldCode.Contains(importRenameViewModel.ParamText))
                        {
                            defapparam = CyvaNix.Common.NormalCommon.GetFileNameSuffix(p);
                            if (!string.IsNullOrWhiteSpace(defapparam))
                                defapparam = SettingParamHelper.Instance.GetParamModelFromString(defapparam, false);
                            else
                                defapparam = importRenameViewModel.FilterParam;
                        }
                        else
                        {
                            defapparam = importRenameViewModel.ParamText;
                        }
                    }
                    catch { defapparam = importRenameViewModel.FilterParam; }
                    return CyvaNix.Common.NormalCommon.SubFileName(p, importRenameViewModel.FilterReadAction(p) + defapparam, importRenameViewModel.FixPosition);
                }
            };
            globeImportRenameVM = importRenameViewModel;
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions("导出单元文件", uc.Size)) != DialogResult.OK)
            {
                return;
            }
            string path = importRenameViewModel.PathStr;
            if (string.IsNullOrEmpty(path))
            {
                MessageBoxService.ShowMessage("未选择导出目录", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            // Creates a missing directory; failure aborts with a message.
            if (!System.IO.Directory.Exists(path))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(path);
                }
                catch (Exception)
                {
                    MessageBoxService.ShowMessage("导出目录不存在", "提示", MessageButton.OK, MessageIcon.Warning);
                    return;
                }
            }

            // Each entry's value is a CSettingParamModel whose BackObj is the tree row. The live
            // unit's names are reset from ResultString and the unit is saved to the directory.
            await ShowProcessWindow("正在导出文件，请稍等......", () =>
                      {
                          foreach (var item in importRenameViewModel.DtUnits)
                          {
                              var paramModel = item.Value as ZenleTec.Modules.Entities.Rpt.CSettingParamModel;
                              var unitData = ((ResearchTreeUnitModel)paramModel.BackObj).DataObject;
                              var dataFileName = CyvaNix.Common.NormalCommon.SubFileName(unitData.FileName, paramModel.ResultString, importRenameViewModel.FixPosition);
                              unitData.ResetNamesWithFileNameAndOldGroup(dataFileName);
                              ResearchService.SaveUnit(StrategyResearchModel, unitData, path);
                          }
                      }, null);
        }

        /// <summary>
        /// Scans the layers in order and returns the first parameter with that name, under the
        /// first strategy setting with that name in a layer, that has stepping enabled. Returns
        /// null if none.
        /// </summary>
        internal static COptimizeParameter FindEnabledOptimizeParameter(string strategy, string param, List<OptimizeLayer> layers)
        {
            foreach (var item in layers)
            {
                // Only the first strategy setting with that name in each layer is checked.
                var settig = item.StrategyArgSettings.FirstOrDefault(c => c.StrategyName == strategy);
                if (settig != null)
                {
                    var arg = settig.OptimizeParameters.FirstOrDefault(c => c.Name == param);
                    if (arg != null && arg.EnabledStep)
                    {
                        return arg;
                    }
                }
            }

            return null;
        }
    

        #region DataOptimize

        /// <summary>
        /// Exports the top N results of each selected finished unit as new trade units. They are
        /// imported into an open or new research view, or written as XML to a directory. Each
        /// unit's group name carries the optimised values.
        /// </summary>
        public async Task DataOptimize()
        {
            List<zenletec.ResearchUnitModel> units = ReadSelectedResearchUnits().Where(c => c.IsFinished).ToList();
            if (units.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择已完成的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var service = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IModuleService>();
            // Open research views are listed per space. Extra views under one key are numbered, so
            // key "W" with three views gives "W", "W_2", "W_3".
            var views = service.GetDTSpaceModuleList<StrategyResearchView>();
            List<PortfolioReportSelectInfo> infos = new List<PortfolioReportSelectInfo>();
            foreach (var kv in views)
            {
                int i = 0;
                foreach (var view in kv.Value)
                {
                    infos.Add(new PortfolioReportSelectInfo
                    {
                        Info = view,
                        Name = i > 0 ? string.Format("{0}_{1}", kv.Key, i + 1) : kv.Key,
                    });
                    i++;
                }
            }

            var ucSelectView = new StrategyResearchSelectUC();
            ucSelectView.Init(infos);
            if (service.DialogUserControl(ucSelectView, new FormOptions("导出结果中前N个最优单元", ucSelectView.Size, true, null)) != System.Windows.Forms.DialogResult.OK)
                return;

            //判断结果view
            var viewInfo = ucSelectView.ResultInfo;
            // A new view is requested: the page opens, a message adds the pane, and
            // SysGlobals.CurrentModule is taken as the target.
            if (viewInfo == null && ucSelectView.IsNew)
            {
                AppHelper.CMainForm?.OpenPage(ModuleItemConstant.CustomPage, false, false);
                Messenger.Default.Send(ModuleItemConstant.StrategyResearchView, CyvaNix.Common.MessageIDs.AddModulePane);
                viewInfo = new PortfolioReportSelectInfo
                {
                    Info = SysGlobals.CurrentModule,
                    Name = "新建策略研究",
                };
            }
            var resultView = viewInfo?.Info as StrategyResearchView;
            // Either a view or a result directory is required.
            if (resultView == null && string.IsNullOrEmpty(ucSelectView.ResultDir))
            {
                return;
            }

            int limitCount = ucSelectView.Num;
            string resultDir = ucSelectView.ResultDir;
            StrategyResearchDataViewModel viewModel = null;
            // The summary names the directory, or the view's name when a view is the target.
            string txtViewTitle = resultDir;
            if (resultView != null)
            {
                resultView.FindForm()?.Activate();
                resultView.Focus();
                viewModel = resultView.ViewModel.DataViewModel;
                txtViewTitle = viewInfo.Name;
            }

            List<string> errors = new List<string>();
            int success = 0;
            try
            {
                var tacticManager = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ZenleTec.Modules.Interfaces.Tactic.ITacticManagerService>();
                List<torsafen.NativeStrategyArgParam[]> lsReportParams = null;
                // Each unit is processed in turn.
                foreach (var unit in units)
                {
                    // The converted trade unit is reused and renamed for every exported result of
                    // this unit.
                    var tradeUnit = unit.ConvertToTradeUnit(true);
                    List<ZenleTec.Modules.Entities.Tactic.COptimizeParameter> olist = new List<ZenleTec.Modules.Entities.Tactic.COptimizeParameter>();
                    foreach (var strategy in tradeUnit.Formulars)
                    {
                        // The tactic manager's current strategy replaces the stored master when it
                        // is found.
                        var strategyReal = tacticManager.GetStrategy(strategy.Code, true, strategy.TacticSetting.Master.Author);
                        if (strategyReal != null)
                            strategy.TacticSetting.Master = strategyReal;
                        foreach (var param in strategy.TacticSetting.Parameters)
                        {
                            // Only numeric parameters with stepping enabled in some layer are
                            // tracked.
                            if (ZenleTec.Modules.Entities.Tactic.COptimizeParameter.IsNumricType(param.DataType))
                            {
                                var op = FindEnabledOptimizeParameter(strategy.Code, param.Name, unit.OptimizeSetting.OptimizeLayers);
                                if (op != null)
                                    olist.Add(op);
                            }
                        }
                    }
                    // Units without such parameters are skipped silently.
                    if (olist.Count == 0) continue;
                    string orginalGroupName = tradeUnit.GroupName;
                    List<string> results = new List<string>(olist.Count);//记录当前单元各个策略的优化值，最后放到组名里
                    // The summary query runs on the thread pool and fills lsReportParams through
                    // its out parameter.
                    var task = Task.Run(() =>
                    {
                        return ResearchService.GetSummaryParams(StrategyResearchModel, unit, limitCount, out lsReportParams);
                    });
                    var ret = await task;
                    // A failure note is collected and the unit skipped.
                    if (!ret.Succcess)
                    {
                        errors.Add(ret.note);
                        continue;
                    }
                    // At most limitCount results are exported per unit, fewer if the query returned
                    // fewer.
                    for (int i = 0; i < Math.Min(lsReportParams.Count, limitCount); i++)
                    {
                        // Results are taken in the order the service returned them.
                        var lstParams = lsReportParams[i];//第i个优化结果
                        results.Clear();//每进入循环一次都要清空，最后将这里面的结果加到组名后面
                        //根据优化结果给新生成单元的策略参数赋值
                        foreach (var strategy in tradeUnit.Formulars)
                        {
                            // Strategies are matched by name, and their parameters by name as
                            // well.
                            var findStrategy = lstParams.FirstOrDefault(c => c.strategy_name == strategy.Code);//找到匹配的策略
                            if (findStrategy != null)
                            {
                                var findParams = olist.Where(c => c.StrategyName == strategy.Code);//找到该策略可优化的参数
                                if (findParams.Count() != 0)
                                {
                                    var setParams = findParams.Select(c => findStrategy.@params.FirstOrDefault(d => d.strName == c.Name));//找到匹配的参数
                                    // The matched values are written into the trade unit's tactic
                                    // settings.
                                    BriviVik.Modules.Common.ClientHelper.ApplyNativeArgToParams(setParams, strategy.TacticSetting);//赋值
                                    foreach (var p in setParams)
                                    {
                                        // Each applied value is also collected for the group name.
                                        results.Add(p.defaultValue);
                                    }
                                }
                            }
                        }
                        // For example, group "G" with values 5 and 20 becomes "G(5,20)". With no
                        // values the original group is kept.
                        tradeUnit.GroupName = results.Count == 0 ? orginalGroupName : string.Concat(orginalGroupName, "(", string.Join(",", results), ")");
                        // The same tradeUnit object is renamed and reused for every result, so each
                        // import or file write happens before the next result changes it.
                        if (viewModel != null)
                        {
                            // Imports into the target view as a new unit.
                            viewModel.ImportTradeUnit(tradeUnit);
                        }
                        else
                        {
                            // Otherwise the unit is written to the result directory as XML named
                            // after its file name.
                            XmlSerialize.Serializer<ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel>(tradeUnit, System.IO.Path.Combine(resultDir, tradeUnit.FileName + ".xml"), true);
                        }

                        // Counts each exported result.
                        success++;
                    }
                    tradeUnit = null;
                    olist = null;
                    orginalGroupName = null;
                    results = null;
                }
            }
            catch (Exception exp)
            {
                // An exception ends the export. Results already exported are still reported.
                CyvaNix.Log.Logger.Error("导出策略单元出错", exp);
            }

            // Reports successes and errors together. Nothing is shown when there are neither.
            string outputSuccess = success > 0 ? string.Format("成功导出{0}个策略单元到{1}", success, txtViewTitle) : string.Empty;
            string outputFail = errors.Count > 0 ? "出错信息：" + string.Join(";", errors) : string.Empty;
            if (!string.IsNullOrEmpty(outputSuccess) || !string.IsNullOrEmpty(outputFail))
            {
                CyvaNix.Common.ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                    string.IsNullOrEmpty(outputSuccess) ? outputFail : outputSuccess + " " + outputFail);
            }
        }
        #endregion
    
    }
}
