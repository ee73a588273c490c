using System;
using System.Windows.Forms;

namespace HotkeyManagement.Win
{
    /// <summary>
    /// A registered hot key was pressed.
    /// </summary>
    public class HotKeyEventArgs : EventArgs
    {
        public HotKeyEventArgs(Modifiers modifier, Keys key)
        {
            Modifier = modifier;
            Key = key;
        }

        public Modifiers Modifier { get; }

        public Keys Key { get; }
    }

    public class LocalHotKeyEventArgs : EventArgs
    {
        public LocalHotKeyEventArgs(LocalHotKey hotKey)
        {
            HotKey = hotKey;
        }

        public LocalHotKey HotKey { get; }
    }

    public class GlobalHotKeyEventArgs : EventArgs
    {
        public GlobalHotKeyEventArgs(GlobalHotKey hotKey)
        {
            HotKey = hotKey;
        }

        public GlobalHotKey HotKey { get; }
    }

    /// <summary>
    /// The second key of a chord was pressed after its first combination.
    /// </summary>
    public class ChordHotKeyEventArgs : HotKeyEventArgs
    {
        public ChordHotKeyEventArgs(Modifiers modifier, Keys key) : base(modifier, key)
        {
        }
    }

    /// <summary>
    /// The first combination of a chord was pressed; the manager waits for the second key.
    /// </summary>
    public class PreChordHotKeyEventArgs : HotKeyEventArgs
    {
        public PreChordHotKeyEventArgs(Modifiers modifier, Keys key) : base(modifier, key)
        {
        }
    }

    /// <summary>
    /// A key went down or up while the keyboard hook was set.
    /// </summary>
    public class KeyboardHookEventArgs : EventArgs
    {
        public KeyboardHookEventArgs(Keys key, KeyboardEventNames eventName)
        {
            Key = key;
            KeyboardEventName = eventName;
        }

        public Keys Key { get; }

        public KeyboardEventNames KeyboardEventName { get; }

        public bool Handled { get; set; }
    }

    /// <summary>
    /// A HotKeyControl took a new combination (or had it removed).
    /// </summary>
    public class HotKeyIsSetEventArgs : EventArgs
    {
        public HotKeyIsSetEventArgs(Modifiers userModifier, Keys userKey)
        {
            UserModifier = userModifier;
            UserKey = userKey;
        }

        public Modifiers UserModifier { get; }

        public Keys UserKey { get; }

        /// <summary>
        /// The combination as text, e.g. "Ctrl + Shift + K".
        /// </summary>
        public string Shortcut => HotKeyShared.CombineShortcut(UserModifier, UserKey);
    }
}
