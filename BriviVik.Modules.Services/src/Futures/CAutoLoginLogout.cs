/*
 * Runs daily logins and logouts for futures and stock trade accounts from a polled Check call,
 * which compares the current hour and minute with configured times and starts AutoLogin or
 * AutoLogout on a background task when one matches. A minute tag recorded per action and market
 * stops repeated polls within that minute from firing twice. Each run reloads the accounts, takes
 * each account's auto flag from the XML file at AllTradeAccFile, filters by market, and hands the
 * batch to the trade layer in one call; logout first shows each account's capital figures. Futures
 * use two time pairs behind two switches, stock one pair behind a third.
 */
namespace BriviVik.Modules.Services.Futures
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using BriviVik.Common;
    using BriviVik.Modules.Entities;
    using CyvaNix;
    using CyvaNix.Common;
    using CyvaNix.Log;
    using torsafen;

    /// <summary>
    /// 自动登录登出
    /// </summary>
    public class CAutoLoginLogout
    {
        /// <summary>
        /// 是否开启定时登录登出
        /// </summary>
        private bool isEnableTemplate1 = false;
        /// <summary>
        /// isEnableTemplate1 and isEnableTemplate2 gate the first and second futures time pairs;
        /// isEnableTemplate3 gates both stock times. All start off, so nothing fires until SetTime
        /// enables them.
        /// </summary>
        private bool isEnableTemplate2 = false;
        private bool isEnableTemplate3 = false;

        /// <summary>
        /// Defaults until SetTime replaces them; only Hours and Minutes are compared. LogoutTime2
        /// lies after midnight, and logout checks have no weekday filter, so it fires on any day at
        /// that minute.
        /// </summary>
        private TimeSpan LoginTime1 = new TimeSpan(8, 50, 0);
        private TimeSpan LogoutTime1 = new TimeSpan(15, 30, 0);
        private TimeSpan LoginTime2 = new TimeSpan(20, 50, 0);
        private TimeSpan LogoutTime2 = new TimeSpan(2, 31, 0);
        private TimeSpan StockLoginTime = new TimeSpan(9, 0, 0);
        private TimeSpan StockLogoutTime = new TimeSpan(15, 10, 0);

        /// <summary>
        /// 保存账户定时登录状态的文件
        /// </summary>
        public string AllTradeAccFile = string.Empty;

        /// <summary>
        /// Set by SetTradeUsers, but AutoLogin and AutoLogout overwrite it with a fresh load before
        /// use.
        /// </summary>
        private List<TradeUserEntity> autoLoginList = new List<TradeUserEntity>();

        #region Ohter

        /// <summary>
        /// 登录历史
        /// </summary>
        private HashSet<long> hsFutrueHistoryLogin = new HashSet<long>();
        /// <summary>
        /// One set per action and market, holding the GetLoginTag values already acted on; a tag
        /// already present means that action has run in this minute.
        /// </summary>
        private HashSet<long> hsStockHistoryLogin = new HashSet<long>();

        private HashSet<long> hsFutureHistoryLogout = new HashSet<long>();
        private HashSet<long> hsStockHistoryLogout = new HashSet<long>();

        public CAutoLoginLogout(string allTradeAccFile)
        {
            // The file is read again on every run, so flags saved to it later take effect without
            // any further call.
            this.AllTradeAccFile = allTradeAccFile;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// 时间检测
        /// </summary>
        public bool Check()
        {
            // triggered is always true, so each |= below simply marks that at least one action was
            // scheduled.
            bool triggered = true;
            bool isSuccess = false;

            // One timestamp serves all four checks and tags, so the decisions stay consistent if
            // the call straddles a minute boundary.
            var now = DateTime.Now;
            // Futures logout fires when either enabled futures logout time matches now; a second
            // Check within the same minute finds the tag and only logs.
            if (LogoutTime(now, isEnableTemplate1, isEnableTemplate2, LogoutTime1, LogoutTime2))
            {
                var loginTag = GetLoginTag(now);
                if (this.hsFutureHistoryLogout.Contains(loginTag))
                {
                    Logger.Info($"定时登出({DebugOuputs.ConvertToString(NativeMarketType.CHNFutureMarket)}) 已触发，不再触发。设定登出时间：{(LogoutTime1)} {(LogoutTime2)}");
                }
                else
                {
                    // The tag is recorded before the task starts, so a poll arriving while the
                    // logout is still running cannot start a second one.
                    hsFutureHistoryLogout.Add(loginTag);
                    isSuccess = isSuccess | true;

                    // 执行登出
                    Task.Run(() => {
                        Logger.Info($"定时登出({DebugOuputs.ConvertToString(NativeMarketType.CHNFutureMarket)}) 满足定时登出时间要求。设定登出时间：{(LogoutTime1)} {(LogoutTime2)}");
                        this.AutoLogout(NativeMarketType.CHNFutureMarket);
                    });
                }
            }
            // Stock passes isEnableTemplate3 and StockLogoutTime for both pairs, so one switch and
            // one time govern stock logout.
            if (LogoutTime(now, isEnableTemplate3, isEnableTemplate3, StockLogoutTime, StockLogoutTime))
            {
                var loginTag = GetLoginTag(now);
                if (this.hsStockHistoryLogout.Contains(loginTag))
                {
                    Logger.Info($"定时登出({DebugOuputs.ConvertToString(NativeMarketType.CHNStockMarket)}) 已触发，不再触发。设定登出时间：{(StockLogoutTime)}");
                }
                else
                {
                    hsStockHistoryLogout.Add(loginTag);
                    isSuccess |= triggered;

                    // 执行登出
                    Task.Run(() => {
                        Logger.Info($"定时登出({DebugOuputs.ConvertToString(NativeMarketType.CHNStockMarket)}) 满足定时登出时间要求。设定登出时间：{(StockLogoutTime)}");
                        this.AutoLogout(NativeMarketType.CHNStockMarket);
                    });
                }
            }
            // Login checks go through LoginTime, which also rejects Saturday and Sunday; the
            // logout checks above do not.
            if (LoginTime(now, isEnableTemplate1, isEnableTemplate2, LoginTime1, LoginTime2))
            {
                var loginTag = GetLoginTag(now);
                if (hsFutrueHistoryLogin.Contains(loginTag))
                {
                    Logger.Info($"定时登录({DebugOuputs.ConvertToString(NativeMarketType.CHNFutureMarket)}) 已触发，不再触发。设定登录时间：{(LoginTime1)} {(LoginTime2)}");
                }
                else
                {
                    hsFutrueHistoryLogin.Add(loginTag);
                    isSuccess |= triggered;
                    // 执行登录
                    Task.Run(() =>
                    {
                        Logger.Info($"定时登录({DebugOuputs.ConvertToString(NativeMarketType.CHNFutureMarket)}) 满足定时登录时间要求。设定登录时间：{(LoginTime1)} {(LoginTime2)}");
                        this.AutoLogin(NativeMarketType.CHNFutureMarket);
                    });
                }
            }

            if (LoginTime(now, isEnableTemplate3, isEnableTemplate3, StockLoginTime, StockLoginTime))
            {
                var loginTag = GetLoginTag(now);
                if (hsStockHistoryLogin.Contains(loginTag))
                {
                    Logger.Info($"定时登录({DebugOuputs.ConvertToString(NativeMarketType.CHNStockMarket)}) 已触发，不再触发。设定登录时间：{(StockLoginTime)}");
                }
                else
                {
                    hsStockHistoryLogin.Add(loginTag);
                    isSuccess |= triggered;
                    // 执行登录
                    Task.Run(() =>
                    {
                        Logger.Info($"定时登录({DebugOuputs.ConvertToString(NativeMarketType.CHNStockMarket)}) 满足定时登录时间要求。设定登录时间：{(StockLoginTime)}");
                        this.AutoLogin(NativeMarketType.CHNStockMarket);
                    });
                }
            }

            // True means only that some action was scheduled in this call; the tasks run
            // afterwards and their outcome is not reported here.
            return isSuccess;
        }

        /// <summary>
        ///  获得定时登录的Tag
        /// </summary>
        /// <param name="now"></param>
        /// <returns></returns>
        private long GetLoginTag(DateTime now)
        {
            // Packs year, month, day, hour and minute into decimal digits; e.g. month 3, day 5 at
            // 15:30 gives year*100000000 + 3051530, so each calendar minute has its own tag.
            return now.Year * 100000000L + (now.Month * 1000000L + now.Day * 10000 + now.Hour * 100 + now.Minute);
        }

        /// <summary>
        /// 设置登录账号
        /// </summary>
        /// <param name="tradeUserList"></param>
        public void SetTradeUsers(List<TradeUserEntity> tradeUserList)
        {
            // A null list leaves the current list in place.
            if (tradeUserList == null)
            {
                return;
            }
            this.autoLoginList = tradeUserList;
        }

        /// <summary>
        /// Replaces all six times and three switches at once; Check reads them on its next poll,
        /// and tags already recorded still block the current minute.
        /// </summary>
        public void SetTime(
            TimeSpan loginTime1,
            TimeSpan logoutTime1,
            TimeSpan loginTime2,
            TimeSpan logoutTime2,
            TimeSpan stockLoginTime,
            TimeSpan stockLogoutTime,
            bool enableTemplate1,
            bool enableTemplate2,
            bool enableTemplate3
            )
        {
            this.LoginTime1 = loginTime1;
            this.LogoutTime1 = logoutTime1;
            this.LoginTime2 = loginTime2;
            this.LogoutTime2 = logoutTime2;
            this.StockLoginTime = stockLoginTime;
            this.StockLogoutTime = stockLogoutTime;
            this.isEnableTemplate1 = enableTemplate1;
            this.isEnableTemplate2 = enableTemplate2;
            this.isEnableTemplate3 = enableTemplate3;
        }

        #endregion

        // 是否到登出时间
        private bool LogoutTime(DateTime now, bool isChecked1, bool isChecked2, TimeSpan logoutTs1, TimeSpan logoutTs2)
        {
            bool isRet1 = false;
            bool isRet2 = false;

            if (isChecked1)
            {
                // Hour and minute only, so the whole minute matches; e.g. 15:30 matches from
                // 15:30:00 to 15:30:59, which is why Check needs the tag sets.
                isRet1 = now.Hour == logoutTs1.Hours && now.Minute == logoutTs1.Minutes;
            }

            if (isChecked2)
            {
                isRet2 = now.Hour == logoutTs2.Hours && now.Minute == logoutTs2.Minutes;
            }

            return isRet1 || isRet2;
        }

        // 自动登出
        public bool AutoLogout(NativeMarketType marketType)
        {
            string logHeader = "定时登出(" + DebugOuputs.ConvertToString(marketType) + ")";
            try
            {
                // Reloaded here so that auto flags saved since the last run are used.
                this.autoLoginList = this.GetTradeUserListByAutoStatus();
                if (this.autoLoginList == null || this.autoLoginList.Count == 0)
                {
                    Logger.Info($"{logHeader} 获取账户数为0，无需定时登出");
                    return false;
                }
                var logoutUserList = new List<TradeUser>();
                int autoLoginAccCount = 0;
                foreach (TradeUserEntity tradeUser in this.autoLoginList)
                {
                    // The local function reads autoLoginAccCount when it is called, so each line
                    // shows the position among flagged accounts counted so far, including ones
                    // then filtered out by market.
                    string GetAccountLogHeader() => $"{logHeader} {autoLoginAccCount}/{this.autoLoginList.Count}: {tradeUser.GetSimpleInfo()}";

                    // Accounts without the auto flag are skipped silently and do not advance the
                    // counter.
                    if (tradeUser.IsAutoLogin)
                    {
                        ++autoLoginAccCount;
                        if (tradeUser.TradeUser.marketType != marketType)
                        {
                            Logger.Info(GetAccountLogHeader() + " 不满足市场类型，已被过滤");
                            continue;
                        }
                        logoutUserList.Add(tradeUser.TradeUser);
                        Logger.Info(GetAccountLogHeader());
                    }
                }

                // When none are flagged for this market, a prompt tells the user and no logout
                // call is made.
                if (logoutUserList.Count == 0)
                {
                    Logger.Warn($"{logHeader} 执行账户数为0，无需定时登出");
                    ClientMessage.Prompt(string.Empty, ENotifyMsgType.G_MSG_TRADE, $"{logHeader} 没有设定相应账户，无需定时登出");
                    return false;
                }

                Logger.Info($"{logHeader} 账户执行统计： {logoutUserList.Count}/{this.autoLoginList.Count}");
                ClientMessage.Prompt(string.Empty, ENotifyMsgType.G_MSG_TRADE, $"{logHeader} 开始");

                // Each account's capital figures are shown before the logout call is made.
                this.ShowTradeUserCaptialInfo(logoutUserList);

                var callResult = DataManager.Instance.TradeDataCallback.LogoutTradeUsers(logoutUserList);

                ClientMessage.Prompt(string.Empty, ENotifyMsgType.G_MSG_TRADE, $"{logHeader} 结束");
                return callResult.Succcess;

            }
            catch (Exception ex)
            {
                // Exceptions are logged and turned into false rather than escaping into the
                // background task.
                Logger.Info(logHeader + " 定时登出异常: " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// 获取开启定时登录登出的账户信息
        /// 先获取定时登录登出模块的账户信息，之后，获取存储文件中的账户状态（因为在设置模块保存后才改状态，为了获取正确的状态，所以此处要重新获取），
        /// 最后，将文件指定中的状态赋给数据库中获取的账户信息。
        /// </summary>
        private List<TradeUserEntity> GetTradeUserListByAutoStatus()
        {
            try
            {
                // The module's account cache is the base list; null or empty is returned as-is,
                // logged as -1 for null and 0 for empty.
                var moduleTradeUserEntityList = TradeUserData.GetTradeUserEntityList(false);
                if (moduleTradeUserEntityList == null || moduleTradeUserEntityList.Count == 0)
                {
                    Logger.Info($"{nameof(CAutoLoginLogout)} 获取定时登录登出账户缓存失败：{(moduleTradeUserEntityList == null ? -1 : 0)}");
                    return moduleTradeUserEntityList;
                }

                // The file overrides only IsAutoLogin, matched by AccountIndex; accounts absent
                // from the file keep their cached flag, and a null result leaves all flags as
                // cached.
                var allLoginList = Serializer.XmlDeserializerFromFile<List<TradeUserEntity>>(this.AllTradeAccFile);

                if (allLoginList != null)
                {
                    foreach (var user in moduleTradeUserEntityList)
                    {
                        var aloUser = allLoginList.FirstOrDefault(it => it.AccountIndex.Equals(user.AccountIndex));
                        if (aloUser != null)
                        {
                            user.IsAutoLogin = aloUser.IsAutoLogin;
                        }
                    }
                }
                Logger.Info($"{nameof(CAutoLoginLogout)} 获取定时登录登出账户列表数：{(moduleTradeUserEntityList.Count)}");
                return moduleTradeUserEntityList;
            }
            catch (Exception ex)
            {
                Logger.Info("CAutoLoginLogout 获取定时登录登出账户列表失败：" + ex.Message);
                // Any failure yields an empty list, which both callers treat as nothing to do.
                return new List<TradeUserEntity>();
            }
        }

        private void ShowTradeUserCaptialInfo(List<TradeUser> tradeUserList)
        {
            var captalSource = DataManager.Instance.DataCenter.CapitalData.GetCapitalList();
            Dictionary<NativeInterLoginId, CapitalEntity> capitalDict = new Dictionary<NativeInterLoginId, CapitalEntity>();
            if (captalSource != null)
            {
                // Entries sharing a userId are grouped, and the first entry of each group is shown.
                capitalDict = captalSource.GroupBy(it => it.GetCaptial().tradeAcccount.userId).ToDictionary(g => g.Key, g => g.First());
            }
            foreach (TradeUser tradeUserInfo in tradeUserList)
            {
                CapitalEntity capitalEntity = null;
                string userInfo = string.Empty;

                // Capital entries are keyed by their trade account's userId and looked up with the
                // trade user's accountIndex; accounts without a match get no message.
                if (capitalDict.ContainsKey(tradeUserInfo.accountIndex))
                {
                    capitalEntity = capitalDict[tradeUserInfo.accountIndex];
                }
                if (capitalEntity != null)
                {
                    // Formats 21 figures: N for amounts, N3 for leverage and P2 for ratios, so a
                    // Risk of 0.1234 prints as 12.34% in the current culture.
                    userInfo = string.Format(
@"{0}:最新权益:{1:N},当日盈亏%:{2:P2},净杠杆:{3:N3},当日盈亏:{4:N},总杠杆:{5:N3},风险度:{6:P2},可用资金:{7:N},当日浮动盈亏:{8:N},浮动盈亏:{9:N},平仓盈亏:{10:N},总市值:{11:N},动态权益:{12:N},资金余额:{13:N},昨日结存:{14:N},可取资金:{15:N},持仓保证金:{16:N},冻结保证金:{17:N},入金:{18:N},出金:{19:N},手续费:{20:N}",
tradeUserInfo.logInUser, capitalEntity.FutureBalance, capitalEntity.ProfitRatio, capitalEntity.NetLever, capitalEntity.PreCloseProfit, capitalEntity.TotalLever, capitalEntity.Risk,
                        capitalEntity.AvailbaleTrade, capitalEntity.TodayFloatingProfit, capitalEntity.PositionProfit, capitalEntity.CloseProfit, capitalEntity.TotalMarketValue,
                        capitalEntity.Balance, capitalEntity.CapitalBalance, capitalEntity.PreBalance, capitalEntity.AvalbaleWithdraw, capitalEntity.Margin, capitalEntity.FrozenMargin,
                        capitalEntity.Deposite, capitalEntity.Withdraw, capitalEntity.Fee);
                }
                if (!string.IsNullOrEmpty(userInfo))
                {
                    ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Warning, userInfo, 2, ENotifyMsgId.G_MSG_ID_DEFAULT);
                }
            }
        }

        // 是否到登录时间
        private bool LoginTime(DateTime now, bool isChecked1, bool isChecked2, TimeSpan loginTs1, TimeSpan loginTs2)
        {
            // Weekends never trigger a login, whatever the configured times.
            if (now.DayOfWeek == DayOfWeek.Saturday || now.DayOfWeek == DayOfWeek.Sunday)
            {
                return false;
            }

            bool isRet1 = false;
            bool isRet2 = false;
            if (isChecked1)
            {
                isRet1 = now.Hour == loginTs1.Hours && now.Minute == loginTs1.Minutes;
            }

            if (isChecked2)
            {
                isRet2 = now.Hour == loginTs2.Hours && now.Minute == loginTs2.Minutes;
            }

            return isRet1 || isRet2;
        }

        public bool AutoLogin(NativeMarketType marketType)
        {
            string logHeader = "定时登录(" + DebugOuputs.ConvertToString(marketType) + ")";
            try
            {
                // Same reload as in AutoLogout, so the run follows the latest saved auto flags.
                this.autoLoginList = this.GetTradeUserListByAutoStatus();
                if (this.autoLoginList == null || this.autoLoginList.Count == 0)
                {
                    Logger.Info(logHeader + " 账户数为0，无需定时登录");
                    return false;
                }
                List<TradeUserLogin> tulList = new List<TradeUserLogin>();
                int autoLoginAccCount = 0;
                var errorMsg = new List<string>();
                foreach (TradeUserEntity tradeUser in this.autoLoginList)
                {
                    string GetAccountHeader() => $"{logHeader} {autoLoginAccCount}/{this.autoLoginList.Count}: {tradeUser.GetSimpleInfo()}";

                    if (tradeUser.IsAutoLogin)
                    {
                        ++autoLoginAccCount;
                        if (tradeUser.TradeUser.marketType != marketType)
                        {
                            Logger.Info(GetAccountHeader() + " 不满足市场类型，已被过滤");
                            continue;
                        }

                        // Accounts with no stored password are recorded as errors and skipped;
                        // those messages are prompted whether or not any other account logs in.
                        if (string.IsNullOrEmpty(tradeUser.Password))
                        {
                            var notInput = GetAccountHeader() + " 密码为空，无法登录";
                            errorMsg.Add(notInput);
                            Logger.Error(notInput);
                            continue;
                        }

                        TradeUserLogin tul;
                        // An account whose login body cannot be built is skipped without a
                        // message.
                        if (tradeUser.TryGetLoginBody(out tul))
                        {
                            tulList.Add(tul);
                            string GetAccountHeader2() => $"{logHeader} {autoLoginAccCount}/{this.autoLoginList.Count}: {tul.GetSimpleInfo()}";
                            Logger.Info(GetAccountHeader2());
                        }
                    }
                }

                if (tulList.Count == 0)
                {
                    Logger.Warn(logHeader + " 执行账号数为0，无需定时登录");
                    foreach (var it in errorMsg)
                    {
                        ClientMessage.Prompt(string.Empty, ENotifyMsgType.G_MSG_TRADE, it);
                    }
                    return false;
                }

                Logger.Info($"{logHeader} 账户执行统计：{tulList.Count}/{this.autoLoginList.Count}");
                ClientMessage.Prompt(string.Empty, ENotifyMsgType.G_MSG_TRADE, $"{logHeader} 开始");
                foreach (var it in errorMsg)
                {
                    ClientMessage.Prompt(string.Empty, ENotifyMsgType.G_MSG_TRADE, it);
                }

                // All accounts go to the trade layer in one call, and only that call's Succcess
                // flag is returned.
                var callResult = DataManager.Instance.TradeCenterClr.Login(tulList);
                ClientMessage.Prompt(string.Empty, ENotifyMsgType.G_MSG_TRADE, $"{logHeader} 结束");

                return callResult.Succcess;

            }
            catch (Exception ex)
            {
                Logger.Info(logHeader + " 定时登录异常：" + ex.Message);
            }
            return false;
        }

    }
}
