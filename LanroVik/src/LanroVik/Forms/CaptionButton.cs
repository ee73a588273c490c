/*
 * Describes one custom caption-bar button and paints it, and keeps an ordered collection of such
 * buttons. A button carries its layout (Bounds, margins, Size), per-state bitmaps and colours, and
 * the State and Checked flags that choose what DrawButton paints. To repaint cleanly, a caller
 * first calls UpdateBackground with the surface the button sits on, which copies that area into a
 * cached bitmap, then calls DrawButton with paintBackground set, which draws that copy back before
 * the button. Setting Bounds drops the copy, so the next UpdateBackground re-creates it at the new
 * size. The collection hands out buttons either by side for flowing layout or by fixed Location.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LanroVik.Drawing;
using CyvaNix.Common;

namespace LanroVik.Forms
{
    public class CaptionButton:IDisposable
    {
        public static string AppFontFamily => "微软雅黑";
        public int HitTestCode = -1;
        /// <summary>
        /// -1 means no system command; IsSystemButton treats any other value as a system button.
        /// </summary>
        public int SystemCommand = -1;
        public string Key;
        public string Text;
        public bool Visible = true;
        public bool Enabled = true;
        /// <summary>
        /// A collapsed button, like an invisible one, is skipped by both UpdateBackground and
        /// DrawButton.
        /// </summary>
        public bool Collapse;
        public bool AlignmentLeft;
        /// <summary>
        /// With UseLocation set, the button is returned only by GetAbsoluteCaptionButtons;
        /// otherwise GetCaptionButtons returns it for the side given by AlignmentLeft.
        /// </summary>
        public bool UseLocation;
        public Point Location;
        /// <summary>
        /// When set, CheckedState replaces NormalState as the base image, and in text mode the text
        /// is drawn bold and, if UseBackColor is on, with the pressed text and back colours.
        /// </summary>
        public bool Checked;
        public CaptionButtonState State;
        public CaptionButtonType Type;
        /// <summary>
        /// When false, DrawButton draws the button as Text, whatever Type says.
        /// </summary>
        public bool UseImage = true;
        public ImageLayout ImageLayout = ImageLayout.Center;

        public bool IsSystemButton => SystemCommand != -1;

        public Padding Margin;
        public Padding ImageMargin;
        public Padding TextMargin;

        /// <summary>
        /// DrawButton uses Size.Height, not Bounds, to place text below an image.
        /// </summary>
        public Size Size = Win32Helper.DpiSize(40, 25);
        public object Tag { get; set; }
        public Font Font = new Font(AppFontFamily,13, GraphicsUnit.Pixel);
        public StringFormat StringFormat = new StringFormat { Alignment = StringAlignment.Center };

        /// <summary>
        /// Height of Text measured in Font, taken on the first image-with-text draw; 0 means not
        /// yet measured, and after that it is kept.
        /// </summary>
        private int textMarginBottom;
        
        /// <summary>
        /// Per-state images; when the one for the current state is null, the base image
        /// (CheckedState if checked and set, else NormalState) is drawn instead. Dispose disposes
        /// all of them.
        /// </summary>
        public Bitmap DisabledState;
        public Bitmap NormalState;
        public Bitmap ActiveState;
        public Bitmap HoverState;
        public Bitmap CheckedState;

        public Color TextColor = Color.Black;
        public Color TextOverColor = Color.Gray;
        public Color TextPressColor = Color.Black;
        public Color TextDisableColor = Color.LightGray;
        /// <summary>
        /// Its colour is overwritten on each DrawButton call with the colour for the current state.
        /// </summary>
        SolidBrush textBrush = new SolidBrush(Color.White);
        private Rectangle bounds;
        /// <summary>
        /// Copy of the surface area under Bounds, filled by UpdateBackground and drawn back by
        /// DrawButton; disposed by this button.
        /// </summary>
        private Bitmap backgroundImage;

        public bool UseBackColor = true;
        public Color BackColor = Color.Transparent;
        /// <summary>
        /// Semi-transparent black overlays, alpha 32 for hover and 64 for press, laid over whatever
        /// background is already drawn.
        /// </summary>
        public Color BackColorOver = Color.FromArgb(32, 0, 0, 0);
        public Color BackColorPress = Color.FromArgb(64, 0, 0, 0);

        public Rectangle Bounds
        {
            get => bounds;
            // Any change drops the cached copy, since its size and position no longer match; the
            // next UpdateBackground allocates a new one.
            set
            {
                bounds = value;
                if (backgroundImage != null)
                {
                    backgroundImage.Dispose();
                    backgroundImage = null;
                }
            }
        }

        public SolidBrush TextBrush
        {
            get => textBrush;
            set
            {
                // The assigned brush is disposed by Dispose from then on, and its colour becomes
                // TextColor so the normal state keeps it.
                textBrush = value;
                if (textBrush != null)
                {
                    TextColor = textBrush.Color;
                }
            }
        }

        /// <summary>
        /// Copies the area of g under Bounds into the cached bitmap, so g must be the surface the
        /// button is drawn onto; it does nothing for an invisible, collapsed or empty-bounds
        /// button.
        /// </summary>
        public void UpdateBackground(Graphics g, Point windowLocation)
        {
            if (!Visible || Collapse || Bounds.IsEmpty)
            {
                return;
            }
            if (backgroundImage == null)
            {
                // Created compatible with g at Bounds size and reused until Bounds changes.
                backgroundImage = new Bitmap(Bounds.Width, Bounds.Height, g);
            }
            DrawUtil.CopyFromGraphics(g, backgroundImage, Bounds.Location, Point.Empty, Bounds.Size);
        }

        /// <summary>
        /// 绘制自定义工具栏按钮
        /// </summary>
        /// <param name="g">画图</param>
        /// <param name="paintBackground">是否先绘制背景、背景从上一次调用该方法的g中获取,如果要绘制背景，请先调用UpdateBackground方法</param>
        public void DrawButton(Graphics g, bool paintBackground)
        {
            if (!Visible || Collapse)
                return;
            // Inner drawing area is Bounds shrunk by Margin: Bounds (0,0,40,25) with a margin of 2
            // on every side gives (2,2,36,21).
            Rectangle rect = Bounds;
            rect.X += Margin.Left;
            rect.Y += Margin.Top;
            rect.Width -= Margin.Horizontal;
            rect.Height -= Margin.Vertical;
            // Copy moved only for text placement in text mode, so rect stays the fill area.
            var absRect = rect;
            if (paintBackground && backgroundImage != null)
            {
                g.DrawImage(backgroundImage, rect);
            }
            SolidBrush brush = null;
            bool useImageSt = false;
            Bitmap stImg = Checked && CheckedState != null ? CheckedState : NormalState;
            CaptionButtonType realType = Type;
            if (! UseImage)
            {
                realType = CaptionButtonType.Text;
            }
            switch (realType)
            {
                case CaptionButtonType.Text:
                    brush = TextBrush;
                    if (Enabled)
                    {
                        // The default branch covers Normal and any other state; only Over lays a
                        // hover overlay here.
                        switch (State)
                        {
                            default:
                                brush.Color = TextColor;
                                break;
                            case CaptionButtonState.Over:
                                brush.Color = TextOverColor;
                                if (UseBackColor)
                                {
                                    using (SolidBrush backBrush1 = new SolidBrush(BackColorOver))
                                    {
                                        g.FillRectangle(backBrush1, rect);
                                    }
                                }
                                break;
                            case CaptionButtonState.Pressed:
                                brush.Color = TextPressColor;
                                break;
                        }
                        // Checked overrides the state colour with the pressed text colour and a
                        // pressed overlay, but only when UseBackColor is set.
                        if (Checked)
                        {
                            if (UseBackColor)
                            {
                                brush.Color = TextPressColor;
                                using (SolidBrush backBrush1 = new SolidBrush(BackColorPress))
                                {
                                    g.FillRectangle(backBrush1, rect);
                                }
                            }
                        }
                    }
                    else
                    {
                        brush.Color = TextDisableColor;
                    }
                    if (!String.IsNullOrEmpty(Text))
                    {
                        // A bold copy is made for checked buttons and disposed after drawing; the
                        // shared Font is not disposed here.
                        Font font = Checked ? new Font(Font, FontStyle.Bold) : Font;
                        // With images off, the text is centred vertically by hand: a rect height
                        // of 21 and a text height of 17 move it down 2 pixels. When Type is
                        // ImageBeforeText, it also moves right by half of Win32Helper.GetDpiAwareX
                        // of NormalState's width. When Type is Text and UseImage is on, absRect is
                        // left as is and StringFormat only centres horizontally.
                        if (!UseImage)
                        {
                            var size = g.MeasureString(Text,font).ToSize();
                            if (Type == CaptionButtonType.ImageBeforeText)
                            {
                                absRect.X += Win32Helper.GetDpiAwareX(NormalState.Width) / 2;
                            }

                            absRect.Y += (rect.Height - size.Height) / 2;
                        }
                        g.DrawString(Text, font, brush, absRect, StringFormat);
                        if (Checked)
                        {
                            font.Dispose();
                        }
                    }
                    break;
                case CaptionButtonType.ImageAboveText:
                case CaptionButtonType.ImageBeforeText:
                    brush = TextBrush;
                    // ImageMargin is a struct field, so these assignments change the stored margin
                    // used by this and every later DrawImage call.
                    ImageMargin.Bottom = 10;
                    //文字在图片之前
                    bool beforeImage = realType == CaptionButtonType.ImageBeforeText;
                    Rectangle imageRectangle = rect;
                    if (beforeImage)
                    {
                        // With the image before the text, the image area is cut to the
                        // TextMargin.Left width, and the text later starts at that offset.
                        imageRectangle.Width = TextMargin.Left;
                    }
                    else
                    {
                        // In the above-text layout, the image is lifted by a negative top margin.
                        ImageMargin.Top = -Win32Helper.GetDpiAwareY(8);
                    }
                    if (Enabled)
                    {
                        // Normal draws the base image at once; Pressed and Over fall back to it
                        // through useImageSt when their own image is null. Any other state draws
                        // no image.
                        switch (State)
                        {
                            case CaptionButtonState.Normal:
                                brush.Color = TextColor;
                                if (UseBackColor)
                                {
                                    using (SolidBrush backBrush1 = new SolidBrush(BackColor))
                                    {
                                        g.FillRectangle(backBrush1, rect);
                                    }
                                }

                                DrawUtil.DrawImage(g, stImg, imageRectangle, ImageLayout, ImageMargin);
                                break;
                            case CaptionButtonState.Pressed:
                                brush.Color = TextPressColor;
                                if (UseBackColor)
                                {
                                    using (SolidBrush backBrush1 = new SolidBrush(BackColorPress))
                                    {
                                        g.FillRectangle(backBrush1, rect);
                                    }
                                }
                                if (ActiveState == null)
                                {
                                    useImageSt = true;
                                    break;
                                }
                                DrawUtil.DrawImage(g, ActiveState, imageRectangle,ImageLayout,ImageMargin);
                                break;
                            case CaptionButtonState.Over:
                                brush.Color = TextOverColor;
                                if (UseBackColor)
                                {
                                    using (SolidBrush backBrush1 = new SolidBrush(BackColorOver))
                                    {
                                        g.FillRectangle(backBrush1, rect);
                                    }
                                }
                                if (HoverState == null)
                                {
                                    useImageSt = true;
                                    break;
                                }
                                DrawUtil.DrawImage(g, HoverState, imageRectangle, ImageLayout, ImageMargin);
                                break;
                        }
                    }
                    else
                    {
                        brush.Color = TextDisableColor;
                        if (UseBackColor)
                        {
                            using (SolidBrush backBrush1 = new SolidBrush(BackColor))
                            {
                                g.FillRectangle(backBrush1, rect);
                            }
                        }
                        if (DisabledState == null)
                        {
                            useImageSt = true;
                        }
                        else
                        {
                            DrawUtil.DrawImage(g, DisabledState, imageRectangle, ImageLayout, ImageMargin);
                        }
                    }
                    // Shared fallback for a missing state image; nothing is drawn if the base
                    // image is also null.
                    if (useImageSt && stImg != null)
                    {
                        DrawUtil.DrawImage(g, stImg, imageRectangle, ImageLayout, ImageMargin);
                    }
                    if (!String.IsNullOrEmpty(Text))
                    {
                        // Measured once with the regular Font, even when the button is checked.
                        if (textMarginBottom == 0)
                        {
                            var textSize = g.MeasureString(Text, Font);
                            textMarginBottom = (int)textSize.Height;
                        }
                        if (beforeImage)
                        {
                            rect.X += TextMargin.Left;
                            rect.Y += TextMargin.Top;
                        }
                        else
                        {
                            int margin = Win32Helper.GetDpiAwareY(5);
                            // Text goes Size.Height - text height - margin below the top of rect,
                            // but at least margin down: with a margin of 5 and a text height of
                            // 17, a height of 60 gives 38, and a height of 25 gives max(5, 3) = 5.
                            rect.Y +=  Math.Max(margin, Size.Height - textMarginBottom - margin);
                        }
                        g.DrawString(Text, Font, brush, rect, StringFormat);
                    }
                    break;
                // Image-only types use the same state logic as above, but the image fills all of
                // rect and no text is drawn.
                default:
                    if (Enabled)
                    {
                        switch (State)
                        {
                            case CaptionButtonState.Normal:
                                if (UseBackColor)
                                {
                                    using (SolidBrush backBrush1 = new SolidBrush(BackColor))
                                    {
                                        g.FillRectangle(backBrush1, rect);
                                    }
                                }
                                DrawUtil.DrawImage(g, stImg, rect, ImageLayout, ImageMargin);
                                break;
                            case CaptionButtonState.Pressed:
                                if (UseBackColor)
                                {
                                    using (SolidBrush backBrush1 = new SolidBrush(BackColorPress))
                                    {
                                        g.FillRectangle(backBrush1, rect);
                                    }
                                }

                                if (ActiveState == null)
                                {
                                    useImageSt = true;
                                    break;
                                }
                                DrawUtil.DrawImage(g, ActiveState, rect, ImageLayout, ImageMargin);
                                break;
                            case CaptionButtonState.Over:
                                if (UseBackColor)
                                {
                                    using (SolidBrush backBrush1 = new SolidBrush(BackColorOver))
                                    {
                                        g.FillRectangle(backBrush1, rect);
                                    }
                                }

                                if (HoverState == null)
                                {
                                    useImageSt = true;
                                    break;
                                }
                                DrawUtil.DrawImage(g, HoverState, rect, ImageLayout, ImageMargin);
                                break;
                        }
                    }
                    else
                    {
                        if (UseBackColor)
                        {
                            using (SolidBrush backBrush1 = new SolidBrush(BackColor))
                            {
                                g.FillRectangle(backBrush1, rect);
                            }
                        }

                        if (DisabledState == null)
                        {
                            useImageSt = true;
                        }
                        else
                        {
                            DrawUtil.DrawImage(g, DisabledState, rect, ImageLayout, ImageMargin);
                        }
                    }
                    if (useImageSt && stImg != null)
                    {
                        DrawUtil.DrawImage(g, stImg, rect, ImageLayout, ImageMargin);
                    }
                    break;
            }
        }

        /// <summary>
        /// Releases every bitmap, the font, the format and the brush this button holds, including
        /// ones assigned from outside, so images shared with other code are disposed too.
        /// </summary>
        public virtual void Dispose()
        {
            backgroundImage?.Dispose();
            DisabledState?.Dispose();
            NormalState?.Dispose();
            ActiveState?.Dispose();
            HoverState?.Dispose();
            CheckedState?.Dispose();
            Font?.Dispose();
            StringFormat?.Dispose();
            textBrush?.Dispose();
        }
    }

    /// <summary>
    /// Keeps buttons in insertion order, and both queries return buttons in that order.
    /// </summary>
    public class CaptionButtonCollection : System.Collections.CollectionBase
    {
        public void Add(CaptionButton button)
        {
            List.Add(button);
        }

        public void Remove(CaptionButton button)
        {
            // Removing a button that is not in the list does nothing.
            if (List.Contains(button))
            {
                List.Remove(button);
            }
        }
        /// <summary>
        /// Puts insertButton directly after button, or at the end when button is not in the list.
        /// </summary>
        public void InsertAfter(CaptionButton insertButton, CaptionButton button)
        {
            var index = List.IndexOf(button);
            if (index < 0 || index >= List.Count)
            {
                //如果没有找到，则插入到末尾
                List.Add(insertButton);
                return;
            }
            // Inserting one past the reference index places the new button right after the
            // reference.
            List.Insert(index + 1, insertButton);
        }

        /// <summary>
        /// Returns the flowing buttons for one side in collection order and leaves out
        /// fixed-location buttons; Visible and Collapse are not checked here.
        /// </summary>
        public IList<CaptionButton> GetCaptionButtons(bool alignmentLeft)
        {
            List<CaptionButton> buttons = new List<CaptionButton>();
            foreach (CaptionButton btn in this)
            {
                if (btn.AlignmentLeft == alignmentLeft)
                {
                    if (btn.UseLocation == false)
                    {
                        buttons.Add(btn);
                    }
                }
            }
            return buttons;
        }

        /// <summary>
        /// Returns only the buttons with UseLocation set, whatever their alignment.
        /// </summary>
        public IList<CaptionButton> GetAbsoluteCaptionButtons()
        {
            List<CaptionButton> buttons = new List<CaptionButton>();
            foreach (CaptionButton btn in this)
            {
                if (btn.UseLocation)
                {
                    buttons.Add(btn);
                }
            }
            return buttons;
        }
    }
}
