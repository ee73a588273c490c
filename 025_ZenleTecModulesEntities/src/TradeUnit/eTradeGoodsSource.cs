namespace ZenleTec.Modules.Entities.TradeUnit
{
   public enum eTradeGoodsSource
    {
        /// <summary>
        /// Where the trade goods come from. User is 0.
        /// </summary>
        User = 0,//界面设置方式
        Formular = 1//YY码设置方式
    }
}
