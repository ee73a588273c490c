// Stand-in for ScintillaNET's auto-complete list: a list box under the caret; Enter, Tab or a
// double click accepts the chosen entry, Escape closes it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ScintillaNET
{
    public class AutoComplete
    {
        private readonly Scintilla owner;
        private readonly ListBox list = new ListBox { Visible = false, IntegralHeight = false };
        private int lengthEntered;

        internal AutoComplete(Scintilla owner)
        {
            this.owner = owner;
            ListSeparator = ' ';
            MaxWidth = 0;
            AutomaticLengthEntered = true;
            list.DoubleClick += (s, e) => Accept();
            owner.Controls.Add(list);
        }

        public char ListSeparator { get; set; }
        public bool IsCaseSensitive { get; set; }
        public int MaxWidth { get; set; }
        /// <summary>When set, Show(list) takes the word before the caret as the part already typed.</summary>
        public bool AutomaticLengthEntered { get; set; }
        public bool IsActive { get { return list.Visible; } }
        public int SelectedIndex { get { return list.SelectedIndex; } set { list.SelectedIndex = value; } }

        public void Show(IEnumerable<string> items)
        {
            Show(AutomaticLengthEntered ? owner.CurrentPos - owner.WordStart(owner.CurrentPos) : 0, items);
        }

        public void Show(int lengthEntered, IEnumerable<string> items)
        {
            this.lengthEntered = lengthEntered;
            list.Items.Clear();
            list.Items.AddRange(items.Cast<object>().ToArray());
            if (list.Items.Count == 0)
            {
                return;
            }
            var typed = owner.GetRange(owner.CurrentPos - lengthEntered, owner.CurrentPos).Text;
            var comparison = IsCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            var index = list.Items.Cast<string>().ToList().FindIndex(x => x.StartsWith(typed, comparison));
            list.SelectedIndex = Math.Max(0, index);
            var pos = owner.GetPositionFromCharIndex(owner.CurrentPos);
            var width = list.Items.Cast<string>().Max(x => TextRenderer.MeasureText(x, list.Font).Width) + 24;
            list.Bounds = new Rectangle(pos.X, pos.Y + owner.Font.Height + 2,
                MaxWidth > 0 ? Math.Min(width, MaxWidth) : width, Math.Min(list.Items.Count, 10) * list.ItemHeight + 4);
            list.Visible = true;
            list.BringToFront();
        }

        public void Cancel() { list.Visible = false; }

        /// <summary>Keys sent to the editor while the list is open; true when the list used the key.</summary>
        internal bool HandleKey(Keys keyData)
        {
            if (!IsActive)
            {
                return false;
            }
            switch (keyData)
            {
                case Keys.Up:
                    list.SelectedIndex = Math.Max(0, list.SelectedIndex - 1);
                    return true;
                case Keys.Down:
                    list.SelectedIndex = Math.Min(list.Items.Count - 1, list.SelectedIndex + 1);
                    return true;
                case Keys.Enter:
                case Keys.Tab:
                    Accept();
                    return true;
                case Keys.Escape:
                    Cancel();
                    return true;
            }
            return false;
        }

        private void Accept()
        {
            var text = list.SelectedItem as string;
            list.Visible = false;
            if (text == null)
            {
                return;
            }
            var start = owner.CurrentPos - lengthEntered;
            var e = new AutoCompleteAcceptedEventArgs(text, start);
            owner.RaiseAutoCompleteAccepted(e);
            if (!e.Cancel)
            {
                owner.GetRange(start, owner.CurrentPos).Text = text;
                owner.Select(start + text.Length, 0);
            }
            owner.Focus();
        }
    }
}
