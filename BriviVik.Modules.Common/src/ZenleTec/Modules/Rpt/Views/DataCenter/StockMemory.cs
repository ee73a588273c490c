using torsafen;
using ZenleTec.Modules.Rpt.Views.DataCenter.SecurityFunds;

namespace ZenleTec.Modules.Rpt.Views.DataCenter
{
    /// <summary>
    /// 证券/模拟/云端账户的下载记忆：删除交易记录后清空该账户已记下的日期，下次全部重新获取。
    /// </summary>
    public static class StockMemory
    {
        public static void Reset(NativeTradeAccountID account)
        {
            NoDataMemory.Reset(account.tradeId);
        }
    }
}
