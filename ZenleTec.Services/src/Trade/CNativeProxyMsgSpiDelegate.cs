/*
 * Groups the callback slots that native proxy responses are delivered through. There is one
 * delegate type per kind of payload and one settable property per event, so a consumer assigns
 * handlers before responses arrive. The all-orders and unfilled-orders properties share one
 * delegate type, so a single handler method can serve both.
 */
using ZenleTec.Services.Model.AccountRecord;
using ZenleTec.Services.Model.TradeAccount;
using torsafen;

namespace ZenleTec.Services.Trade
{
    /// <summary>
    /// nativeproxy委派事件
    /// </summary>
    public class CNativeProxyMsgSpiDelegate
    {
        public delegate void RspAccountOrderRecordDataDelegate(AccountOrderRecordModel data);

        public delegate void RspAccountPositionDataDelegate(AccountPositionModel data);

        public delegate void RspAccountSummaryDataDelegate(AccountSummaryModel data);

        public delegate void RspAccountTradedRecordDataDelegate(AccountTradedRecordModel data);

        /// <summary>
        /// Unlike the data delegates, the error and status delegates take the account ID as a
        /// separate argument rather than inside a model.
        /// </summary>
        public delegate void RspMsgDelegate(TradingAccountID accountID, string ErrorMsg, int ErrorNo);

        public delegate void RspStatusDelegate(TradingAccountID accountID, NativeAccountStatusInfo status);

        /// <summary>
        /// 帐号状态
        /// </summary>
        public RspStatusDelegate OnRspStatus { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public RspMsgDelegate OnRspError { get; set; }

        /// <summary>
        /// 帐号摘要状态
        /// </summary>
        public RspAccountSummaryDataDelegate OnAccountSummaryData { get; set; }

        /// <summary>
        /// 委托持仓
        /// </summary>
        public RspAccountPositionDataDelegate OnAccountPositionData { get; set; }

        /// <summary>
        /// 委托单数据
        /// </summary>
        public RspAccountOrderRecordDataDelegate OnAccountOrderRecordData { get; set; }

        /// <summary>
        /// 未成交委托单数据
        /// </summary>
        public RspAccountOrderRecordDataDelegate OnAccountUnOrderRecordData { get; set; }

        /// <summary>
        /// 成交委托单数据
        /// </summary>
        public RspAccountTradedRecordDataDelegate OnAccountTradedRecordData { get; set; }
    }
}
