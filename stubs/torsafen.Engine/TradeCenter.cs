// Stand-in for the native engine behind CTradeCenterWrapper (the C++ half of torsafen is not here): the members
// of ITradeCenterClr that called into native code. One simulated account of users.xml; orders fill at the
// quoted price (a limit order beyond it waits for the price or a cancel) and are reported through the trade
// data callback; members no client path reaches throw
// NotSupportedException.
using System;
using System.Collections.Generic;
using System.Linq;
using torsafen.FutureBiz;

namespace torsafen
{
    internal partial class CTradeCenterWrapper
    {
        private ITradeDataCallbackClr callback;
        private NativeAccountStatus status = NativeAccountStatus.AS_INIT;
        private readonly Dictionary<long, FutureBiz.PositionSizeRecord> positions = new Dictionary<long, FutureBiz.PositionSizeRecord>();
        private double closeProfit;
        private int orderCount;
        // Bank transfers: money moved into the account (out of it when negative), the bank card's balance
        // (users.xml's until the first transfer) and each transfer made.
        private double transferred;
        private double? bankBalance;
        private readonly List<NotifyTransferSerialFieldClr> transfers = new List<NotifyTransferSerialFieldClr>();
        // Limit orders not yet filled, each with its request; since when each rests; what an algorithm order does
        // when its resting child fills (told the fill) or is cancelled (told null).
        private readonly Dictionary<FutureBiz.Order, FutureBiz.PlaceOrder> openOrders = new Dictionary<FutureBiz.Order, FutureBiz.PlaceOrder>();
        private readonly Dictionary<FutureBiz.Order, DateTime> acceptedAt = new Dictionary<FutureBiz.Order, DateTime>();
        private readonly Dictionary<FutureBiz.Order, Action<FutureBiz.Trade>> whenFilled = new Dictionary<FutureBiz.Order, Action<FutureBiz.Trade>>();

        /// <summary>
        /// The open order is cancelled and reported so, then its algorithm order (if any) is told (the caller holds
        /// openOrders' lock).
        /// </summary>
        private void Cancel(FutureBiz.Order open)
        {
            openOrders.Remove(open);
            Action<FutureBiz.Trade> filled;
            whenFilled.TryGetValue(open, out filled);
            whenFilled.Remove(open);
            acceptedAt.Remove(open);
            open.status = OrderStatus.Cancelled;
            Reply(() =>
            {
                callback.OnAddOrder(open);
                filled?.Invoke(null);
            });
        }

        private static readonly object replyLock = new object();
        private static System.Threading.Tasks.Task lastReply = System.Threading.Tasks.Task.FromResult(0);

        // Replies go out on another thread, one after another in the order the requests came, as a
        // trading channel answers them.
        private static void Reply(Action reply)
        {
            lock (replyLock)
                lastReply = lastReply.ContinueWith(_ => reply());
        }

        private NativeTradeAccountID AccountId()
        {
            var id = StandInEngine.LoginId;
            // Its hash is the investor account's index, as the client's own ids of the account carry (TradingAccountID.ConverToNativeTradeAccountID).
            return new NativeTradeAccountID(id, id.id, (string)StandInEngine.Account.Attribute("brokerName"), StandInEngine.InvestorAccount().index, NativeMarketType.CHNFutureMarket);
        }

        /// <summary>
        /// Balance is the starting capital plus closed profit (also the latest equity: open positions carry no
        /// profit here); the margin is held on open positions at their average price; the trading day is today's,
        /// or the next one on a day without trading. The market value is the positions' at the latest price; the total
        /// lever is it over the balance, the risk the margin over the balance.
        /// </summary>
        private Capital Capital()
        {
            lock (positions)
            {
                double margin = 0, marketValue = 0;
                foreach (var p in positions.Values)
                {
                    var c = StandInEngine.Contracts.First(x => x.CodeId.id == p.codeId.id);
                    margin += (p.Long.total * p.Long.avgPrice + p.Short.total * p.Short.avgPrice) * c.Multiplier * c.Margin;
                    marketValue += (p.Long.total + p.Short.total) * StandInEngine.Quote(c).last * c.Multiplier;
                }
                double balance = StandInEngine.Num(StandInEngine.Account, "capital") + closeProfit + transferred;
                return new Capital { tradeAcccount = AccountId(), balance = balance, margin = margin, available = balance - margin, closeProfit = closeProfit, futureBalance = balance, tradingDay = StandInEngine.TradingDay(),
                    totalMarketValue = marketValue, totalLever = balance > 0 ? marketValue / balance : 0, risk = balance > 0 ? margin / balance : 0 };
            }
        }

