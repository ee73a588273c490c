/*
 * Dialog view model for copying selected optimization parameters and settings from a source
 * setting onto other tasks. The constructor loads the source layers, pre-checks each parameter
 * whose step is enabled, and appends user targets to the target list. It then sorts candidate
 * tasks by comparing strategy names in their first layers: exact matches go straight into the
 * shared running-tasks collection, and partial overlaps are held back. FillBackSetting later
 * writes the checked parameters into a given setting, plus the auto-optimize, sliding, target and
 * calc pieces each gated by its EnableCopy flag. The isSetting flag keeps the select-all checkbox
 * and the per-item checks from re-triggering each other.
 */
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using torsafen;
using LanroVik;
using BriviVik.Modules.Common;
using BriviVik.Modules.TradeUnit.Properties;
using BriviVik.Modules.TradeUnit.ViewModels;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Rpt.Views;
using ZenleTec.Services;

namespace BriviVik.Modules.TradeUnit.Views {
    using Resources = global::BriviVik.Modules.TradeUnit.Properties.Resources;
    public class ResearchUnitArgOptCopyViewModel : TBViewModel, IDocumentContent {
        /// <summary>
        /// Tasks whose first layer shares a strategy name or parameter name with the source without
        /// having the same strategy set; AllowDifferent adds them to or removes them from the
        /// collection.
        /// </summary>
        IEnumerable<COptimizeRptArgsIDNamePair> overlayTasks;
        /// <summary>
        /// When true, CopyLayerArgs matches parameters by unique name across the whole layer
        /// instead of per strategy, and EnsureValidation checks for duplicate names.
        /// </summary>
        bool allowDifferent = false;
        /// <summary>
        /// Re-entrancy guard shared by the select-all and per-item check handlers.
        /// </summary>
        bool isSetting;
        /// <summary>
        /// Chains to the private constructor so the collections exist first; InitOptimizeSetting
        /// must run before InitTasks, which reads OptimizeSetting's first layer.
        /// </summary>
        public ResearchUnitArgOptCopyViewModel(String strategyName, ReportCalcSetting calcSetting, COptimizeSetting optimizeSetting, IEnumerable<Tuple<COptimizeSetting, COptimizeRptArgsIDNamePair>> datas)
            : this() {
            StrategyName = strategyName;
            CalcSetting = calcSetting;
            InitOptimizeSetting(optimizeSetting);
            InitTasks(datas);
        }
        private void InitOptimizeSetting(COptimizeSetting optimizeSetting) {
            OptimizeSetting = optimizeSetting;
            // The layer objects themselves are added, so checking a parameter in the dialog
            // changes bSelected on the source setting's own parameter objects.
            foreach (var layer in OptimizeSetting.OptimizeLayers) {
                foreach (var item in layer.StrategyArgSettings.SelectMany(x => x.OptimizeParameters)) {
                    item.bSelected = item.EnabledStep;
                }
                OptimizeLayers.Add(layer);
            }
            AddUserOptimizeTargetList(OptimizeSetting.userOptimizeTargetLists);
            // Selecting the first layer fills Parameters; the view is told to select index 0 only
            // when a layer exists.
            SelectedOptimizeLayer = OptimizeLayers.FirstOrDefault();
            if (OptimizeLayers.Count > 0) {
                SelectLayerAction?.Invoke(0);
            }
        }
        void AddUserOptimizeTargetList(List<string> userList) {
            // Entries from startIndex on are user targets; e.g. with 5 enum names and 7 entries,
            // indices 6 and 5 are removed from the end so indices stay valid, and the new user
            // targets are keyed 5, 6, ....
            int startIndex = Enum.GetNames(typeof(NativeOptimizeFlag)).GetLength(0);
            for (int i = OptimizeTargetList.Count - 1; i >= startIndex; i--) {
                OptimizeTargetList.RemoveAt(i);
            }
            for (int i = 0; i < userList.Count; i++) {
                OptimizeTargetList.Add(new KeyValuePair<int, string>(startIndex++, userList[i]));
            }
        }

        /// <summary>
        /// Alias for the running-tasks view model's matched list; adding and removing here changes
        /// what that view model shows.
        /// </summary>
        private ObservableCollection<COptimizeRptArgsIDNamePair> collection => ApplyToRunningTasksVM.MatchedRunningTasks;

