using System;
using ZenleTec.Services.Model.TradeAccount;

namespace ZenleTec.Services.Trade
{
    /// <summary>
    /// 交易账户密码设置配置
    /// </summary>
    public class AccountSetPwdConfig
    {
        /// <summary>
        /// 重载构造函数
        /// </summary>
        /// <param name="accountID">账户标识</param>
        public AccountSetPwdConfig(TradingAccountID accountID)
        {
            // The account is fixed once constructed, because the setter is private. NewPwd stays
            // null until it is assigned.
            this.AccountID = accountID;
        }

        /// <summary>
        /// 账户标识
        /// </summary>
        public TradingAccountID AccountID { get; private set; }

        /// <summary>
        /// 是否记住密码
        /// </summary>
        public Boolean IsSavePwd { get; set; }

        /// <summary>
        /// 是否自动登录
        /// </summary>
        public Boolean IsAutoLogin { get; set; }

        /// <summary>
        /// 新密码
        /// </summary>
        public string NewPwd { get; set; }
    }
}
