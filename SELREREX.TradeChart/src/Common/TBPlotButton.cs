/*
 * Button variant for plot controls that recolors itself on every paint from its checked state and
 * from whether it has text. It then draws a border, an inner fill and the text. BackColor and
 * BorderColor set in the constructor or by callers are overwritten at the start of each OnPaint.
 */
namespace SELREREX.TradeChart.Common
{
    using System.Drawing;
    using System.Windows.Forms;

    public class TBPlotButton : TableButton
    {
        public TBPlotButton()
        {
            BackColor = Color.DimGray;
            ForeColor = Color.Yellow;
            BorderColor = Color.LightGray;
        }

        public override void OnPaint(TableButtonPaintEventArgs e)
        {
            // Draws the text on one line with an ellipsis, in a box offset 2 pixels from Location
            // that keeps the full Width and Height. An empty Text draws nothing.
            void DrawText()
            {
                if (string.IsNullOrEmpty(Text))
                {
                    return;
                }

                using (SolidBrush b = new SolidBrush(ForeColor))
                {
                    Rectangle rectangle = new Rectangle
                    {
                        X = Location.X + 2,
                        Y = Location.Y + 2,
                        Width = Width,
                        Height = Height
                    };
                    e.Graphics.DrawString(Text, TextFont, b, rectangle, GdiHelper.SF_NoWrapEllipsis);
                }
            }

            BorderColor = Color.LightGray;

            // Checked with text paints DarkSlateGray, and checked without text paints DimGray.
            // Unchecked with text paints DimGray, and unchecked without text paints Transparent,
            // so an empty unchecked button shows only its border.
            switch (State)
            {
                case ButtonState.Checked:
                    BackColor = HasText ? Color.DarkSlateGray : Color.DimGray;
                    break;
                default:
                    BackColor = HasText ? Color.DimGray : Color.Transparent;
                    break;
            }

            using (Pen p = new Pen(BorderColor))
            {
                using (SolidBrush brush = new SolidBrush(BackColor))
                {
                    e.Graphics.DrawRectangle(p, ClientRect);
                    // The fill starts one pixel inside and is one pixel narrower and shorter, so
                    // all four border lines stay visible. DrawRectangle on width W reaches X+W,
                    // while the fill covers X+1 to X+W-1.
                    Rectangle rectangle = new Rectangle(ClientRect.X + 1, ClientRect.Y + 1, ClientRect.Width - 1, ClientRect.Height - 1);
                    e.Graphics.FillRectangle(brush, rectangle);
                }
            }

            DrawText();
        }
    }
}
