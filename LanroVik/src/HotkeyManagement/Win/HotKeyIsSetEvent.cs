/*
 * Declares the handler signature raised with HotKeyIsSetEventArgs, taking the sender plus that
 * data.
 */
namespace HotkeyManagement.Win
{
    public delegate void HotKeyIsSetEventHandler(object sender, HotKeyIsSetEventArgs e);
}
