// Stand-in for the native engine behind CTradeCenterWrapper (the C++ half of torsafen is not here): the members
// of ITradeCenterClr that called into native code. 
using System;
using System.Collections.Generic;
using torsafen.FutureBiz;

namespace torsafen
{
    internal partial class CTradeCenterWrapper
    {
        public void release()
        {
            throw new NotSupportedException();
        }

        public void SetTradeDataCallback(ITradeDataCallbackClr pCallback)
        {
            throw new NotSupportedException();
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

        public void RefreshAccountChannelCache()
        {
            throw new NotSupportedException();
        }

        public void RefreshTradeAccountFromServer()
        {
            throw new NotSupportedException();
        }

        public CallResult GetAuthenAccountList(out List<TradeUser> tradeAccList)
        {
            throw new NotSupportedException();
        }

        public CallResult GetAccountList(out List<TradeUser> tradeAccList)
        {
            throw new NotSupportedException();
        }

        public CallResult Login(List<TradeUserLogin> users)
        {
            throw new NotSupportedException();
        }

        public CallResult Logout(List<NativeInterLoginId> users)
        {
            throw new NotSupportedException();
        }

        public CallResult CheckLogin(TradeUserLogin user, out NativeInvestorRsp investor)
        {
            throw new NotSupportedException();
        }

        public CallResult ChangePassword(NativeInterLoginId userId, TradeChannel channel, string oldPasswd, string newPasswd, string pin)
        {
            throw new NotSupportedException();
        }

        public CallResult ReqPlaceOrder(List<FutureBiz.PlaceOrder> orders, FutureBiz.ImplementRule implementRule)
        {
            throw new NotSupportedException();
        }

        public CallResult ReqPlaceOrder(List<FutureBiz.PlaceOrder> orders)
        {
            throw new NotSupportedException();
        }

        public CallResult ReqPlaceOrder(FutureBiz.PlaceOrder order)
        {
            throw new NotSupportedException();
        }

        public CallResult ReqCancelOrder(FutureBiz.CancelOrder cancelOrder)
        {
            throw new NotSupportedException();
        }

        public CallResult ReqCrashReturn(FutureBiz.PlaceCrashReturn placeCrashReturn)
        {
            throw new NotSupportedException();
        }

        public CallResult ReqSecurityReturn(FutureBiz.PlaceSecurityReturn placeSecurityReturn)
        {
            throw new NotSupportedException();
        }

        public CallResult ReqBankAccountName(NativeTradeAccountID tradeAccount, FutureBiz.BankCardClr _bankField)
        {
            throw new NotSupportedException();
        }

        public CallResult ReqAllBankAccount(NativeTradeAccountID tradeAccount)
        {
            throw new NotSupportedException();
        }

        public CallResult ReqFromBankToFutureByFuture(NativeTradeAccountID tradeAccount, FutureBiz.TransferFieldClr _transfer)
        {
            throw new NotSupportedException();
        }

        public CallResult ReqFromFutureToBankByFuture(NativeTradeAccountID tradeAccount, FutureBiz.TransferFieldClr _transfer)
        {
            throw new NotSupportedException();
        }

        public CallResult ReqQryTransferSerial(NativeTradeAccountID tradeAccount, FutureBiz.TransferSerialFieldClr _transferField)
        {
            throw new NotSupportedException();
        }

        public CallResult ReqQueryBankBalanceByFuture(NativeTradeAccountID tradeAccount, FutureBiz.NotifyQueryAccountFieldClr _BankBalance)
        {
            throw new NotSupportedException();
        }

        public CallResult ReqQryCFMMCTradingAccountToken(NativeTradeAccountID userId)
        {
            throw new NotSupportedException();
        }

        public CallResult GetQryMargin(NativeTradeAccountID userId, NativeCodeID codeId, out NativeMarginRate data)
        {
            throw new NotSupportedException();
        }

        public NativeAccountStatus Status(NativeTradeAccountID userId)
        {
            throw new NotSupportedException();
        }

        public int GetAccountIndex(String accountId, String comdId)
        {
            throw new NotSupportedException();
        }

        public CallResult GetSourcePosition(NativeTradeAccountID tradeAccount, NativeCodeID codeId, out List<FutureBiz.NativeSourcePosition> positionList)
        {
            throw new NotSupportedException();
        }

        public CallResult Import(List<NativeTradingData> importDatas)
        {
            throw new NotSupportedException();
        }

        public CallResult GetImportDay(string userCode, out List<int> importDayList)
        {
            throw new NotSupportedException();
        }

        public CallResult GetTradingDataInfo(NativeTradingDataReq req, out List<NativeTradingDataInfo> infos)
        {
            throw new NotSupportedException();
        }

        public CallResult GetReportTradingDataInfo(NativeTradingDataReq req, out List<NativeTradingDataInfo> infos)
        {
            throw new NotSupportedException();
        }

        public CallResult GetTradingData(NativeTradingDataReq req, out List<NativeTradingData> datas)
        {
            throw new NotSupportedException();
        }

        public void SetTradeForbid(List<NativeTradeForbidList> forbidOrderInfos)
        {
            throw new NotSupportedException();
        }

        public NativeTradeForbid GetTradeForbid()
        {
            throw new NotSupportedException();
        }
    }
}