        void InitTasks(IEnumerable<Tuple<COptimizeSetting, COptimizeRptArgsIDNamePair>> datas) {
            HashSet<string> ToHashSetKey(OptimizeLayer layer) {
                return new HashSet<string>(layer.StrategyArgSettings.Select(y => y.StrategyName), FormularExtensions.NameComparer);
            }
            HashSet<string> ToHashSetParamKey(OptimizeLayer layer) {
                return new HashSet<string>(layer.StrategyArgSettings.SelectMany(ag => ag.OptimizeParameters.Select(y => y.GetUniqueName())), FormularExtensions.ParameterNameComparer);
            }
            OptimizeLayer GetFirstLayer(COptimizeSetting setting) {
                return setting.OptimizeLayers.FirstOrDefault();
            }

            List<COptimizeRptArgsIDNamePair> overlayTaskList = new List<COptimizeRptArgsIDNamePair>();
            var optimizeLayer = GetFirstLayer(OptimizeSetting);
            var keySet = ToHashSetKey(optimizeLayer);
            foreach (var pair in datas) {
                var taskOptimizeLayer = GetFirstLayer(pair.Item1);
                var taskKeySet = ToHashSetKey(taskOptimizeLayer);
                // Same strategy-name set (by NameComparer) means a direct match; e.g. source {A,B}
                // and task {A,C} is only an overlap, while a task {C} sharing no parameter names
                // is dropped.
                if (keySet.SetEquals(taskKeySet)) {
                    AddTask(pair.Item2);
                } else {
                    var paramSet = ToHashSetParamKey(optimizeLayer);
                    var taskParamSet = ToHashSetParamKey(taskOptimizeLayer);
                    if (keySet.Overlaps(taskKeySet) || paramSet.Overlaps(taskParamSet)) {
                        overlayTaskList.Add(pair.Item2);
                    }
                }
            }
            overlayTasks = overlayTaskList;
            // With no exact match but some overlaps, the field is set directly rather than through
            // AllowDifferent, so the setter callback does not also add the overlaps a second time.
            if (collection.Count == 0 && overlayTaskList.Count != 0) {
                allowDifferent = true;
                AddTasks(overlayTaskList);
            }
        }

        void AddTask(COptimizeRptArgsIDNamePair task) {
            collection.Add(task);
        }

        void AddTasks(IEnumerable<COptimizeRptArgsIDNamePair> tasks) {
            foreach (var task in tasks) {
                AddTask(task);
            }
        }

        /// <summary>
        /// Snapshot array of the tasks currently checked in the shared collection.
        /// </summary>
        public IEnumerable<COptimizeRptArgsIDNamePair> SelectedTasks => collection.Where(x => x.bSelected).ToArray();
        /// <summary>
        /// Checks only in allowDifferent mode, where parameters are matched by name across a whole
        /// layer: a checked name appearing in two strategies would write the same destination
        /// twice, with the last copy winning.
        /// </summary>
        public bool EnsureValidation(out string message) {
            if (allowDifferent) {
                var sb = new StringBuilder();
                var layers = OptimizeSetting.OptimizeLayers;
                for (int i = 0; i < layers.Count; i++) {
                    var diff = layers[i].StrategyArgSettings.SelectMany(x => x.OptimizeParameters.Where(y => y.bSelected).Select(y => y.GetUniqueName()))
                        .Where(x => !string.IsNullOrEmpty(x)).Select(x => x).GroupBy(x => x, FormularExtensions.ParameterNameComparer).Where(x => x.Count() > 1).Select(x => x.Key).ToArray();

                    if (diff.Length != 0) {
                        // One formatted entry per offending layer: layer name plus the
                        // comma-joined duplicate names.
                        sb.AppendFormat(Resources.DuplicateNameFormat2String, layers[i].LayerName, string.Join(",", diff));
                    }
                }
                if (sb.Length > 0) {
                    message = sb.ToString();
                    return false;
                }
            }
            message = string.Empty;
            return true;
        }

        /// <summary>
        /// Order: parameters per layer first, then auto/sliding/target settings, then report calc
        /// settings.
        /// </summary>
        public void FillBackSetting(COptimizeSetting optimizeSetting, ReportCalcSetting reportCalcSetting) {
            CopyLayerArgs(optimizeSetting);
            FillBackSlidingArgs(optimizeSetting);
            FillBackReportCalcSetting(reportCalcSetting);
        }

