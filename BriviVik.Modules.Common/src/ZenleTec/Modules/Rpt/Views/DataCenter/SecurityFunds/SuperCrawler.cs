/*
 * Drives one account's download session: it makes sure the account is logged in, works out which
 * trade dates still need data, then runs the crawler over them while sending progress and errors
 * to the UI. The expected order is LoginAsync, then EnsureDownloadDatesAsync, then StartAsync,
 * because StartAsync reads downloadDates and only EnsureDownloadDatesAsync fills it. One
 * UserContext instance is created and given to CrawlerManager, and the login paths update that
 * instance in place with Copy. Cancelling the token stops a running crawler, and Dispose detaches
 * the error handler before disposing the manager.
 */
namespace ZenleTec.Modules.Rpt.Views.DataCenter.SecurityFunds
{
    using DevExpress.XtraEditors;
    using System;
    using System.Linq;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using System.Windows.Forms.Controls;
    using BriviVik.Common;
    using BriviVik.Common.Interface;
    using BriviVik.Modules.Common;
    using BriviVik.Modules.Common.DataCenter.TradeData;
    using BriviVik.Modules.Services.Futures;
    using CyvaNix.Common;
    using Log = CyvaNix.Log;

    public class SuperCrawler : IDisposable
    {
        internal enum DownloadType
        {
            Append,
            Override,
        }

        private readonly Control control;
        private readonly CookieStorage cookieStorage;
        private readonly CancellationToken token;

        private readonly DateTime begin;
        private readonly DateTime end;
        private DateTime[] downloadDates;

        public SuperCrawler(Control control, IProgressControl progressControl, Account superAccount, CookieStorage cookieStorage, DateTime begin, DateTime end, CancellationToken token)
        {
            this.SuperAccount = superAccount;
            this.TargetTradeId = SuperAccount.PureTradeId;
            this.cookieStorage = cookieStorage;
            this.UserContext = new UserContext { Account = this.TargetTradeId, };
            // A cookie saved by an earlier session is reused, so TestTokenAsync can succeed
            // without a new login.
            if (cookieStorage.TryGet(this.TargetTradeId, out var cookie))
            {
                this.UserContext.Cookie = cookie;
            }

            // The manager is built on this UserContext instance, which the login paths later
            // overwrite in place through Copy instead of replacing it.
            this.CrawlerManager = new CrawlerManager(this.UserContext);
            this.CrawlerManager.ErrorOccured += this.CrawlerManager_ErrorOccured;
            this.control = control;
            this.ProgressControl = progressControl;
            this.token = token;
            // On cancellation the registered lambda starts StopAsync, which only stops the manager
            // if it is working.
            token.Register(async () => { await this.StopAsync(); });
            // Only the date parts are kept, so any time of day on begin and end is ignored.
            this.begin = begin.Date;
            this.end = end.Date;
        }

        public Account SuperAccount { get; }

        public bool HasLocalAccount => this.SuperAccount.HasLocalAccount;

        public IProgressControl ProgressControl { get; }

        public string TargetTradeId { get; }

        public UserContext UserContext { get; }

        /// <summary>
        /// Can differ from TargetTradeId after a manual login into another account, because
        /// UserLogin_Succeed copies the account that actually logged in.
        /// </summary>
        public string LoginedTradeId => this.UserContext.Account;

        public CrawlerManager CrawlerManager { get; }

        private async Task<TryLoginStatus> TestTokenAsync()
        {
            this.ProgressControl.ApplyWithLog("验证用户 " + this.TargetTradeId + " 登录状态中...");
            // The check gets five seconds, and the linked source also ends it when the session
            // token is cancelled.
            var timeoutCts = new CancellationTokenSource(TimeSpan.FromSeconds(5));
            var cts = CancellationTokenSource.CreateLinkedTokenSource(timeoutCts.Token, this.token);
            try
            {
                if (!await this.CrawlerManager.CheckUserTokenValidationAsync(cts.Token))
                {
                    Log.Logger.Info(this.TargetTradeId + " 登录凭证过期或不存在");
                    return TryLoginStatus.No;
                }

                Log.Logger.Info(this.TargetTradeId + " 登录凭证有效");
                return TryLoginStatus.Already;
            }
            catch (Exception) when (timeoutCts.IsCancellationRequested)
            {
                // The filter returns Timeout only when the five-second source fired; a session
                // cancellation with no timeout, or any other error, propagates to the caller.
                Log.Logger.Info(this.TargetTradeId + " 获取登录凭证超时");
                return TryLoginStatus.Timeout;
            }
        }

