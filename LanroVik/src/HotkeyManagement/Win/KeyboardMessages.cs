/*
 * Gives integer message identifiers for key down, key up, system key down/up and hotkey.
 */
namespace HotkeyManagement.Win
{
    internal enum KeyboardMessages
    {
        WmKeydown = 256,
        WmKeyup = 257,
        WmSyskeydown = 260,
        WmSyskeyup = 261,
        WmHotKey = 786
    }
}
