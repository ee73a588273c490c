/*
 * Declares the quote and trade interfaces that ITradeServiceClr returns and the callback interface
 * for trade events. IQuoteAgentClr works by ints: registerStatusSpi and the registerSpi overloads
 * return one, and the unregister and stream calls take one, while quote and snapshot subscriptions
 * take a request id with a code list. ITradeCenterClr reports most calls as a CallResult or bool
 * and returns data through out parameters. SetTradeDataCallback accepts an ITradeDataCallbackClr,
 * whose On members carry connection, login and bank responses plus add and delete calls for
 * accounts, orders, trades and positions.
 */
using System;
using System.Collections.Generic;

namespace torsafen
{
    #region QuoteAgent
    public interface IQuoteAgentClr
    {
        void exit();
        /// <summary>
        /// Returns an int, and unregisterStatusSpi takes an int, so store the returned value to
        /// pass back when unregistering.
        /// </summary>
        int registerStatusSpi(CNativeQuoteStatusSpi pQuoteSpi);
        void unregisterStatusSpi(int quoteHandle);
        List<NativeQuoteChannel> getServer();
        /// <summary>
        /// Servers are added and removed as lists but switched one channel at a time; getServer
        /// returns the list.
        /// </summary>
        void addServer(List<NativeQuoteChannel> costomizeserver);
        void removeServer(List<NativeQuoteChannel> costomizeserver);
        void switchServer(NativeQuoteChannel selectquoteserver);
        /// <summary>
        /// Three overloads, chosen at compile time by the declared type of the callback (deal
        /// lists, time sales, depth); each returns an int, and unregisterSpi takes a single int for
        /// all three kinds.
        /// </summary>
        int registerSpi(CNativeDealListsSpi passivityCallBackDealLists);
        int registerSpi(CNativeTimeSalesSpi passivityCallBackTimeSales);
        int registerSpi(CNativeDepthSpi passivityCallBackKDepth);
        /// <summary>
        /// Each unsubscribe call takes the same parameters as its subscribe call: a caller-supplied
        /// request id and a list of codes.
        /// </summary>
        void subscribeQuote(int requestId, List<NativeCodeID> ids);
        void unsubscribeQuote(int requestId, List<NativeCodeID> ids);
        void subscribeSnapshot(int requestId, List<NativeCodeID> ids);
        void unsubscribeSnapshot(int requestId, List<NativeCodeID> ids);
        void setHistoryPeriod(int requestId, bool isHistory, int offset, NativeDatePeriod period);
        /// <summary>
        /// Time-sales and deal-list streams take an int handle with a request object to subscribe,
        /// and only the handle to unsubscribe.
        /// </summary>
        void subscribeTimeSales(int timeSalesHandle, NativeTimeSalesReq timeSalesReq);
        void unsubscribeTimeSales(int timeSalesHandle);
        void subscribeDealLists(int quoteHandle, NativeMDQuery mdq);
        void unsubscribeDealLists(int quoteHandle);
        void unregisterSpi(int TKHandle);
    }
    #endregion

    #region TradeCenter
    public interface ITradeCenterClr
    {
        void release();
        void SetTradeDataCallback(ITradeDataCallbackClr pCallback);
        /// <summary>
        /// The status comes back as a CallResult and the rate through out, so check the result
        /// before reading the rate.
        /// </summary>
        CallResult GetCommissionRate(NativeTradeAccountID tradeAccount, NativeCodeID codeId, out NativeCommissionRate rate);
        /// <summary>
        /// These three report success as a bool rather than a CallResult, with the response object
        /// through out.
        /// </summary>
        bool GetCreditInfos(NativeTradeAccountID tradeAccount, out NativeCreditInfoRsp cis);
        bool GetMarginTargets(NativeTradeAccountID tradeAccount, List<NativeCodeID> codeIDList, out NativeMarginTargetRsp mts);
        bool GetFinancingTargets(NativeTradeAccountID tradeAccount, List<NativeCodeID> codeIDList, out NativeFinancingTargetRsp fts);
        void RefreshAccountChannelCache();
        void RefreshTradeAccountFromServer();
        /// <summary>
        /// Both account-list calls have the same signature, so only the method chosen tells the two
        /// lists apart.
        /// </summary>
        CallResult GetAuthenAccountList(out List<TradeUser> tradeAccList);
        CallResult GetAccountList(out List<TradeUser> tradeAccList);
        /// <summary>
        /// Login takes full TradeUserLogin records, while Logout takes only NativeInterLoginId
        /// values.
        /// </summary>
        CallResult Login(List<TradeUserLogin> users);
        CallResult Logout(List<NativeInterLoginId> users);
        CallResult CheckLogin(TradeUserLogin user, out NativeInvestorRsp investor);
        CallResult ChangePassword(NativeInterLoginId userId, TradeChannel channel, string oldPasswd, string newPasswd, string pin);
        /// <summary>
        /// Three overloads: a batch with an ImplementRule, a batch without one, and a single order.
        /// </summary>
        CallResult ReqPlaceOrder(List<FutureBiz.PlaceOrder> orders, FutureBiz.ImplementRule implementRule);
        CallResult ReqPlaceOrder(List<FutureBiz.PlaceOrder> orders);
        CallResult ReqPlaceOrder(FutureBiz.PlaceOrder order);
        CallResult ReqCancelOrder(FutureBiz.CancelOrder cancelOrder);
        CallResult ReqCrashReturn(FutureBiz.PlaceCrashReturn placeCrashReturn);
        CallResult ReqSecurityReturn(FutureBiz.PlaceSecurityReturn placeSecurityReturn);
        CallResult ReqBankAccountName(NativeTradeAccountID tradeAccount, FutureBiz.BankCardClr _bankField);
        CallResult ReqAllBankAccount(NativeTradeAccountID tradeAccount);
        CallResult ReqFromBankToFutureByFuture(NativeTradeAccountID tradeAccount, FutureBiz.TransferFieldClr _transfer);
        CallResult ReqFromFutureToBankByFuture(NativeTradeAccountID tradeAccount, FutureBiz.TransferFieldClr _transfer);
        CallResult ReqQryTransferSerial(NativeTradeAccountID tradeAccount, FutureBiz.TransferSerialFieldClr _transferField);
        CallResult ReqQueryBankBalanceByFuture(NativeTradeAccountID tradeAccount, FutureBiz.NotifyQueryAccountFieldClr _BankBalance);
        CallResult ReqQryCFMMCTradingAccountToken(NativeTradeAccountID userId);
        CallResult GetQryMargin(NativeTradeAccountID userId, NativeCodeID codeId, out NativeMarginRate data);
        /// <summary>
        /// Returns the state directly, not a CallResult, so no failure code comes with it.
        /// </summary>
        NativeAccountStatus Status(NativeTradeAccountID userId);
        int GetAccountIndex(String accountId, String comdId);
        CallResult GetSourcePosition(NativeTradeAccountID tradeAccount, NativeCodeID codeId, out List<FutureBiz.NativeSourcePosition> positionList);
        CallResult Import(List<NativeTradingData> importDatas);
        CallResult GetImportDay(string userCode, out List<int> importDayList);
        CallResult GetTradingDataInfo(NativeTradingDataReq req, out List<NativeTradingDataInfo> infos);
        CallResult GetReportTradingDataInfo(NativeTradingDataReq req, out List<NativeTradingDataInfo> infos);
        CallResult GetTradingData(NativeTradingDataReq req, out List<NativeTradingData> datas);
        /// <summary>
        /// The setter takes a list of NativeTradeForbidList, while GetTradeForbid returns one
        /// NativeTradeForbid, so the two sides use different types.
        /// </summary>
        void SetTradeForbid(List<NativeTradeForbidList> forbidOrderInfos);
        NativeTradeForbid GetTradeForbid();
    }
    #endregion

