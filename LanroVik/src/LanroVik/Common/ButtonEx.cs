/*
 * A button that, when ShowAsList is set, paints itself as a list row instead of using the standard
 * button look. In list mode it clears to BackColor, fills HoverColor while the mouse is over it,
 * and draws Image as a square at the left. Beside the image it draws each entry of Infos in its
 * own column, or Text when Infos is empty. The IsChecked setter applies CheckedColor and
 * CheckedBorderColor. OnPaint adds a one-pixel CheckedBorderColor frame while IsDragOver is set,
 * and also while IsChecked is set in list mode.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using CyvaNix.Common;

namespace LanroVik.Common
{
    public class ButtonEx : Button
    {
        public Color HoverColor { get; set; } = Color.FromArgb(216, 230, 242);

        /// <summary>
        /// 标志按钮是否选中
        /// </summary>
        private bool isChecked;

        private bool isDragOver;

        private bool isMouseHover;
        /// <summary>
        /// 标志按钮是否选中
        /// </summary>
        [Description("设置是否选中")]
        [Category("自定义属性")]
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                // CheckedColor is read only here, so a new CheckedColor shows after the next
                // IsChecked assignment.
                this.BackColor = isChecked ? checkedColor : Control.DefaultBackColor;
                // When unchecked, the border takes the new background colour, so it does not stand
                // out.
                this.FlatAppearance.BorderColor = isChecked ? this.CheckedBorderColor : this.BackColor;
                this.FlatAppearance.BorderSize = 1;
                this.Invalidate();
            }
        }

        public bool IsDragOver
        {
            get { return isDragOver; }
            set
            {
                isDragOver = value;
                this.Invalidate();
            }
        }

        public bool IsMouseHover
        {
            get { return isMouseHover; }
            set
            {
                isMouseHover = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// 选中时的背景颜色
        /// </summary>
        private Color checkedColor = SystemColors.ControlLight;

        /// <summary>
        /// 选中时的背景颜色
        /// </summary>
        [Description("设置选中时的背景颜色")]
        [Category("自定义属性")]
        public Color CheckedColor
        {
            get { return checkedColor; }
            set
            {
                checkedColor = value;
            }
        }

        private Color checkedBorderColor = SystemColors.HotTrack;

        /// <summary>
        /// 选中时的边框颜色
        /// </summary>
        [Description("设置选中时的边框颜色")]
        [Category("自定义属性")]
        public Color CheckedBorderColor
        {
            get { return checkedBorderColor; }
            set
            {
                checkedBorderColor = value;
            }
        }

        private bool useDoubleClick;

        public bool UseDoubleClick
        {
            get { return useDoubleClick; }
            set
            {
                useDoubleClick = value;
                // Both click styles are switched together; WinForms raises DoubleClick only when
                // StandardClick is also set.
                this.SetStyle(ControlStyles.StandardDoubleClick | ControlStyles.StandardClick, useDoubleClick);
            }
        }

        /// <summary>
        /// Returning false keeps the button from drawing a focus rectangle.
        /// </summary>
        protected override bool ShowFocusCues
        {
            get
            {
                return false;
            }
        }

        public bool ShowAsList { get; set; }

        public string[] Infos { get; set; }
        public int[] InfosWidth { get; set; }

        public object TagEx { get; set; }

        /// <summary>
        /// Shared by every DrawString in OnPaint: text is left-aligned, kept on one line, and cut
        /// with an ellipsis.
        /// </summary>
        StringFormat stringFormat = new StringFormat()
        {
            Alignment = StringAlignment.Near,
            Trimming = StringTrimming.EllipsisCharacter,
            FormatFlags = StringFormatFlags.NoWrap
        };

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // Sets the field that OnPaint reads to decide on the hover fill.
            isMouseHover = true;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            isMouseHover = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (ShowAsList)
            {
                using (var brush = new SolidBrush(HoverColor))
                {
                    // The 3-pixel margin is scaled by Win32Helper.ScaleY and truncated; for
                    // example, a scale of 1.5 gives 4.
                    var spacing = (int)(3 * Win32Helper.ScaleY);

                    e.Graphics.Clear(BackColor);
                    if (IsMouseHover)
                        e.Graphics.FillRectangle(brush, e.ClipRectangle);

                    // The image is a square of side Height minus both margins; for example, height
                    // 40 and spacing 3 draw a 34x34 image at (3,3).
                    e.Graphics.DrawImage(this.Image, spacing, spacing, this.Height - 2 * spacing, this.Height - 2 * spacing);

                    brush.Color = ForeColor;
                    if (Infos != null && Infos.Count() > 0)
                    {
                        var widths = InfosWidth;
                        if (widths == null || widths.Count() < Infos.Count())
                        {
                            // Missing or too-short widths are replaced for this paint by an even
                            // split of the space left after the image and the 2-pixel gaps. For
                            // example, width 300, height 40 and 3 infos give (300 - 40 - 8) / 3 = 84.
                            var aInfoWidth = (this.ClientSize.Width - this.Height - 2 * (Infos.Count() + 1)) / Infos.Count();
                            widths = new int[Infos.Count()];
                            for (int i = 0; i < widths.Count(); i++)
                            {
                                widths[i] = aInfoWidth;
                            }
                        }

                        // The first column starts 2 pixels after a Height-wide area reserved for
                        // the image.
                        var x = this.Height + 2;
                        for (int i = 0; i < Infos.Count(); i++)
                        {
                            Rectangle newRect = new Rectangle(x, spacing, widths[i], this.ClientSize.Height);
                            e.Graphics.DrawString(Infos[i], Font, brush, newRect, stringFormat);
                            // Each following column starts after the previous width plus a 2-pixel
                            // gap.
                            x += widths[i] + 2;
                        }
                    }
                    else
                    {
                        // Without Infos, Text is drawn as one line starting right after the image
                        // area.
                        Rectangle newRect = new Rectangle(this.Height, spacing, this.ClientSize.Width, this.ClientSize.Height);
                        e.Graphics.DrawString(Text, Font, brush, newRect, stringFormat);
                    }
                }
            }
            else
                base.OnPaint(e);
            // This runs after either branch, so a drag-over frame also appears on buttons not in
            // list mode.
            if (IsDragOver || (ShowAsList && IsChecked))
                using (var pen = new Pen(CheckedBorderColor))
                {
                    var r = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);
                    // Shrinking by one pixel on each side keeps the 1-pixel border inside the
                    // control.
                    r.Inflate(-1, -1);
                    e.Graphics.DrawRectangle(pen, r);
                }
        }

    }
}
