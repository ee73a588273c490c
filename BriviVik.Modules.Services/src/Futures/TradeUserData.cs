/*
 * Tracks trading accounts in process-wide static dictionaries: the account list fetched from the
 * trade center, the login state per account, and the set of disconnected accounts.
 * GetTradeUserEntityDic refreshes the cached list that the lookup methods and TradeUserCount read.
 * Login state moves between Logined, LoginOrLogouting and UnLogined through
 * TryChangeTradeUserStatuToLogouting and the login/logout failure handlers. Instances share all of
 * this static state and only add events raised when a login or account status changes, so handlers
 * attach per instance while every instance sees the same data.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using BriviVik.Modules.Common;
using BriviVik.Modules.Entities;
using CyvaNix.Common;

namespace BriviVik.Modules.Services.Futures
{
    /// <summary>
    /// 动态交易数据
    /// </summary>
    public class TradeUserData
    {
        /// <summary>
        /// Login state per account, written by the status methods below and read by
        /// IsAllTradeUserLogout and IsUserLogined.
        /// </summary>
        private static ConcurrentDictionary<NativeInterLoginId, ETradeUserLoginStatu> s_tradeUserStatuDic = new ConcurrentDictionary<NativeInterLoginId, ETradeUserLoginStatu>();
        //仅仅解决重登录的bug，且顺便记录所有断开登录账户
        private static ConcurrentDictionary<NativeInterLoginId, NativeInterLoginId> disConnectedUser = new ConcurrentDictionary<NativeInterLoginId, NativeInterLoginId>();

        /// <summary>
        /// 投资者登录信息
        /// </summary>
        public static ConcurrentDictionary<NativeInterLoginId, TradeUserEntity> DtTradeUsers = new ConcurrentDictionary<NativeInterLoginId, TradeUserEntity>();

        /// <summary>
        /// 获取交易账户列表
        /// </summary>
        /// <param name="bResetStaticTradeUsers"></param>
        /// <returns></returns>
        public static ConcurrentDictionary<NativeInterLoginId, TradeUserEntity> GetTradeUserEntityDic(bool bResetStaticTradeUsers = true)
        {
            // A fresh dictionary is built on each call, so a failed query returns an empty result
            // without touching the cache.
            var result = new ConcurrentDictionary<NativeInterLoginId, TradeUserEntity>();

            // 终端交易--查询用户账户列表：可查询已登记账号下关联的交易账户信息
            //1、不区分单双账户版本，都应该使用该接口查询；
            //2、一期只要求授权账号下：
            //（1）实盘期货账户；
            //（2）本地期货仿真账户；
            //（3）本地股票仿真账户；
            //（4）云端仿真交易账户；
            List<TradeUser> tradeUser = null;
            var rsl = CyvaNix.Common.DefineHelper.Instance.IsSingleTradeAccount // 是否单交易账户，单交易账户只获取交易账户信息，双交易账户获取CTP账户、交易账户信息
                 ? DataManager.Instance.TradeCenterClr.GetAccountList(out tradeUser) : DataManager.Instance.TradeCenterClr.GetAuthenAccountList(out tradeUser);
            if (rsl.Succcess)
            {
                if (tradeUser != null && tradeUser.Count > 0)
                {
                    foreach (var item in tradeUser)
                    {
                        var newTradeUser = new TradeUserEntity(item);
                        // Entries are keyed by accountIndex; when two accounts share a key, the
                        // later one in the list replaces the earlier.
                        result.AddOrUpdate(item.accountIndex, newTradeUser, (key, oldValue) => { return newTradeUser; });
                    }
                }
            }
            else
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Error, $"获取交易账户列表出错：{rsl.errMsg}");
            }
            // The cache is replaced as a whole and only on success, so readers holding the old
            // dictionary keep a consistent view. A successful query with no accounts empties the
            // cache.
            if (bResetStaticTradeUsers && rsl.Succcess)
                DtTradeUsers = result;
            return result;
        }

        public static List<TradeUserEntity> GetTradeUserEntityList(bool isAuthAccount = false)
        {
            // Always refreshes the static cache, since the dictionary call runs with its reset
            // default of true.
            return GetTradeUserEntityDic().Values.ToList();
        }

        /// <summary>
        /// 更新投资者状态
        /// </summary>
        /// <param name="interLoginId"></param>
        /// <param name="status"></param>
        public event EventHandler<TradeUserDataArgs> TradeUserDataChanged;
        public void ChangeTradeUserStatus(NativeInterLoginId interLoginId, bool status)
        {
            // true maps to Logined and false to UnLogined. Only this overload raises
            // TradeUserDataChanged; the enum overload below raises no event.
            ChangeTradeUserStatus(interLoginId, status ? ETradeUserLoginStatu.Logined : ETradeUserLoginStatu.UnLogined);
            if (TradeUserDataChanged != null)
            {
                TradeUserDataChanged(this, new TradeUserDataArgs { NativeInterLoginId = interLoginId, IsLogin = status });
            }
        }
        /// <summary>
        /// 更新投资者状态
        /// </summary>
        /// <param name="interLoginId"></param>
        /// <param name="status"></param>
        public event EventHandler<TradeAccountStatusEventArgs> TradeAccountStatusChanged;
        public void ChangeAccountStatus(NativeInterLoginId interLoginId, NativeAccountStatus status)
        {
            // Status changes for accounts not yet in the cache are dropped and raise no event.
            // Otherwise the cached entity is updated in place before handlers run.
            if (TradeUserData.DtTradeUsers.ContainsKey(interLoginId))//在初始化TradeUser之前触发
            {
                TradeUserData.DtTradeUsers[interLoginId].AccountStatus = status;
                if (TradeAccountStatusChanged != null)
                {
                    TradeAccountStatusChanged(this, new TradeAccountStatusEventArgs { NativeInterLoginId = interLoginId, Status = status });
                }
            }
        }

        public void ChangeTradeUserStatus(NativeInterLoginId interLoginId, ETradeUserLoginStatu status)
        {
            CyvaNix.Log.Logger.Info($"TradeUserData.ChangeTradeUserStatus({interLoginId.hashCode}, {interLoginId.id}), Status:{status}.....");
            // Inserts or overwrites the state, so the latest call wins.
            if (s_tradeUserStatuDic.ContainsKey(interLoginId))
                s_tradeUserStatuDic[interLoginId] = status;
            else
                s_tradeUserStatuDic.TryAdd(interLoginId, status);
        }

        /// <summary>
        /// 检查是否全部登出
        /// </summary>
        /// <returns></returns>
        public bool IsAllTradeUserLogout()
        {
            // An empty map counts as all logged out, while any account in LoginOrLogouting keeps
            // the result false until it settles.
            if (s_tradeUserStatuDic.Count == 0) return true;
            return s_tradeUserStatuDic.Values.All(c => c == ETradeUserLoginStatu.UnLogined);
        }


        /// <summary>
        /// 修改登出中。放在单个接口的时候保存
        /// </summary>
        /// <param name="interLoginId"></param>
        /// <returns></returns>
        public bool TryChangeTradeUserStatuToLogouting(NativeInterLoginId interLoginId)
        {
            // An unseen account is added as in progress and allowed, and a logged-in account moves
            // to LoginOrLogouting and is allowed. An account that is already UnLogined or already
            // in progress is refused, so a second request for the same account returns false.
            if (!s_tradeUserStatuDic.ContainsKey(interLoginId))
            {
                s_tradeUserStatuDic.TryAdd(interLoginId, ETradeUserLoginStatu.LoginOrLogouting);
                return true;
            }
            if (s_tradeUserStatuDic[interLoginId] == ETradeUserLoginStatu.Logined)
            {
                s_tradeUserStatuDic[interLoginId] = ETradeUserLoginStatu.LoginOrLogouting;
                return true;
            }
            return false;
        }
        /// <summary>
        /// 修改交易账户状态为：登录失败
        /// </summary>
        /// <param name="lsIDs"></param>
        public void TradeUserLoginFail(List<NativeInterLoginId> lsIDs)
        {
            foreach (var item in lsIDs)
            {
                // Only accounts still marked in progress are rolled back to UnLogined, raising
                // TradeUserDataChanged with IsLogin false; accounts in any other state are left
                // alone.
                if (s_tradeUserStatuDic.ContainsKey(item) && s_tradeUserStatuDic[item] == ETradeUserLoginStatu.LoginOrLogouting)
                {
                    this.ChangeTradeUserStatus(item, false);
                }
            }
        }
        /// <summary>
        /// 修改交易账户状态为：登出失败
        /// </summary>
        /// <param name="lsIDs"></param>
        public void TradeUserLogoutFail(List<NativeInterLoginId> lsIDs)
        {
            foreach (var item in lsIDs)
            {
                // A failed logout restores Logined for accounts still in progress and raises the
                // event with IsLogin true.
                if (s_tradeUserStatuDic.ContainsKey(item) && s_tradeUserStatuDic[item] == ETradeUserLoginStatu.LoginOrLogouting)
                {
                    this.ChangeTradeUserStatus(item, true);
                }
            }
        }

        /// <summary>
        /// 查找交易账户
        /// </summary>
        /// <param name="accountIndex"></param>
        /// <returns></returns>
        public static TradeUserEntity GetTradeUser(IDictionary<NativeInterLoginId, TradeUserEntity> tradeUserDic, NativeInterLoginId accountIndex)
        {
            TradeUserEntity result = null;
            // Returns null when the key is absent.
            tradeUserDic.TryGetValue(accountIndex, out result);
            return result;
        }

        /// <summary>
        /// 查找交易账户
        /// </summary>
        /// <param name="accountIndex"></param>
        /// <returns></returns>
        public static TradeUserEntity GetTradeUser(NativeInterLoginId accountIndex)
        {
            TradeUserEntity result = null;
            // Reads only the cache and does not refresh it when it is empty, unlike
            // GetSimltTradeUser.
            DtTradeUsers.TryGetValue(accountIndex, out result);
            return result;
        }

        /// <summary>
        /// 交易账户数量
        /// </summary>
        /// <value>The trade user count.</value>
        public static int TradeUserCount { get { return DtTradeUsers.Count; } }

        /// <summary>
        /// 判断指定登录账号是否已经登录
        /// </summary>
        /// <param name="accountIndex"></param>
        /// <returns></returns>
        public static bool IsUserLogined(NativeTradeAccountID accountIndex)
        {
            // The account's userId is the key. Only Logined counts, so an account still in
            // LoginOrLogouting reads as not logged in.
            if(s_tradeUserStatuDic.TryGetValue(accountIndex.userId, out var loginStatu) && loginStatu == ETradeUserLoginStatu.Logined)
            {
                return true;
            }
            return false;
        }

        public static TradeUserEntity GetTradeUser(string tradeID)
        {
            // Matches on the id part of the key only, with a case-sensitive, culture-sensitive
            // comparison. When several keys share the id, the first one enumerated is returned,
            // and null is returned when none matches.
            return DtTradeUsers.FirstOrDefault(c => string.Compare(c.Key.id, tradeID) == 0).Value;
        }

        /// <summary>
        /// 本地期货模拟Broker名称
        /// </summary>
        static readonly public string TradeSimulatorFutrBroker = "TB本地期货模拟";
        /// <summary>
        /// 本地股票模拟Broker名称
        /// </summary>
        static readonly public string TradeSimulatorStkBroker = "TB本地股票模拟";
        /// <summary>
        /// 云端期货模拟Broker名称
        /// </summary>
        static readonly public string TradeCloudFutrBroker = "TB期货模拟";
        /// <summary>
        /// 云端股票模拟Broker名称
        /// </summary>
        static readonly public string TradeCloudStkBroker = "TB股票模拟";

        public static bool IsBrokerSimulator(string brokerName)
        {
            // Only the two local simulator brokers match, by exact string equality; cloud brokers
            // and null return false.
            return TradeSimulatorFutrBroker.Equals(brokerName) || TradeSimulatorStkBroker.Equals(brokerName);
        }


        public static bool IsBrokerCloud(string brokerName)
        {
            // Checks the two cloud brokers, matched the same way as in IsBrokerSimulator.
            return TradeCloudFutrBroker.Equals(brokerName) || TradeCloudStkBroker.Equals(brokerName);

        }


        /// <summary>
        /// 通过交易账号获取交易账户
        /// </summary>
        /// <param name="tradeID"></param>
        /// <returns></returns>
        public static TradeUserEntity GetSimltTradeUser(string tradeID)
        {
            // An empty cache triggers one refresh before the search. If that refresh fails, the
            // cache stays empty and null is returned.
            if (DtTradeUsers.Count == 0)
            {
                GetTradeUserEntityDic();
            }
            // The id must match and the broker must be a local simulator, so a cloud or live
            // account with the same id is skipped.
            return DtTradeUsers.FirstOrDefault(c => string.Compare(c.Key.id, tradeID) == 0 && IsBrokerSimulator(c.Value.Broker)).Value;
        }

        public static TradeUserEntity GetTradeUser(NativeInterLoginId loginId, NativeTradingDataReqFlag flag)
        {
            // TDR_Import (records known only by trade ID) is compared for equality, not as a flag.
            // Combined flags fall through to the TDR_Simulator check or to the exact-key lookup.
            if (flag == NativeTradingDataReqFlag.TDR_Import)
            {
                return GetTradeUser(loginId.id);
            }
            // For example, Import combined with Simulator is not equal to Import, so it reaches
            // this check and searches simulator accounts by id.
            if (flag.HasFlag(NativeTradingDataReqFlag.TDR_Simulator))
            {
                return GetSimltTradeUser(loginId.id);
            }

            return GetTradeUser(loginId);

        }

        /// <summary>
        /// 更新登录账户到CLR端
        /// </summary>
        /// <param name="tradeUser"></param>
        /// <returns></returns>
        [Obsolete("不要直接使用该方法！请使用`TradeUserDataExtensions`的`UpdateToClr`扩展方法。")]
        public static NativeError UpdateTradeLoginUser(TradeUserEntity tradeUser, bool isSavePwd)
        {
            LoginAccountIn loginAccount = new LoginAccountIn();
            loginAccount.broker = tradeUser.Broker;
            loginAccount.loginUserId = tradeUser.AccountIndex.id;
            // The password is sent only when it is to be saved and as an empty string otherwise,
            // while the PIN is always sent.
            loginAccount.psw = isSavePwd ? tradeUser.Password : string.Empty;
            loginAccount.pin = tradeUser.PIN;
            return DataManager.Instance.AuthenService.UpdateTradeLoginUser(loginAccount);
        }


        /// <summary>
        /// 添加断开连接的账户
        /// </summary>
        /// <param name="interLoginId"></param>
        public void AddDisConnectedUser(NativeInterLoginId interLoginId)
        {
            // Adding an account already present just overwrites its entry, so repeated disconnects
            // keep one entry.
            TradeUserData.disConnectedUser.AddOrUpdate(interLoginId, interLoginId, (key, oldValue) => { return interLoginId; });
        }

        /// <summary>
        /// 删除断开连接的账户
        /// </summary>
        /// <param name="interLoginId"></param>
        public void RemoveDisConnectedUser(NativeInterLoginId interLoginId)
        {
            NativeInterLoginId tmpNativeInterLoginId;
            // Removing an account that is not listed does nothing.
            TradeUserData.disConnectedUser.TryRemove(interLoginId, out tmpNativeInterLoginId);
        }

        /// <summary>
        /// 判断该账户是否断开
        /// </summary>
        /// <param name="interLoginId"></param>
        /// <returns></returns>
        public bool IsDisConnectedUser(NativeInterLoginId interLoginId)
        {
            return disConnectedUser.ContainsKey(interLoginId);
        }

        /// <summary>
        /// 获取断开的账户数量
        /// </summary>
        /// <returns></returns>
        public int GetDisConnectedCount()
        {
            if (disConnectedUser == null) return 0;
            return disConnectedUser.Count;
        }

        /// <summary>
        /// Reads the disconnected user list.
        /// </summary>
        /// <returns>The disconnected user list.</returns>
        public List<NativeInterLoginId> ReadDisConnectedUserList()
        {
            // Returns a snapshot list; later changes to the set do not affect it.
            return disConnectedUser.Values.ToList();
        }
    }
}
