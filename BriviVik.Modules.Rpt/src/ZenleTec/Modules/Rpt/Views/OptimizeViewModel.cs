/*
 * A view model for the dialog that edits the settings of one parameter-optimization task. One of
 * the Init overloads must run first. Each one builds OptimizeOptions and CalcSetting, either from
 * the global defaults for a trade unit or tactic group, or from a saved COptimizeSetting. Each
 * also fills OptimizeLayers and, through SelectedOptimizeLayer, the flat Parameters list. The
 * layer commands keep OptimizeLayers and OptimizeOptions.OptimizeLayers in step. OK, Run and
 * PushTask validate and write the edits back through SaveOptimizationOptions, record the outcome
 * in eOptimizeViewResult, store the options as the global default, and close. Every Init clears
 * BatchApplyAction, so the host must assign it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Rpt;
using ZenleTec.Services;
using ZenleTec.Services.Model.Authen;
using UserControl = System.Windows.Forms.UserControl;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// NonShared gives each MEF import a fresh instance, so the layers, template and result below
    /// belong to one dialog only.
    /// </summary>
    [Export(typeof(OptimizeViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class OptimizeViewModel : LanroVik.TBViewModel, IDocumentContent
    {
        #region 属性

        /// <summary>
        /// Called by CloseView after any DocumentOwner has been closed, for hosts that show this
        /// view in a form.
        /// </summary>
        public Action CloseFormAction { get; set; }

        /// <summary>
        /// Receives the index of the layer the view should select: 0 after Init or
        /// UpdateOptimizeSetting, and the last index after a layer is added or deleted.
        /// </summary>
        public Action<int> SelectLayerAction { get; set; }

        public bool IsEditable
        {
            get { return GetProperty(() => IsEditable); }
            set { SetProperty(() => IsEditable, value); }
        }

        /// <summary>
        /// Holds the logical processor count. SaveOptimizationOptions uses it as the upper bound
        /// for ThreadNum.
        /// </summary>
        public int ThreadDescWarn { get; set; }

        /// <summary>
        /// 参数优化时候的相关设置
        /// </summary>
        public COptimizeSetting OptimizeOptions { get; set; }

        /// <summary>
        /// 绩效参考周期，显示选项
        /// </summary>
        public ReportCalcSetting CalcSetting { get; set; }

        /// <summary>
        /// Outcome read by the caller after the view closes. Init and Cancel set eCancel, OK sets
        /// eOK, Run sets eRunning and PushTask sets eTask.
        /// </summary>
        public EOptimizeViewResult eOptimizeViewResult { get; set; }

        /// <summary>
        /// Set to true by the group-key Init and to false by the settings Init. The trade-unit Init
        /// leaves it unchanged. OkVisibile is its inverse.
        /// </summary>
        public bool RunningVisibile { get; set; }

        /// <summary>
        /// Reports true only while the host has assigned BatchApplyAction.
        /// </summary>
        public bool BatchApplyVisibile
        {
            get
            {
                if (BatchApplyAction == null)
                {
                    return false;
                }
                return true;
            }
        }

        public bool OkVisibile
        {
            get { return !RunningVisibile; }
        }

        #endregion

        /// <summary>
        /// Receives the validated options and calc setting from BatchApply. Every Init, OnClose and
        /// OnDestroy set it back to null.
        /// </summary>
        public Action<COptimizeSetting, ReportCalcSetting> BatchApplyAction { get; set; }

        public string FixedTitle { get; private set; }
        /// <summary>
        /// A plain property, so MultiState_Executed and RefreshStateDesc raise its change
        /// notification themselves.
        /// </summary>
        public string StateDescription { get; set; }

        #region Data

        public string TradeStrategyName
        {
            get { return GetProperty(() => TradeStrategyName); }
            set { SetProperty(() => TradeStrategyName, value); }
        }

        /// <summary>
        /// The first entries are the built-in targets. Entries whose index is at or past the number
        /// of NativeOptimizeFlag names are user targets appended by AddUserOptimizeTargetList.
        /// </summary>
        public IList<KeyValuePair<int, string>> OptimizeTargetList { get; set; }
        public IList<KeyValuePair<Enum, string>> SlidingUnitTypeList { get; set; }


        public string TemplateName
        {
            get { return GetProperty(() => TemplateName); }
            set { SetProperty(() => TemplateName, value); }
        }

        public bool EnableTemplate
        {
            get { return GetProperty(() => EnableTemplate); }
            set { SetProperty(() => EnableTemplate, value); }
        }

        /// <summary>
        /// Screening conditions of the chosen filter template, one per screening layer.
        /// SaveOptimizationOptions writes them into AutoOptimizeSettings only when EnableTemplate
        /// is set.
        /// </summary>
        private List<string> m_FilterTemplate = new List<string>();

        /// <summary>
        /// The list the view binds to. It holds the same layer objects as
        /// OptimizeOptions.OptimizeLayers. SaveOptimizationOptions copies it back into the options,
        /// so its order and membership are what gets saved.
        /// </summary>
        public ObservableCollection<OptimizeLayer> OptimizeLayers { get; set; }

        public DelegateCommand AddLayerCommand { get; set; }

        public DelegateCommand DeleteLayerCommand { get; set; }

        public DelegateCommand<object> SetParamRangeCommand { get; set; }

        public DelegateCommand RunCommand { get; set; }

        public DelegateCommand PushTaskCommand { get; set; }

        public DelegateCommand<object> SetTemplateCommand { get; set; }

        public DelegateCommand MultiStateCommand { get; set; }

        public List<CTacticSetting> TradeFunctionList { get; set; }

        public DelegateCommand BatchApplyCommand { get; set; }

        public DelegateCommand ActitiveCheckedCommand { get; set; }

        public DelegateCommand OkCommand { get; set; }

        public DelegateCommand CancelCommand { get; set; }

        private OptimizeLayer m_SelectedOptimizeLayer;

        /// <summary>
        /// Setting a non-null layer rebuilds Parameters from the parameters of every strategy in
        /// that layer, in order. Setting null leaves Parameters unchanged.
        /// </summary>
        public OptimizeLayer SelectedOptimizeLayer
        {
            get { return m_SelectedOptimizeLayer; }
            set
            {
                m_SelectedOptimizeLayer = value;
                SetProperty(() => SelectedOptimizeLayer, value);
                if (SelectedOptimizeLayer != null)
                {
                    Parameters.Clear();
                    foreach (var strategyArgSetting in SelectedOptimizeLayer.StrategyArgSettings)
                    {
                        foreach (var optimizeParameter in strategyArgSetting.OptimizeParameters)
                        {
                            Parameters.Add(optimizeParameter);
                        }
                    }
                }
            }
        }

        public ObservableCollection<COptimizeParameter> Parameters{ get; set; }
        /// <summary>
        /// While true, the next ActitiveChecked call only clears the flag and returns, so the first
        /// check event skips the privilege query.
        /// </summary>
        public bool FirstChecked;
        #endregion

        #region 构造函数

        /// <summary>
        /// Sets up the commands and the lists that do not depend on a task. The target and
        /// sliding-unit lists are built once here and later changed in place.
        /// </summary>
        public OptimizeViewModel()
        {
            FixedTitle = "优化任务属性";
            StateDescription = "队列已停止";
            AddLayerCommand = new DelegateCommand(AddLayer_Executed);
            DeleteLayerCommand = new DelegateCommand(DeleteLayer_Executed);
            SetParamRangeCommand = new DelegateCommand<object>(SetParamRange_Executed);

            PushTaskCommand = new DelegateCommand(PushTask_Executed, PushTask_CanExecuted);
            SetTemplateCommand = new DelegateCommand<object>(o => SetTemplate_Executed());

            MultiStateCommand = new DelegateCommand(MultiState_Executed);
            RunCommand = new DelegateCommand(Run_Executed);
            BatchApplyCommand = new DelegateCommand(BatchApply_Executed);
            ActitiveCheckedCommand = new DelegateCommand(ActitiveChecked_Executed);
            OkCommand = new DelegateCommand(OK_Executed);
            CancelCommand = new DelegateCommand(Cancel_Executed);

            ThreadDescWarn = AppConfig.Instance.LogicalProcessorsCount;
            OptimizeTargetList = COptimizeSetting.GetDefaultOptFlagIntList();
            SlidingUnitTypeList = NativeEnumCommon.NativeEnumToList(typeof(torsafen.NativeSlidingUnitType), EDesciptionType.Desciption);
            OptimizeLayers = new ObservableCollection<OptimizeLayer>();
            Parameters = new ObservableCollection<COptimizeParameter>();
        }

        #endregion

        #region 分配数据

        /// <summary>
        /// Prepares a new task for a trade unit from the global defaults. SetStrategyInfo must run
        /// before UpdateOptimizeSetting, because that method reads TradeFunctionList and
        /// TradeStrategyName. OptimizeOptions and CalcSetting must also exist first, because it
        /// copies the defaults into them.
        /// </summary>
        public void Init(TradeUnitModel DataObject)
        {
            BatchApplyAction = null;
            // PushTask_CanExecuted always returns true, so this only asks bound controls to query
            // it again.
            PushTaskCommand.RaiseCanExecuteChanged();
            IsEditable = true;
            SetStrategyInfo(DataObject.Formulars);

            OptimizeOptions = new COptimizeSetting();
            OptimizeOptions.CopyNameFrom(DataObject);
            CalcSetting = new ReportCalcSetting();
            UpdateOptimizeSetting();
            RefreshStateDesc();
            CheckCloseActitive();
        }

        /// <summary>
        /// Prepares a new task for a tactic group. The tactic settings go into a new list, so
        /// adding to or removing from the caller's list later has no effect here. For codes "A" and
        /// "B" the strategy name becomes "A_B".
        /// </summary>
        public void Init(NativeGroupKey grpKey, List<CTacticSetting> tacticSettings)
        {
            BatchApplyAction = null;
            PushTaskCommand.RaiseCanExecuteChanged();
            IsEditable = true;
            RunningVisibile = true;

            TradeFunctionList = new List<CTacticSetting>();
            TradeFunctionList.AddRange(tacticSettings);

            var userArr = new List<string>();
            // With no tactics, userArr stays empty and TradeStrategyName keeps its previous value.
            if (TradeFunctionList.Count > 0)
            {
                var lsNames = TradeFunctionList.Select(x => x.Master.Code);
                TradeStrategyName = string.Join("_", lsNames);
                userArr = COptimizeSetting.GetUserOptimizeList(
                    TradeFunctionList.Select(c => new KeyValuePair<string, string>(c.Master.Code, c.Master.Author)).ToList());
                AddUserOptimizeTargetList(userArr);
            }

            OptimizeOptions = new COptimizeSetting();
            OptimizeOptions.CopyNameFrom(grpKey);
            OptimizeOptions.userOptimizeTargetLists = userArr;
            CalcSetting = new ReportCalcSetting();

            UpdateOptimizeSetting();

            // Registers the column names of the latest calc settings, plus the user targets, with
            // the report filter helper.
            var lsKeys = new List<string>();
            CalcSetting.LatestSettings.ForEach(x => x.AddColNames(lsKeys));
            lsKeys.AddRange(userArr);
            OptimizeRptFilterHelper.AddUserParameterColNames(lsKeys);
            RefreshStateDesc();
            CheckCloseActitive();
        }

        /// <summary>
        /// The saved COptimizeSetting is passed twice: once as the settings and once as the
        /// unit-name source.
        /// </summary>
        public void Init(COptimizeRptArgs args, bool isEditable = true)
        {
            Init(args.OptimizeSetting, args.OptimizeSetting, args.ReportCalcSetting, args.ViewInfo.TaskName,
                 isEditable);
        }

        /// <summary>
        /// Loads an existing task for viewing or editing. New COptimizeSetting and
        /// ReportCalcSetting objects are built from the arguments. ResetTemplate reads
        /// OptimizeOptions, so it must come after that object is built.
        /// </summary>
        public void Init(COptimizeSetting setting, UnitNameBaseModel unitName, ReportCalcSetting calcSetting,
                         string strategyName, bool isEditable = true)
        {
            BatchApplyAction = null;
            PushTaskCommand.RaiseCanExecuteChanged();
            TradeFunctionList = null;
            IsEditable = isEditable;
            TradeStrategyName = strategyName;

            RunningVisibile = false;
            eOptimizeViewResult = EOptimizeViewResult.eCancel;
            OptimizeOptions = new COptimizeSetting(setting);
            OptimizeOptions.CopyNameFrom(unitName);
            CalcSetting = new ReportCalcSetting(calcSetting);
            ResetTemplate();
            OptimizeLayers.Clear();
            foreach (var optimizeLayer in OptimizeOptions.OptimizeLayers)
            {
                foreach (var strategyArgSetting in optimizeLayer.StrategyArgSettings)
                {
                    foreach (var optimizeParameter in strategyArgSetting.OptimizeParameters)
                    {
                        // Numeric parameters get StrValue regenerated from GetOrignalString so the
                        // grid shows their saved text.
                        if (optimizeParameter.IsNumric)
                        {
                            optimizeParameter.StrValue = optimizeParameter.GetOrignalString();
                        }
                    }
                }
                OptimizeLayers.Add(optimizeLayer);
            }


            // Must run before any target index into OptimizeTargetList is shown, because user
            // targets only exist after this call.
            AddUserOptimizeTargetList(OptimizeOptions.userOptimizeTargetLists);

            var lsKeys = new List<string>();
            CalcSetting.LatestSettings.ForEach(x => x.AddColNames(lsKeys));
            lsKeys.AddRange(OptimizeOptions.userOptimizeTargetLists);
            OptimizeRptFilterHelper.AddUserParameterColNames(lsKeys);

            // Selecting the first layer fills Parameters. It stays null when the settings have no
            // layers.
            SelectedOptimizeLayer = OptimizeLayers.FirstOrDefault();
            if (SelectLayerAction != null)
            {
                SelectLayerAction(0);
            }

            RefreshStateDesc();
            CheckCloseActitive();
        }

        /// <summary>
        /// First trims OptimizeTargetList to the built-in count, then appends the user targets with
        /// keys that continue from it. Example: with 5 enum names and 7 entries, indices 6 and 5
        /// are removed, and ["x","y"] are added with keys 5 and 6. A null userList throws when
        /// Count is read.
        /// </summary>
        public void AddUserOptimizeTargetList(List<string> userList)
        {
            var allLength = Enum.GetNames(typeof(NativeOptimizeFlag)).GetLength(0);
            for (var i = OptimizeTargetList.Count - 1; i >= allLength; i--)
            {
                OptimizeTargetList.RemoveAt(i);
            }
            for (int i = 0; i < userList.Count; i++)
            {
                OptimizeTargetList.Add(new KeyValuePair<int, string>(allLength++, userList[i]));
            }
        }

        /// <summary>
        /// Restores the template choice from the saved auto-optimize settings. The name lookup uses
        /// string.Compare, which is case-sensitive. When no template matches, the name and
        /// conditions are cleared, but EnableTemplate keeps its saved value.
        /// </summary>
        private void ResetTemplate()
        {
            TemplateName = OptimizeOptions.AutoOptimizeSettings.AutoSelectTemplateName;
            EnableTemplate = OptimizeOptions.AutoOptimizeSettings.bAutoSelectParamters;
            var template = OptimizeRptFilterHelper.Instance.GetAllTemplates().Find(c => string.Compare(c.strTemplateName, TemplateName) == 0);
            if (template == null)
            {
                m_FilterTemplate.Clear();
                TemplateName = null;
            }
            else
            {
                m_FilterTemplate = GetTemplateConditions(template);
            }
        }

        #endregion

        #region Command Actions

        /// <summary>
        /// Replaces the current options with the global defaults and starts over with a single
        /// layer built from TradeFunctionList. If AddNewOptimizeLayer returns false, OptimizeLayers
        /// stays empty and no layer is selected. The template choice is reset and the result goes
        /// back to eCancel.
        /// </summary>
        private void UpdateOptimizeSetting()
        {
            SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.DefaultOptimizeSetting
                .CopyTo(OptimizeOptions);
            CalcSetting.CopyFrom(SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting
                .ReportCalcSetting);
            eOptimizeViewResult = EOptimizeViewResult.eCancel;

            OptimizeLayers.Clear();
            // Both lists are emptied first, so the layer just added is the one Last() returns.
            OptimizeOptions.OptimizeLayers.Clear();
            if (ClientHelper.AddNewOptimizeLayer(OptimizeOptions.OptimizeLayers, TradeFunctionList))
            {
                OptimizeLayers.Add(OptimizeOptions.OptimizeLayers.Last());
            }
            SelectedOptimizeLayer = OptimizeLayers.FirstOrDefault();

            if (SelectLayerAction != null)
            {
                SelectLayerAction(0);
            }
            OptimizeOptions.Code = TradeStrategyName;
            TemplateName = "";
            EnableTemplate = false;
            m_FilterTemplate.Clear();
        }

        /// <summary>
        /// Joins the formula codes with underscores, so "MA" and "RSI" give "MA_RSI", and keeps
        /// each formula's tactic setting in the same order.
        /// </summary>
        private void SetStrategyInfo(List<TradeFormularModel> formulars)
        {
            TradeStrategyName = string.Join("_", formulars.Select(c => c.Code));
            TradeFunctionList = formulars.Select(c => c.TacticSetting).ToList();
        }

        /// <summary>
        /// The count check runs first, so a sole remaining layer is refused even when nothing is
        /// selected. Otherwise the selected layer is removed from both lists, the rest are
        /// renumbered, and the last one is selected.
        /// </summary>
        private void DeleteLayer_Executed()
        {
            if (OptimizeLayers.Count() == 1)
            {
                MessageBoxService.ShowMessage("不能删除最后一层参数优化设置", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            if (SelectedOptimizeLayer == null)
            {
                MessageBoxService.ShowMessage("请选择需要操作的优化层级", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            OptimizeOptions.OptimizeLayers.Remove(SelectedOptimizeLayer);
            OptimizeLayers.Remove(SelectedOptimizeLayer);
            ResetLayerName();
            if (SelectLayerAction != null)
            {
                SelectLayerAction(OptimizeLayers.Count - 1);
            }
        }

        /// <summary>
        /// Renames the layers by position as 第1层, 第2层 and so on, so names stay consecutive after a
        /// deletion.
        /// </summary>
        private void ResetLayerName()
        {
            var layerIndex = 1;
            foreach (var item in OptimizeLayers)
            {
                item.LayerName = string.Format("第{0}层", layerIndex++);
            }
        }

        /// <summary>
        /// When AddNewOptimizeLayer reports success, the layer it appended to the options is
        /// mirrored into OptimizeLayers and selected. The layers are not renumbered here.
        /// </summary>
        private void AddLayer_Executed()
        {
            if (ClientHelper.AddNewOptimizeLayer(OptimizeOptions.OptimizeLayers, TradeFunctionList))
            {
                OptimizeLayers.Add(OptimizeOptions.OptimizeLayers.Last());

                if (SelectLayerAction != null)
                {
                    SelectLayerAction(OptimizeLayers.Count - 1);
                }
            }
        }

        /// <summary>
        /// Opens the range dialog only for numeric parameters without enumerated choices. The
        /// parameter is found again inside the selected layer by strategy name and author, then by
        /// parameter name. The dialog edits that entry, and the method returns silently when either
        /// lookup fails.
        /// </summary>
        private void SetParamRange_Executed(object obj)
        {
            var setting = obj as COptimizeParameter;
            if (setting == null) return;
            if (!setting.IsNumric)
            {
                MessageBoxService.ShowMessage(@"只有数值型参数才可以进行参数优化!", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            if (setting.Enums.Count > 0)
            {
                MessageBoxService.ShowMessage("列举选择型参数不可以进行参数优化!", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            var layers =
                SelectedOptimizeLayer.StrategyArgSettings.Find(
                    c => string.Compare(c.StrategyName, setting.StrategyName) == 0 &&
                         string.Compare(c.StrategyAuthor, setting.StrategyAuthor) == 0);
            if (layers == null) return;
            var arg = layers.OptimizeParameters.Find(c => string.Compare(c.Name, setting.Name) == 0);
            if (arg == null) return;
            var viewModel = ServiceLocator.Current.GetInstance<SetParamRangeViewModel>();
            viewModel.Init(arg, layers.StrategyName);
            var uc = new SetParamRangeUC { ViewModel = viewModel };
            var option = new FormOptions(viewModel.FixedTitle, uc.Size);
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, option);
        }
        #region Run & ApplyAllStrategy


        /// <summary>
        /// When true, SaveOptimizationOptions skips the thread-count check.
        /// </summary>
        public bool IsThreadNumHide { get; set; }
        /// <summary>
        /// Validates the edits and writes the view state into OptimizeOptions. Callers continue
        /// only on true. The checks run in order: ShowNum must be at least 0; ThreadNum must fall
        /// in 1 through ThreadDescWarn, so 1 to 8 on 8 processors; and the sliding-window settings
        /// must give an empty message. On the first failure a warning is shown and nothing more is
        /// written.
        /// </summary>
        private bool SaveOptimizationOptions()
        {
            if (OptimizeOptions == null) return false;

            if (OptimizeOptions.ShowNum < 0)
            {
                MessageBoxService.ShowMessage("参数优化报告，最小显示条数不能小于0条", "提示", MessageButton.OK, MessageIcon.Warning);
                return false;
            }
            if (!IsThreadNumHide)
            {
                if (OptimizeOptions.ThreadNum <= 0 || OptimizeOptions.ThreadNum > ThreadDescWarn)
                {
                    MessageBoxService.ShowMessage(
                        string.Format("参与参数优化的线程必须大于0，且不超出本机逻辑CPU个数{0}", ThreadDescWarn),
                        "提示", MessageButton.OK, MessageIcon.Warning);
                    return false;
                }
            }

            var msg = OptimizeOptions.SlidingArgsSetting.Valid();

            if (!string.IsNullOrEmpty(msg))
            {
                MessageBoxService.ShowMessage(msg, "提示", MessageButton.OK, MessageIcon.Warning);
                return false;
            }
            OptimizeOptions.AutoOptimizeSettings.bAutoSelectParamters = EnableTemplate;
            OptimizeOptions.AutoOptimizeSettings.AutoSelectTemplateName = TemplateName;
            if (!EnableTemplate)
            {
                OptimizeOptions.AutoOptimizeSettings.TemplateTexts.Clear();
            }
            else
            {
                OptimizeOptions.AutoOptimizeSettings.ResetTemplateTexts(m_FilterTemplate);
            }

            // Rebuilds the options' layer list from the view list, so deletions and order in the
            // view are what gets saved.
            OptimizeOptions.OptimizeLayers.Clear();
            OptimizeOptions.OptimizeLayers.AddRange(OptimizeLayers.ToList());
            return true;
        }

        /// <summary>
        /// Saves, marks the result as running, stores these options as the global default, then
        /// closes.
        /// </summary>
        private void Run_Executed()
        {
            if (!SaveOptimizationOptions()) return;
            eOptimizeViewResult = EOptimizeViewResult.eRunning;
            SetToDefault();
            CloseView();
        }

        /// <summary>
        /// Closes through the document owner when there is one, and also calls CloseFormAction, so
        /// both may run.
        /// </summary>
        private void CloseView()
        {
            if (DocumentOwner != null)
                DocumentOwner.Close(this, true);
            if (CloseFormAction != null)
            {
                CloseFormAction();
            }
        }


        private bool PushTask_CanExecuted()
        {
            return true;
        }

        /// <summary>
        /// The batch-optimize privilege is checked before anything is saved, and the method returns
        /// when it is not enabled. On success the result is eTask and the view closes like Run.
        /// </summary>
        private void PushTask_Executed()
        {
            PrivilegeQryResult userPrivilege =
                ServiceLocator.Current.GetInstance<IModuleService>().QryPermissionAndPrompt(NativePrivilegeType.PSA_BATCHOPTIMIZE, false);
            if (!userPrivilege.Enable) return;

            if (!SaveOptimizationOptions()) return;
            eOptimizeViewResult = EOptimizeViewResult.eTask;
            SetToDefault();
            CloseView();
        }


        /// <summary>
        /// Saves, then requires the last layer to hold at least one strategy before passing the
        /// options to BatchApplyAction. It neither sets a result nor closes the view.
        /// </summary>
        private void BatchApply_Executed()
        {
            if (!SaveOptimizationOptions()) return;
            var layer = OptimizeOptions.OptimizeLayers.LastOrDefault();
            if (layer == null || layer.StrategyArgSettings.Count < 1)
            {
                MessageBoxService.ShowMessage("请添加交易公式和优化层数后操作！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            if (BatchApplyAction != null)
                BatchApplyAction(OptimizeOptions, CalcSetting);
        }

        private void CheckCloseActitive()
        {
            OptimizeOptions.SlidingArgsSetting.CheckCloseActitive();
        }

        /// <summary>
        /// Does nothing for the first event after FirstChecked was set, or before the view is
        /// loaded. Otherwise it queries the timing-report privilege.
        /// </summary>
        private void ActitiveChecked_Executed()
        {
            if (FirstChecked)
            {
                FirstChecked = false;
                return;
            }
            if (!IsLoaded) return;
            var planPrivilege =
                ServiceLocator.Current.GetInstance<IModuleService>()
                              .QryPermissionAndPrompt(NativePrivilegeType.PSA_TIMING_REPORT, false);
            if (!planPrivilege.Enable)
            {
                return;
            }
        }

        /// <summary>
        /// Set by the host. ActitiveChecked_Executed ignores events while it is false.
        /// </summary>
        public bool IsLoaded { get; set; }

        private void OK_Executed()
        {
            if (!SaveOptimizationOptions()) return;
            eOptimizeViewResult = EOptimizeViewResult.eOK;
            SetToDefault();
            CloseView();
        }

        /// <summary>
        /// Closes without validating or saving, and without touching the global default settings.
        /// </summary>
        private void Cancel_Executed()
        {
            eOptimizeViewResult = EOptimizeViewResult.eCancel;
            CloseView();
        }

        /// <summary>
        /// Opens the filter-template dialog modally. It returns at once if the new dialog view
        /// model already reports IsOpened. After an accepted dialog, the selected template's name
        /// and conditions are taken and bResultOK is reset. Otherwise the current choice is cleared
        /// only when the dialog's TemplateName is null. EnableTemplate is never changed here.
        /// </summary>
        private void SetTemplate_Executed()
        {
            var viewModel = new OptimizeResultFilterTemplateViewModel();
            if (viewModel.IsOpened)
            {
                return;
            }
            viewModel.Init(TemplateName, CalcSetting.LatestSettings);
            viewModel.ReSetUserOptTargetList(OptimizeOptions.userOptimizeTargetLists);
            var uc = new OptimizeResultFilterTemplateUC { ViewModel = viewModel };
            var option = new FormOptions(viewModel.FixedTitle, uc.Size);
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, option);
            if (viewModel.bResultOK)
            {
                var template = viewModel.SelectedTemplate;
                TemplateName = template.strTemplateName;
                m_FilterTemplate = GetTemplateConditions(template);
                viewModel.bResultOK = false;
            }
            else
            {
                if (viewModel.TemplateName == null)
                {
                    TemplateName = null;
                    m_FilterTemplate.Clear();
                }
            }
        }

        /// <summary>
        /// Collects one condition string per screening layer, in the template's layer order.
        /// </summary>
        private List<string> GetTemplateConditions(OptimizeRptFilterTemplate template)
        {
            var lsConditions = new List<string>();
            foreach (var layer in template.ScreeningLayers)
            {
                lsConditions.Add(layer.ScreeningConditions);
            }
            return lsConditions;
        }

        #endregion

        /// <summary>
        /// Toggles the batch queue: any state other than Start moves to Start, and Start moves to
        /// Pause.
        /// </summary>
        private void MultiState_Executed()
        {
            var batchOptimizer = ServiceLocator.Current.GetInstance<IBatchOptimizeService>();
            if (batchOptimizer.BatchOptimizeModel.BatchOptimizeState != EBatchOptimizeState.Start)
            {
                batchOptimizer.SetBatchOptimizeState(EBatchOptimizeState.Start);
                StateDescription = "队列运行中";
            }
            else
            {
                batchOptimizer.SetBatchOptimizeState(EBatchOptimizeState.Pause);
                StateDescription = "队列已暂停";
            }
            RaisePropertyChanged(() => StateDescription);
        }

        /// <summary>
        /// Builds the text from the batch service's own state description, with 队列 in front of it.
        /// </summary>
        private void RefreshStateDesc()
        {
            var batchOptimizer = ServiceLocator.Current.GetInstance<IBatchOptimizeService>();
            StateDescription = "队列" + batchOptimizer.BatchOptimizeModel.BatchOptimizeStateDesc;
            RaisePropertyChanged(() => StateDescription);
        }

        /// <summary>
        /// Stores the current options as the global default. When nTarget points at a user target,
        /// meaning its index is at or past the built-in count, the previous default Target is put
        /// back. Such an index only has meaning in the target list built for this dialog's
        /// strategies.
        /// </summary>
        private void SetToDefault()
        {
            var lastTarget = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.
                DefaultOptimizeSetting
                .Target;
            SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.
                DefaultOptimizeSetting
                .CopyFrom(OptimizeOptions);
            if (OptimizeOptions.nTarget >= Enum.GetNames(typeof(NativeOptimizeFlag)).GetLength(0))
            {
                SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.DefaultOptimizeSetting.Target =
                    lastTarget;
            }
            // The save runs on a started task that is not awaited, so the view closes without
            // waiting for the write.
            new System.Threading.Tasks.Task(() => { SysGlobals.SaveSysTradeSettings(); }).Start();
        }
        #endregion





        /// <summary>
        /// Set by the document host. CloseView closes the document through it.
        /// </summary>
        public IDocumentOwner DocumentOwner { get; set; }

        /// <summary>
        /// Only drops the batch-apply callback. The close is never cancelled.
        /// </summary>
        public void OnClose(CancelEventArgs e)
        {
            BatchApplyAction = null;
        }

        public void OnDestroy()
        {
            BatchApplyAction = null;
        }

        public object Title
        {
            get { return FixedTitle; }
        }
    }
}
