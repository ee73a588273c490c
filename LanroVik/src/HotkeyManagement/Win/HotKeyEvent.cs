/*
 * Declares the handler signature for hotkey events, receiving sender and HotKeyEventArgs data.
 */
namespace HotkeyManagement.Win
{
    public delegate void HotKeyEventHandler(object sender, HotKeyEventArgs e);
}
