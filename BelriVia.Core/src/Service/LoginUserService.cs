using System;
using System.Collections.Generic;
using BriviVik.Modules.Entities.Bind;
using CyvaNix.Common;
using Newtonsoft.Json;
using torsafen;

namespace BelriVia.Core.Service
{
    /// <summary>
    /// 登录用户信息：从认证服务读取手机号、绑定的社交账号和推广信息，写入 DefineHelper.Instance.BindInfo
    /// </summary>
    public class LoginUserService
    {
        private readonly IAuthenticationClr authen;
        private readonly string userName;

        public LoginUserService(IAuthenticationClr authen, string userName)
        {
            this.authen = authen;
            this.userName = userName;
        }

        /// <summary>
        /// 查询用户信息（手机号）
        /// </summary>
        public void GetInfo()
        {
            var info = new NativeUserInfoRsp();
            var err = authen.QryUserInfo(ref info);
            if (err.Succcess && info != null)
            {
                DefineHelper.Instance.BindInfo.TelPhone = info.phoneNumber;
            }
        }

        /// <summary>
        /// 查询全部绑定信息，按绑定类型缓存社交账号
        /// </summary>
        public void CheckInitBoundInfos()
        {
            var res = Invoke<List<BoundInfo>>(NativeSocialInvokeType.SIT_QRY_ALL_BIND_INFO);
            if (res == null) return;
            var socials = DefineHelper.Instance.BindInfo.DtUserBindSocials;
            socials.Clear();
            foreach (var item in res)
            {
                socials[item.type] = item.social;
            }
        }

        /// <summary>
        /// 刷新缓存的微信昵称
        /// </summary>
        public void RefreshChcheWechatName()
        {
            var name = Invoke<string>(NativeSocialInvokeType.SIT_QRY_SOCIAL_CACHEDUSER);
            if (name != null)
            {
                DefineHelper.Instance.BindInfo.DtUserBindSocials[UserBindInfo.WechartName] = name;
            }
        }

        /// <summary>
        /// 刷新推广信息（资产积分）
        /// </summary>
        public void RefreshPromotionInfo(Action onRefreshed)
        {
            var credit = Invoke<long?>(NativeSocialInvokeType.SIT_QRY_PROMOTION_INFO);
            if (credit.HasValue)
            {
                DefineHelper.Instance.BindInfo.AssetCredit = credit.Value;
            }
            onRefreshed?.Invoke();
        }

        private T Invoke<T>(NativeSocialInvokeType type)
        {
            string json = string.Empty;
            try
            {
                var err = authen.SocialInvoke(type, JsonConvert.SerializeObject(new { user = userName }), ref json);
                if (!err.Succcess || string.IsNullOrEmpty(json)) return default(T);
                var res = JsonConvert.DeserializeObject<Response<T>>(BindReqRes.ConvertToUtf8(json));
                return res == null || res.error != null ? default(T) : res.result;
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error(ex.ToString());
                return default(T);
            }
        }

        private class Response<T>
        {
            public BindErrorResData error { get; set; }
            public T result { get; set; }
        }

        private class BoundInfo
        {
            public int type { get; set; }
            public string social { get; set; }
        }
    }
}
