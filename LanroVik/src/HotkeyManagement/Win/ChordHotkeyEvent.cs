/*
 * Declares the handler signature for chord hotkey events, receiving sender and
 * ChordHotKeyEventArgs.
 */
namespace HotkeyManagement.Win
{
    public delegate void ChordHotKeyEventHandler(object sender, ChordHotKeyEventArgs e);
}