        public async Task<bool> LoginAsync()
        {
            var status = await this.TestTokenAsync();
            // Both No and Timeout fall through to a fresh login.
            if (status == TryLoginStatus.Already)
            {
                return true;
            }
            
            this.ProgressControl.ApplyWithLog(0, "用户 " + this.TargetTradeId + " 登录中...");
            // Automatic login is tried first, and the manual browser dialog opens only when it
            // returns false. CreateCrawler runs only after a new login, not when the stored cookie
            // was already valid.
            if (await this.CtpAutoLoginAsync() || this.ManualLoginCore())
            {
                this.CrawlerManager.CreateCrawler();
                return true;
            }

            return false;
        }

        private async Task<bool> CtpAutoLoginAsync()
        {
            // Automatic login needs a linked local trading account; without one, LoginAsync goes
            // on to manual login.
            if (!this.HasLocalAccount)
            {
                return false;
            }

            Cookie cookie;
            try
            {
                var obtainer = new AutoTokenObtainer(this.SuperAccount.LocalAccount.Id);
                // A token is obtained for the local account and exchanged for a cookie, and a null
                // cookie counts as failure.
                cookie = await Crawler.GetCookieFromCtpTokenAsync(await obtainer.GetResultAsync(this.token), this.token);
                if (cookie == null)
                {
                    return false;
                }

                // The new cookie is copied into the shared context and saved in cookieStorage so
                // later sessions can reuse it.
                this.UserContext.Copy(new UserContext { Cookie = cookie, Account = this.TargetTradeId, });
                this.cookieStorage.AddOrUpdate(this.TargetTradeId, cookie);
                return true;
            }
            catch (TaskCanceledException) when (!this.token.IsCancellationRequested)
            {
                // Cancellation is treated as a timeout only when the session token itself was not
                // cancelled; a real cancellation propagates.
                Log.Logger.Info("ctp获取token超时");
                return false;
            }
            catch (UnloginException e)
            {
                Log.Logger.Info(e.Message);
                // When the dialog returns false, this method returns false and LoginAsync goes on
                // to the manual browser login.
                if (!this.control.Confirm2KeyY("登录方式", "发现未登录CTP实盘交易账号：" + this.TargetTradeId + " ，请先选择登录方式", "登录交易账户", "登录保监中心"))
                {
                    return false;
                }

                FormHelper.ShowForm(ModuleItemConstant.TradeLogin, this.control.FindForm(), true);

                // After the trade login form is shown, the query is aborted with an exception that
                // wraps OperationCanceledException, so the user has to run it again after logging
                // in.
                throw new ApplicationException("登录后请重新查询", new OperationCanceledException("用户选择登录交易账户，取消查询"));
            }
            catch (UnableObtainTokenException e)
            {
                Log.Logger.Info(e.Message);
                return false;
            }
        }

        private bool ManualLoginCore()
        {
            Log.Logger.Info("打开保证金监控中心登录窗口");
            var loginResult = false;
            // The browser dialog is shown through control.TryInvoke. loginResult is captured by
            // the local UserLogin_Succeed handler and stays false unless that handler ran.
            this.control.TryInvoke(new Action(() =>
            {
                var browser = new BrowserUC("待登录账号 " + this.TargetTradeId);
                browser.UserLoginSucceed += UserLogin_Succeed;
                browser.ShowDialog("登录");
                browser.UserLoginSucceed -= UserLogin_Succeed;
                browser.Clean();
            }));
            return loginResult;

            void UserLogin_Succeed(object o, UserContext item)
            {
                this.UserContext.Copy(item);
                // The cookie is stored under the account that actually logged in, which may differ
                // from the target; a mismatch only raises a warning and still counts as success.
                this.cookieStorage.AddOrUpdate(item.Account, item.Cookie);
                if (item.Account != this.TargetTradeId)
                {
                    ClientMessage.Warn(
                            "保监中心",
                        torsafen.ENotifyMsgType.G_MSG_TRADE_HELPER,
                            "实际登录的账户：" + item.Account + " 与预期账户：" + this.TargetTradeId + " 不符");
                }

                loginResult = true;
            }
        }

        private async Task StopAsync()
        {
            if (this.CrawlerManager.Working)
            {
                await this.CrawlerManager.StopAsync();
            }
        }

        public async Task<bool> EnsureDownloadDatesAsync()
        {
            // Returns false when the calculator yields no date to download in the range.
            this.downloadDates = await new DownloadDatesCalculator(this.TargetTradeId, this.begin, this.end).DoAsync();
            return this.downloadDates.Length != 0;
        }

