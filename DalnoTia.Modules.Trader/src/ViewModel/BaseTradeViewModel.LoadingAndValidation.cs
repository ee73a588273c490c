/*
 * Loads saved trade settings and account data into the order-entry view model, builds the
 * per-account quantity table, checks an order before it is sent, and turns the chosen price type
 * into implement-rule values. InitLoadData drives start-up: it records the current volume rule,
 * takes a position snapshot, copies global settings into properties through LoadSettings, then
 * LoadInitData loads, filters and binds accounts and builds the table. SetTradeAccPositionList
 * fills rows from positionSizeList and the account list, and CheckResetTradeAccPostionList then
 * overrides each row's quantity and multiple. The order entities poEntity and triggerPoEntity,
 * their price properties and the implement-rule fields are shared by the pricing and rule-building
 * methods. Validation reports every problem through ClientMessage and returns false rather than
 * throwing.
 */
using DevExpress.Data;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Trade;
using CyvaNix.Common;
using TBEntities = BriviVik.Modules.Entities;
using TBGlobals = BriviVik.Common.SysGlobals;
using TBModel = BriviVik.Modules.Model;
using TBPacket = torsafen.FutureBiz;
using TBServices = BriviVik.Modules.Services.Futures;
using TBPublicServices = BriviVik.Modules.Services;
using DalnoTia.Modules.Trader.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;

namespace DalnoTia.Modules.Trader.ViewModel
{
    /// <summary>
    /// 下单交易ViewModel
    /// </summary>
    public partial class BaseTradeViewModel : BasePlaceOrderViewModel
    {
        #region 辅助函数

        /// <summary>
        /// 重置报单的下单价格
        /// </summary>
        private void ResetPoEntityPrice()
        {
            // With no current tick the price stays 0, so an appoint-price entity is reset to 0 and
            // rounded like any other price.
            double trade_price = 0;
            if (CurrentTickEntity != null)
            {
                trade_price = CurrentTickEntity.Last;
            }
            // In common mode both entities take the configured offset, and the trigger entity
            // copies the main one, so after a reset the two offsets are equal.
            if (IsCommonPlaceOrder)
            {
                this.poEntity.Offset = TBGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.Offset; //重置下单偏移值
                this.triggerPoEntity.Offset = this.poEntity.Offset;
            }
            // Only entities whose price type is appoint price get a new price; entities with any
            // other price type keep their current price.
            if (this.SelectedPlaceOrderPriceType == TBEntities.PlaceOrderPriceType.AppointPrice)
            {
                // SetPoEntityPrice is passed the field itself, so its reference check matches and
                // PoEntityPrice is updated too; the clone it returns then replaces the entity
                // through the property.
                this.PoEntity = this.SetPoEntityPrice(this.poEntity, trade_price);                
            }
            if (this.SelectedPlaceOrderPriceTypeTrigger == TBEntities.PlaceOrderPriceType.AppointPrice)
            {
                this.TriggerPoEntity = this.SetPoEntityPrice(this.triggerPoEntity, trade_price);
            }
        }
        #endregion

        #region 初始化数据

        /// <summary>
        /// The previous rule type is captured before LoadSettings overwrites it. The position
        /// snapshot must be taken before LoadInitData, because SetTradeAccPositionList reads
        /// positionSizeList.
        /// </summary>
        protected virtual void InitLoadData()
        {
            this.LastSelectedPlaceOrderRuleType = this.SelectedPlaceOrderRuleType;
            this.positionSizeList = TBServices.DataManager.Instance.DataCenter.PsData.GetPositionList();
            LoadSettings();
            LoadInitData();
        }

