/*
 * Callback that takes no arguments and returns nothing.
 */
namespace BriviVik.Modules.Common
{
    public delegate void ShowColumnDelegate();
}
