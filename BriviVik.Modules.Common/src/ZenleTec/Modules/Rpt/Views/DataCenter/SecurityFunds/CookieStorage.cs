/*
 * Keeps one login cookie per trade id in a process-wide singleton. It is backed by a concurrent
 * dictionary, so callers on several threads need no extra locking. AddOrUpdate replaces any
 * earlier cookie for the same id, and both methods log the trade id they handle.
 */
namespace ZenleTec.Modules.Rpt.Views.DataCenter.SecurityFunds
{
    using System.Collections.Concurrent;
    using System.Net;
    using CyvaNix.Log;

    public class CookieStorage
    {
        readonly ConcurrentDictionary<string, Cookie> cookies = new ConcurrentDictionary<string, Cookie>();
        /// <summary>
        /// Private, so Instance is the only store.
        /// </summary>
        CookieStorage()
        {

        }
        public void AddOrUpdate(string tradeId,Cookie cookie)
        {
            CyvaNix.Log.Logger.Info($"添加或更新交易账户凭证：{tradeId}");
            cookies.AddOrUpdate(tradeId, cookie, (x, y) => { return cookie; });
        }
        public bool TryGet(string tradeId,out Cookie cookie)
        {
            bool succeed = cookies.TryGetValue(tradeId, out cookie);
            CyvaNix.Log.Logger.Info(succeed ? $"获取到交易账户{tradeId}的登录凭证" : $"未获取到交易账户{tradeId}的登录凭证");
            return succeed;
        }
        public static CookieStorage Instance { get; } = new CookieStorage();
    }
}
