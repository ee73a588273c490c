// Stand-in for MB.MbWebView (a MiniBlink web view control). No page renderer or network stack is built
// here: the control shows the address it was given as plain text, and no page is loaded, so its
// title, load and response events are never raised.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MB
{
    public class MbWebView : Control
    {
        private string url = string.Empty;

        public event Action<string> OnTitleChangeCall;
        public event Action<string, IntPtr> LoadUrlBegined;
        public event Action<string, int, Func<byte[]>> LoadUrlEnded;
        public event Action<string, IntPtr> NetResponsed;

        /// <summary>The address to load; shown as text.</summary>
        public string Url
        {
            get { return url; }
            set
            {
                url = value ?? string.Empty;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, url, Font, ClientRectangle, ForeColor, TextFormatFlags.WordBreak);
        }
    }
}
