/*
 * Picks key down or key up for local events; values equal WmKeydown and WmKeyup.
 */
namespace HotkeyManagement.Win
{
    public enum RaiseLocalEvent
    {
        OnKeyDown = 256,
        OnKeyUp = 257
    }
}
