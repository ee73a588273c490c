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

namespace BriviVik.Modules.TradeUnit.Views
{
    [Export(typeof(StrategyResearchDataViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class StrategyResearchDataViewModel : BaseDocumentGangedViewModel
    {


        private IGoodsSettingService m_GoodsService = null;
        private ResearchUnitModel m_CopyUnit;
        private GoodsKey m_SwitchGoods;

        [ImportingConstructor]
        public StrategyResearchDataViewModel(IGoodsSettingService service)
        {
            this.SetExpandImage(false);

            this.m_GoodsService = service;
            this.ResearchUnits = new ObservableCollection<ResearchTreeUnitModel>();
            this.SelectedResearchUnits = new ObservableCollection<ResearchTreeGoodsModel>();

            InitCommands();
        }

        private ResearchUnitArgOptCopyViewModel CreateCopyViewModel(ResearchUnitModel unit)
        {
            return CreateCopyViewModel(unit, unit.ReportCalcSetting, unit.OptimizeSetting);
        }

        private ResearchUnitArgOptCopyViewModel CreateCopyViewModel(ResearchUnitModel unit, ReportCalcSetting reportCalcSetting, COptimizeSetting optimizeSetting)
        {
            // Other units offered as copy sources must be changeable and already have at least one
            // optimisation layer; the unit itself is excluded by reference.
            var otherSettings = this.StrategyResearchModel.Units
                .Where(x => !ReferenceEquals(unit, x) && x.EnableChange && x.OptimizeSetting.OptimizeLayers.Count > 0)
                .Select(x => Tuple.Create(x.OptimizeSetting, new COptimizeRptArgsIDNamePair { strName = x.ShowName, taskObj = x }))
                .ToArray();

            return new ResearchUnitArgOptCopyViewModel(unit.OptimizeViewInfo.TaskName, reportCalcSetting, optimizeSetting, otherSettings);
        }

        private void FillBackSetting(ResearchUnitArgOptCopyViewModel vm)
        {
            foreach (COptimizeRptArgsIDNamePair pair in vm.SelectedTasks)
            {
                var unit = pair.taskObj as ResearchUnitModel;
                // Targets that are not research units, or that cannot be changed, are skipped
                // without notice.
                if (unit != null && unit.EnableChange)
                {
                    // The settings are copied first and the copies are filled, so a unit keeps its
                    // own settings objects until SetArgOptSettings replaces them.
                    var optimizeSetting = new COptimizeSetting(unit.OptimizeSetting);
                    var reportCalcSetting = new ReportCalcSetting(unit.ReportCalcSetting);
                    vm.FillBackSetting(optimizeSetting, reportCalcSetting);

                    this.ResearchService.SetArgOptSettings(this.StrategyResearchModel, unit, optimizeSetting, reportCalcSetting, true);
                    // Only the last optimisation layer is applied to the unit's tactics;
                    // LastOrDefault gives null when no layers are left.
                    ClientHelper.ApplyLayerToTactics(optimizeSetting.OptimizeLayers.LastOrDefault(), unit.Tactics);
                }
            }
            // Set even when no target was selected or all were skipped.
            this.StrategyResearchModel.WorkspaceIsChanged = true;
        }

        internal ConcurrentQueue<TradeUnitProgressInfo> UnitsProgressQueue { get; private set; } = new ConcurrentQueue<TradeUnitProgressInfo>();
        /// <summary>
        /// Default split of 12 per period with 3 repeats.
        /// </summary>
        private TradeUnitSplitInfo tradeUnitSplitInfo = new TradeUnitSplitInfo { Period = 12, Repeat = 3 };

        public void Init(IStrategyResearchService service, StrategyResearchModel model)
        {
            ResearchService = service;
            StrategyResearchModel = model;

            foreach (var unit in model.Units)
            {
                // Wraps the model's existing units only; nothing is loaded from storage here,
                // unlike LoadResearchUnits.
                this.ResearchUnits.Add(new ResearchTreeUnitModel(unit));
            }
        }

        public override bool Close()
        {
            if (this.IsCreatingUnits)
            {
                this.IsCancelLoading = true;
                // Blocks the closing thread until the background creation or loading clears
                // IsCreatingUnits; the loops check IsCancelLoading between units, so this wait
                // lasts at most one unit's work. Clearing the service and model below before that
                // would leave the worker using nulls.
                SpinWait.SpinUntil(() => !IsCreatingUnits);
            }

            ResearchService = null;
            StrategyResearchModel = null;
            foreach (var a in this.ResearchUnits)
            {
                a.ClearData();
            }
            this.ResearchUnits.Clear();
            this.SelectedResearchUnits.Clear();

            this.SyncKLineAction = null;

            return true;
        }

        public void LoadResearchUnits(StrategyResearchModel ResearchUnitModel)
        {
            var progress = new TradeUnitProgressInfo()
            {
                ProcName = "正在加载策略单元",
                Current = 0,
                Times = 1,
                Total = ResearchUnitModel.Units.Count
            };
            try
            {
                this.IsCreatingUnits = true;
                this.PushProgressInfo(progress);

                // Both lists are emptied before reloading; the loop refills them from the passed
                // model, so an exception partway leaves only the units loaded so far.
                this.StrategyResearchModel.Units.Clear();
                this.ResearchUnits.Clear();

                foreach (var unit in ResearchUnitModel.Units)
                {
                    if (this.IsCancelLoading)
                        break;

                    var tUnit = this.ResearchService.LoadUnit(this.StrategyResearchModel, unit);

                    // Checked again after LoadUnit because that call can be slow; a cancel raised
                    // during it stops the unit from being added to a tree that Close is clearing.
                    if (this.IsCancelLoading)
                        break;

                    this.ResearchUnits.Add(new ResearchTreeUnitModel(tUnit));

                    progress.Current++;
                    this.PushProgressInfo(progress);
                }
            }
            catch (Exception e)
            {
                Logger.Error("StrategyResearchDataViewModel.LoadResearchUnits 发生异常:", e);
            }
            finally
            {
                // Cleared in finally so Close and BatchNewResearchUnit are never left waiting or
                // refusing after a failed load.
                this.IsCreatingUnits = false;
                // Forces the count to its total even after cancellation or an exception, so the
                // last pushed update always reads as finished. With 5 units and Times 1, Current
                // ends at 5 whether or not all 5 loaded.
                progress.Current = ResearchUnitModel.Units.Count * progress.Times;
                this.PushProgressInfo(progress);
            }

        }

        public bool IsCancelLoading { get; set; } = false;

        public void ResetUnitsSort(List<ResearchTreeUnitModel> lsUnits)
        {
            // Marked changed before the service call, so the workspace counts as modified even if
            // the reorder throws.
            this.WorkspaceIsChanged = true;
            // The service gets the new order first; the tree collection is then rebuilt from the
            // same list so both keep one order.
            this.ResearchService.ResetUnitsSort(this.StrategyResearchModel, lsUnits.Select(c => c.DataObject).ToList());
            this.ResearchUnits.Clear();
            foreach (var a in lsUnits)
                this.ResearchUnits.Add(a);
        }

        public Action<List<ResearchUnitModel>> SyncKLineAction { get; set; } = null;

        private void PushProgressInfo(TradeUnitProgressInfo tradeUnitProgressInfo)
        {
            // Only enqueues while fewer than 2 items are waiting, so a slow consumer sees at most
            // two pending updates and the rest are dropped instead of piling up. Loaders push the
            // same progress object again and again, so a dropped push loses nothing more than one
            // intermediate count.
            if (this.UnitsProgressQueue.Count < 2)
                this.UnitsProgressQueue.Enqueue(tradeUnitProgressInfo);
        }

        internal TradeUnitProgressInfo PopProgressInfo()
        {
            if (this.UnitsProgressQueue.TryDequeue(out TradeUnitProgressInfo info))
            {
                return info;
            }
            return null;
        }

        public IStrategyResearchService ResearchService { get; private set; } = null;
        public StrategyResearchModel StrategyResearchModel { get; private set; } = null;
        /// <summary>
        /// Passes straight through to the model, so it throws once Close has set
        /// StrategyResearchModel to null.
        /// </summary>
        public bool WorkspaceIsChanged { get => this.StrategyResearchModel.WorkspaceIsChanged; set => this.StrategyResearchModel.WorkspaceIsChanged = value; }
        public ObservableCollection<ResearchTreeUnitModel> ResearchUnits { get; } = null;

        public bool IsCreatingUnits { get; set; } = false;

        public ResearchTreeGoodsModel CurrentResearchUnit
        {
            get { return GetProperty(() => CurrentResearchUnit); }
            set { SetProperty(() => CurrentResearchUnit, value); }
        }
        public ObservableCollection<ResearchTreeGoodsModel> SelectedResearchUnits { get; private set; }

        public string ExpandImage
        {
            get { return GetProperty(() => ExpandImage); }
            set
            {
                SetProperty(() => ExpandImage, value);
            }
        }
        public bool IsSorting
        {
            get { return GetProperty(() => IsSorting); }
            set
            {
                SetProperty(() => IsSorting, value);
                // The move commands' CanExecute depends on sorting mode, so the buttons have to be
                // re-queried every time it changes.
                MoveUpTaskCommand.RaiseCanExecuteChanged();
                MoveDownTaskCommand.RaiseCanExecuteChanged();
                MoveTopTaskCommand.RaiseCanExecuteChanged();
                MoveBottomTaskCommand.RaiseCanExecuteChanged();
            }
        }
        #region 生成命令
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

        public DelegateCommand<object> AddToCustCommand { get; set; }

        private AddToCustQuoteViewModel addToCustQuoteViewModel = new AddToCustQuoteViewModel();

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
            MoveUpTaskCommand = new DelegateCommand(MoveUpTask_Executed, MoveTask_CanExecuted);
            MoveDownTaskCommand = new DelegateCommand(MoveDownTask_Executed, MoveTask_CanExecuted);
            MoveTopTaskCommand = new DelegateCommand(MoveTopTask_Executed, MoveTask_CanExecuted);
            MoveBottomTaskCommand = new DelegateCommand(MoveBottomTask_Executed, MoveTask_CanExecuted);
            this.AddToCustCommand = new DelegateCommand<object>(AddToCust_Executed);
        }


        private void BatchNewResearchUnit_Executed()
        {
            // Refused while a load or another batch creation runs, because both share
            // IsCreatingUnits and the progress queue.
            if (IsCreatingUnits)
            {
                this.MessageBoxService.ShowMessage("正在创建或加载策略单元，请稍后操作！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var lsAllFileNames = ResearchService.GetAllUnitFileNames(StrategyResearchModel);
            var sPrompt = EBatchNewUnitPromptResult.AutoRename;
            var uc = new CreateTradeUnitUC();
            var _ViewModel = uc.ViewModel;

            _ViewModel.Reset(true, true);
            _ViewModel.OkAction = (x) =>
            {
                // The group prefix is only validated when formulas are not being added, and an
                // empty prefix is accepted.
                if (!_ViewModel.EnableAddFormula && !string.IsNullOrEmpty(_ViewModel.StrPreFix) && !NormalCommon.IsValidCode(_ViewModel.StrPreFix, false))
                {
                    this.MessageBoxService.ShowMessage("单元组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                    x.Cancel = true;
                    return;
                }

                // Unlike the check above, this one does not return, so the name-collision prompt
                // below still runs; x.Cancel stays set either way and keeps the dialog open.
                if (_ViewModel.EnableAddFormula && _ViewModel.TacticsOnCreateUnitViewModel.Tactics.Count < 1)
                {
                    this.MessageBoxService.ShowMessage("选择添加公式后，请最少添加一个公式", "提示", MessageButton.OK, MessageIcon.Information);
                    x.Cancel = true;
                }

                // Reset on every OK press, so a prompt answer from an earlier, cancelled attempt
                // is not carried into the create call.
                sPrompt = EBatchNewUnitPromptResult.AutoRename;
                // The duplicate-name prompt only runs when a new name collides with an existing
                // unit file; its answer is passed on to InternalCreate to decide how the names are
                // handled.
                if (_ViewModel.IsBatchNewUnitHaveSameName(lsAllFileNames))
                {
                    sPrompt = uc.GetPromptResult();

                    if (sPrompt == EBatchNewUnitPromptResult.Change)
                    {
                        x.Cancel = true;
                    }
                }
            };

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
            var sret = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, formOption);
            if (sret != System.Windows.Forms.DialogResult.OK)
                return;

            // Read on the UI thread before Task.Run, so the background work gets a snapshot of the
            // existing tree units rather than touching the UI collections itself.
            var htAllNameUnits = this.ReadAllResearchDtTreeUnits();

            // Set on the UI thread before the task starts, so a second click or a Close that
            // arrives before the task runs already sees creation in progress.
            this.IsCreatingUnits = true;
            Task.Run(() =>
            {
                try
                {
                    InternalCreate(_ViewModel, htAllNameUnits, sPrompt);
                }
                catch (Exception ex1)
                {
                    Logger.Error("StrategyResearchDataViewModel.BatchNewResearchUnit_Executed 发生异常:", ex1);
                }
                finally
                {
                    // In finally so the workspace is marked changed even when creation throws
                    // partway and some units were already created.
                    this.WorkspaceIsChanged = true;

                    // Cleared before the final push, so a poller that reads the completed progress
                    // finds creation already ended.
                    this.IsCreatingUnits = false;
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
    }
}
