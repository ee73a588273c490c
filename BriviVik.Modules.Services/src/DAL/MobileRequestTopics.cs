/*
 * Topic names for login and logout and for system-setting commands. Login topics join their
 * segments with dots. System-setting topics put a slash after the Root prefix, followed by path
 * segments for the setting, the asset kind (future or stk), and get or set.
 */
namespace BriviVik.Modules.Services.DAL
{
    public static class LoginLogoutConsts
    {
        /// <summary>
        /// 登录命令
        /// </summary>
        internal const string Root = "cmd.account";
        /// <summary>
        /// Each login topic extends Root with one more dot-separated segment.
        /// </summary>
        public const string Login = "cmd.account.login";
        public const string Logout = "cmd.account.logout";
        public const string GetAccounts = "cmd.account.getAccounts";
    }

    public static class SysSettingTopicConsts
    {
        /// <summary>
        /// 系统设置命令
        /// </summary>
        internal const string Root = "sysSetting.access";
        /// <summary>
        /// The setting topics come in pairs: every get has a matching set that differs only in its
        /// last segment.
        /// </summary>
        public const string GetFutureAccountTradeMulti = "sysSetting.access/accTradeMulti/future/get";
        public const string SetFutureAccountTradeMulti = "sysSetting.access/accTradeMulti/future/set";
        public const string GetStockAccountTradeMulti = "sysSetting.access/accTradeMulti/stk/get";
        public const string SetStockAccountTradeMulti = "sysSetting.access/accTradeMulti/stk/set";
        public const string GetFutureBenchmarkInterest = "sysSetting.access/benchmarkInterest/future/get";
        public const string SetFutureBenchmarkInterest = "sysSetting.access/benchmarkInterest/future/set";
        public const string GetStockBenchmarkInterest = "sysSetting.access/benchmarkInterest/stk/get";
        public const string SetStockBenchmarkInterest = "sysSetting.access/benchmarkInterest/stk/set";
    }
}