        /// <summary>The order is accepted and reported unfilled.</summary>
        private FutureBiz.Order Accept(FutureBiz.PlaceOrder placeOrder, StandInEngine.Contract contract)
        {
            string orderNo = System.Threading.Interlocked.Increment(ref orderCount).ToString();
            var order = new FutureBiz.Order { tradeAcc = AccountId(), codeId = contract.CodeId, orderNo = orderNo, localOrderNo = orderNo, status = OrderStatus.Unfilled, detail = placeOrder.detail, quantity = placeOrder.quantity };
            callback.OnAddOrder(order);
            return order;
        }

        /// <summary>
        /// A limit order with a price waits while the quote is beyond it: above a buy's limit, below a sell's
        /// (one without a price is taken at the quote).
        /// </summary>
        private static bool Waits(PlaceOrderData detail, double price)
        {
            return detail.orderPriceType == OrderPriceType.OT_LIMIT && detail.price > 0 && (detail.direct == Direct.Buy ? price > detail.price : price < detail.price);
        }

        /// <summary>Fills the open limit orders of the contract that the new price reaches.</summary>
        private void OnTick(StandInEngine.Contract contract, double price)
        {
            lock (openOrders)
            {
                foreach (var open in openOrders.Where(o => o.Key.codeId.id == contract.CodeId.id && !Waits(o.Key.detail, price)).ToList())
                {
                    openOrders.Remove(open.Key);
                    Action<FutureBiz.Trade> filled;
                    whenFilled.TryGetValue(open.Key, out filled);
                    whenFilled.Remove(open.Key);
                    acceptedAt.Remove(open.Key);
                    Reply(() =>
                    {
                        var trade = Fill(open.Key, open.Value, contract, price);
                        filled?.Invoke(trade);
                    });
                }
            }
        }

        /// <summary>
        /// The order is accepted and filled at the quote, or rests while the quote is beyond its limit (then it is
        /// returned); filled (if any) is told of its fill.
        /// </summary>
        private FutureBiz.Order Place(FutureBiz.PlaceOrder placeOrder, StandInEngine.Contract contract, Action<FutureBiz.Trade> filled)
        {
            var accepted = Accept(placeOrder, contract);
            double price = StandInEngine.Quote(contract).last;
            lock (openOrders)
            {
                if (Waits(placeOrder.detail, price))
                {
                    openOrders.Add(accepted, placeOrder);
                    acceptedAt[accepted] = DateTime.Now;
                    if (filled != null)
                        whenFilled[accepted] = filled;
                    return accepted;
                }
            }
            var trade = Fill(accepted, placeOrder, contract, price);
            filled?.Invoke(trade);
            return null;
        }

        /// <summary>
        /// The order is filled whole at the price: order, fill, position and capital are reported in that
        /// order. Buy opens long or covers short; sell opens short or covers long; an auto open-close order
        /// covers what the other side holds and opens the rest.
        /// </summary>
        private FutureBiz.Trade Fill(FutureBiz.Order order, FutureBiz.PlaceOrder placeOrder, StandInEngine.Contract contract, double price)
        {
            var detail = placeOrder.detail;
            string orderNo = order.orderNo;
            order.status = OrderStatus.Filled;
            order.fillAmount = placeOrder.quantity;
            order.fillPrice = price;
            callback.OnAddOrder(order);
            var trade = new FutureBiz.Trade
            {
                tradeAcc = order.tradeAcc, codeId = contract.CodeId, tradeNo = orderNo, orderSysID = orderNo, userOrderLocalID = orderNo, direct = detail.direct, directType = detail.direct,
                psType = detail.psType, aimType = detail.aimType, orederSource = detail.orderSource, price = detail.price, tradePrice = price, volume = placeOrder.quantity, tradeVolume = placeOrder.quantity,
                fillAmount = (long)Math.Round(price * placeOrder.quantity * contract.Multiplier), tradeDate = DateTime.Now.ToString("yyyyMMdd"), tradeTime = DateTime.Now,
            };
            FutureBiz.PositionSizeRecord ps;
            lock (positions)
            {
                if (!positions.TryGetValue(contract.CodeId.id, out ps))
                    positions[contract.CodeId.id] = ps = new FutureBiz.PositionSizeRecord { tradeAcc = order.tradeAcc, codeId = contract.CodeId };
                bool buy = detail.direct == Direct.Buy;
                var opened = buy ? ps.Long : ps.Short;
                var covered = buy ? ps.Short : ps.Long;
                long cover = detail.psType.IsOpen() ? 0 : Math.Min(covered.total, placeOrder.quantity);
                long open = detail.psType.IsOpen() || detail.psType == PositionType.CoverAutoOpenClose ? placeOrder.quantity - cover : 0;
                if (open > 0)
                {
                    opened.avgPrice = (opened.avgPrice * opened.total + price * open) / (opened.total + open);
                    opened.total += open;
                    opened.today += open;
                    opened.availablePosition = opened.total;
                }
                if (cover > 0)
                {
                    closeProfit += (buy ? covered.avgPrice - price : price - covered.avgPrice) * cover * contract.Multiplier;
                    covered.total -= cover;
                    covered.today = Math.Min(covered.today, covered.total);
                    covered.availablePosition = covered.total;
                }
                lock (StandInEngine.Fills)
                    StandInEngine.Fills.Add(new KeyValuePair<FutureBiz.Trade, double>(trade, closeProfit));
            }
            // The fill is reported once the position, the closed profit and the report's fill list hold it.
            var capital = Capital();
            lock (ownDays)
            {
                NativeTradingData1Day day;
                if (!ownDays.TryGetValue(capital.tradingDay, out day))
                    ownDays[capital.tradingDay] = day = new NativeTradingData1Day { tradingDay = capital.tradingDay, fills = new List<FutureBiz.Trade>() };
                day.fills.Add(trade);
                capital.commission = day.fills.Sum(f => f.commissionCharge);
                day.capital = capital;
            }
            callback.OnAddTrade(trade);
            callback.OnAddPositionsize(ps);
            callback.OnAddAccount(capital);
            CNativeCapitalCurve.OnFill();
            return trade;
        }

