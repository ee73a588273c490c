using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ComponentModel.Composition; //在MEFedMVVM模式下需要引用
using DevExpress.Mvvm; //使用DevExpress Mvvm框架

using Microsoft.Practices.ServiceLocation;

using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.TradeUnit;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Common;

using BriviVik.Common.Interface;
using ZenleTec.Modules.Interfaces.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class ProgramTradeViewModel : BaseDocumentGangedViewModel
    {
        /// <summary>
        /// 启动全部自动交易
        /// </summary>
        private void StartAllAutoTrade_Executed()
        {
            StartAllAutoTrade(true);
        }

        /// <summary>
        /// 启动全部自动交易
        /// </summary>
        public void StartAllAutoTrade(bool bMsgPropt = true)
        {
            List<TradeUnitModel> lsTradeUnits = new List<TradeUnitModel>();
            foreach (TradeTreeUnitModel unit in this.TradeUnits)
            {
                // A unit is skipped if it is trade-locked, not loaded, already starting, or still
                // loading its status. These are the cases the message below asks the user to
                // resolve.
                if (unit.DataObject.TradeLock == false && unit.DataObject.Loaded && !unit.AutoStarting && !unit.DataObject.IsStatuLoading)
                {
                    lsTradeUnits.Add(unit.DataObject);
                }
            }
            if (lsTradeUnits.Count == 0)
            {
                if (bMsgPropt)
                {
                    this.MessageBoxService.ShowMessage("没有可启动自动交易的策略单元：锁定交易的策略单元请先解锁，加载中的单元请等待加载完成后再试！", "提示", MessageButton.OK, MessageIcon.Information);
                }
                return;
            }
            //启动
            List<TradeUnitModel> lsOpTradeUnits2 = StartAutoTrade(lsTradeUnits, bMsgPropt);
            // StartAutoTrade returns only the units it actually started, and only those go on to
            // StartTradeUnits. An empty result ends here without a second message.
            if (lsOpTradeUnits2.Count > 0)
            {
                StartTradeUnits(lsOpTradeUnits2, lsOpTradeUnits2, bMsgPropt);
            }
        }

        /// <summary>
        /// 停止自动交易
        /// </summary>
        private void StopAutoTrade_Executed()
        {
            // Only loaded units whose auto trading is running can be stopped. Selecting only
            // stopped units gives the prompt below.
            List<TradeUnitModel> _OpList = (from c in ReadSelectedTradeUnit(false, false) where c.Loaded == true && m_ProgramTradeService.GetAutoTradeStart(c) select c).ToList();
            if (_OpList.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择要关闭自动交易的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            m_ProgramTradeService.StopAutoTrade(_OpList, true);
        }

        /// <summary>
        /// 停止指定的自动交易
        /// </summary>
        public void MobileStopAutoTrade(List<TradeUnitModel> tradeUnitModelList)
        {
            // Same filter as the menu command, but with no message box, so callers without a
            // window get a silent no-op on an empty list.
            List<TradeUnitModel> _OpList = (from c in tradeUnitModelList where c.Loaded == true && m_ProgramTradeService.GetAutoTradeStart(c) select c).ToList();
            if (_OpList.Count == 0)
            {
                return;
            }
            m_ProgramTradeService.StopAutoTrade(_OpList, true);
        }

        /// <summary>
        /// 停止全部自动交易
        /// </summary>
        private void StopAllAutoTrade_Executed()
        {
            StopAllAutoTrade(true);
        }

        /// <summary>
        /// 停止全部自动交易
        /// </summary>
        public void StopAllAutoTrade(bool bMsgPropt = true)
        {
            // The loop covers every unit in the tree, not only the selected ones.
            List<TradeUnitModel> _OpList = (from c in this.TradeUnits where c.DataObject.Loaded == true && m_ProgramTradeService.GetAutoTradeStart(c.DataObject) select c.DataObject).ToList();
            if (_OpList.Count == 0)
            {
                if (bMsgPropt)
                {
                    this.MessageBoxService.ShowMessage("没有可以关闭自动交易的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                }
                return;
            }
            m_ProgramTradeService.StopAutoTrade(_OpList, true);
        }

        /// <summary>
        /// 复制账户比例
        /// </summary>
        private void CopyAccountRates_Executed()
        {
            if (CurrentTradeUnit == null || CurrentTradeUnit.DataObject.Loaded == false)
            {
                this.MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            TradeUnitAccountRateCopyUC _CopyRateDlg = new TradeUnitAccountRateCopyUC();
            TradeUnitAccountRateCopyViewModel _CopyRateVM = _CopyRateDlg.ViewModel;
            // Only loaded units are offered as copy targets.
            _CopyRateVM.Init(CurrentTradeUnit.DataObject, (from c in this.TradeUnits where c.DataObject.Loaded == true select c.DataObject).ToList());

            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(_CopyRateDlg, new FormOptions(_CopyRateVM.Title as string, _CopyRateDlg.Size, true, null));
            // An empty result means the dialog was cancelled or no target was chosen. Nothing is
            // changed and the workspace is not marked as changed.
            if (_CopyRateVM.ResultUnits.Count < 1)
            {
                return;
            }
            WorkspaceIsChanged = true;
            //修改账户
            var _CopySelectList = _CopyRateVM.AccountRateSettingItems.Where(c => c.Selected == true);
            foreach (TradeUnitModel unit in _CopyRateVM.ResultUnits)
            {
                //拷贝基准账户
                if (_CopyRateVM.EnableCopyBaseAccount)
                {
                    // The dialog holds the base equity scaled down by 10000, so it is multiplied
                    // back here; for example 50 in the dialog becomes 500000.
                    unit.StrategyTradeSetting.BaseAccountSetting.Equity = _CopyRateVM.BaseAccountSetting.Equity * 10000;
                }
                bool _bExistAlgo = unit.Goods.Exists(c => c.GoodsSetting.AlgoTradeSetting.EnableAlgo == true);
                //其他账户
                foreach (CTradeUnitAccountRateSetting account in _CopySelectList)
                {
                    // The base account's ratio is kept in BaseAccountSetting, not in
                    // AccountBindingList, so it is handled apart and skips the binding logic.
                    if (account.bBaseAccount)
                    {
                        unit.StrategyTradeSetting.BaseAccountSetting.Rate = account.Rate;
                        continue;
                    }
                    // Bindings are matched by AccountID.Key. A missing account gets a new binding
                    // so the copied rate is stored even if that account is not selected below.
                    CTradeUnitAccountBinding _BindingAccount = unit.StrategyTradeSetting.AccountBindingList.Find(c => c.AccountID.Key == account.AccountID.Key);
                    if (_BindingAccount == null)
                    {
                        _BindingAccount = new CTradeUnitAccountBinding(account.AccountID);
                        unit.StrategyTradeSetting.AccountBindingList.Add(_BindingAccount);
                    }
                    //赋值比例和账户ID
                    _BindingAccount.AccountID = account.AccountID;
                    _BindingAccount.Rate = account.Rate;
                    // Accounts that are not started keep their binding and rate but are
                    // deselected, so the ratio survives for when they start.
                    if (account.IsStarted == false)
                    {
                        _BindingAccount.Selected = false;
                        continue;
                    }
                    // If any goods item of this unit has algo trading enabled, accounts without
                    // algo support stay bound with their rate but are deselected, so a non-algo
                    // account never trades an algo unit.
                    if (_bExistAlgo && account.EnableAlgo == false)
                    {
                        _BindingAccount.Selected = false;
                        continue;
                    }
                    _BindingAccount.Selected = true;
                }
            }
            //调用交易器批量设置
            m_ProgramTradeService.SetAccountSetting((from c in _CopyRateVM.ResultUnits select c.StrategyTradeSetting).ToList());
        }

        /// <summary>
        /// 交易设置
        /// </summary>
        private void TacticTradeSetting_Executed()
        {
            List<TradeUnitModel> _OpList = this.ReadSelectedTradeUnit(false, false);
            if (_OpList.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            List<CTradeUnitStrategyTradeSetting> _TradeUnitTradeSettingList = (from c in _OpList select c.StrategyTradeSetting).ToList();
            // The callback runs only when the account manager applies its changes. Nothing is
            // modified if the user closes it without applying.
            ServiceLocator.Current.GetInstance<IModuleService>().ShowAccountManager(string.Empty, _TradeUnitTradeSettingList, this.ModuleImportSetting, (double dCapital, List<CTradeUnitAccountRateSetting> lsSettings) =>
            {
                WorkspaceIsChanged = true;
                foreach (TradeUnitModel TradeUnit in _OpList)
                {
                    // Each unit is reset to this capital, a base rate of 1 and no bindings before
                    // lsSettings is applied. A unit with no entries in lsSettings ends up with
                    // only the base account at rate 1.
                    TradeUnit.StrategyTradeSetting.BaseAccountSetting.Equity = dCapital;
                    TradeUnit.StrategyTradeSetting.BaseAccountSetting.Rate = 1;
                    TradeUnit.StrategyTradeSetting.AccountBindingList.Clear();

                    // The settings list covers every edited unit, so only the entries whose
                    // nTradeUnitID matches this unit are taken.
                    var TempAccount = from c in lsSettings where c.nTradeUnitID == TradeUnit.ID select c;
                    if (TempAccount != null && TempAccount.Count() >= 1)
                    {
                        foreach (CTradeUnitAccountRateSetting TempSingleAccount in TempAccount)
                        {
                            if (TempSingleAccount.bBaseAccount == true)
                            {
                                TradeUnit.StrategyTradeSetting.BaseAccountSetting.Rate = TempSingleAccount.Rate;
                                continue;
                            }
                            //赋值
                            CTradeUnitAccountBinding _BindingAccount = new CTradeUnitAccountBinding(TempSingleAccount.AccountID)
                            {
                                Selected = TempSingleAccount.Selected,
                                Rate = TempSingleAccount.Rate
                            };
                            TradeUnit.StrategyTradeSetting.AccountBindingList.Add(_BindingAccount);
                        }
                    }
                }
                // The settings objects in this list are the same ones changed above, so one batch
                // call sends every edited unit.
                m_ProgramTradeService.SetAccountSetting(_TradeUnitTradeSettingList);
                // Algo orders are stopped only after the new account settings are sent, so they do
                // not keep running under the old bindings.
                m_ProgramTradeService.StopAlgoOrder(_OpList);
            });
        }

        /// <summary>
        /// 锁定交易
        /// </summary>
        private void LockTrade_Executed()
        {   
            List<TradeTreeUnitModel> _OpList = (from c in ReadSelectedTradeTreeUnits(false, false) where c.DataObject.Loaded == true select c).ToList();
            if (_OpList.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择要锁定交易的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            WorkspaceIsChanged = true;
            foreach (TradeTreeUnitModel Unit in _OpList)
            {
                Unit.DataObject.TradeLock = true;
                // This relies on status order: only states at or past waiting-for-auto-trade
                // become trade-locked. Lower states such as loading or idle stay as they are.
                if (Unit.AutoTradeStatus >= torsafen.NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE) { 
                    Unit.AutoTradeStatus = torsafen.NativeLoadStatus.LS_FLAG_LOCK_TRADE;
                }
                m_ProgramTradeService.SetLockTrade(Unit.DataObject, true);
            }
        }

        /// <summary>
        /// 锁定运行
        /// </summary>
        private void LockRun_Executed()
        {
            List<TradeTreeUnitModel> _OpList = (from c in this.ReadSelectedTradeTreeUnits(false, false) where c.DataObject.Loaded == true select c).ToList();
            if (_OpList.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择要锁定交易的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            WorkspaceIsChanged = true;
            foreach (TradeTreeUnitModel Unit in _OpList)
            {
                Unit.DataObject.RunLock = true;
                // A run lock replaces the status whatever it was, unlike the trade lock, which
                // only replaces auto-trade states.
                Unit.AutoTradeStatus = torsafen.NativeLoadStatus.LS_FLAG_LOCK_RUN;
                m_ProgramTradeService.SetLockRun(Unit.DataObject, true);
            }
        }

        /// <summary>
        /// 解除锁定
        /// </summary>
        private void UnLock_Executed()
        {
            List<TradeTreeUnitModel> _OpList = (from c in this.ReadSelectedTradeTreeUnits(false, false) where c.DataObject.Loaded == true select c).ToList();
            if (_OpList.Count == 0)
            {
                this.MessageBoxService.ShowMessage("请选择要解锁交易的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            WorkspaceIsChanged = true;
            foreach (TradeTreeUnitModel Unit in _OpList)
            {
                // Unlocking maps each lock status back to where the matching lock came from:
                // trade-locked to waiting-for-auto-trade, run-locked to idle. Other statuses are
                // left unchanged.
                if (Unit.AutoTradeStatus == torsafen.NativeLoadStatus.LS_FLAG_LOCK_TRADE) {
                    Unit.AutoTradeStatus = torsafen.NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE;
                }else if (Unit.AutoTradeStatus == torsafen.NativeLoadStatus.LS_FLAG_LOCK_RUN)
                {
                    Unit.AutoTradeStatus = torsafen.NativeLoadStatus.LS_FLAG_TO_RUN;
                }
                // The service is only told about locks that were actually set, so unlocking a unit
                // that is not locked sends no calls.
                if (Unit.DataObject.TradeLock == true)
                {
                    Unit.DataObject.TradeLock = false;
                    m_ProgramTradeService.SetLockTrade(Unit.DataObject, false);
                }
                if (Unit.DataObject.RunLock == true)
                {
                    Unit.DataObject.RunLock = false;
                    m_ProgramTradeService.SetLockRun(Unit.DataObject, false);
                }
            }
            
        }

        /// <summary>
        /// 策略编辑器
        /// </summary>
        private void EditorTactics_Executed()
        {
            List<TradeTreeUnitModel> _OpList = (from c in this.ReadSelectedTradeTreeUnits(false, false) where c.DataObject.Loaded == true select c).ToList();
            if (_OpList.Count < 1)
            {
                this.MessageBoxService.ShowMessage("请选择操作的策略单元！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            Dictionary<StrategyCodeKey, bool> _StrategyCodeList = new Dictionary<StrategyCodeKey, bool>();
            foreach (TradeTreeUnitModel unit in _OpList)
            {
                foreach (TradeFormularModel Formal in unit.DataObject.Formulars)
                {
                    StrategyCodeKey _strategyKey = new StrategyCodeKey()
                    {
                        Code = Formal.Code,
                        Author = Formal.Author,
                    };
                    // Units often share formulas, and the key is Code plus Author, so each formula
                    // opens in the editor only once.
                    if (!_StrategyCodeList.ContainsKey(_strategyKey)) {
                        _StrategyCodeList.Add(_strategyKey, true);
                    }
                }
            }
            if (_StrategyCodeList.Count < 1)
            {
                this.MessageBoxService.ShowMessage("没有可以操作的公式！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            foreach (KeyValuePair<StrategyCodeKey, bool> pair in _StrategyCodeList)
            {
                moduleService.ShowTacticEditor(pair.Key.Code, pair.Key.Author, false);
            }            
        }

    }
}
