/*
 * Builds the prices, orders and return orders behind the stock order panel, checks trade-account
 * privileges, and sends orders on a background task. Price display and implement rules are derived
 * from the current tick, NormOffset and the contract's price tick. Per-account rows in
 * StockTradeAccPostionList are refreshed from position data and credit info. CalcReturnOrder and
 * StockOrderReturnOrder read those rows to build and submit return requests. Many properties raise
 * change notifications for binding. ReleaseUI unhooks data-center events and drops the view, so
 * later view calls must allow for a null view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Settings;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.ViewModel;
using DalnoTia.Modules.Trader.Services;
using torsafen;
using torsafen.FutureBiz;
using CyvaNix.Common;
using DalnoTia.Modules.Trader.Common;
namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    public partial class StockOrderViewModel : BasePlaceOrderCommon
    {
        /// <summary>
        /// Fills the displayed buy and sell prices from the current tick according to the selected
        /// price type, shifting them by NormOffset ticks. Example: NormOffset 2 and PriceTick 0.01
        /// give an offset of 0.02, so the five-level types show buy = Ask0 + 0.02 and sell = Bid0 -
        /// 0.02. A price type not matched by any branch leaves both prices as they were.
        /// </summary>
        void SetShowPriceText()
        {
            if(CurrentTickEntity == null)
            {
                // With no tick, both prices are reset to zero so stale values are not shown, and
                // IsRefresh is not set on this path.
                StockPoEntity.PlaceOrderDisplayPrice.BuyPrice = StockPoEntity.PlaceOrderDisplayPrice.SellPrice = 0;
                return;
            }
            double offset = NormOffset * CurrentTickEntity.GetContractProperty().PriceTick;
            if(SelectedPlaceOrderPriceType == PlaceOrderPriceType.LastPrice)
            {
                // Last price uses PoEntityPrice for both sides and applies no offset.
                StockPoEntity.PlaceOrderDisplayPrice.BuyPrice =
                StockPoEntity.PlaceOrderDisplayPrice.SellPrice = PoEntityPrice;
            }
            else if(SelectedPlaceOrderPriceType == PlaceOrderPriceType.OtFutrFiveLevelToCancel || SelectedPlaceOrderPriceType == PlaceOrderPriceType.OtFutrFiveLevelToLimit)
            {
                StockPoEntity.PlaceOrderDisplayPrice.BuyPrice = CurrentTickEntity.Ask0 + offset;
                StockPoEntity.PlaceOrderDisplayPrice.SellPrice = CurrentTickEntity.Bid0 - offset;
            }
            else if(SelectedPlaceOrderPriceType == PlaceOrderPriceType.OtFutrOneLevelToCancel)
            {
                // The one-level type is the mirror of the five-level branch: buy starts from the
                // bid and sell from the ask.
                StockPoEntity.PlaceOrderDisplayPrice.BuyPrice = CurrentTickEntity.Bid0 + offset;
                StockPoEntity.PlaceOrderDisplayPrice.SellPrice = CurrentTickEntity.Ask0 - offset;
            }
            else if(SelectedPlaceOrderPriceType == PlaceOrderPriceType.OpponentPrice)
            {
                StockPoEntity.PlaceOrderDisplayPrice.BuyPrice = CurrentTickEntity.Last + offset;
                StockPoEntity.PlaceOrderDisplayPrice.SellPrice = CurrentTickEntity.Last - offset;
            }
            // Set after every path that had a tick, including when no price type matched.
            IsRefresh = true;
        }

        /// <summary>
        /// Writes offset buy and sell prices back into the entity, starting either from the prices
        /// already displayed or from the order's own price. Example: price 10.00, NormOffset 3,
        /// tick 0.01 gives buy 10.03 and sell 9.97. With useDisplayPrice true, each call shifts the
        /// prices again, so repeated calls accumulate the offset.
        /// </summary>
        protected void CalcOffsetPrice(ref Modules.Entities.PlaceOrderEntity poe, Modules.Entities.ContractPropertyEntity cpe, bool useDisplayPrice = false)
        {
            // A null entity or contract property is a silent no-op.
            if(poe == null || cpe == null)
            {
                return;
            }
            double offset = NormOffset * cpe.PriceTick;
            double buyPrice = 0;
            double sellPrice = 0;
            if(useDisplayPrice)
            {
                buyPrice = poe.PlaceOrderDisplayPrice.BuyPrice;
                sellPrice = poe.PlaceOrderDisplayPrice.SellPrice;
            }
            else
            {
                buyPrice = sellPrice = poe.PO.detail.price;
            }

            poe.PlaceOrderDisplayPrice.BuyPrice = buyPrice + offset;
            poe.PlaceOrderDisplayPrice.SellPrice = sellPrice - offset;
        }

        /// <summary>
        /// Returns true when the check fails, meaning at least one selected account lacks the
        /// PTA_TRADERS privilege. Every account is checked before reporting, so the error message
        /// lists all of them joined by semicolons. When enableTemplate is false, no check runs.
        /// </summary>
        private bool CheckTradeAccountRight(bool enableTemplate)
        {
            if(enableTemplate)
            {
                List<string> noRightTradeIds = new List<string>();
                foreach(NativeTradeAccountID tradeAccountId in SelectedTradeAccounts)
                {
                    if(!TradeHelper.GetTradeAccPermissionStatus(tradeAccountId, NativePrivilegeType.PTA_TRADERS))
                    {
                        noRightTradeIds.Add(tradeAccountId.tradeId);
                    }
                }
                if(noRightTradeIds.Count > 0)
                {
                    ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_NONE, ENotifyMsgLevel.Error, $"启用算法交易失败, 以下帐户没有权限: {string.Join(";", noRightTradeIds)}");
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Same pattern as CheckTradeAccountRight, but it checks the PSA_FLASHTRADE privilege. It
        /// returns true when any selected account lacks that privilege.
        /// </summary>
        private bool CheckTradeAccountHighFreqRight(bool enable)
        {
            if (enable)
            {
                List<string> noRightTradeIds = new List<string>();
                foreach (NativeTradeAccountID tradeAccountId in SelectedTradeAccounts)
                {
                    if (!TradeHelper.GetTradeAccPermissionStatus(tradeAccountId, NativePrivilegeType.PSA_FLASHTRADE))
                    {
                        noRightTradeIds.Add(tradeAccountId.tradeId);
                    }
                }
                if (noRightTradeIds.Count > 0)
                {
                    ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_NONE, ENotifyMsgLevel.Error, $"启用算法代理失败, 以下帐户没有权限: {string.Join(";", noRightTradeIds)}");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps an order direction to a position type. Any direction not listed falls through to
        /// Open.
        /// </summary>
        protected PositionType GetPositionType(Direct direct)
        {
            PositionType psType = PositionType.Open;
            switch(direct)
            {
                case Direct.Buy:
                case Direct.SellingReimbursement:
                case Direct.SecurityReimbursement:
                    psType = PositionType.CoverToday;
                    break;
                case Direct.Sell:
                    psType = PositionType.CoverToday;
                    break;
                case Direct.ScripIssue:
                case Direct.RationShare:
                    psType = PositionType.CoverCloseYesterday;
                    break;
            }
            return psType;
        }

        /// <summary>
        /// Chooses the accounts an order is split across and passes them to
        /// TradeHelper.MultiOrderCal, along with the converted rule, the rule setting and the code
        /// IDs.
        /// </summary>
        protected List<PlaceOrder> MultiOrderCal(PlaceOrderEntity poe)
        {
            List<NativeTradeAccountID> tradeIds;
            if(EnableTemplate)
            {
                // In the stock mode and handicap panes, every selected account is used unfiltered.
                // In other panes, accounts without PTA_TRADERS are dropped silently rather than
                // reported.
                if (PlaceOrderPaneIndex == PlaceOrderPane.StockMode || PlaceOrderPaneIndex == PlaceOrderPane.StockHandicap
                    || PlaceOrderPaneIndex == PlaceOrderPane.Handicap)
                {
                    tradeIds = SelectedTradeAccounts.ToList();
                }
                else
                {
                    tradeIds = new List<NativeTradeAccountID>();
                    foreach (NativeTradeAccountID tradeAccountId in SelectedTradeAccounts)
                    {
                        if (TradeHelper.GetTradeAccPermissionStatus(tradeAccountId, NativePrivilegeType.PTA_TRADERS))
                        {
                            tradeIds.Add(tradeAccountId);
                        }
                    }
                }
            }
            else
            {
                tradeIds = SelectedTradeAccounts.ToList();
            }

            // poe and its PO.detail are dereferenced here without a null check.
            return TradeHelper.MultiOrderCal(tradeIds, poe.PO.detail, TransPlaceOrderRule(currentPlaceOrderRule),
                UsePlaceOrderRuleSetting, false, GetCodeIDs());
        }

        /// <summary>
        /// 计算归还单
        /// </summary>
        /// <param name="direct"></param>
        /// <returns></returns>
        protected List<PlaceOrder> CalcReturnOrder(Direct direct)
        {
            // Builds one order per row of StockTradeAccPostionList, or skips the row, depending on
            // the direction.
            List<PlaceOrder> orders = new List<PlaceOrder>();
            // One timestamp is taken for the whole batch, so every order shares the same insert
            // date.
            int insertDate = ClientUtils.DateTimeToLongDate(DateTime.Now);
            foreach(var posEntity in StockTradeAccPostionList)
            {
                PlaceOrder po = new PlaceOrder();
                po.tradeAcc = posEntity.TradeAcc;
                po.detail = new PlaceOrderData
                {
                    orderPriceType = OrderPriceType.OT_FUTR_MARKET,
                    orderSource = GetPlaceOrderSource(PlaceOrderPaneIndex),
                    aimType = AimType.Speculate,
                };
                po.detail.direct = direct;
                if(direct == Direct.ReturnSec)
                {
                    // Only ReturnSec sets a position type; other directions keep the default.
                    po.detail.psType = PositionType.CoverCloseYesterday;
                }
                // Each order gets a fresh GUID as its client flag, so responses can be told apart
                // per order.
                po.clientOrderFlag = Guid.NewGuid().ToString();
                po.detail.insertTime = insertDate;
                if(direct == Direct.ReturnSec)
                {
                    // For ReturnSec, rows whose NeedReturnQuantity is zero or negative produce no
                    // order. Other directions add every row, even when its funds amount is zero.
                    if(posEntity.NeedReturnQuantity <= 0)
                    {
                        continue;
                    }
                    po.detail.codeId = CurrentCodeId;
                    po.quantity = posEntity.NeedReturnQuantity;
                    po.detail.orderPriceType = OrderPriceType.OT_FUTR_MARKET;
                    po.detail.price = 0;
                }
                else
                {
                    // For non-ReturnSec directions, the code ID is a stock code from the SSE
                    // exchange. The price field carries NeedReturnFunds, which
                    // StockOrderReturnOrder later reads back as the amount.
                    po.detail.codeId = DataManager.Instance.DataCenter.ContractPropertyData.GetOneStockCodeID(NativeExchange.SSE);
                    po.detail.price = posEntity.NeedReturnFunds;
                }
                orders.Add(po);
            }
            return orders; 
        }
        
        /// <summary>
        /// Builds the implement rule for the selected price type. Types not handled by the switch
        /// keep the default rule type with zero value and offset.
        /// </summary>
        protected ImplementRule GetOpenImplementRule()
        {
            ImplementRule rule = new ImplementRule
            {
                value = 0,
                offset = 0
            };
            rule.value = 0;
            rule.offset = 0; 
            switch (SelectedPlaceOrderPriceType)
            {
                case Modules.Entities.PlaceOrderPriceType.OtFutrFiveLevelToCancel:
                    rule.type = ImplementRuleType.RestingOrderPrice;
                    rule.offset = NormOffset;
                    break;
                case Modules.Entities.PlaceOrderPriceType.OpponentPrice:
                    rule.type = ImplementRuleType.RestingOrderPrice;
                    rule.offset = NormOffset;
                    break;
                case Modules.Entities.PlaceOrderPriceType.LastPrice:
                    rule.type = ImplementRuleType.AppointPrice;
                    // Example: PoEntityPrice 10.00, AppointPriceOffset 2 and PriceTick 0.01 give a
                    // rule value of 10.02. CurrentCPEntity must be non-null here.
                    rule.value = PoEntityPrice + SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.AppointPriceOffset * CurrentCPEntity.PriceTick;
                    rule.offset = 0;
                    break;
                case Modules.Entities.PlaceOrderPriceType.AppointPrice:
                    rule.type = ImplementRuleType.UpperLimitPrice;
                    rule.offset = 0;
                    break;
                case Modules.Entities.PlaceOrderPriceType.OtFutrOneLevelToCancel:
                    rule.type = ImplementRuleType.LowerLimitPrice;
                    rule.offset = 0;
                    break;
            }
            return rule;
        }

        /// <summary>
        /// Submits on a thread-pool task, so the caller returns before any request completes. The
        /// Handicap pane sends the whole list in one ReqPlaceOrder call. Every other pane,
        /// StockHandicap included, sends one ReqCrashReturn per order, using detail.price as the
        /// amount. A failed request shows an error and the loop carries on with the rest.
        /// </summary>
        protected void StockOrderReturnOrder(List<PlaceOrder> poList)
        {
            // An empty or null list starts no task, records nothing and does not save the rule.
            if(poList == null || poList.Count < 1)
            {
                return;
            }
            Task.Run(() => {
                CallResult rst;
                if(PlaceOrderPaneIndex == PlaceOrderPane.Handicap)
                {
                    rst = DataManager.Instance.TradeCenterClr.ReqPlaceOrder(poList);
                    if(rst.errCode != 0)
                    {
                        ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Error, $"下单失败: {rst.errMsg}");
                    }
                }
                else
                {
                    foreach(var po in poList)
                    {
                        var rep = new PlaceCrashReturn();
                        rep.tradeAcc = po.tradeAcc;
                        rep.amount = po.detail.price;
                        rst = DataManager.Instance.TradeCenterClr.ReqCrashReturn(rep);
                        if(rst.errCode != 0)
                        {
                            ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Error, $"下单失败: {rst.errMsg}");
                        }
                    }
                   
                }
                // Runs whether or not requests failed, and on the background thread, so the
                // settings save also happens off the UI thread.
                DataManager.Instance.DataCenter.OrderData.SetPlaceOrderList(poList);
                SaveLastPlaceOrderRule();
            });
        }

        private void SaveLastPlaceOrderRule()
        {
            double rulevalue = 0;
            // Rounds half away from zero before saving, for example 2.5 becomes 3 and -2.5 becomes
            // -3, so the stored value is a whole number.
            rulevalue = (int)Math.Round(SelectedPlaceOrderRuleValue, 0, MidpointRounding.AwayFromZero);
            SaveLastPlaceOrderRule(SelectedPlaceOrderRuleType, rulevalue);
        }

        /// <summary>
        /// Stores the amount-unit flag, rule type and rule value into the global stock order
        /// settings, then persists them. Pattern settings are replaced only outside the Handicap
        /// and StockMode panes, so those two panes leave the stored pattern untouched.
        /// </summary>
        protected override void SaveLastPlaceOrderRule(ETraderVolumeRule placeOrderRuleType, double placeOrderRuleValue)
        {
            SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.LastIsAmountWan = isAmountWan;
            SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.LastPlaceOrderRuleType = placeOrderRuleType;
            SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.LastPlaceOrderRuleValue = placeOrderRuleValue;
            if (PlaceOrderPaneIndex != PlaceOrderPane.Handicap
                 && PlaceOrderPaneIndex != PlaceOrderPane.StockMode)
            {
                    SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.LastPatternSetting = new PlaceOrderPatternSetting(SelectPattern, PatternTacticSettings);
            }
            SysGlobals.SaveSysTradeSettings();
        }
        #region Command
        /// <summary>
        /// 设置买或卖的按钮，用于卖出还券
        /// </summary>
        private void SetBuySellDirectCmdExecute()
        {
            // The ratio type is refreshed before the view restyles the buttons. The null check
            // covers calls made after ReleaseUI.
            SetSelectedStockRatioType();
            view?.SetBuySellBtnStyle();
        }

        /// <summary>
        /// 选择价格
        /// </summary>
        /// <param name="priceType"></param>
        private void SelectPlaceOrderPriceCmdExecute(string priceType)
        {
            if(string.IsNullOrEmpty(priceType))
            {
                return;
            }
            PlaceOrderPriceType type;
            // The parse result is not checked, so an unparsable string leaves type at its enum
            // default.
            Enum.TryParse(priceType, out type);
            // The selection is first reset to LastPrice, then SetPlaceOrderPrice applies the
            // parsed type.
            SelectedPlaceOrderPriceType = PlaceOrderPriceType.LastPrice;
            SelectedPlaceOrderPriceTypeTrigger = PlaceOrderPriceType.LastPrice;
            SetPlaceOrderPrice(type);
        }
        /// <summary>
        /// 转换股数、张、手 与 股、手、张
        /// </summary>
        private void ConvertSharesCmdExecute()
        {
            // Unit switching applies only to the user-defined volume rule; other rules keep their
            // value.
            if(SelectedPlaceOrderRuleType != ETraderVolumeRule.UserDefVolume)
            {
                return;
            }
            // The old unit is captured before flipping, so ConvertNumber converts from the
            // previous unit. Example: 500 shares with IsShares true becomes 5 lots and IsShares
            // false.
            var oldUnitIsShares = IsShares;
            IsShares = !IsShares;
            var val = SelectedPlaceOrderRuleValue;
            SelectedPlaceOrderRuleValue = ConvertNumber(val, oldUnitIsShares);
        }

        /// <summary>
        /// Uses a fixed 100 shares per lot and does not round, so 350 shares becomes 3.5.
        /// </summary>
        private double ConvertNumber(double orgValue, bool isShares = true)
        {
            double toBeValue = 0;
            if (isShares)//股转手
            {
                toBeValue = orgValue / 100;
            }
            else//手转股
            {
                toBeValue = orgValue * 100;
            }
            return toBeValue;
        }

        /// <summary>
        /// 卖出还券
        /// </summary>
        /// <param name="direct"></param>
        private void StockReturnOrderCmdExecute(string direct)
        {
            Direct dir;
            // The direction comes from the command parameter string. If parsing fails, dir is the
            // enum default.
            Enum.TryParse(direct, out dir);
            var piList = CalcReturnOrder(dir);
            // The computed return orders are validated as a list before anything is sent.
            if(!ValidatePlaceOrder(piList))
            {
                return;
            }
            StockOrderReturnOrder(piList);
        }

        /// <summary>
        /// Validates the panel, then collects the checked rows. Any checked row that fails the
        /// lot-size check aborts the whole send, with nothing submitted.
        /// </summary>
        protected void SendStockOrderCmdExecute()
        {
            if(!ValidatePlaceOrder())
            {
                return;
            }
            List<PlaceOrder> pis = new List<PlaceOrder>();
            foreach(var item in RspPlaceOrderList)
            {
                if (item.IsChecked)
                {
                    // These 1/1 defaults are used when the code is not a stock or has no native
                    // property.
                    int incrementalShares = 1;
                    int baseShares = 1;
                    if (item.CodeId.IsStockContract())
                    {
                        var cpe = item.CodeId.GetContractPropertyEntity();
                        if (cpe?.NativeCodeProperty != null)
                        {
                            incrementalShares = cpe.NativeCodeProperty.incrementalShares;
                            baseShares = cpe.NativeCodeProperty.baseShares;
                        }
                    }
                    // Buy rows check the raw quantity through TradeHelper, while Sell rows use the
                    // overload that takes the whole row. Other directions are not checked.
                    if(item.Direct == Direct.Buy)
                    {
                        if (!TradeHelper.IsRoundQuantity(item.Quantity, baseShares, incrementalShares))
                        {
                            var originCPE = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(item.CodeId.id);
                            ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_NONE, ENotifyMsgLevel.Error, $"{originCPE.StrSymbolName}下单数量必须减去{BaseShares}后，为{IncrementalShares}的整数倍");
                            return;
                        }
                    }
                    else if(item.Direct == Direct.Sell)
                    { 
                        if (!IsRoundQuantity(item, baseShares, incrementalShares))
                        {
                            var originCPE = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(item.CodeId.id);
                            ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_NONE, ENotifyMsgLevel.Error, $"{originCPE.StrSymbolName}下单数量必须减去{BaseShares}后，为{IncrementalShares}的整数倍");
                            return;
                        }
                    }

                    pis.Add(item.PO);
                }
            }
            // With nothing checked, an error is shown and nothing is sent.
            if(pis.Count == 0)
            {
                ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_NONE, ENotifyMsgLevel.Error, "请勾选需要发送的条目");
                return;
            }
            // Both handicap panes go through StockOrderReturnOrder. Handicap places orders there,
            // while StockHandicap goes to its per-order ReqCrashReturn branch.
            if(PlaceOrderPaneIndex == PlaceOrderPane.Handicap || PlaceOrderPaneIndex == PlaceOrderPane.StockHandicap)
            {
                StockOrderReturnOrder(pis);
            }
            else
            {
                GetOpenImplementRule();
                // Other panes must pass the shares-multiple check on the whole list before
                // StockOrder is called.
                if (!ValidateSharesMultiple(pis))
                {
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Warning, $"下单数量必须减去{ BaseShares }后，为{ IncrementalShares }的整数倍");
                    return;
                }
                StockOrder(pis);
            }
            // The confirmation is hidden only when a send was issued; every early return leaves it
            // open.
            view.HideConfirmPlaceOrder();
        }

        #region 调仓
        /// <summary>
        /// 设置账户版信息列表
        /// </summary>
        protected override void SetTradeAccPositionList(bool isCustomRecal = false)
        {
            // Reads the selected accounts from the view, then rebuilds the rows for them.
            var tradeAccList = view.GetSelectedTradeAccount(TradeAccList);
            SetTradeAccPositionList(tradeAccList, isCustomRecal);
        }

        /// <summary>
        /// The order matters: update positions, recompute orders, optionally re-read custom rows,
        /// distribute quantities, reset the list check, and load credit funds. Only after that is
        /// AccPositionInfo notified, so it shows the finished numbers.
        /// </summary>
        private void SetTradeAccPositionList(IList<TradeAccountEntity> tradeAccList, bool isCustomRecal = false)
        {
            UpdatePlaceOrderPosition(tradeAccList, CurrentTickEntity);
            GetPoTradeAccInfoCmdExeucte();

            //在调整后重算的时候，重新读取当前账户列表
            if (isCustomRecal && PlaceOrderRuleTypeList.IsAdjustCustom(SelectedPlaceOrderRuleType))
            {
                // Passes the backing field by ref, so if the list is replaced the property
                // setter's change notification is bypassed.
                PlaceOrderAccountHelper.ReadOrderPositionList(ref stockTradeAccPostionList, RspPlaceOrderList, true);
            }
            
            TradeHelper.SetTradeAccPositionQuantity(StockTradeAccPostionList, RspPlaceOrderList);
            CheckResetTradeAccPostionList();
            SetFundsAndQuantity();
            RaisePropertiesChanged("AccPositionInfo");

        }

        /// <summary>
        /// A reentrancy flag: a nested call while a calculation is running returns false and does
        /// nothing. The pane decides the direction and which calculation runs. Panes not listed run
        /// nothing but still return true.
        /// </summary>
        private bool GetPoTradeAccInfoCmdExeucte()
        {
            if (m_PoTradeAccInfoGetting)
            {
                return false;
            }
            m_PoTradeAccInfoGetting = true;
            Direct direct = Direct.Buy;
            switch (PlaceOrderPaneIndex)
            {
                //分仓下单或风控下单
                case PlaceOrderPane.AdjustPosition:
                    direct = CurrentDirect;
                    CalcPlaceOrder(direct);
                    break;
                //卖出还券
                case PlaceOrderPane.SellingReimbursement:
                    direct = Direct.SellingReimbursement;
                    CalcPlaceOrder(direct);
                    break;
                //买入归还
                case PlaceOrderPane.SecurityReimbursement:
                    direct = Direct.SecurityReimbursement;
                    CalcPlaceOrder(direct);
                    break;
                case PlaceOrderPane.ReturnFund://现金遥控
                    direct = Direct.ScripIssue;
                    CalcPlaceOrder(direct);
                    break;
                case PlaceOrderPane.ReturnSec://证券遥控
                    direct = Direct.RationShare;
                    CalcPlaceOrder(direct);
                    break;
                case PlaceOrderPane.Handicap:
                case PlaceOrderPane.StockHandicap:
                    direct = Direct.ReturnFund;
                    CalcReturnOrder(direct);
                    break;
                case PlaceOrderPane.StockAdjustPosition:
                    CalcAdjustPositionPlaceOrder();
                    break;
                case PlaceOrderPane.StockMode:
                    CalcModePlaceOrder();
                    break;
            }
            m_PoTradeAccInfoGetting = false;
            return true;
        }

        private void SetFundsAndQuantity()
        {
            if(StockTradeAccPostionList == null)
            {
                return;
            }
            // Works on a snapshot of the rows, and all accounts' credit info is read in one call.
            List<TradeAccPositionEntity> list = StockTradeAccPostionList.ToList();
            List<NativeTradeAccountID> tradeAccs = list.Select(it => it.TradeAcc).ToList();
            Dictionary<NativeTradeAccountID, CreditInfoEntity> creditInfoDict = DataManager.Instance.DataCenter.CreditInfoData.ReadCreditInfoList(tradeAccs);
            foreach (var item in list)
            {
                // Rows whose account has no credit info keep their previous values.
                if (creditInfoDict.ContainsKey(item.TradeAcc))
                {
                    CreditInfoEntity creditInfo = creditInfoDict[item.TradeAcc];
                    item.ReturnedFunds = creditInfo.LongDebtBalance;
                    // The quantity to return is capped by the returnable amount. Example:
                    // ReturnedQuantity 800 and KeHuanQuantity 500 give 500. CalcReturnOrder uses
                    // this for ReturnSec.
                    item.NeedReturnQuantity = Math.Min(item.ReturnedQuantity, item.KeHuanQuantity);
                }
            }
        }
        #endregion

        #endregion

        #region 属性
        /// <summary>
        /// 开仓价格类型    
        /// 可选默认项与<see cref="SelectedPlaceOrderPriceType"/>同
        /// </summary>
        public Modules.Entities.PlaceOrderPriceType OpenPlaceOrderPriceType
        {
            get { return openPlaceOrderPriceType; }
            set { openPlaceOrderPriceType = value; RaisePropertyChanged("OpenPlaceOrderPriceType"); }
        }
        /// <summary>
        /// 数量单位
        /// </summary>
        public string QunantityUnitDesc
        {
            get
            {
                return qunantityUnitDesc;
            }
            set
            {
                qunantityUnitDesc = value;
                RaisePropertyChanged("QunantityUnitDesc");
            }
        }

        public BindingList<TradeAccPositionEntity> StockTradeAccPostionList
        {
            get
            {
                // Lazily creates an empty list, so readers such as EnableOrder and AccPositionInfo
                // never see null.
                return stockTradeAccPostionList ??
                       (stockTradeAccPostionList = new BindingList<TradeAccPositionEntity>());
            }
            set
            {
                stockTradeAccPostionList = value;
                RaisePropertyChanged("StockTradeAccPostionList");
            }
        }
        /// <summary>
        /// 当前是否可下单，以有可开仓数量为准
        /// </summary>
        public bool EnableOrder
        {
            // True when any row has a positive Quantity, and false for an empty list. No change
            // notification is raised for it here.
            get { return StockTradeAccPostionList.FindIndex(c => c.Quantity > 0) >= 0; }
        }
        /// <summary>
        /// 当前是否可下单，以有可平仓为准
        /// </summary>
        public bool IsHavePosition
        {
            // Same test, on SellQuantity.
            get { return StockTradeAccPostionList.FindIndex(c => c.SellQuantity > 0) >= 0; }
        }
        /// <summary>
        /// 账户分仓信息，显示在现金版下单界面
        /// </summary>
        public string AccPositionInfo
        {
            get
            {
                // Only the first account's buy and sell quantities are shown, on lines separated
                // by CRLF.
                if (StockTradeAccPostionList.Count > 0)
                {
                    var tiem = StockTradeAccPostionList.First();
                    return $"可买\r\n{tiem.BuyQuantity}\r\n可卖\r\n{tiem.SellQuantity}";
                }
                return "可买...\r\n可卖...";
            }
        }
        /// <summary>
        /// 清理UI相关事件，用于关闭窗口时调用
        /// </summary>
        public void ReleaseUI()
        {
            // Idempotent: the flag stops a second call from unsubscribing again. After the view is
            // nulled, later view access must allow for null.
            if (isReleased)
            {
                return;
            }
            isReleased = true;
            view = null;
            DataManager.Instance.DataCenter.MarketDataDeepLevelData.DataDeepLevelDataChanged -= MarketDataDeepLevelData_DataDeepLevelDataChanged;
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged -= TradeAccountData_TradeAccountDataChanged;
            if(adjustPositionParams != null)
            {
                adjustPositionParams.PropertyChanged -= AdjustPositionParams_PropertyChanged;
            }
        }

        public object StockPriceTypes
        {
            get
            {
                // Built once and cached, so later changes to IsPriceTypeHavePattern do not rebuild
                // it. The appoint-price and one-level types are filtered out. Each remaining value
                // must carry a DescriptionAttribute, because attr.Description is read without a
                // null check. Items are anonymous objects exposing Description and value for
                // binding.
                if (stockPriceTypes == null)
                {
                    //默认的股票价格列表
                    stockPriceTypes = PlaceOrderPriceTypeList.GetStockOrderPriceTypes(IsPriceTypeHavePattern)
                        .Cast<Modules.Entities.PlaceOrderPriceType>()
                        .Where(it => it != Modules.Entities.PlaceOrderPriceType.AppointPrice && it != Modules.Entities.PlaceOrderPriceType.OtFutrOneLevelToCancel)
                        .Select(value =>
                        {
                            var attr = value.GetType().GetField(value.ToString())
                                .GetCustomAttributes(typeof(DescriptionAttribute), false)
                                .SingleOrDefault() as DescriptionAttribute;
                            return new { Description = attr.Description, value };
                        })
                        .ToList();
                }
                return stockPriceTypes;
            }
        }

        public List<TraderVolumeRuleItem> StockOrderRules
        {
            get
            {
                if(stockOrderRules == null)
                {
                    // Also cached on first read. Each rule is paired with its display text from
                    // CommonHelper.
                    stockOrderRules = PlaceOrderRuleTypeList.GetStockOrderRules().Cast<ETraderVolumeRule>().Select(value =>
                    {
                        return new TraderVolumeRuleItem(CommonHelper.GetPlaceOrderRuleTypeToStr(value), value);
                    }).ToList();
                }
                return stockOrderRules;
            }
        }

        /// <summary>
        /// 价签
        /// </summary>
        public bool PoPyVisible
        {
            get { return poPyVisible; }
            set { poPyVisible = value; RaisePropertyChanged("PoPyVisible"); }
        }
        /// <summary>
        /// 限价
        /// </summary>
        public bool PoPriceVisible
        {
            get { return poPriceVisible; }
            set { poPriceVisible = value; RaisePropertyChanged("PoPriceVisible"); }
        }

        public bool PoPriceHidden
        {
            get
            {
                return poPriceHidden;
            }
            set
            {
                poPriceHidden = value;
                // The parameterless call takes the caller member name as the property name.
                RaisePropertyChanged();
            }
        }

        public bool PoPriceHiddenEx
        {
            get
            {
                return poPriceHiddenEx;
            }
            set
            {
                poPriceHiddenEx = value;
                RaisePropertyChanged();
                // PoPriceEnableEx is derived from this field, so its change is raised here too.
                RaisePropertyChanged("PoPriceEnableEx");
            }
        }

        public bool PoPriceEnableEx
        {
            get
            {
                return !poPriceHiddenEx;
            }
        }
        public bool PriceOffsetEnable
        {
            get { return priceOffsetEnable; }
            set { priceOffsetEnable = value; RaisePropertyChanged("PriceOffsetEnable"); }
        }
        #endregion

        protected override void SetUsePlaceOrderRuleSetting(bool enablePlaceOrderRuleSetting)
        {
            // The flag argument is not used; this recomputes the orders and redistributes
            // quantities across the rows.
            GetPoTradeAccInfoCmdExeucte();
            TradeHelper.SetTradeAccPositionQuantity(StockTradeAccPostionList, RspPlaceOrderList);
            CheckResetTradeAccPostionList();
        }
    }
}
