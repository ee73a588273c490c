/*
 * Paints custom visuals on top of a ComboBox after its base window procedure has handled two
 * specific messages: an optional flat background, a filled triangular drop-down arrow, a
 * placeholder prompt and a border. It looks up the control's first child window with GetWindow and
 * passes ShowWindow command 1 or 0 for it, so the prompt or the disabled text can be painted in
 * that area. The arrow sizes come from Win32Helper when the instance is created, and the Text
 * setter invalidates so that each assignment triggers the overlay again.
 */
using System;
using System.Drawing;
using CyvaNix.Common;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace LanroVik
{
    /// <summary>
    /// Defines an override of the <see cref="ComboBox"/> class.
    /// </summary>
    public class ComboBoxEx : ComboBox
    {
        /// <summary>
        /// Gets the window.
        /// </summary>
        /// <param name="hWnd">
        /// The h WND.
        /// </param>
        /// <param name="uCmd">
        /// The u CMD.
        /// </param>
        /// <returns>
        /// A value of type <see cref="nint"/>.
        /// </returns>
        [DllImport("user32", EntryPoint = "GetWindow")]
        public static extern nint GetWindow(nint hWnd, int uCmd);

        /// <summary>
        /// Shows the window.
        /// </summary>
        /// <param name="hWnd">
        /// The h WND.
        /// </param>
        /// <param name="nCmdShow">
        /// The n CMD show.
        /// </param>
        /// <returns>
        /// A value of type <see cref="int"/>.
        /// </returns>
        [DllImport("user32", EntryPoint = "ShowWindow")]
        public static extern int ShowWindow(nint hWnd, int nCmdShow);

        /// <summary>
        /// The GW_ CHILD.
        /// </summary>
        private readonly int GW_CHILD = 5;

        /// <summary>
        /// The direct w.
        /// </summary>
        private int directW = Win32Helper.GetDpiAwareX(8);

        /// <summary>
        /// The direct h.
        /// </summary>
        private int directH = Win32Helper.GetDpiAwareY(4);

        /// <summary>
        /// The offset x.
        /// </summary>
        private int offsetX = Win32Helper.GetDpiAwareX(6);

        /// <summary>
        /// 空白提示
        /// </summary>
        public string NullValuePrompt { get; set; }

        /// <summary>
        /// 空白提示字体
        /// </summary>
        public System.Drawing.Font NullPromptFont { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxEx"/> class.
        /// </summary>
        public ComboBoxEx()
        {
            // All custom drawing happens in WndProc through Graphics.FromHwnd, not in an OnPaint
            // override; the constructor only sets the buffering style.
            this.SetStyle(ControlStyles.DoubleBuffer, true);
        }

        /// <summary>
        /// 是否启用列表项渲染
        /// </summary>
        public bool UseUserStyle { get; set; }

        /// <summary>
        /// 边框色
        /// </summary>
        public Color? BorderColor { get; set; }

        /// <summary>
        /// 标准控件不支持再次设置相同Text不重绘文本，要求绘制时去除高亮需重写重绘。
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }

            set
            {
                base.Text = value;
                // Invalidating after the base assignment makes the overlay in WndProc run again,
                // so the prompt and text state are redrawn even when the new value equals the old
                // one.
                this.Invalidate();
            }
        }

        /// <summary>
        /// The wnd proc.
        /// </summary>
        /// <param name="m">
        /// The m.
        /// </param>
        protected override void WndProc(ref Message m)
        {
            // The base handler runs first so the standard control paints itself, and the overlay
            // below then draws on top; doing it the other way round would let the base painting
            // cover the overlay.
            base.WndProc(ref m);
            // Only these two message codes trigger the overlay; every other message is left to the
            // base handler alone.
            if (m.Msg == 0x000F || m.Msg == 0x0133)
            {
                using (Graphics g = Graphics.FromHwnd(this.Handle))
                {
                    using (SolidBrush forecolorBrush = new SolidBrush(this.ForeColor))
                    {
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        if (this.UseUserStyle)
                        {
                            using (SolidBrush backgroundBrush = new SolidBrush(this.BackColor))
                            {
                                // With UseUserStyle, the whole control is filled with BackColor,
                                // which hides the standard look, and then the arrow is drawn at
                                // the right edge of the client area.
                                g.FillRectangle(backgroundBrush, 0, 0, this.Width, this.Height);
                                this.DarwDropDownButton(g, forecolorBrush, this.ClientRectangle);
                            }
                        }

                        // This first child window is the one toggled below, with command 1 while
                        // it should stay and command 0 before drawing over its area.
                        nint hwnd = GetWindow(this.Handle, this.GW_CHILD);
                        // The prompt font falls back to the control's Font when NullPromptFont is
                        // null, and the disabled-text branch reuses this same font.
                        System.Drawing.Font nullFont = this.NullPromptFont == null ? this.Font : this.NullPromptFont;
                        if (this.Enabled)
                        {
                            // An enabled control shows the prompt only when it is unfocused and
                            // Text is null or empty. For example, an empty, unfocused box gets
                            // command 0 and NullValuePrompt drawn vertically centered, while
                            // typing one character or giving it focus switches back to command 1
                            // on the next repaint.
                            if (this.Focused || !string.IsNullOrEmpty(this.Text))
                            {
                                ShowWindow(hwnd, 1);
                            }
                            else
                            {
                                ShowWindow(hwnd, 0);
                                using (SolidBrush whiteBrush = new SolidBrush(Color.FromArgb(154, 154, 166)))
                                {
                                    using (StringFormat sf = new StringFormat()
                                    {
                                        LineAlignment = StringAlignment.Center
                                    })
                                    {
                                        g.DrawString(this.NullValuePrompt, nullFont, whiteBrush, this.ClientRectangle, sf);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A disabled control without UseUserStyle gets no extra drawing here;
                            // with it, Text is painted in ForeColor over the child window's area.
                            if (this.UseUserStyle)
                            {
                                ShowWindow(hwnd, 0);

                                using (StringFormat sf = new StringFormat()
                                {
                                    LineAlignment = StringAlignment.Center
                                })
                                {
                                    g.DrawString(this.Text, nullFont, forecolorBrush, this.ClientRectangle, sf);
                                }
                            }
                        }

                        if (this.UseUserStyle)
                        {
                            // If BorderColor is unset, the border uses BackColor, so it blends
                            // into the background fill drawn above.
                            Color borderColor = this.BorderColor.HasValue ? this.BorderColor.Value : this.BackColor;
                            ControlPaint.DrawBorder(g, this.ClientRectangle, borderColor, ButtonBorderStyle.Solid);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The draw drop down button.
        /// </summary>
        /// <param name="g">
        /// The g.
        /// </param>
        /// <param name="brush">
        /// The brush.
        /// </param>
        /// <param name="cellRect">
        /// The cell rect.
        /// </param>
        protected void DarwDropDownButton(Graphics g, Brush brush, Rectangle cellRect)
        {
            // The arrow is centered vertically using the control's Height and placed offsetX from
            // cellRect's right edge. For example, with directW 8, directH 4, offsetX 6 and a
            // 100x24 control whose rectangle starts at (0,0), top is 10 and the points are
            // (86,10), (94,10) and (90,14).
            int top = (this.Height - this.directH) / 2;
            using (Pen pen = new Pen(this.ForeColor))
            {
                using (System.Drawing.Drawing2D.GraphicsPath myPath = new System.Drawing.Drawing2D.GraphicsPath())
                {
                    Point point1 = new Point()
                    {
                        X = cellRect.Right - this.offsetX - this.directW,
                        Y = cellRect.Y + top
                    };

                    Point point2 = new Point()
                    {
                        X = cellRect.Right - this.offsetX,
                        Y = cellRect.Y + top
                    };

                    Point point3 = new Point()
                    {
                        X = cellRect.Right - this.offsetX - this.directW / 2,
                        Y = cellRect.Y + top + this.directH
                    };

                    // These three segments close the downward triangle, which is filled with the
                    // given brush and then outlined with a ForeColor pen.
                    myPath.AddLine(point1, point3);
                    myPath.AddLine(point3, point2);
                    myPath.AddLine(point2, point1);
                    if (myPath != null)
                    {
                        g.FillPath(brush, myPath);
                        g.DrawPath(pen, myPath);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
