/*
 * Collects Win32 constants for mouse activation, system commands, mouse messages and tree-view
 * items, and declares user32 SendMessage for sending a TVITEM by reference. FormEx uses
 * WM_SYSCOMMAND and SC_CLOSE to catch the close command.
 */
using System.Runtime.InteropServices;

namespace LanroVik
{
    //定义win32函数模块，主要是SendMessage 方法
    public class WinConst
    {
        /// <summary>
        /// The MA_ values are the results a window can return for WM_MOUSEACTIVATE.
        /// </summary>
        public const int MA_ACTIVATE = 1;

        public const int MA_ACTIVATEANDEAT = 2;

        public const int MA_NOACTIVATE = 3;

        public const int MA_NOACTIVATEANDEAT = 4;

        /// <summary>
        /// Compared against wParam after its low four bits are masked off.
        /// </summary>
        public const int SC_CLOSE = 0xF060;

        public const int SC_MINIMIZE = 0xF020;

        public const int SC_MAXIMIZE = 0xF030;

        public const int WM_MOUSEACTIVATE = 0x0021;

        public const int WM_SYSCOMMAND = 0x112;

        public const int WM_MOUSEMOVE = 0x0200;

        public const int WM_LBUTTONCLK = 0x0201;

        public const int WM_LBUTTONDBLCLK = 0x0203;

        public const int WM_RBUTTONDOWN = 0x204;

        public const int TVIF_STATE = 8;

        public const int TVIS_STATEIMAGEMASK = 0xF000;

        public const int TV_HideCheckBox = 0x22C3;

        public const int TV_FIRST = 0x1100;

        /// <summary>
        /// Tree-view messages are offsets from TV_FIRST: 0x1100 + 63 is 0x113F.
        /// </summary>
        public const int TVM_SETITEM = TV_FIRST + 63;

        // 引用user32.dll的SendMessage方法
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern nint SendMessage(nint hwnd, int msg, nint wParam, ref TVITEM lParam);
    }
}
