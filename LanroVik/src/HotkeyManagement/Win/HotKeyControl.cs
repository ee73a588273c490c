using System.Windows.Forms;

namespace HotkeyManagement.Win
{
    /// <summary>
    /// A text box that takes a key combination instead of text. Back or Delete alone removes the
    /// combination.
    /// </summary>
    public class HotKeyControl : TextBox
    {
        private readonly ToolTip toolTip = new ToolTip();
        private string toolTipText;

        public HotKeyControl()
        {
            ShortcutsEnabled = false;
        }

        /// <summary>
        /// When true, a key without Ctrl, Shift or Alt is not taken.
        /// </summary>
        public bool ForceModifiers { get; set; } = true;

        public Modifiers UserModifier { get; private set; }

        public Keys UserKey { get; private set; }

        public string ToolTip
        {
            get { return toolTipText; }
            set
            {
                toolTipText = value;
                toolTip.SetToolTip(this, value);
            }
        }

        public event HotKeyIsSetEventHandler HotKeyIsSet;

        public event HotKeyIsSetEventHandler HotKeyRemove;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            e.SuppressKeyPress = true;
            e.Handled = true;
            Modifiers modifier = HotKeyShared.ToModifiers(e.Modifiers);
            Keys key = e.KeyCode;
            if (modifier == Modifiers.None && (key == Keys.Back || key == Keys.Delete))
            {
                HotKeyIsSetEventArgs removed = new HotKeyIsSetEventArgs(UserModifier, UserKey);
                UserModifier = Modifiers.None;
                UserKey = Keys.None;
                Text = string.Empty;
                HotKeyRemove?.Invoke(this, removed);
                return;
            }
            if (key == Keys.ControlKey || key == Keys.ShiftKey || key == Keys.Menu || (ForceModifiers && modifier == Modifiers.None))
            {
                return;
            }
            UserModifier = modifier;
            UserKey = key;
            Text = HotKeyShared.CombineShortcut(modifier, key);
            HotKeyIsSet?.Invoke(this, new HotKeyIsSetEventArgs(modifier, key));
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            e.Handled = true;
        }
    }
}
