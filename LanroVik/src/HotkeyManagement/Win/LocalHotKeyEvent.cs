/*
 * Declares the handler signature for local hotkey events, receiving sender and
 * LocalHotKeyEventArgs.
 */
namespace HotkeyManagement.Win
{
    public delegate void LocalHotKeyEventHandler(object sender, LocalHotKeyEventArgs e);
}
