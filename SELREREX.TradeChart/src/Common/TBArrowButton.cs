/*
 * Paints a button as a filled triangle pointing left, right, up or down. OnPaint first fills the
 * whole box with GdiHelper.ForeColor. It then builds one closed three-line path from corner points
 * derived from ClientRect and fills it with GdiHelper.BackColor. The points computed before the
 * switch form the Left shape, and the other directions overwrite them.
 */
namespace SELREREX.TradeChart.Common
{
    using System.Drawing;
    using System.Drawing.Drawing2D;

    public class TBArrowButton : TableButton
    {
        public EButtonDirect ArrowDirect { get; set; }

        public override void OnPaint(TableButtonPaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Pen pen = new Pen(BorderColor);

            int x1 = 0, y1 = 0, x2 = 0, y2 = 0, x3 = 0, y3 = 0;
            Point point = new Point
            {
                X = Location.X + 5,
                Y = Location.Y + 5
            };

            //按钮置灰
            if (!Enabled)
            {
                pen.Color = Color.Gray;
            }

            // The background takes the foreground color and the arrow takes the background color,
            // which gives an inverted look.
            using (SolidBrush b = new SolidBrush(GdiHelper.ForeColor))
            {
                g.FillRectangle(b, ClientRect);
            }

            // Left triangle, with its tip at the left middle and its flat side on the right. For
            // ClientRect (0,0,16,16) the tip is (3,8) and the flat side runs along x=9 from y=2 to
            // y=13. x2 is derived from Height, so a wider box does not widen the arrow.
            x1 = ClientRect.X + 3;
            y1 = ClientRect.Y + ClientRect.Height / 2;
            x2 = ClientRect.X + ClientRect.Height - 7;
            y2 = ClientRect.Y + 2;
            x3 = 0;
            y3 = ClientRect.Y + ClientRect.Height - 3;

            using (GraphicsPath path = new GraphicsPath())
            {
                using (SolidBrush brush = new SolidBrush(GdiHelper.BackColor))
                {
                    switch (ArrowDirect)
                    {
                        case EButtonDirect.Left:
                            {
                                path.AddLine(x1, y1, x2, y2);
                                path.AddLine(x2, y2, x2, y3);
                                path.AddLine(x2, y3, x1, y1);
                                g.FillPath(brush, path);
                                break;
                            }

                        case EButtonDirect.Right:
                            {
                                // Right triangle mirrors Left. For a 16×16 box at the origin the
                                // flat side runs along x=4 from y=2 to y=13 and the tip is at
                                // (10,8).
                                x1 = ClientRect.X + 4;
                                y1 = ClientRect.Y + 2;
                                x2 = ClientRect.X + ClientRect.Height - 6;
                                y2 = ClientRect.Y + ClientRect.Height - 3;
                                y3 = ClientRect.Y + ClientRect.Height / 2;

                                path.AddLine(x1, y1, x1, y2);
                                path.AddLine(x1, y2, x2, y3);
                                path.AddLine(x2, y3, x1, y1);
                                g.FillPath(brush, path);
                                break;
                            }

                        case EButtonDirect.Up:
                            {
                                // Up triangle spans the width: its base runs from Left+2 to
                                // Right-2 at Bottom-6, and its apex sits at the horizontal center,
                                // 3 pixels below the top. For 16×16 at the origin: base
                                // (2,10)-(14,10), apex (8,3).
                                x1 = ClientRect.Left + 2;
                                y1 = ClientRect.Bottom - 6;
                                x2 = ClientRect.Left + ClientRect.Width / 2;
                                y2 = ClientRect.Y + 3;
                                x3 = ClientRect.Right - 2;
                                y3 = y1;

                                path.AddLine(x1, y1, x2, y2);
                                path.AddLine(x2, y2, x3, y3);
                                path.AddLine(x3, y3, x1, y1);
                                g.FillPath(brush, path);
                                break;
                            }

                        case EButtonDirect.Down:
                            {
                                // Down triangle has a flat top edge at Top+7, inset 3 from each
                                // side, and its apex at the center, 3 pixels above Bottom. For
                                // 16×16 at the origin: (3,7)-(13,7), apex (8,13).
                                x1 = ClientRect.Left + 3;
                                y1 = ClientRect.Top + 7;
                                x2 = ClientRect.Right - 3;
                                y2 = y1;
                                x3 = ClientRect.Left + ClientRect.Width / 2;
                                y3 = ClientRect.Bottom - 3;

                                path.AddLine(x1, y1, x2, y2);
                                path.AddLine(x2, y2, x3, y3);
                                path.AddLine(x3, y3, x1, y1);
                                g.FillPath(brush, path);
                                break;
                            }
                    }
                }
            }

            pen.Dispose();
        }
    }
}