        public async Task StartAsync()
        {
            // A call made while the manager is already working does nothing.
            if (!this.CrawlerManager.Working)
            {
                var progressHelper = new BriviVik.Base.ProgressHelper();
                // The first delegate subscribes the progress handler and the second unsubscribes
                // it when the using block ends, whether the crawl completes or throws.
                using (DisposeMaker.Make(() => progressHelper.ProgressChanged += ProgressHelper_ProgressChanged, () => progressHelper.ProgressChanged -= ProgressHelper_ProgressChanged))
                {
                    Log.Logger.Info("待下载交易日：" + string.Join("| ", this.downloadDates.Select(x =>
                    {
                        return x.ToDateString();
                    })));
                    await this.CrawlerManager.StartAsync(progressHelper, this.downloadDates);
                }

                void ProgressHelper_ProgressChanged(object sender, double value, TimeSpan leftTime)
                {
                    this.control.TryInvoke(new Action(() =>
                    {
                        // Progress updates are sent to the UI thread, and once progressHelper
                        // reports Finished the bar is completed instead of advanced.
                        if (progressHelper.Finished)
                        {
                            this.ProgressControl.CompleteAdv(this.LoginedTradeId + " 下载");
                        }
                        else
                        {
                            this.ProgressControl.ApplyAdv(this.LoginedTradeId + " 下载", value, leftTime);
                        }
                    }));
                }
            }
        }

        public void Dispose()
        {
            // 出错时，会把dispose报错加进控件中，需要去掉事件
            this.CrawlerManager.ErrorOccured -= this.CrawlerManager_ErrorOccured;
            this.CrawlerManager.Dispose();
        }

        private void CrawlerManager_ErrorOccured(object sender, string e)
        {
            this.control.TryInvoke(new Action(() =>
            {
                // Each error resets progress to zero and logs a message naming the target account.
                this.ProgressControl.ApplyWithLog(0, this.TargetTradeId + " 下载过程出错");
            }));
        }

        internal enum TryLoginStatus
        {
            No,
            Already,
            Timeout,
        }

        /// <summary>
        /// Works out which dates to download by passing the range, the futures trade-date rules and
        /// the days already covered to DateDownloader.
        /// </summary>
        private class DownloadDatesCalculator
        {
            private readonly string tradeId;
            private readonly DateTime beginDate;
            private readonly DateTime endDate;

            public DownloadDatesCalculator(string tradeId, DateTime beginDate, DateTime endDate)
            {
                this.tradeId = tradeId;
                this.beginDate = beginDate;
                this.endDate = endDate;
            }

            public async Task<DateTime[]> DoAsync()
            {
                var days = await this.GetAllDaysAsync();
                var calculator = new DateDownloader(TradeDateValidatorCore.Future, this.tradeId, this.beginDate, this.endDate, days.Item1, days.Item2);

                return calculator.Do();
            }

            private static async Task<System.Collections.Generic.IEnumerable<DateTime>> GetDatesWithDataAsync(string tradeId)
            {
                var result = await Task.Run(() =>
                {
                    var list = new System.Collections.Generic.List<int>();
                    // GetImportDay runs on the thread pool and fills the list with integer day
                    // values, which ToTime turns into dates; a null or empty list gives an empty
                    // sequence.
                    DataManager.Instance.TradeCenterClr.GetImportDay(tradeId, out list);
                    return list;
                });

                if (result == null || result.Count == 0)
                {
                    return System.Linq.Enumerable.Empty<DateTime>();
                }

                return result.Select(x => x.ToTime()).ToArray();
            }

            /// <returns>Item1: skipDay; Item2:successDay</returns>
            private async Task<Tuple<System.Collections.Generic.IEnumerable<DateTime>, System.Collections.Generic.IEnumerable<DateTime>>> GetAllDaysAsync()
            {
                var info = NoDataMemory.GetInfo(this.tradeId);
                // When the no-data record asks for a reset, both lists come back empty, so every
                // known skip day and success day is dropped.
                if (info.NeedReset)
                {
                    return Tuple.Create(
                        System.Linq.Enumerable.Empty<DateTime>(),
                        System.Linq.Enumerable.Empty<DateTime>());
                }

                var succeedDates = new System.Collections.Generic.HashSet<DateTime>(await GetDatesWithDataAsync(this.tradeId));
                var skipDays = info.SkipDates;
                // Item1 is the sorted, de-duplicated union of days with data and remembered skip
                // days, and Item2 is only the days with data. For example, data on the 2nd and 3rd
                // plus skips on the 3rd and 5th give Item1 = 2, 3, 5 and Item2 = 2, 3.
                var result = succeedDates.Concat(skipDays).Distinct().OrderBy(x => x).ToArray();
                // If neither source has any day, the result is the same pair of empty lists as the
                // reset case.
                if (result.Length == 0)
                {
                    return Tuple.Create(
                        System.Linq.Enumerable.Empty<DateTime>(),
                        System.Linq.Enumerable.Empty<DateTime>());
                }

                return Tuple.Create(result.AsEnumerable(), succeedDates.AsEnumerable());
            }
        }
    }
}
