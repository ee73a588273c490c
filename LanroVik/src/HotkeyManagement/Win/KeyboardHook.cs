using System;
using System.Windows.Forms;

namespace HotkeyManagement.Win
{
    /// <summary>
    /// Reports every key that goes down or up in the program. It watches the program's own message
    /// loop, so it sees the keys while one of the program's windows has the focus.
    /// </summary>
    public class KeyboardHook : IMessageFilter
    {
        private bool isSet;

        public event KeyboardHookEventHandler KeyDown;

        public event KeyboardHookEventHandler KeyUp;

        public void SetHook()
        {
            if (!isSet)
            {
                Application.AddMessageFilter(this);
                isSet = true;
            }
        }

        public void Unhook()
        {
            Application.RemoveMessageFilter(this);
            isSet = false;
        }

        public bool PreFilterMessage(ref Message m)
        {
            bool down = m.Msg == (int)KeyboardMessages.WmKeydown || m.Msg == (int)KeyboardMessages.WmSyskeydown;
            bool up = m.Msg == (int)KeyboardMessages.WmKeyup || m.Msg == (int)KeyboardMessages.WmSyskeyup;
            if (!down && !up)
            {
                return false;
            }
            Keys key = (Keys)((int)(long)m.WParam) & Keys.KeyCode;
            KeyboardHookEventArgs e = new KeyboardHookEventArgs(key, down ? KeyboardEventNames.KeyDown : KeyboardEventNames.KeyUp);
            (down ? KeyDown : KeyUp)?.Invoke(this, e);
            return e.Handled;
        }
    }
}
