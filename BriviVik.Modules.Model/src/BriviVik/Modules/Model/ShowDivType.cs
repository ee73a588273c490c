/*
 * Two members, Primary and Secondary, with implicit values 0 and 1.
 */
namespace BriviVik.Modules.Model
{
    public enum ShowDivType
    {
        Primary, Secondary
    }
}
