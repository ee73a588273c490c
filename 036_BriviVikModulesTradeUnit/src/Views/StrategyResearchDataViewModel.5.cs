using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;

using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Common.ViewModel.Common;
using BriviVik.Modules.KChart.Views;

using ZenleTec.Modules.Entities.StrategyResearch;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.Tactic;

using CyvaNix.Common;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 策略资源管理ViewModel
    /// </summary>
    public partial class StrategyResearchDataViewModel : BaseDocumentGangedViewModel
    {
        #region Tactics的批量设置

        /// <summary>
        /// Copies the strategies, their parameters and optionally the trade setting of the
        /// lowest-sequence selected unit onto other units the user picks. Units with EnableChange
        /// false are skipped silently.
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
            // Sorting by Seq makes the source the unit with the smallest sequence number, not the
            // first one clicked. With Seq values 7, 3 and 9 selected, the unit with Seq 3 is the
            // source.
            selected.Sort((ResearchTreeUnitModel a, ResearchTreeUnitModel b) =>
            {
                return a.SeqModel.Seq.CompareTo(b.SeqModel.Seq);
            });
            ResearchTreeUnitModel first = selected.First();
            // This counts every research unit, not the selection. With only one unit there is
            // nothing to copy to, even when that unit is selected.
            if (ResearchUnits.Count < 2)
            {
                MessageBoxService.ShowMessage("没有可批量操作的单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // The capacity is one less than the unit count because the source unit is left out of
            // the target list.
            List<TradeUnitIDNamePair> aLL = new List<TradeUnitIDNamePair>(ResearchUnits.Count - 1);
            foreach (ResearchTreeUnitModel allItem in ResearchUnits)
            {
                // The match is by reference on DataObject, so only the source unit's own data
                // object is excluded. Other units sharing its Seq would still be listed.
                if (!ReferenceEquals(allItem.DataObject, first.DataObject))
                {
                    // The code list shows each target's current strategies in the dialog, joined
                    // with ", ". It is empty when a unit has no strategies.
                    string itemDisplay = string.Join(", ", allItem.DataObject.Tactics.Select(c => c.Master.Code));

                    aLL.Add(new TradeUnitIDNamePair(allItem.DataObject.SeqModel.Seq, allItem.DataObject.ShowName
                        , itemDisplay));
                }
            }

            ApplyToTradeUnitsUC applyUC = new ApplyToTradeUnitsUC();
            ApplyToTradeUnitsViewModel viewModel = applyUC.ViewModel;
            // Append is the preset mode. The other two flags are passed as shown, and the dialog
            // can still change the mode and EnableSetTrade.
            viewModel.Reset(aLL, true, EAddType.Add, true);
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(applyUC, new FormOptions("批量应用", applyUC.Size, true)) != DialogResult.OK)
            {
                return;
            }

            // Selected rows are mapped back to units through Seq. A row whose Seq no longer
            // matches a unit is dropped.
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
            // If nothing survives the lookup and the EnableChange filter, the method returns
            // without marking the workspace as changed.
            if (selectedNew.Count < 1)
            {
                return;
            }
            // The workspace is marked as changed before the apply step, so it stays marked even if
            // that step does nothing.
            WorkspaceIsChanged = true;
            List<TacticItem> tactics = new List<TacticItem>();
            List<CTacticsParameterSelect> webParameterSelected = new List<CTacticsParameterSelect>();

            // Every parameter of every source strategy is sent with its master code and the flag
            // true. This lets the apply methods pair each parameter with its strategy.
            foreach (CTacticSetting item in first.DataObject.Tactics)
            {
                tactics.Add(new TacticItem(item.Master));
                foreach (CTacticsParameter parameter in item.Parameters)
                {
                    webParameterSelected.Add(new CTacticsParameterSelect(item.Master.Code, true, parameter, false));
                }
            }

            // An AddType value other than these three changes no formulas, but the trade setting
            // may still be copied below.
            switch(viewModel.AddType)
            {
                case EAddType.Cover:
                    CoverTradeFormulas(selectedNew, tactics, webParameterSelected);
                    break;
                case EAddType.Add:
                    AppendTradeFormular(selectedNew, tactics, webParameterSelected);
                    break;
                case EAddType.Delete:
                    // Remove needs only the strategy list, so the parameter list is not passed.
                    RemoveTradeFormular(selectedNew, tactics);
                    break;
            }

            List<ResearchUnitModel> units = selectedNew.Select(c => c.DataObject).ToList();
            // The trade setting is copied only when the dialog option is on, and it is applied
            // after the strategy change in every mode.
            if (viewModel.EnableSetTrade)
            {
                ResearchService.SetTacticTradeSetting(StrategyResearchModel, units, first.DataObject.TacticTradeSetting);
            }
        }

        #endregion

        #region Unit批量分组更名

        /// <summary>
        /// Renames the group of each selected unit. Each mode works out a new group name, and a
        /// unit is renamed only when its file name would change.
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
            // The list of all unit file names is refreshed before the dialog, ahead of computing
            // new unique names. Its result is not used here.
            ResearchService.GetAllUnitFileNames(StrategyResearchModel);

            UnitsRenameFixUC rename = new UnitsRenameFixUC(false);
            UnitsRenameFixViewModel viewModel = rename.ControlModel;
            // The typed-name field starts with the current unit's group name, not the group of a
            // selected unit.
            viewModel.FixStr = CurrentResearchUnit.DataObject.GroupName;
            // Validation runs in the OK command. Setting Cancel keeps the dialog open, so the
            // switch below only ever sees input that passed these checks.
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
                    // ReplaceSrc is checked with false and ReplaceDest with true. The second flag
                    // presumably allows an empty target, which would delete the source text.
                    if(!NormalCommon.IsValidCode(viewModel.ReplaceSrc, false) || !NormalCommon.IsValidCode(viewModel.ReplaceDest, true))
                    {
                        MessageBoxService.ShowMessage("原字符和替换字符只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    // This is an ordinal, case-sensitive comparison. Source and target that differ
                    // only in letter case pass and are applied.
                    if(string.Compare(viewModel.ReplaceSrc, viewModel.ReplaceDest) == 0)
                    {
                        MessageBoxService.ShowMessage("原字符和替换字符相同，请修改后再试", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }                    
                }
            });
            FormOptions formOptions = new FormOptions("策略研究--分组更名") { FormSize = rename.Size, ShowDialog = true, ShowMaximizeBox = false, ShowMinimizeBox = false, ShowInTaskbar = false, NoResize = true, PressEscKeyToClose = true};
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(rename, formOptions) != DialogResult.OK)
            {
                return;
            }
            switch(viewModel.UnitRenameFlag)
            {
                case EUnitRenameFlag.Custom:
                    foreach (ResearchTreeUnitModel item in selected)
                    {
                        //如果输入的分组名(包括输入的分组名为空或不为空)，与单元名拆分的分组名不同，更改单元名
                        string new_filename = item.DataObject.GetFileNameWithNewGroup(viewModel.FixStr);
                        // The comparison uses the file name the new group would produce, which
                        // skips units already in that group. The name is then recomputed through
                        // ResearchService, so the final name may differ from the preview, for
                        // example to avoid a clash.
                        if(string.Compare(item.DataObject.FileName, new_filename) != 0)
                        {
                            WorkspaceIsChanged = true;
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
                        // The replace runs on the tree node's GroupName, while the other modes
                        // work from DataObject. Every occurrence of the source text is replaced,
                        // and the match is case-sensitive.
                        string str = item.GroupName.Replace(viewModel.ReplaceSrc, viewModel.ReplaceDest);
                        //如果发生变化，修改单元名
                        if (!string.IsNullOrEmpty(str) && !str.Equals(item.GroupName))
                        {
                            string new_filename = item.DataObject.GetFileNameWithNewGroup(str);
                            if (string.Compare(item.DataObject.FileName, new_filename) != 0)
                            {
                                WorkspaceIsChanged = true;
                                new_filename = ResearchService.NewUnitNameWithGroup(StrategyResearchModel, str, item.DataObject.UnitName);
                                ResearchService.UpdateUnitName(StrategyResearchModel, item.DataObject, str, new_filename);
                            }
                        }
                    }
                    break;
            }
        }
        #endregion
    }

}
