/*
 * Import modes numbered 0 to 4 as plain codes; the enum has no [Flags] attribute.
 */
namespace BriviVik.Modules.Entities
{
    public enum ETradeCustomImportFlag
    {
        None=0,
        Volume=0x1,
        Weight = 0x2,
        MarketValue = 0x3,
        Custom = 0x4,
    }
}
