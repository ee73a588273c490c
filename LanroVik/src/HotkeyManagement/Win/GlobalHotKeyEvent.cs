/*
 * Declares the handler signature for global hotkey events, receiving sender and
 * GlobalHotKeyEventArgs.
 */
namespace HotkeyManagement.Win
{
    public delegate void GlobalHotKeyEventHandler(object sender, GlobalHotKeyEventArgs e);
}
