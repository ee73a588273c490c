/*
 * Trade signal types from 1 to 4: open long, close long, open short, close short.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Tactic
{
    public enum ETacticsSymbleType
    {
        [EnumDescription("多头建仓")]
        Buy =1 ,
        [EnumDescription("多头平仓")]
        Sell =2,
        [EnumDescription("空头建仓")]
        SellShort =3,
        [EnumDescription("空头平仓")]
        BuyToCover=4
    }
}
