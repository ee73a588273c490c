/*
 * A text box that drops every WM_GETTEXT message unless its own SetText or GetText is running.
 * Outside callers asking the window for its text get nothing back, while the program reads and
 * writes the text through those two methods.
 */
using System.Windows.Forms;

namespace LanroVik
{
    public class PwdTextBox : TextBox
    {
        private const int WM_GETTEXT = 0x000D;

        protected bool m_textEnable = false;

        public void SetText(string strText)
        {
            // The flag is raised around the Text access so that any WM_GETTEXT sent during it
            // reaches the base handler.
            m_textEnable = true;
            this.Text = strText;
            m_textEnable = false;
        }

        public string GetText()
        {
            m_textEnable = true;
            string strText = this.Text;
            m_textEnable = false;
            return strText;
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_GETTEXT && !m_textEnable)
            {
                return;
            }

            base.WndProc(ref m);
        }
    }
}
