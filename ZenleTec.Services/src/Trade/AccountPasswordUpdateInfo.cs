/*
 * Carries a trading account's old and new login password, together with its account and channel
 * IDs, and copies them into a NativeAccountPwdField for the native proxy layer. Callers set OldPwd
 * and NewPwd after construction and before conversion.
 */
using torsafen;
using ZenleTec.Services.Model.TradeAccount;

namespace ZenleTec.Services.Trade
{
    /// <summary>
    /// 用于帐户登录密码修改
    /// </summary>
    public class AccountPasswordUpdateInfo
    {
        public AccountPasswordUpdateInfo(TradingAccountID accountID, ChannelID channelID)
        {
            this.AccountID = accountID;
            this.ChannelID = channelID;
        }

        /// <summary>
        /// 交易帐户ID
        /// </summary>
        public TradingAccountID AccountID { get; private set; }

        /// <summary>
        /// 通道ID
        /// </summary>
        public ChannelID ChannelID { get; set; }

        /// <summary>
        /// 旧密码
        /// </summary>
        public string OldPwd { get; set; }

        /// <summary>
        /// 新密码
        /// </summary>
        public string NewPwd { get; set; }

        /// <summary>
        /// 转换成NativeProxy需要的帐户密码修改对像
        /// </summary>
        /// <returns></returns>
        public NativeAccountPwdField ConverToNativeProxyInfo()
        {
            // Each ID is converted by its own method. Both passwords are assigned as the same
            // string references, so a null OldPwd or NewPwd stays null in the native field.
            return new NativeAccountPwdField()
            {
                id = this.AccountID.ConverToNativeProxyAccountID(),
                lastpwd = this.OldPwd,
                newtpwd = this.NewPwd,
                ChannelID = this.ChannelID.ConverToNativeChannel(),
            };
        }
    }
}
