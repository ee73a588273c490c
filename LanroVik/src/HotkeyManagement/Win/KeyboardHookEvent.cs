/*
 * Declares the handler signature for keyboard hook events, receiving sender and
 * KeyboardHookEventArgs.
 */
namespace HotkeyManagement.Win
{
    public delegate void KeyboardHookEventHandler(object sender, KeyboardHookEventArgs e);
}
