/*
 * Groups integer constants for the keyboard hook, its extended-key flag and key-up flag.
 */
namespace HotkeyManagement.Win
{
    internal enum KeyboardHookEnum
    {
        KeyboardHook = 13,
        Keyboard_ExtendedKey = 1,
        Keyboard_KeyUp = 2
    }
}
