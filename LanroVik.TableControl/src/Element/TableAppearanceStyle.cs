/*
 * Holds one set of drawing settings for a table region (colors, font, horizontal and vertical
 * alignment, string flags) and turns the alignment and flag values into a GDI+ StringFormat for
 * text drawing. CopyFrom takes values from another style, and GetStringFormat builds the format
 * from the current values on each call.
 */
using System.Drawing;
using LanroVik.TableControl.Utils;

namespace LanroVik.TableControl.Element
{
    public class TableAppearanceStyle
    {
        public Color BackColor { set; get; }
        public Color FocusBackColor { get; set; }
        public Color BorderColor { set; get; }
        public Color FocusBorderColor { get; set; }
        public Color ForeColor { get; set; }
        public Font Font { get; set; }
        public HorzAlignment HAlignment { get; set; }
        /// <summary>
        /// Although it uses the HorzAlignment type, this value is mapped by ToVStringAlignment,
        /// where Near and Far become top and bottom and any other value centers the text
        /// vertically.
        /// </summary>
        public HorzAlignment VAlignment { get; set; }
        public StringFormatFlags FormatFlags { get; set; } = StringFormatFlags.NoWrap;

        public void CopyFrom(TableAppearanceStyle orgAppearanceStyle)
        {
            this.BackColor = orgAppearanceStyle.BackColor;
            this.ForeColor = orgAppearanceStyle.ForeColor;
            this.FocusBackColor = orgAppearanceStyle.FocusBackColor;
            // Font is a reference type, so after a copy both styles share the same Font object.
            this.Font = orgAppearanceStyle.Font;
            this.HAlignment = orgAppearanceStyle.HAlignment;
            this.VAlignment = orgAppearanceStyle.VAlignment;
            this.FormatFlags = orgAppearanceStyle.FormatFlags;
        }

        /// <summary>
        /// Returns a new StringFormat on every call, so callers own it and dispose it, as
        /// TableCellElement does with a using block; text that does not fit is cut with an
        /// ellipsis, and the default NoWrap flag keeps it on one line.
        /// </summary>
        public StringFormat GetStringFormat()
        {
            return new StringFormat()
            {
                LineAlignment = VAlignment.ToVStringAlignment(),
                Alignment = HAlignment.ToHStringAlignment(),
                Trimming = StringTrimming.EllipsisCharacter,
                FormatFlags = FormatFlags,
            };
        }
    }
}
