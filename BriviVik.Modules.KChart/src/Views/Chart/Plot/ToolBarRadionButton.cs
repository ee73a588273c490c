/*
 * A radio button that paints itself: a filled outer circle with a border, a smaller centred dot
 * when checked, and the text to its right, all sized in DPI-scaled pixels. The constructor
 * switches on user painting and double buffering so that OnPaint controls the whole surface, and
 * it allows a transparent back colour. OnPaint chooses between the enabled and disabled colour
 * sets according to Enabled.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CyvaNix.Common;

namespace BriviVik.Modules.KChart.Views.Chart.Plot
{
    public class ToolBarRadionButton : RadioButton
    {
        /// <summary>
        /// Outer radius, dot radius, and the gap before the circle and before the text. They are
        /// scaled once, when the instance is created.
        /// </summary>
        private int maxRadius   = Win32Helper.GetDpiAwareX(7);
        private int minRadius   = Win32Helper.GetDpiAwareX(4);
        private int checkMargin = Win32Helper.GetDpiAwareX(4);

        private Color maxBorderColor    = Color.FromArgb(0x80, 0x80, 0x80);
        private Color maxBackColor      = Color.FromArgb(0x44, 0x44, 0x44);
        private Color minBackColor      = Color.FromArgb(0xda, 0xda, 0xda);

        /// <summary>
        /// The disabled defaults equal the enabled circle colours, so until they are changed only
        /// the text, drawn in ControlDarkDark, differs when the button is disabled.
        /// </summary>
        private Color disabledMaxBorderColor    = Color.FromArgb(0x80, 0x80, 0x80);
        private Color disabledMaxBackColor      = Color.FromArgb(0x44, 0x44, 0x44);
        private Color disabledMinBackColor      = Color.FromArgb(0xda, 0xda, 0xda);
        private Color disabledForeColor         = SystemColors.ControlDarkDark;

        #region 属性

        public Color MaxBorderColor
        {
            get
            {
                return maxBorderColor;
            }
            set
            {
                maxBorderColor = value;
            }
        }

        public Color MaxBackColor
        {
            get
            {
                return maxBackColor;
            }
            set
            {
                maxBackColor = value;
            }
        }

        public Color MinBackColor
        {
            get
            {
                return minBackColor;
            }
            set
            {
                minBackColor = value;
            }
        }

        public Color DisabledMaxBorderColor
        {
            get
            {
                return disabledMaxBorderColor;
            }
            set
            {
                disabledMaxBorderColor = value;
            }
        }

        public Color DisabledMaxBackColor
        {
            get
            {
                return disabledMaxBackColor;
            }
            set
            {
                disabledMaxBackColor = value;
            }
        }

        public Color DisabledMinBackColor
        {
            get
            {
                return disabledMinBackColor;
            }
            set
            {
                disabledMinBackColor = value;
            }
        }

        public Color DisabledForeColor
        {
            get
            {
                return disabledForeColor;
            }
            set
            {
                disabledForeColor = value;
            }
        }

        #endregion

        #region 

        public ToolBarRadionButton()
        {
            // UserPaint hands all drawing to OnPaint. ResizeRedraw repaints on every size change,
            // so the vertically centred circle follows the height.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.Opaque, false);
            this.BackColor = Color.Transparent;
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            Graphics g = pevent.Graphics;
            int width = this.Width;
            int height = this.Height;

            // Example, assuming the scaled sizes come out as 7, 4 and 4 and Height is 20: the
            // outer circle is at (4,3) and 14 wide, and the dot is at (7,6) and 8 wide. Both share
            // the centre (11,10), and the text starts at x 22.
            Rectangle circleRect = new Rectangle(checkMargin, height / 2 - maxRadius, maxRadius * 2, maxRadius * 2);
            Rectangle minCircleRect = new Rectangle(checkMargin + maxRadius - minRadius, height / 2 - minRadius, minRadius * 2, minRadius * 2);

            Rectangle textRect = new Rectangle();
            Size textSize = g.MeasureString(this.Text, this.Font).ToSize();

            // A single pen serves both branches. Only its colour changes, and it is disposed at
            // the end.
            Pen pen = new Pen(maxBorderColor);
            pen.Width = Win32Helper.DpiAwareX(1.9f);

            textRect.X = circleRect.Right + checkMargin;
            // The text is centred vertically by its measured height.
            textRect.Y = (height - textSize.Height) / 2;
            textRect.Height = textSize.Height;
            textSize.Width = this.Width - textRect.Left;

            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The whole client area is filled with BackColor first, which is Transparent unless it
            // has been changed.
            using (SolidBrush backBrush = new SolidBrush(this.BackColor))
            {
                g.FillRectangle(backBrush, this.ClientRectangle);
            }

            if (this.Enabled)
            {
                using (SolidBrush maxBrush = new SolidBrush(maxBackColor))
                {
                    g.FillEllipse(maxBrush, circleRect);
                }

                // The dot is drawn over the filled circle.
                if (Checked)
                {
                    using (SolidBrush minBrush = new SolidBrush(minBackColor))
                    {
                        g.FillEllipse(minBrush, minCircleRect);
                    }
                }

                using (SolidBrush forgroundBursh = new SolidBrush(this.ForeColor))
                {
                    StringFormat sf = new StringFormat();
                    sf.Trimming = StringTrimming.EllipsisCharacter;
                    using (sf)
                    {
                        g.DrawString(this.Text, this.Font, forgroundBursh, textRect);
                    }
                }
                
                // The border is stroked after the fills so that they cannot cover it.
                pen.Color = maxBorderColor;
                g.DrawEllipse(pen, circleRect);
            }
            else
            {
                // Same drawing order as the enabled branch, using the disabled colours and
                // DisabledForeColor for the text.
                using (SolidBrush maxBrush = new SolidBrush(disabledMaxBackColor))
                {
                    g.FillEllipse(maxBrush, circleRect);
                }

                if (Checked)
                {
                    using (SolidBrush minBrush = new SolidBrush(disabledMinBackColor))
                    {
                        g.FillEllipse(minBrush, minCircleRect);
                    }
                }

                using (SolidBrush forgroundBursh = new SolidBrush(DisabledForeColor))
                {
                    StringFormat sf = new StringFormat();
                    sf.Trimming = StringTrimming.EllipsisCharacter;
                    using (sf)
                    {
                        g.DrawString(this.Text, this.Font, forgroundBursh, textRect);
                    }
                }

                pen.Color = disabledMaxBorderColor;
                g.DrawEllipse(pen, circleRect);
            }

            pen.Dispose();
        }

        #endregion
    }
}
