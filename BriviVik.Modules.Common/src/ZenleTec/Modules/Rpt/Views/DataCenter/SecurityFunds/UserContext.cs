/*
 * Holds the login identity for a crawl session, meaning an account and its cookie, with helpers
 * that test whether it is logged in and overwrite one context with another's values.
 */
namespace ZenleTec.Modules.Rpt.Views.DataCenter.SecurityFunds
{
    using System;
    using System.Net;

    public class UserContext
    {
        public string Name { get; set; }

        public Cookie Cookie { get; set; }

        public string Account { get; set; }
    }

    public static class UserContextExtensions
    {
        public static bool IsLogined(this UserContext userContext)
        {
            return !String.IsNullOrWhiteSpace(userContext.Account)
                && userContext.Cookie != null
                && !userContext.Cookie.Expired;
        }

        /// <summary>
        /// Overwrites the fields in place, so every holder of this instance sees the new login.
        /// </summary>
        public static void Copy(this UserContext userContext, UserContext from)
        {
            userContext.Name = from.Name;
            userContext.Cookie = from.Cookie;
            userContext.Account = from.Account;
        }
    }
}