        public void release()
        {

        }

        public void SetTradeDataCallback(ITradeDataCallbackClr pCallback)
        {
            if (callback == null)
            {
                StandInEngine.Ticked += OnTick;
                helperTimer = new System.Threading.Timer(_ => Help(), null, 1000, 1000);
            }
            callback = pCallback;
        }

        // Kept so that the trade helper's timer is not collected.
        private System.Threading.Timer helperTimer;
        // How often each order (by its first order) was sent again by the trade helper.
        private readonly Dictionary<FutureBiz.Order, int> resent = new Dictionary<FutureBiz.Order, int>();

        /// <summary>
        /// The trade helper (交易助手), once a second: a resting order its settings watch is cancelled when it was
        /// left unfilled past the delay, or the quote moved the set ticks away from its price; then, when the
        /// settings say so and the resend limit allows, the rest is sent again at the latest price (with the
        /// offset), the order's price with its offset, or the limit price.
        /// </summary>
        private void Help()
        {
            lock (openOrders)
                foreach (var open in openOrders.ToList())
                {
                    var order = open.Key;
                    var contract = StandInEngine.Find(order.codeId);
                    // An automatic open/close order opens when there is no opposite position to cover.
                    FutureBiz.PositionSizeRecord ps;
                    bool opens;
                    lock (positions)
                        opens = order.detail.psType.IsOpen() || order.detail.psType == PositionType.CoverAutoOpenClose
                            && (!positions.TryGetValue(contract.CodeId.id, out ps) || (order.detail.direct == Direct.Buy ? ps.Short : ps.Long).total == 0);
                    var s = CNativeTradeHelperManager.Instance.Watching(order, contract.Variety, opens);
                    var cancel = s?.stCancelOrderSettings;
                    double last = StandInEngine.Quote(contract).last;
                    if (cancel == null || !(cancel.stDelayCancel?.bDelayCancelFlag == true && (DateTime.Now - acceptedAt[order]).TotalSeconds >= cancel.stDelayCancel.nDelayCancelSecond
                        || cancel.stPriceCancel?.bPriceCancelFlag == true && Math.Abs(last - order.detail.price) >= cancel.stPriceCancel.nPriceCancelOffset * contract.MinMove))
                        continue;
                    Cancel(order);
                    int times;
                    resent.TryGetValue(order, out times);
                    resent.Remove(order);
                    var again = s.stCancelOrderSuccessSettings;
                    if (again?.enSettingType != NativeCancelSuccessSettingType.CANCEL_SUCCESS_SETTING_RESEND || s.stResendLimit?.bResendLimitFlag == true && times >= s.stResendLimit.nReSendLimitNum)
                        continue;
                    bool buy = order.detail.direct == Direct.Buy;
                    var priceSetting = again.stResendPriceSetting;
                    double price = priceSetting.enPriceSettingType == NativeResendPriceSettingType.RESEND_SETTING_LIMIT_PRICE ? (buy ? contract.UpperLimit : contract.LowerLimit)
                        : priceSetting.enPriceSettingType == NativeResendPriceSettingType.RESEND_SETTING_CONSIGN_PRICE ? order.detail.price + (buy ? 1 : -1) * priceSetting.stConsignPriceSetting.nConsignPriceOffset * contract.MinMove
                        : last + (priceSetting.stCurrentPriceSetting.bCurrentPriceOffsetFlag ? (buy ? 1 : -1) * priceSetting.stCurrentPriceSetting.nCurrentPriceOffset * contract.MinMove : 0);
                    var request = open.Value;
                    var detail = new PlaceOrderData { codeId = order.detail.codeId, direct = order.detail.direct, psType = order.detail.psType, price = price, orderPriceType = order.detail.orderPriceType, orderSource = order.detail.orderSource, aimType = order.detail.aimType };
                    Reply(() =>
                    {
                        var rest = Place(new FutureBiz.PlaceOrder { tradeAcc = request.tradeAcc, detail = detail, quantity = order.quantity - order.fillAmount, clientOrderFlag = request.clientOrderFlag }, contract, null);
                        if (rest != null)
                            lock (openOrders)
                                resent[rest] = times + 1;
                    });
                }
        }

