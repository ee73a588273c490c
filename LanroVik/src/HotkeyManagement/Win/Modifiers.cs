/*
 * Flags enum of modifier keys; powers of two combine, e.g. Control|Shift = 6.
 */
using System;

namespace HotkeyManagement.Win
{
    [Flags]
    public enum Modifiers
    {
        None = 0,
        Alt = 1,
        Control = 2,
        Shift = 4,
        Win = 8
    }
}
