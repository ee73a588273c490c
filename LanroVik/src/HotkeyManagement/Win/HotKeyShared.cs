using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace HotkeyManagement.Win
{
    /// <summary>
    /// Converts between a key combination and its text, e.g. Control|Shift with K is
    /// "Ctrl + Shift + K".
    /// </summary>
    public static class HotKeyShared
    {
        private const string Separator = " + ";

        public static string CombineShortcut(Modifiers modifier, Keys key)
        {
            List<string> parts = new List<string>();
            if ((modifier & Modifiers.Control) != 0) parts.Add("Ctrl");
            if ((modifier & Modifiers.Shift) != 0) parts.Add("Shift");
            if ((modifier & Modifiers.Alt) != 0) parts.Add("Alt");
            if ((modifier & Modifiers.Win) != 0) parts.Add("Win");
            if (key != Keys.None) parts.Add(key.ToString());
            return string.Join(Separator, parts);
        }

        /// <summary>
        /// The reverse of CombineShortcut; text that names no key gives Keys.None.
        /// </summary>
        public static void ParseShortcut(string shortcut, out Modifiers modifier, out Keys key)
        {
            modifier = Modifiers.None;
            key = Keys.None;
            foreach (string part in (shortcut ?? string.Empty).Split(new[] { '+' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string name = part.Trim();
                switch (name)
                {
                    case "Ctrl": modifier |= Modifiers.Control; break;
                    case "Shift": modifier |= Modifiers.Shift; break;
                    case "Alt": modifier |= Modifiers.Alt; break;
                    case "Win": modifier |= Modifiers.Win; break;
                    default:
                        Keys parsed;
                        if (Enum.TryParse(name, out parsed)) key = parsed;
                        break;
                }
            }
        }

        public static Modifiers ToModifiers(Keys modifierKeys)
        {
            Modifiers modifier = Modifiers.None;
            if ((modifierKeys & Keys.Control) != 0) modifier |= Modifiers.Control;
            if ((modifierKeys & Keys.Shift) != 0) modifier |= Modifiers.Shift;
            if ((modifierKeys & Keys.Alt) != 0) modifier |= Modifiers.Alt;
            return modifier;
        }
    }
}
