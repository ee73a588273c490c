/*
 * Handles login, logout and account-listing requests that arrive from a mobile channel. The
 * constructor subscribes to the request's LoginRequestArrived event; each request is throttled by
 * topic through FrequencyGuard and then dispatched by topic, and the outcome is written back onto
 * the request body with SetResult or SetError. The GetAccounts topic fills a cached map of bound
 * accounts keyed by hashcode. Login and Logout requests that name specific accounts depend on that
 * map, so GetAccounts must be called first. A Login or Logout request with a null or empty account
 * list acts on all saved or all trade users instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Log = CyvaNix.Log;

namespace BriviVik.Modules.Smart.Services
{
    using Microsoft.Practices.ServiceLocation;
    using Newtonsoft.Json;
    using torsafen;
    using BriviVik.Common.Interface;
    using BriviVik.Modules.Entities;
    using BriviVik.Modules.Services;
    using BriviVik.Modules.Services.DAL;
    using BriviVik.Modules.Services.Futures;
    using CyvaNix;
    using CyvaNix.Common;

    public class MobileLoginService : MobileRequestHandleServiceBase
    {
        /// <summary>
        /// The event subscription is made here, so this instance handles every login request raised
        /// by the given MobileRequest from construction on.
        /// </summary>
        public MobileLoginService(MobileRequest mobileRequest, FrequencyGuard frequencyGuard)
            : base(mobileRequest)
        {
            mobileRequest.LoginRequestArrived += MobileRequest_LoginRequestArrived;
            this.frequencyGuard = frequencyGuard;
        }

        private readonly FrequencyGuard frequencyGuard;

        private void MobileRequest_LoginRequestArrived(object sender, MobileRequestBody e)
        {
            try
            {
                Log.Logger.Info($"topic: {e.Topic}, json: {e.Json}");
                // The throttle is checked per topic. A rejected request gets only an error reply,
                // and no login, logout or account query runs.
                if (!frequencyGuard.EnsureCmdCanBeInvoked(e.Topic))
                {
                    SetError(e, "登录登出请求过于频繁，请稍后再试");
                    return;
                }

                // A topic that matches no case gets neither a result nor an error set.
                switch (e.Topic)
                {
                    case LoginLogoutConsts.Login:
                        Login(e);
                        break;
                    case LoginLogoutConsts.Logout:
                        Logout(e);
                        break;
                    case LoginLogoutConsts.GetAccounts:


                        var allaccounts = TradeAccountManager.GetFilledBoundAccounts();

                        // The whole dictionary is swapped in atomically, so a concurrent Login or
                        // Logout sees either the old map or the new one. The cache keeps every
                        // bound account, including those without a password, so Login can log a
                        // specific message for them. ToDictionary throws on duplicate hashcodes,
                        // and the catch below turns that into an error reply.
                        Interlocked.Exchange(ref _allAccounts,
                            allaccounts.ToDictionary(x => (long)x.AccountIndex.hashCode));
                        //仅输出有密码的账户，代表可登录的账户
                        var accs = allaccounts.Where(x => !string.IsNullOrEmpty(x.Password))
                            .Select(x => new AccountItemReplyWrapper.AccountItemReply(x)).ToArray();

                        SetResult(e, new AccountItemReplyWrapper { Accounts = accs });

                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions become error replies carrying the exception message. This includes
                // the missing-cache exception from EnsureAccountsNotNull and any failure while
                // parsing the request JSON.
                SetError(e, ex.Message);
            }
        }

        /// <summary>
        /// Stays null until the first GetAccounts request, then is replaced wholesale on each later
        /// one.
        /// </summary>
        Dictionary<long, TradeUserEntity> _allAccounts = null;
        void EnsureAccountsNotNull()
        {
            if (_allAccounts == null)
            {
                throw new ApplicationException("内部缓存账户列表为空，请先调用`" + LoginLogoutConsts.GetAccounts + "`接口以获取账户");
            }
        }

        /// <summary>
        /// Callers test the returned list with IsNullOrEmpty, and a null or empty list means "all
        /// accounts".
        /// </summary>
        static IEnumerable<AccountItemReqWrapper.AccountItemReq> ParseReq(MobileRequestBody e)
        {
            var reqWrap = JsonHelper.DeserializeObject<AccountItemReqWrapper>(e.Json);
            return reqWrap.Accounts;
        }

        void Login(MobileRequestBody e)
        {
            var req = ParseReq(e);

            if (req.IsNullOrEmpty())
            {
                ClientMessage.Prompt("移动端登录", ENotifyMsgType.G_MSG_MOBILE_ONE_KEY_LOGIN, "一键登录交易账户");


                ServiceLocator.Current.GetInstance<IModuleService>().LoginAllSavedTradeUsers(false);
                SetOkResult(e);
                return;
            }

            EnsureAccountsNotNull();

            var loginBodys = new List<TradeUserLogin>();
            // Each requested hashcode is looked up in the cache. Unknown ones and accounts without
            // a password are logged and skipped. Accounts whose TryGetLoginBody returns false are
            // dropped without a log. For example, a request with three hashcodes, where one is
            // unknown and one has no password, sends one login body.
            foreach (var r in req)
            {
                if (!_allAccounts.TryGetValue(r.Hashcode, out TradeUserEntity theaccount))
                {
                    Log.Logger.Warn($"移动登录：未找到Hashcode=`{r.Hashcode}`的交易账户");
                    continue;
                }
                if (string.IsNullOrEmpty(theaccount.Password))
                {
                    Log.Logger.Error(theaccount.AccName + "密码为空，无法登录");
                    continue;
                }

                if (theaccount.TryGetLoginBody(out TradeUserLogin logins))
                {
                    loginBodys.Add(logins);
                }
            }

            // An error is returned only when nothing is left. If some accounts were skipped, the
            // rest are still logged in.
            if (loginBodys.Count == 0)
            {
                SetError(e, "没有可登录的交易账户");
                return;
            }

            ClientMessage.Prompt("移动端登录", ENotifyMsgType.G_MSG_MOBILE_ONE_KEY_LOGIN,
                "一键登录交易账户：" + string.Join(";", loginBodys.Select(x => x.accountIndex.id)));
            var cr = DataManager.Instance.TradeCenterClr.Login(loginBodys);
            // The trade-center CallResult becomes either "ok" or an error carrying its code and
            // message.
            SetCallResult(e, cr);
        }

        void Logout(MobileRequestBody e)
        {
            var req = ParseReq(e);
            if (req.IsNullOrEmpty())
            {
                ClientMessage.Prompt("移动端登出", ENotifyMsgType.G_MSG_MOBILE_ONE_KEY_LOGIN, "一键登出交易账户");
                ServiceLocator.Current.GetInstance<IModuleService>().LogoutAllTradeUsers();
                SetOkResult(e);
                return;
            }

            EnsureAccountsNotNull();

            var logoutBodys = new List<TradeUser>();
            // Unlike Login, no password check is made here. Any cached account found by hashcode
            // is included.
            foreach (var r in req)
            {
                if (!_allAccounts.TryGetValue(r.Hashcode, out TradeUserEntity theaccount))
                {
                    Log.Logger.Warn($"移动登出：未找到Hashcode=`{r.Hashcode}`的交易账户");
                    continue;
                }

                logoutBodys.Add(theaccount.TradeUser);
            }

            if (logoutBodys.Count == 0)
            {
                SetError(e, "没有可登出的交易账户");
                return;
            }

            ClientMessage.Prompt("移动端登出", ENotifyMsgType.G_MSG_MOBILE_ONE_KEY_LOGIN,
                "一键登出交易账户：" + string.Join(";", logoutBodys.Select(x => x.accountIndex.id)));

            var cr = DataManager.Instance.TradeDataCallback.LogoutTradeUsers(logoutBodys);
            SetCallResult(e, cr);
        }

        /// <summary>
        /// A failed call produces an error text in the form "errCode: …, errMsg: …". Otherwise the
        /// reply is the string "ok".
        /// </summary>
        static void SetCallResult(MobileRequestBody e, CallResult cr)
        {
            if (!cr.Succcess)
            {
                SetError(e, $"errCode: {cr.errCode}, errMsg: {cr.errMsg}");
                return;
            }
            SetOkResult(e);
        }

        static void SetOkResult(MobileRequestBody e)
        {
            SetResult(e, "ok");
        }
    }
    /// <summary>
    /// The long Hashcode is shared by requests and replies, and it matches the key type of the
    /// cached account map.
    /// </summary>
    public abstract class AccountItemBase
    {
        /// <summary>
        /// The constructor parameter named hashcode lets Json.NET set the read-only Hashcode
        /// property during deserialization.
        /// </summary>
        [JsonConstructor]
        public AccountItemBase(long hashcode)
        {
            Hashcode = hashcode;
        }
        public long Hashcode { get; }
    }
    public class AccountItemReplyWrapper
    {
        public IEnumerable<AccountItemReply> Accounts { get; set; }

        public class AccountItemReply : AccountItemBase
        {

            readonly TradeUserEntity user;

            /// <summary>
            /// Status, description, login user and broker are copied at construction, so the reply
            /// is a snapshot taken at GetAccounts time.
            /// </summary>
            public AccountItemReply(TradeUserEntity user)
                : base(user.AccountIndex.hashCode)
            {
                this.user = user ?? throw new ArgumentNullException(nameof(user));
                this.LoginStatus = user.AccountStatus;
                this.LoginStatusDesc = user.AccountStatusDesc;

                this.TradeId = user.LogInUser;
                this.Broker = user.Broker;
            }
            
            public NativeAccountStatus LoginStatus { get; }

            public string LoginStatusDesc { get; }

            public string TradeId { get; }
            public string Broker { get; }
        }
    }

    public class AccountItemReqWrapper
    {
        public IEnumerable<AccountItemReq> Accounts { get; set; }
        /// <summary>
        /// A request item carries only the hashcode, which Login and Logout resolve through the
        /// cache.
        /// </summary>
        public class AccountItemReq : AccountItemBase
        {
            [JsonConstructor]
            public AccountItemReq(long hashcode)
                : base(hashcode)
            {
            }
        }
    }
}