        private void CopyLayerArgs(COptimizeSetting optimizeSetting) {
            var sourceLayers = OptimizeSetting.OptimizeLayers;
            var layerCount = sourceLayers.Count;
            // Indices of source layers that hold at least one checked parameter; with none, the
            // target's layers are left unchanged.
            var selectLayerIndices = Enumerable.Range(0, layerCount).Where(index => sourceLayers[index].StrategyArgSettings.Any(s => s.OptimizeParameters.Any(p => p.bSelected))).ToArray();
            if (selectLayerIndices.Length == 0) {
                return;
            }

            //没有要赋值的数据也会导致数量不等
            var repairLayerCount = selectLayerIndices.Last();
            var lastIndex = optimizeSetting.OptimizeLayers.Count - 1;
            if (lastIndex < repairLayerCount) {
                //缺层
                for (int i = lastIndex + 1; i <= repairLayerCount; i++) {
                    // An empty target gets a layer built from the source layer; later layers come
                    // from ClientHelper.AddNewOptimizeLayer.
                    if (optimizeSetting.OptimizeLayers.Count == 0) {
                        optimizeSetting.OptimizeLayers.Add(new OptimizeLayer(sourceLayers[i]));
                    } else {
                        ClientHelper.AddNewOptimizeLayer(optimizeSetting.OptimizeLayers, null);
                    }
                }
            }

            foreach (var selectLayerIndex in selectLayerIndices) {
                var dst = optimizeSetting.OptimizeLayers[selectLayerIndex];
                var src = sourceLayers[selectLayerIndex];
                // Strict mode: strategy matched by name, then parameter by unique name; unmatched
                // strategies or parameters are skipped without notice.
                if (!allowDifferent) {
                    foreach (var s in src.StrategyArgSettings.Where(x => x.OptimizeParameters.Any(y => y.bSelected))) {
                        var d = dst.StrategyArgSettings.FirstOrDefault(x => x.StrategyName.NameEuqals(s.StrategyName));
                        if (d != null) {
                            foreach (var s_param in s.OptimizeParameters.Where(x => x.bSelected)) {
                                var d_param = d.OptimizeParameters.FirstOrDefault(x => x.GetUniqueName().ParameterNameEquals(s_param.GetUniqueName()));
                                if (d_param != null) {
                                    d_param.CopyFrom(s_param);
                                }
                            }
                        }
                    }
                } else {
                    // Loose mode flattens all destination parameters regardless of strategy; each
                    // checked source parameter is copied onto every destination parameter with an
                    // equal unique name.
                    var dstArgsArray = dst.StrategyArgSettings.SelectMany(x => x.OptimizeParameters).ToArray();
                    var srcArgsArray = src.StrategyArgSettings.SelectMany(x => x.OptimizeParameters).Where(x => x.bSelected).ToArray();
                    for (int i = 0; i < srcArgsArray.Length; i++) {
                        var param = srcArgsArray[i];
                        Array.ForEach(dstArgsArray.Where(x => x.GetUniqueName().ParameterNameEquals(param.GetUniqueName())).ToArray(), (d) => {
                            CopyTactic(param, d);
                        });
                    }
                }
            }

            //原层数更高,移除多余的图层
            if (optimizeSetting.OptimizeLayers.Count > layerCount) {
                // Trims the target to the source's layer count; e.g. source 2 layers, target 4
                // removes indices 2 and 3.
                optimizeSetting.OptimizeLayers.RemoveRange(layerCount, optimizeSetting.OptimizeLayers.Count - layerCount);
            }

        }

        /// <summary>
        /// Copies value, original value, step flag, enum list (replaced, not merged) and numeric
        /// config; bSelected and the name are not copied.
        /// </summary>
        internal static void CopyTactic(COptimizeParameter s, COptimizeParameter d) {
            d.StrValue = s.StrValue;
            d.Orignal = s.Orignal;
            d.EnabledStep = s.EnabledStep;
            d.Enums.Clear();
            d.Enums.AddRange(s.Enums);
            d.NumericArgConfig.CopyFrom(s.NumericArgConfig);
        }