        public CallResult GetCommissionRate(NativeTradeAccountID tradeAccount, NativeCodeID codeId, out NativeCommissionRate rate)
        {
            throw new NotSupportedException();
        }

        public bool GetCreditInfos(NativeTradeAccountID tradeAccount, out NativeCreditInfoRsp cis)
        {
            throw new NotSupportedException();
        }

        public bool GetMarginTargets(NativeTradeAccountID tradeAccount, List<NativeCodeID> codeIDList, out NativeMarginTargetRsp mts)
        {
            throw new NotSupportedException();
        }

        public bool GetFinancingTargets(NativeTradeAccountID tradeAccount, List<NativeCodeID> codeIDList, out NativeFinancingTargetRsp fts)
        {
            throw new NotSupportedException();
        }

        // The account and its channel are those of users.xml: there is no server to refresh them from.
        public void RefreshAccountChannelCache()
        {
        }

        public void RefreshTradeAccountFromServer()
        {
        }

        public CallResult GetAuthenAccountList(out List<TradeUser> tradeAccList)
        {
            tradeAccList = StandInEngine.TradeUsers(status);
            return new CallResult(0, string.Empty);
        }

        public CallResult GetAccountList(out List<TradeUser> tradeAccList)
        {
            tradeAccList = StandInEngine.TradeUsers(status);
            return new CallResult(0, string.Empty);
        }

        public CallResult Login(List<TradeUserLogin> users)
        {
            // Replies come afterwards on another thread, as from the counter: login result, status, capital.
            foreach (var user in users)
            {
                bool ok = user.accountIndex.id == StandInEngine.LoginId.id && user.psw == (string)StandInEngine.Account.Attribute("password");
                Reply(() =>
                {
                    if (ok)
                    {
                        status = NativeAccountStatus.AS_LOGINED;
                        callback.OnUserLogin(user.accountIndex, new RspResult());
                        callback.OnAddTradeAccount(AccountId());
                        callback.OnUserDetailStatus(user.accountIndex, status);
                        callback.OnAddAccount(Capital());
                    }
                    else
                    {
                        callback.OnUserLogin(user.accountIndex, new RspResult { errCode = (int)NativeErrCode.EN_INVALID_ACCOUNT_OR_PASSWORD, errMsg = "资金账号或密码错误" });
                        callback.OnUserDetailStatus(user.accountIndex, NativeAccountStatus.AS_LOGIN_FAILED);
                    }
                });
            }
            return new CallResult(0, string.Empty);
        }

        public CallResult Logout(List<NativeInterLoginId> users)
        {
            status = NativeAccountStatus.AS_LOGOUT;
            foreach (var user in users)
            {
                Reply(() => callback.OnUserLogout(user, new RspResult()));
            }
            return new CallResult(0, string.Empty);
        }

        public CallResult CheckLogin(TradeUserLogin user, out NativeInvestorRsp investor)
        {
            throw new NotSupportedException();
        }

        // The old password must be the account's; the new one then takes its place (for the next login and
        // transfers) and the change is answered through the callback.
        public CallResult ChangePassword(NativeInterLoginId userId, TradeChannel channel, string oldPasswd, string newPasswd, string pin)
        {
            var account = StandInEngine.Account;
            if (userId.id != StandInEngine.LoginId.id || oldPasswd != (string)account.Attribute("password"))
                return new CallResult((int)NativeErrCode.EN_INVALID_ACCOUNT_OR_PASSWORD, "原密码错误");
            account.SetAttributeValue("password", newPasswd);
            Reply(() => callback.OnChangePassword(userId, new RspResult()));
            return new CallResult(0, string.Empty);
        }