    #region TradeDataCallback
    public interface ITradeDataCallbackClr
    {
        /// <summary>
        /// Connection, login and logout events identify the account by NativeInterLoginId, while
        /// OnAddTradeAccount and OnDelTradeAccount use NativeTradeAccountID.
        /// </summary>
        void OnConnected(NativeInterLoginId uniTradeAccId);

        void OnDisconnected(NativeInterLoginId uniTradeAccId, String reason);

        void OnPassiveDisconnected(NativeInterLoginId uniTradeAccId, String reason);

        void OnUserLogin(NativeInterLoginId tradeAccountIndex, RspResult rspRsult);

        void OnUserDetailStatus(NativeInterLoginId tradeAccountIndex, NativeAccountStatus accountStatus);

        void OnAddTradeAccount(NativeTradeAccountID tradeAccount);

        void OnDelTradeAccount(NativeTradeAccountID tradeAccout);

        void OnUserLogout(NativeInterLoginId tradeAccId, RspResult rspRsult);

        void OnAddAccount(Capital accInfo);
        void OnDelAccount(NativeInterLoginId tradeAccId);
        /*增加OnDelAccount的传Capital的接口是因为登录会重复订阅资金账户，这时用InterLoginId无法找到并保证移除原来的Proxy<Capital>对象,只能用Capital移除*/
        void OnDelAccount(Capital capital);

        /// <summary>
        /// Orders, trades and positions each come as single adds, batch adds and single deletes, so
        /// a receiver that mirrors them must handle both add forms.
        /// </summary>
        void OnAddOrder(FutureBiz.Order order);

        void OnAddOrderBatch(List<FutureBiz.Order> orderList);

        void OnDelOrder(FutureBiz.Order order);

        void OnAddTrade(FutureBiz.Trade trade);

        void OnAddTradeBatch(List<FutureBiz.Trade> tradeList);

        void OnDelTrade(FutureBiz.Trade trade);

        void OnAddPositionsize(FutureBiz.PositionSizeRecord ps);

        void OnAddPositionsizes(List<FutureBiz.PositionSizeRecord> psList);

        void OnDelPositionsize(FutureBiz.PositionSizeRecord ps);

        //修改交易密码返回
        void OnChangePassword(NativeInterLoginId uniTradeAccId, RspResult rspResult);

        //下单返回错误
        void OnRspInsertOrder(FutureBiz.PlaceOrder placeOrder, RspResult rspResult);

        //撤单返回错误
        void OnRspCancelOrder(FutureBiz.CancelOrderRsp cancelOrder, RspResult rspRsult);

        void OnRspError(NativeInterLoginId uniTradeAccId, RspResult error);

        void OnRspQryAccountregister(FutureBiz.AccountregisterFieldClr rsp);
        void OnRspBankCard(FutureBiz.BankCardClr error);
        /// <summary>
        /// Both transfer directions and the bank-balance query answer with an RspResult only, with
        /// no payload.
        /// </summary>
        void OnRspFromFutureToBankByFuture(RspResult error);
        void OnRspFromBankToFutureByFuture(RspResult error);
        void OnRspQryTransferSerial(FutureBiz.NotifyTransferSerialFieldClr rsp);
        void OnRspQueryBankBalanceByFuture(RspResult error);
        /// <summary>
        /// The token response carries both a payload and an RspResult.
        /// </summary>
        void OnRspCFMMCTradingAccountToken(FutureBiz.NativeCFMMCTradingAccountTokenRsp rsp, RspResult Result);
    }
    #endregion
}
