/*
 * Gathers what is needed to log in to a trading account (account, channel, password, and save and
 * auto-login flags) and turns it into the native proxy login structure. The constructor fills
 * account and channel; the rest are set afterwards, and ConvertToNativeProxyAccountLogin reads
 * them when called, so set them first.
 */
using System;
using ZenleTec.Services.Model.TradeAccount;
using tbnative = torsafen;

namespace ZenleTec.Services.Trade
{
    /// <summary>
    /// 交易账户登录参数配置
    /// </summary>
    public class AccountLogin
    {
        /// <summary>
        /// 重载构造函数
        /// </summary>
        /// <param name="accountId">交易账户信息</param>
        /// <param name="channelID">通道ID</param>
        public AccountLogin(TradingAccountID accountId, ChannelID channelID)
        {
            this.AccountID = accountId;
            this.ChannelID = channelID;
        }

        /// <summary>
        /// 交易账户信息
        /// </summary>
        public TradingAccountID AccountID { get; set; }

        /// <summary>
        /// 通道ID
        /// </summary>
        public ChannelID ChannelID { get; set; }


        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 是否记住密码
        /// </summary>
        public Boolean IsSavePwd { get; set; }

        /// <summary>
        /// 是否自动登录
        /// </summary>
        public Boolean IsAutoLogin { get; set; }

        /// <summary>
        /// 转换NativeProxy账户登录信息
        /// </summary>
        /// <returns>NativeProxy账户登录信息</returns>
        public tbnative.NativeAccountLoginField ConvertToNativeProxyAccountLogin()
        {
            // Account and channel go through their own conversion methods, Password is copied as
            // is, and IsSavePwd maps to isSavePassword; IsAutoLogin is not carried over. Each call
            // builds a new object, so later property changes need another call.
            return new tbnative.NativeAccountLoginField
            {
                AccountID = AccountID.ConverToNativeProxyAccountID(),
                ChannelID = ChannelID.ConverToNativeChannel(),
                pwd = Password,
                isSavePassword = IsSavePwd
            };
        }
    }
}