        private void FillBackSlidingArgs(COptimizeSetting optimizeSetting) {
            if (EnableCopyAutoSelect) {
                // Auto-optimize and sliding settings are assigned as fresh instances constructed
                // from the source's, not as the source objects themselves.
                optimizeSetting.AutoOptimizeSettings = new CAutoOptimizeSettings(OptimizeSetting.AutoOptimizeSettings);
            }
            if (EnableCopySlidingArgs) {
                optimizeSetting.SlidingArgsSetting = new CSlidingArgsSetting(OptimizeSetting.SlidingArgsSetting);
            }
            //回写优化目标相关
            if (EnableCopyTarget) {
                // Target copy covers display count, thread count and the target value together.
                optimizeSetting.ShowNum = OptimizeSetting.ShowNum;
                optimizeSetting.ThreadNum = OptimizeSetting.ThreadNum;
                optimizeSetting.nTarget = OptimizeSetting.nTarget;
            }
        }

        private void FillBackReportCalcSetting(ReportCalcSetting reportCalcSetting) {
            // Calc copy covers only initial capital and calc type; custom columns go through
            // CopyLatestSettings separately.
            if (EnableCopyCalc) {
                reportCalcSetting.dInitCapital = CalcSetting.dInitCapital;
                reportCalcSetting.eCalcType = CalcSetting.eCalcType;
            }
            if (EnableCopyCustomCols) {
                reportCalcSetting.CopyLatestSettings(CalcSetting);
            }
        }

        public bool AllowDifferent {
            get => allowDifferent;
            // The callback runs only when the value changes; turning it off removes the overlap
            // tasks and unchecks them so SelectedTasks no longer returns them.
            set => SetProperty(ref allowDifferent, value, nameof(AllowDifferent), () => {
                if (value) {
                    AddTasks(overlayTasks);
                } else {
                    foreach (var overlayTask in overlayTasks) {
                        collection.Remove(overlayTask);
                        overlayTask.bSelected = false;
                    }
                }
            });
        }

        /// <summary>
        /// OptimizeTargetList starts as the default flag list and is extended with user targets in
        /// InitOptimizeSetting.
        /// </summary>
        ResearchUnitArgOptCopyViewModel() {
            FixedTitle = "优化参数复制";
            OptimizeLayers = new ObservableCollection<OptimizeLayer>();
            Parameters = new ObservableCollection<COptimizeParameter>();
            ApplyToRunningTasksVM = new ApplyToRunningTasksViewModel();
            OkCommand = new DelegateCommand(Apply_Executed);
            CancelCommand = new DelegateCommand(Cancel_Executed);
            ActitiveCheckedCommand = new DelegateCommand(ActitiveChecked_Executed);
            OptimizeTargetList = COptimizeSetting.GetDefaultOptFlagIntList();
            SlidingUnitTypeList = NativeEnumCommon.NativeEnumToList(typeof(NativeSlidingUnitType), EDesciptionType.Name);
            CheckedCommand = new DelegateCommand(Checked_Executed);
            UnCheckedCommand = new DelegateCommand(UnChecked_Executed);
        }

        /// <summary>
        /// Set by the view; called with a layer index to select that layer.
        /// </summary>
        public Action<int> SelectLayerAction { get; set; }
        public DelegateCommand UnCheckedCommand { get; set; }
        public DelegateCommand CheckedCommand { get; set; }
        protected virtual IDocumentManagerService DocumnetDialogDocumentManagerService {
            // Looks up the document manager registered under the given key.
            get { return this.GetService<IDocumentManagerService>("wdDocumentDialog"); }
        }
        public String FixedTitle { get; private set; }
        public DelegateCommand OkCommand { get; set; }
        public DelegateCommand CancelCommand { get; set; }
        public DelegateCommand ActitiveCheckedCommand { get; set; }
        public COptimizeSetting OptimizeSetting { get; set; }
        public ReportCalcSetting CalcSetting { get; set; }
        public IList<KeyValuePair<int, string>> OptimizeTargetList { get; set; }
        public IList<KeyValuePair<Enum, string>> SlidingUnitTypeList { get; set; }
        public String StrategyName { get => GetProperty(() => StrategyName); set => SetProperty(() => StrategyName, value); }
        public Boolean EnableCopyCalc { get => GetProperty(() => EnableCopyCalc); set => SetProperty(() => EnableCopyCalc, value); }
        public Boolean EnableCopyCustomCols { get => GetProperty(() => EnableCopyCustomCols); set => SetProperty(() => EnableCopyCustomCols, value); }
        public Boolean EnableCopyTarget { get => GetProperty(() => EnableCopyTarget); set => SetProperty(() => EnableCopyTarget, value); }
        public Boolean EnableCopyAutoSelect { get => GetProperty(() => EnableCopyAutoSelect); set => SetProperty(() => EnableCopyAutoSelect, value); }
        public Boolean EnableCopySlidingArgs { get => GetProperty(() => EnableCopySlidingArgs); set => SetProperty(() => EnableCopySlidingArgs, value); }
        public ApplyToRunningTasksViewModel ApplyToRunningTasksVM { get; set; }
        /// <summary>
        /// 优化参数
        /// </summary>
        public ObservableCollection<COptimizeParameter> Parameters { get; set; }

