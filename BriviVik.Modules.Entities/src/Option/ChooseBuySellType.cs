/*
 * Direction of a chosen leg; the explicit values put PUT_SELL at 2 before PUT_BUY at 3.
 */
namespace BriviVik.Modules.Entities.Option
{
    public enum ChooseBuySellType
    {
        CALL_BUY = 0,
        CALL_SELL = 1,
        PUT_SELL = 2,
        PUT_BUY = 3,
        Buy_Target = 4,
        Sell_Target = 5,
        UnkownType = 6
    }
}