        /// <summary>
        /// 读取设置
        /// </summary>
        private void LoadSettings()
        {
            //1、万手单位保存的是切换后客户端的设置值
            this.isAmountWan = TBGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastIsAmountWan; // 下单数量以万手计

            //#General
            this.IsShowOrderDialog = TBGlobals.GlSysSettings.SysTradeSettings.IsShowOrderPromptBox;//是否跳出下单窗口                
            this.IsJump2Order = TBGlobals.GlSysSettings.SysTradeSettings.IsJump2Order;//跳转到将提示窗口跳转到下单窗口
            this.IsIgnoreHistory = TBGlobals.GlSysSettings.SysTradeSettings.IsIgnoreHistory;//清空历史数据的时候是否忽略历史数据
            this.UsePlaceOrderRuleSetting = TBGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.UseAccountUserDefMultiple;
            this.SelectedPlaceOrderPriceType = TBGlobals.GlSysSettings.SysTradeSettings.QuickOrderSettings.PlaceOrderPriceType;

            #region 1. 下单模式的影响
            //#PlaceOrderRule
            SetDefaultOrderAccount();
            // RuleNumber applies the configured rule and LastNumber restores the last-used one.
            // Any other number type leaves the rule type and value as they were before this call.
            switch (TBGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.PlaceOrderNumberType)
            {
                case TBModel.EPlaceOrderNumberType.RuleNumber:
                    this.SelectedPlaceOrderRuleType = TBGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.PlaceOrderRuleType;
                    // The rule type is applied before the value is assigned, so the saved value is
                    // set last and is not overwritten by anything this call changes.
                    SetSelectedPlaceOrderRuleType(this.SelectedPlaceOrderRuleType);
                    this.SelectedPlaceOrderRuleValue = TBGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.PlaceOrderRuleValue;
                    break;
                case TBModel.EPlaceOrderNumberType.LastNumber:                                                         
                    this.SelectedPlaceOrderRuleType = TBGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPlaceOrderRuleType;
                    SetSelectedPlaceOrderRuleType(this.SelectedPlaceOrderRuleType);
                    this.SelectedPlaceOrderRuleValue = TBGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPlaceOrderRuleValue;
                    break;
            }
            #endregion

            #region 2. 交易模型
            //#TradeModel
            this.EnableTradeRule = TBGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastEnableTradeRule;      
            // A trade pattern is restored only when the pane is neither Handicap nor RiskControl.
            if (PlaceOrderPaneIndex != TBModel.PlaceOrderPane.Handicap && PlaceOrderPaneIndex!=TBModel.PlaceOrderPane.RiskControl)
            {             
                // The null-conditional access skips the restore when no pattern was saved or its
                // name is empty.
                if ( ! string.IsNullOrEmpty(TBGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPatternSetting?.Name))
                {
                    var rule = ZenleTec.Services.Tactic.TacticService.Instance.GetTradeRuleProerty
                                (TBGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPatternSetting.Name, true,
                                    TBGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPatternSetting.Auth);
                    // A null lookup result leaves SelectPattern and the trade-model flag
                    // unchanged.
                    if (rule != null)
                    {
                        this.SelectPattern = new CPatternItem(rule);
                        // The backing field is written directly, so the change notification has to
                        // be raised by hand before SetEnableTradeRule runs.
                        enableTradeModelSetting = true;
                        this.RaisePropertyChanged("EnableTradeModelSetting");
                        SetEnableTradeRule(enableTradeModelSetting);
                        // Each current tactic is matched to a saved tactic by native strategy key.
                        // Parameters are then matched by type and code, and only the matched ones
                        // take the saved values. For example, if the current parameters are A and
                        // B and the saved ones are A=5, then A becomes 5 and B keeps its value.
                        var comparer = new CNativeStrategyKeyComparer();
                        // When PatternTacticSettings is null no parameters are restored.
                        PatternTacticSettings?.ForEach(x =>
                        {
                            var findTactic = TBGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastPatternSetting.TacticSettings.FirstOrDefault
                            (c => comparer.Equals(x.Master.NativeStrategyKey, c.Master.NativeStrategyKey));
                            if (findTactic != null)
                            {
                                x.Parameters.ForEach(p =>
                                {
                                    var hasItem = findTactic.Parameters.FirstOrDefault(c => c.EqualTypeAndCode(p));
                                    if (hasItem != null)
                                    {
                                        p.Value = hasItem.Value;
                                    }
                                });
                            }
                        });
                    }
                }
            }
            #endregion

            #region 3. 实参调整
            //#ParameterSetting
            this.IsMinOne = TBGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.IsMinOne;
            #endregion
      
            #region 4. 下单方式
            //#下单方式
            SelectedPlaceOrderPriceTypeTrigger = TBEntities.PlaceOrderPriceType.AppointPrice;
            // Neither price type is read from the saved settings: the trigger side always starts
            // at appoint price and the open side at opponent price.
            OpenPlaceOrderPriceType = TBEntities.PlaceOrderPriceType.OpponentPrice;
            #endregion
            // The volume is recalculated once the rule type and value are known. LoadInitData
            // recalculates it again after the accounts are loaded.
            RefreshVolume();
        }

        /// <summary>
        /// Stores the wan-unit flag and the trade-rule flag in the global settings, which
        /// LoadSettings reads back as LastIsAmountWan and LastEnableTradeRule, before the base
        /// class saves the rule type and value.
        /// </summary>
        protected override void SaveLastPlaceOrderRule(TBEntities.ETraderVolumeRule placeOrderRuleType, double placeOrderRuleValue)
        {
            //下单规则
            TBGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastIsAmountWan = isAmountWan;
            //交易模型
            TBGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.LastEnableTradeRule = EnableTradeRule;
            // 保存 下单规则设置为跟随最后下单规则 的 设置 
            base.SaveLastPlaceOrderRule(placeOrderRuleType, placeOrderRuleValue);
        }

