/*
 * How two conditions combine: both (0) or either (1).
 */
namespace ZenleTec.Modules.Entities.Rpt
{
    public enum LogicalType
    {
        OneAndTwo = 0,
        OneOrTwo
    }
}
