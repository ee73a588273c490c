/*
 * Holds one piece of text to draw with its font, brush and left spacing; after SetSize measures
 * it, OutWidth gives the width the piece takes up.
 */
namespace DevExpress.XtraGrid.Views.Grid
{
    using System;
    using System.Drawing;

    public class DrawPart
    {
        private const double DefaultOffset = 5;

        public string Text { get; }
        public Font Font { get; }
        public Brush Brush { get; }
        public double SpaceOffLeftPart { get; }

        public DrawPart(string text, Font font, Brush brush)
            : this(text, font, brush, DefaultOffset)
        {

        }
        public DrawPart(string text, Font font, Brush brush, double offLeft)
        {
            Text = text;
            Font = font;
            Brush = brush;
            SpaceOffLeftPart = offLeft;
        }

        internal Size Size { get; private set; }
        internal void SetSize(Graphics gh)
        {
            var size = gh.MeasureString(Text, Font);
            // Rounds up so the part never gets less room than was measured, e.g. 40.2 by 13.6
            // becomes 41 by 14. Until this runs, Size stays 0 by 0 and OutWidth is just the
            // offset.
            Size = new Size((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));

        }
        internal double OutWidth => Size.Width + SpaceOffLeftPart;
    }
}
