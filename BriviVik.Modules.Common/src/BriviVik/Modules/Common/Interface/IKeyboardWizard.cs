/*
 * Contract with one member, HideWindows, which takes no arguments.
 */
namespace BriviVik.Modules.Common.Interface
{
    public interface IKeyboardWizard
    {
        void HideWindows();
    }
}
