// Stand-in for ScintillaNET's call tip: a label under the caret with the signature text, one part
// of it in bold colour; for overloads a click on its upper/lower half asks for the previous/next one.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ScintillaNET
{
    public class CallTip
    {
        private readonly Scintilla owner;
        private readonly Label label = new Label { Visible = false, AutoSize = true, BorderStyle = BorderStyle.FixedSingle, Padding = new Padding(2) };
        private OverloadList overloads;
        private int overloadIndex;
        private string text = string.Empty;

        internal CallTip(Scintilla owner)
        {
            this.owner = owner;
            BackColor = SystemColors.Info;
            label.BackColor = BackColor;
            label.Paint += Label_Paint;
            label.MouseClick += Label_MouseClick;
            owner.Controls.Add(label);
        }

        public Color BackColor { get; set; }
        public bool IsActive { get { return label.Visible; } }
        public int HighlightStart { get; set; }
        public int HighlightEnd { get; set; }

        public void Show(string text) { Show(text, -1, -1); }

        public void Show(string text, int highlightStart, int highlightEnd)
        {
            overloads = null;
            ShowText(text, owner.CurrentPos, highlightStart, highlightEnd);
        }

        public void ShowOverload(OverloadList list, int startIndex)
        {
            ShowOverload(list, owner.CurrentPos, startIndex, -1, -1);
        }

        public void ShowOverload(OverloadList list, int position, int startIndex, int highlightStart, int highlightEnd)
        {
            if (list == null || list.Count == 0)
            {
                Hide();
                return;
            }
            overloads = list;
            overloadIndex = Math.Max(0, Math.Min(startIndex, list.Count - 1));
            ShowText(list[overloadIndex], position, highlightStart, highlightEnd);
        }

        public void Hide() { label.Visible = false; }

        private void ShowText(string value, int position, int highlightStart, int highlightEnd)
        {
            text = value ?? string.Empty;
            HighlightStart = highlightStart;
            HighlightEnd = highlightEnd;
            label.Text = overloads == null ? text : string.Format("\u25B2{0}/{1}\u25BC {2}", overloadIndex + 1, overloads.Count, text);
            label.BackColor = BackColor;
            var pos = owner.GetPositionFromCharIndex(Math.Max(0, position));
            label.Location = new Point(pos.X, pos.Y + owner.Font.Height + 2);
            label.Visible = true;
            label.BringToFront();
            label.Invalidate();
        }

        private void Label_Paint(object sender, PaintEventArgs e)
        {
            // Redraws the highlighted part of the signature over the plain text.
            if (HighlightStart < 0 || HighlightEnd <= HighlightStart || HighlightEnd > text.Length)
            {
                return;
            }
            var prefix = label.Text.Substring(0, label.Text.Length - text.Length) + text.Substring(0, HighlightStart);
            var x = label.Padding.Left + TextRenderer.MeasureText(e.Graphics, prefix, label.Font, Size.Empty, TextFormatFlags.NoPadding).Width;
            using (var bold = new Font(label.Font, FontStyle.Bold))
            {
                var part = text.Substring(HighlightStart, HighlightEnd - HighlightStart);
                var size = TextRenderer.MeasureText(e.Graphics, part, bold, Size.Empty, TextFormatFlags.NoPadding);
                using (var brush = new SolidBrush(label.BackColor))
                {
                    e.Graphics.FillRectangle(brush, x, label.Padding.Top, size.Width, size.Height);
                }
                TextRenderer.DrawText(e.Graphics, part, bold, new Point(x, label.Padding.Top), Color.Blue, TextFormatFlags.NoPadding);
            }
        }

        private void Label_MouseClick(object sender, MouseEventArgs e)
        {
            var arrow = overloads == null ? CallTipArrow.None : (e.Y < label.Height / 2 ? CallTipArrow.Up : CallTipArrow.Down);
            if (overloads != null)
            {
                overloadIndex = (overloadIndex + (arrow == CallTipArrow.Up ? overloads.Count - 1 : 1)) % overloads.Count;
            }
            var args = new CallTipClickEventArgs(arrow, HighlightStart, HighlightEnd);
            owner.RaiseCallTipClick(args);
            if (overloads != null)
            {
                ShowText(overloads[overloadIndex], owner.CurrentPos, args.HighlightStart, args.HighlightEnd);
            }
        }
    }
}
