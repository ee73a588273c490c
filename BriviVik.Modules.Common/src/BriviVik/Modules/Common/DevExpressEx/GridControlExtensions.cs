/*
 * Draws several text pieces side by side at the bottom right of a grid cell, laying them out from
 * the cell's right edge towards the left. DrawString first has each DrawPart measure itself with
 * the cell's Graphics, because Size and OutWidth are only valid after SetSize. It then walks the
 * parts from last to first and places each one by the summed widths of itself and every part after
 * it.
 */
using System;
using System.Drawing;
using System.Linq;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using GridView = DevExpress.XtraGrid.Views.Grid.GridView;

namespace BriviVik.Modules.Common.DevExpressEx
{
    public class DrawPart
    {
        /// <summary>
        /// Gap in pixels left of a part's text when no offset is passed.
        /// </summary>
        private const double DefaultOffset = 5;
        public string Text { get; }
        public Font Font { get; }
        public Brush Brush { get; }
        public double SpaceOffLeftPart { get; }

        public DrawPart(string text, Font font, Brush brush) : this(text, font, brush, DefaultOffset) { }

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
            var s = gh.MeasureString(Text, Font);
            Size = new Size((int)Math.Ceiling(s.Width), (int)Math.Ceiling(s.Height));
        }
        /// <summary>
        /// Horizontal room one part takes: its measured width plus its gap on the left.
        /// </summary>
        internal double OutWidth => Size.Width + SpaceOffLeftPart;
    }

    public static class GridControlExtensions
    {
        private const double RightSpace = 0;
        public static void DrawString(this RowCellCustomDrawEventArgs e, params DrawPart[] parts)
        {
            if (parts == null || parts.Length == 0) return;
            foreach (var drawPart in parts)
            {
                drawPart.SetSize(e.Graphics);
            }

            for (var i = parts.Length - 1; i >= 0; --i)
            {
                var drawPart = parts[i];
                // Left edge of part i is the right edge minus the OutWidth of parts i to the end;
                // for Right 200 and two parts of width 30 and 20 with gap 5, the last part starts
                // at 175 and the first at 140.
                var x = (int)Math.Floor(e.Bounds.Right - parts.Skip(i).Sum(p => p.OutWidth) - RightSpace);
                // Aligns each part's bottom with the cell's bottom, so parts of different height
                // share a baseline area.
                var y = e.Bounds.Bottom - drawPart.Size.Height;
                var location = new Point(x, y);
                var rect = new Rectangle(location, drawPart.Size);
                var contains = e.Bounds.Contains(location);
                var r = contains ? rect : Rectangle.Intersect(e.Bounds, rect);
                e.Cache.DrawString(drawPart.Text, drawPart.Font, drawPart.Brush, r, StringFormats.DrawGridCell);
                // Only the top-left point is tested; once a part starts outside the cell it is
                // drawn clipped and the parts to its left are skipped.
                if (!contains) break;
            }
        }

        public static void TraceFindTextChange(this ColumnView cv)
        {
            new GridControlFindPanelLeaveCommitter(cv);
        }
    }
}
