/*
 * Three-state price movement, with NoChange as the zero default.
 */
namespace BriviVik.Modules.Entities
{
    //价格的涨跌状态
    public enum PriceChangeStatus
    {
        NoChange = 0,
        IsUp,
        IsDown
    }
}
