/*
 * Declares the handler signature raised with PreChordHotKeyEventArgs, taking sender and that data.
 */
namespace HotkeyManagement.Win
{
    public delegate void PreChordHotkeyEventHandler(object sender, PreChordHotKeyEventArgs e);
}