        // Each order is priced by the rule it was sent with, from the contract's quote as it stands now.
        public CallResult ReqPlaceOrder(List<FutureBiz.PlaceOrder> orders, FutureBiz.ImplementRule implementRule)
        {
            foreach (var order in orders)
            {
                var contract = StandInEngine.Find(order.detail.codeId);
                if (contract != null)
                    order.detail.price = Price(order.detail, implementRule, contract);
            }
            return ReqPlaceOrder(orders);
        }

        /// <summary>
        /// An order's price by its rule and side: 对手价 the other side's best (a buy at the ask, a sell at the bid),
        /// 挂单价 its own side's, 最新价 the last, each moved the rule's offset in ticks towards the order's side (up for
        /// a buy); 指定价 the rule's value; 涨停价/跌停价 the contract's limits; any other (市价) keeps the order's price.
        /// </summary>
        private static double Price(PlaceOrderData detail, FutureBiz.ImplementRule rule, StandInEngine.Contract contract)
        {
            var quote = StandInEngine.Quote(contract);
            bool buy = detail.direct == Direct.Buy;
            double offset = (buy ? 1 : -1) * rule.offset * contract.MinMove;
            switch (rule.type)
            {
                case ImplementRuleType.OpponentPrice:
                    return (buy ? quote.bidAsks[0].ask : quote.bidAsks[0].bid) + offset;
                case ImplementRuleType.RestingOrderPrice:
                    return (buy ? quote.bidAsks[0].bid : quote.bidAsks[0].ask) + offset;
                case ImplementRuleType.LastPrice:
                    return quote.last + offset;
                case ImplementRuleType.AppointPrice:
                    return rule.value;
                case ImplementRuleType.UpperLimitPrice:
                    return contract.UpperLimit;
                case ImplementRuleType.LowerLimitPrice:
                    return contract.LowerLimit;
                default:
                    return detail.price;
            }
        }

        public CallResult ReqPlaceOrder(List<FutureBiz.PlaceOrder> orders)
        {
            foreach (var order in orders)
            {
                var result = ReqPlaceOrder(order);
                if (!result.Succcess)
                    return result;
            }
            return new CallResult(0, string.Empty);
        }

        public CallResult ReqPlaceOrder(FutureBiz.PlaceOrder order)
        {
            var contract = StandInEngine.Find(order.detail.codeId);
            if (status != NativeAccountStatus.AS_LOGINED)
                return new CallResult((int)NativeErrCode.EN_NOT_CONNECT, "资金账号未登录");
            if (contract == null)
                return new CallResult((int)NativeErrCode.EN_INVALID_ACCOUNT, "合约不存在: " + order.detail.codeId.code);
            var forbidden = Forbidden(order);
            if (!forbidden.Succcess)
                return forbidden;
            // The engine keeps a copy of the request, as it gets one across the native call: the sender may change
            // its own objects afterwards (an order window sends its next order with the same PlaceOrderData).
            var d = order.detail;
            order = new FutureBiz.PlaceOrder { tradeAcc = order.tradeAcc, quantity = order.quantity, clientOrderFlag = order.clientOrderFlag, orderType = order.orderType, algorithmTradeDatas = order.algorithmTradeDatas,
                detail = new PlaceOrderData { codeId = d.codeId, appointFillVolume = d.appointFillVolume, direct = d.direct, psType = d.psType, price = d.price, insertTime = d.insertTime, orderPriceType = d.orderPriceType,
                    orderSource = d.orderSource, offset = d.offset, aimType = d.aimType, instructionType = d.instructionType, fillCodeIds = d.fillCodeIds?.ToList() } };
            if ((order.orderType & 1) != 0)
                Reply(() => CNativeAlgoManager.Run(order, contract, (child, filled) => Place(child, contract, filled)));
            else
                Reply(() => Place(order, contract, null));
            return new CallResult(0, string.Empty);
        }

        public CallResult ReqCancelOrder(FutureBiz.CancelOrder cancelOrder)
        {
            // An open limit order is cancelled; any other has filled as it was accepted.
            lock (openOrders)
            {
                var open = openOrders.Keys.FirstOrDefault(o => o.localOrderNo == cancelOrder.localOrderNo);
                if (open != null)
                {
                    Cancel(open);
                    return new CallResult(0, string.Empty);
                }
            }
            Reply(() => callback.OnRspCancelOrder(new FutureBiz.CancelOrderRsp { tradeAcc = cancelOrder.tradeAcc, codeId = cancelOrder.codeId, localOrderNo = cancelOrder.localOrderNo, sysOrderId = cancelOrder.localOrderNo },
                new RspResult { errCode = -1, errMsg = "委托已成交, 不能撤单" }));
            return new CallResult(0, string.Empty);
        }

        public CallResult ReqCrashReturn(FutureBiz.PlaceCrashReturn placeCrashReturn)
        {
            throw new NotSupportedException();
        }

