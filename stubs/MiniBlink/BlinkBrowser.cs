// Stand-in for MiniBlinkPinvoke.BlinkBrowser (the MiniBlink web view control). No page renderer is
// built here: the control shows the address (or the HTML text) it was given as plain text.
using System.Drawing;
using System.Windows.Forms;

namespace MiniBlinkPinvoke
{
    public class BlinkBrowser : Control
    {
        private string url = string.Empty;
        private string html = string.Empty;

        public float _ZoomFactor;

        public float ZoomFactor { get; set; }

        /// <summary>The address to load; shown as text.</summary>
        public string Url
        {
            get { return url; }
            set
            {
                url = value ?? string.Empty;
                html = string.Empty;
                Invalidate();
            }
        }

        /// <summary>HTML to show instead of an address; shown as its source text.</summary>
        public string HTML
        {
            get { return html; }
            set
            {
                html = value ?? string.Empty;
                if (html.Length > 0)
                {
                    url = string.Empty;
                }
                Invalidate();
            }
        }

        public BlinkBrowser()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.White;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var text = url.Length > 0 ? url : html;
            TextRenderer.DrawText(e.Graphics, text, Font, ClientRectangle, ForeColor,
                TextFormatFlags.Left | TextFormatFlags.Top | TextFormatFlags.WordBreak);
        }
    }
}
