/*
 * A borderless, double-buffered, centered window base class that can be dragged from anywhere in
 * its client area and ignores one system command.
 */
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace System.Windows.Forms
{
    public abstract class NoBorderForm: Form
    {
        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        private static extern bool ReleaseCapture();

        protected const int WM_SYSCOMMAND = 0x112;
        protected const int SC_MAXIMIZE = 0xF030;
        protected const int WM_NCHITTEST = 0x84;
        protected const int HTCLIENT = 0x1;
        protected const int HTCAPTION = 0x2;

        public NoBorderForm()
        {
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_SYSCOMMAND && (int)m.WParam == 0xF032)
            {
                return;
            }

            base.WndProc(ref m);

            // After default processing, a hit in the client area is reported as the caption, so
            // Windows treats a press there as grabbing the title bar and drags the window.
            if (m.Msg == WM_NCHITTEST && (int)m.Result == HTCLIENT)
            {
                m.Result = (IntPtr)HTCAPTION;
            }
        }

        protected void MoveForm()
        {
            const int WM_SYSCOMMAND = 0x0112;
            const int SC_MOVE = 0xF010;

            const int HTCAPTION = 0x0002;


            // Releasing mouse capture first lets the system move loop take the mouse; SC_MOVE +
            // HTCAPTION then starts a caption drag.
            ReleaseCapture();
            SendMessage(Handle, WM_SYSCOMMAND, SC_MOVE + HTCAPTION, 0);
        }
    }
}
