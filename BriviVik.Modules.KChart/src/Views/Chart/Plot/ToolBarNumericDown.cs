/*
 * A NumericUpDown whose frame and spin buttons are drawn in configurable colors instead of the
 * system look. The color properties only store values, and OnPaintUpDownButtons reads them at
 * paint time. It splits the button area into two halves and draws each one through RenderButton,
 * RenderBackground and RenderArrow. An UpDownButtonNativeWindow is created when the handle is
 * created and disposed when the handle is destroyed. WndProc draws the outer border after normal
 * painting and fills the whole window for message 133 in place of the default handling.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BriviVik.Modules.KChart.Views.Chart.Plot
{
    public class ToolBarNumericDown : NumericUpDown
    {
        public Color BorderColor
        {
            get
            {
                return this.borderColor;
            }
            set
            {
                this.borderColor = value;
            }
        }

        public Color UpDownBackColor
        {
            get
            {
                return this.upDownBackColor;
            }
            set
            {
                this.upDownBackColor = value;
            }
        }

        public Color UpDownArrowColor
        {
            get
            {
                return this.upDownArrowColor;
            }
            set
            {
                this.upDownArrowColor = value;
            }
        }

        public Color UpDownHoverColor
        {
            get
            {
                return this.upDownHoverColor;
            }
            set
            {
                this.upDownHoverColor = value;
            }
        }

        public Color UpDownPressColor
        {
            get
            {
                return this.upDownPressColor;
            }
            set
            {
                this.upDownPressColor = value;
            }
        }

        /// <summary>
        /// Returns the first child control, or null while there are no children, so callers must
        /// check for null.
        /// </summary>
        public Control InnerNumericUpDown
        {
            get
            {
                if (this.Controls.Count <= 0)
                {
                    return null;
                }
                return this.Controls[0];
            }
        }

        /// <summary>
        /// With user painting, double buffering and a redraw on every resize, the control's surface
        /// is drawn by this class rather than by the system theme.
        /// </summary>
        public ToolBarNumericDown()
        {
            this.InitializeComponent();
            base.SetStyle(ControlStyles.UserPaint, true);
            base.SetStyle(ControlStyles.ResizeRedraw, true);
            base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            base.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            base.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// The null check keeps a second native window from being created while one is still held.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (this.upDownNativeWindow == null)
            {
                this.upDownNativeWindow = new UpDownButtonNativeWindow(this);
            }
        }

        /// <summary>
        /// Disposing the window and clearing the field here pairs with OnHandleCreated, so a
        /// recreated handle gets a new native window.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            if (this.upDownNativeWindow != null)
            {
                this.upDownNativeWindow.Dispose();
                this.upDownNativeWindow = null;
            }
        }

        /// <summary>
        /// Picks a back color for each half from the event's state flags, then paints both halves.
        /// Hover and press tint only the half that IsMouseInUpDown selects, and a disabled control
        /// ignores the flags and uses system colors.
        /// </summary>
        public virtual void OnPaintUpDownButtons(UpDownButtonPaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            Rectangle clipRectangle = e.ClipRectangle;
            Color upBackColor = this.UpDownBackColor;
            Color upArrowColor = this.UpDownArrowColor;
            Color downBackColor = this.UpDownBackColor;
            Color downArrowColor = this.UpDownArrowColor;
            // Splits the clip area into two halves with a gap between them. For a 16x20 area at
            // (0,0), the up half has Y -1 and height 10, and the down half starts at 10 + -1 + 2 =
            // 11 with height 10, so rows 9 and 10 show only the background fill.
            Rectangle upRect = clipRectangle;
            upRect.Y -= 1;
            upRect.Height = clipRectangle.Height / 2;
            Rectangle downRect = clipRectangle;
            downRect.Y = upRect.Height + upRect.Y + 2;
            downRect.Height = clipRectangle.Height / 2;
            if (base.Enabled)
            {
                if (e.IsMouseOver)
                {
                    // Press takes priority over hover. IsMouseInUpDown true selects the up half
                    // and false selects the down half.
                    if (e.IsMousePress)
                    {
                        if (e.IsMouseInUpDown)
                        {
                            upBackColor = this.UpDownPressColor;
                        }
                        else
                        {
                            downBackColor = this.UpDownPressColor;
                        }
                    }
                    else
                    {
                        if (e.IsMouseInUpDown)
                        {
                            upBackColor = this.UpDownHoverColor;
                        }
                        else
                        {
                            downBackColor = this.UpDownHoverColor;
                        }
                    }
                }
            }
            else
            {
                upBackColor = SystemColors.Control;
                upArrowColor = SystemColors.ControlDark;
                downBackColor = SystemColors.Control;
                downArrowColor = SystemColors.ControlDark;
            }
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // The background is filled over the clip area grown by one pixel on each side, after
            // the halves were computed from the original size, so it also covers the outer edges
            // and the gap between the halves.
            using (SolidBrush solidBrush = new SolidBrush(base.Enabled ? base.BackColor : SystemColors.Control))
            {
                clipRectangle.Inflate(1, 1);
                graphics.FillRectangle(solidBrush, clipRectangle);
            }
            this.RenderButton(graphics, upRect, upBackColor, upArrowColor, ArrowDirection.Up);
            this.RenderButton(graphics, downRect, downBackColor, downArrowColor, ArrowDirection.Down);
        }

        /// <summary>
        /// The back color is drawn first so the arrow lands on top of it, and the brush is created
        /// and disposed for this one arrow.
        /// </summary>
        private void RenderButton(Graphics g, Rectangle rect, Color upDownButtonBackColor, Color upDownArrowColor, ArrowDirection direction)
        {
            this.RenderBackground(g, rect, upDownButtonBackColor);
            using (SolidBrush solidBrush = new SolidBrush(upDownArrowColor))
            {
                this.RenderArrow(g, rect, direction, solidBrush);
            }
        }

        private void RenderBackground(Graphics g, Rectangle rect, Color upDownButtonBackColor)
        {
            using (SolidBrush solidBrush = new SolidBrush(upDownButtonBackColor))
            {
                g.FillRectangle(solidBrush, rect);
            }
            // Each half gets its own BorderColor outline only when the control shows a border,
            // which matches the frame condition in WndProc.
            if (this.BorderStyle != BorderStyle.None)
            {
                using (Pen pen = new Pen(this.BorderColor))
                {
                    g.DrawRectangle(pen, rect);
                }
            }
        }

        private void RenderArrow(Graphics g, Rectangle dropDownRect, ArrowDirection direction, Brush upDownArrowBrush)
        {
            // Arrows are small fixed-size triangles placed around the rectangle's integer center.
            // For the up half (0,-1,16,10) the center is (8,4), and the up arrow's points are
            // (5,5), (11,5) and (8,2), six pixels wide and three high.
            Point point = new Point(dropDownRect.Left + dropDownRect.Width / 2, dropDownRect.Top + dropDownRect.Height / 2);
            Point[] arrowPoints = null;
            switch (direction)
            {
                case ArrowDirection.Left:
                    arrowPoints = new Point[]
					{
						new Point(point.X + 2, point.Y - 3),
						new Point(point.X + 2, point.Y + 3),
						new Point(point.X - 1, point.Y)
					};
                    break;
                case ArrowDirection.Up:
                    arrowPoints = new Point[]
					{
						new Point(point.X - 3, point.Y + 1),
						new Point(point.X + 3, point.Y + 1),
						new Point(point.X, point.Y - 2)
					};
                    break;
                case ArrowDirection.Right:
                    arrowPoints = new Point[]
					{
						new Point(point.X - 2, point.Y - 3),
						new Point(point.X - 2, point.Y + 3),
						new Point(point.X + 1, point.Y)
					};
                    break;
                // Any direction other than Left, Up or Right, including Down, gets the downward
                // triangle.
                default:
                    arrowPoints = new Point[]
					{
						new Point(point.X - 3, point.Y - 2),
						new Point(point.X + 3, point.Y - 2),
						new Point(point.X, point.Y + 1)
					};
                    break;
            }
            g.FillPolygon(upDownArrowBrush, arrowPoints);
            using (Pen pen = new Pen(this.upDownArrowColor, 1f))
            {
                g.DrawPolygon(pen, arrowPoints);
            }
        }

        /// <summary>
        /// The rectangle covers the whole control in its own coordinates, so both custom branches
        /// paint over the full window area.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            Rectangle rectangle = new Rectangle(0, 0, base.Width, base.Height);
            int msg = m.Msg;
            switch (msg)
            {
                // Normal painting runs first, and the border is then drawn on a Graphics taken
                // from the window handle so it sits on top. A disabled control gets the system
                // dark color instead of BorderColor.
                case 15:
                    base.WndProc(ref m);
                    if (this.BorderStyle != BorderStyle.None)
                    {
                        Color borderColor = (base.Enabled ? this.BorderColor : SystemColors.ControlDark);
                        using (Graphics graphics = Graphics.FromHwnd(m.HWnd))
                        {
                            ControlPaint.DrawBorder(graphics, rectangle, borderColor, ButtonBorderStyle.Solid);
                        }
                    }
                    break;
                // Fills the whole window with the back color, or the system control color when
                // disabled, and does not call the base handler.
                case 133:
                    {
                        Color color = (base.Enabled ? this.BackColor : SystemColors.Control);
                        using (Graphics graphics = Graphics.FromHwnd(m.HWnd))
                        {
                            using (Brush brush = new SolidBrush(color))
                            {
                                graphics.FillRectangle(brush, rectangle);
                            }
                        }
                        // A zero result and an early return mark the message as handled here.
                        m.Result = IntPtr.Zero;
                        return;
                    }
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// Only the components container is disposed here, because the native window is released in
        /// OnHandleDestroyed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }

        /// <summary>
        /// By default the border, button back, hover and press colors all share the system dark
        /// color, so hovering or pressing looks the same as idle until these are set. Arrows
        /// default to black.
        /// </summary>
        private Color borderColor = SystemColors.ControlDark;

        private Color upDownBackColor = SystemColors.ControlDark;

        private Color upDownArrowColor = Color.FromArgb(0, 0, 0);

        private Color upDownHoverColor = SystemColors.ControlDark;

        private Color upDownPressColor = SystemColors.ControlDark;

        /// <summary>
        /// Set from handle creation until handle destruction, and null while no handle exists.
        /// </summary>
        private UpDownButtonNativeWindow upDownNativeWindow;

        private IContainer components = null;
    }
}
