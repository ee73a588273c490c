/*
 * Holds one keyboard hook record: virtual key, scan code, flags, time and extra info.
 */
using System;

namespace HotkeyManagement.Win
{
    public struct KeyboardHookStruct
    {
        public int VirtualKeyCode;

        public int ScanCode;

        public int Flags;

        public int Time;

        public int ExtraInfo;
    }
}
