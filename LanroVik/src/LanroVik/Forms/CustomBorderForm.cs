using System.Drawing;
using System.Windows.Forms;

namespace LanroVik.Forms
{
    /// <summary>
    /// A form that carries its own caption buttons, border brush and title colors. It draws its
    /// title band, with the caption buttons, at the top of the client area.
    /// </summary>
    public class CustomBorderForm : Form
    {
        private int titleHeight = 30;
        private Color titleColor = Color.Black;
        private Color titleBackColor = SystemColors.ActiveCaption;

        public CaptionButtonCollection CaptionButtons { get; } = new CaptionButtonCollection();

        // The system buttons, right-aligned in the title band.
        protected CaptionButton closeButton = new CaptionButton { Key = "close", SystemCommand = WinConst.SC_CLOSE };
        protected CaptionButton restoreButton = new CaptionButton { Key = "restore", SystemCommand = 0xF120 /* SC_RESTORE */, Visible = false };
        protected CaptionButton maximizeButton = new CaptionButton { Key = "maximize", SystemCommand = WinConst.SC_MAXIMIZE };
        protected CaptionButton minimizeButton = new CaptionButton { Key = "minimize", SystemCommand = WinConst.SC_MINIMIZE };
        protected CaptionButton helpButton = new CaptionButton { Key = "help", SystemCommand = 0xF180 /* SC_CONTEXTHELP */ };

        public CustomBorderForm()
        {
            CaptionButtons.Add(closeButton);
            CaptionButtons.Add(restoreButton);
            CaptionButtons.Add(maximizeButton);
            CaptionButtons.Add(minimizeButton);
            CaptionButtons.Add(helpButton);
        }

        public bool ShowTitle { get; set; } = true;
        public int TitleWidth { get; set; }
        public Font TitleFont { get; set; } = new Font(CaptionButton.AppFontFamily, 10.5f);
        public Image TitleImage { get; set; }

        // Fonts and colors the menu and tool bar buttons of the title band take.
        public int MenuHeight { get; set; }
        public Font MenuFont { get; set; }
        public Color MenuForeColor { get; set; } = Color.Black;
        public Color MenuBackColor { get; set; }
        public Color MenuTextOverColor { get; set; } = Color.Gray;
        public Color MenuChecedOverColor { get; set; } = Color.Black;
        public Font BarFont { get; set; }
        public Font BarFontBig { get; set; }
        public Color BarColor { get; set; } = Color.Black;

        /// <summary>
        /// The window frame around the client area (zero on each side without a system frame).
        /// </summary>
        public Padding ClientAreaPadding
        {
            get
            {
                var client = RectangleToScreen(ClientRectangle);
                var window = Bounds;
                return new Padding(client.Left - window.Left, client.Top - window.Top, window.Right - client.Right, window.Bottom - client.Bottom);
            }
        }

        /// <summary>
        /// Disables (or enables again) every caption button.
        /// </summary>
        public bool DisableCaptionBar
        {
            get => disableCaptionBar;
            set
            {
                disableCaptionBar = value;
                foreach (CaptionButton button in CaptionButtons)
                {
                    button.Enabled = !value;
                }
                InvalidateWindow();
            }
        }
        private bool disableCaptionBar;

        /// <summary>
        /// Screen point to window coordinates (from the window's top-left corner, frame included).
        /// </summary>
        public Point PointToWindow(Point screenPoint)
        {
            return new Point(screenPoint.X - Left, screenPoint.Y - Top);
        }

        /// <summary>
        /// An empty, disabled button drawn in its back color between groups of tool bar buttons.
        /// </summary>
        public CustomCaptionButton CreateSeparatorButton(string key, int x, int y, int width, int height)
        {
            return new CustomCaptionButton
            {
                Key = key,
                Enabled = false,
                AlignmentLeft = true,
                UseLocation = true,
                UseImage = false,
                Location = new Point(x, y),
                Size = new Size(width, height),
                Margin = Padding.Empty
            };
        }

        public Brush BorderBrush { get; set; } = SystemBrushes.ActiveBorder;

        public int TitleHeight
        {
            get => titleHeight;
            set { titleHeight = value; PerformLayout(); InvalidateWindow(); }
        }

        public Color TitleColor
        {
            get => titleColor;
            set { titleColor = value; InvalidateWindow(); }
        }

        public Color TitleBackColor
        {
            get => titleBackColor;
            set { titleBackColor = value; InvalidateWindow(); }
        }

        /// <summary>
        /// Repaints the frame, the title and the caption buttons.
        /// </summary>
        public void InvalidateWindow()
        {
            Invalidate(true);
        }

