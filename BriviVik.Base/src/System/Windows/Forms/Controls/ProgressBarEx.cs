using System.Drawing;

namespace System.Windows.Forms.Controls
{
    /// <summary>
    /// A progress bar that also draws its Text over the bar, centred.
    /// </summary>
    public class ProgressBarEx : ProgressBar
    {
        public ProgressBarEx()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var rect = ClientRectangle;
            e.Graphics.FillRectangle(SystemBrushes.Control, rect);
            var range = Maximum - Minimum;
            var width = range <= 0 ? 0 : (int)((long)rect.Width * (Value - Minimum) / range);
            e.Graphics.FillRectangle(SystemBrushes.Highlight, rect.X, rect.Y, width, rect.Height);
            ControlPaint.DrawBorder(e.Graphics, rect, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            TextRenderer.DrawText(e.Graphics, Text, Font, rect, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
