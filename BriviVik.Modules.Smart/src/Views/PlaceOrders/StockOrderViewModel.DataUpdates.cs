/*
 * Keeps the stock order view model's accounts, capital, quote and position rows in step with
 * pushed updates, reloads and file imports. Account updates store clones, keep each account's
 * check state, then re-sort and rebind the list. Capital and position updates rebuild the
 * per-account rows from the shared positionSizeList through TradeHelper. Reloads query
 * placeOrderAccountService with the stored version number. Position reads branch on IsMulGoods and
 * on the selected volume rule. The backing field stockTradeAccPostionList is passed by ref, so
 * helper reads can replace it in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using DalnoTia.Modules.Interfaces.Trade;
using BriviVik.Modules.Smart.Interface;
using System.ComponentModel;
using BriviVik.Modules.Common;
using DalnoTia.Modules.Trader.Common;
using System.Windows.Forms;
using DalnoTia.Modules.Trader.ViewModel;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.Services;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    public partial class StockOrderViewModel : BasePlaceOrderCommon
    {
        /// <summary>
        /// 更新交易账户列表数据
        /// </summary>
        /// <param name="tradeAccountEntity"></param>
        public void UpdateTradeAccountData(TradeAccountEntity tradeAccountEntity, bool isRomove)
        {
            // Records whether an equal account was already listed, so the add step below only
            // handles new accounts.
            bool isExist = false;
            // Non-stock accounts are ignored, and the list and the view are left untouched.
            if (!tradeAccountEntity.IsStockAccount)
            {
                return;
            }
            // The list holds a clone rather than the incoming entity, and a newly seen account
            // starts checked.
            TradeAccountEntity newTradeAccount = ((TradeAccountEntity)tradeAccountEntity.Clone());
            newTradeAccount.IsChecked = true;
            // Accounts are matched with Equals, and only the first match is handled because each
            // branch breaks.
            for (int i = 0; i < TradeAccList.Count; i++)
            {
                if (TradeAccList[i].Equals(tradeAccountEntity))
                {
                    isExist = true;
                    if (isRomove)
                    {
                        // Removing while indexing is only harmless here because the loop breaks
                        // right after.
                        TradeAccList.Remove(TradeAccList[i]);
                        break;
                    }
                    // A refreshed account keeps the user's current choice, so an unchecked entry
                    // stays unchecked after its data is replaced.
                    newTradeAccount.IsChecked = TradeAccList[i].IsChecked;
                    TradeAccList[i] = newTradeAccount;
                    break;
                }
            }

            // Permissions are set only for accounts not yet in the list; a replaced entry keeps no
            // permission state from its earlier copy unless the clone carries it. When isRomove is
            // true and the account is absent, nothing is added.
            if (!isExist && !isRomove)
            {
                //设置权限
                this.SetTradeAccPermission(newTradeAccount);
                TradeAccList.Add(newTradeAccount);
            }
            // Rebuilds the list sorted by TradeId before binding, so ids 3, 1, 2 reach the view as
            // 1, 2, 3. The property now refers to a new list instance.
            this.TradeAccList = new BindingList<TradeAccountEntity>(TradeAccList.OrderBy(it => it.TradeId).ToList());
            view.BindTradeAccounts(TradeAccList);

            // Selection is reapplied after binding because the list instance was just replaced.
            SetSelectedTradeAccount();
        }

        /// <summary>
        /// 更新资金数据源
        /// </summary>
        /// <param name="changedCEList"></param>
        public void UpdateCapitalData(List<CapitalEntity> changedCEList)
        {
            // Nothing is done without a change list or without selected accounts. Null items and
            // items with no Capital are skipped below.
            if (null == changedCEList || this.SelectedTradeAccounts == null)
            {
                return;
            }
            foreach (CapitalEntity item in changedCEList)
            {
                if (item == null)
                {
                    continue;
                }
                Capital tempCpe = item.GetCaptial();
                if (tempCpe == null)
                {
                    continue;
                }
                //过滤出存在交易账户列表中的信息
                if (this.SelectedTradeAccounts.Any(it => it.Equals(tempCpe.tradeAcccount)))
                {
                    // The capital item itself is not passed on. The helper recomputes every row
                    // from positionSizeList, so each matching item triggers the same full refresh.
                    TradeHelper.SetStockTradeAccPosition(this.StockTradeAccPostionList, base.positionSizeList);
                }
            }
        }
        /// <summary>
        /// 更新行情
        /// </summary>
        /// <param name="tickEntitys"></param>
        public void UpdateTickEntity(List<TickDeepLevelEntity> tickEntitys)
        {
            // Quotes only matter for the code already on screen, so without a current tick every
            // incoming tick is dropped.
            if (null == this.CurrentTickEntity)
            {
                return;
            }
            // If one batch holds several ticks for the current code, only the first one is kept.
            var changeList = tickEntitys.Where(it => it.CodeID.Equals(this.CurrentTickEntity.CodeID)).ToList();
            if (changeList.Count > 0)
            {
                this.CurrentTickEntity = changeList.FirstOrDefault();
                this.UpdateStockOrderWhenMarketDataChanged();
                // The refresh flag is raised only after the order fields were recalculated from
                // the new tick.
                this.IsRefresh = true;
            }
        }
        /// <summary>
        /// 持仓更新下单页面数据
        /// </summary>
        /// <param name="changedPSEList">持仓变化的列表</param>
        /// <param name="isRemove">是否删除SID持仓</param>
        public void RefreshPositionData(List<PositionSizeEntity> changedPSEList, bool isRemove)
        {
            // The shared position list is merged first, and the per-account rows are then
            // recomputed from the merged result, so the order of these two calls matters.
            TradeHelper.RefreshPositionData(this.positionSizeList, changedPSEList, isRemove);
            TradeHelper.SetStockTradeAccPosition(this.StockTradeAccPostionList, base.positionSizeList);
        }

        /// <summary>
        /// 设置默认的账户（根据现有的持仓勾选账户）
        /// </summary>
        /// <param name="pse"></param>
        public void SetPositionSize(PositionSizeEntity pse)
        {
            // The default order quantity is this position's long available amount.
            defOrderNum = pse.LongAvailablePosition;

            // Only the account that owns this position gets selected.
            var list = new List<NativeTradeAccountID> { pse.GetTradeAccountID() };
            this.SetTradeAccounts(list);
        }
        public void SetOrderData(NativeCodeID codeID, double price, bool isBuy)
        {
            // Sets the contract and reapplies the currently checked accounts before the rows are
            // read for a quantity.
            CurrentCPEntity = codeID.GetContractPropertyEntity();
            SetTradeAccounts(TradeAccList.Where(c => c.IsChecked));
            long orderNum = 0;
            // The quantity comes from the first row only, as BuyQuantity when buying or
            // SellQuantity when selling. With no rows it stays 0.
            if (StockTradeAccPostionList.Count > 0)
            {
                orderNum = isBuy ? StockTradeAccPostionList.First().BuyQuantity : StockTradeAccPostionList.First().SellQuantity;
            }
            // The rule is fixed to a user-defined volume at the quantity found above, priced at
            // the given appointed price.
            SelectedPlaceOrderRuleType = ETraderVolumeRule.UserDefVolume;
            SelectedPlaceOrderRuleValue = orderNum;
            SelectedPlaceOrderPriceType = PlaceOrderPriceType.AppointPrice;
            PoEntityPrice = price;
        }
    
        public virtual void SetMaxBuyNumber()
        {
            // Reset to 0 first, so every early return below leaves no stale maximum.
            MaxBuyNumber = 0;
            if (null == this.SelectedTradeAccounts || this.SelectedTradeAccounts.Count <= 0 || this.CurrentTickEntity == null)
            {
                return;
            }
            // Only the first selected account's capital is used, even when several accounts are
            // selected.
            NativeTradeAccountID tradeAccountID = this.SelectedTradeAccounts.FirstOrDefault();
            CapitalEntity capitalEntity = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(tradeAccountID);
            if (capitalEntity == null)
            {
                return;
            }
            int maxBuyNum = 0;
            // A margin direction delegates to GetFtMtMaxBuyNumber. Otherwise available funds are
            // divided by the last price, for example 10000 / 12.5 = 800, and that result is passed
            // to RegularLots.
            if (this.StockPoEntity.PO.detail.direct.IsMargin())
            {
                maxBuyNum = GetFtMtMaxBuyNumber(CurrentCodeId, tradeAccountID, capitalEntity.AvailbaleTrade);
            }
            else
            {
                //算出合理的股数
                maxBuyNum = TradeHelper.RegularLots(capitalEntity.AvailbaleTrade / CurrentTickEntity.Last, false);
            }
            // Negative results are clamped, so MaxBuyNumber is never below 0.
            if (maxBuyNum < 0)
            {
                maxBuyNum = 0;
            }
            MaxBuyNumber = maxBuyNum;
        }
        /// <summary>
        /// 转换成股订单规则
        /// </summary>
        /// <param name="placeOrderRule"></param>
        /// <returns></returns>
        protected PlaceOrderRule TransPlaceOrderRule(PlaceOrderRule placeOrderRule)
        {
            // A new rule is returned, and the caller's rule is left unchanged.
            var rule = new PlaceOrderRule();
            rule.type = placeOrderRule.type;
            if (rule.type == ETraderVolumeRule.UserDefVolume)
            {
                // Only user-defined volumes are converted. With IsShares true the value passes
                // through; otherwise ConvertNumber is applied with IsShares false. Every other
                // rule type copies its value as is.
                rule.value = this.IsShares ? placeOrderRule.value : ConvertNumber(placeOrderRule.value, IsShares);
            }
            else
                rule.value = placeOrderRule.value;
            return rule;
        }
        /// <summary>
        /// 获取该界面要显示default持仓的标的集合
        /// </summary>
        /// <returns></returns>
        public IList<NativeCodeID> GetCodeIDs()
        {
            // Takes a copy of StockCodeIDList, or null when there is none.
            IList<NativeCodeID> codeIDs = this.StockCodeIDList == null ? null : this.StockCodeIDList.ToList();
            // Falls back to the current code only when the list is missing or empty, and only if
            // that code is not blank. The result can be empty but is never null.
            if (codeIDs == null || codeIDs.Count == 0)
            {
                if (codeIDs == null)
                {
                    codeIDs = new List<NativeCodeID>();
                }
                if (!string.IsNullOrWhiteSpace(CurrentCodeId.code))
                {
                    codeIDs.Add(CurrentCodeId);
                }
            }
            return codeIDs;
        }


        private void UpdateTradeAccList(BindingList<TradeAccountEntity> newTradeAccList)
        {
            // Snapshots the check state of the current backing list, keyed by entity equality.
            // That list must not hold two equal accounts, because Dictionary.Add throws on a
            // duplicate key.
            Dictionary<TradeAccountEntity, bool> dict = new Dictionary<TradeAccountEntity, bool>();
            foreach (TradeAccountEntity tradeAcc in tradeAccList)
            {
                dict.Add(tradeAcc, tradeAcc.IsChecked);
            }
            BindingList<TradeAccountEntity> temp = new BindingList<TradeAccountEntity>();
            foreach (TradeAccountEntity tradeAcc in newTradeAccList)
            {
                // Each incoming account is cloned. Accounts missing from the old snapshot keep
                // whatever IsChecked their clone carries.
                TradeAccountEntity newTradeAcc = tradeAcc.Clone() as TradeAccountEntity;
                if (dict.ContainsKey(newTradeAcc))
                {
                    newTradeAcc.IsChecked = dict[newTradeAcc];
                }
                temp.Add(newTradeAcc);
            }
            // The whole list is replaced, so accounts absent from the new data drop out.
            TradeAccList = temp;
        }

        /// <summary>
        /// 查询交易账户列表
        /// </summary>
        private void UpdateLoginedTradeAccountVersion()
        {
            // Passes true as the second argument, while ReloadTradeAccList passes false and treats
            // a null result as no change. Here the result is used directly.
            LoginedTradeAccountVersionInfo loginedTradeAccountVersion =
                placeOrderAccountService.ReadTradeAccountListOnStock(CurrentLoginedTradeAccountVersion.Version, true);
            CurrentLoginedTradeAccountVersion = loginedTradeAccountVersion;
            UpdateTradeAccList(loginedTradeAccountVersion.TradeAccList);

            // Permissions are set on every entry, because all of them are fresh clones.
            foreach (var item in this.TradeAccList)
            {
                this.SetTradeAccPermission(item);
            }

            // Positions are then read for the new account list and the current tick, which may be
            // null.
            UpdatePlaceOrderPosition(TradeAccList, CurrentTickEntity);
        }

        /// <summary>
        /// 查询持仓列表
        /// </summary>
        /// <param name="tradeAccList"></param>
        private void UpdatePlaceOrderPosition(IList<TradeAccountEntity> tradeAccList, TickDeepLevelEntity tickDeepLevelEntity)
        {
            if (this.IsMulGoods)
            {
                // Row sources in priority order: an initial position list if one is set, then code
                // ids under the custom-adjust rule, then positionSizeList under the account-adjust
                // rule, and otherwise code ids again.
                if (this.InitPositionSizeList != null)
                {
                    //首次查询订单持仓列表
                    PlaceOrderAccountHelper.ReadOrderPositionList(ref this.stockTradeAccPostionList, base.InitPositionSizeList);
                }
                else if (PlaceOrderRuleTypeList.IsAdjustCustom(SelectedPlaceOrderRuleType))
                {
                    //证券账户列表
                    var codeIDs = this.GetCodeIDs();
                    PlaceOrderAccountHelper.ReadOrderPositionList(ref this.stockTradeAccPostionList, tradeAccList, codeIDs);
                }
                else if (PlaceOrderRuleTypeList.IsAdjustAcc(SelectedPlaceOrderRuleType))
                {
                    PlaceOrderAccountHelper.ReadOrderPositionList(ref this.stockTradeAccPostionList, tradeAccList, base.positionSizeList);
                }
                else
                {
                    var codeIDs = this.GetCodeIDs();
                    PlaceOrderAccountHelper.ReadOrderPositionList(ref this.stockTradeAccPostionList, tradeAccList, codeIDs);
                }
                // Whichever source filled the rows, quantities are then applied from
                // positionSizeList.
                TradeHelper.SetStockTradeAccPosition(this.StockTradeAccPostionList, base.positionSizeList);
            }
            else
            {
                // In single-goods mode the service builds the rows. It is filtered to the tick's
                // code when a tick exists.
                PlaceOrderPositionVersionInfo placeOrderPositionVersionInfo = null;
                if (tickDeepLevelEntity == null)
                {
                    placeOrderPositionVersionInfo = placeOrderAccountService.ReadOrderPositionListOnStock(CurrentPlaceOrderPositionVersion.Version, true,
                        tradeAccList);
                }
                else
                {
                    placeOrderPositionVersionInfo = placeOrderAccountService.ReadOrderPositionListOnStock(CurrentPlaceOrderPositionVersion.Version, true,
                        tradeAccList, tickDeepLevelEntity.CodeID);
                }
                CurrentPlaceOrderPositionVersion = placeOrderPositionVersionInfo;
                this.StockTradeAccPostionList = placeOrderPositionVersionInfo.PostionList;
            }
            // Both modes finish by applying the tick to the rows and initialising their funds.
            TradeHelper.UpdateTradeAccPositionEntity(StockTradeAccPostionList, tickDeepLevelEntity);
            InitTradeAccPositionFund();
        }

        /// <summary>
        /// 重加载下单账户数据
        /// </summary>
        public void ReloadPlaceOrderAccountInfo()
        {
            // Positions are reloaded even when the account list has not changed.
            this.ReloadTradeAccList();
            ReloadAccPositionList();

        }
        /// <summary>
        /// 重加载下单持仓数据
        /// </summary>
        public bool ReloadPlaceOrderPositionInfo()
        {
            // Returns true only when a newer account list arrived and positions were reloaded.
            if (this.ReloadTradeAccList())
            {
                ReloadAccPositionList();
                return true;
            }
            else
            {
                // Otherwise only each row's available funds are refreshed from capital data, with
                // 0 when an account has no capital entity.
                foreach (var item in StockTradeAccPostionList)
                {
                    var ce = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(item.TradeAcc);
                    item.AvailbaleTrade = ce == null ? 0 : ce.AvailbaleTrade;
                }
                SetFundsAndQuantity();
            }
            return false;
        }

        /// <summary>
        /// Same flow as ReloadPlaceOrderPositionInfo. On the no-change path it recomputes row
        /// positions from positionSizeList instead of calling SetFundsAndQuantity.
        /// </summary>
        public bool ReloadReturnSecOrderList()
        {
            if (ReloadTradeAccList())
            {
                ReloadAccPositionList();
                return true;
            }
            else
            {
                foreach (var item in StockTradeAccPostionList)
                {
                    var ce = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(item.TradeAcc);
                    item.AvailbaleTrade = ce == null ? 0 : ce.AvailbaleTrade;
                }
                TradeHelper.SetStockTradeAccPosition(this.StockTradeAccPostionList, base.positionSizeList);
            }
            return false;
        }
        /// <summary>
        /// 加载账户列表
        /// </summary>
        private bool ReloadTradeAccList()
        {
            // Passes false; a null result means the stored version is still current, so nothing
            // changes and false is returned.
            LoginedTradeAccountVersionInfo loginedTradeAccountVersion = placeOrderAccountService.ReadTradeAccountListOnStock(CurrentLoginedTradeAccountVersion.Version, false);
            if (loginedTradeAccountVersion == null)
            {
                return false;
            }
            CurrentLoginedTradeAccountVersion = loginedTradeAccountVersion;
            UpdateTradeAccList(loginedTradeAccountVersion.TradeAccList);
            // Binding happens before selection, so the selection is applied to the list the view
            // now shows.
            BindTradeAccountsOnUI();
            SetSelectedTradeAccount();
            return true;
        }
        /// <summary>
        /// 加载持仓信息表
        /// </summary>
        private void ReloadAccPositionList()
        {
            // Uses the same branching as UpdatePlaceOrderPosition, but reads the current
            // TradeAccList and CurrentTickEntity and passes false to the service.
            if (this.IsMulGoods)
            {
                //初始化决策加载,查询交易账户持仓
                if (this.InitPositionSizeList != null)
                {
                    PlaceOrderAccountHelper.ReadOrderPositionList(ref this.stockTradeAccPostionList, base.InitPositionSizeList);
                }
                else if (PlaceOrderRuleTypeList.IsAdjustCustom(SelectedPlaceOrderRuleType))
                {
                    var codeIDs = this.GetCodeIDs();
                    PlaceOrderAccountHelper.ReadOrderPositionList(ref this.stockTradeAccPostionList, tradeAccList, codeIDs);
                }
                else if (PlaceOrderRuleTypeList.IsAdjustAcc(SelectedPlaceOrderRuleType))
                {
                    PlaceOrderAccountHelper.ReadOrderPositionList(ref this.stockTradeAccPostionList, tradeAccList, base.positionSizeList);
                }
                else
                {
                    var codeIDs = this.GetCodeIDs();
                    PlaceOrderAccountHelper.ReadOrderPositionList(ref this.stockTradeAccPostionList, tradeAccList, codeIDs);
                }
                TradeHelper.SetStockTradeAccPosition(this.StockTradeAccPostionList, base.positionSizeList);
            }
            else
            {

                PlaceOrderPositionVersionInfo placeOrderPositionVersionInfo;
                if (this.CurrentTickEntity == null)
                {
                    placeOrderPositionVersionInfo = placeOrderAccountService.ReadOrderPositionListOnStock(
                CurrentPlaceOrderPositionVersion.Version, false, this.TradeAccList);
                }
                else
                {
                    placeOrderPositionVersionInfo = placeOrderAccountService.ReadOrderPositionListOnStock(
                       CurrentPlaceOrderPositionVersion.Version, false, this.TradeAccList,
                       CurrentTickEntity.CodeID);
                }
                //还是旧数据
                if (null == placeOrderPositionVersionInfo)
                {
                    // A null result means the rows are unchanged, and this return also skips the
                    // fund reset and the notifications below.
                    return;
                }
                this.CurrentPlaceOrderPositionVersion = placeOrderPositionVersionInfo;
                // The tick is applied to the new rows, and the entered quantities are carried over
                // from the old rows, before the new rows replace the current list.
                TradeHelper.UpdateTradeAccPositionEntity(placeOrderPositionVersionInfo.PostionList, CurrentTickEntity);
                UpdateTradeAccPositionEntity(placeOrderPositionVersionInfo.PostionList, this.StockTradeAccPostionList);
                // 用新的替换旧的
                this.StockTradeAccPostionList = placeOrderPositionVersionInfo.PostionList;
            }

            #region 刷新后重置资金持仓及委托数和显示可用股数
            // Funds and quantities are recomputed, and the bound state properties are re-announced
            // so the view re-reads them.
            SetFundsAndQuantity();
            RaisePropertyChanged("EnableOrder");
            RaisePropertyChanged("IsHavePosition");
            RaisePropertyChanged("EnableCover");
            #endregion 刷新后重置资金持仓及委托数和显示可用股数
        }
        /// <summary>
        /// 更新持仓列表数据界面上的列表的持仓数量
        /// </summary>
        /// <param name="newTradeAccPositionList"></param>
        /// <param name="oldTradeAccPositionList"></param>
        private void UpdateTradeAccPositionEntity(BindingList<TradeAccPositionEntity> newTradeAccPositionList, BindingList<TradeAccPositionEntity> oldTradeAccPositionList)
        {
            // When the row count changed, rows cannot be paired, so quantities are rebuilt from
            // the order list instead of being copied.
            if (newTradeAccPositionList.Count != oldTradeAccPositionList.Count)
            {
                GetPoTradeAccInfoCmdExeucte();
                // The new list becomes current first, so the reset below also applies to its rows.
                this.StockTradeAccPostionList = newTradeAccPositionList;
                TradeHelper.SetTradeAccPositionQuantity(newTradeAccPositionList, RspPlaceOrderList);
                CheckResetTradeAccPostionList();
                return;
            }

            // With equal counts, quantities are copied by trade account. If account A appears
            // twice in the old rows with 5 and 7, its new rows get 5, because only the first entry
            // is kept.
            Dictionary<NativeTradeAccountID, long> map = new Dictionary<NativeTradeAccountID, long>();
            foreach (TradeAccPositionEntity item in oldTradeAccPositionList)
            {
                if (!map.ContainsKey(item.TradeAcc))
                {
                    map.Add(item.TradeAcc, item.Quantity);
                }
            }
            // New rows whose account has no old row keep their own quantity.
            foreach (TradeAccPositionEntity item in newTradeAccPositionList)
            {
                if (map.ContainsKey(item.TradeAcc))
                {
                    item.Quantity = map[item.TradeAcc];
                }
            }
        }
        /// <summary>
        /// 加载交易账户列表信息
        /// </summary>
        public void LoadTradeAccList()
        {
            // The version check and position read run first, then the result is bound to the view.
            UpdateLoginedTradeAccountVersion();
            BindTradeAccountsOnUI();
        }
        /// <summary>
        /// 拆单导入的数据
        /// </summary>
        /// <param name="data"></param>
        public void ImportCustomData(TradeCustomImportData data)
        {
            // Without import data, one is built from the current code list. Items must not be
            // empty, because First throws on an empty sequence.
            if (data == null)
                data = TradeHelper.GetCodesImportData(this.StockCodeIDList.ToList());
            // Old codes are cleared. The contract is set from the first item, then every imported
            // code is added.
            ClearCodeAndInfos();
            SetCPEntity(data.Items.First().CodeID.GetContractPropertyEntity(), true, true);
            base.AddCodeIDs(data.Items.Select(c => c.CodeID).ToList(), false, false);
            m_CustomImportData = data;
            this.GetPoTradeAccInfoCmdExeucte();
            // Under the custom-adjust rule, rows are rebuilt from the order list and position
            // amounts are applied before the quantities are set.
            if (PlaceOrderRuleTypeList.IsAdjustCustom(SelectedPlaceOrderRuleType))
            {
                //委托列表查询交易账户持仓
                PlaceOrderAccountHelper.ReadOrderPositionList(ref this.stockTradeAccPostionList, RspPlaceOrderList, true);
                TradeHelper.SetTradeAccPosition(StockTradeAccPostionList, base.positionSizeList);
            }
            TradeHelper.SetTradeAccPositionQuantity(StockTradeAccPostionList, RspPlaceOrderList);
            CheckResetTradeAccPostionList();
            RaiseOrderColorChanged();
        }
        /// <summary>
        /// 导入下单数据
        /// </summary>
        /// <param name="data"></param>
        public void ImportOrderData(TradeOrderImportData data)
        {
            // The order list stays locked until the import finishes below.
            this.OrderListLocking = true;
            // The rule is forced to Custom first. The IsAdjustCustom check below reads it again
            // after the codes have been added.
            SelectedPlaceOrderRuleType = ETraderVolumeRule.Custom;
            ClearCodeAndInfos();
            SetCPEntity(data.Items.First().CodeID.GetContractPropertyEntity(), true, true);
            m_OrderImportData = data;
            // Duplicate codes are removed here, whereas ImportCustomData adds its codes without
            // Distinct.
            base.AddCodeIDs(data.Items.Select(c => c.CodeID).Distinct().ToList(), false, true);
            //如果还是选中了调整自定义,需要把持仓信息加上(来自调仓文件)
            if (PlaceOrderRuleTypeList.IsAdjustCustom(SelectedPlaceOrderRuleType))
            {
                //委托列表查询交易账户持仓
                PlaceOrderAccountHelper.ReadOrderPositionList(ref this.stockTradeAccPostionList, RspPlaceOrderList, true);
                TradeHelper.SetTradeAccPosition(StockTradeAccPostionList, base.positionSizeList);
            }
            TradeHelper.SetTradeAccPositionQuantity(StockTradeAccPostionList, RspPlaceOrderList);
            CheckResetTradeAccPostionList();

            // Rows left at zero quantity are removed. They are collected into a separate list
            // first, so the BindingList is not changed while it is being enumerated.
            List<TradeAccPositionEntity> noPositionItems = StockTradeAccPostionList.Where(c => c.Quantity == 0).ToList();
            foreach (var item in noPositionItems)
            {
                StockTradeAccPostionList.Remove(item);
            }
            OrderListLocking = false;
            RaiseOrderColorChanged();
        }
    }
}
