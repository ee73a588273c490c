using System.Collections.Generic;

namespace torsafen
{
    /// <summary>
    /// Callbacks from the trading simulator; every method receives data pushed from the native
    /// core, so implementations should return quickly and not assume the calling thread.
    /// </summary>
    public interface INativeTradeSimulatorSpi
    {
        //外部使用请保证参数指针或引用不能为空
        void onTradingAccount(Capital capital);
        void onFillUpdate(FutureBiz.Trade trade);
        void onFillSnapshot(List<FutureBiz.Trade> trades);
        void onOrderUpdate(FutureBiz.Order order);
        void onOrderSnapshot(List<FutureBiz.Order> orders);
        void onSettleAccount(List<NativeTradeAccountID> accounts);

        //The progress is 0~100, 100 is the percent of end, other percent is invalid, The continuous report progress maybe over 100 because of threads
        void onExportData(NativeError error, int percent, int requestId);
        void onImportData(NativeError error, int percent, int requestId);

        /// <summary>
        /// Reports a failure on a fill without a percent or request id, so it cannot be matched to
        /// a specific request.
        /// </summary>
        void onRspFillError(NativeError error);
        /*The progress is 0~100, 100 is the percent of end, other percent is invalid, The continuous report progress maybe over 100 because of threads*/
        void onRspSettle(NativeTradeAccountID account, NativeError error, int percent, int requestId);
        /// <summary>
        /// Same progress rule as onRspSettle: only percent 100 marks completion, and threaded
        /// reporting may push it past 100.
        /// </summary>
        void onRspReset(NativeTradeAccountID account, NativeError error, int percent, int requestId);
        /// <summary>
        /// Progress is read as in onRspSettle; treat only 100 as the end of unregistering the
        /// account.
        /// </summary>
        void onRspUnregisterAccount(NativeTradeAccountID account, NativeError error, int percent, int requestId);
    }
}
