using System.Drawing;
using System.Windows.Forms;

namespace LanroVik.Forms
{
    /// <summary>
    /// A form that carries its own caption buttons, border brush and title colors. Without a system
    /// frame (FormBorderStyle.None) it draws its title band at the top of the client area.
    /// </summary>
    public class CustomBorderForm : Form
    {
        private int titleHeight = 30;
        private Color titleColor = Color.Black;
        private Color titleBackColor = SystemColors.ActiveCaption;

        public CaptionButtonCollection CaptionButtons { get; } = new CaptionButtonCollection();

        public Brush BorderBrush { get; set; } = SystemBrushes.ActiveBorder;

        public int TitleHeight
        {
            get => titleHeight;
            set { titleHeight = value; InvalidateWindow(); }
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

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (FormBorderStyle != FormBorderStyle.None || titleHeight <= 0)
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
            foreach (var button in CaptionButtons.GetAbsoluteCaptionButtons())
            {
                button.Bounds = new Rectangle(button.Location, button.Size);
            }
            TextRenderer.DrawText(g, Text, Font, new Rectangle(left + 4, 0, System.Math.Max(0, right - left - 4), titleHeight), titleColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            foreach (CaptionButton button in CaptionButtons)
            {
                button.DrawButton(g, false);
            }
            g.DrawRectangle(new Pen(BorderBrush), 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
        }
    }
}
