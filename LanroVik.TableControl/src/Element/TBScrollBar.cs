using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace LanroVik.TableControl.Element
{
    /// <summary>
    /// An owner-drawn scroll bar: two arrow buttons and a thumb on a track. It raises Scroll like
    /// the Windows bar and takes the handler's NewValue as its new Value.
    /// </summary>
    public class TBScrollBar : Control
    {
        protected TBScrollButton leftButton = new TBScrollButton { ArrowDirect = EButtonDirect.Left };
        protected TBScrollButton rightButton = new TBScrollButton { ArrowDirect = EButtonDirect.Right };
        private int minimum = 0;
        private int maximum = 100;
        private int value = 0;
        private int dragOffset = -1;

        public TBScrollBar()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, false);
            BackColor = Color.FromArgb(240, 240, 240);
            ForeColor = Color.FromArgb(160, 160, 160);
        }

        public event ScrollEventHandler Scroll;

        public ScrollOrientation Orientation { get; set; } = ScrollOrientation.HorizontalScroll;

        public int Minimum
        {
            get { return minimum; }
            set { minimum = value; Value = this.value; }
        }

        public int Maximum
        {
            get { return maximum; }
            set { maximum = value; Value = this.value; }
        }

        public int Value
        {
            get { return value; }
            set
            {
                this.value = Math.Max(minimum, Math.Min(value, maximum));
                Invalidate();
            }
        }

        public int SmallChange { get; set; } = 1;

        public int LargeChange { get; set; } = 10;

        private bool IsVertical => Orientation == ScrollOrientation.VerticalScroll;

        /// <summary>
        /// The highest value the thumb can reach: Maximum - LargeChange + 1, as on a Windows bar.
        /// </summary>
        public int GetScrollMaximum()
        {
            return Math.Max(minimum, maximum - Math.Max(LargeChange, 1) + 1);
        }

        private int ButtonLength => IsVertical ? Math.Min(Width, Height / 2) : Math.Min(Height, Width / 2);

        private int TrackLength => (IsVertical ? Height : Width) - 2 * ButtonLength;

        private int ThumbLength
        {
            get
            {
                int range = maximum - minimum + 1;
                int len = range <= 0 ? TrackLength : (int)((long)TrackLength * Math.Max(LargeChange, 1) / range);
                return Math.Min(TrackLength, Math.Max(len, 8));
            }
        }

        private int ThumbStart
        {
            get
            {
                int span = GetScrollMaximum() - minimum;
                int free = TrackLength - ThumbLength;
                return ButtonLength + (span <= 0 ? 0 : (int)((long)free * (value - minimum) / span));
            }
        }

        private void LayoutButtons()
        {
            int len = ButtonLength;
            leftButton.Location = Point.Empty;
            rightButton.Location = IsVertical ? new Point(0, Height - len) : new Point(Width - len, 0);
            leftButton.Width = rightButton.Width = IsVertical ? Width : len;
            leftButton.Height = rightButton.Height = IsVertical ? len : Height;
            leftButton.Enabled = rightButton.Enabled = Enabled;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            LayoutButtons();
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            leftButton.OnPaint(new TableButtonPaintEventArgs(g));
            rightButton.OnPaint(new TableButtonPaintEventArgs(g));
            if (Enabled && TrackLength > ThumbLength)
            {
                Rectangle thumb = IsVertical ? new Rectangle(2, ThumbStart, Width - 4, ThumbLength)
                    : new Rectangle(ThumbStart, 2, ThumbLength, Height - 4);
                using (SolidBrush brush = new SolidBrush(ForeColor))
                {
                    g.FillRectangle(brush, thumb);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left || !Enabled)
            {
                return;
            }
            LayoutButtons();
            int pos = IsVertical ? e.Y : e.X;
            if (leftButton.Hit(e.Location))
            {
                RaiseScroll(ScrollEventType.SmallDecrement, value - SmallChange);
            }
            else if (rightButton.Hit(e.Location))
            {
                RaiseScroll(ScrollEventType.SmallIncrement, value + SmallChange);
            }
            else if (pos < ThumbStart)
            {
                RaiseScroll(ScrollEventType.LargeDecrement, value - LargeChange);
            }
            else if (pos >= ThumbStart + ThumbLength)
            {
                RaiseScroll(ScrollEventType.LargeIncrement, value + LargeChange);
            }
            else
            {
                dragOffset = pos - ThumbStart;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragOffset >= 0)
            {
                RaiseScroll(ScrollEventType.ThumbTrack, ValueAt((IsVertical ? e.Y : e.X) - dragOffset));
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (dragOffset >= 0)
            {
                RaiseScroll(ScrollEventType.ThumbPosition, ValueAt((IsVertical ? e.Y : e.X) - dragOffset));
                dragOffset = -1;
            }
            RaiseScroll(ScrollEventType.EndScroll, value);
        }

        private int ValueAt(int thumbStart)
        {
            int free = TrackLength - ThumbLength;
            if (free <= 0)
            {
                return minimum;
            }
            int offset = Math.Max(0, Math.Min(thumbStart - ButtonLength, free));
            return minimum + (int)((long)(GetScrollMaximum() - minimum) * offset / free);
        }

        private void RaiseScroll(ScrollEventType type, int newValue)
        {
            newValue = Math.Max(minimum, Math.Min(newValue, GetScrollMaximum()));
            ScrollEventArgs args = new ScrollEventArgs(type, value, newValue, Orientation);
            Scroll?.Invoke(this, args);
            Value = args.NewValue;
        }
    }

    /// <summary>
    /// A scroll bar button that draws an arrow pointing in ArrowDirect.
    /// </summary>
    public class TBScrollButton : TableButton
    {
        public EButtonDirect ArrowDirect { get; set; }

        public override void OnPaint(TableButtonPaintEventArgs e)
        {
            Rectangle r = ClientRect;
            int cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2, s = Math.Max(2, Math.Min(r.Width, r.Height) / 4);
            Point[] points;
            switch (ArrowDirect)
            {
                case EButtonDirect.Left:
                    points = new[] { new Point(cx - s, cy), new Point(cx + s, cy - s), new Point(cx + s, cy + s) };
                    break;
                case EButtonDirect.Right:
                    points = new[] { new Point(cx + s, cy), new Point(cx - s, cy - s), new Point(cx - s, cy + s) };
                    break;
                case EButtonDirect.Up:
                    points = new[] { new Point(cx, cy - s), new Point(cx - s, cy + s), new Point(cx + s, cy + s) };
                    break;
                default:
                    points = new[] { new Point(cx, cy + s), new Point(cx - s, cy - s), new Point(cx + s, cy - s) };
                    break;
            }
            using (SolidBrush brush = new SolidBrush(Enabled ? Color.FromArgb(96, 96, 96) : Color.Gray))
            {
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                e.Graphics.FillPolygon(brush, points);
                e.Graphics.SmoothingMode = SmoothingMode.Default;
            }
        }
    }
}