        /// <summary>
        /// 加载默认数据
        /// </summary>
        private void LoadInitData()
        {
            // In stock mode the rule value loaded by LoadSettings is replaced with BaseShares.
            if (IsStock)
            {
                this.SelectedPlaceOrderRuleValue = this.BaseShares;
            }
            // The order matters: accounts must be loaded and bound before the position table is
            // built from them, and the volume is refreshed last.
            LoadTradeAccData();
            BindTradeAccounts();
            SetTradeAccPositionList();
            RefreshVolume();
        }

        /// <summary>
        /// 读取交易账户数据
        /// </summary>
        private void LoadTradeAccData()
        {
            // Accounts are sorted by TradeId, so the list order is stable however the data center
            // returns them.
            ObservableCollection<TBEntities.TradeAccountEntity> tradeAccList = new ObservableCollection<TBEntities.TradeAccountEntity>(
                TBServices.DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList().OrderBy<TBEntities.TradeAccountEntity, string>(item => item.TradeId)
                  .ToList());
            // The list is cleared first so that repeated loads do not add duplicate accounts.
            TradeAccList.Clear();
            // Stock mode keeps only stock accounts and futures mode only non-stock accounts. The
            // list holds the objects returned by Clone, not the data center's items.
            if (IsStock)
            {
                foreach (TBEntities.TradeAccountEntity item in tradeAccList)
                {
                    if (item.IsStockAccount)
                    {
                        var account = (TBEntities.TradeAccountEntity)item.Clone();
                        TradeAccList.Add(account);
                    }
                }
            }
            else
            {
                foreach (TBEntities.TradeAccountEntity item in tradeAccList)
                {
                    if (!item.IsStockAccount)
                    {
                        var account = (TBEntities.TradeAccountEntity)item.Clone();
                        TradeAccList.Add(account);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the stock or futures code list for the current mode. When that list is null or
        /// empty, it falls back to a one-item list holding CurrentCodeId if its code is not blank.
        /// For example, a null FutureCodeIDList with a current code of "X" yields [X]. The result
        /// is never null, though it can be empty.
        /// </summary>
        public IList<NativeCodeID> GetCodeIDs()
        {
            // ToList makes a new list, so the fallback Add below does not change the source
            // collection.
            var codeIDs = IsStock ? this.StockCodeIDList?.ToList() : this.FutureCodeIDList?.ToList();
            if (codeIDs == null || codeIDs.Count == 0)
            {
                if (codeIDs == null)
                {
                    codeIDs = new List<NativeCodeID>();
                }
                if (!string.IsNullOrWhiteSpace(this.CurrentCodeId.code))
                {
                    codeIDs.Add(this.CurrentCodeId);
                }
            }

            return codeIDs;
        }

        /// <summary>
        /// Stock accounts are always refused here, whatever IsStock is.
        /// </summary>
        protected override bool CanAddTradeAccount(TBEntities.TradeAccountEntity accountEntity)
        {
            return !accountEntity.IsStockAccount;
        }
        #endregion
        

        /// <summary>
        /// 设置下单实参表数据
        /// 1. 初始化TradeAccPostionList(下单实参表数据集合)
        /// 2. 初始化实参数量
        /// </summary>
        protected override void SetTradeAccPositionList(bool isCustomRecal = false)
        {
            int posDebugRecal = 0;  //表示下单品种持仓无数据, 需要重新计算策略实参
            // A supplied InitPositionSizeList takes precedence, and in that case the volume rule
            // type is not consulted.
            if (InitPositionSizeList != null)
            {
                DalnoTia.Modules.Trader.Services.PlaceOrderAccountHelper.ReadOrderPositionList(ref this.tradeAccPostionList,InitPositionSizeList);
            }
            else
            {
                //下单规则为: 按账户自定义, 指定数量类型为: 按交易品种
                if (TBModel.PlaceOrderRuleTypeList.IsAdjustCustom(this.SelectedPlaceOrderRuleType))
                {
                    // Custom adjustment and the final fallback use the same overload. The last
                    // argument is true only when the rule is UserDefVolume and cover mode is on.
                    var codeIDs = GetCodeIDs();
                    DalnoTia.Modules.Trader.Services.PlaceOrderAccountHelper.ReadOrderPositionList(ref this.tradeAccPostionList,this.tradeAccList, codeIDs,this.positionSizeList,this.SelectedPlaceOrderRuleType==TBEntities.ETraderVolumeRule.UserDefVolume && this.IsCoverMode);
                }
                //下单规则为: 按交易品种调整, 指定数量类型为: 按帐户(平头寸)
                else if (TBModel.PlaceOrderRuleTypeList.IsAdjustAcc(this.SelectedPlaceOrderRuleType))
                {
                    // Per-account adjustment builds rows from accounts and positions alone, with
                    // no code IDs.
                    DalnoTia.Modules.Trader.Services.PlaceOrderAccountHelper.ReadOrderPositionList(ref this.tradeAccPostionList,this.tradeAccList, this.positionSizeList);
                }
                else
                {
                    var codeIDs = GetCodeIDs();
                    DalnoTia.Modules.Trader.Services.PlaceOrderAccountHelper.ReadOrderPositionList(ref this.tradeAccPostionList,this.tradeAccList, codeIDs,this.positionSizeList,this.SelectedPlaceOrderRuleType == TBEntities.ETraderVolumeRule.UserDefVolume && this.IsCoverMode);
                }
            }
            
            //计算可平持仓数量
            if (IsMulGoods)
            {
                // With several goods, closable positions are set across every code in the
                // snapshot; otherwise only CurrentCodeId is used.
                DalnoTia.Modules.Trader.Common.TradeHelper.SetTradeAccPosition(this.TradeAccPostionList, this.positionSizeList);
            }
            else
            {
                DalnoTia.Modules.Trader.Common.TradeHelper.SetTradeAccPosition(this.TradeAccPostionList, this.CurrentCodeId, this.positionSizeList);                
            }
            //先取得组合数据
            if(posDebugRecal == 0)
            {
                // The account combination data is fetched before quantities are set, because
                // SetTradeAccPositionQuantity works from RspPlaceOrderList.
                this.GetPoTradeAccInfoCmdExeucte();                
            }
            //取得实参,设置实参表数量=计算实参-报单相应的数量

            DalnoTia.Modules.Trader.Common.TradeHelper.SetTradeAccPositionQuantity(this.TradeAccPostionList, this.RspPlaceOrderList);
            // This runs last and may override the quantities just computed.
            CheckResetTradeAccPostionList();
        }

        /// <summary>
        /// 检查和重置TradeAccPostionList数据集合
        /// </summary>
        private void CheckResetTradeAccPostionList()
        {
            //判断数据来源
            bool isCheckFromSetting = false;
            // For each row the quantity comes, in order of priority, from a matching
            // InitVolumnList entry, then from the long, short or smaller available position
            // according to CalWithPositionFlag. Otherwise the quantity set earlier is kept.
            foreach (TBEntities.TradeAccPositionEntity tradeAccPostionEntity in TradeAccPostionList)
            {
                // The flag is reset on every row so that one row's source does not carry over to
                // the next.
                isCheckFromSetting = false;
                // A row matches only when both account and goods are equal; a null InitVolumnList
                // means no row matches.
                var initVolumn = this.InitVolumnList?.FirstOrDefault(c => c.AccountId.Equals(tradeAccPostionEntity.TradeAcc) && c.Goods.Equals(tradeAccPostionEntity.CodeId));
                if (initVolumn != null)
                {
                    tradeAccPostionEntity.Quantity = initVolumn.Volume;
                }
                else if (this.CalWithPositionFlag == ECalWithPositionFlag.Long) //叫买才计算可平多头持仓
                {
                    tradeAccPostionEntity.Quantity = tradeAccPostionEntity.LongAvailablePosition;
                }
                else if (this.CalWithPositionFlag == ECalWithPositionFlag.Short) //叫卖才计算可平空头持仓
                {
                    tradeAccPostionEntity.Quantity = tradeAccPostionEntity.ShortAvailablePosition;
                }
                else if (this.CalWithPositionFlag == ECalWithPositionFlag.Min) //叫买平空叫卖平多 
                {
                    // For example, 5 long and 3 short available gives a quantity of 3.
                    tradeAccPostionEntity.Quantity = Math.Min(tradeAccPostionEntity.LongAvailablePosition, tradeAccPostionEntity.ShortAvailablePosition);
                }
                else
                {
                    isCheckFromSetting = true;
                }
                // The ?: applies to the whole || expression: the account's user-defined multiple
                // is used when either flag is set, and 1 otherwise.
                tradeAccPostionEntity.MultipleValue = UsePlaceOrderRuleSetting || (this.AdjustPositionParams?.EnableTradeAccMultiple ?? false) ? TBServices.DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(tradeAccPostionEntity.TradeAcc) : 1; 
                // The multiple is applied to the quantity only when the quantity was just set here
                // and UsePlaceOrderRuleSetting is on. For example, quantity 3 with multiple 2
                // passes 6 to RegularLots, and the result is cast to long. A row that kept its
                // earlier quantity, or that has a multiple only through EnableTradeAccMultiple,
                // gets MultipleValue but an unchanged quantity.
                if (!isCheckFromSetting && UsePlaceOrderRuleSetting)
                {
                    tradeAccPostionEntity.Quantity = 
                        (long)DalnoTia.Modules.Trader.Common.TradeHelper.RegularLots(tradeAccPostionEntity.Quantity*tradeAccPostionEntity.MultipleValue,this.IsMinOne);
                }
            }
            // The quantities may have changed, so the views bound to these two properties are told
            // to re-read them.
            this.RaisePropertyChanged("EnableOrder");
            this.RaisePropertyChanged("EnableCover");
        }
        #region 下单界面
        #region 账号列表
        /// <summary>
        /// 热键选中交易账户
        /// </summary>
        /// <param name="isCheckedAll"></param>
        public override void CheckAllTradeAccOrder(bool isCheckedAll)
        {
            // Sets every row to the same checked state.
            foreach (TBEntities.TradeAccPositionEntity tradeAccPosition in TradeAccPostionList) {
                tradeAccPosition.IsChecked = isCheckedAll;
            }
        }

        /// <summary>
        /// 热键选中交易账户
        /// </summary>
        /// <param name="tradeAccPosition"></param>
        public override void CheckOneTradeAccOrder(TBEntities.TradeAccPositionEntity tradeAccPosition)
        {
            // Makes the selection exclusive: only the row equal to the argument stays checked, and
            // if no row matches, every row ends up unchecked.
            foreach (TBEntities.TradeAccPositionEntity item in TradeAccPostionList) {
                item.IsChecked = item.Equals(tradeAccPosition);
            }
        }

        /// <summary>
        /// 清除选中账户
        /// </summary>
        protected void ClearSelectedTradeAccount()
        {
            // Both the selection collection and each account's flag are cleared before
            // SetSelectedTradeAccount recomputes the selection.
            SelectedTradeAccounts.Clear();
            foreach (var tradeAccount in TradeAccList)
            {
                tradeAccount.IsChecked = false;
            }
            SetSelectedTradeAccount();
        }
        #endregion
        #endregion
        #region 报单价格调整
        /// <summary>
        /// 调整报单价格 往上或往下调一个价格
        /// </summary>
        private void UpDownOrderPrice(bool isIncrease, ref TBEntities.PlaceOrderEntity poe)
        {
            // Moves one price tick from the entity's current order price; for example, 100.0 with
            // a tick of 0.2 becomes 100.2 when increasing. The rounded clone is written back
            // through the ref parameter.
            double orderPrice = poe.PO.detail.price;
            if (isIncrease)
            {
                orderPrice += this.CurrentCPEntity.PriceTick;
            }
            else
            {
                orderPrice -= this.CurrentCPEntity.PriceTick;
            }
            poe = SetPoEntityPrice(poe, orderPrice);
        }

        protected TBEntities.PlaceOrderEntity SetPoEntityPrice(TBEntities.PlaceOrderEntity poe, double orderPrice)
        {
            // The order price is set on a clone, and the clone is what the caller receives.
            TBEntities.PlaceOrderEntity clone = poe.Clone() as TBEntities.PlaceOrderEntity;
            // Rounding to the contract's price exponent happens only when a contract code is set;
            // otherwise the raw price is kept.
            if (!string.IsNullOrEmpty(CurrentCPEntity.Code)) {
                orderPrice = TBEntities.TickDeepLevelEntity.GetRound(orderPrice, this.currentCPEntity.NPriceExponent);
            }
            
            clone.PO.detail.price = orderPrice;

            // These are reference comparisons with the two fields. The matching price property is
            // updated, and the trigger price is stored as a string.
            if (poe == this.poEntity)
            {
                PoEntityPrice = orderPrice;
            }
            else if (poe == this.triggerPoEntity)
            {
                TriggerPoEntityPrice = $"{orderPrice}" ;
            }
            // The display prices are written on the entity passed in, while the returned clone
            // carries the order price.
            poe.PlaceOrderDisplayPrice.BuyPrice = orderPrice;
            poe.PlaceOrderDisplayPrice.SellPrice = orderPrice;
            poe.PlaceOrderDisplayPrice.TriggerBuyPrice = orderPrice;
            poe.PlaceOrderDisplayPrice.TriggerSellPrice = orderPrice;
            return clone;
        }
        #endregion
        /// <summary>
        /// 检查交易账户权限
        /// 这个权限只能限制，不能做默认勾选的控制
        /// 已选中的账户将被过滤掉
        /// </summary>
        private bool CheckTradeAccountRight(bool enableTemplate)
        {
            // Returns true when the check fails. The check runs only when the algorithm template
            // is enabled, collects every selected account lacking the algo-trade privilege, and
            // reports them in one message. With no selected accounts it returns false.
            if (enableTemplate)
            {
                List<string> ls_error = new List<string>();
                foreach (NativeTradeAccountID trade_acc in this.SelectedTradeAccounts)
                {
                    if (!DalnoTia.Modules.Trader.Common.TradeHelper.GetTradeAccPermissionStatus(trade_acc, NativePrivilegeType.PTA_ALGOTRADE)) ls_error.Add(trade_acc.tradeId);
                }
                if (ls_error.Count > 0)
                {
                    ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Error, $"启用算法交易失败, 以下帐户没有权限: { string.Join(";", ls_error)}");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 检查交易账户权限
        /// 这个权限只能限制，不能做默认勾选的控制
        /// 已选中的账户将被过滤掉
        /// </summary>
        private bool CheckTradeAccountHighFreqRight(bool enable)
        {
            // Works the same way as the check above but tests the fast-trade privilege, and it
            // also returns true on failure.
            if (enable)
            {
                List<string> ls_error = new List<string>();
                foreach (NativeTradeAccountID trade_acc in this.SelectedTradeAccounts)
                {
                    if (!DalnoTia.Modules.Trader.Common.TradeHelper.GetTradeAccPermissionStatus(trade_acc, NativePrivilegeType.PSA_FLASHTRADE)) ls_error.Add(trade_acc.tradeId);
                }
                if (ls_error.Count > 0)
                {
                    ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Error, $"启用算法代理失败, 以下帐户没有权限: { string.Join(";", ls_error)}");
                    return true;
                }
            }
            return false;
        }

        #region 验证下单  

        /// <summary>
        /// The permission checks come first and return at once, so base validation and its messages
        /// do not run when they fail. The later checks all run, and each can add a message, so
        /// several errors may be shown together.
        /// </summary>
        protected override bool ValidatePlaceOrder()
        {
            //检查交易账户权限
            if (CheckTradeAccountRight(this.EnableTemplate))
            {
                return false;
            }
            if (CheckTradeAccountHighFreqRight(this.EnableHighFreq))
            {
                return false;
            }

            //基类验证
            bool isValidated = base.ValidatePlaceOrder();

            // Zero-volume checks apply only when a selected pattern has trading enabled and its
            // data type is single. One check tests the rule currently applied and the other the
            // rule selected in the view.
            if (this.SelectPattern != null && this.SelectPattern.EnableTrade)
            {
                //5. 按品种(浮动手数)
                if (this.IsMinOne == false && this.currentPlaceOrderRule.type == TBEntities.ETraderVolumeRule.UserDefVolume &&
                    this.currentPlaceOrderRule.value <= 0 && this.SelectPattern != null &&
                    this.SelectPattern.DataType == NativeRuleDataType.ERuleDT_SINGLE)
                {
                    isValidated = false;
                    ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Error, $"{ "下单数量不能为0手" }");
                }

                if (this.IsMinOne == false && this.SelectedPlaceOrderRuleType == TBEntities.ETraderVolumeRule.UserDefVolume &&
                    this.SelectPattern != null && this.SelectPattern.DataType == NativeRuleDataType.ERuleDT_SINGLE &&
                    this.SelectedPlaceOrderRuleValue <= 0)
                {
                    isValidated = false;
                    ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Error, $"{ "下单数量不能为0手" }");
                }
            }

            if (this.EnableTemplate)
            {
                // EnableAlgo is set before the template is checked, so it stays true even when
                // validation fails.
                if (this.m_AlgoSetting != null)
                {
                    this.m_AlgoSetting.EnableAlgo = true;
                }

                // A missing algorithm setting counts as an invalid template.
                if (this.m_AlgoSetting == null || !ZenleTec.Modules.Trade.Services.CAlgorithmTradeHelper.Instance.ValidatingSendOrderAlgoTemplate(this.m_AlgoSetting.Template))
                {
                    isValidated = false;
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Info, "请设置品种的算法交易模板");
                }
            }

            if (this.EnableHighFreq)
            {
                // A missing setting object and a missing current item both fail validation.
                if(this.HighFreqParamSetting?.CurrentItem == null)
                {
                    isValidated = false;
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Info, "请设置算法代理配置");
                }
            }

            return isValidated;
        }

        /// <summary>
        /// Checks the built packet list: a null or empty list fails, and otherwise at least one
        /// order must have a positive quantity. For example, quantities [0, 0] fail and [0, 2]
        /// pass.
        /// </summary>
        protected bool ValidatePlaceOrder(List<TBPacket.PlaceOrder> poList)
        {
            if (poList == null || poList.Count < 1)
            {
                ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Error, $"下单失败: {"没有下单数据"}");
                return false;
            }
            if (poList.Where(item => item.quantity > 0).Count() == 0)
            {
                ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Error, $"下单失败: {"下单数量为0"}");

                return false;
            }
            return true;
        }
        #endregion