        public CallResult ReqSecurityReturn(FutureBiz.PlaceSecurityReturn placeSecurityReturn)
        {
            throw new NotSupportedException();
        }

        // The bank card of users.xml when the bank and branch asked for are its own.
        public CallResult ReqBankAccountName(NativeTradeAccountID tradeAccount, FutureBiz.BankCardClr _bankField)
        {
            var card = BankCard();
            if (_bankField.BankID != card.BankID || _bankField.BankBrchID != card.BankBrchID)
                return new CallResult((int)NativeErrCode.EN_NOT_EXIST, "银行账户不存在");
            Reply(() => callback.OnRspBankCard(card));
            return new CallResult(0, string.Empty);
        }

        /// <summary>The bank card of users.xml, bound to the simulated account.</summary>
        private static BankCardClr BankCard()
        {
            var bank = StandInEngine.Users.Element("bank");
            return new BankCardClr { BankID = (string)bank.Attribute("id"), BankBrchID = (string)bank.Attribute("branch"), BankAccount = (string)bank.Attribute("account"), BankName = (string)bank.Attribute("name"), AccountName = (string)bank.Attribute("accountName") };
        }

        // The bank's accounts come back after the bank's round trip (users.xml's answerMs), as through a counter.
        public CallResult ReqAllBankAccount(NativeTradeAccountID tradeAccount)
        {
            var card = BankCard();
            int answerMs = (int)StandInEngine.Num(StandInEngine.Users.Element("bank"), "answerMs");
            Reply(() => System.Threading.Thread.Sleep(answerMs));
            Reply(() => callback.OnRspQryAccountregister(new AccountregisterFieldClr
            {
                bankCards = new List<BankCardClr> { card }, AccountID = (string)StandInEngine.Account.Attribute("tradeId"), BankAccount = card.BankAccount, BankBranchID = card.BankBrchID, BrokerBranchID = card.BankBrchID,
                BankID = card.BankID, BrokerID = (string)StandInEngine.Account.Attribute("broker"), CurrencyID = "CNY",
            }));
            return new CallResult(0, string.Empty);
        }

        /// <summary>
        /// Moves the amount between the bank card and the account (into the account when toAccount), after the
        /// bank and account passwords are checked and the side paid from holds the amount; the fault otherwise.
        /// </summary>
        private RspResult Transfer(TransferFieldClr transfer, bool toAccount)
        {
            var bank = StandInEngine.Users.Element("bank");
            if (transfer.BankPassWord != (string)bank.Attribute("password"))
                return new RspResult { errCode = (int)NativeErrCode.EN_INVALID_ACCOUNT_OR_PASSWORD, errMsg = "银行密码错误" };
            if (transfer.Password != (string)StandInEngine.Account.Attribute("password"))
                return new RspResult { errCode = (int)NativeErrCode.EN_INVALID_ACCOUNT_OR_PASSWORD, errMsg = "资金密码错误" };
            if (transfer.TradeAmount <= 0)
                return new RspResult { errCode = (int)NativeErrCode.EN_INVALID_PARAM, errMsg = "转账金额必须大于0" };
            lock (positions)
            {
                double bankNow = bankBalance ?? StandInEngine.Num(bank, "balance");
                if (transfer.TradeAmount > (toAccount ? bankNow : Capital().available))
                    return new RspResult { errCode = (int)NativeErrCode.EN_INVALID_PARAM, errMsg = toAccount ? "银行余额不足" : "可用资金不足" };
                double amount = toAccount ? transfer.TradeAmount : -transfer.TradeAmount;
                bankBalance = bankNow - amount;
                transferred += amount;
                transfers.Add(new NotifyTransferSerialFieldClr { transfers = new List<TransferFieldClr> { transfer }, BankAccount = transfer.BankAccount, PlateSerial = (transfers.Count + 1).ToString() });
            }
            return new RspResult { errMsg = "转账成功" };
        }

        public CallResult ReqFromBankToFutureByFuture(NativeTradeAccountID tradeAccount, FutureBiz.TransferFieldClr _transfer)
        {
            var result = Transfer(_transfer, true);
            Reply(() =>
            {
                callback.OnRspFromBankToFutureByFuture(result);
                callback.OnAddAccount(Capital());
            });
            return new CallResult(0, string.Empty);
        }

        public CallResult ReqFromFutureToBankByFuture(NativeTradeAccountID tradeAccount, FutureBiz.TransferFieldClr _transfer)
        {
            var result = Transfer(_transfer, false);
            Reply(() =>
            {
                callback.OnRspFromFutureToBankByFuture(result);
                callback.OnAddAccount(Capital());
            });
            return new CallResult(0, string.Empty);
        }

