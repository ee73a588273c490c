using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.KChart.Services;
using BriviVik.Modules.KChart.Views;
using BriviVik.Modules.Model;
using BriviVik.Modules.TradeUnit.Services;
using torsafen;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Common;
using ZenleTec.Modules.Interfaces.TradeUnit;
using DalnoTia.Modules.Interfaces.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Views {
    /// <summary>策略交易视图模型</summary>
    public partial class ProgramTradeViewModel : BaseDocumentGangedViewModel {
        #region commands
        #region 策略设置
        /// <summary>策略设置 - 命令执行方法</summary>
        private void SetTactics_Executed() {
            var lsSelected = ReadSelectedTradeTreeUnits(false).Where(c => c.DataObject.Loaded).ToList();
            if (lsSelected.Count < 1) {
                MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Sorting by Seq makes the first unit in tree order the template. Its formulas, trade
            // setting and bar counts fill the dialog.
            lsSelected.Sort((TradeTreeUnitModel a, TradeTreeUnitModel b) => {
                return a.Seq.CompareTo(b.Seq);
            });
            TradeTreeUnitModel firstUnit = lsSelected.First();
            Int32 nSetedMaxBarsBack = m_ProgramTradeService.GetSetedMaxBarsBack(firstUnit.DataObject.ID);
            Int32 nExecuteMaxBarsBack = m_ProgramTradeService.GetExecuteMaxBarsBack(firstUnit.DataObject.ID);
            var frmaSet = new TacticSettingUC(false, !ModuleItem.IsUICanModify(this.ModuleImportSetting), false);
            TacticSettingViewModel vm = frmaSet.ViewModel;
            vm.Reset(
                       firstUnit.DataObject.Formulars.Select(c => c.TacticSetting).ToList(),
                       TradeUnits.Where(d => d.DataObject.Loaded && d.DataObject.ID != firstUnit.DataObject.ID).Select(c => c.DataObject).ToList(),
                       firstUnit.DataObject.StrategyTradeSetting.TradeSetting,
                       nSetedMaxBarsBack, nExecuteMaxBarsBack, lsSelected.Count > 1);
            vm.TradeSettingAction = () => {
                WorkspaceIsChanged = true;
                firstUnit.DataObject.StrategyTradeSetting.TradeSetting.CopyFrom(vm.TacticTradeSetting);
                m_ProgramTradeService.SetStrategySetting(new List<CTradeUnitStrategyTradeSetting>() { firstUnit.DataObject.StrategyTradeSetting });
            };
            // Runs while the dialog is still open and applies the current choice to the units
            // ticked in the dialog. This is separate from the selected units that are handled
            // after OK.
            vm.TradeUnitSetAction = () => {
                List<TradeUnitModel> tradeunitlist = new List<TradeUnitModel>();
                foreach (TradeUnitIDNamePair tradeunit in vm.TradeUnitSelects) {
                    if (!tradeunit.bSelected) {
                        continue;
                    }

                    TradeTreeUnitModel model = TradeUnits.FirstOrDefault(c => c.ID == tradeunit.nID);
                    if (model != null) {
                        tradeunitlist.Add(model.DataObject);
                    }
                }

                if (tradeunitlist.Count < 1) {
                    return;
                }
                // The numeric parameters are reset before the items are read, so that the items
                // and params reflect the edited values.
                vm.TacticParamItemsViewModel.ResetNumricParams();
                WorkspaceIsChanged = true;
                List<TacticItem> _TacticItems = vm.TacticParamItemsViewModel.GetTacticItems(false);
                List<CTacticsParameterSelect> _TacticParams = vm.TacticParamItemsViewModel.GetTacticParams(false);
                switch(vm.AddType) {
                case EAddType.Cover:
                    CoverTradeFormulas(tradeunitlist, _TacticItems, _TacticParams);
                    break;
                case EAddType.Add:
                    AppendTradeFormular(tradeunitlist, _TacticItems, _TacticParams);
                    break;
                case EAddType.Delete:
                    RemoveTradeFormular(tradeunitlist, _TacticItems);
                    break;
                }
                vm.ResetInfos(tradeunitlist);

                if (vm.EnableSetTradeUnit) {
                    tradeunitlist.ForEach(c => {
                        c.StrategyTradeSetting.TradeSetting.CopyFrom(vm.TacticTradeSetting);
                    });

                    m_ProgramTradeService.SetStrategySetting(tradeunitlist.Select(c => c.StrategyTradeSetting).ToList());
                }
            };
            FormOptions f = new FormOptions("策略交易--公式应用设置") {
                Owner = null, FormSize = frmaSet.Size, ShowDialog = true, ShowMaximizeBox = false,
                ShowMinimizeBox = false, ShowInTaskbar = false, NoResize = false,
                PressEscKeyToClose = true
            };
            // Anything other than OK leaves the selected units untouched. Any changes already made
            // through the two in-dialog actions stay in place.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(frmaSet, f) != DialogResult.OK) {
                return;
            }
            WorkspaceIsChanged = true;
            //应用第一个策略单元
            vm.TacticParamItemsViewModel.ResetNumricParams();
            // The first unit always has its formulas overwritten with the full result (the true
            // flag), whatever add type was chosen. Only the remaining units follow vm.AddType.
            List<TacticItem> TacticItems = vm.TacticParamItemsViewModel.GetTacticItems(true);
            CoverTradeFormulas(new List<TradeUnitModel>() { firstUnit.DataObject }, TacticItems, vm.TacticParamItemsViewModel.GetTacticParams(true));
            //应用后继的策略单元
            lsSelected.RemoveAt(0);
            // With only one unit selected, nothing remains after removing it, and the method stops
            // here.
            List <TradeUnitModel> tradeunitlist1 = lsSelected.Select(c => c.DataObject).ToList();
            if (tradeunitlist1.Count < 1) {
                return;
            }

            TacticItems = vm.TacticParamItemsViewModel.GetTacticItems(false);
            List<CTacticsParameterSelect> selects = vm.TacticParamItemsViewModel.GetTacticParams(false);
            switch (vm.AddType) {
            case EAddType.Cover:
                CoverTradeFormulas(tradeunitlist1, TacticItems, selects);
                break;
            case EAddType.Add:
                AppendTradeFormular(tradeunitlist1, TacticItems, selects);
                break;
            case EAddType.Delete:
                RemoveTradeFormular(tradeunitlist1, TacticItems);
                break;
            }
            // The trade setting is copied to the remaining units only when the dialog allows it.
            // The first unit is not updated on this path.
            if (vm.EnableSetTradeUnit) {
                tradeunitlist1.ForEach(c => {
                    c.StrategyTradeSetting.TradeSetting.CopyFrom(vm.TacticTradeSetting);
                });
                m_ProgramTradeService.SetStrategySetting(tradeunitlist1.Select(c => c.StrategyTradeSetting).ToList());
            }
        }
        /// <summary>覆盖式应用交易公式</summary>
        private void CoverTradeFormulas(List<TradeUnitModel> lsTradeUnits, List<TacticItem> lsTactics, List<CTacticsParameterSelect> lsSelects) {
            List<CTacticSetting> settings = new List<CTacticSetting>();
            foreach (TradeUnitModel item in lsTradeUnits) {
                // One list is reused for every unit and cleared here, so settings never leak from
                // one unit to the next.
                settings.Clear();
                foreach (TacticItem tactic in lsTactics) {
                    TradeFormularModel formu = item.Formulars.Find(c => string.Compare(c.Code, tactic.Code) == 0);
                    if (formu == null) {
                        settings.Add(new CTacticSetting(tactic.Tactic, true));
                    } else {
                        settings.Add(new CTacticSetting(formu.TacticSetting));
                    }
                }
                // Replaces the list with the copies returned by the helper, so
                // ResetTacticParameters edits the copies it returns and not the TacticSetting
                // objects still held by the unit's formulas.
                settings = CKChartCopyHelper.Instance.GetNewTacticSettings(settings);
                ResetTacticParameters(settings, lsSelects);
                m_ProgramTradeService.CoverTradeFormular(item, settings);
            }
        }
        /// <summary>增量应用交易公式</summary>
        private void AppendTradeFormular(List<TradeUnitModel> tradeunitlist, List<TacticItem> lsTactics, List<CTacticsParameterSelect> lsSelects) {
            List<CTacticSetting> settings = new List<CTacticSetting>();
            foreach (TradeUnitModel unit in tradeunitlist) {
                settings.Clear();
                foreach (TacticItem _Tactic in lsTactics) {
                    TradeFormularModel formu = unit.Formulars.Find(c => string.Compare(c.Code, _Tactic.Code) == 0);
                    if (formu == null) {
                        settings.Add(new CTacticSetting(_Tactic.Tactic, true));
                    } else if (ResetTacticParameters(new List<CTacticSetting>() { formu.TacticSetting }, lsSelects)) {
                        NativeError err = m_ProgramTradeService.SetFormularParameterSetting(unit, formu.TacticSetting);
                        if (err != null && err.no != NativeErrCode.EN_OK) {
                            MessageBoxService.ShowMessage(
                                String.Format("在策略单元:{0}上修改策略:{1}参数失败，原因:{2}", unit.ShowName, formu.Code,
                                            err.note), "提示", MessageButton.OK, MessageIcon.Information);
                        }
                    }
                }
                // A unit that already has every formula has nothing to insert, so the append call
                // is skipped for it.
                if (settings.Count < 1) {
                    continue;
                }
                settings = CKChartCopyHelper.Instance.GetNewTacticSettings(settings);
                ResetTacticParameters(settings, lsSelects);
                NativeError error = m_ProgramTradeService.AppendTradeFormulaItems(unit, settings);
                if (error != null && error.no != NativeErrCode.EN_OK) {
                    MessageBoxService.ShowMessage(
                        String.Format("在策略单元:{0}上插入策略失败，原因:{1}", unit.ShowName, error.note), "提示",
                        MessageButton.OK, MessageIcon.Information);
                }
            }
        }
        /// <summary>设置交易策略参数</summary>
        private bool ResetTacticParameters(List<CTacticSetting> lsTactics, List<CTacticsParameterSelect> lsSelects) {
            Boolean bResult = false;
            foreach (CTacticsParameterSelect item in lsSelects) {
                CTacticSetting setting = lsTactics.FirstOrDefault(c => String.Compare(c.Master.Code, item.strTacticCode) == 0);
                if (setting == null) {
                    continue;
                }
                CTacticsParameter param = setting.Parameters.Find(c => String.Compare(c.Name, item.Parameter.Name) == 0);
                // Equal values are skipped so that they do not count as a change. The caller
                // relies on that result to avoid a needless native parameter update.
                if (param == null || String.Compare(param.Value, item.Parameter.Value) == 0) {
                    continue;
                }
                param.Value = item.Parameter.Value;
                bResult = true;
            }

            return bResult;
        }
        /// <summary>删除交易公式</summary>
        private void RemoveTradeFormular(List<TradeUnitModel> tradeunitlist, List<TacticItem> lsTactics) {
            foreach (TradeUnitModel unit in tradeunitlist) {
                foreach (TacticItem item in lsTactics) {
                    NativeError error = m_ProgramTradeService.RemoveTradeFormular(unit, item.Code);
                    if (error != null && error.no != NativeErrCode.EN_OK) {
                        MessageBoxService.ShowMessage(
                            String.Format("在策略单元:{0}上删除策略:{1}失败，原因:{2}", unit.ShowName, item.Code,
                                error.note), "提示", MessageButton.OK, MessageIcon.Information);
                    }
                }
            }
        }
        #endregion

        #region 参数动态修改
        /// <summary>
        /// Pushes changed parameters to a running unit without restarting it. Only the first
        /// selected unit, in Seq order, is used; any other selected units are ignored.
        /// </summary>
        private void ParamDynamicChange_Executed() {
            var lsSelected = ReadSelectedTradeTreeUnits(false).Where(c => c.DataObject.Loaded).ToList();
            if (lsSelected.Count < 1) {
                MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            lsSelected.Sort((TradeTreeUnitModel a, TradeTreeUnitModel b) => {
                return a.Seq.CompareTo(b.Seq);
            });
            TradeUnitModel unitinfo = lsSelected.First().DataObject;
            // Units that are waiting are refused, since a parameter change is only published to a
            // running strategy.
            if (unitinfo.IsStatuWait) {
                MessageBoxService.ShowMessage("请选择运行中的策略单元动态修改参数！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            List<TradeFormularModel> lsformers = unitinfo.Formulars;
            // The dialog is shown only if at least one formula has parameters to edit.
            if (lsformers.Count < 1 || !lsformers.Exists(c => c.TacticSetting.Parameters.Count > 0)) {
                MessageBoxService.ShowMessage("没有可以修改的公式参数！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            List<CTacticSetting> settings = ServiceLocator.Current.GetInstance<IModuleService>().ShowTacticParamSettingUC(
                    null, "参数动态修改 - 运行中动态修改参数，不重新运行" ,lsformers.Select(c => c.TacticSetting).ToList(), false);
            // Null means the parameter dialog was cancelled, so nothing is published.
            if (settings == null) {
                return;
            }

            // Every exception thrown while publishing is swallowed. The workspace is still marked
            // as changed afterwards, and no error is reported.
            try {
                ISysGeneralEventService service = ServiceLocator.Current.GetInstance<ISysGeneralEventService>();
                foreach (CTacticSetting setting in settings) {
                    if (setting.Parameters.Count < 1) {
                        continue;
                    }
                    // A strategy with no create source has nothing to address, so it is skipped
                    // without publishing.
                    String strCode = ProgramTradeService.GetCreateSource(unitinfo.ID, setting.StrategyCode);
                    if (String.IsNullOrEmpty(strCode)) {
                        continue;
                    }
                    service.publishParamChangeEvent(strCode,
                        setting.Parameters.ToDictionary(c => c.Name, d => d.Value));
                }
            }
            catch {
            }
            WorkspaceIsChanged = true;
        }
        #endregion
        #endregion
    }
}