        #region 触发开仓/平仓实参设置
        /// <summary>
        /// 获取开仓买入实参 
        /// </summary>
        protected virtual TBPacket.ImplementRule GetOpenImplementRule()
        {                     
            // If no case below matches the price type, type keeps its initial value.
            var result = new TBPacket.ImplementRule { value = 0, offset = 0 };

            // In common mode, the opponent, resting and upper-limit types use NormOffset. Appoint
            // price adds the configured tick offset to the entered price, so 100 + 2 × 0.5 gives a
            // value of 101, with offset 0.
            if (this.IsCommonPlaceOrder)
            {
                result.value = 0;
                result.offset = 0;
                switch (this.SelectedPlaceOrderPriceType)
                {
                    case TBEntities.PlaceOrderPriceType.OpponentPrice://对手
                        result.type = TBPacket.ImplementRuleType.OpponentPrice;
                        result.offset = this.NormOffset;
                        break;
                    case TBEntities.PlaceOrderPriceType.RestingPrice://挂单
                        result.type = TBPacket.ImplementRuleType.RestingOrderPrice;
                        result.offset = this.NormOffset;
                        break;
                    case TBEntities.PlaceOrderPriceType.UpperLimitPrice://敢死
                        result.type = TBPacket.ImplementRuleType.UpperLimitPrice;
                        result.offset = this.NormOffset;
                        break;
                    case TBEntities.PlaceOrderPriceType.AppointPrice://指价
                        result.type = TBPacket.ImplementRuleType.AppointPrice;
                        result.value = this.PoEntityPrice + (TBGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.AppointPriceOffset * this.CurrentCPEntity.PriceTick);
                        result.offset = 0;
                        break;
                    case TBEntities.PlaceOrderPriceType.MarketPrice://市价
                        result.type = TBPacket.ImplementRuleType.MarketPrice;
                        result.offset = 0;
                        break;
                    case TBEntities.PlaceOrderPriceType.LastPrice://最新
                        result.type = TBPacket.ImplementRuleType.LastPrice;
                        result.offset = 0;
                        break;
                }
            }
            else
            {
                // Otherwise the entity's own offset is kept for the opponent, resting and
                // upper-limit types and is cleared for appoint and last price. Market price has no
                // case here, so it keeps the initial type and the entity's offset.
                result.offset = PoEntity.Offset;
                result.value = 0;
                switch (this.SelectedPlaceOrderPriceType)
                {
                    case TBEntities.PlaceOrderPriceType.AppointPrice://指价
                        result.type = TBPacket.ImplementRuleType.AppointPrice;
                        result.value = this.PoEntityPrice;
                        result.offset = 0;
                        break;
                    case TBEntities.PlaceOrderPriceType.LastPrice://定价
                        result.type = TBPacket.ImplementRuleType.LastPrice;
                        result.offset = 0;
                        break;
                    case TBEntities.PlaceOrderPriceType.OpponentPrice://对手
                        result.type = TBPacket.ImplementRuleType.OpponentPrice;
                        break;
                    case TBEntities.PlaceOrderPriceType.RestingPrice://挂单
                        result.type = TBPacket.ImplementRuleType.RestingOrderPrice;
                        break;
                    case TBEntities.PlaceOrderPriceType.UpperLimitPrice://敢死
                        result.type = TBPacket.ImplementRuleType.UpperLimitPrice;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// 设置开仓触发实参
        /// </summary>
        protected virtual void SetTiggerOpenImplementRule()
        {
            // The shared rule object is changed in place, and its value is cleared first so that a
            // value from an earlier appoint price does not carry over.
            TiggerOpenImplementRule.value = 0;
            if (this.IsCommonPlaceOrder)
            {
                // In common mode only the configured trigger price type matters: last price means
                // last price with no offset, and any other type means opponent price with the
                // configured open offset.
                if (TBGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.OpenTiggerPlaceOrderPriceType ==
                    TBEntities.PlaceOrderPriceType.LastPrice)
                {
                    TiggerOpenImplementRule.type = TBPacket.ImplementRuleType.LastPrice;
                    TiggerOpenImplementRule.offset = 0;
                }
                else
                {
                    TiggerOpenImplementRule.type = TBPacket.ImplementRuleType.OpponentPrice;
                    TiggerOpenImplementRule.offset = TBGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.OpenTiggerOffset;
                }
            }
            else
            {
                // Outside common mode the trigger entity's offset applies, and appoint and last
                // price clear it.
                TiggerOpenImplementRule.offset = this.TriggerPoEntity.Offset;
                switch (this.OpenPlaceOrderPriceType)
                {
                    case TBEntities.PlaceOrderPriceType.AppointPrice://指价
                        TiggerOpenImplementRule.type = TBPacket.ImplementRuleType.AppointPrice;
                        if (string.IsNullOrEmpty(TriggerPoEntityPrice))
                        {
                            TiggerOpenImplementRule.value = 0;
                        }
                        else
                        {
                            // If the trigger price text does not parse, TryParse sets the value to
                            // 0. Parsing uses the current culture.
                            double.TryParse(TriggerPoEntityPrice, out TiggerOpenImplementRule.value);
                        }
                        TiggerOpenImplementRule.offset = 0;
                        break;
                    case TBEntities.PlaceOrderPriceType.LastPrice://定价
                        TiggerOpenImplementRule.type = TBPacket.ImplementRuleType.LastPrice;
                        TiggerOpenImplementRule.offset = 0;
                        break;
                    case TBEntities.PlaceOrderPriceType.OpponentPrice://对手
                        TiggerOpenImplementRule.type = TBPacket.ImplementRuleType.OpponentPrice;
                        break;
                    case TBEntities.PlaceOrderPriceType.RestingPrice://挂单
                        TiggerOpenImplementRule.type = TBPacket.ImplementRuleType.RestingOrderPrice;
                        break;
                    case TBEntities.PlaceOrderPriceType.UpperLimitPrice://敢死
                        TiggerOpenImplementRule.type = TBPacket.ImplementRuleType.UpperLimitPrice;
                        break;
                    // Any unlisted price type falls back to opponent price with the trigger
                    // entity's offset.
                    default:
                        TiggerOpenImplementRule.type = TBPacket.ImplementRuleType.OpponentPrice;
                        break;
                }
            }
        }

        /// <summary>
        /// 设置平仓触发实参
        /// </summary>
        protected virtual void SetTiggerCoverImplementRule()
        {
            // Cover mirrors the open rule. In common mode it reads the same trigger price-type
            // setting but uses the cover offset.
            TiggerCoverImplementRule.value = 0;
            if (this.IsCommonPlaceOrder)
            {
                if (TBGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.OpenTiggerPlaceOrderPriceType == TBEntities.PlaceOrderPriceType.LastPrice)
                {
                    TiggerCoverImplementRule.type = TBPacket.ImplementRuleType.LastPrice;
                    TiggerCoverImplementRule.offset = 0;
                }
                else
                {
                    TiggerCoverImplementRule.type = TBPacket.ImplementRuleType.OpponentPrice;
                    TiggerCoverImplementRule.offset = TBGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.CoverTiggerOffset;
                }
            }
            else
            {
                TiggerCoverImplementRule.offset = this.TriggerPoEntity.Offset;
                // The switch reads the open-side price type. With no default case, an unlisted
                // price type leaves the previous type unchanged.
                switch (this.OpenPlaceOrderPriceType)
                {
                    case TBEntities.PlaceOrderPriceType.AppointPrice://指价
                        TiggerCoverImplementRule.type = TBPacket.ImplementRuleType.AppointPrice;
                        if (string.IsNullOrEmpty(TriggerPoEntityPrice))
                        {
                            TiggerCoverImplementRule.value = 0;
                        }
                        else
                        {
                            double.TryParse(TriggerPoEntityPrice, out TiggerCoverImplementRule.value);
                        }
                        TiggerCoverImplementRule.offset = 0;
                        break;
                    case TBEntities.PlaceOrderPriceType.LastPrice://定价
                        TiggerCoverImplementRule.type = TBPacket.ImplementRuleType.LastPrice;
                        TiggerCoverImplementRule.offset = 0;
                        break;
                    case TBEntities.PlaceOrderPriceType.OpponentPrice://对手
                        TiggerCoverImplementRule.type = TBPacket.ImplementRuleType.OpponentPrice;
                        break;
                    case TBEntities.PlaceOrderPriceType.RestingPrice://挂单
                        TiggerCoverImplementRule.type = TBPacket.ImplementRuleType.RestingOrderPrice;
                        break;
                    case TBEntities.PlaceOrderPriceType.UpperLimitPrice://敢死
                        TiggerCoverImplementRule.type = TBPacket.ImplementRuleType.UpperLimitPrice;
                        break;
                }
            }
        }
        #endregion

    }
}
