/*
 * Two application instance kinds; by default numbering PC is 0 and Dir is 1.
 */
namespace BriviVik.Common
{
    public enum eAppInstanceType
    {
        PC,
        Dir
    }
}
