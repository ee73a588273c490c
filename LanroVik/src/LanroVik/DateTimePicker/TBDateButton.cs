/*
 * Draws a small flat button that shows a chevron in one of six directions chosen by ButtonType,
 * framed by a rectangle in BorderColor and BorderWidth. OnPaint fills the background and strokes
 * the border, then dispatches on ButtonType to one Draw method. That method builds a GraphicsPath
 * of open polylines centred on the control and strokes it with a one-pixel ForeColor pen. The
 * double variants add a second chevron shifted right by dXoff. Keyboard and mouse handling come
 * from ButtonBase, and PerformClick raises Click from code.
 */
namespace LanroVik.DateTimePicker
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using CyvaNix.Common;

    /// <summary>
    /// 时间按钮控件
    /// 继承于System.Windows.Forms.ButtonBase，可响应键盘和鼠标事件
    /// </summary>
    public class TBDateButton : ButtonBase
    {
        /// <summary>
        /// Horizontal shift of the second chevron in the DLeft and DRight variants, scaled through
        /// Win32Helper like the arrow sizes below.
        /// </summary>
        private int dXoff = Win32Helper.GetDpiAwareX(5);
        /// <summary>
        /// Arrow extents span the chevron: each point divides (size ± extent) by 2, so the chevron
        /// covers about this many pixels centred on the middle of the control.
        /// </summary>
        private int arrowWidth = Win32Helper.GetDpiAwareX(6);
        private int arrowHeight = Win32Helper.GetDpiAwareY(6);
        private DateButtonType buttonType = DateButtonType.Left;
        private int borderWidth = 1;
        private Color borderColor = Color.Black;
        public TBDateButton()
        {
        }

        /// <summary>
        /// 按钮模拟点击
        /// </summary>
        public void PerformClick()
        {
            // InvokeOnClick raises this control's Click event with the button as sender, so
            // handlers run as they would for a mouse click.
            this.InvokeOnClick(this, new System.EventArgs());
        }

        /// <summary>
        /// The setter only stores the value; the new arrow appears the next time the control is
        /// painted.
        /// </summary>
        public DateButtonType ButtonType
        {
            get
            {
                return this.buttonType;
            }

            set
            {
                this.buttonType = value;
            }
        }

        /// <summary>
        /// Used as the pen width of the border rectangle in OnPaint.
        /// </summary>
        public int BorderWidth
        {
            get
            {
                return this.borderWidth;
            }

            set
            {
                this.borderWidth = value;
            }
        }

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

        /// <summary>
        /// 绘制
        /// </summary>
        /// <param name="pevent"></param>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            var g = pevent.Graphics;
            // One pixel is taken off the width and height because DrawRectangle covers Width+1 by
            // Height+1 pixels; without this, the right and bottom border lines would fall outside
            // the client area. For a 20 by 20 button the rectangle is (0,0,19,19).
            var bg = new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y, this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1);

            if (this.Enabled)
            {
                using (var br = new SolidBrush(this.BackColor))
                {
                    g.FillRectangle(br, bg);
                }

                using (var bp = new Pen(this.BorderColor, this.BorderWidth))
                {
                    g.DrawRectangle(bp, bg);
                }
            }
            else
            {
                using (var br = new SolidBrush(this.BackColor))
                {
                    g.FillRectangle(br, bg);
                }

                using (var bp = new Pen(this.BorderColor, this.BorderWidth))
                {
                    g.DrawRectangle(bp, bg);
                }
            }

            // Each DateButtonType value maps to one Draw method; a value outside the enum draws
            // only the background and border.
            switch (this.ButtonType)
            {
                case DateButtonType.Left:
                    this.DrawLeftButton(g);
                    break;

                case DateButtonType.Right:
                    this.DrawRightButton(g);
                    break;

                case DateButtonType.Up:
                    this.DrawUpButton(g);
                    break;

                case DateButtonType.Down:
                    this.DrawDownButton(g);
                    break;

                case DateButtonType.DLeft:
                    this.DrawDLeftButton(g);
                    break;

                case DateButtonType.DRight:
                    this.DrawDRightButton(pevent.Graphics);
                    break;
            }
        }

        /// <summary>
        /// 绘制向上按钮
        /// </summary>
        /// <param name="g"></param>
        private void DrawUpButton(Graphics g)
        {
            // Points run bottom-left, top-centre, bottom-right, so the open polyline forms a caret
            // pointing up. With Width and Height 20 and both arrow sizes 6 they are (7,13), (10,7)
            // and (13,13).
            Point p1 = new Point((this.Width - this.arrowWidth) / 2, (this.Height + this.arrowHeight) / 2);
            Point p2 = new Point(this.Width / 2, (this.Height - this.arrowHeight) / 2);
            Point p3 = new Point((this.Width + this.arrowWidth) / 2, (this.Height + this.arrowHeight) / 2);
            GraphicsPath gp = new GraphicsPath();
            gp.AddLines(new Point[3] { p1, p2, p3 });
            using (var arrowPen = new Pen(this.ForeColor, 1f))
            {
                g.DrawPath(arrowPen, gp);
            }

            gp.Dispose();
        }

        /// <summary>
        /// 绘制向下按钮
        /// </summary>
        /// <param name="g"></param>
        private void DrawDownButton(Graphics g)
        {
            // The middle point lies below the two outer points, and the vertical offsets here use
            // arrowWidth. With a 20 by 20 button and arrowWidth 6 the points are (7,7), (10,13)
            // and (13,7).
            Point p1 = new Point((this.Width - this.arrowWidth) / 2, (this.Height - this.arrowWidth) / 2);
            Point p2 = new Point(this.Width / 2, (this.Height + this.arrowWidth) / 2);
            Point p3 = new Point((this.Width + this.arrowWidth) / 2, (this.Height - this.arrowWidth) / 2);
            GraphicsPath gp = new GraphicsPath();
            gp.AddLines(new Point[3] { p1, p2, p3 });
            using (var arrowPen = new Pen(this.ForeColor, 1f))
            {
                g.DrawPath(arrowPen, gp);
            }

            gp.Dispose();
        }

        /// <summary>
        /// 绘制向左按钮
        /// </summary>
        /// <param name="g"></param>
        private void DrawLeftButton(Graphics g)
        {
            // The tip p2 sits on the left at half height and both ends sit on the right. With a 20
            // by 20 button and arrowWidth 6 the ends are (13,7) and (13,13) and the tip is (7,10).
            Point p1 = new Point((this.Width + this.arrowWidth) / 2, (this.Height - this.arrowWidth) / 2);
            Point p2 = new Point((this.Width - this.arrowWidth) / 2, this.Height / 2);
            Point p3 = new Point((this.Width + this.arrowWidth) / 2, (this.Height + this.arrowWidth) / 2);
            GraphicsPath gp = new GraphicsPath();
            gp.AddLines(new Point[3] { p3, p2, p1 });
            using (var arrowPen = new Pen(this.ForeColor, 1f))
            {
                g.DrawPath(arrowPen, gp);
            }
            gp.Dispose();
        }

        /// <summary>
        /// 绘制向右的按钮
        /// </summary>
        /// <param name="g"></param>
        private void DrawRightButton(Graphics g)
        {
            // Mirror of the left chevron: ends on the left at (7,7) and (7,13) and the tip on the
            // right at (13,10), for the same 20 by 20 example.
            Point p1 = new Point((this.Width - this.arrowWidth) / 2, (this.Height - this.arrowWidth) / 2);
            Point p2 = new Point((this.Width + this.arrowWidth) / 2, this.Height / 2);
            Point p3 = new Point((this.Width - this.arrowWidth) / 2, (this.Height + this.arrowWidth) / 2);
            GraphicsPath gp = new GraphicsPath();
            gp.AddLines(new Point[3] { p3, p2, p1 });
            using (var arrowPen = new Pen(this.ForeColor, 1f))
            {
                g.DrawPath(arrowPen, gp);
            }

            gp.Dispose();
        }

        /// <summary>
        /// 绘制双重向左按钮
        /// </summary>
        /// <param name="g"></param>
        private void DrawDLeftButton(Graphics g)
        {
            // The three paths are separate objects so that both chevrons can be combined into gp
            // and stroked in one DrawPath call; all three are disposed at the end.
            GraphicsPath gp = new GraphicsPath();
            GraphicsPath gp1 = new GraphicsPath();
            GraphicsPath gp2 = new GraphicsPath();
            Point p1 = new Point((this.Width + this.arrowWidth) / 2, (this.Height - this.arrowWidth) / 2);
            Point p2 = new Point((this.Width - this.arrowWidth) / 2, this.Height / 2);
            Point p3 = new Point((this.Width + this.arrowWidth) / 2, (this.Height + this.arrowWidth) / 2);
            // The b points repeat the single left chevron shifted right by dXoff. With dXoff 5,
            // the second tip sits at (12,10) beside the first at (7,10).
            Point p1b = new Point(this.dXoff + (this.Width + this.arrowWidth) / 2, (this.Height - this.arrowWidth) / 2);
            Point p2b = new Point(this.dXoff + (this.Width - this.arrowWidth) / 2, this.Height / 2);
            Point p3b = new Point(this.dXoff + (this.Width + this.arrowWidth) / 2, (this.Height + this.arrowWidth) / 2);
            gp1.AddLines(new Point[3] { p3, p2, p1 });
            gp2.AddLines(new Point[3] { p3b, p2b, p1b });
            // Passing false to AddPath keeps each chevron as its own figure, so no line joins the
            // end of the first to the start of the second.
            gp.AddPath(gp1, false);
            gp.AddPath(gp2, false);
            using (var arrowPen = new Pen(this.ForeColor, 1f))
            {
                g.DrawPath(arrowPen, gp);
            }

            gp.Dispose();
            gp1.Dispose();
            gp2.Dispose();
        }

        /// <summary>
        /// 绘制双重向右按钮
        /// </summary>
        /// <param name="g"></param>
        private void DrawDRightButton(Graphics g)
        {
            GraphicsPath gp = new GraphicsPath();
            GraphicsPath gp1 = new GraphicsPath();
            GraphicsPath gp2 = new GraphicsPath();
            Point p1 = new Point((this.Width - this.arrowWidth) / 2, (this.Height - this.arrowWidth) / 2);
            Point p2 = new Point((this.Width + this.arrowWidth) / 2, this.Height / 2);
            Point p3 = new Point((this.Width - this.arrowWidth) / 2, (this.Height + this.arrowWidth) / 2);
            // The second chevron is shifted right by dXoff, so the pair extends dXoff pixels to
            // the right of where the single right arrow would end.
            Point p1b = new Point(this.dXoff + (this.Width - this.arrowWidth) / 2, (this.Height - this.arrowWidth) / 2);
            Point p2b = new Point(this.dXoff + (this.Width + this.arrowWidth) / 2, this.Height / 2);
            Point p3b = new Point(this.dXoff + (this.Width - this.arrowWidth) / 2, (this.Height + this.arrowWidth) / 2);
            gp1.AddLines(new Point[3] { p3, p2, p1 });
            gp2.AddLines(new Point[3] { p3b, p2b, p1b });
            gp.AddPath(gp1, false);
            gp.AddPath(gp2, false);
            using (var arrowPen = new Pen(this.ForeColor, 1f))
            {
                g.DrawPath(arrowPen, gp);
            }

            gp.Dispose();
            gp1.Dispose();
            gp2.Dispose();
        }
    }
}
