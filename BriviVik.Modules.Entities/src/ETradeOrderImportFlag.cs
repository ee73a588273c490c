/*
 * Order import modes as distinct codes 0 to 3, with None as the default.
 */
namespace BriviVik.Modules.Entities
{
    public enum ETradeOrderImportFlag
    {
        None = 0x0,
        Volume = 0x1,
        Lever = 0x2,
        MarketValue = 0x3
    }
}
