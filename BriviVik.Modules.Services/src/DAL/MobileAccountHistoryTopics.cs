/*
 * Holds the topic strings for account-history commands; every public topic is the Root value
 * followed by a slash and an action name.
 */
namespace BriviVik.Modules.Services.DAL
{
    public static class MobileAccountHistoryTopics
    {
        /// <summary>
        /// 历史账户命令
        /// </summary>
        internal const string Root = "accounthistory.cmd";

        /// <summary>
        /// These are static readonly rather than const like Root, so they are read at run time and
        /// cannot serve where a compile-time constant is required, such as a switch case label.
        /// </summary>
        public static readonly string BeginAccounts = "accounthistory.cmd/beginAccounts";

        public static readonly string Accounts = "accounthistory.cmd/accounts";

        public static readonly string DestroyAccounts = "accounthistory.cmd/destroyAccounts";

        public static readonly string BeginQuery = "accounthistory.cmd/beginQuery";

        public static readonly string Query = "accounthistory.cmd/query";

        /// <summary>
        /// The three page topics drop the Get prefix in their action segment; for example,
        /// GetQueryTradePage maps to queryTradePage.
        /// </summary>
        public static readonly string GetQueryPositionPage = "accounthistory.cmd/queryPositionPage";

        public static readonly string GetQueryOrderPage = "accounthistory.cmd/queryOrderPage";

        public static readonly string GetQueryTradePage = "accounthistory.cmd/queryTradePage";

        public static readonly string DestroyQuery = "accounthistory.cmd/destroyQuery";
    }
}
