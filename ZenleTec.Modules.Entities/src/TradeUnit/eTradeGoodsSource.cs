namespace ZenleTec.Modules.Entities.TradeUnit
{
   public enum eTradeGoodsSource
    {
        /// <summary>
        /// Where the trade goods come from. User is 0.
        /// </summary>
        None = -1,//无来源
        User = 0,//界面设置方式
        Formular = 1,//YY码设置方式
        Plate = 2,//板块(无品种设置)
        Borrow = 3,//借用(共享)品种
        tsDynamic = 4,//动态品种
        tgsCombiDay = 5,//组合日线品种
        MultiAdjacentOption = 6//多档相邻期权
    }
}
