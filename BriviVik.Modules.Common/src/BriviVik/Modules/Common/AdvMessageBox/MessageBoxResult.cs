/*
 * Result codes for a dialog's buttons, valued one through five.
 */
namespace BriviVik.Modules.Common.AdvMessageBox
{
    public enum MessageBoxResult
    {
        Button1 = 1,
        Button2 = 2,
        Button3 = 3,
        Button4 = 4,
        Button5 = 5,
    }
}