        /// <summary>
        /// With a system frame the title band takes the top of the client area, so the controls
        /// docked in the form lie below it.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                var rect = base.DisplayRectangle;
                if (FormBorderStyle == FormBorderStyle.None || titleHeight <= 0) return rect;
                return new Rectangle(rect.X, rect.Y + titleHeight, rect.Width, System.Math.Max(0, rect.Height - titleHeight));
            }
        }

        private CaptionButton HitButton(Point point)
        {
            foreach (CaptionButton button in CaptionButtons)
            {
                if (button.Visible && !button.Collapse && button.Enabled && button.Bounds.Contains(point))
                {
                    return button;
                }
            }
            return null;
        }

        private CaptionButton hoverButton;

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var button = HitButton(e.Location);
            if (button == hoverButton) return;
            if (hoverButton != null && hoverButton.State == CaptionButtonState.Over) hoverButton.State = CaptionButtonState.Normal;
            hoverButton = button;
            if (button != null && button.State == CaptionButtonState.Normal) button.State = CaptionButtonState.Over;
            (button as CustomCaptionButton)?.OnMouseOver();
            Invalidate(new Rectangle(0, 0, ClientSize.Width, titleHeight));
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            if (hoverButton != null && hoverButton.State == CaptionButtonState.Over) hoverButton.State = CaptionButtonState.Normal;
            hoverButton = null;
            Invalidate(new Rectangle(0, 0, ClientSize.Width, titleHeight));
        }

        /// <summary>
        /// A left click on a caption button: a tool bar or menu button raises its Click, a system
        /// button carries out its command.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            var button = e.Button == MouseButtons.Left ? HitButton(e.Location) : null;
            if (button is CustomCaptionButton customButton)
            {
                customButton.OnClick();
            }
            else if (button != null)
            {
                switch (button.SystemCommand)
                {
                    case WinConst.SC_CLOSE: Close(); break;
                    case WinConst.SC_MINIMIZE: WindowState = FormWindowState.Minimized; break;
                    case WinConst.SC_MAXIMIZE: WindowState = FormWindowState.Maximized; break;
                    case 0xF120: WindowState = FormWindowState.Normal; break;
                }
            }
            Invalidate(new Rectangle(0, 0, ClientSize.Width, titleHeight));
        }

        /// <summary>
        /// The band's buttons stand at their fixed places. Its last one (the ▼ that lists the
        /// folded buttons) stays inside the window: past the right edge it stands at the edge.
        /// Every other band button that passes the room left of it (or of the edge) is marked
        /// Collapse, and shown again once the room is there.
        /// </summary>
        private void LayoutAbsoluteCaptionButtons()
        {
            var buttons = CaptionButtons.GetAbsoluteCaptionButtons();
            if (buttons.Count == 0) return;
            var more = buttons[buttons.Count - 1];
            int room = ClientSize.Width;
            if (more.Location.X + more.Size.Width > room) room -= more.Size.Width;
            foreach (var button in buttons)
            {
                button.Collapse = button != more && button.AlignmentLeft && button.Location.X + button.Size.Width > room;
                button.Bounds = new Rectangle(button != more ? button.Location.X : System.Math.Min(more.Location.X, room), button.Location.Y, button.Size.Width, button.Size.Height);
            }
        }

        protected override void OnSizeChanged(System.EventArgs e)
        {
            LayoutAbsoluteCaptionButtons();
            Invalidate(new Rectangle(0, 0, ClientSize.Width, titleHeight));
            base.OnSizeChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (titleHeight <= 0)
            {
                return;
            }
            var g = e.Graphics;
            using (var back = new SolidBrush(titleBackColor))
            {
                g.FillRectangle(back, 0, 0, ClientSize.Width, titleHeight);
            }
            int left = 0, right = ClientSize.Width;
            foreach (var button in CaptionButtons.GetCaptionButtons(true))
            {
                if (!button.Visible || button.Collapse) continue;
                button.Bounds = new Rectangle(left, 0, button.Size.Width, button.Size.Height);
                left += button.Size.Width;
            }
            foreach (var button in CaptionButtons.GetCaptionButtons(false))
            {
                if (!button.Visible || button.Collapse) continue;
                right -= button.Size.Width;
                button.Bounds = new Rectangle(right, 0, button.Size.Width, button.Size.Height);
            }
            LayoutAbsoluteCaptionButtons();
            if (ShowTitle) TextRenderer.DrawText(g, Text, Font, new Rectangle(left + 4, 0, System.Math.Max(0, right - left - 4), titleHeight), titleColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            foreach (CaptionButton button in CaptionButtons)
            {
                button.DrawButton(g, false);
            }
            g.DrawRectangle(new Pen(BorderBrush), 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
        }
    }
}
