/*
 * Downloads a futures account's daily statement spreadsheets from the margin monitoring site,
 * using a session cookie captured from an embedded browser or obtained by posting a CTP token. The
 * static helpers inspect browser requests and responses for the login cookie, the account number
 * and the user name, which feed the UserContext that the constructor turns into a cookie-bearing
 * HttpClient. DownloadAsync then fetches the non-trading-day list and, for each requested date,
 * posts the date with SetParameter before downloading the Excel file. Each date ends in exactly
 * one FileDownloaded event, and dates without data are recorded in NoDataMemory, which is written
 * out even when the run fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using MB;
using MiniBlinkPinvoke;
using BriviVik.Base;
using BriviVik.Common;
using BriviVik.Modules.Common.Properties;
using Resources = BriviVik.Modules.Common.Properties.Resources;
using CyvaNix.Common;
namespace ZenleTec.Modules.Rpt.Views.DataCenter.SecurityFunds
{
    /// <summary>
    /// Owns one HttpClient at a time; it is replaced on construction and whenever a running
    /// download is cancelled, and disposed by Dispose.
    /// </summary>
    internal class Crawler : IDisposable
    {
        /// <summary>
        /// Root address; the relative paths below, with or without a leading slash, resolve against
        /// it because BaseAddress has no path part.
        /// </summary>
        public const string Home = "https://investorservice.cfmmc.com";
        public static readonly Uri BaseAddress = new Uri(Home);
        /// <summary>
        /// Supplies the session cookie, the account used for NoDataMemory, and the name used to
        /// spot the "no investor" page in SetParameter.
        /// </summary>
        private readonly UserContext userContext;
        /// <summary>
        /// Collects dates known to have no data (non-trading days, empty statements) and persists
        /// them in the finally block of DownloadAsync.
        /// </summary>
        private readonly NoDataMemory noDataMemory;
        /// <summary>
        /// Null until a UserContext with a cookie is seen, because CreateNewClient returns early
        /// without one.
        /// </summary>
        private HttpClient _client;
 

        /// <summary>
        /// 日期地址字符串格式，填充datetime
        /// </summary>
        private static readonly string GetDisabledDateUrlFormat = "/script/tradeDateList.js?t={0}";

        /// <summary>
        /// Login do地址字符串
        /// </summary>
        private const string LoginDo = "login.do";

        /// <summary>
        /// 设置日期的地址
        /// </summary>
        private const string SetTimeUrl = "/customer/setParameter.do";

        /// <summary>
        /// 获取Excel内容的地址
        /// </summary>
        private const string GetExcelUrl = "/customer/setupViewCustomerDetailFromCompanyWithExcel.do";

        /// <summary>
        /// 后端返回的Cookie的key
        /// </summary>
        private const string SetCookieHeader = "Set-Cookie";

        /// <summary>
        /// 设置cookie的返回值key
        /// </summary>
        private const string SetCookieReturnHeadKey = "JSESSIONID";

        /// <summary>
        /// 先setTime之后下载内容的地址
        /// </summary>
        private const string DayDoUrl = "/customer/setupViewCustomerDetailFromCompanyAuto.do";

        /// <summary>
        /// 交易日期的post的日期key
        /// </summary>
        private const string TradeDateKey = "tradeDate";

        /// <summary>
        /// 交易日期的post的模式key
        /// </summary>
        private const string ByTypeKey = "byType";

        private const string ByTypeValue = "trade";

        private const string ByTypeDateValue = "date";

        /// <summary>
        /// Post数据中保监中心始终返回的固定值
        /// </summary>
        private const string showSaveCookiesKey = "showSaveCookies";

        /// <summary>
        /// 返回的用户ID
        /// </summary>
        private const string userIDKey = "userID";

        /// <summary>
        /// 用户密码
        /// </summary>
        private const string passwordKey = "password";

        /// <summary>
        /// 验证码
        /// </summary>
        private const string vericodeKey = "vericode";

        /// <summary>
        /// 获取错误信息窗口地址 填充datetime对应的毫秒数
        /// </summary>
        private const string GetPopWinDoUrlFormat = "/customer/getPopWins.do?timetick={0}";
        private const int MaxSucceedTestContentLength = 10000;

        /// <summary>
        /// Group 1 captures the first word-character run that follows the internal fund account
        /// label cell and the next tag, skipping whitespace and &amp;nbsp; padding.
        /// </summary>
        private static readonly Regex AccountParser = new Regex("客户期货期权内部资金账户[\\W*&nbsp;]+</TD>\\W*<.*>[\\W*&nbsp;]+(\\w+)", RegexOptions.Compiled);
        private static readonly string NoDataKeyFormat = "系统中无投资者{0}";
        private bool disposed;
        /// <summary>
        /// Group 1 captures the previous-day balance and group 2 the client equity, each as a run
        /// of word characters, commas and dots; the match ignores case because the second label
        /// cell closes with a lowercase tag.
        /// </summary>
        private static readonly Regex CapitalParser = new Regex("上日结存[\\W*&nbsp;]+</TD>\\W*<.*>[\\W*&nbsp;]+([\\w+\\,\\.]+)[\\w\\W]+客户权益[\\W*&nbsp;]+</td>\\W*<.*>[\\W*&nbsp;]+([\\w+\\,\\.]+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// 每次用户登录重新新建一个Client，以免在使用过程中修改Cookie
        /// </summary>
        private void CreateNewClient()
        {
            // Without a cookie no client is built and _client keeps its previous value.
            if (userContext.Cookie == null)
            {
                return;
            }
            // Disposing the old client also aborts any request still in flight on it, which is how
            // the cancellation hook in DownloadAsync stops the current download.
            this._client?.Dispose();
            var handler = CreateHandler();
            this._client = new HttpClient(handler) { BaseAddress = BaseAddress, Timeout = TimeSpan.FromSeconds(20) };
            HttpClientHandler CreateHandler()
            {
                var cookieContainer = new CookieContainer();
                // Binds the cookie to the base address so it is sent on every request made through
                // this client.
                cookieContainer.Add(BaseAddress, userContext.Cookie);
                var clientHandler = new HttpClientHandler { CookieContainer = cookieContainer };
                InitHandler(clientHandler);
                return clientHandler;
            }
        }

        public static void InitHandler(HttpClientHandler handler)
        {
            // Sets the process-wide ServicePointManager protocols, so this affects every
            // connection in the process, not just this handler.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        }
     
        public Crawler(UserContext userContext)
        {
            this.userContext = userContext;
            // NoDataMemory is keyed by account, so each account keeps its own set of skipped
            // dates.
            noDataMemory = new NoDataMemory(userContext.Account);
            CreateNewClient();
        }

        private static bool IsDoUrl(string url, string key)
        {
            // Case-insensitive substring test, so a URL with query text or a different host still
            // matches as long as it contains the path.
            return url.ToLower().Contains(key.ToLower());
        }

        private static bool IsLoginDoUrl(string url)
        {
            return IsDoUrl(url, LoginDo);
        }

        private static Cookie ParseCookie(string raw)
        {
            // Expects a raw Set-Cookie value such as "JSESSIONID=abc; Path=/": cutting at the
            // first ';' gives "JSESSIONID=abc", and splitting at the first '=' gives name
            // "JSESSIONID" and value "abc"; input without ';' or '=' makes Substring throw.
            var positon = raw.IndexOf(";");
            raw = raw.Substring(0, positon);
            positon = raw.IndexOf("=");
            var key = raw.Substring(0, positon);
            var value = raw.Substring(positon + 1);
            return new Cookie(key, value);
        }

        public static bool TryAcquireCookieFromResponse(string url, IntPtr job, out Cookie cookie)
        {
            if (!IsLoginDoUrl(url))
            {
                cookie = null;
                return false;
            }
            // Reads the Set-Cookie header of the browser job's response; only the first name=value
            // pair of that header is kept by ParseCookie.
            var cookieString = MbApi.MarshalPtrToString(BlinkBrowserPInvoke.wkeNetGetHTTPHeaderFieldFromResponse(job, SetCookieHeader));
            if (string.IsNullOrWhiteSpace(cookieString))
            {
                cookie = null;
                return false;
            }
            cookie = ParseCookie(cookieString);
            CyvaNix.Log.Logger.Info("保证金监控中心：用户登录成功");
            return true;
        }

        /// <summary>
        /// The data getter is only invoked for the login or daily statement pages, so response
        /// bodies of other URLs are never read or decoded.
        /// </summary>
        public static bool TryAcquireAccountFromResponse(string url, Func<byte[]> dataGetter, out string account)
        {
            bool IsDataUrl()
            {
                return IsLoginDoUrl(url) || IsDoUrl(url, DayDoUrl);
            }
            if (!IsDataUrl())
            {
                account = null;
                return false;
            }
            var html = Encoding.UTF8.GetString(dataGetter());
            var match = AccountParser.Match(html);
            // Regex.Match returns Match.Empty when nothing matches, so this identity check means
            // the account label was not found in the page.
            if (match == Match.Empty)
            {
                account = string.Empty;
                return false;
            }
            var result = match.Groups[1].Value;
            if (string.IsNullOrWhiteSpace(result))
            {
                account = string.Empty;
                return false;
            }
            // Whitespace around the captured account is trimmed before it is logged and returned.
            account = result.Trim();
            CyvaNix.Log.Logger.Info("提取到资金账户：" + account);
            return true;
        }

        /// <summary>
        /// 获取用户名
        /// </summary>
        /// <param name="job">mb的job</param>
        /// <param name="userName">用户名</param>
        /// <returns></returns>
        public static bool TryGetUserNameFromLoginBody(string url, IntPtr job, out string userName)
        {
            if (!IsLoginDoUrl(url))
            {
                userName = string.Empty;
                return false;
            }
            try
            {
                // Reads the form body the browser posted to login.do; the user ID field is parsed
                // from it as URL-encoded form data.
                var element = MbApi.NetGetPostBody(job);
                if (element.elementSize > 0)
                {
                    var body = MbApi.GetBody(element);
                    if (body.size > 0)
                    {
                        var nvc = HttpUtility.ParseQueryString(MbApi.GetData(body));
                        // If the form has no userID field the indexer yields null, yet the method
                        // still returns true.
                        userName = nvc[userIDKey];
                        return true;
                    }
                }

            }
            catch (System.Exception ex)
            {
                // Any failure while reading the post body is logged and reported as false with an
                // empty user name rather than thrown.
                CyvaNix.Log.Logger.FatalError(ex.ToString());
            }
            userName = string.Empty;
            return false;
        }

        /// <summary>
        /// 获取非交易日
        /// </summary>
        /// <returns>非交易日集合</returns>
        private async Task<IEnumerable<DateTime>> GetDisabledDates(CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            // The current time in milliseconds is appended as a query value so each request has a
            // distinct URL.
            var path = string.Format(GetDisabledDateUrlFormat, NormalCommon.DateTimeToUnixMillTime(DateTime.Now));
            CyvaNix.Log.Logger.Info("非交易日期获取地址：" + path);
            using (var response = await _client.GetAsync(path, token))
            {
                var result = await response.Content.ReadAsStringAsync();
                // The script is expected to hold one bracketed list such as ['d1', 'd2']; the text
                // between the first '[' and the first ']' is split on commas, spaces and quotes,
                // leaving bare date strings that DateTime.Parse turns into midnight values.
                var idx0 = result.IndexOf("[");
                var idx1 = result.IndexOf("]");
                return result.Substring(idx0 + 1, idx1 - idx0 - 1).Split(new[] { ",", " ", "'" }, StringSplitOptions.RemoveEmptyEntries).Select(x => DateTime.Parse(x)).ToArray();
            }
        }


        /// <summary>
        /// 设置网页日期
        /// </summary>
        /// <param name="dateString">日期格式：yyyyMMdd</param>
        /// <returns>日期设置是否有效</returns>
        private async Task<bool> SetParameter(string dateString, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            // Posts the date with byType set to "date" so the server's session switches to that
            // statement day; GetExcelUrl then downloads whichever day was last set, so this call
            // must precede each download.
            var content = new FormUrlEncodedContent(new[] { new KeyValuePair<string, string>(TradeDateKey, dateString), new KeyValuePair<string, string>(ByTypeKey, ByTypeDateValue) });
            using (var reply = await _client.PostAsync(SetTimeUrl, content, token))
            {
                var resultHtml = await reply.Content.ReadAsStringAsync();
                // A page containing the "no investor" text with the user's name means the account
                // has no record for that day.
                var haveNoData = resultHtml.Contains(string.Format(NoDataKeyFormat, userContext.Name));
                if (haveNoData)
                {
                    return false;
                }
                var set = CapitalParser.Match(resultHtml);
                if (set == Match.Empty)
                {
                    CyvaNix.Log.Logger.Warn("未匹配到`上日结存`和`客户权益`字符串，判断该日期`" + dateString + "`没有交易数据，不进行下载");
                    return false;
                }
                var firstString = set.Groups[1].Value;
                var secondString = set.Groups[2].Value;
                // The date counts as having data unless both amounts parse to exactly zero; for
                // example "0.00" and "12.5" returns true, "0" and "0.00" returns false, and an
                // unparsable amount returns true.
                if (string.IsNullOrWhiteSpace(firstString) || string.IsNullOrWhiteSpace(secondString)
                    || !double.TryParse(firstString, out double firstValue) || firstValue != 0d
                    || !double.TryParse(secondString, out double secondValue) || secondValue != 0d)
                {
                    return true;
                }
                //都等于零就是无效数据
                return false;
            }
        }
        /// <summary>
        /// Uses the pop-up window endpoint as a cheap probe; only the headers are awaited, so the
        /// body is never downloaded.
        /// </summary>
        public async Task<bool> TestCookieValidationAsync(CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            var path = string.Format(GetPopWinDoUrlFormat, NormalCommon.DateTimeToUnixMillTime(DateTime.Now));
            using (var reply = await _client.GetAsync(path, HttpCompletionOption.ResponseHeadersRead, token))
            {
                if (!reply.IsSuccessStatusCode)
                {
                    return false;
                }

                // A non-success status or a reply that hands out a new JSESSIONID is treated as
                // the stored cookie no longer being accepted.
                return !TryGetSetCookieHeader(reply, out string unused);
            }
        }

        private void TrySkipWhenNoDataOn(DateTime date)
        {
            noDataMemory.AddSkip(date);
        }

        /// <summary>
        /// 下载Excel
        /// </summary>
        /// <param name="date">日期</param>
        /// <param name="fileStorageManager">文件存储操作</param>
        private async Task<DownItem> DownloadAndSaveExcel(DateTime date, StorageGenerator fileStorageManager, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            CyvaNix.Log.Logger.Info("正在下载 " + date.ToDateString());
            // Read retries the request itself and yields either a failure code or a response whose
            // body has not yet been copied.
            var res = await Read();
            if (!res.Success)
            {
                return res;
            }
            // The response held in DownItem is disposed here once its stream has been written to
            // disk.
            using (var content = res.Content)
            {
                var objectStream = await content.Content.ReadAsStreamAsync();
                CyvaNix.Log.Logger.Info("下载完成 " + date.ToDateString());
                // The storage generator chooses the full target path from a per-date file name,
                // and that path is returned in FilePath.
                var targetPath = fileStorageManager.AddFile(PathCalculator.GetFileName(date));
                using (var streamTo = File.Create(targetPath))
                {
                    await objectStream.CopyToAsync(streamTo);
                }
                res.FilePath = targetPath;
                return res;
            }
            async Task<DownItem> Read()
            {
                // Three attempts with per-attempt limits of 10, 15 and 15 seconds, each below the
                // client's 20 second timeout so the per-attempt limit fires first.
                var timeOutList = new[] { 10d, 15d, 15d };
                for (var i = 0; i < timeOutList.Length; i++)
                {
                    try
                    {
                        var timeOut = timeOutList[i];
                        // The linked source cancels on either the caller's token or the attempt
                        // timeout; the exception filters below use the caller's token to tell the
                        // two apart.
                        using (var timeOutTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(timeOut)))
                        using (var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token, timeOutTokenSource.Token))
                        {
                            var m = await _client.GetAsync(GetExcelUrl, linkedTokenSource.Token);
                            bool IsExcelBody()
                            {
                                var mediaType = m.Content.Headers.ContentType?.MediaType;
                                return !string.IsNullOrWhiteSpace(mediaType) && mediaType.ToLower().EndsWith("excel");
                            }
                            var contentLength = m.Content.Headers.ContentLength;
                            // A declared length of zero means the server has nothing for the date,
                            // so the date is stored as a skip and no retry is made; an unknown
                            // length (null) does not take this branch.
                            if (contentLength == 0L)
                            {
                                CyvaNix.Log.Logger.Info($"下载失败 {date.ToDateString()} 返回 ContentLength = 0，无数据");
                                TrySkipWhenNoDataOn(date);
                                m.Dispose();
                                return new DownItem { ResultCode = DownResult.NoData };
                            }
                            // A body whose media type does not end in "excel" (often an HTML error
                            // page) is turned into an exception so it is retried like a network
                            // error.
                            if (!IsExcelBody())
                            {
                                var formatError = new FormatException($"下载返回错误的Header格式：{m.Headers.ToString()}{Environment.NewLine}{m.Content.Headers.ToString()}");
                                m.Dispose();
                                throw formatError;
                            }
                            // The response is returned undisposed because the caller still has to
                            // read its content.
                            return new DownItem { ResultCode = DownResult.Success, Content = m };
                        };
                    }
                    catch (TaskCanceledException) when (!token.IsCancellationRequested)
                    {
                        // Reached when the attempt timeout fired rather than the caller's token;
                        // on the third attempt this becomes a TimeOut result, otherwise the loop
                        // retries and the message shows the next attempt number (i + 2).
                        if (i == 2)
                        {
                            CyvaNix.Log.Logger.Info($"下载失败 {date.ToDateString()} {Resources.DownloadTimeoutString}");
                            return new DownItem { ResultCode = DownResult.TimeOut };
                        }
                        CyvaNix.Log.Logger.Info($"下载失败 {date.ToDateString()} {string.Format(Resources.DownloadTimeoutTryFormatString, (i + 2))}");
                    }
                    catch (Exception ex) when (!token.IsCancellationRequested)
                    {
                        // Network and format errors retry the same way; caller cancellation
                        // bypasses both filters and propagates.
                        if (i == 2)
                        {
                            CyvaNix.Log.Logger.Info($"下载失败 {date.ToDateString()} {string.Format(Resources.DownloadNetErrorFormatString, ex.Message)}");
                            return new DownItem { ResultCode = DownResult.NetError };
                        }
                        CyvaNix.Log.Logger.Info($"下载失败 {date.ToDateString()} {string.Format(Resources.DownloadNetErrorTryFormatString, (i + 2))}");
                    }
                }
                throw new NotSupportedException("设计上不会走到这一步");
            }
        }

        /// <summary>
        /// 从返回HttpHeader中查找Cookie字段
        /// </summary>
        /// <param name="httpResponse"></param>
        /// <param name="cookie"></param>
        /// <returns></returns>
        private static bool TryGetSetCookieHeader(HttpResponseMessage httpResponse, out string cookie)
        {
            // Only the Set-Cookie entry containing JSESSIONID (compared case-insensitively)
            // counts; other cookies in the reply are ignored.
            if (!httpResponse.Headers.TryGetValues(SetCookieHeader, out IEnumerable<string> cookies))
            {
                cookie = null;
                return false;
            }
            cookie = cookies.Where(x => x.ToLower().Contains(SetCookieReturnHeadKey.ToLower())).FirstOrDefault();
            return cookie != null;
        }

        /// <summary>
        /// 文件下载完成后通知
        /// </summary>
        public event EventHandler<string> FileDownloaded;

        private void RaiseFileDownloaded(string filePath)
        {
            // Copying the delegate first means a subscriber removed on another thread between the
            // check and the call cannot cause a null invocation.
            var fileDownloaded = FileDownloaded;
            if (fileDownloaded != null)
            {
                fileDownloaded(this, filePath);
            }
        }

        /// <summary>
        /// 全部文件下载完成后通知
        /// </summary>
        public event EventHandler AllFileDownloadCompleted;

        private void RaiseAllFileDownloadCompleted()
        {
            var allFileDownloadCompleted = AllFileDownloadCompleted;
            if (allFileDownloadCompleted != null)
            {
                allFileDownloadCompleted(this, EventArgs.Empty);
            }
        }

        internal Task DownloadAsync(IEnumerable<DateTime> dates, ProgressHelper progressHelper, StorageGenerator fileStorageManager, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            // On cancellation the client is rebuilt, which disposes the old one and aborts the
            // request in progress while leaving a fresh client with the same cookie.
            token.Register(() => CreateNewClient());
            return Task.Run(async () =>
            {
                token.ThrowIfCancellationRequested();
                try
                {
                    CyvaNix.Log.Logger.Info("设置日期地址：" + SetTimeUrl);
                    CyvaNix.Log.Logger.Info("文件下载地址：" + GetExcelUrl);
                    // One progress unit per date plus one for fetching the non-trading-day list;
                    // each date adds 1 in total, either at once or as 0.1 after SetParameter and
                    // 0.9 after the download.
                    var fullProgress = dates.Count() + 1;
                    var progressor = new CountProgressor(fullProgress);
                    IEnumerable<DateTime> disabledDates = await GetDisabledDates(token);
                    var disabledDatesHash = new HashSet<DateTime>(disabledDates);

                    void AddDisabledDatesToNoData()
                    {
                        // Only non-trading days up to the latest requested date are recorded;
                        // dates must not be empty because Max throws on an empty sequence.
                        var maxDownloadDate = dates.Max();
                        var validDates = disabledDates.Where(x => x <= maxDownloadDate).ToArray();
                        noDataMemory.AddRangeSkip(validDates);
                    }
                    AddDisabledDatesToNoData();
                    CyvaNix.Log.Logger.Info($"非交易日期清单：{string.Join("| ", disabledDatesHash.Select(x => x.ToDateString()).ToArray())}");
                    var basePayload = 1d;
                    progressHelper.CompletePayload("Crawler", progressor.Trigger(basePayload));
                    void DoProgress(double pay)
                    {
                        progressHelper.CompletePayload("Crawler", pay);
                    }
                    // Counts consecutive timeouts and network errors across dates and aborts the
                    // whole run by throwing once five occur in a row.
                    var netErrorHelper = new ContinousNetErrorTester();
                    foreach (var date in dates)
                    {
                        token.ThrowIfCancellationRequested();
                        // Lookups compare full DateTime values, so the requested dates must be at
                        // midnight to match the parsed non-trading days.
                        if (disabledDatesHash.Contains(date))
                        {
                            DoProgress(progressor.Trigger(basePayload));
                            // An empty path still raises FileDownloaded so listeners receive one
                            // notification per requested date.
                            RaiseFileDownloaded(string.Empty);
                            continue;
                        }
                        var dateString = date.ToDateString();
                        if (!await SetParameter(dateString, token))
                        {
                            CyvaNix.Log.Logger.Info($"日期 {date.ToDateString()} 无数据");
                            TrySkipWhenNoDataOn(date);
                            DoProgress(progressor.Trigger(basePayload));
                            // A date without data proves the site is answering, so it breaks a run
                            // of consecutive network errors.
                            netErrorHelper.Reset();
                            RaiseFileDownloaded(string.Empty);
                            await Task.Delay(200, token);
                            continue;
                        }
                        DoProgress(progressor.Trigger(0.1d));
                        //保监中心防止爬虫可能有短期内连续请求多个日期抓取时的限制
                        await Task.Delay(200, token);
                        // The 200 ms pauses before and after the download space out successive
                        // requests to the site.
                        var res = await DownloadAndSaveExcel(date, fileStorageManager, token);
                        DoProgress(progressor.Trigger(0.9d));
                        // Throws once the error limit is reached; the exception ends the loop,
                        // skips the completion event and still reaches the finally block.
                        netErrorHelper.Trigger(res);
                        RaiseFileDownloaded(res.FilePath);
                        await Task.Delay(200, token);
                    }

                    RaiseAllFileDownloadCompleted();
                }
                finally
                {
                    // Runs on success, cancellation or failure so skips gathered so far are not
                    // lost.
                    noDataMemory.Write();
                }

            }, token);
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            // The flag makes repeated Dispose calls harmless.
            disposed = true;
            this._client?.Dispose();
        }

        /// <summary>
        /// 提交ctp认证令牌获取Cookie
        /// </summary>
        /// <param name="accountToken"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static async Task<Cookie> GetCookieFromCtpTokenAsync(torsafen.FutureBiz.NativeCFMMCTradingAccountTokenRsp accountToken, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            // A separate client with no stored cookie is used because this login is what produces
            // the cookie.
            using (var client = CreateClient())
            {
                var content = new FormUrlEncodedContent(new[] {
                    new KeyValuePair<string,string>(CompanyIdKey,accountToken.participantID),
                    new KeyValuePair<string,string>(KeyIdKey,accountToken.keyID.ToString()),
                    new KeyValuePair<string,string>(UserIdKey,accountToken.accountID),
                    new KeyValuePair<string,string>(PasswordKey,accountToken.token),
                    new KeyValuePair<string,string>(CompanyInfoKey,"nortetia"),
                    new KeyValuePair<string,string>(ProductInfoKey,"dalnotia"),
                    new KeyValuePair<string,string>(ProductVerKey,NormalCommon.GetInstalledVersion())
                });
                using (var response = await client.PostAsync(CtpLoginUrl, content, token))
                {
                    // Returns null when the login reply sets no JSESSIONID, which callers must
                    // treat as a failed token login.
                    if (!TryGetSetCookieHeader(response, out string setCookie))
                    {
                        return null;
                    }
                    var cookie = ParseCookie(setCookie);
                    CyvaNix.Log.Logger.Info("CTP自动登录保证金监控中心成功");
                    return cookie;
                }
            }
        }

        /// <summary>
        /// Absolute URL of the daily statement page, usable outside the HttpClient, for example by
        /// the embedded browser.
        /// </summary>
        public static readonly string CompleteDayDoUrl = Home + DayDoUrl;
        private const string CtpLoginUrl = "loginByKey.do";
        private const string CompanyIdKey = "companyID";
        private const string KeyIdKey = "keyid";
        private const string UserIdKey = "userid";
        private const string PasswordKey = "passwd";
        private const string CompanyInfoKey = "pcompinfo";
        private const string ProductInfoKey = "productinfo";
        private const string ProductVerKey = "productversion";

        /// <summary>
        /// Same protocol setup and 20 second timeout as CreateNewClient, but with no cookie.
        /// </summary>
        internal static HttpClient CreateClient()
        {
            var handler = new HttpClientHandler();
            InitHandler(handler);
            return new HttpClient(handler) { BaseAddress = BaseAddress, Timeout = TimeSpan.FromSeconds(20) };
        }

        /// <summary>
        /// Carries a download's outcome; Content is set only on Success and FilePath only after the
        /// file has been saved.
        /// </summary>
        private struct DownItem
        {
            public DownResult ResultCode;
            public string FilePath;
            public HttpResponseMessage Content;
            public bool Success => ResultCode == DownResult.Success;
        }

        private enum DownResult
        {
            NoData, TimeOut, NetError, Success
        }
        /// <summary>
        /// The counter rises only for TimeOut and NetError and is reset by NoData, Success or an
        /// explicit Reset.
        /// </summary>
        private class ContinousNetErrorTester
        {
            const int Max = 5;
            private int counter;
            public void Trigger(DownItem item)
            {
                switch (item.ResultCode)
                {
                    case DownResult.NoData:
                    case DownResult.Success:
                        ResetCore();
                        break;
                    case DownResult.TimeOut:
                    case DownResult.NetError:
                        TriggerCore();
                        break;
                    default:
                        break;
                }
            }
            void TriggerCore()
            {
                // With Max at 5, the fifth consecutive failure throws, so at most four failing
                // dates in a row are tolerated.
                if (++counter >= Max)
                {
                    throw new ApplicationException("保监中心繁忙，请稍后再试");
                }
            }
            void ResetCore()
            {
                counter = 0;
            }
            public void Reset()
            {
                ResetCore();
            }
        }
    }
}
