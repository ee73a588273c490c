using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using BriviVik.Modules.Common.ViewModels;
using ZenleTec.Modules.Entities.StrategyResearch;
using DevExpress.Mvvm.UI;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Services.Model.GoodsProperty;
using BriviVik.Modules.KChart.Views;
using BriviVik.Common.Interface;
using Microsoft.Practices.ServiceLocation;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class StrategyResearchDataViewModel : BaseDocumentGangedViewModel
    {
        /// <summary>
        /// Opens the batch-setting dialog for the selected instruments of the current research
        /// unit. The dialog is seeded from the first selected unit only, and the changes run later
        /// in the callback.
        /// </summary>
        private void BatchSetting_Executed()
        {
            if (CurrentResearchUnit == null)
            {
                MessageBoxService.ShowMessage("请选择操作的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Units that are waiting or running report EnableChange false and are rejected before
            // any dialog opens.
            if (!CurrentResearchUnit.DataObject.EnableChange)
            {
                MessageBoxService.ShowMessage("不能修改等待及运行中的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var _OpList = ReadSelectedResearchUnitGoods(false);
            if (_OpList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择用户的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Only the first selected entry is checked for a main instrument. Later entries may
            // lack one and still reach the service.
            if (_OpList[0].UnitModel.Main == null)
            {
                MessageBoxService.ShowMessage("请选择用户的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The first instrument of the first entry supplies the initial settings shown in the
            // dialog. This throws if its SelectedGoodsList is empty.
            var _Setting = _OpList.First().SelectedGoodsList.First().GoodsSetting;
            var _IModuleService = ServiceLocator.Current.GetInstance<IModuleService>();
            var _CProgramTradeSetting = new CProgramTradeSetting();
            // The dialog works on a fresh copy, so the unit's own TacticTradeSetting stays
            // untouched until the service applies the result.
            _CProgramTradeSetting.UnitSetting.Update(_OpList[0].UnitModel.TacticTradeSetting);
            _IModuleService.ShowBatchSetting("策略研究--策略单元设置", _Setting, _CProgramTradeSetting, (enableModel, setting, unittradesetting)
              =>
            {
                // The list is filtered again inside the callback. A unit may have started running
                // while the dialog was open, and only units that still allow change are passed on.
                var err = ResearchService.BatchSetting(this.StrategyResearchModel, _OpList.Where(c => c.UnitModel.EnableChange).ToList(), enableModel, setting, unittradesetting);
                // A null error, or the no-error code, counts as success. Only then is the
                // workspace marked modified.
                if (err != null && err.no != torsafen.NativeErrCode.EN_OK)
                {
                    MessageBoxService.ShowMessage(string.Format("策略单元设置失败，原因:{0}", err.note), "提示", MessageButton.OK, MessageIcon.Information);
                    return;
                }
                WorkspaceIsChanged = true;
            }
            );
        }
        public void RestoreCategorySettings()
        {
            // Units that are waiting or running are dropped before the empty check, so a selection
            // made only of them reports that nothing can be operated on.
            var _OpList = ReadSelectedResearchUnitGoods(false).Where(c => c.UnitModel.EnableChange).ToList();
            if (_OpList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择可操作的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Restoring defaults overwrites the instruments' trade settings, so the user must
            // confirm it. Any answer other than Yes cancels.
            if (MessageBoxService.ShowMessage("确定要将选中商品的交易设置恢复为默认？", "恢复品种交易设置", MessageButton.YesNo, MessageIcon.Question) != MessageResult.Yes)
                return;
            ResearchService.RestoreCategorySettings(this.StrategyResearchModel, _OpList.Where(c => c.UnitModel.EnableChange).ToList());
            WorkspaceIsChanged = true;
        }
        private void SyncByMainRange_Executed()
        {
            var _OpList = ReadSelectedResearchUnitGoods(false).Where(c => c.UnitModel.EnableChange).ToList();
            if (_OpList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择可操作的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Syncing needs a main instrument to copy the range from. Only the first unit in the
            // list is checked.
            if (_OpList[0].UnitModel.Main == null)
            {
                MessageBoxService.ShowMessage("请选择含有主图层的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (MessageBoxService.ShowMessage("确定要将选中子商品的数据范围同步为和它们主商品的数据范围一致？", "数据范围同步确认", MessageButton.YesNo, MessageIcon.Question) != MessageResult.Yes)
                return;
            ResearchService.SyncByMainRange(this.StrategyResearchModel, _OpList.Where(c => c.UnitModel.EnableChange).ToList());
            WorkspaceIsChanged = true;

        }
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
            // Passing true selects instruments differently from the batch and sync commands, which
            // pass false.
            var _OpList = ReadSelectedResearchUnitGoods(true);
            if (_OpList.Count == 0)
            {
                MessageBoxService.ShowMessage("请选择用户的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // ShowSwitchGoods sets m_SwitchGoods to the chosen instrument. Null means the user
            // cancelled and nothing changes.
            ShowSwitchGoods();
            if (m_SwitchGoods == null)
            {
                return;
            }
            var err = ResearchService.SwitchGoods(this.StrategyResearchModel, _OpList.Where(c => c.UnitModel.EnableChange).ToList(), m_SwitchGoods);
            if (err != null && err.no != torsafen.NativeErrCode.EN_OK)
            {
                MessageBoxService.ShowMessage(string.Format("商品切换失败，原因:{0}", err.note), "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            WorkspaceIsChanged = true;

        }
        private void EditorTactics_Executed()
        {
            var _OpList = ReadSelectedResearchTreeUnits();
            if (_OpList.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Strategies are deduplicated by code and author. Each formula then opens in one
            // editor, however many selected units share it.
            var _Strategies = new Dictionary<StrategyCodeKey, bool>();
            foreach (var c in _OpList)
            {
                foreach (var tactic in c.DataObject.Tactics)
                {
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
            foreach (var ss in _Strategies)
            {
                _IModuleService.ShowTacticEditor(ss.Key.Code, ss.Key.Author, false);
            }
        }
        private void SetTactics_Executed()
        {
            // Applying formulas is refused while units are still being created or loaded.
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
            // Units are sorted by sequence. The lowest-sequence unit becomes the template whose
            // tactics and trade setting seed the dialog, and it gets the full tactic items.
            _OpList.Sort((a, b) => a.SeqModel.Seq.CompareTo(b.SeqModel.Seq));
            var firstUnit = _OpList.First();
            if (!firstUnit.DataObject.EnableChange)
            {
                MessageBoxService.ShowMessage("不能修改等待及运行中的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            var ucTradeSetting = new TacticSettingUC(false, !ModuleItem.IsUICanModify(StrategyResearchModel.ModuleImportSetting), false);
            var _ViewModel = ucTradeSetting.ViewModel;
            // Every other research unit is passed as a possible target. The final flag tells the
            // dialog whether more than one unit is selected.
            _ViewModel.Reset(firstUnit.DataObject.Tactics, ResearchUnits.Where(d => d.DataObject != firstUnit.DataObject).Select(c => c.DataObject).ToList(), firstUnit.DataObject.TacticTradeSetting, 0, 0, _OpList.Count > 1);
            // Runs from inside the dialog and changes only the template unit's trade setting.
            _ViewModel.TradeSettingAction = () =>
            {
                WorkspaceIsChanged = true;
                ResearchService.SetTacticTradeSetting(this.StrategyResearchModel,
                    new List<ResearchUnitModel>() { firstUnit.DataObject },
                    _ViewModel.TacticTradeSetting);
            };
            // Runs from inside the dialog and applies the formula change to the units ticked in
            // it. Ticks are matched to units by sequence number, and units that cannot change are
            // skipped silently.
            _ViewModel.TradeUnitSetAction = () =>
            {
                var _OpList1 = new List<ResearchTreeUnitModel>();
                foreach (var tradeunit in _ViewModel.TradeUnitSelects)
                {
                    if (tradeunit.bSelected)
                    {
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
                // Numeric parameters are reset before items and parameters are read, so the read
                // gets the edited values.
                _ViewModel.TacticParamItemsViewModel.ResetNumricParams();
                WorkspaceIsChanged = true;
                var _TacticItems = _ViewModel.TacticParamItemsViewModel.GetTacticItems(false);
                var _TacticsParameterSelect = _ViewModel.TacticParamItemsViewModel.GetTacticParams(false);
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
                var _UpdateDataObjects = _OpList1.Select(c => c.DataObject).ToList();
                _ViewModel.ResetInfos(_UpdateDataObjects);
                if (_ViewModel.EnableSetTradeUnit)
                {
                    ResearchService.SetTacticTradeSetting(this.StrategyResearchModel,
                        _UpdateDataObjects,
                        _ViewModel.TacticTradeSetting);
                }
            };
            var options = new FormOptions("策略研究--公式应用设置") { Owner = null, FormSize = ucTradeSetting.Size, ShowDialog = true, ShowMaximizeBox = false, ShowMinimizeBox = false, ShowInTaskbar = false, NoResize = false, PressEscKeyToClose = true };
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ucTradeSetting, options) != DialogResult.OK)
            {
                return;
            }
            // Confirming with OK marks the workspace as modified even if no unit below can change.
            WorkspaceIsChanged = true;
            _ViewModel.TacticParamItemsViewModel.ResetNumricParams();
            // Passing true reads the template's complete item set. The template is always covered,
            // never appended to or removed from, whatever AddType says.
            var _TacticItems1 = _ViewModel.TacticParamItemsViewModel.GetTacticItems(true);
            if (firstUnit.DataObject.EnableChange)
            {
                // The template is looked up again in ResearchUnits by its data object, so the tree
                // entry that is used is the current one.
                CoverTradeFormulas(new List<ResearchTreeUnitModel>() { ResearchUnits.First(c => c.DataObject == firstUnit.DataObject) }, _TacticItems1, _ViewModel.TacticParamItemsViewModel.GetTacticParams(true));
            }
            // The template is removed from the list here. This step must follow the sort and the
            // cover step, or the template would also get the add type applied to it below.
            _OpList.RemoveAt(0);
            var _OpList2 = _OpList.Where(c => c.DataObject.EnableChange).ToList();
            if (_OpList2.Count < 1)
            {
                return;
            }
            // Passing false reads the set meant for the other units. This differs from the
            // template's set, which was read with true.
            _TacticItems1 = _ViewModel.TacticParamItemsViewModel.GetTacticItems(false);
            var _TacticsParameterSelect1 = _ViewModel.TacticParamItemsViewModel.GetTacticParams(false);
            // The other units follow the chosen mode: cover replaces their formulas, append adds
            // to them, and remove deletes the listed items.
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
            // A trade setting is copied to the other units only when the dialog allows it.
            if (_ViewModel.EnableSetTradeUnit)
            {
                ResearchService.SetTacticTradeSetting(this.StrategyResearchModel,
                    _UpdateDataObjects1,
                    _ViewModel.TacticTradeSetting);
            }
        }
    }
}
