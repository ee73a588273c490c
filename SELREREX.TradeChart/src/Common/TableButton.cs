/*
 * Clickable rectangle with text, drawn inside a table or plot area. The host feeds mouse events
 * through RaiseMouseEvent. A press inside an enabled button sets State to Checked and raises
 * Click, and a release inside sets State back to Normal. OnPaint draws the border and the text,
 * both gray when the button is disabled. The tooltip PlotControlItem shows is the button's own
 * Text.
 */
namespace SELREREX.TradeChart.Common
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;


    public class TableButton: PlotControlItem
    {
        public string Text { get; set; }
        public override string ToolTip => Text;

        /// <summary>
        /// Both default to opaque red.
        /// </summary>
        public Color BackColor { get; set; } = Color.FromArgb(255, 255, 0, 0);
        public Color BorderColor { get; set; } = Color.FromArgb(255, 255, 0, 0);

        public Font TextFont { get; set; } = SystemFonts.DefaultFont;

        public Color ForeColor { get; set; } = GdiHelper.ForeColor;

        /// <summary>
        /// button状态
        /// </summary>
        public ButtonState State { get; set; }

        /// <summary>
        /// 是否可用
        /// </summary>
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// 按钮作用
        /// </summary>
        public object Tag { get; set; }

        public event EventHandler Click;

        public bool HasText => !string.IsNullOrEmpty(Text);

        /// <summary>
        /// Click receives the original MouseEventArgs as its event args, so handlers can cast it
        /// back to read the position. A press outside the box, or on a disabled button, does
        /// nothing.
        /// </summary>
        public void RaiseMouseDown(MouseEventArgs e)
        {
            if (Hit(e.Location))
            {
                if (Enabled)
                {
                    State = ButtonState.Checked;
                    Click?.Invoke(this, e);
                }
            }
        }

        /// <summary>
        /// Only a release inside the box resets State, so releasing after dragging out leaves the
        /// button Checked.
        /// </summary>
        public virtual void RaiseMouseUp(MouseEventArgs e)
        {
            if (Hit(e.Location))
            {
                if (Enabled)
                {
                    State = ButtonState.Normal;
                }
            }
        }

        /// <summary>
        /// Same containment test as the base Hit. A point counts as inside when it lies within
        /// ClientRect, with the left and top edges inclusive and the right and bottom edges
        /// exclusive.
        /// </summary>
        public bool Hit(Point point)
        {
            var res = false;
            if (ClientRect.Contains(point.X, point.Y))
            {
                res = true;
            }

            return res;
        }

        public virtual void RaiseMouseMove(MouseEventArgs e)
        {
            if (!Enabled)
            {
                return;
            }

            Hit(e.Location);
        }

        /// <summary>
        /// Routes one mouse event to its handler; event types other than down, up and move are
        /// ignored.
        /// </summary>
        public void RaiseMouseEvent(MouseEventType eventType, MouseEventArgs e)
        {
            switch (eventType)
            {
                case MouseEventType.MouseDown:
                    RaiseMouseDown(e);
                    break;
                case MouseEventType.MouseUp:
                    RaiseMouseUp(e);
                    break;
                case MouseEventType.MouseMove:
                    RaiseMouseMove(e);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The text box is inset 2 pixels from Location and shrunk by 2 in each dimension, and text
        /// is drawn without wrapping.
        /// </summary>
        public virtual void OnPaint(TableButtonPaintEventArgs e)
        {
            void DrawText(SolidBrush brush)
            {
                if (!string.IsNullOrEmpty(Text))
                {
                    var rectangle = new Rectangle
                    {
                        X = Location.X + 2,
                        Y = Location.Y + 2,
                        Width = Width - 2,
                        Height = Height - 2
                    };

                    e.Graphics.DrawString(Text, TextFont, brush, rectangle, GdiHelper.SF_NoWrapEllipsis);
                }
            }

            // Enabled buttons use BorderColor and ForeColor. Disabled ones recolor only the local
            // pen and brush to gray, so the properties keep their values.
            using (var borderPen = new Pen(BorderColor))
            {
                using (var brush = new SolidBrush(ForeColor))
                {
                    if (Enabled)
                    {
                        e.Graphics.DrawRectangle(borderPen, ClientRect);
                        DrawText(brush);
                    }
                    else
                    {
                        borderPen.Color = Color.Gray;
                        brush.Color = Color.Gray;
                        e.Graphics.DrawRectangle(borderPen, ClientRect);
                        DrawText(brush);
                    }
                }
            }
        }
    }
}
