using System.Drawing;
using System.Windows.Forms;

namespace LanroVik
{
    /// <summary>
    /// A PwdTextBox that shows NullValuePrompt in grey while it is empty and not focused.
    /// </summary>
    public class TextBoxPassword : PwdTextBox
    {
        private const int WM_PAINT = 0x000F;

        public string NullValuePrompt { get; set; }

        private int checkPass;

        /// <summary>
        /// Twice the box's handle value opens its text to reading and writing; any other value closes it.
        /// </summary>
        public int CheckPass
        {
            get { return checkPass; }
            set
            {
                checkPass = value;
                m_textEnable = value != 0 && value == Handle.ToInt32() * 2;
            }
        }

        public Font NullPromptFont { get; set; }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT && TextLength == 0 && !Focused && !string.IsNullOrEmpty(NullValuePrompt))
            {
                using (Graphics g = CreateGraphics())
                {
                    TextRenderer.DrawText(g, NullValuePrompt, NullPromptFont ?? Font, ClientRectangle, SystemColors.GrayText,
                        TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
                }
            }
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }
    }
}
