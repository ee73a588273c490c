/*
 * Extension helpers that judge whether a trading account is online, either from its cached status
 * in TradeUserData.DtTradeUsers or from whether the data center holds cached capital for it. The
 * account-id overloads look the entity up by userId and return false when it is not cached.
 */
using System;
using torsafen;
using BriviVik.Modules.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Properties;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.Services.Futures
{
    public static class TradeUserDataExtensions
    {
        private static DataCenter _dataCenter;

        private static System.Collections.Generic.IDictionary<NativeInterLoginId, TradeUserEntity> GetAccounts()
        {
            return TradeUserData.DtTradeUsers;
        }

        /// <summary>
        /// Resolved lazily from DataManager. A null result is not stored, so later calls try again.
        /// </summary>
        private static DataCenter dataCenter => _dataCenter ?? (_dataCenter = DataManager.Instance.DataCenter);

        [Obsolete("该方法存在未知风险，仅通过判断状态是否为`AS_NULL`来判断账户是否在线")]
        private static bool IsOnline_Unsafe_NotAsNull(this TradeUserEntity user)
        {
            // Six failure or offline statuses count as offline; every other status, including
            // AS_ON_SERVICE, counts as online.
            switch (user.AccountStatus)
            {
                case NativeAccountStatus.AS_NULL:
                case NativeAccountStatus.AS_DISCONNCTED:
                case NativeAccountStatus.AS_AUTHENTCATE_FAILED:
                case NativeAccountStatus.AS_LOGOUT:
                case NativeAccountStatus.AS_LOGIN_FAILED:
                case NativeAccountStatus.AS_CONNCT_FAILED:
                    return false;
                default:
                    return true;
            }
        }

        public static bool IsOnline_Safe_HasCapital(this NativeTradeAccountID user)
        {
            if (dataCenter == null)
            {
                Logger.Warn(string.Format(Resource.MethodErrorFormatString, @"IsOnline_Safe_HasCapital", @"dataCenter"));
                return false;
            }

            CapitalEntity pie;
            // Online here means the capital cache holds an entry for the account; the fetched
            // capital itself is discarded.
            return dataCenter.CapitalData.HasCacheCapital(user, out pie);
        }

        public static bool IsOnService(this TradeUserEntity user)
        {
            // Stricter than the status switch above, since only AS_ON_SERVICE counts.
            return user.AccountStatus == NativeAccountStatus.AS_ON_SERVICE;
        }

        [Obsolete("该方法存在未知风险，仅通过判断状态是否为`AS_NULL`来判断账户是否在线")]
        public static bool IsOnline_Unsafe_NotAsNull(this NativeTradeAccountID account)
        {
            return GetAccounts().TryGetValue(account.userId, out TradeUserEntity user) && user.IsOnline_Unsafe_NotAsNull();
        }

        public static bool IsOnService(this NativeTradeAccountID account)
        {
            return GetAccounts().TryGetValue(account.userId, out TradeUserEntity user) && user.IsOnService();
        }
    }
}
