/*
 * Implements the pattern-trade view model's command handlers for renaming trade units, locking and
 * unlocking them, expanding the unit tree, and adding selected goods to a custom quote board. Each
 * handler reads the current selection through selection helpers defined elsewhere in the class and
 * keeps only loaded units. When nothing qualifies, it shows an information message and returns.
 * Renaming and quote adding open a modal dialog through IModuleService and act only on
 * DialogResult.OK. The quote path runs ReadSelectedTradeGoodsList, then ReadPositionGoodsList,
 * then AddToCustomQuoteGroup, and rename and lock changes are pushed to PatternTradeService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using BriviVik.Common.CustomQuote;
using BriviVik.Common.Interface;
using BriviVik.Common.Quote;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.View.Common;

using BriviVik.Modules.Common.ViewModel.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.TradeUnit.Resources;

using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;

using CyvaNix.Common;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class PatternTradeViewModel
    {
        /// <summary>
        /// Renames the selected loaded units through a dialog. The new name is either one typed
        /// name or a name each unit derives from its own goods and term, tactics, goods name and
        /// term, or category.
        /// </summary>
        private void UnitRename_Executed()
        {
            // Only units whose Loaded flag is set take part, so unloaded selected units are
            // dropped before the empty check.
            List<PatternUnitModel> patternList = (from c in ReadSelectedTradeUnit(false, false) where c.Loaded select c).ToList();
            if (patternList.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // Existing file names are read once, before the dialog opens, so the OK handler can
            // reject a typed name whose file name is already taken.
            List<string> allNames = PatternTradeService.GetAllTradeUnitFileNames();
            PatternUnitModel currentUnit = patternList.First();

            UnitRenameUC uc = new UnitRenameUC(false);
            UnitRenameViewModel viewModel = uc.ControlModel;

            // One selected unit opens the dialog in custom mode, prefilled with its current name.
            // Several units start in goods-and-term mode with an empty name and the single-name
            // fields hidden. For example, selecting three units shows no old name and defaults to
            // per-unit automatic naming.
            bool bOnlyFirst = patternList.Count == 1;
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

            // Setting x.Cancel keeps the dialog open so the input can be corrected. Only custom
            // mode is validated; the automatic modes return at once and close the dialog.
            viewModel.OKCommand = new DelegateCommand<System.ComponentModel.CancelEventArgs>((x) =>
            {
                if (viewModel.UnitRenameFlag != EUnitRenameFlag.Custom) return;

                if (string.IsNullOrWhiteSpace(viewModel.Name))
                {
                    this.MessageBoxService.ShowMessage("请输入模式单元新名称！", "提示", MessageButton.OK, MessageIcon.Information);
                    x.Cancel = true;
                    return;
                }

                if (!NormalCommon.IsValidCode(viewModel.Name, false))
                {
                    this.MessageBoxService.ShowMessage("新名称只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Information);
                    x.Cancel = true;
                    return;
                }

                // The duplicate check runs only for a single selection whose name actually
                // changed. Keeping the old name, or renaming several units at once, never reaches
                // this message.
                if (bOnlyFirst && string.Compare(viewModel.Name, viewModel.OldName) != 0
                    && allNames.Contains(currentUnit.GetFileNameWithNewName(viewModel.Name)))
                {
                    this.MessageBoxService.ShowMessage("模式单元名称重复！请改名后再试", "提示", MessageButton.OK, MessageIcon.Information);
                    x.Cancel = true;
                }

            });

            FormOptions formOptions = new FormOptions("模式运行--单元重命名")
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

            // Cancel or Escape ends here with nothing renamed and WorkspaceIsChanged untouched.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, formOptions) != DialogResult.OK)
                return;

            // Every branch follows the same steps. It computes a candidate name and skips a unit
            // whose derived name is null or empty. It then compares the resulting file name with
            // the current one, and only on a difference marks the workspace changed and updates
            // the unit.
            switch (viewModel.UnitRenameFlag)
            {
                case EUnitRenameFlag.Custom:
                    // In custom mode the same typed name is used for every selected unit. Each
                    // unit's stored name still passes through NewTradeUnitNameWithGroup with that
                    // unit's own group.
                    foreach (PatternUnitModel unit in patternList)
                    {
                        string newName = viewModel.Name;
                        string newFullName = unit.GetFileNameWithNewName(newName);

                        // string.Compare is culture-sensitive and case-sensitive here. An equal
                        // file name means the unit already carries this name, so it is left alone
                        // and WorkspaceIsChanged stays false when nothing really changes.
                        if (string.Compare(unit.FileName, newFullName) != 0)
                        {
                            // This runs only after the change check, so what gets stored is the
                            // group-adjusted name, not the raw typed or derived one.
                            newName = PatternTradeService.NewTradeUnitNameWithGroup(unit.GroupName, newName);
                            this.WorkspaceIsChanged = true;
                            PatternTradeService.UpdateTradeUnitName(unit, unit.GroupName, newName);
                        }
                    }
                    break;
                case EUnitRenameFlag.GoodsAndTerm:
                    foreach (PatternUnitModel unit in patternList)
                    {
                        string newName = unit.GetNewUnitNameByGoodsAndTerm();
                        if (string.IsNullOrEmpty(newName)) continue;

                        string newFullName = unit.GetFileNameWithNewName(newName);
                        if (string.Compare(unit.FileName, newFullName) != 0)
                        {
                            newName = PatternTradeService.NewTradeUnitNameWithGroup(unit.GroupName, newName);
                            this.WorkspaceIsChanged = true;
                            PatternTradeService.UpdateTradeUnitName(unit, unit.GroupName, newName);
                        }
                    }
                    break;
                case EUnitRenameFlag.Tactics:
                    foreach (PatternUnitModel unit in patternList)
                    {
                        string newName = unit.GetNewUnitNameByTactics();
                        if (string.IsNullOrEmpty(newName)) continue;

                        string newFullName = unit.GetFileNameWithNewName(newName);
                        if (string.Compare(unit.FileName, newFullName) != 0)
                        {
                            newName = PatternTradeService.NewTradeUnitNameWithGroup(unit.GroupName, newName);
                            this.WorkspaceIsChanged = true;
                            PatternTradeService.UpdateTradeUnitName(unit, unit.GroupName, newName);
                        }
                    }
                    break;
                case EUnitRenameFlag.GoodsNameAndTerm:
                    foreach (PatternUnitModel unit in patternList)
                    {
                        string newName = unit.GetNewUnitNameByGoodsNameAndTerm();
                        if (string.IsNullOrEmpty(newName)) continue;

                        string newFullName = unit.GetFileNameWithNewName(newName);
                        if (string.Compare(unit.FileName, newFullName) != 0)
                        {
                            newName = PatternTradeService.NewTradeUnitNameWithGroup(unit.GroupName, newName);
                            this.WorkspaceIsChanged = true;
                            PatternTradeService.UpdateTradeUnitName(unit, unit.GroupName, newName);
                        }
                    }
                    break;
                case EUnitRenameFlag.Category:
                    foreach (PatternUnitModel unit in patternList)
                    {
                        string newName = unit.GetNewUnitNameByCategory();
                        if (string.IsNullOrEmpty(newName)) continue;

                        string newFullName = unit.GetFileNameWithNewName(newName);
                        if (string.Compare(unit.FileName, newFullName) != 0)
                        {
                            newName = PatternTradeService.NewTradeUnitNameWithGroup(unit.GroupName, newName);
                            this.WorkspaceIsChanged = true;
                            PatternTradeService.UpdateTradeUnitName(unit, unit.GroupName, newName);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the code ID of the goods the current trade unit points at. With no current unit,
        /// an unloaded data object or a negative GoodsID, a default-constructed GoodsKey is
        /// converted instead.
        /// </summary>
        private NativeCodeID ReadCurrentCodeID()
        {
            GoodsKey goodsKey = new GoodsKey();
            if (this.CurrentTradeUnit != null && this.CurrentTradeUnit.DataObject.Loaded && this.CurrentTradeUnit.GoodsID >= 0)
            {
                goodsKey = CurrentTradeUnit.DataObject.Goods.Find((c) => c.ID == CurrentTradeUnit.GoodsID).GoodsSetting.GoodsKey;
            }
            return goodsKey.ConvertToCodeID();
        }

        private void QuickOrder_Executed()
        {
        }

        private void Trader_Executed()
        {
        }

        /// <summary>
        /// Collects the distinct goods keys of all selected goods across loaded units, using the
        /// dictionary only as a set, then converts each key to a NativeCodeID.
        /// </summary>
        private void MulOrder_Executed()
        {
            List<CTradeUnitSelectedGoods> listSelectedGoods = ReadTradeUnitSelectedGoods(false, false, false).Where((c) => c.PatternUnit.Loaded).ToList();
            Dictionary<GoodsKey, bool> dicGoods = new Dictionary<GoodsKey, bool>();
            foreach (CTradeUnitSelectedGoods trSelectedGoods in listSelectedGoods)
            {
                foreach (int goodsID in trSelectedGoods.SelectedGoodsIDList)
                {
                    GoodsSettingModel goodsSetting = trSelectedGoods.ReadGoodsSetting(goodsID);
                    if (!dicGoods.ContainsKey(goodsSetting.GoodsKey))
                        dicGoods.Add(goodsSetting.GoodsKey, false);
                }
            }

            var listGoodsKey = new List<NativeCodeID>();
            foreach (var item in dicGoods)
            {
                listGoodsKey.Add(item.Key.ConvertToCodeID());
            }
        }

        /// <summary>
        /// 是否展开全部交易单元
        /// </summary>
        public bool IsExpand { get; set; }

        /// <summary>
        /// Switches every trade unit between expanded and collapsed. The direction comes from the
        /// stored IsExpand flag, not from each unit's current state.
        /// </summary>
        private void ExpandAllTradeUnit_Executed()
        {
            bool bTo = !IsExpand;

            foreach (var ptu in TradeUnits)
            {
                // A unit already in the target state is first flipped the other way, so the final
                // assignment always changes its value. For example, with IsExpand false, bTo is
                // true: an expanded unit goes false then true, and a collapsed one goes straight
                // to true.
                if (ptu.Expand == bTo)
                    ptu.Expand = !bTo;
                ptu.Expand = bTo;
            }
            IsExpand = bTo;
            SetExpandImage(bTo);
        }

        /// <summary>
        /// Sets the trade lock on each selected loaded unit and sends it to PatternTradeService.
        /// </summary>
        private void LockTrade_Executed()
        {
            List<PatternTreeUnitModel> selectedTradeTreeUnits = ReadSelectedTradeTreeUnits(false, false).Where(c => c.DataObject.Loaded).ToList();
            if (selectedTradeTreeUnits.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择要锁定交易的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // WorkspaceIsChanged is set once before the loop, whatever each unit's earlier lock
            // state was.
            WorkspaceIsChanged = true;

            foreach (PatternTreeUnitModel treeUnit in selectedTradeTreeUnits)
            {
                treeUnit.DataObject.TradeLock = true;
                // This relies on the ordering of NativeLoadStatus values. Statuses at or above
                // LS_FLAG_NOT_AUTO_TRADE become LS_FLAG_LOCK_TRADE. Lower statuses keep their
                // value, although the TradeLock flag is still set.
                if (treeUnit.AutoTradeStatus >= NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE)
                {
                    treeUnit.AutoTradeStatus = NativeLoadStatus.LS_FLAG_LOCK_TRADE;
                }

                PatternTradeService.SetLockTrade(treeUnit.DataObject, true);
            }
        }

        /// <summary>
        /// Sets the run lock on each selected loaded unit. Unlike the trade lock, the status
        /// becomes LS_FLAG_LOCK_RUN whatever it was before.
        /// </summary>
        private void LockRun_Executed()
        {
            List<PatternTreeUnitModel> selectedTradeTreeUnits = ReadSelectedTradeTreeUnits(false, false).Where(c => c.DataObject.Loaded).ToList();
            if (selectedTradeTreeUnits.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择要锁定交易的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            WorkspaceIsChanged = true;
            foreach (PatternTreeUnitModel treeUnit in selectedTradeTreeUnits)
            {
                treeUnit.DataObject.RunLock = true;
                treeUnit.AutoTradeStatus = NativeLoadStatus.LS_FLAG_LOCK_RUN;

                PatternTradeService.SetLockRun(treeUnit.DataObject, true);
            }
        }

        /// <summary>
        /// Clears both locks on each selected loaded unit and restores a status that matches the
        /// lock being removed.
        /// </summary>
        private void UnLock_Executed()
        {
            List<PatternTreeUnitModel> selectedTradeTreeUnits = ReadSelectedTradeTreeUnits(false, false).Where(c => c.DataObject.Loaded).ToList();
            if (selectedTradeTreeUnits.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择要解锁交易的模式单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            WorkspaceIsChanged = true;
            foreach (PatternTreeUnitModel treeUnit in selectedTradeTreeUnits)
            {
                // LS_FLAG_LOCK_TRADE goes back to LS_FLAG_NOT_AUTO_TRADE, and LS_FLAG_LOCK_RUN
                // goes to LS_FLAG_TO_RUN. Any other status is left as it is.
                if (treeUnit.AutoTradeStatus == NativeLoadStatus.LS_FLAG_LOCK_TRADE)
                {
                    treeUnit.AutoTradeStatus = NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE;
                }
                else if (treeUnit.AutoTradeStatus == NativeLoadStatus.LS_FLAG_LOCK_RUN)
                {
                    treeUnit.AutoTradeStatus = NativeLoadStatus.LS_FLAG_TO_RUN;
                }

                // The service is called only for a lock that was actually set. A unit holding only
                // a run lock therefore gets a single SetLockRun(false) call.
                if (treeUnit.DataObject.TradeLock)
                {
                    treeUnit.DataObject.TradeLock = false;
                    PatternTradeService.SetLockTrade(treeUnit.DataObject, false);
                }

                if (treeUnit.DataObject.RunLock)
                {
                    treeUnit.DataObject.RunLock = false;
                    PatternTradeService.SetLockRun(treeUnit.DataObject, false);
                }
            }
        }

        /// <summary>
        /// Adds goods that hold a position in the selected units to a custom quote board chosen in
        /// a dialog. obj is used to find the dialog's owner form.
        /// </summary>
        private void AppendToCustomQuote_Executed(Object obj)
        {
            // The selection is grouped per pattern unit. An empty result means no selected row
            // belongs to a loaded unit with a non-negative goods ID.
            List<CPatternUnitSelectedGoodsEx> listSelectedGoods = ReadSelectedTradeGoodsList();
            if (listSelectedGoods.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择有效的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            AddToCustQuoteUC uc = new AddToCustQuoteUC();
            var _ViewModel = uc.ViewModel;
            // OK is refused, and the dialog stays open, until a board ID has been chosen.
            _ViewModel.OKAction = new Action<System.ComponentModel.CancelEventArgs>(x =>
            {
                if (string.IsNullOrEmpty(_ViewModel.CustQuoteId))
                {
                    this.MessageBoxService.ShowMessage("请选择自定义行情板块", "提示", MessageButton.OK, MessageIcon.Information);
                    x.Cancel = true;
                    return;
                }
            });

            //加载缓存中保存的数据
            _ViewModel.Init(addToCustQuoteViewModel);

            FormOptions formOptions = new FormOptions("添加至自定义行情设置")
            {
                FormSize = uc.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                StartPosition = FormStartPosition.CenterScreen,
                Owner = ClientHelper.GetOwnerForm(obj),
            };

            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, formOptions) != DialogResult.OK)
            {
                return;
            }

            // Copies the accepted dialog settings back into the cached view model, so the next
            // dialog opens with the same choices.
            addToCustQuoteViewModel.Init(uc.ViewModel);

            // Nothing is added when no selected goods holds a position of the chosen kind.
            List<GoodsKey> goodsKeyList = ReadPositionGoodsList(listSelectedGoods, _ViewModel);
            if (goodsKeyList.Count == 0) return;

            AddToCustomQuoteGroup(_ViewModel.CustQuoteId, goodsKeyList);
        }

        /// <summary>
        /// Groups the selected tree rows by the ID of their pattern unit's data object. The
        /// dictionary finds an existing group, and the list keeps groups in first-met order. For
        /// example, rows from units 5, 7, 5 give two groups: unit 5 holds the first and third rows,
        /// unit 7 the second.
        /// </summary>
        private List<CPatternUnitSelectedGoodsEx> ReadSelectedTradeGoodsList()
        {
            Dictionary<int, CPatternUnitSelectedGoodsEx> selectedGoods = new Dictionary<int, CPatternUnitSelectedGoodsEx>();
            List<CPatternUnitSelectedGoodsEx> selectedTualist = new List<CPatternUnitSelectedGoodsEx>();
            CPatternUnitSelectedGoodsEx selectedTua;
            foreach (var unit in this.SelectedTradeUnits)
            {
                // Rows whose unit is not in loaded status, or whose GoodsID is negative, are
                // skipped.
                if (unit.DataObject.IsStatuLoaded && unit.GoodsID >= 0)
                {
                    if (selectedGoods.ContainsKey(unit.DataObject.ID))
                    {
                        selectedTua = selectedGoods[unit.DataObject.ID];
                    }
                    else
                    {
                        selectedTua = new CPatternUnitSelectedGoodsEx(unit.DataObject);
                        selectedGoods.Add(unit.DataObject.ID, selectedTua);
                        selectedTualist.Add(selectedTua);
                    }
                    selectedTua.AddSelectedGoods(unit);
                }
            }
            return selectedTualist;
        }

        /// <summary>
        /// Returns the distinct goods keys of selected goods that hold a position. Long takes
        /// precedence: if EnableLongPosition is set, the short flag is ignored, and with neither
        /// flag set the net position is used. Keys keep their order of first appearance across
        /// units.
        /// </summary>
        public List<GoodsKey> ReadPositionGoodsList(List<CPatternUnitSelectedGoodsEx> listSelectedGoods,
            AddToCustQuoteViewModel custQuoteViewModel)
        {
            Dictionary<GoodsKey, bool> dicGoods = new Dictionary<GoodsKey, bool>();
            List<GoodsKey> listGoodsKey = new List<GoodsKey>();
            if (custQuoteViewModel.EnableLongPosition)
            {
                foreach (CPatternUnitSelectedGoodsEx patternUnitSelectedGoods in listSelectedGoods)
                {
                    // The ID-to-key map is built per unit from that unit's own goods list. A
                    // selected goods ID not found there is skipped.
                    Dictionary<int, GoodsKey> mapGoods = ReadGoodsKeyDicOnTradeUnit(patternUnitSelectedGoods.PatternUnit);
                    foreach (PatternBaseModel subTreeUnit in patternUnitSelectedGoods.SelectedGoodsList)
                    {
                        // Any nonzero position counts, so negative values qualify as well.
                        if (subTreeUnit.PositionLong != 0 && mapGoods.ContainsKey(subTreeUnit.GoodsID))
                        {
                            GoodsKey goodsKey = mapGoods[subTreeUnit.GoodsID];
                            // The dictionary acts as a set, so a goods selected in several units
                            // is added only once.
                            if (!dicGoods.ContainsKey(goodsKey))
                            {
                                dicGoods.Add(goodsKey, true);
                                listGoodsKey.Add(goodsKey);
                            }
                        }
                    }
                }
            }
            else if (custQuoteViewModel.EnableShortPosition)
            {
                foreach (CPatternUnitSelectedGoodsEx patternUnitSelectedGoods in listSelectedGoods)
                {
                    Dictionary<int, GoodsKey> mapGoods = ReadGoodsKeyDicOnTradeUnit(patternUnitSelectedGoods.PatternUnit);
                    foreach (PatternBaseModel subTreeUnit in patternUnitSelectedGoods.SelectedGoodsList)
                    {
                        if (subTreeUnit.PositionShort != 0 && mapGoods.ContainsKey(subTreeUnit.GoodsID))
                        {
                            GoodsKey goodsKey = mapGoods[subTreeUnit.GoodsID];
                            if (!dicGoods.ContainsKey(goodsKey))
                            {
                                dicGoods.Add(goodsKey, true);
                                listGoodsKey.Add(goodsKey);
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (CPatternUnitSelectedGoodsEx patternUnitSelectedGoods in listSelectedGoods)
                {
                    Dictionary<int, GoodsKey> mapGoods = ReadGoodsKeyDicOnTradeUnit(patternUnitSelectedGoods.PatternUnit);
                    foreach (PatternBaseModel subTreeUnit in patternUnitSelectedGoods.SelectedGoodsList)
                    {
                        // The net position is checked only when neither long nor short is enabled.
                        if (subTreeUnit.PositionNet != 0 && mapGoods.ContainsKey(subTreeUnit.GoodsID))
                        {
                            GoodsKey goodsKey = mapGoods[subTreeUnit.GoodsID];
                            if (!dicGoods.ContainsKey(goodsKey))
                            {
                                dicGoods.Add(goodsKey, true);
                                listGoodsKey.Add(goodsKey);
                            }
                        }
                    }
                }
            }

            return listGoodsKey;
        }

        /// <summary>
        /// Returns the distinct goods keys selected in loaded units. It returns null after a
        /// message when no loaded unit is selected, so callers must handle null. An empty list
        /// comes back when the selected IDs match none of the units' goods.
        /// </summary>
        public List<GoodsKey> ReadSelectedGoodsList()
        {
            List<CTradeUnitSelectedGoods> listSelectedGoods = ReadTradeUnitSelectedGoods(false, false, false)
                .Where(c => c.PatternUnit.Loaded).ToList();
            if (listSelectedGoods.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择操作的数据源！", "提示", MessageButton.OK, MessageIcon.Information);
                return null;
            }

            Dictionary<GoodsKey, bool> goodsDic = new Dictionary<GoodsKey, bool>();
            foreach (CTradeUnitSelectedGoods patternUnitSelectedGoods in listSelectedGoods)
            {
                Dictionary<int, GoodsKey> mapGoods = ReadGoodsKeyDicOnTradeUnit(patternUnitSelectedGoods.PatternUnit);
                foreach (int goodsId in patternUnitSelectedGoods.SelectedGoodsIDList)
                {
                    if (mapGoods.ContainsKey(goodsId))
                    {
                        GoodsKey goodsKey = mapGoods[goodsId];
                        if (!goodsDic.ContainsKey(goodsKey))
                        {
                            goodsDic.Add(goodsKey, true);
                        }
                    }
                }
            }

            return goodsDic.Keys.ToList();
        }

        /// <summary>
        /// Maps each goods ID of the unit to its GoodsKey. If the unit lists an ID twice, the first
        /// entry wins.
        /// </summary>
        private Dictionary<int, GoodsKey> ReadGoodsKeyDicOnTradeUnit(PatternUnitModel tradeUnit)
        {
            Dictionary<int, GoodsKey> mapGoods = new Dictionary<int, GoodsKey>();
            foreach (TradeGoodsModel goods in tradeUnit.Goods)
            {
                if (!mapGoods.ContainsKey(goods.ID))
                    mapGoods.Add(goods.ID, goods.GoodsSetting.GoodsKey);
            }
            return mapGoods;
        }

        /// <summary>
        /// Adds the goods to the custom quote group, then tags each one with a comment mark.
        /// listGoods must not hold two keys with the same nCodeID, because Dictionary.Add would
        /// then throw ArgumentException.
        /// </summary>
        public void AddToCustomQuoteGroup(string customQuoteId, List<GoodsKey> listGoods)
        {
            List<NativeCodeID> listCodeID = new List<NativeCodeID>();
            List<long> listCodeValue = new List<long>();
            Dictionary<long, string> dicCommentValues = new Dictionary<long, string>();
            foreach (GoodsKey gdsKey in listGoods)
            {
                listCodeID.Add(gdsKey.ConvertToCodeID());
                listCodeValue.Add(gdsKey.nCodeID);
                dicCommentValues.Add(gdsKey.nCodeID, "交易单元");
            }

            CustomQuoteHelper.AddToCustomQuoteGroup(customQuoteId, listCodeID, false, false, true, default(NativeCodeID));

            //标记
            List<CodeCommentEntity> listCodeComments = CodeMarkHelper.GetCodeComments(listCodeValue);
            // Only comments that CodeMarkHelper returns for these codes are marked, each with mark
            // index 1 and the same fixed label. The whole list is then saved back in one call.
            foreach (var cc in listCodeComments)
            {
                if (dicCommentValues.ContainsKey(cc.CodeID))
                {
                    cc.SetMark(1, dicCommentValues[cc.CodeID]);
                }
            }

            CodeMarkHelper.SaveCodeComments(listCodeComments);
        }

        /// <summary>
        /// Sets ExpandImage to TradeUnitConst.ExpandImage when expand is true, otherwise to
        /// CollapseImage. This matches the state just applied in ExpandAllTradeUnit_Executed.
        /// </summary>
        private void SetExpandImage(bool expand)
        {
            if (expand)
            {
                this.ExpandImage = TradeUnitConst.ExpandImage;
            }
            else
            {
                this.ExpandImage = TradeUnitConst.CollapseImage;
            }
        }

        private void MaxWindow_Executed()
        {
        }
    }
}
