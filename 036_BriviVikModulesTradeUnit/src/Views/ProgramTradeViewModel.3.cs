using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Common.ViewModel.Common;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;

namespace BriviVik.Modules.TradeUnit.Views
{
    //策略主界面viewmodel
    public partial class ProgramTradeViewModel : BaseDocumentGangedViewModel
    {
        #region 分组重命名
        private void GroupRename_Executed()
        {
            // Only loaded units are renamed. Selected units that are not loaded are silently left
            // out and do not count toward the empty check.
            var targetList = ReadSelectedTradeUnit(false, false).Where(c => c.Loaded).ToList();
            if (targetList.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            UnitsRenameFixUC unitRenameFixUC = new UnitsRenameFixUC(false);
            UnitsRenameFixViewModel viewModel = unitRenameFixUC.ControlModel;
            var listNames = m_ProgramTradeService.GetAllTradeUnitFileNames();
            // The dialog is prefilled with the current unit's group name, even when that unit is
            // not among the selected targets.
            viewModel.FixStr = CurrentTradeUnit.DataObject.GroupName;
            viewModel.OKCommand = new DelegateCommand<CancelEventArgs>(x =>
            {
                if (viewModel.UnitRenameFlag == EUnitRenameFlag.Custom)
                {
                    if (String.IsNullOrWhiteSpace(viewModel.FixStr))
                    {
                        MessageBoxService.ShowMessage("请输入策略单元组名！", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    if (!NormalCommon.IsValidCode(viewModel.FixStr))
                    {
                        MessageBoxService.ShowMessage("组名只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                }
                else if (viewModel.UnitRenameFlag == EUnitRenameFlag.Replace)
                {
                    if (string.IsNullOrWhiteSpace(viewModel.ReplaceSrc))
                    {
                        MessageBoxService.ShowMessage("请输入原字符和替换字符！", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    if (!NormalCommon.IsValidCode(viewModel.ReplaceSrc) || !NormalCommon.IsValidCode(viewModel.ReplaceDest, true))
                    {
                        MessageBoxService.ShowMessage("原字符和替换字符只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    if (string.Compare(viewModel.ReplaceSrc, viewModel.ReplaceDest) == 0)
                    {
                        MessageBoxService.ShowMessage("原字符和替换字符相同，请修改后再试", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                }
            });
            FormOptions formOptions = new FormOptions("策略交易--分组重命名")
            {
                Owner = null,
                FormSize = unitRenameFixUC.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
            };
            // Any result other than OK, including closing with Esc, leaves every unit untouched.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(unitRenameFixUC, formOptions) != System.Windows.Forms.DialogResult.OK)
                return;

            switch (viewModel.UnitRenameFlag)
            {
                case EUnitRenameFlag.Custom:
                    foreach (var oneUnit in targetList)
                    {
                        var newName = oneUnit.GetFileNameWithNewGroup(viewModel.FixStr);

                        // The unit is saved only when its group change alters the file name.
                        // UpdateTradeUnitName is given the new group while the unit's own name
                        // stays the same, and the model's GroupName is updated only after that
                        // call.
                        if (string.Compare(oneUnit.FileName, newName) != 0)
                        {
                            WorkspaceIsChanged = true;
                            m_ProgramTradeService.UpdateTradeUnitName(oneUnit, viewModel.FixStr, oneUnit.UnitName);
                            oneUnit.GroupName = viewModel.FixStr;
                        }
                    }
                    break;

                case EUnitRenameFlag.GoodsAndTerm:
                    foreach (var oneUnit in targetList)
                    {
                        var newName = oneUnit.GetNewGroupNameByGoodsCode();
                        var newFileName = oneUnit.GetFileNameWithNewGroup(newName);

                        if (string.Compare(oneUnit.FileName, newFileName) != 0)
                        {
                            WorkspaceIsChanged = true;
                            m_ProgramTradeService.UpdateTradeUnitName(oneUnit, newName, oneUnit.UnitName);
                            oneUnit.GroupName = newName;
                        }
                    }
                    break;

                case EUnitRenameFlag.Tactics:
                    foreach (var oneUnit in targetList)
                    {
                        // ByTactics asks the unit for its name by tactics and uses that as the new
                        // group name.
                        string newName = oneUnit.GetNewUnitNameByTactics();
                        var newFileName = oneUnit.GetFileNameWithNewGroup(newName);

                        if (string.Compare(oneUnit.FileName, newFileName) != 0)
                        {
                            WorkspaceIsChanged = true;
                            m_ProgramTradeService.UpdateTradeUnitName(oneUnit, newName, oneUnit.UnitName);
                            oneUnit.GroupName = newName;
                        }
                    }
                    break;
                case EUnitRenameFlag.GoodsNameAndTerm:
                    foreach (var oneUnit in targetList)
                    {
                        string newName = oneUnit.GetNewGroupNameByGoodsName();
                        var newFileName = oneUnit.GetFileNameWithNewGroup(newName);

                        if (string.Compare(oneUnit.FileName, newFileName) != 0)
                        {
                            WorkspaceIsChanged = true;
                            m_ProgramTradeService.UpdateTradeUnitName(oneUnit, newName, oneUnit.UnitName);
                            oneUnit.GroupName = newName;
                        }
                    }
                    break;
                case EUnitRenameFlag.Category:
                    foreach (var oneUnit in targetList)
                    {
                        string newName = oneUnit.GetNewGroupNameByCategory();
                        var newFileName = oneUnit.GetFileNameWithNewGroup(newName);

                        if (string.Compare(oneUnit.FileName, newFileName) != 0)
                        {
                            WorkspaceIsChanged = true;
                            m_ProgramTradeService.UpdateTradeUnitName(oneUnit, newName, oneUnit.UnitName);
                            oneUnit.GroupName = newName;
                        }
                    }
                    break;
                case EUnitRenameFlag.Replace:
                    foreach (var oneUnit in targetList)
                    {
                        // Replace changes every occurrence within the group name. An empty result
                        // or an unchanged name skips the unit.
                        string newName = oneUnit.GroupName.Replace(viewModel.ReplaceSrc, viewModel.ReplaceDest);
                        if (!String.IsNullOrEmpty(newName) && !newName.Equals(oneUnit.GroupName))
                        {
                            var newFileName = oneUnit.GetFileNameWithNewGroup(newName);
                            if (string.Compare(oneUnit.FileName, newFileName) != 0)
                            {
                                WorkspaceIsChanged = true;
                                m_ProgramTradeService.UpdateTradeUnitName(oneUnit, newName, oneUnit.UnitName);
                                oneUnit.GroupName = newName;
                            }
                        }
                    }
                    break;
                default:
                    return;
            }
        }
        #endregion

        #region 定单单元重命名
        private void UnitRename_Executed()
        {
            var targetList = ReadSelectedTradeUnit(false, false).Where(c => c.Loaded).ToList();
            if (targetList.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // Loaded once before the dialog opens. The OK handler compares against this snapshot,
            // so units renamed elsewhere while the dialog is open are not seen.
            var listNames = m_ProgramTradeService.GetAllTradeUnitFileNames();

            TradeUnitModel currentUnit = targetList.First();

            UnitRenameUC unitRenameUC = new UnitRenameUC(false);
            UnitRenameViewModel viewModel = unitRenameUC.ControlModel;
            // With one unit, the dialog starts from its current name with a fixed rename. With
            // several units, it starts with renaming by goods code and an empty name, because one
            // fixed name would fit every unit the same way.
            bool bOnlyFirst = targetList.Count == 1;
            if (bOnlyFirst)
            {
                viewModel.SingleVisible = true;
                viewModel.UnitRenameFlag = EUnitRenameFlag.Custom;
                viewModel.OldName = currentUnit.UnitName;
                viewModel.Name = viewModel.OldName;
            }
            else
            {
                viewModel.SingleVisible = false;
                viewModel.UnitRenameFlag = EUnitRenameFlag.GoodsAndTerm;
                viewModel.Name = string.Empty;
            }
            // Setting x.Cancel keeps the dialog open so the user can correct the input. Modes
            // other than ByFix and ByReplace need no input and pass straight through.
            viewModel.OKCommand = new DelegateCommand<CancelEventArgs>(x =>
            {
                if (viewModel.UnitRenameFlag == EUnitRenameFlag.Custom)
                {
                    if (String.IsNullOrWhiteSpace(viewModel.Name))
                    {
                        MessageBoxService.ShowMessage("请输入策略单元新名称！", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    if (!NormalCommon.IsValidCode(viewModel.Name))
                    {
                        MessageBoxService.ShowMessage("新名称只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    // The duplicate-name check only runs for a single selection and only when the
                    // name really changed. In a multi-unit rename, collisions are left to
                    // NewTradeUnitNameWithGroup when each unit is saved.
                    if (bOnlyFirst && string.Compare(viewModel.Name, viewModel.OldName) != 0 && listNames.Contains(currentUnit.GetFileNameWithNewName(viewModel.Name)))
                    {
                        MessageBoxService.ShowMessage("策略单元名称重复！请改名后再试", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                }
                else if (viewModel.UnitRenameFlag == EUnitRenameFlag.Replace)
                {
                    if (string.IsNullOrWhiteSpace(viewModel.ReplaceSrc))
                    {
                        MessageBoxService.ShowMessage("请输入原字符和替换字符！", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    // The replacement may be empty (the second IsValidCode call passes true), so
                    // ReplaceSrc can be deleted from names. The source text itself must be
                    // non-blank and valid.
                    if (!NormalCommon.IsValidCode(viewModel.ReplaceSrc) || !NormalCommon.IsValidCode(viewModel.ReplaceDest, true))
                    {
                        MessageBoxService.ShowMessage("原字符和替换字符只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                    // The comparison is ordinal and case-sensitive, so a replacement that differs
                    // only in letter case is accepted.
                    if (string.Compare(viewModel.ReplaceSrc, viewModel.ReplaceDest) == 0)
                    {
                        MessageBoxService.ShowMessage("原字符和替换字符相同，请修改后再试", "提示", MessageButton.OK, MessageIcon.Information);
                        x.Cancel = true;
                        return;
                    }
                }
            });
            FormOptions formOptions = new FormOptions("策略交易--单元重命名")
            {
                Owner = null,
                FormSize = unitRenameUC.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true,
            };
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(unitRenameUC, formOptions) != System.Windows.Forms.DialogResult.OK)
                return;

            // Each branch saves a unit only when its resulting file name actually changes, so
            // WorkspaceIsChanged is set only when at least one unit was renamed.
            switch (viewModel.UnitRenameFlag)
            {
                case EUnitRenameFlag.Custom:
                    foreach (var oneUnit in targetList)
                    {
                        string newName = viewModel.Name;
                        var newFileName = oneUnit.GetFileNameWithNewName(newName);
                        if (string.Compare(oneUnit.FileName, newFileName) != 0)
                        {
                            // The service may adjust the name within the unit's group before
                            // saving, so the name finally stored can differ from the one typed or
                            // derived.
                            newName = m_ProgramTradeService.NewTradeUnitNameWithGroup(oneUnit.GroupName, newName);

                            WorkspaceIsChanged = true;
                            m_ProgramTradeService.UpdateTradeUnitName(oneUnit, oneUnit.GroupName, newName);
                        }
                    }
                    break;

                case EUnitRenameFlag.GoodsAndTerm:
                    // Derived names can come back empty. Those units are skipped instead of being
                    // given an empty name.
                    foreach (var oneUnit in targetList)
                    {
                        string newName = oneUnit.GetNewUnitNameByGoodsAndTerm();
                        if (!string.IsNullOrEmpty(newName))
                        {
                            var newFileName = oneUnit.GetFileNameWithNewName(newName);
                            if (string.Compare(oneUnit.FileName, newFileName) != 0)
                            {
                                newName = m_ProgramTradeService.NewTradeUnitNameWithGroup(oneUnit.GroupName, newName);

                                WorkspaceIsChanged = true;
                                m_ProgramTradeService.UpdateTradeUnitName(oneUnit, oneUnit.GroupName, newName);
                            }
                        }
                    }
                    break;
                case EUnitRenameFlag.Tactics:
                    foreach (var oneUnit in targetList)
                    {
                        string newName = oneUnit.GetNewUnitNameByTactics();
                        if (!string.IsNullOrEmpty(newName))
                        {
                            var newFileName = oneUnit.GetFileNameWithNewName(newName);
                            if (string.Compare(oneUnit.FileName, newFileName) != 0)
                            {
                                newName = m_ProgramTradeService.NewTradeUnitNameWithGroup(oneUnit.GroupName, newName);

                                WorkspaceIsChanged = true;
                                m_ProgramTradeService.UpdateTradeUnitName(oneUnit, oneUnit.GroupName, newName);
                            }
                        }
                    }
                    break;
                case EUnitRenameFlag.GoodsNameAndTerm:
                    foreach (var oneUnit in targetList)
                    {
                        string newName = oneUnit.GetNewUnitNameByGoodsNameAndTerm();
                        if (!string.IsNullOrEmpty(newName))
                        {
                            var newFileName = oneUnit.GetFileNameWithNewName(newName);
                            if (string.Compare(oneUnit.FileName, newFileName) != 0)
                            {
                                newName = m_ProgramTradeService.NewTradeUnitNameWithGroup(oneUnit.GroupName, newName);

                                WorkspaceIsChanged = true;
                                m_ProgramTradeService.UpdateTradeUnitName(oneUnit, oneUnit.GroupName, newName);
                            }
                        }
                    }
                    break;
                case EUnitRenameFlag.Category:
                    foreach (var oneUnit in targetList)
                    {
                        string newName = oneUnit.GetNewUnitNameByCategory();
                        if (!string.IsNullOrEmpty(newName))
                        {
                            var newFileName = oneUnit.GetFileNameWithNewName(newName);
                            if (string.Compare(oneUnit.FileName, newFileName) != 0)
                            {
                                newName = m_ProgramTradeService.NewTradeUnitNameWithGroup(oneUnit.GroupName, newName);

                                WorkspaceIsChanged = true;
                                m_ProgramTradeService.UpdateTradeUnitName(oneUnit, oneUnit.GroupName, newName);
                            }
                        }
                    }
                    break;
                case EUnitRenameFlag.Replace:
                    foreach (ZenleTec.Modules.Entities.TradeUnit.TradeUnitModel oneUnit in targetList)
                    {
                        // String.Replace replaces every occurrence. If the result is empty or
                        // equal to the old name, the unit is left as it was.
                        string newName = oneUnit.UnitName.Replace(viewModel.ReplaceSrc, viewModel.ReplaceDest);
                        if (!String.IsNullOrEmpty(newName) && !newName.Equals(oneUnit.UnitName))
                        {
                            var newFileName = oneUnit.GetFileNameWithNewName(newName);
                            if (string.Compare(oneUnit.FileName, newFileName) != 0)
                            {
                                newName = m_ProgramTradeService.NewTradeUnitNameWithGroup(oneUnit.GroupName, newName);

                                WorkspaceIsChanged = true;
                                m_ProgramTradeService.UpdateTradeUnitName(oneUnit, oneUnit.GroupName, newName);
                            }
                        }
                    }
                    break;
                default:
                    return;
            }
        }
        #endregion

        #region 快速下单

        private void QuickOrder_Executed()
        {
        }

        #endregion

        #region 交易

        private void Trader_Executed()
        {
            ServiceLocator.Current.GetInstance<IModuleService>().ShowPlaceOrder(View.Parent, ReadCurrentCodeID(), false);
        }

        NativeCodeID ReadCurrentCodeID()
        {
            GoodsKey goodsKey = new GoodsKey();
            if (CurrentTradeUnit != null && CurrentTradeUnit.DataObject.Loaded && CurrentTradeUnit.GoodsID >= 0)
            {
                // Find returns null when no goods entry has this ID, and the chained GoodsSetting
                // access then throws. GoodsID below zero is treated as no current contract.
                goodsKey = CurrentTradeUnit.DataObject.Goods.Find(c => c.ID == CurrentTradeUnit.GoodsID).GoodsSetting.GoodsKey;
            }
            // With no loaded current unit, this converts a default GoodsKey, so the order window
            // still opens with whatever code ID an empty key yields.
            NativeCodeID codeID = goodsKey.ConvertToCodeID();
            return codeID;
        }
        #endregion

        #region 批量下单
        private void MulOrder_Executed()
        {
            var tradeUnitSelectedGoodsList = ReadTradeUnitSelectedGoods(false, false, false).Where(c => c.TradeUnit.Loaded).ToList();
            // The dictionary is used only as a set of keys, so a contract selected in several
            // units is sent to the batch order only once. Its bool value is never read.
            Dictionary<GoodsKey, bool> goodsKeyDict = new Dictionary<GoodsKey, bool>();
            foreach (CTradeUnitSelectedGoods tradeUnitSelectedGoods in tradeUnitSelectedGoodsList)
            {
                foreach (int goodsID in tradeUnitSelectedGoods.SelectedGoodsIDList)
                {
                    // A contract is identified by its GoodsKey, not by its goods ID, because IDs
                    // are local to each unit.
                    GoodsSettingModel goodsSetting = tradeUnitSelectedGoods.ReadGoodsSetting(goodsID);
                    if (!goodsKeyDict.ContainsKey(goodsSetting.GoodsKey))
                    {
                        goodsKeyDict.Add(goodsSetting.GoodsKey, false);
                    }
                }
            }
            List<NativeCodeID> codeIDList = new List<NativeCodeID>();
            foreach (var goodsKey in goodsKeyDict)
            {
                codeIDList.Add(goodsKey.Key.ConvertToCodeID());
            }
            //把单元中的商品列表加入订单列表
            ServiceLocator.Current.GetInstance<IModuleService>().ShowAddToBatchOrder(View.Parent, codeIDList);
        }
        #endregion
        #region 展开
        public bool IsExpand { get; set; }

        private void ExpandAllTradeUnit_Executed()
        {
            // IsExpand holds the state from the last expand-all, not the units' actual state, so
            // one click always drives every unit to the opposite of that stored state.
            var targetExpandResult = !IsExpand;

            foreach (var oneItem in this.TradeUnits)
            {
                // Setting the opposite value first makes the assignment below a real change for
                // every unit, so any change handling on Expand runs even when a unit already
                // matched the target.
                if (oneItem.Expand == targetExpandResult)
                    oneItem.Expand = !targetExpandResult;

                oneItem.Expand = targetExpandResult;
            }

            // The stored state is updated only after every unit is set, and the toolbar image
            // follows it.
            IsExpand = targetExpandResult;
            SetExpandImage(targetExpandResult);
        }
        #endregion

        #region 添加至自定义行情列表

        private void AppendToCustomQuote_Executed(object obj)
        {
            List<CTradeUnitSelectedGoodsEx> tradeUnitSelectedGoodsExList = ReadSelectedTradeGoodsList();
            if (tradeUnitSelectedGoodsExList.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择有效的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            AddToCustQuoteUC addToCustQuoteUC = new AddToCustQuoteUC();
            AddToCustQuoteViewModel _ViewModel = addToCustQuoteUC.ViewModel;
            _ViewModel.OKAction = x =>
            {
                // An empty board ID keeps the dialog open, so the code after a result of OK can
                // rely on CustQuoteId being set.
                if (string.IsNullOrEmpty(_ViewModel.CustQuoteId))
                {
                    MessageBoxService.ShowMessage("请选择自定义行情板块", "提示", MessageButton.OK, MessageIcon.Information);
                    x.Cancel = true;
                    return;
                }
            };
            // The dialog starts from the options remembered the last time it was confirmed.
            _ViewModel.Init(addToCustQuoteViewModel);
            FormOptions formOptions = new FormOptions("添加至自定义行情设置")
            {
                FormSize = addToCustQuoteUC.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                StartPosition = FormStartPosition.CenterScreen,
                Owner = ClientHelper.GetOwnerForm(obj)
            };
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(addToCustQuoteUC, formOptions) != System.Windows.Forms.DialogResult.OK)
                return;
            //记忆用户选项
            addToCustQuoteViewModel.Init(_ViewModel);

            var goodsList = ReadPositionGoodsList(tradeUnitSelectedGoodsExList, _ViewModel);
            // If no goods are left after filtering by the chosen options, nothing is added and no
            // message is shown.
            if (goodsList.Count == 0) return;
            //加入自定义行情
            AddToCustomQuoteGroup(_ViewModel.CustQuoteId, goodsList);
        }
        #endregion
    }
}
