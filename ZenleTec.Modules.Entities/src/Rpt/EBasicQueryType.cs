/*
 * Two kinds of basic query, Slice as 0 and Des as 1.
 */
namespace ZenleTec.Modules.Entities.Rpt
{
    public enum EBasicQueryType
    {
        Slice = 0,
        Des = 1,
    }
}
