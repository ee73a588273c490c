/*
 * Targets a cell filter can apply to; All is zero, the default value.
 */
namespace DalnoTia.Modules.Entities.Account
{
    public enum ECellFilterOpearateObject
    {
        All = 0,
        Order = 1,
        Pattern = 2,
    }
}
