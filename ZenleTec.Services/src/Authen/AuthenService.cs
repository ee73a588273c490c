using System;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using CyvaNix.Common;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Services.Model.Authen;
using ZenleTec.Services.Model.TradeAccount;
using ZenleTec.Services.Trade;

namespace ZenleTec.Services.Authen
{
    /// <summary>
    /// 软件权限和交易账户权限服务，权限数据由 DataManager 的认证服务从服务器加载
    /// </summary>
    public class AuthenService
    {
        private static readonly Lazy<AuthenService> m_Instance = new Lazy<AuthenService>(() => new AuthenService());

        public static AuthenService Instance { get { return m_Instance.Value; } }

        /// <summary>
        /// 登录后加载权限用的请求，Init 之前为空
        /// </summary>
        private NativeReqUserPrivilegeField m_ReqUserPrivilege = new NativeReqUserPrivilegeField();

        private IAuthenticationClr Authen { get { return DataManager.Instance.AuthenService; } }

        /// <summary>
        /// 当前登录用户名
        /// </summary>
        public string UserName { get { return m_ReqUserPrivilege.userId; } }

        /// <summary>
        /// 每日重置权限时网络连续失败的次数
        /// </summary>
        public int NetErrorTimes { get; set; }

        public bool IsOffline { get { return DefineHelper.Instance.LoginFlag == NativeLoginFlag.L_OFFLINE; } }

        /// <summary>
        /// 交易账户权限已从服务器加载过
        /// </summary>
        public bool IsTradePrivilegeInited { get; private set; }

        public void Init(NativeReqUserPrivilegeField reqUserPrivilege)
        {
            m_ReqUserPrivilege = reqUserPrivilege;
        }

        /// <summary>
        /// 从服务器加载软件权限，bNetError 为 true 表示请求失败
        /// </summary>
        public void RefreshSoftAuthenFromServer(out bool bNetError)
        {
            bNetError = !Authen.RefreshAuthenFromServer(m_ReqUserPrivilege).Succcess;
        }

        /// <summary>
        /// 从服务器加载所有交易账户的权限，bNetError 为 true 表示请求失败
        /// </summary>
        public void RefreshTradeAuthenFromServer(out bool bNetError)
        {
            bNetError = !Authen.RefreshAllAccountAuthenFromServer(m_ReqUserPrivilege).Succcess;
            IsTradePrivilegeInited = true;
        }

        public void RefreshPrivilegeInfos()
        {
            bool bNetError;
            RefreshSoftAuthenFromServer(out bNetError);
            RefreshTradeAuthenFromServer(out bNetError);
        }

        public PrivilegeQryResult QryUserPrivilege(NativePrivilegeType privilegeType)
        {
            return ToQryResult(Authen.QryUserPrivilege(privilegeType));
        }

        public PrivilegeQryResult QryTradeAccountPrivilege(string tradeId, long comdId, NativePrivilegeType privilegeType, bool qryNext = false)
        {
            return ToQryResult(Authen.QryTradeAccountPrivilege(tradeId, (int)comdId, privilegeType, qryNext));
        }

        private static PrivilegeQryResult ToQryResult(NativePrivilegeField field)
        {
            if (field == null)
                return new PrivilegeQryResult(false);
            return new PrivilegeQryResult(field.valid, field.value, field.expireTime);
        }

        public List<PrivilegeInfo> GetSoftPrivilegeInfos(bool complete)
        {
            var rsp = Authen.QryUserPrivilegeAll(complete);
            return ToPrivilegeInfos(rsp == null ? null : rsp.functions);
        }

        public List<PrivilegeInfo> GetTradeAccountPrivilegeInfos(string tradeId, long comdId, bool complete)
        {
            var rsp = Authen.QryTradeAccountPrivilegeAll(tradeId, (int)comdId, false, complete);
            return ToPrivilegeInfos(rsp == null ? null : rsp.functions);
        }

        private static List<PrivilegeInfo> ToPrivilegeInfos(NativePrivilegeField[] functions)
        {
            if (functions == null)
                return new List<PrivilegeInfo>();
            return functions.Where(f => f != null).Select(f => new PrivilegeInfo(f)).ToList();
        }

        /// <summary>
        /// 已到期的软件权限；没有到期日（1970年及以前）的不算到期
        /// </summary>
        public List<NativePrivilegeType> CheckExpireUserPrivilege()
        {
            return GetSoftPrivilegeInfos(true).Where(IsExpired).Select(p => p.Type).ToList();
        }

        /// <summary>
        /// 对每个交易账户已到期的权限调用 expiredAction
        /// </summary>
        public void CheckAllExpireTradePrivilege(Action<InvestorAccountID, NativePrivilegeType> expiredAction)
        {
            foreach (var account in TradeService.Instance.GetAllInvestorAccount(true))
            {
                foreach (var privilege in GetTradeAccountPrivilegeInfos(account.Code, account.BrokeID.ID, true).Where(IsExpired))
                {
                    expiredAction(account, privilege.Type);
                }
            }
        }

        private static bool IsExpired(PrivilegeInfo info)
        {
            return info.ExpireTime.Year > 1970 && info.Expired;
        }

        /// <summary>
        /// 访问外网用的代理，没有配置时 Host 为空
        /// </summary>
        public ClientUtils.TBProxyInfo QryTbProxyInfo()
        {
            var info = new NativeProxyInfo();
            Authen.getHttpProxyInfo(ref info);
            return new ClientUtils.TBProxyInfo
            {
                Host = info.host,
                Port = info.port,
                User = info.user,
                Pwd = info.pass
            };
        }
    }
}
