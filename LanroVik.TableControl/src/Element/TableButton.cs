/*
 * Models a simple button drawn inside the table, with its own hit testing, click event and
 * painting. A caller forwards mouse-down events to RaiseMouseDown, which raises Click only when
 * the point lies in ClientRect and Enabled is true. OnPaint draws the outline and text through a
 * TableButtonPaintEventArgs that wraps the Graphics to draw on.
 */
using System;
using System.Linq;
using System.Drawing;

namespace LanroVik.TableControl.Element
{
    /// <summary>
    /// Read-only wrapper that carries the Graphics into OnPaint and any override of it.
    /// </summary>
    public class TableButtonPaintEventArgs
    {
        private Graphics graphics;

        public TableButtonPaintEventArgs(Graphics g)
        {
            this.graphics = g;
        }

        /// <summary>
        /// Access the Graphics object which may be used to do the drawing.
        /// </summary>
        public Graphics Graphics
        {
            get
            {
                return this.graphics;
            }
        }
    }

    public class TableButton
    {
        /// <summary>
        /// A reused struct field that ClientRect refreshes from Location, Width and Height on every
        /// read, so the rectangle always reflects the latest values.
        /// </summary>
        private Rectangle clientRect;
        public int Width { get; set; }
        public int Height { get; set; }
        public string Text { get; set; }
        public Point Location { get; set; }

        public Rectangle ClientRect
        {
            get
            {
                this.clientRect.X = Location.X;
                this.clientRect.Y = Location.Y;
                this.clientRect.Width = Width;
                this.clientRect.Height = Height;

                return this.clientRect;
            }
        }

        public Color BackColor { get; set; } = Color.FromArgb(255, 255, 0, 0);
        public Color BorderColor { get; set; } = Color.FromArgb(255, 255, 0, 0);
        public Font TextFont { get; set; } = SystemFonts.DefaultFont;
        public Color ForeColor { get; set; } = Color.FromArgb(255, 255, 255, 255);
        public bool Enabled { get; set; } = true;

        public event EventHandler Click;

        public bool Hit(Point point)
        {
            bool result = false;
            // Rectangle.Contains leaves out the right and bottom edges: with Location (10,10) and
            // Width 50, X 59 is a hit and X 60 is not.
            if (this.ClientRect.Contains(point.X, point.Y))
            {
                result = true;
            }

            return result;
        }

        public void RaiseMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            if (this.Hit(e.Location) && Enabled)
            {
                this.OnClick(e.Location);
            }
        }

        protected void OnClick(Point point)
        {
            if (Click != null)
            {
                Click(this, new EventArgs());
            }
        }

        public virtual void OnPaint(TableButtonPaintEventArgs e)
        {
            Pen pen = new Pen(this.BorderColor);
            SolidBrush fontBrush = new SolidBrush(this.ForeColor);
            // Text starts 5 pixels right of and below the top-left corner and is drawn at a point
            // rather than into a rectangle, so it is not clipped to the button.
            Point textLocation = new Point() { X = this.Location.X + 5, Y = this.Location.Y + 5 };

            if (this.Enabled)
            {
                e.Graphics.DrawRectangle(pen, this.ClientRect);
                e.Graphics.DrawString(this.Text, this.TextFont, fontBrush, textLocation);
            }
            else
            {
                // A disabled button draws the same outline and text in gray; in both states only
                // the outline and the text are drawn, with no background fill.
                pen.Color = Color.Gray;
                fontBrush.Color = Color.Gray;
                e.Graphics.DrawRectangle(pen, this.ClientRect);
                e.Graphics.DrawString(this.Text, this.TextFont, fontBrush, textLocation);
            }

            pen.Dispose();
            fontBrush.Dispose();
        }
    }
}
