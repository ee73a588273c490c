namespace LanroVik
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using CyvaNix.Common;

    /// <summary>
    /// The flat button.
    /// </summary>
    public class FlatButton : System.Windows.Forms.Button
    {
        /// <summary>
        /// The border pen.
        /// </summary>
        private Pen borderPen;

        /// <summary>
        /// The dash pen.
        /// </summary>
        private Pen dashPen;

        /// <summary>
        /// The scale x.
        /// </summary>
        private float scaleX;

        /// <summary>
        /// The scale y.
        /// </summary>
        private float scaleY;

        /// <summary>
        /// The is checked.
        /// </summary>
        private bool isChecked;

        /// <summary>
        /// The is mouse hover.
        /// </summary>
        private bool isMouseHover;

        /// <summary>
        /// The string format.
        /// </summary>
        private StringFormat stringFormat = new StringFormat()
        {
            Alignment = StringAlignment.Near,
            Trimming = StringTrimming.EllipsisCharacter,
            FormatFlags = StringFormatFlags.NoWrap
        };

        /// <summary>
        /// The checked color.
        /// </summary>
        private Color checkedColor = Color.LightGray;

        /// <summary>
        /// The checked border color.
        /// </summary>
        private Color checkedBorderColor;

        /// <summary>
        /// The border color.
        /// </summary>
        private Color borderColor = Color.FromArgb(166, 166, 166);

        /// <summary>
        /// The even row font.
        /// </summary>
        private Font evenRowFont;

        /// <summary>
        /// The even row bold.
        /// </summary>
        private bool evenRowBold;

        /// <summary>
        /// Gets or sets a value indicating whether is checked.
        /// </summary>
        [System.ComponentModel.Description("设置是否选中")]
        [System.ComponentModel.Category("自定义属性")]
        public bool IsChecked
        {
            // Reads the field only; hover state never affects BackColor, only what OnPaint fills.
            get
            {
                return this.isChecked;
            }

            set
            {
                this.isChecked = value;
                // Toggling replaces BackColor with CheckedColor or the system default, so a
                // BackColor set earlier is lost after the first toggle.
                this.BackColor = this.isChecked ? this.checkedColor : Control.DefaultBackColor;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is mouse hover.
        /// </summary>
        public bool IsMouseHover
        {
            get
            {
                return this.isMouseHover;
            }

            set
            {
                this.isMouseHover = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the checked color.
        /// </summary>
        [System.ComponentModel.Description("设置选中时的背景颜色")]
        [System.ComponentModel.Category("自定义属性")]
        public Color CheckedColor
        {
            get
            {
                return this.checkedColor;
            }

            set
            {
                // Not applied to BackColor until IsChecked is assigned again; OnPaint still uses
                // it directly.
                this.checkedColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the checked border color.
        /// </summary>
        [System.ComponentModel.Description("设置选中时的边框颜色")]
        [System.ComponentModel.Category("自定义属性")]
        public Color CheckedBorderColor
        {
            get
            {
                return this.checkedBorderColor;
            }

            set
            {
                this.checkedBorderColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the border color.
        /// </summary>
        [System.ComponentModel.Description("边框颜色")]
        [System.ComponentModel.Category("自定义属性")]
        public Color BorderColor
        {
            get
            {
                return this.borderColor;
            }

            set
            {
                this.borderColor = value;
                this.borderPen.Color = value;
                this.dashPen.Color = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is show focus cues.
        /// </summary>
        public bool IsShowFocusCues { get; set; } = true;

        /// <summary>
        /// Gets a value indicating whether show focus cues.
        /// </summary>
        protected override bool ShowFocusCues
        {
            get
            {
                // Follows IsShowFocusCues, which defaults to true.
                return this.IsShowFocusCues;
            }
        }

        /// <summary>
        /// Gets or sets the string format.
        /// </summary>
        public StringFormat StringFormat
        {
            get
            {
                return this.stringFormat;
            }

            set
            {
                this.stringFormat = value;
            }
        }

        /// <summary>
        /// Gets or sets the row height.
        /// </summary>
        public int RowHeight { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether even row bold.
        /// </summary>
        public bool EvenRowBold
        {
            get
            {
                return this.evenRowBold;
            }

            set
            {
                this.evenRowBold = value;
                // The bold font is built from the Font current at this moment. A later Font change
                // does not reach it. It is built even when value is false.
                this.evenRowFont = new Font(this.Font, FontStyle.Bold);
            }
        }

        /// <summary>
        /// Gets or sets the desc font.
        /// </summary>
        public Font DescFont { get; set; }

        /// <summary>
        /// Gets or sets the desc brush.
        /// </summary>
        public Brush DescBrush { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlatButton"/> class.
        /// </summary>
        public FlatButton()
        {
            // Both pens take BorderColor here. Later BorderColor assignments update the pens.
            this.borderPen = new Pen(this.BorderColor);
            this.dashPen = new Pen(this.BorderColor) { DashStyle = DashStyle.Dash };
            // DPI scale factors are captured once per instance and used for padding and row height
            // in OnPaint.
            this.scaleX = Win32Helper.ScaleX;
            this.scaleY = Win32Helper.ScaleY;
        }

        /// <summary>
        /// The on mouse enter.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            // Writes the field rather than IsMouseHover, so no Invalidate is queued from here.
            this.isMouseHover = true;
        }

        /// <summary>
        /// The on mouse leave.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            this.isMouseHover = false;
        }

        /// <summary>
        /// The on paint.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // One brush is reused for the hover fill, the checked fill and the text, with its
            // Color changed before each use.
            using (SolidBrush brush = new SolidBrush(this.FlatAppearance.MouseOverBackColor))
            {
                e.Graphics.Clear(this.BackColor);
                // Hover takes precedence over checked. A checked button under the pointer shows
                // MouseOverBackColor.
                if (this.IsMouseHover)
                {
                    e.Graphics.FillRectangle(brush, e.ClipRectangle);
                }
                else if (this.IsChecked)
                {
                    brush.Color = this.CheckedColor;
                    e.Graphics.FillRectangle(brush, e.ClipRectangle);
                }

                if (this.FlatAppearance.BorderSize > 0)
                {
                    // The outline is one pixel wider and taller than the rectangle, so width and
                    // height drop by 1 to keep the right and bottom edges inside. A 100x30 control
                    // gives a 99x29 rect.
                    Rectangle rect = new Rectangle(
                        this.ClientRectangle.X,
                        this.ClientRectangle.Y,
                        this.ClientRectangle.Width - 1,
                        this.ClientRectangle.Height - 1);
                    e.Graphics.DrawRectangle(this.borderPen, rect);
                }

                if (this.Focused)
                {
                    Rectangle rect = this.ClientRectangle;
                    // Focus dashes sit 3 px inside each edge. A 100x30 control becomes 94x24 at
                    // (3,3).
                    rect.Inflate(-3, -3);
                    e.Graphics.DrawRectangle(this.dashPen, rect);
                }

                // Padding is scaled by DPI. Padding.Left 4 at scale 1.5 gives 6.
                int paddingLeft = (int)(this.Padding.Left * this.scaleX);
                int paddingTop = (int)(this.Padding.Top * this.scaleY);
                int imageWidth = 0;
                if (this.Image != null)
                {
                    // Image width comes from the control height minus both side paddings. Height
                    // 30 with paddingLeft 6 gives 18.
                    imageWidth = this.Height - (2 * paddingLeft);
                    e.Graphics.DrawImage(
                        this.Image,
                        paddingLeft,
                        paddingTop,
                        imageWidth,
                        this.Height - 2 * paddingTop);
                }

                // Text starts after the image plus one left padding. With an 18 px image and 6 px
                // padding it starts at x 24; without an image it starts at x 6.
                Rectangle textRactangle = new Rectangle(
                    imageWidth + paddingLeft,
                    paddingTop,
                    this.ClientRectangle.Width,
                    this.ClientRectangle.Height);

                brush.Color = this.ForeColor;
                // Three text paths. RowHeight > 0 uses scaled line spacing with the even-row font.
                // Otherwise DescFont and DescBrush are used only when both are set. Otherwise
                // plain DrawString with StringFormat.
                if (this.RowHeight > 0)
                {
                    // RowHeight 20 at scaleY 1.25 gives a 25 px line height.
                    int lineHeight = (int)(this.RowHeight * this.scaleY);
                    Common.GdiPlusHelper.DrawString(
                        e.Graphics, 
                        this.Text, 
                        this.Font, 
                        brush, 
                        textRactangle, 
                        this.StringFormat, 
                        lineHeight, 
                        this.evenRowFont);
                }
                else if (this.DescFont != null && this.DescBrush != null)
                {
                    Common.GdiPlusHelper.DrawString(
                        e.Graphics,
                        this.Text,
                        this.Font,
                        brush,
                        textRactangle,
                        this.DescFont,
                        this.DescBrush);
                }
                else
                {
                    e.Graphics.DrawString(this.Text, this.Font, brush, textRactangle, this.StringFormat);
                }
            }
        }
    }
}
