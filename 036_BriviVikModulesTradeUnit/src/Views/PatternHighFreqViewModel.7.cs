using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using BriviVik.Modules.Common.ViewModels;
using ZenleTec.Modules.Entities.Rpt;
using torsafen;
using BriviVik.Common.Interface;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Services.Model;
using CyvaNix.Common;
using ZenleTec.Modules.Interfaces.Rpt;
using System.Windows;
using BriviVik.Modules.Common.ViewModel.Common;
using BriviVik.Modules.Common.View.Common;
using System.ComponentModel;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class PatternHighFreqViewModel : BaseDocumentGangedViewModel
    {
        private void ProfitTest_Executed()
        {
            // A failed permission check returns silently, because QryPermissionAndPrompt is passed
            // true and is expected to show its own prompt.
            if (!ServiceLocator.Current.GetInstance<IModuleService>().QryPermissionAndPrompt(NativePrivilegeType.PSA_PERFORMTEST, true).Enable)
            {
                return;
            }
            // The report needs the unit's data and its status both loaded.
            if (CurrentTradeUnit == null || CurrentTradeUnit.DataObject.Loaded == false || CurrentTradeUnit.DataObject.IsStatuLoaded == false)
            {
                this.MessageBoxService.ShowMessage("请选择加载完成的代理单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            // Only formulas marked available for optimizing take part in the performance report.
            List<TradeFormularModel> formuls = CurrentTradeUnit.DataObject.Formulars.Where(c => c.TacticSetting.AvailabOptimizing).ToList();
            if (formuls.Count == 0)
            {
                this.MessageBoxService.ShowMessage("不存在有效的交易策略性能测试报告，请检查公式应用！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            var tacticMgr = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            // Any formula no longer found in the strategy list stops the whole report, rather than
            // just being skipped.
            foreach (var f in formuls)
            {
                if (tacticMgr.GetStrategy(f.Code, true, f.TacticSetting.Master.Author) == null)
                {
                    this.MessageBoxService.ShowMessage(string.Format("{0}已从公式列表中删除，不允许性能测试报告！", f.Code), "提示", MessageButton.OK, MessageIcon.Warning);
                    return;
                }
            }


            // The report is built from every loaded selected tree unit, not only from
            // CurrentTradeUnit. The checks above look only at the current unit.
            List<PatternTreeUnitModel> patternUnits = ReadSelectedTradeTreeUnits(false, true).Where(c => c.DataObject.Loaded).ToList();
            // Each unit is added as a data source under the service's workspace name, together
            // with its trade solution and goods.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowOnlyPortfolioReport(new CombiRptLoadDataArgs() { ReportSource = EReportSource.PortfolioReport, WorkSpace = PatternHighFreqService.WorkSpaceName, ExInfos = patternUnits.Select(c => new CAddDataSrcArg(PatternHighFreqService.WorkSpaceName, c.DataObject, PatternHighFreqService.ReadTradeSolution(c.DataObject), c.DataObject.Goods)).ToList() });
        }


        private void SelectUnit_Excecuted()
        {
            SendCodeId();
        }

        /// <summary>启动单元交易</summary>
        private void AutoTradeTradeUnit_Executed(object obj)
        {

        }

        /// <summary>
        /// 算法交易
        /// </summary>
        /// <param name="obj"></param>
        private void AlgorithmTradeUnit_Executed(object obj)
        {

        }

        /// <summary>显示辅助曲线</summary>
        private void ShowAssitCurve_Executed()
        {
            // Flipping the flag here only records the state. Anything that draws the curve has to
            // read EnableAssitCurve.
            EnableAssitCurve = !EnableAssitCurve;
        }

        /// <summary>查看k线</summary>
        private void ShowKChart_Executed()
        {
            ShowKCharts(false);
        }

        /// <summary>
        /// 查看下单历史
        /// </summary>
        private void ShowOrderHistory_Executed()
        {
            ShowKCharts(true);
        }




        private void ShowKCharts(bool bOrderHistory)
        {

            CFuncModel func = null;
            if (bOrderHistory == true)
            {
                func = ServiceLocator.Current.GetInstance<ITacticManagerService>().GetStrategy("orderReview", true);
                if (func == null)
                {
                    this.MessageBoxService.ShowMessage("公式获取失败", "提示", MessageButton.OK, MessageIcon.Warning);
                    return;
                }
                else
                {
                    if (func.IsCompile == false)
                    {
                        this.MessageBoxService.ShowMessage("公式orderReview未编译！", "提示", MessageButton.OK, MessageIcon.Warning);
                        return;
                    }
                }
            }

            var selectedGoods = ReadTradeUnitSelectedGoods().Where(c => c.PatternUnit.Loaded).ToList();
            // The selected goods are handed to the service before any chart opens, presumably so
            // the charts can read which goods are selected.
            PatternHighFreqService.SetTradeGoodsSelected(selectedGoods);

            var codeList = ReadSelectedTradeTreeUnits().Where(c => c.DataObject.Loaded == true).ToList();
            var modServ = ServiceLocator.Current.GetInstance<IModuleService>();
            var kchartCount = 0;
            List<string> emptyUnits = new List<string>();
            foreach (var unit in codeList)
            {
                // The check comes before opening. With a limit of 5, five charts open and the
                // warning shows when a sixth is reached, after which the remaining units are
                // skipped.
                if (kchartCount >= modServ.OneTimeOpenKChartLimit)
                {
                    this.MessageBoxService.ShowMessage(string.Format("一次性只能同时打开{0}个K线!", modServ.OneTimeOpenKChartLimit), "提示", MessageButton.OK, MessageIcon.Warning);
                    break;
                }

                // A fresh TradeUnitModel is built per chart, so the changes below to formulas and
                // data ranges go to the chart copy and leave the listed unit as it is.
                TradeUnitModel tunNew = new TradeUnitModel(unit.DataObject, false);

                if (bOrderHistory == true)
                {
                    var historys = PatternHighFreqService.GetOrderHistory(unit.DataObject.ID);
                    // A unit with no order history gets no chart, does not count toward the limit,
                    // and is listed in one warning after the loop.
                    if (historys == null || historys.Count < 1)
                    {
                        emptyUnits.Add(unit.DataObject.ShowName);
                        continue;
                    }

                    // For order history, the chart copy drops its own formulas and runs only
                    // orderReview. Its first parameter is given the order list formatted as
                    // "[a,b,c]", for example three orders become "[a,b,c]".
                    var tactic = new CTacticSetting(func, true);
                    tunNew.Formulars.Clear();
                    tunNew.Formulars.Add(new TradeFormularModel(tactic));
                    var param = tactic.Parameters.FirstOrDefault();
                    if (param != null)
                        param.Value = string.Format("[{0}]", string.Join(",", historys));
                }

                if (unit.IsStatuLoaded)
                {
                    // Goods whose data range is not already Sample are switched to a Sample range.
                    // It starts at the first bar already loaded for that goods and has no end
                    // date, so the chart covers the same data the unit has loaded.
                    if (tunNew.Goods.Exists(c => c.GoodsSetting.DataRangeSetting.DataRange.RangeType != NativeDataRangeType.SAMPLESIZE))
                    {
                        foreach (var goods in tunNew.Goods)
                        {
                            if (goods.GoodsSetting.DataRangeSetting.DataRange.RangeType != NativeDataRangeType.SAMPLESIZE)
                            {
                                var kunit = unit.ReadGoods(goods.ID);
                                // Goods with no loaded bars, or a zero begin time, keep their own
                                // range setting.
                                if (kunit != null && kunit.BarCount != 0 && kunit.BeginTime != 0)
                                {
                                    goods.GoodsSetting.DataRangeSetting.RangeType = NativeDataRangeType.SAMPLESIZE;
                                    goods.GoodsSetting.DataRangeSetting.EnableSampleEndDate = false;
                                    goods.GoodsSetting.DataRangeSetting.SampleStartDate = CyvaNix.Common.NormalCommon.UnixMillTimeToDateTime(kunit.BeginTime);
                                    goods.GoodsSetting.DataRangeSetting.SampleSettingToDataRange();
                                }
                            }
                        }
                    }
                }
                kchartCount++;
                modServ.ShowKChartUserControl(tunNew);
            }
            if (emptyUnits.Count > 0)
            {
                this.MessageBoxService.ShowMessage(string.Format("因获取不到数据，以下单元打开失败:{0}", string.Join(", ", emptyUnits)), "提示", MessageButton.OK, MessageIcon.Warning);
            }
        }

        private void PatternCreator_Executed()
        {
            // With no loaded unit selected, unit is null and the creator opens with null code and
            // author.
            var unit = ReadSelectedTradeUnit().FirstOrDefault(c => c.Loaded == true);
            ServiceLocator.Current.GetInstance<IModuleService>().ShowPatternCreator(unit?.PatternCode, unit?.PatternAuthor);
        }

        private void LayerDetailData_Executed()
        {
            // Only goods whose owning unit has finished loading are counted, and an empty result
            // stops before asking the service.
            var loaddeds = ReadTradeUnitSelectedGoods(false, true).Where(c => c.PatternUnit.Loaded).ToList();
            if (loaddeds.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择加载完成的数据源！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            var list = PatternHighFreqService.GetLayerDetailDatas(loaddeds);
            if (list == null || list.Count < 1)
            {
                this.MessageBoxService.ShowMessage("获取数据失败！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            var uc = new TradeUnitLayerDataUC();
            uc.ViewModel.Init(list);
            var options = new FormOptions(uc.ViewModel.Title as string)
            {
                ShowMinimizeBox = true,
                ShowMaximizeBox = true,
                ShowInTaskbar = true,
                NoResize = false,
                ShowDialog = false,
                FormSize = new System.Drawing.Size((int)(872 * (Win32Helper.ScaleX)), (int)(590 * Win32Helper.ScaleY)),
                StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen
            };

            ServiceLocator.Current.GetInstance<IModuleService>().ShowUserControl(uc, options);
        }

        private void CloseWin_Executed()
        {
        }

        void ChangeRemark_Executed()
        {
            // Only a loaded unit may have its remark edited.
            if (CurrentTradeUnit == null || CurrentTradeUnit.DataObject.Loaded == false)
            {
                this.MessageBoxService.ShowMessage("请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            PatternUnitModel patternUnit = CurrentTradeUnit.DataObject;
            var uc = new ChangeRemarkUC();
            var Model = uc.ViewModel;
            Model.TradeUnitName = patternUnit.ShowName;
            Model.TradeUnitRemark = patternUnit.Remark;

            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions("修改代理单元备注", uc.Size, true)) != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            // The remark is written only after the dialog returns OK, so a cancel leaves the unit
            // unchanged.
            PatternHighFreqService.UpdateTradeUnitRemark(patternUnit, Model.TradeUnitRemark);
        }

        void GroupRename_Executed()
        {
            // Units that are not loaded are left out of both the check and the rename.
            List<PatternUnitModel> selectUnits = ReadSelectedTradeUnit().Where(c => c.Loaded).ToList();
            if (selectUnits.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            var ucTradeRename = new UnitsRenameFixUC(false);
            var viewModel = ucTradeRename.ControlModel;

            var allNames = PatternHighFreqService.GetAllTradeUnitFileNames();
            // The box is prefilled from the current unit, not from the selection. This assumes
            // CurrentTradeUnit is non-null whenever a loaded unit is selected.
            viewModel.FixStr = CurrentTradeUnit.DataObject.GroupName;

            // Runs when OK is pressed and only checks names. Setting Cancel keeps the dialog open
            // so the user can change the input. No unit is renamed here, and the real rename runs
            // only after the dialog returns OK.
            viewModel.OKCommand = new DelegateCommand<CancelEventArgs>((x) =>
            {
                if (viewModel.UnitRenameFlag == EUnitRenameFlag.Custom)
                {
                    if (string.IsNullOrWhiteSpace(viewModel.FixStr))
                    {
                        this.MessageBoxService.ShowMessage("请输入代理单元组名！", "提示", MessageButton.OK, MessageIcon.Warning);
                        x.Cancel = true;
                        return;
                    }
                    else if (!CyvaNix.Common.NormalCommon.IsValidCode(viewModel.FixStr, false))
                    {
                        this.MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Warning);
                        x.Cancel = true;
                        return;
                    }
                    // Working copy of every existing file name. A unit that is renamed gives up
                    // its old name and claims the new one, so two selected units that map to the
                    // same name are caught against each other as well as against files that
                    // already exist.
                    var lstTemp = new List<string>(allNames);
                    foreach (var item in selectUnits)
                    {
                        var fileName = item.GetFileNameWithNewGroup(viewModel.FixStr);
                        // A unit whose name does not change is skipped. Otherwise it would collide
                        // with its own current file name and the rename would be refused.
                        if (string.Compare(item.FileName, fileName) != 0)
                        {
                            if (lstTemp.Contains(fileName))
                            {
                                this.MessageBoxService.ShowMessage(string.Format("代理单元名称{0}重复，请修改组名后再试", fileName), "提示", MessageButton.OK, MessageIcon.Warning);
                                x.Cancel = true;
                                return;
                            }
                            // The old name is released before the new one is added, so a later
                            // unit in the selection may take over the name this unit just gave up.
                            lstTemp.Remove(item.FileName);
                            lstTemp.Add(fileName);

                        }
                    }
                }
                else if (viewModel.UnitRenameFlag == EUnitRenameFlag.Tactics)
                {
                    var lstTemp = new List<string>(allNames);
                    foreach (var item in selectUnits)
                    {
                        var tactic = item.GetNewUnitNameByTactics();
                        var fileName = item.GetFileNameWithNewGroup(tactic);
                        if (string.Compare(item.FileName, fileName) != 0)
                        {
                            if (lstTemp.Contains(fileName))
                            {
                                this.MessageBoxService.ShowMessage(string.Format("代理单元名称{0}重复，请修改组名后再试", fileName), "提示", MessageButton.OK, MessageIcon.Warning);
                                x.Cancel = true;
                                return;
                            }
                            lstTemp.Remove(item.FileName);
                            lstTemp.Add(fileName);

                        }
                    }
                }
                else if (viewModel.UnitRenameFlag == EUnitRenameFlag.GoodsAndTerm)
                {
                    var lstTemp = new List<string>(allNames);
                    foreach (var item in selectUnits)
                    {
                        var goodsCode = item.GetNewGroupNameByGoodsCode();
                        var fileName = item.GetFileNameWithNewGroup(goodsCode);
                        if (string.Compare(item.FileName, fileName) != 0)
                        {
                            if (lstTemp.Contains(fileName))
                            {
                                this.MessageBoxService.ShowMessage(string.Format("代理单元名称{0}重复，请修改组名后再试", fileName), "提示", MessageButton.OK, MessageIcon.Warning);
                                x.Cancel = true;
                                return;
                            }
                            lstTemp.Remove(item.FileName);
                            lstTemp.Add(fileName);
                        }
                    }
                }
                else if (viewModel.UnitRenameFlag == EUnitRenameFlag.GoodsNameAndTerm)
                {
                    var lstTemp = new List<string>(allNames);
                    foreach (var item in selectUnits)
                    {
                        var goodsName = item.GetNewGroupNameByGoodsName();
                        var fileName = item.GetFileNameWithNewGroup(goodsName);
                        if (string.Compare(item.FileName, fileName) != 0)
                        {
                            if (lstTemp.Contains(fileName))
                            {
                                this.MessageBoxService.ShowMessage(string.Format("代理单元名称{0}重复，请修改组名后再试", fileName), "提示", MessageButton.OK, MessageIcon.Warning);
                                x.Cancel = true;
                                return;
                            }
                            lstTemp.Remove(item.FileName);
                            lstTemp.Add(fileName);
                        }
                    }
                }
                else if (viewModel.UnitRenameFlag == EUnitRenameFlag.Category)
                {
                    var lstTemp = new List<string>(allNames);
                    foreach (var item in selectUnits)
                    {
                        var goodsCategory = item.GetNewGroupNameByCategory();
                        var fileName = item.GetFileNameWithNewGroup(goodsCategory);
                        if (string.Compare(item.FileName, fileName) != 0)
                        {
                            if (lstTemp.Contains(fileName))
                            {
                                this.MessageBoxService.ShowMessage(string.Format("代理单元名称{0}重复，请修改组名后再试", fileName), "提示", MessageButton.OK, MessageIcon.Warning);
                                x.Cancel = true;
                                return;
                            }
                            lstTemp.Remove(item.FileName);
                            lstTemp.Add(fileName);
                        }
                    }
                }
            });
            var options = new FormOptions("代理运行--分组重命名")
            {
                Owner = null,
                FormSize = ucTradeRename.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ucTradeRename, options) != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }


            // Each case here must compute the new group name the same way as the matching branch
            // of the OK check. Otherwise a name that passed the duplicate check could still
            // collide when the rename is applied.
            switch (viewModel.UnitRenameFlag)
            {
                case EUnitRenameFlag.Custom:
                    foreach (var item in selectUnits)
                    {
                        var newFileName = item.GetFileNameWithNewGroup(viewModel.FixStr);
                        if (string.Compare(item.FileName, newFileName) != 0)
                        {
                            // The flag is set only when at least one unit's file name actually
                            // changes.
                            WorkspaceIsChanged = true;
                            PatternHighFreqService.UpdateTradeUnitName(item, viewModel.FixStr, item.UnitName);
                            // GroupName is updated after the service call, since the call receives
                            // the unit still holding its old group.
                            item.GroupName = viewModel.FixStr;
                        }
                    }
                    break;
                case EUnitRenameFlag.Tactics:
                    foreach (var item in selectUnits)
                    {
                        var tactic = item.GetNewUnitNameByTactics();
                        var newFileName = item.GetFileNameWithNewGroup(tactic);
                        if (string.Compare(item.FileName, newFileName) != 0)
                        {
                            WorkspaceIsChanged = true;
                            PatternHighFreqService.UpdateTradeUnitName(item, tactic, item.UnitName);
                            item.GroupName = tactic;
                        }
                    }
                    break;
                case EUnitRenameFlag.GoodsNameAndTerm:
                    foreach (var item in selectUnits)
                    {
                        var goodsName = item.GetNewGroupNameByGoodsName();
                        var newFileName = item.GetFileNameWithNewGroup(goodsName);
                        if (string.Compare(item.FileName, newFileName) != 0)
                        {
                            WorkspaceIsChanged = true;
                            PatternHighFreqService.UpdateTradeUnitName(item, goodsName, item.UnitName);
                            item.GroupName = goodsName;
                        }
                    }
                    break;
                case EUnitRenameFlag.GoodsAndTerm:
                    foreach (var item in selectUnits)
                    {
                        var goodsCode = item.GetNewGroupNameByGoodsCode();
                        var newFileName = item.GetFileNameWithNewGroup(goodsCode);
                        if (string.Compare(item.FileName, newFileName) != 0)
                        {
                            WorkspaceIsChanged = true;
                            PatternHighFreqService.UpdateTradeUnitName(item, goodsCode, item.UnitName);
                            item.GroupName = goodsCode;
                        }
                    }
                    break;
                case EUnitRenameFlag.Category:
                    foreach (var item in selectUnits)
                    {
                        var goodsCategory = item.GetNewGroupNameByCategory();
                        var newFileName = item.GetFileNameWithNewGroup(goodsCategory);
                        if (string.Compare(item.FileName, newFileName) != 0)
                        {
                            WorkspaceIsChanged = true;
                            PatternHighFreqService.UpdateTradeUnitName(item, goodsCategory, item.UnitName);
                            item.GroupName = goodsCategory;
                        }
                    }
                    break;

            }
        }


    }
}
