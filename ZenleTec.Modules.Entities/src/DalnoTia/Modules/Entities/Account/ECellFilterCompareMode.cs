/*
 * Comparison modes a cell filter can use, numbered 0 to 4.
 */
namespace DalnoTia.Modules.Entities.Account
{
    public enum ECellFilterCompareMode
    {
        EQ = 0,
        NEQ = 1,
        GT = 2,
        LT = 3,
        Contains = 4,
    }
}
