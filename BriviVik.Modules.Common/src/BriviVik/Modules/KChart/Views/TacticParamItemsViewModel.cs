/*
 * Drives an editable list of tactics, each a TacticTreeItemModel with its own optional parameter
 * selection plus child parameter rows. Init or AddTactics fill the list from saved settings or
 * from native strategy parameters. Two check layers are kept in step: per-tactic StrategyEnable
 * with the StrategyAllSelect header, and per-parameter bSelected with the AllSelect header, each
 * guarded by a reentrancy flag. Results are read by collecting parameter selections
 * (GetTacticParams), normalising their values (ResetNumricParams) and merging them by tactic code
 * and parameter name into fresh CTacticSetting objects. SaveAsDefault and RestoreDefault write
 * checked values to, or read them back from, the native strategy defaults.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Services.Tactic;

namespace BriviVik.Modules.KChart.Views
{
    [Export(typeof(TacticParamItemsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TacticParamItemsViewModel : ZenleTec.Modules.Interfaces.DocumentModuleViewModel
    {
        #region Method

        /// <summary>
        /// Display options remembered from Init so that AddTactics builds rows the same way later.
        /// </summary>
        bool m_useNameDesc = false;

        bool m_useNameAndCode = false;

        bool m_onlyNote = false;

        public ObservableCollection<TacticTreeItemModel> SelectedTactics { get; private set; } = new ObservableCollection<TacticTreeItemModel>();

        public TacticParamItemsViewModel()
        {
            this.Tactics = new ObservableCollection<TacticTreeItemModel>();
            this.InitCommands();
            this.StrategyInitCheckCommands();
            this.InitCheckCommands();
        }

        /// <summary>
        /// Rebuilds Tactics from scratch: one row per setting, with one parameter row per stored
        /// parameter; hideTradeVolume drops a parameter named tradeVolume, matched
        /// case-insensitively.
        /// </summary>
        public void Init(List<CTacticSetting> lsFormulars, bool hideTradeVolume= false, bool useNameDesc =false, bool nameAndCode = false, bool onlyNote = false)
        {
            m_useNameDesc = useNameDesc;
            m_useNameAndCode = nameAndCode;
            m_onlyNote = onlyNote;
            Tactics.Clear();
            ITacticManagerService tactitc = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ITacticManagerService>();
            foreach (var item in lsFormulars)
            {
                tactitc.IsNativeStrategyAttatched(item.Master);
                var ltp = item.Master.NativeStrategy?.GetStrategyParam();
                // When the native strategy's parameter count differs from the stored count, the
                // list is rebuilt in native order. Stored parameters are kept by name, missing
                // ones are created from the native definition, and stored names the native
                // strategy lacks are dropped. Example: stored [A,B], native [A,C,D] gives
                // [A(stored),C(new),D(new)]. Equal counts skip this step even if the names differ.
                if (ltp != null && ltp.Length != item.Parameters.Count)
                {
                    List<CTacticsParameter> templst = new List<CTacticsParameter>();
                    foreach (var paramItem in ltp)
                    {
                        var np = item.Parameters.Find(c => c.Name.Equals(paramItem.strName));
                        if (np == null)
                        {
                            templst.Add(new CTacticsParameter(paramItem));
                        }
                        else
                        {
                            templst.Add(np);
                        }

                    }
                    item.Parameters = templst;
                }
                TacticTreeItemModel itemMode = new TacticTreeItemModel(new TacticItem(item.Master), m_useNameDesc, m_useNameAndCode, item.Enabled);
                foreach (var p in item.Parameters)
                {
                    if (!hideTradeVolume || string.Compare(p.Name, "tradeVolume", true) != 0)
                    {
                        itemMode.AddParam(new CTacticsParameterSelect(item.Master.Code, item.Enabled, p, onlyNote));
                    }
                }
                this.Tactics.Add(itemMode);
            }
            // Recomputes both header check boxes from the freshly built rows; a null argument
            // means no single row is synced.
            this.StrategyCheckedCommand.Execute(null);
        }

        /// <summary>
        /// Normalises values first, then returns one setting per tactic with every parameter merged
        /// in, whatever its check state.
        /// </summary>
        public List<CTacticSetting> GetAllTacticSettings()
        {
            ResetNumricParams();
            return HandleResult(this.GetTacticParams(true));
        }

        /// <summary>
        /// Returns an empty list without touching values when no parameter is checked; otherwise
        /// normalises the values and builds settings only for tactics that have something checked.
        /// </summary>
        public List<CTacticSetting> ReadTacticBySelectedParam()
        {
            var lsSelected = GetTacticParams();
            if(lsSelected.Count == 0)
            {
                return new List<CTacticSetting>();
            }
            ResetNumricParams();
            return ReadTacticBySelectedParam(lsSelected);
        }

        private List<CTacticSetting> ReadTacticBySelectedParam(List<CTacticsParameterSelect> lsSelects)
        {
            List<CTacticSetting> lsSettings = new List<CTacticSetting>();
            foreach (var item in this.Tactics)
            {
                // A tactic is included when its own parameter is checked or any of its child
                // parameters is; its enabled flag comes from StrategyEnable.
                if(!item.bSelected && (item.Params.Where(c => c.bSelected).IsEmpty()))
                {
                    continue;
                }
                lsSettings.Add(new CTacticSetting(item.DataObject.Tactic, true) { Enabled = item.StrategyEnable });
            }
            ResetTacticParameters(lsSettings, lsSelects);
            return lsSettings;
        }

        /// <summary>
        /// 设置选股公式
        /// </summary>
        public bool ResetTacticParameters(List<CTacticSetting> lsTactics )
        {
            // Merges every parameter (checked or not) into the caller's settings and reports
            // whether any setting was changed.
            ResetNumricParams();
            var lsSelectedParamters = this.GetTacticParams(true);
            return this.ResetTacticParameters(lsTactics, lsSelectedParamters);
        }

        /// <summary>
        /// Unlike the private ReadTacticBySelectedParam, this includes every tactic in list order,
        /// checked or not.
        /// </summary>
        private List<CTacticSetting> HandleResult(List<CTacticsParameterSelect> lsSelects)
        {
            List<CTacticSetting> lsSettings = new List<CTacticSetting>();
            foreach (var item in this.Tactics)
            {
                lsSettings.Add(new CTacticSetting(item.DataObject.Tactic, true) { Enabled = item.StrategyEnable });
            }

            ResetTacticParameters(lsSettings, lsSelects);
            return lsSettings;
        }
        /// <summary>
        /// Merge rule: each selection is matched to a setting by exact, case-sensitive tactic code,
        /// then to a parameter by exact name. A missing parameter gets the selection's own
        /// CTacticsParameter object appended. A differing value is copied in with CopyData.
        /// Selections whose code matches no setting are ignored. The result is true if anything was
        /// added or copied.
        /// </summary>
        private bool ResetTacticParameters(List<CTacticSetting> lsTactics, List<CTacticsParameterSelect> lsSelects)
        {
            bool bUpdateCode = false;
            foreach (var item in lsSelects)
            {
                CTacticSetting setting = lsTactics.FirstOrDefault(c => string.Compare(c.Master.Code, item.strTacticCode) == 0);
                if (setting != null)
                {
                    CTacticsParameter cp = setting.Parameters.Find(c => string.Compare(c.Name, item.Parameter.Name) == 0);
                    if (cp == null)
                    {
                        setting.Parameters.Add(item.Parameter);
                        bUpdateCode = true;
                    }
                    else if (string.Compare(cp.Value, item.Parameter.Value) != 0)
                    {
                        cp.CopyData(item.Parameter);
                        bUpdateCode = true;
                    }
                }
            }
            return bUpdateCode;
        }

        public List<TacticItem> GetTacticItems(bool allSelect = false)
        {
            if (allSelect)
            {
                return this.Tactics.Select(c => c.DataObject).ToList();
            }
            // Without allSelect, keeps tactics that have no parameter selection of their own, plus
            // those whose own or child parameter is checked.
            return this.Tactics.Where(c => c.TacticsParameterSelect == null || c.bSelected || c.Params.FindIndex(p => p.bSelected) >= 0).Select(c => c.DataObject).ToList();
        }

        public ObservableCollection<TacticTreeItemModel> Tactics { get; private set; }

        public TacticBaseModel CurrentTactic
        {
            get { return GetProperty(() => CurrentTactic); }
            set { SetProperty(() => CurrentTactic, value); }
        }

        public List<CTacticsParameterSelect> GetSelectedTacticParams()
        {
            return GetTacticParams(false);
        }

        /// <summary>
        /// Lists the tactic's own selection first and then its child rows, in list order; allSelect
        /// ignores check state. A tactic with no own selection is skipped entirely, child rows
        /// included.
        /// </summary>
        public List<CTacticsParameterSelect> GetTacticParams(bool allSelect = false)
        {
            List<CTacticsParameterSelect> lsTacticsParameters = new List<CTacticsParameterSelect>();
            // 开始组装参数
            foreach (var item in this.Tactics)
            {
                if(item.TacticsParameterSelect == null)
                {
                    continue;
                }
                if (allSelect || item.bSelected)
                {
                    lsTacticsParameters.Add(item.TacticsParameterSelect);
                }
                if (item.Params.Count > 0)
                {
                    lsTacticsParameters.AddRange(item.Params.Where(c=> allSelect || c.bSelected).Select(c=>c.TacticsParameterSelect));
                }
            }
            return lsTacticsParameters;
        }


        /// <summary>
        /// Rewrites each value through COptimizeParameter.GetValueWithDataType using the
        /// parameter's DataType, for tactics that have their own selection and for their child
        /// rows. Tactics without one are left unchanged.
        /// </summary>
        public void ResetNumricParams()
        {
            foreach (var item in this.Tactics)
            {
                if(item.TacticsParameterSelect != null)
                {
                    item.strValue = COptimizeParameter.GetValueWithDataType(item.strValue, item.TacticsParameterSelect.Parameter.DataType);
                    foreach (var param in item.Params)
                    {
                        param.strValue = COptimizeParameter.GetValueWithDataType(param.strValue, param.TacticsParameterSelect.Parameter.DataType);
                    }
                }
            }
        }

        #endregion

        #region Command

        public DelegateCommand DeleteCommand { get; set; }
        public DelegateCommand MoveUpCommand { get; set; }
        public DelegateCommand MoveDownCommand { get; set; }
        private void InitCommands()
        {
            this.DeleteCommand = new DelegateCommand(Delete_Executed);
            this.MoveUpCommand = new DelegateCommand(MoveUp_Executed);
            this.MoveDownCommand = new DelegateCommand(MoveDown_Executed);
        }

        private void Delete_Executed()
        {
            List<TacticTreeItemModel> temp = null;
            // Takes a snapshot so that removing from Tactics does not disturb the selection being
            // iterated.
            temp = SelectedTactics.ToList();
            List<string> lstName = temp.Where(c => c.DataObject.Tactic.IsSightLess).Select(c => c.Code).ToList();
            // Tactics flagged IsSightLess need confirmation; cancelling aborts the whole delete,
            // including the tactics that are not flagged.
            if (lstName.Count > 0)
            {
                if (MessageBoxService.ShowMessage(string.Format("公式[{0}]仅限本工作区可用，删除后不可恢复，是否继续删除？",
                    string.Join(",", lstName)), "删除确认", MessageButton.OKCancel,DevExpress.Mvvm.MessageIcon.Question) != MessageResult.OK)
                {
                    return;
                }
            }
            foreach (var item in temp)
            {
                this.Tactics.Remove(item);
            }
        }

        private void MoveUp_Executed()
        {
            if (CurrentTactic == null)
            {
                return;
            }
            // The row is located by code, so with duplicate codes the first match moves; index 0
            // (or not found) leaves the list unchanged.
            var index = this.Tactics.FindIndex(c => String.Compare(c.Code, CurrentTactic.DataObject.Code) == 0);
            if(index > 0)
            {
                this.Tactics.Move(index, index - 1);
            }            
        }

        private void MoveDown_Executed()
        {
            if (CurrentTactic == null)
            {
                return;
            }
            var index = this.Tactics.FindIndex(c => String.Compare(c.Code, CurrentTactic.DataObject.Code) == 0);
            // The upper bound stops the last row moving down; -1 means the current tactic is not
            // in the list.
            if (index >= 0 && index < Tactics.Count-1)
            {
                this.Tactics.Move(index, index + 1);
            }
        }

        /// <summary>
        /// Appends tactics requested by lsFuncs together with any dependencies ClientHelper
        /// resolves against the native keys already present. A tactic whose code is already listed
        /// is removed and re-added at the end, rebuilt from native defaults and enabled, so its
        /// edited values and position are lost. A null or empty list does nothing.
        /// </summary>
        public void AddTactics(List<ZenleTec.Modules.Entities.Tactic.CFuncModel> lsFuncs)
        {
            if (lsFuncs != null && lsFuncs.Count > 0)
            {
                //获取扩增所需要的原生公式主键集合
                StrategyKeyCollection hashKeyStrategys = new StrategyKeyCollection();
                Dictionary<string, TacticTreeItemModel> originalDict = new Dictionary<string, TacticTreeItemModel>();

                foreach (var item in Tactics)
                {
                    hashKeyStrategys.Add(item.DataObject.Tactic.NativeStrategyKey);
                    // Only the first row per code is mapped, so a later duplicate with that code
                    // would survive the replacement.
                    if (!originalDict.ContainsKey(item.Code))
                    {
                        originalDict.Add(item.Code, item);
                    }
                }
                var lsInsertSettings = ClientHelper.GetInsertDependedSettings(lsFuncs, hashKeyStrategys);
                foreach (var item in lsInsertSettings)
                {
                    if(originalDict.ContainsKey(item.Master.Code))
                    {
                        Tactics.Remove(originalDict[item.Master.Code]);
                    }
                    var master = item.Master;
                    TacticTreeItemModel itemMode = new TacticTreeItemModel(new TacticItem(master), m_useNameDesc, m_useNameAndCode, true);
                    foreach (var p in master.NativeStrategy.GetStrategyParam())
                    {
                        itemMode.AddParam(new CTacticsParameterSelect(master.Code, true, new CTacticsParameter(p), m_onlyNote));
                    }
                    this.Tactics.Add(itemMode);
                    itemMode.Expand = true;
                }
            }
        }

        #endregion
        #region TACTICCHECK
        public bool StrategyAllSelect
        {
            get { return GetProperty(() => StrategyAllSelect); }
            // A user toggle of the header pushes the value to every row; programmatic updates go
            // through StrategySetAllSelectState, which sets the flag so that this push is skipped.
            set
            {
                SetProperty(() => StrategyAllSelect, value);
                StrategySetItemsSelectState(value);
            }
        }
        /// <summary>
        /// True while this view model is itself changing strategy check state, so handlers fired by
        /// those changes return early instead of recursing.
        /// </summary>
        private bool isStrategySetting = false;
        public DelegateCommand<object> StrategyUnCheckedCommand { get; set; }
        public DelegateCommand<object> StrategyCheckedCommand { get; set; }
        public void StrategyInitCheckCommands()
        {
           StrategyCheckedCommand = new DelegateCommand<object>(StrategyChecked_Executed);
           StrategyUnCheckedCommand = new DelegateCommand<object>(StrategyUnChecked_Executed);
        }

        /// <summary>
        /// When a row is passed, its parameters follow its StrategyEnable first. The header is then
        /// checked only if every tactic is enabled (for example, 3 enabled of 4 leaves it clear).
        /// Afterwards the parameter-layer header is recomputed, because parameter checks may have
        /// changed.
        /// </summary>
        private void StrategyChecked_Executed(object obj)
        {
            if (isStrategySetting)
            { return; }
            UpdateParemSelectedOnTactic(obj);
            var lsSelected = this.Tactics;
            if (lsSelected.Count < 1)
            {
                return;
            }
            bool bAllChecked = true;
            if (lsSelected.FindIndex(c => !c.StrategyEnable) >= 0)
            {
                bAllChecked = false;
            }
            this.StrategySetAllSelectState(bAllChecked);
            // 在总选中状态确认后，触发 CHECK 事件
            this.CheckedCommand.Execute(null);
        }

        private void StrategyUnChecked_Executed(object obj)
        {
            if (isStrategySetting)
            { return; }
            UpdateParemSelectedOnTactic(obj);
            // Any single uncheck clears the header without scanning the other rows.
            this.StrategySetAllSelectState(false);
            this.UnCheckedCommand.Execute(null);
        }

        /// <summary>
        /// 有参数公式状态受选股公式状态影响
        /// </summary>
        private void UpdateParemSelectedOnTactic(object obj)
        {
            if (obj != null)
            {
                TacticTreeItemModel item;
                item = obj as TacticTreeItemModel;
                if (item != null)
                {
                    item.bSelected = item.StrategyEnable;
                    foreach (var param in item.Params)
                    {
                        param.bSelected = item.StrategyEnable;
                    }
                }
            }
        }

        private void StrategySetAllSelectState(bool isSelect)
        {
            isStrategySetting = true;
            this.StrategyAllSelect = isSelect;
            isStrategySetting = false;
        }

        /// <summary>
        /// Sets every row's StrategyEnable under the guard, then recomputes the headers once. It is
        /// called with null, so row parameter checks are not synced here. An empty list skips the
        /// recompute.
        /// </summary>
        private void StrategySetItemsSelectState(bool isSelect)
        {
            if (isStrategySetting)
            { return; }
            isStrategySetting = true;
            bool hasItems = false;
            foreach (var item in this.Tactics)
            {
                hasItems = true;
                if (item.StrategyEnable != isSelect)
                {
                    item.StrategyEnable = isSelect;
                }
            }
            isStrategySetting = false;
            if (hasItems)
            {
                this.StrategyChecked_Executed(null);
            }
        }
        #endregion
        #region PARAMCHECK
        public bool AllSelect
        {
            get { return GetProperty(() => AllSelect); }
            // Same pattern as StrategyAllSelect, applied to parameter check boxes and guarded by
            // isSetting.
            set
            {
                SetProperty(() => AllSelect, value);
                SetItemsSelectState(value);
            }
        }
        private bool isSetting = false;
        public DelegateCommand UnCheckedCommand { get; set; }
        public DelegateCommand CheckedCommand { get; set; }
        public void InitCheckCommands()
        {
            this.CheckedCommand = new DelegateCommand(Checked_Executed);
            this.UnCheckedCommand = new DelegateCommand(UnChecked_Executed);
        }

        private void Checked_Executed()
        {
            if (isSetting)
            { return; }

            // Considers every parameter selection, so the header is checked only when none is
            // unchecked; with no parameters at all the header is left as it is.
            var lsSelected = GetTacticParams(true);
            if (lsSelected.Count < 1)
            {
                return;
            }

            bool bAllChecked = true;
            if (lsSelected.FindIndex(c => !c.bSelected) >= 0)
            {
                bAllChecked = false;
            }
            this.SetAllSelectState(bAllChecked);
        }

        private void UnChecked_Executed()
        {
            if (isSetting)
            { return; }
            this.SetAllSelectState(false);
        }

        private void SetAllSelectState(bool isSelect)
        {
            isSetting = true;
            this.AllSelect = isSelect;
            isSetting = false;
        }

        /// <summary>
        /// Only tactics that own a parameter selection are touched, together with their child rows,
        /// which matches the set GetTacticParams(true) scans.
        /// </summary>
        private void SetItemsSelectState(bool isSelect)
        {
            if (isSetting)
            { return; }
            isSetting = true;
            bool hasItems = false;
            foreach (var item in this.Tactics)
            {
                if (item.TacticsParameterSelect != null)
                {
                    hasItems = true;
                    if (item.bSelected != isSelect)
                    {
                        item.bSelected = isSelect;
                    }
                    foreach (var subItem in item.Params)
                    {
                        if (subItem.bSelected != isSelect)
                        {
                            subItem.bSelected = isSelect;
                        }
                    }
                }
            }
            isSetting = false;
            if (hasItems)
            {
                this.Checked_Executed();
            }
        }

        #endregion

        /// <summary>
        /// 保存设为默认
        /// </summary>
        public void SaveAsDefault()
        {
            // Builds settings only for tactics with checked parameters; an empty result shows a
            // warning and saves nothing.
            var tacticSettings = this.ReadTacticBySelectedParam();
            if(tacticSettings.Count < 1)
            {
                CyvaNix.Common.ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning, "请勾选需要设为默认的参数！");
                return;
            }
            
            foreach (var item in tacticSettings)
            {
                // Each setting's parameters, after merging, are converted and pushed both to the
                // service under the native strategy key and to the in-memory native strategy, so
                // later reads of the native parameters see the new defaults.
                List<torsafen.NativeStrategyParam> nwParamList = new List<torsafen.NativeStrategyParam>();
                foreach (var parameter in item.Parameters)
                {
                    nwParamList.Add(parameter.ConvertToDPR());
                }
                TacticService.Instance.UpdateFormulaParameters(item.Master.NativeStrategyKey, nwParamList);
                item.Master.NativeStrategy.UpdateParam(nwParamList.ToArray());
            }
            CyvaNix.Common.ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Commonly, "勾选的参数设定默认值成功！");
        }

        /// <summary>
        /// 恢复默认
        /// </summary>
        /// <returns>默认值</returns>
        public List<CTacticSetting> RestoreDefault()
        {
            // Only checked parameters are restored; with none checked, a warning is shown and an
            // empty list is returned.
            var selcets = GetTacticParams();
            if (selcets.Count < 1)
            {
                CyvaNix.Common.ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning, "请勾选需要恢复默认的参数！");
                return new List<CTacticSetting>();
            }
            ResetNumricParams();

            // Groups the checked selections by tactic code so that each tactic's native parameter
            // list is fetched once.
            Dictionary<string, List<CTacticsParameterSelect>> strategyParamSelects = new Dictionary<string, List<CTacticsParameterSelect>>();
            foreach (var item in selcets)
            {
                List<CTacticsParameterSelect> lstemp;
                if (strategyParamSelects.TryGetValue(item.strTacticCode, out lstemp))
                {
                    lstemp.Add(item);
                }
                else
                {
                    lstemp = new List<CTacticsParameterSelect>();
                    lstemp.Add(item);
                    strategyParamSelects.Add(item.strTacticCode, lstemp);
                }
            }

            foreach (var kv in strategyParamSelects)
            {
                var index = Tactics.FindIndex(c => String.Compare(c.Code, kv.Key) == 0);
                if (index != -1)
                {
                    var strategyParams = this.Tactics[index].DataObject.Tactic.NativeStrategy.GetStrategyParam();
                    foreach (var param in strategyParams)
                    {
                        // Selections are matched by strShow against the native parameter name.
                        // Each match is removed from the group, so two selections with the same
                        // name take successive native entries. Codes not found in Tactics are
                        // skipped.
                        var k = kv.Value.FindIndex(c => String.Compare(c.strShow, param.strName) == 0);
                        if (k != -1)
                        {
                            var temp = kv.Value[k];
                            kv.Value.RemoveAt(k);
                            temp.Parameter.Value = param.defaultValue;
                        }
                    }
                }
            }
            // Returns settings for all tactics, with the restored values merged in alongside the
            // untouched ones.
            return HandleResult(this.GetTacticParams(true));
        }
    }
}
