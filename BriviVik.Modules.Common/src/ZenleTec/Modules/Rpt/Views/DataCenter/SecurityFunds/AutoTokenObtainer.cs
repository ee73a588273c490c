/*
 * Requests a trading-account token for one account and turns the event-driven reply into a Task.
 * GetResultAsync sends the request synchronously, subscribes to the data center's token event and
 * returns a task. The task completes when a response for this account arrives, faults on a nonzero
 * error code, or is cancelled after eight seconds or when the caller's token fires. The response
 * handler and the cancellation callback both unsubscribe from the event, and Dispose unsubscribes
 * again and disposes the timeout source. The exception types below carry the account that a
 * failure concerns.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BriviVik.Modules.Services.Futures;
using CyvaNix.Log;

namespace ZenleTec.Modules.Rpt.Views.DataCenter.SecurityFunds
{
    using torsafen;
    using torsafen.FutureBiz;

    /// <summary>
    /// 自动获取指定账户的token
    /// </summary>
    class AutoTokenObtainer : IDisposable
    {
        readonly NativeTradeAccountID account;
        readonly DataManager dm;
        readonly ITradeCenterClr clr;
        readonly BriviVik.Modules.Services.DataCenter dc;
        /// <summary>
        /// Replaced on each GetResultAsync call, and the event handler completes whichever instance
        /// is current.
        /// </summary>
        TaskCompletionSource<NativeCFMMCTradingAccountTokenRsp> tcs;
        CancellationTokenSource selfTimeoutCts;
        /// <summary>
        /// 创建获取指定账户指定国期中心的token
        /// </summary>
        /// <param name="account">交易账户</param>
        public AutoTokenObtainer(NativeTradeAccountID account)
        {
            this.account = account;
            this.dm = DataManager.Instance;
            this.clr = dm.TradeCenterClr;
            this.dc = dm.DataCenter;
        }
        /// <summary>
        /// 获取结果
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        /// <exception cref="UnloginException">未登录时</exception>
        public Task<NativeCFMMCTradingAccountTokenRsp> GetResultAsync(CancellationToken token)
        {
            // A failed request surfaces as UnloginException thrown directly from this call, not
            // through the returned task.
            var r = clr.ReqQryCFMMCTradingAccountToken(account);
            if (!r.Succcess)
            {
                throw new UnloginException(account, $"ReqQryCFMMCTradingAccountToken方法 同步调用返回：{r.errMsg} {account.tradeId}");
            }
            Listen();
            tcs = new TaskCompletionSource<NativeCFMMCTradingAccountTokenRsp>();
            // Linking the timeout source with the caller's token makes either one run the same
            // cancellation callback.
            selfTimeoutCts = new CancellationTokenSource(Timeout);
            var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(selfTimeoutCts.Token, token);
            // If the caller's token is already cancelled, this callback runs at once and the task
            // is returned already cancelled. The same timeout warning is logged whichever token
            // triggered it.
            linkedCts.Token.Register(() =>
            {
                StopListen();
                CyvaNix.Log.Logger.Warn($"尝试获取交易账户 {account.tradeId} 的token时超时");
                tcs.TrySetCanceled();
            });
            return tcs.Task;
        }
        /// <summary>
        /// A response for another account is passed over.
        /// Only the first outcome sticks, because all three TrySet calls are no-ops after any of
        /// them has run. An errCode of 0 counts as success. Any other value fails the task with
        /// UnableObtainTokenException.
        /// </summary>
        private void TokenEventPasser_RspCFMMCTradingAccountTokenArrived(NativeCFMMCTradingAccountTokenRsp rsp, RspResult result)
        {
            if (!account.Equals(rsp.tradeAcc))
            {
                return;
            }
            // Disposing the timeout source stops its timer, so the eight-second cancellation
            // cannot fire after a reply has arrived.
            selfTimeoutCts.Dispose();
            if (result.errCode == 0)
            {
                tcs.TrySetResult(rsp);
            }
            else
            {
                tcs.TrySetException(new UnableObtainTokenException(account, $"无法获取指定账户{account.tradeId}的保监中心token"));
            }
            StopListen();
        }
        /// <summary>
        /// 开始监听
        /// </summary>
        private void Listen()
        {
            dc.TokenEventPasser.RspCFMMCTradingAccountTokenArrived += TokenEventPasser_RspCFMMCTradingAccountTokenArrived;
        }
        /// <summary>
        /// 停止监听
        /// </summary>
        private void StopListen()
        {
            dc.TokenEventPasser.RspCFMMCTradingAccountTokenArrived -= TokenEventPasser_RspCFMMCTradingAccountTokenArrived;
        }
        /// <summary>
        /// Counted from the moment GetResultAsync creates the timeout source.
        /// </summary>
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(8);

        /// <summary>
        /// The null check lets this run before any GetResultAsync call. Disposing an already
        /// disposed CancellationTokenSource has no effect.
        /// </summary>
        public void Dispose()
        {
            StopListen();
            selfTimeoutCts?.Dispose();
        }
    }
    /// <summary>
    /// 获取账户的token异常
    /// </summary>
    public abstract class TokenObtainException : Exception
    {
        /// <summary>
        /// Both subclasses pass their account here, so a handler that catches this base type can
        /// read Account whichever failure occurred.
        /// </summary>
        public TokenObtainException(NativeTradeAccountID account, string message) : base(message)
        {
            Account = account;
        }
        /// <summary>
        /// 指定的交易账户
        /// </summary>
        public NativeTradeAccountID Account { get; }
    }
    /// <summary>
    /// 未登录指定账户的异常
    /// </summary>
    public class UnloginException : TokenObtainException
    {
        /// <summary>
        /// Thrown by GetResultAsync when the synchronous token request reports failure.
        /// </summary>
        public UnloginException(NativeTradeAccountID account, string message) : base(account, message)
        {
        }
    }
    /// <summary>
    /// 无法获取指定账户的保监中心的token
    /// </summary>
    public class UnableObtainTokenException : TokenObtainException
    {
        /// <summary>
        /// Set on the task when the token response carries a nonzero error code.
        /// </summary>
        public UnableObtainTokenException(NativeTradeAccountID account, string message) : base(account, message)
        {
        }
    }
}
