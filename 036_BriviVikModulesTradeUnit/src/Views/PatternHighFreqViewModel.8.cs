namespace BriviVik.Modules.TradeUnit.Views
{
    #region using
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using DevExpress.Mvvm;
    using DevExpress.XtraTab;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Layout;
    using System.Windows.Forms;
    using System.Linq;
    using System.Collections.Concurrent;
    using Microsoft.Practices.ServiceLocation;
    using torsafen;

    using CyvaNix.Common;

    using BriviVik.Common;
    using BriviVik.Common.Interface;

    using BriviVik.Entities;
    using GoodsProperty = ZenleTec.Services.Model.GoodsProperty;
    using ZenleTec.Modules.Entities.TradeUnit;


    using BriviVik.Modules.Common;
    using BriviVik.Modules.Common.View;
    using BriviVik.Modules.Common.View.Common;
    using BriviVik.Modules.Common.ViewModel;
    using BriviVik.Modules.Common.ViewModel.Common;

    using LanroVik;
    using DevExpress.Data;
    using BriviVik.Modules.Common.ViewModels;
    #endregion

    public partial class PatternHighFreqViewModel : BaseDocumentGangedViewModel
    {
        #region UnitRename
        private void UnitRename_Executed()
        {
            var selectUnits = this.ReadSelectedTradeUnit().Where(c => c.Loaded).ToList();
            if (selectUnits.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            List<string> allNames = PatternHighFreqService.GetAllTradeUnitFileNames();
            PatternUnitModel currentUnit = selectUnits.First();
            UnitRenameUC ui = new UnitRenameUC(false);
            UnitRenameViewModel viewModel = ui.ControlModel;
            // With one unit selected the dialog opens in direct mode, prefilled with the current
            // name. With several it opens in goods mode with an empty name. The user may still
            // switch modes before confirming, so the switch below acts on the flag as it stands
            // after the dialog closes.
            bool bOnlyFirst = selectUnits.Count == 1;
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
            viewModel.OKCommand = new DelegateCommand<CancelEventArgs>(x =>
            {
                // The dialog is validated only for direct renames. The category, tactics and goods
                // modes derive each name from the unit, so there is no typed text to check.
                if (viewModel.UnitRenameFlag != EUnitRenameFlag.Custom)
                {
                    return;
                }
                if (string.IsNullOrWhiteSpace(viewModel.Name))
                {
                    this.MessageBoxService.ShowMessage("请输入代理单元新名称！", "提示", MessageButton.OK, MessageIcon.Warning);
                    x.Cancel = true;
                    return;
                }
                if (!NormalCommon.IsValidCode(viewModel.Name))
                {
                    this.MessageBoxService.ShowMessage("新名称只能是字母、中文、数字或下划线，请重新输入", "提示", MessageButton.OK, MessageIcon.Warning);
                    x.Cancel = true;
                    return;
                }
                // The duplicate check runs only for a single selection, and only when the typed
                // name differs from the old one. It compares the file name that this unit would
                // get, not the bare name, so the same unit name under another group does not count
                // as a clash.
                if (bOnlyFirst && string.Compare(viewModel.Name, viewModel.OldName) != 0 && allNames.Contains(currentUnit.GetFileNameWithNewName(viewModel.Name)))
                {
                    this.MessageBoxService.ShowMessage("代理单元名称重复！请改名后再试", "提示", MessageButton.OK, MessageIcon.Warning);
                    x.Cancel = true;
                    return;
                }
            });
            FormOptions fo = new FormOptions("代理运行--单元重命名") { Owner = null, FormSize = ui.Size, ShowDialog = true, ShowMaximizeBox = false, ShowMinimizeBox = false, ShowInTaskbar = false, NoResize = true, PressEscKeyToClose = true };
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ui, fo) != DialogResult.OK)
            {
                return;
            }
            switch (viewModel.UnitRenameFlag)
            {
                case EUnitRenameFlag.Custom:
                    // In direct mode every selected unit gets the same typed name. Each one still
                    // goes through NewTradeUnitNameWithGroup, so units sharing a group end up with
                    // whatever names that service returns for them.
                    foreach (PatternUnitModel tradeUnit in selectUnits)
                    {
                        string newName = viewModel.Name;
                        string newFileName = tradeUnit.GetFileNameWithNewName(newName);
                        // A unit is touched only when its file name would really change. This
                        // keeps WorkspaceIsChanged false when nothing is renamed.
                        // NewTradeUnitNameWithGroup is called only after this check, so a name it
                        // adjusts is never compared again here.
                        if (string.Compare(tradeUnit.FileName, newFileName) != 0)
                        {
                            newName = PatternHighFreqService.NewTradeUnitNameWithGroup(tradeUnit.GroupName, newName);
                            WorkspaceIsChanged = true;
                            PatternHighFreqService.UpdateTradeUnitName(tradeUnit, tradeUnit.GroupName, newName);
                        }
                    }
                    break;
                case EUnitRenameFlag.Category:
                    foreach (PatternUnitModel tradeUnit in selectUnits)
                    {
                        string newName = tradeUnit.GetNewUnitNameByCategory();
                        // An empty derived name means the unit has nothing to build a name from,
                        // and that unit is left unchanged.
                        if (!string.IsNullOrEmpty(newName))
                        {
                            string newFileName = tradeUnit.GetFileNameWithNewName(newName);
                            if (string.Compare(tradeUnit.FileName, newFileName) != 0)
                            {
                                newName = PatternHighFreqService.NewTradeUnitNameWithGroup(tradeUnit.GroupName, newName);
                                WorkspaceIsChanged = true;
                                PatternHighFreqService.UpdateTradeUnitName(tradeUnit, tradeUnit.GroupName, newName);
                            }
                        }
                    }
                    break;
                case EUnitRenameFlag.Tactics:
                    foreach (PatternUnitModel tradeUnit in selectUnits)
                    {
                        string newName = tradeUnit.GetNewUnitNameByTactics();
                        if (!string.IsNullOrEmpty(newName))
                        {
                            string newFileName = tradeUnit.GetFileNameWithNewName(newName);
                            if (string.Compare(tradeUnit.FileName, newFileName) != 0)
                            {
                                newName = PatternHighFreqService.NewTradeUnitNameWithGroup(tradeUnit.GroupName, newName);
                                WorkspaceIsChanged = true;
                                PatternHighFreqService.UpdateTradeUnitName(tradeUnit, tradeUnit.GroupName, newName);
                            }
                        }
                    }
                    break;
                case EUnitRenameFlag.GoodsAndTerm:
                    foreach (PatternUnitModel tradeUnit in selectUnits)
                    {
                        string newName = tradeUnit.GetNewUnitNameByGoodsAndTerm();
                        if (!string.IsNullOrEmpty(newName))
                        {
                            string newFileName = tradeUnit.GetFileNameWithNewName(newName);
                            if (string.Compare(tradeUnit.FileName, newFileName) != 0)
                            {
                                newName = PatternHighFreqService.NewTradeUnitNameWithGroup(tradeUnit.GroupName, newName);
                                WorkspaceIsChanged = true;
                                PatternHighFreqService.UpdateTradeUnitName(tradeUnit, tradeUnit.GroupName, newName);
                            }
                        }
                    }
                    break;
                case EUnitRenameFlag.GoodsNameAndTerm:
                    foreach (PatternUnitModel tradeUnit in selectUnits)
                    {
                        string newName = tradeUnit.GetNewUnitNameByGoodsNameAndTerm();
                        if (!string.IsNullOrEmpty(newName))
                        {
                            string newFileName = tradeUnit.GetFileNameWithNewName(newName);
                            if (string.Compare(tradeUnit.FileName, newFileName) != 0)
                            {
                                newName = PatternHighFreqService.NewTradeUnitNameWithGroup(tradeUnit.GroupName, newName);
                                WorkspaceIsChanged = true;
                                PatternHighFreqService.UpdateTradeUnitName(tradeUnit, tradeUnit.GroupName, newName);
                            }
                        }
                    }
                    break;
            }
        }

        #endregion

        #region TargetRename

        public void EventTargetRename_Executed()
        {
            var selectUnits = this.ReadSelectedTradeUnit().Where(c => c.Loaded).ToList();
            if (selectUnits.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的代理单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            PatternUnitModel currentUnit = selectUnits.First();
            InputText uc = new InputText();
            uc.Description = "目标名称:";
            uc.Input = currentUnit.UnitName;
            using (Form inputTextForm = ServiceLocator.Current.GetInstance<IModuleService>().CreateUserControlForm(uc, (Form)null))
            {
                inputTextForm.Text = "请输入新的代理事件目标";
                inputTextForm.AcceptButton = uc.btnOk;
                inputTextForm.ShowInTaskbar = false;
                uc.CheckError = () =>
                {
                    if (string.IsNullOrEmpty(uc.Input))
                    {
                        return "请输入代理事件目标！";
                    }
                    else if (!currentUnit.UnitName.Equals(uc.Input))
                    {
                        if (!NormalCommon.IsValidCode(uc.Input))
                        {
                            return "代理事件目标只能是字母、中文、数字或下划线！";
                        }
                        else if (!PatternHighFreqService.NewEventName(uc.Input).Equals(uc.Input))
                        {
                            return "代理事件目标重复！";
                        }
                        else if (!PatternHighFreqService.NewTradeUnitNameWithGroup(currentUnit.GroupName, uc.Input).Equals(uc.Input))
                        {
                            return "代理事件目标重复！";
                        }
                    }
                    return string.Empty;
                };
                DialogResult dr = inputTextForm.ShowDialog();
                // The accept button and the validation callback are detached before the form is
                // disposed. The callback captures currentUnit and this view model.
                inputTextForm.AcceptButton = null;
                uc.CheckError = null;
                // Only the first selected unit is renamed, even when several are selected.
                if (dr != DialogResult.OK || currentUnit.UnitName.Equals(uc.Input))
                {
                    return;
                }
                WorkspaceIsChanged = true;
                PatternHighFreqService.UpdateTradeUnitName(currentUnit, currentUnit.GroupName, uc.Input);
            }
        }
        #endregion

        #region Trader
        /// <summary>
        /// 读取当前选择的行情代码
        /// </summary>
        /// <returns></returns>
        private NativeCodeID ReadCurrentCodeID()
        {
            GoodsProperty.GoodsKey key = new GoodsProperty.GoodsKey();
            if (this.CurrentTradeUnit != null && this.CurrentTradeUnit.DataObject.Loaded && this.CurrentTradeUnit.GoodsID >= 0)
            {
                // Find returns null when no goods entry matches GoodsID. The chained member access
                // assumes a matching entry always exists for a loaded unit with a non-negative
                // GoodsID. When no unit qualifies, a default GoodsKey is converted.
                key = this.CurrentTradeUnit.DataObject.Goods.Find(c => { return c.ID == this.CurrentTradeUnit.GoodsID; }).GoodsSetting.GoodsKey;
            }
            return key.ConvertToCodeID();
        }

        private void QuickOrder_Executed()
        {
        }

        private void Trader_Executed()
        {
        }

        private void MulOrder_Executed()
        {
            List<CTradeUnitSelectedGoods> listSelected = this.ReadTradeUnitSelectedGoods(false).Where(c => c.PatternUnit.Loaded).ToList();

            // The dictionary is used only as a seen-set, so each instrument appears once in the
            // code list even when several units select it. The bool values carry no meaning.
            Dictionary<GoodsProperty.GoodsKey, bool> fastTradeDic = new Dictionary<GoodsProperty.GoodsKey, bool>();
            foreach (var trandUnitSelect in listSelected)
            {
                foreach (var selectedGoodID in trandUnitSelect.SelectedGoodsIDList)
                {
                    GoodsSettingModel settingModel = trandUnitSelect.ReadGoodsSetting(selectedGoodID);
                    if (!fastTradeDic.ContainsKey(settingModel.GoodsKey))
                    {
                        fastTradeDic.Add(settingModel.GoodsKey, false);
                    }
                }
            }
            List<NativeCodeID> torderCodeIDs = new List<NativeCodeID>();
            foreach (var item in fastTradeDic)
            {
                torderCodeIDs.Add(item.Key.ConvertToCodeID());
            }
        }
        #endregion TradeIng

        #region ExpandTradeUnit

        public bool IsExpand { get; set; }

        /// <summary>
        /// Flips every unit to the opposite of the last recorded state, then stores that state in
        /// IsExpand so the next call reverses it. IsExpand is not read back from the units, so
        /// units expanded or collapsed by hand do not change which way the next toggle goes.
        /// </summary>
        private void ExpandAllTradeUnit_Executed()
        {
            bool bExpand = !IsExpand;
            foreach (var unit in TradeUnits)
            {
                // If a unit already holds the target value, it is first set to the opposite and
                // then back. The final assignment therefore always changes the value, so any
                // change notification on Expand fires for every unit, including ones already in
                // the requested state.
                if (unit.Expand == bExpand)
                {
                    unit.Expand = !bExpand;
                }
                unit.Expand = bExpand;
            }
            IsExpand = bExpand;
            SetExpandImage(bExpand);
        }
        #endregion

        #region LockTrade
        private void LockTrade_Executed()
        {
            var allSelectUnits = this.ReadSelectedTradeTreeUnits().Where(c => c.DataObject.Loaded).ToList();
            if (allSelectUnits.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择要锁定交易的代理单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            this.WorkspaceIsChanged = true;
            List<PatternUnitModel> changeList = new List<PatternUnitModel>();
            foreach (PatternTreeUnitModel selectTreeUnit in allSelectUnits)
            {
                selectTreeUnit.DataObject.TradeLock = true;
                // Statuses at or above AutoTradeError are forced to AutoTradeFail. UnLock_Executed
                // maps AutoTradeFail back to AutoTradeError, so the two handlers are meant to be
                // used as a pair.
                if (selectTreeUnit.AutoTradeStatus >= NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE)
                {
                    selectTreeUnit.AutoTradeStatus = NativeLoadStatus.LS_FLAG_LOCK_TRADE;
                }
                // The lock flag is set on the model first and then passed to the service, so the
                // service sees the value it is storing.
                PatternHighFreqService.SetLockTrade(selectTreeUnit.DataObject, true);
            }
        }
        #endregion LockTrade

        #region LockRun
        private void LockRun_Executed()
        {
            var allSelectUnits = this.ReadSelectedTradeTreeUnits().Where(c => c.DataObject.Loaded).ToList();
            if (allSelectUnits.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择要锁定交易的代理单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            this.WorkspaceIsChanged = true;
            List<PatternUnitModel> changeList = new List<PatternUnitModel>();
            foreach (PatternTreeUnitModel selectTreeUnit in allSelectUnits)
            {
                selectTreeUnit.DataObject.RunLock = true;
                // Locking a run sets every selected unit to AutoTradeLoaded, whatever its previous
                // status. Unlocking then turns that status into NotLoad.
                selectTreeUnit.AutoTradeStatus = NativeLoadStatus.LS_FLAG_LOCK_RUN;
                PatternHighFreqService.SetLockRun(selectTreeUnit.DataObject, true);
            }
        }
        #endregion LockRun

        #region Unlock
        private void UnLock_Executed()
        {
            var allSelectUnits = this.ReadSelectedTradeTreeUnits().Where(c => c.DataObject.Loaded).ToList();
            if (allSelectUnits.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择要解锁交易的代理单元！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }
            this.WorkspaceIsChanged = true;
            List<PatternUnitModel> changeList = new List<PatternUnitModel>();
            foreach (PatternTreeUnitModel selectTreeUnit in allSelectUnits)
            {
                // This reverses the status changes made by the lock handlers: AutoTradeFail goes
                // back to AutoTradeError and AutoTradeLoaded to NotLoad. Any other status is left
                // as it is.
                if (selectTreeUnit.AutoTradeStatus == NativeLoadStatus.LS_FLAG_LOCK_TRADE)
                {
                    selectTreeUnit.AutoTradeStatus = NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE;
                }
                else if (selectTreeUnit.AutoTradeStatus == NativeLoadStatus.LS_FLAG_LOCK_RUN)
                {
                    selectTreeUnit.AutoTradeStatus = NativeLoadStatus.LS_FLAG_TO_RUN;
                }
                // The service is called only for locks that are actually set, so unlocking a unit
                // that is not locked makes no service call.
                if (selectTreeUnit.DataObject.TradeLock)
                {
                    selectTreeUnit.DataObject.TradeLock = false;
                    PatternHighFreqService.SetLockTrade(selectTreeUnit.DataObject, false);
                }
                if (selectTreeUnit.DataObject.RunLock)
                {
                    selectTreeUnit.DataObject.RunLock = false;
                    PatternHighFreqService.SetLockRun(selectTreeUnit.DataObject, false);
                }
            }
        }
        #endregion Unlock

        #region AppendToCustomQuote

        /// <summary>
        /// 添加至自定义行情页面
        /// </summary>
        /// <param name="obj"></param>
        private void AppendToCustomQuote_Executed(object obj)
        {
            #region Setting up custQuoteViewModel
            List<CPatternUnitSelectedGoodsEx> pUnitSelectedGoods = this.ReadSelectedTradeGoodsList();
            if (pUnitSelectedGoods.Count < 1)
            {
                MessageBoxService.ShowMessage("请选择有效的数据源！", "提示", MessageButton.OK, MessageIcon.Warning);
                return;
            }

            var uc = new AddToCustQuoteUC();
            AddToCustQuoteViewModel custQuoteViewModel = uc.ViewModel;
            custQuoteViewModel.OKAction = (x) =>
            {
                if (string.IsNullOrEmpty(custQuoteViewModel.CustQuoteId))
                {
                    MessageBoxService.ShowMessage("请选择自定义行情板块", "提示", MessageButton.OK, MessageIcon.Warning);
                    x.Cancel = true;
                    return;
                }
            };
            // The dialog starts from the options stored on this view model. They are copied back
            // only on OK, so cancelling keeps the previous choices.
            custQuoteViewModel.Init(this.addToCustQuoteViewModel);
            FormOptions fo = new FormOptions("添加至自定义行情设置") { FormSize = uc.Size, ShowDialog = true, ShowMaximizeBox = false, ShowMinimizeBox = false, ShowInTaskbar = false, NoResize = true, StartPosition = FormStartPosition.CenterScreen, Owner = ClientHelper.GetOwnerForm(obj) };

            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, fo) != DialogResult.OK)
            {
                return;
            }
            this.addToCustQuoteViewModel.Init(custQuoteViewModel);

            // When no selected instrument has a position in the chosen direction, nothing is added
            // and no message is shown.
            List<GoodsProperty.GoodsKey> toQuoteKeyList = ReadPositionGoodsList(pUnitSelectedGoods, custQuoteViewModel);
            if (toQuoteKeyList.Count == 0)
            {
                return;
            }

            AddToCustomQuoteGroup(custQuoteViewModel.CustQuoteId, toQuoteKeyList);
            #endregion
        }

        /// <summary>
        /// 读取树形代理单元选中的品种
        /// </summary>
        /// <returns></returns>
        private List<CPatternUnitSelectedGoodsEx> ReadSelectedTradeGoodsList()
        {
            // This groups the selected tree rows by trade unit ID. It returns one entry per unit,
            // in the order each unit is first seen, and each entry holds all of that unit's
            // selected goods. Rows whose unit is not loaded, or whose GoodsID is negative, are
            // skipped. For example, rows (unit 3, goods 0), (unit 5, goods 1), (unit 3, goods 2)
            // give two entries: unit 3 with goods 0 and 2, then unit 5 with goods 1.
            Dictionary<int, CPatternUnitSelectedGoodsEx> listDic = new Dictionary<int, CPatternUnitSelectedGoodsEx>();
            List<CPatternUnitSelectedGoodsEx> listSelectedGoods = new List<CPatternUnitSelectedGoodsEx>();
            CPatternUnitSelectedGoodsEx selectedGoods;
            foreach (var item in this.SelectedTradeUnits)
            {
                if (item.DataObject.IsStatuLoaded && item.GoodsID >= 0)
                {
                    if (listDic.ContainsKey(item.DataObject.ID))
                    {
                        selectedGoods = listDic[item.DataObject.ID];
                    }
                    else
                    {
                        selectedGoods = new CPatternUnitSelectedGoodsEx(item.DataObject);
                        listDic.Add(item.DataObject.ID, selectedGoods);
                        listSelectedGoods.Add(selectedGoods);
                    }
                    selectedGoods.AddSelectedGoods(item);
                }
            }
            return listSelectedGoods;
        }

        /// <summary>
        /// The filter options are checked in order: long, then short, then net. Long wins when both
        /// long and short are enabled, and net is used only when neither is. A goods entry counts
        /// when its position in the chosen direction is non-zero, and a negative value also counts.
        /// Keys are de-duplicated across units and keep first-seen order. Goods IDs not found in
        /// the unit's key map are skipped.
        /// </summary>
        public List<GoodsProperty.GoodsKey> ReadPositionGoodsList(List<CPatternUnitSelectedGoodsEx> listSelectedGoods, AddToCustQuoteViewModel custQuoteViewModel)
        {
            Dictionary<GoodsProperty.GoodsKey, bool> goodsKeyDic = new Dictionary<GoodsProperty.GoodsKey, bool>();
            List<GoodsProperty.GoodsKey> listToQuoteKey = new List<GoodsProperty.GoodsKey>();
            if (custQuoteViewModel.EnableLongPosition)
            {
                foreach (var unitSelectGoodsItem in listSelectedGoods)
                {
                    Dictionary<int, GoodsProperty.GoodsKey> goodsDic = ReadGoodsKeyDicOnTradeUnit(unitSelectGoodsItem.PatternUnit);
                    foreach (var traderModel in unitSelectGoodsItem.SelectedGoodsList)
                    {
                        // The map is built per unit because goods IDs are looked up only within
                        // their own trade unit. The same ID in two units can point to different
                        // instruments.
                        if (traderModel.PositionLong != 0 && goodsDic.ContainsKey(traderModel.GoodsID))
                        {
                            GoodsProperty.GoodsKey goodsKey = goodsDic[traderModel.GoodsID];
                            if (!goodsKeyDic.ContainsKey(goodsKey))
                            {
                                goodsKeyDic.Add(goodsKey, true);
                                listToQuoteKey.Add(goodsKey);
                            }
                        }
                    }
                }
            }
            else if (custQuoteViewModel.EnableShortPosition)
            {
                foreach (var unitSelectGoodsItem in listSelectedGoods)
                {
                    Dictionary<int, GoodsProperty.GoodsKey> goodsDic = ReadGoodsKeyDicOnTradeUnit(unitSelectGoodsItem.PatternUnit);
                    foreach (var traderModel in unitSelectGoodsItem.SelectedGoodsList)
                    {
                        if (traderModel.PositionShort != 0 && goodsDic.ContainsKey(traderModel.GoodsID))
                        {
                            GoodsProperty.GoodsKey goodsKey = goodsDic[traderModel.GoodsID];
                            if (!goodsKeyDic.ContainsKey(goodsKey))
                            {
                                goodsKeyDic.Add(goodsKey, true);
                                listToQuoteKey.Add(goodsKey);
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (var unitSelectGoodsItem in listSelectedGoods)
                {
                    Dictionary<int, GoodsProperty.GoodsKey> goodsDic = ReadGoodsKeyDicOnTradeUnit(unitSelectGoodsItem.PatternUnit);
                    foreach (var traderModel in unitSelectGoodsItem.SelectedGoodsList)
                    {
                        if (traderModel.PositionNet != 0 && goodsDic.ContainsKey(traderModel.GoodsID))
                        {
                            GoodsProperty.GoodsKey goodsKey = goodsDic[traderModel.GoodsID];
                            if (!goodsKeyDic.ContainsKey(goodsKey))
                            {
                                goodsKeyDic.Add(goodsKey, true);
                                listToQuoteKey.Add(goodsKey);
                            }
                        }
                    }
                }
            }
            return listToQuoteKey;
        }

        #endregion

    }
}
