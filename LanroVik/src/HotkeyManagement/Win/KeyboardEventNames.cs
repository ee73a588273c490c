/*
 * Names the two keyboard event kinds, key down and key up.
 */
namespace HotkeyManagement.Win
{
    public enum KeyboardEventNames
    {
        KeyDown, KeyUp
    }
}
