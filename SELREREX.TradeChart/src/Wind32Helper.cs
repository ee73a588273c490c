/*
 * Exposes the Win32 SetCursorPos call to move the mouse cursor to screen coordinates.
 */
using System.Runtime.InteropServices;

namespace SELREREX.TradeChart
{
    public class Wind32Helper
    {
        [DllImport("user32.dll")]
        public static extern int SetCursorPos(int x, int y);
    }
}
