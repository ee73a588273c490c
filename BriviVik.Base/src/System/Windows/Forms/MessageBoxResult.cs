/*
 * Numbers message box buttons by position, starting at one.
 */
namespace System.Windows.Forms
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