        public CallResult ReqQryTransferSerial(NativeTradeAccountID tradeAccount, FutureBiz.TransferSerialFieldClr _transferField)
        {
            List<NotifyTransferSerialFieldClr> made;
            lock (positions)
                made = transfers.ToList();
            Reply(() => made.ForEach(callback.OnRspQryTransferSerial));
            return new CallResult(0, string.Empty);
        }

        // On success the answer's message is the balance, as the client reads it.
        public CallResult ReqQueryBankBalanceByFuture(NativeTradeAccountID tradeAccount, FutureBiz.NotifyQueryAccountFieldClr _BankBalance)
        {
            var bank = StandInEngine.Users.Element("bank");
            RspResult result;
            lock (positions)
                result = _BankBalance.BankPassWord != (string)bank.Attribute("password")
                    ? new RspResult { errCode = (int)NativeErrCode.EN_INVALID_ACCOUNT_OR_PASSWORD, errMsg = "银行密码错误" }
                    : new RspResult { errMsg = (bankBalance ?? StandInEngine.Num(bank, "balance")).ToString("F2", System.Globalization.CultureInfo.InvariantCulture) };
            Reply(() => callback.OnRspQueryBankBalanceByFuture(result));
            return new CallResult(0, string.Empty);
        }

        public CallResult ReqQryCFMMCTradingAccountToken(NativeTradeAccountID userId)
        {
            throw new NotSupportedException();
        }

        // The margin ratio of market.xml's contract, the same for long and short.
        public CallResult GetQryMargin(NativeTradeAccountID userId, NativeCodeID codeId, out NativeMarginRate data)
        {
            var contract = StandInEngine.Find(codeId);
            data = contract == null ? null : new NativeMarginRate { codeId = contract.CodeId, detail = new NativeMarginRateDetail { modelType = FeeModelType.Ratio, longMargin = contract.Margin, shortMargin = contract.Margin } };
            return contract == null ? new CallResult((int)NativeErrCode.EN_INVALID_ACCOUNT, "合约不存在: " + codeId.code) : new CallResult(0, string.Empty);
        }

        public NativeAccountStatus Status(NativeTradeAccountID userId)
        {
            return status;
        }

        public int GetAccountIndex(String accountId, String comdId)
        {
            return StandInEngine.LoginId.hashCode;
        }

        public CallResult GetSourcePosition(NativeTradeAccountID tradeAccount, NativeCodeID codeId, out List<FutureBiz.NativeSourcePosition> positionList)
        {
            throw new NotSupportedException();
        }

        // Imported trading days by trade account; a day imported again replaces the one held.
        private readonly Dictionary<string, Dictionary<int, NativeTradingData1Day>> imported = new Dictionary<string, Dictionary<int, NativeTradingData1Day>>();

        public CallResult Import(List<NativeTradingData> importDatas)
        {
            lock (imported)
                foreach (var data in importDatas)
                {
                    Dictionary<int, NativeTradingData1Day> days;
                    if (!imported.TryGetValue(data.tid.tradeId, out days))
                        imported[data.tid.tradeId] = days = new Dictionary<int, NativeTradingData1Day>();
                    foreach (var day in data.datas)
                        days[day.tradingDay] = day;
                }
            return new CallResult(0, string.Empty);
        }

        public CallResult GetImportDay(string userCode, out List<int> importDayList)
        {
            Dictionary<int, NativeTradingData1Day> days;
            lock (imported)
                importDayList = imported.TryGetValue(userCode, out days) ? days.Keys.OrderBy(d => d).ToList() : new List<int>();
            return new CallResult(0, string.Empty);
        }

        // What the imported (and, for local records, the simulated account's own) days of each account hold within the
        // asked trading days (every account when none is asked): the contracts of their positions, and of their orders
        // and fills, by contract and by source.
        public CallResult GetTradingDataInfo(NativeTradingDataReq req, out List<NativeTradingDataInfo> infos)
        {
            infos = new List<NativeTradingDataInfo>();
            var accounts = Days(req);
            foreach (var account in accounts)
            {
                var tid = req.tids.FirstOrDefault(t => t.tradeId == account.Key);
                if (tid == null && req.tids.Count > 0)
                    continue;
                var days = account.Value.Where(d => d.tradingDay >= req.beginTradingDay && d.tradingDay <= req.endTradingDay).ToList();
                var orders = days.SelectMany(d => d.orders ?? new List<FutureBiz.Order>()).Select(o => new KeyValuePair<NativeCodeID, string>(o.codeId, o.detail?.orderSource ?? string.Empty)).ToList();
                var fills = days.SelectMany(d => d.fills ?? new List<FutureBiz.Trade>()).Select(f => new KeyValuePair<NativeCodeID, string>(f.codeId, f.orederSource ?? string.Empty)).ToList();
                infos.Add(new NativeTradingDataInfo
                {
                    tid = tid ?? days.Select(d => d.capital?.tradeAcccount).FirstOrDefault(t => t != null) ?? new NativeTradeAccountID { tradeId = account.Key },
                    detail = new NativeTradingDataInfoDetail
                    {
                        posCodeIds = days.SelectMany(d => d.poss ?? new List<FutureBiz.PositionSizeRecord>()).Select(p => p.codeId).Distinct().ToList(),
                        orderCodeIds = ByCode(orders), orderSources = BySource(orders),
                        fillCodeIds = ByCode(fills), fillSources = BySource(fills),
                    },
                });
            }
            return new CallResult(0, string.Empty);
        }

