using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using DevExpress.Mvvm;
using BriviVik.Modules.Common.ViewModels;
using ZenleTec.Modules.Entities.StrategyResearch;
using ZenleTec.Modules.Interfaces.TradeUnit;
using System.Windows.Forms;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix.Log;
using CyvaNix.Common;
using BriviVik.Common;
using BriviVik.Modules.KChart.Services;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Entities.Tactic;
using torsafen;

using BriviVik.Common.Interface;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Services.Model.GoodsProperty;
using System.IO;
using Microsoft.Win32;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Entities.Rpt;
using BriviVik.Modules.KChart.Views;
using BriviVik.Modules.Rpt;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ZenleTec.Modules.Interfaces.Trade;
using BriviVik.Modules.Common;

using BriviVik.Modules.Model;
using ZenleTec.Modules.Interfaces;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class StrategyResearchDataViewModel : BaseDocumentGangedViewModel
    {

        /// <summary>
        /// 增加公式
        /// </summary>
        private void AppendTradeFormular(List<ResearchTreeUnitModel> tradeunitlist, List<TacticItem> lsTactics, List<CTacticsParameterSelect> lsSelects)
        {
            // One buffer reused across units; cleared per unit so tactics collected for one unit
            // are never appended to the next.
            List<CTacticSetting> lsTempTactics = new List<CTacticSetting>();

            foreach (var tradeunit in tradeunitlist)
            {
                lsTempTactics.Clear();
                //获取需要增加的公式列表
                foreach (var tactic in lsTactics)
                {
                    // Tactics are matched by Master.Code with an ordinal, case-sensitive compare;
                    // a tactic already on the unit is re-parameterised instead of added twice.
                    var setting = tradeunit.DataObject.Tactics.Find(c => string.Compare(c.Master.Code, tactic.Code) == 0);
                    if (setting == null)
                    {
                        lsTempTactics.Add(new CTacticSetting(tactic.Tactic, true));
                    }
                    else
                    {
                        // Only settings whose parameter values actually differ reach the service,
                        // so unchanged tactics cause no native call and no warning.
                        var bChangeA = ResetTacticParameters(new List<CTacticSetting> { setting }, lsSelects);
                        if (bChangeA)
                        {
                            var error = ResearchService.SetFormularParameterSetting(StrategyResearchModel, tradeunit.DataObject, setting);
                            if (error != null && error.no != torsafen.NativeErrCode.EN_OK)
                            {
                                // A failure is reported per unit and tactic and the loop goes on,
                                // so one bad unit does not stop the rest.
                                MessageBoxService.ShowMessage(string.Format("在单元:{0}上修改策略:{1}参数失败，原因:{2}", tradeunit.DataObject.ShowName, setting.Master.Code, error.note), "提示", MessageButton.OK, MessageIcon.Warning);
                            }
                        }

                    }
                }
                //如果增加的公式列表数目大于0，则开始增加公式
                if (lsTempTactics.Count >= 1)
                {
                    // New settings are built from copies before the selected parameters are
                    // applied, so lsSelects is written onto the copies that are appended.
                    lsTempTactics = CKChartCopyHelper.Instance.GetNewTacticSettings(lsTempTactics, null, true);
                    ResetTacticParameters(lsTempTactics, lsSelects);
                    // All new tactics for a unit go in one call; the error shown then covers the
                    // whole batch, not a single tactic.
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
            // Every listed code is removed from every unit; a failure is shown and the next tactic
            // is still tried.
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


        private void ShowSwitchGoods()
        {
            // Cleared first so a dialog closed without a choice leaves no earlier instrument
            // behind.
            m_SwitchGoods = null;

            ClientHelper.ShowInsertGoodsTactic(ESearchType.ValidGoods, insertGoodsService_Inserted, true, true, true);
        }

        private void insertGoodsService_Inserted(object sender, InsertedEventArgs e)
        {
            if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count > 0)
            {
                // Only the first inserted item is kept; any further picks are ignored.
                m_SwitchGoods = e.InsertGoodsItems[0].CodeID;
            }
        }

        //导入指标单元
        private object GetImportPathResearchUnitObject(string path)
        {
            var importobj = BriviVik.Common.XmlSerialize.Deserialize<ResearchUnitModel>(path, "ResearchUnit", true);
            if (importobj != null)
            {
                // A file with no unit name but an old name gets its names rebuilt from that old
                // name.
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
            // The unit is renamed first so it cannot clash with an existing unit name in the same
            // group.
            unit.UnitName = this.ResearchService.NewUnitNameWithGroup(StrategyResearchModel, unit.GroupName, unit.UnitName);
            AddImportedUnit(ResearchService.GetUnitByTradeUnit(StrategyResearchModel, unit));
        }

        private void AddImportedUnit(ResearchUnitModel tr)
        {
            ResearchTreeUnitModel ru = new ResearchTreeUnitModel(ResearchService.LoadUnit(StrategyResearchModel, tr));
            // Range display values are refreshed on the unit and on every instrument before the
            // unit is shown.
            ru.RefreshRangeShowValues(false);
            foreach (var good in ru.Goods)
            {
                good.RefreshRangeShowValues(false);
            }
            ResearchUnits.Add(ru);
            // Marks the workspace dirty so the import is offered for saving.
            WorkspaceIsChanged = true;

        }

        /// <summary>
        /// 导入单元: bResearchUnit 时读研究单元文件(*.spf), 否则读策略单元文件(*.xml)并转为研究单元; 可统一改组名, 重名的自动改名.
        /// </summary>
        private void ImportUnits(bool bResearchUnit)
        {
            var uc = new ImportRenameUC();
            var viewModel = uc.ViewModel;
            if (bResearchUnit)
                viewModel.Init(GetImportPathResearchUnitObject, "单元文件(*.spf)|*.spf");
            else
                viewModel.Init(path => BriviVik.Common.XmlSerialize.Deserialize<TradeUnitModel>(path, "TradeUnit", true), "策略单元文件(*.xml)|*.xml");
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
            foreach (var item in viewModel.DtUnits.Values)
            {
                if (viewModel.EnableFix)
                    ((UnitNameBaseModel)item).GroupName = viewModel.FixStr;
                if (item is TradeUnitModel tradeUnit)
                {
                    ImportTradeUnit(tradeUnit);
                    continue;
                }
                var unit = (ResearchUnitModel)item;
                unit.UnitName = this.ResearchService.NewUnitNameWithGroup(StrategyResearchModel, unit.GroupName, unit.UnitName);
                AddImportedUnit(unit);
            }
        }

        private void ExportUnits(bool bResearchUnit)
        {
            // No selection shows a warning and does nothing; one unit uses a save dialog; more
            // than one uses the batch rename dialog.
            var units = ReadSelectedResearchUnits();
            if (units.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            if (units.Count > 1)
            {
                ExportRenameUC rename = new ExportRenameUC();
                var vm = rename.ViewModel;
                // The first selected unit seeds the rename dialog; the extension and filter follow
                // bResearchUnit (.spf for research units, .xml for trade units).
                vm.Init(units[0], bResearchUnit ? "*.spf" : "*.xml", bResearchUnit ? "单元文件(*.spf)|*.spf" : "策略单元文件(*.xml)|*.xml");
                // Validation runs while the dialog is open so a bad path or group name keeps it
                // open instead of closing with OK.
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
                var dialogResult = ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(rename, new FormOptions("批量导出命名", rename.Size, true, null));
                // The callback is detached after the dialog so it does not hold on to this view
                // model.
                rename.CheckOkFunc = null;
                if (dialogResult != DialogResult.OK)
                {
                    return;
                }
                var path = vm.PathStr;
                try
                {
                    // Creation errors are swallowed; a bad path only shows up when the save inside
                    // the logged try block fails.
                    Directory.CreateDirectory(path);
                }
                catch { }
                // Holds the user's last overwrite answer across the loop. Yes/No To All suppress
                // further prompts; Abort, the starting value, only matters once a prompt has
                // returned it.
                ECoverPromptResult result = ECoverPromptResult.Cancel;
                string fileName = string.Empty;
                string oldGroup = string.Empty;
                try
                {
                    foreach (var unit in units)
                    {
                        if (vm.EnableFix)
                        {
                            fileName = unit.GetFileNameWithNewGroup(vm.FixStr);
                        }
                        else
                        {
                            fileName = unit.FileName;
                        }
                        var filePath = System.IO.Path.Combine(path, string.Format("{0}.{1}", fileName, bResearchUnit ? "spf" : "xml"));
                        // Once YesToAll is chosen existing files are overwritten without asking
                        // again.
                        if (File.Exists(filePath) && result != ECoverPromptResult.AllYes)
                        {
                            if (result == ECoverPromptResult.AllNo)
                            {
                                continue;
                            }
                            var uc1 = new CoverPromptUC();
                            var vm1 = uc1.ViewModel;
                            vm1.Init("覆盖单元", string.Format("单元文件[{0}]已经存在, 是否覆盖同名文件?", fileName), true);
                            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc1, new FormOptions(vm1.FixStr, uc1.Size, true, null));

                            result = vm1.Result;
                            if (result == ECoverPromptResult.Cancel)
                            {
                                // Abort ends the whole export; units already written stay on disk.
                                return;
                            }
                            if (result == ECoverPromptResult.No || result == ECoverPromptResult.AllNo)
                            {
                                continue;
                            }
                        }

                        if (vm.EnableFix)
                        {
                            // The group is swapped only for the save and then put back, so the
                            // workspace unit keeps its group. If the save throws, the restore is
                            // skipped and the unit keeps the new group.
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
                    Logger.Error("导出策略单元出错", ex);
                }
            }
            else
            {
                var unit = units.First();
                var fd = new System.Windows.Forms.SaveFileDialog();
                fd.FileName = unit.FileName;
                fd.Filter = bResearchUnit ? "单元文件(*.spf)|*.spf" : "策略单元文件(*.xml)|*.xml";
                fd.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
                fd.Title = bResearchUnit ? "导出单元" : "导出策略单元";
                if (fd.ShowDialog() != DialogResult.OK)
                    return;
                // Remembers the chosen folder so the next dialog opens there.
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
            var info = new TradeUnitProgressInfo { ProcName = caption, Current = 0, Total = 1 };
            PushProgressInfo(info);
            await Task.Run(action);
            info.Current = 1;
            PushProgressInfo(info);
        }

        public async Task ExportParamUnits()
        {
            ImportRenameViewModel importRenameViewModel = new ImportRenameViewModel();
            var dicts = new Dictionary<string, object>();
            ResearchTreeUnitModel tru;
            var allUnits = ReadSelectedResearchUnits();
            if (allUnits.Count <= 0)
            {
                MessageBoxService.ShowMessage("未选择导出的单元", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            // Keyed by file name; two selected units with the same FileName make Add throw.
            foreach (var u in allUnits)
            {
                tru = new ResearchTreeUnitModel(u);
                dicts.Add(tru.DataObject.FileName, tru);
            }
            importRenameViewModel.FilterReadCode = (p) =>
            {
                object importobj = BriviVik.Common.XmlSerialize.Deserialize<ResearchTreeUnitModel>(p, "ResearchTreeUnitModel");
                if (importobj == null)
                    importobj = BriviVik.Common.XmlSerialize.Deserialize<ResearchUnitModel>(p, "ResearchUnit");
                return importobj;
            };
            importRenameViewModel.Init(dicts, "*.sng", "单元文件(*.sng)|*.sng");
            string[] oldCode;
            if (importRenameViewModel.FilterReadAction != null)
            {
                // When a filter action exists, each character of FilterRegEx becomes a
                // one-character string that ParamText is later compared against.
                oldCode = importRenameViewModel.FilterRegEx.ToCharArray().Select(p => p.ToString()).ToArray();
            }
            else
            {
                oldCode = new string[0];
            }

            var uc = new ImportRenameUC();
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

                // When units map to the same target name the later one overwrites the earlier in
                // htNewUnits, and the name is listed for the warning.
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
                // DtUnits is replaced with the renamed, de-duplicated map that the export loop
                // later reads.
                importRenameViewModel.DtUnits = htNewUnits;
                return true;
            };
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
                        // A ParamText equal to one of those characters means the parameter text is
                        // taken from the file name suffix, or from FilterParam when there is none;
                        // any failure also falls back to FilterParam.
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
            // Stored on the view model so other handlers can reach the dialog's state while it is
            // open.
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
            // A folder that cannot be created ends the export with a message before any file is
            // written.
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

            await ShowProcessWindow("正在导出文件，请稍等......", () =>
                      {
                          foreach (var item in importRenameViewModel.DtUnits)
                          {
                              // Each value is expected to be a CSettingParamModel whose BackObj is
                              // a ResearchTreeUnitModel; anything else throws inside the progress
                              // window.
                              var paramModel = item.Value as ZenleTec.Modules.Entities.Rpt.CSettingParamModel;
                              var unitData = ((ResearchTreeUnitModel)paramModel.BackObj).DataObject;
                              var dataFileName = CyvaNix.Common.NormalCommon.SubFileName(unitData.FileName, paramModel.ResultString, importRenameViewModel.FixPosition);
                              // Overwrites the unit's FileName in place, so the workspace unit
                              // keeps the exported name.
                              unitData.ResetNamesWithFileNameAndOldGroup(dataFileName);
                              ResearchService.SaveUnit(StrategyResearchModel, unitData, path);
                          }
                      }, null);
        }

        /// <summary>
        /// Scans layers in order and returns the first parameter with the given name under the
        /// given strategy whose step is enabled; null when none matches. Names are compared
        /// case-sensitively.
        /// </summary>
        internal static COptimizeParameter FindEnabledOptimizeParameter(string strategy, string param, List<OptimizeLayer> layers)
        {
            foreach (var item in layers)
            {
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
    }
}