        public ObservableCollection<OptimizeLayer> OptimizeLayers { get; set; }
        /// <summary>
        /// Rebuilds Parameters from every strategy of the chosen layer; a null selection leaves the
        /// previous list showing.
        /// </summary>
        public OptimizeLayer SelectedOptimizeLayer {
            get => GetProperty(() => SelectedOptimizeLayer);
            set {
                SetProperty(() => SelectedOptimizeLayer, value);
                if (SelectedOptimizeLayer != null) {
                    Parameters.Clear();
                    foreach (var item in SelectedOptimizeLayer.StrategyArgSettings) {
                        foreach (var o in item.OptimizeParameters) {
                            Parameters.Add(o);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lets the view limit select-all to the visible (filtered) rows; when null, all Parameters
        /// are used.
        /// </summary>
        public Func<List<COptimizeParameter>> GetVisibleItemsFunc { get; set; }

        public Boolean AllSelect {
            get => GetProperty(() => AllSelect);
            set {
                SetProperty(() => AllSelect, value);
                // Pushes the new state to the items unless the change came from SetAllSelectState.
                SetItemsSelectState(value);
            }
        }

        /// <summary>
        /// Raising isSetting around the loop stops the per-item changes from re-entering the check
        /// handlers.
        /// </summary>
        void SetItemsSelectState(Boolean isSelect) {
            if (isSetting) return;
            var items = GetVisibleItemsFunc == null ? Parameters.ToList() : GetVisibleItemsFunc();
            isSetting = true;
            foreach (var param in items) {
                param.bSelected = isSelect;
            }
            isSetting = false;
        }

        void Checked_Executed() {
            if (isSetting) return;
            var items = GetVisibleItemsFunc == null ? Parameters.ToList() : GetVisibleItemsFunc();
            var state = true;
            // All-selected only when the list is non-empty and nothing is unchecked; e.g. 3
            // visible items with one unchecked gives false.
            if (items.Count < 1 || items.FirstOrDefault(c => !c.bSelected) != null) {
                state = false;
            }
            SetAllSelectState(state);
        }

        /// <summary>
        /// With isSetting raised, the AllSelect setter skips SetItemsSelectState, so only the
        /// checkbox changes and no items are touched.
        /// </summary>
        private void SetAllSelectState(bool isSelect) {
            isSetting = true;
            AllSelect = isSelect;
            if (ApplyToRunningTasksVM.RefreshSelectAllAction != null) {
                ApplyToRunningTasksVM.RefreshSelectAllAction(true);
            }
            isSetting = false;
        }

        /// <summary>
        /// Unchecking any one item clears the select-all checkbox without changing other items.
        /// </summary>
        void UnChecked_Executed() {
            if (isSetting) return;
            SetAllSelectState(false);
        }

        void Apply_Executed() {
            // Closes through the owner only when one is attached; Cancel_Executed makes the
            // identical call.
            if (DocumentOwner != null) {
                DocumentOwner.Close(this, true);
            }
        }
        void Cancel_Executed() {
            if (DocumentOwner != null) {
                DocumentOwner.Close(this, true);
            }
        }
        void ActitiveChecked_Executed() {
            // Checks the sliding-optimize permission; when it is not granted, the source's sliding
            // args are switched back to inactive.
            var result = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().QryPermissionAndPrompt(NativePrivilegeType.PSA_SLIDINGOPTIMIZE, true, null, "", "");
            if (!result.Enable) {
                OptimizeSetting.SlidingArgsSetting.IsActitive = false;
                return;
            }
        }
        public IDocumentOwner DocumentOwner { get; set; }
        #region IDocumentContent
        /// <summary>
        /// Closing is never cancelled and nothing is released on destroy.
        /// </summary>
        public void OnClose(System.ComponentModel.CancelEventArgs e) { }
        public void OnDestroy() { }
        public object Title => FixedTitle;
        #endregion
    }
}