        private static List<NativeICodeIDSource> ByCode(List<KeyValuePair<NativeCodeID, string>> records)
        {
            return records.GroupBy(r => r.Key).Select(g => new NativeICodeIDSource { codeId = g.Key, sources = g.Select(r => r.Value).Distinct().ToList() }).ToList();
        }

        private static List<NativeSourceICodeID> BySource(List<KeyValuePair<NativeCodeID, string>> records)
        {
            return records.GroupBy(r => r.Value).Select(g => new NativeSourceICodeID { source = g.Key, codeIds = g.Select(r => r.Key).Distinct().ToList() }).ToList();
        }

        public CallResult GetReportTradingDataInfo(NativeTradingDataReq req, out List<NativeTradingDataInfo> infos)
        {
            throw new NotSupportedException();
        }

        // The simulated account's own trading days: its fills of each day and its capital after the day's last one.
        private readonly Dictionary<int, NativeTradingData1Day> ownDays = new Dictionary<int, NativeTradingData1Day>();

        /// <summary>
        /// The imported days of each account and, when local records are asked, the simulated account's own days that
        /// were not imported.
        /// </summary>
        private Dictionary<string, List<NativeTradingData1Day>> Days(NativeTradingDataReq req)
        {
            Dictionary<string, List<NativeTradingData1Day>> accounts;
            lock (imported)
                accounts = imported.ToDictionary(a => a.Key, a => a.Value.Values.ToList());
            lock (ownDays)
                if ((req.flags & (int)NativeTradingDataReqFlag.TDR_Local) != 0 && ownDays.Count > 0)
                {
                    List<NativeTradingData1Day> known;
                    var own = (string)StandInEngine.Account.Attribute("tradeId");
                    if (!accounts.TryGetValue(own, out known))
                        accounts[own] = known = new List<NativeTradingData1Day>();
                    known.AddRange(ownDays.Values.Where(d => known.All(k => k.tradingDay != d.tradingDay)).ToList());
                }
            return accounts;
        }

        public CallResult GetTradingData(NativeTradingDataReq req, out List<NativeTradingData> datas)
        {
            // The days of each asked account within the asked trading days, by day (an imported account even with none).
            datas = new List<NativeTradingData>();
            var accounts = Days(req);
            foreach (var tid in req.tids)
            {
                List<NativeTradingData1Day> days;
                accounts.TryGetValue(tid.tradeId, out days);
                var asked = (days ?? new List<NativeTradingData1Day>()).Where(d => d.tradingDay >= req.beginTradingDay && d.tradingDay <= req.endTradingDay).OrderBy(d => d.tradingDay).Select(d => Matching(d, req)).ToList();
                bool wasImported;
                lock (imported)
                    wasImported = imported.ContainsKey(tid.tradeId);
                if (wasImported || asked.Count > 0)
                    datas.Add(new NativeTradingData { tid = tid, datas = asked });
            }
            return new CallResult(0, string.Empty);
        }

        // A day's positions, orders and fills of the asked contracts and sources (all when none is asked).
        private static NativeTradingData1Day Matching(NativeTradingData1Day day, NativeTradingDataReq req)
        {
            Func<NativeCodeID, bool> code = c => req.codeIds == null || req.codeIds.Count == 0 || req.codeIds.Any(x => x.CompareTo(c) == 0);
            Func<string, bool> source = s => req.sources == null || req.sources.Count == 0 || req.sources.Contains(s ?? string.Empty);
            return new NativeTradingData1Day
            {
                tradingDay = day.tradingDay, capital = day.capital, closeDetails = day.closeDetails, posDetails = day.posDetails, codeExtras = day.codeExtras,
                poss = day.poss?.Where(p => code(p.codeId)).ToList(),
                orders = day.orders?.Where(o => code(o.codeId) && source(o.detail?.orderSource)).ToList(),
                fills = day.fills?.Where(f => code(f.codeId) && source(f.orederSource)).ToList(),
            };
        }
    }
}
