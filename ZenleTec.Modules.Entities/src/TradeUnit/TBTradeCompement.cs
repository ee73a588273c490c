namespace ZenleTec.Modules.Entities.TradeUnit
{
    public enum TBTradeCompement
    {
        /// <summary>
        /// Trade query pages. Order, 2, and OrderTrade, 4, are separate members.
        /// </summary>
        Account = 0, //资金账户
        CodeType = 1, //代码类型
        Order = 2, //委托查询
        Trade = 3, //成交查询
        OrderTrade = 4, //查询委托
        Position = 5 //持仓查询
    }
}
