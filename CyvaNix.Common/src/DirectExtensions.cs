using torsafen.FutureBiz;

// ReSharper disable once CheckNamespace
namespace System
{
    /// <summary>
    /// 买卖方向的归类：融资买入、买券还券算买，融券卖出、卖券还款算卖
    /// </summary>
    public static class DirectExtensions
    {
        public static bool IsBuy(this Direct direct)
        {
            return direct == Direct.Buy || direct == Direct.MarginBuying || direct == Direct.SecurityReimbursement;
        }

        public static bool IsSell(this Direct direct)
        {
            return direct == Direct.Sell || direct == Direct.ShortSelling || direct == Direct.SellingReimbursement;
        }
    }
}
