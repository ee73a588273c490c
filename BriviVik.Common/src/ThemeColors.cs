/*
 * Holds the application's colour palette as mutable static Color fields and keeps a per-element
 * colour table, keyed by EElementColor, for elements that can be customised. The static
 * constructor fills the table from the fields and then overlays any entries read from the XML
 * colour-settings file. SetTheme reassigns the fields for the chosen theme, rebuilds the table
 * from them and broadcasts a DevExpress Messenger message so listeners can repaint.
 * GetElementColor and SetElementColor read and edit the table, and SaveColorSettings writes it
 * back through ElementColorSetting and ElementColorItem, which store each colour as a packed ARGB
 * int.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.Mvvm;
using BriviVik.Common.Theme;
using CyvaNix.Common;

namespace BriviVik.Common
{
    public static class ThemeColors
    {
        #region colors

        /// <summary>
        /// These fields are the live palette and start out equal to the values SetDefaultColors
        /// assigns. Code that reads a field directly sees a theme switch at once, while the element
        /// table picks up new field values only when InitDefaultElementColorSettings runs again.
        /// </summary>
        public static Color QuoteColumnHeaderBgColor = Color.FromArgb(255, 240, 240, 240);
        public static Color QuoteColumnHeaderColor = Color.FromArgb(255, 0, 0, 0);
        public static Color ColorCustomFieldColor = Color.FromArgb(255, 98, 200, 255);
        public static Color QuoteCustomFieldEvenColor = Color.FromArgb(255, 193, 169, 255);
        public static Color ColorCustomFieldCleard = Color.FromArgb(255, 67, 136, 173);
        public static Color QuoteCustomFieldEvenCleared = Color.FromArgb(255, 132, 114, 179);



        /// <summary>
        /// The wick colours, the row and button colours further down and the back colours have no
        /// EElementColor entry, so callers can reach them only through these fields.
        /// </summary>
        public static Color UpWickColor = Color.FromArgb(255, 255, 0, 0);
        public static Color DownWickColor = Color.FromArgb(255, 0, 255, 0);

        public static Color QuoteNormalTextColor = Color.FromArgb(255, 255, 255, 120);
        public static Color QuoteTextUpColor = Color.FromArgb(255, 255, 88, 88);
        public static Color QuoteTextDownColor = Color.FromArgb(255, 0, 255, 65);

        public static Color TextDefaultBlack = Color.FromArgb(255, 0, 0, 0);
        public static Color TextDefaultWhite = Color.FromArgb(255, 255, 255, 255);
        public static Color TextDefaultWhiteCleared = Color.FromArgb(255, 120, 120, 120);
        public static Color TextDefaultRedDark = Color.FromArgb(255, 255, 0, 0);
        public static Color TextDefaultGreenDark = Color.FromArgb(255, 0, 120, 0);

        public static Color QuoteBorderUpColor = Color.FromArgb(255, 255, 0, 0);
        public static Color QuoteBorderDownColor = Color.FromArgb(255, 0, 255, 0);
        public static Color QuoteHighLightTextColor = Color.FromArgb(255, 255, 255, 255);
        public static Color QuoteHighBgRed = Color.FromArgb(255, 255, 60, 60);
        public static Color QuoteLowBgGreen = Color.FromArgb(255, 0, 150, 50);


        public static Color QuoteNormalTextDark = Color.FromArgb(255, 255, 128, 32);

        public static Color QuoteNormalTextCleared = Color.FromArgb(255, 127, 127, 127);
        public static Color QuoteTextUpCleared = Color.FromArgb(255, 180, 30, 30);
        public static Color QuoteTextDownCleared = Color.FromArgb(255, 0, 145, 0);

        public static Color ColorDefaultGrayText = Color.FromArgb(255, 125, 125, 125);
        public static Color ColorDefaultLineQuote = Color.FromArgb(255, 28, 30, 35);
        public static Color ColorSelectedRowQuote = Color.FromArgb(255, 29, 51, 70);
        public static Color ColorDefaultBgQuote = Color.FromArgb(255, 11, 11, 11);
        /// <summary>
        /// An alpha of 30 out of 255 makes this background about 12% opaque, so whatever is drawn
        /// beneath it stays visible.
        /// </summary>
        public static Color ColorDefaultfPositionBg = Color.FromArgb(30, 155, 155, 155);
        public static Color ColorBlackForeColor = Color.FromArgb(255, 202, 211, 219);

        public static Color ColorSelectedRow = Color.FromArgb(255, 29, 64, 95);
        public static Color ColorSelectedRowWhite = Color.FromArgb(255, 159, 202, 237);
        public static Color ColorButtonColor = Color.FromArgb(255, 240, 240, 240);
        public static Color ColorBuyButtonColor = Color.FromArgb(255, 255, 128, 128);
        public static Color ColorSellButtonColor = Color.FromArgb(255, 160, 192, 255);


        /// <summary>
        /// The three-argument FromArgb overload sets alpha to 255. None of the theme setters
        /// reassign these back colours, so they are the same under every theme; the GetBackColor
        /// methods choose among them instead.
        /// </summary>
        public static Color BackColorDefault = Color.FromArgb(240, 240, 240);
        public static Color BackColorDark = Color.FromArgb(7, 7, 7);
        public static Color BackColorDark1 = Color.FromArgb(37,37,38);
        public static Color BackColorDark2 = Color.FromArgb(35, 35, 35);

        #endregion

        #region color settings

        /// <summary>
        /// The table behind GetElementColor and SetElementColor. It is empty until the static
        /// constructor fills it, and it is the only state SaveColorSettings writes.
        /// </summary>
        private static Dictionary<EElementColor, Color> elementColorSettings = new Dictionary<EElementColor, Color>();

        /// <summary>
        /// Defaults must be written before the file is loaded, so saved entries overwrite them
        /// rather than the reverse. Any key the file lacks keeps its field-derived default.
        /// </summary>
        static ThemeColors()
        {
            InitDefaultElementColorSettings();
            LoadColorSettings();
        }

        /// <summary>
        /// Copies the current field values into the table, so it must run after a theme setter has
        /// reassigned the fields. It overwrites each key it names, discarding any custom colour for
        /// that key, and it leaves untouched any key it does not name.
        /// </summary>
        public static void InitDefaultElementColorSettings()
        {
            // This entry is Gray, which is also the colour GetElementColor returns for a missing
            // key.
            elementColorSettings[EElementColor.None] = Color.Gray;
            elementColorSettings[EElementColor.QuoteColumnHeaderBg] = QuoteColumnHeaderBgColor;
            elementColorSettings[EElementColor.QuoteColumnHeader] = QuoteColumnHeaderColor;
            elementColorSettings[EElementColor.QuoteRowBg] = ColorDefaultBgQuote;
            elementColorSettings[EElementColor.QuoteSelectedRowBg] = ColorSelectedRowQuote;
            elementColorSettings[EElementColor.QuoteHorzLine] = ColorDefaultLineQuote;
            elementColorSettings[EElementColor.QuoteNormalText] = QuoteNormalTextColor;
            elementColorSettings[EElementColor.QuoteTextUp] = QuoteTextUpColor;
            elementColorSettings[EElementColor.QuoteTextDown] = QuoteTextDownColor;


            elementColorSettings[EElementColor.QuoteNormalTextCleared] = QuoteNormalTextCleared;
            elementColorSettings[EElementColor.QuoteTextUpCleared] = QuoteTextUpCleared;
            elementColorSettings[EElementColor.QuoteTextDownCleared] = QuoteTextDownCleared;
            elementColorSettings[EElementColor.QuoteNormalTextDark] = QuoteNormalTextDark;

            elementColorSettings[EElementColor.QuoteBorderUp] = QuoteBorderUpColor;
            elementColorSettings[EElementColor.QuoteBorderDown] = QuoteBorderDownColor;
            elementColorSettings[EElementColor.QuoteHighBg] = QuoteHighBgRed;
            elementColorSettings[EElementColor.QuoteLowBg] = QuoteLowBgGreen;
            elementColorSettings[EElementColor.QuoteHighLightText] = QuoteHighLightTextColor;

            elementColorSettings[EElementColor.QuoteCustomField] = ColorCustomFieldColor;
            elementColorSettings[EElementColor.QuoteCustomFieldEven] = QuoteCustomFieldEvenColor;
            elementColorSettings[EElementColor.QuoteCustomFieldCleared] = ColorCustomFieldCleard;
            elementColorSettings[EElementColor.QuoteCustomFieldEvenCleared] = QuoteCustomFieldEvenCleared;

            elementColorSettings[EElementColor.TextDefaultWhiteCleared] = TextDefaultWhiteCleared;
            elementColorSettings[EElementColor.TextDefaultWhite] = TextDefaultWhite;
            elementColorSettings[EElementColor.TextDefaultBlack] = TextDefaultBlack;
            elementColorSettings[EElementColor.TextUpRedDark] = TextDefaultRedDark;
            elementColorSettings[EElementColor.TextDownGreenDark] = TextDefaultGreenDark;
            elementColorSettings[EElementColor.TextDefaultGrayDark] = ColorDefaultGrayText;
        }

        /// <summary>
        /// When the file yields no object, the table is left exactly as it was. Otherwise each
        /// saved item is merged over the current entries.
        /// </summary>
        public static void LoadColorSettings()
        {
            //load element settings
            var elementColorSetting = Serializer.XmlDeserializerFromFile<ElementColorSetting>(SystemConfig.ColorSettingsFile);
            if (elementColorSetting != null)
            {
                foreach (var elementColorItem in elementColorSetting.ElementColorSettings)
                {
                    // Indexer assignment means a duplicate ID in the file lets the last item win.
                    // An ID that the defaults never set is simply added to the table.
                    elementColorSettings[elementColorItem.ElemntID] = elementColorItem.Color;
                }
            }
        }

        /// <summary>
        /// Writes every table entry, including None and any entries still at their defaults, so the
        /// saved file is a full snapshot rather than a list of differences.
        /// </summary>
        public static void SaveColorSettings()
        {
            ElementColorSetting elementColorSetting = new ElementColorSetting();
            // Each pair becomes an ElementColorItem, whose constructor packs the Color into an int
            // with ToArgb.
            elementColorSetting.ElementColorSettings.AddRange(elementColorSettings.Select(x => { return new ElementColorItem(x.Key, x.Value); }));
            Serializer.XmlSerializerToFile<ElementColorSetting>(elementColorSetting, SystemConfig.ColorSettingsFile);
        }


        public static void ApplyColorSettings()
        {
            // The int payload 0 carries no meaning. Receivers match on the ColorStyleSetting token
            // and then re-read colours from this class.
            Messenger.Default.Send<int>(0, MessageIDs.ColorStyleSetting);
        }

        /// <summary>
        /// Only broadcasts the theme value. It changes no colours itself, and SetTheme does not
        /// call it.
        /// </summary>
        public static void ApplyTheme(ThemeType themeType)
        {
            Messenger.Default.Send<ThemeType>(themeType, MessageIDs.ThemeSettingChanged);
        }

        /// <summary>
        /// Any key missing from the table falls back to Gray, so callers never receive an empty
        /// Color.
        /// </summary>
        public static Color GetElementColor(EElementColor elementColor)
        {
            if (elementColorSettings.ContainsKey(elementColor))
            {
                return elementColorSettings[elementColor];
            }
            return Color.Gray;
        }

        /// <summary>
        /// The change stays in memory only. It is not written to disk until SaveColorSettings runs,
        /// and listeners are not told until ApplyColorSettings runs.
        /// </summary>
        public static void SetElementColor(EElementColor elementColor, Color color)
        {
            elementColorSettings[elementColor] = color;
        }




        /// <summary>
        /// Reassigns the fields for the theme, rebuilds the table from them and then notifies
        /// listeners. The rebuild replaces custom colours for every default key with the theme's
        /// values, so customised elements revert when a theme is applied.
        /// </summary>
        public static void SetTheme(ThemeType themeType)
        {
            switch(themeType)
            {
                case ThemeType.Dark:  SetDarkColors();break;
                case ThemeType.White: SetWhiteColors(); break;
                // ThemeType.Default and any other value not matched above get the default palette.
                default: SetDefaultColors(); break;
            }
            // Must follow the setter call. If it ran first, the table would keep the previous
            // theme's field values.
            InitDefaultElementColorSettings();
            // Runs last so that listeners read the new table contents.
            ApplyColorSettings();
        }

        /// <summary>
        /// Restores the same values the field initializers use. TextDefaultBlack and the back
        /// colours are not reassigned here, and neither setter below changes them either.
        /// </summary>
        private static void SetDefaultColors()
        {

            QuoteColumnHeaderBgColor = Color.FromArgb(255, 240, 240, 240);
            QuoteColumnHeaderColor = Color.FromArgb(255, 0, 0, 0);
            ColorCustomFieldColor = Color.FromArgb(255, 98, 200, 255);
            QuoteCustomFieldEvenColor = Color.FromArgb(255, 193, 169, 255);
            ColorCustomFieldCleard = Color.FromArgb(255, 67, 136, 173);
            QuoteCustomFieldEvenCleared = Color.FromArgb(255, 132, 114, 179);



            UpWickColor = Color.FromArgb(255, 255, 0, 0);
            DownWickColor = Color.FromArgb(255, 0, 255, 0);

            QuoteNormalTextColor = Color.FromArgb(255, 255, 255, 120);
            QuoteTextUpColor = Color.FromArgb(255, 255, 88, 88);
            QuoteTextDownColor = Color.FromArgb(255, 0, 255, 65);

            TextDefaultWhite = Color.FromArgb(255, 255, 255, 255);
            TextDefaultWhiteCleared = Color.FromArgb(255, 120, 120, 120);
            TextDefaultRedDark = Color.FromArgb(255, 255, 0, 0);
            TextDefaultGreenDark = Color.FromArgb(255, 0, 120, 0);

            QuoteBorderUpColor = Color.FromArgb(255, 255, 0, 0);
            QuoteBorderDownColor = Color.FromArgb(255, 0, 255, 0);
            QuoteHighLightTextColor = Color.FromArgb(255, 255, 255, 255);
            QuoteHighBgRed = Color.FromArgb(255, 255, 60, 60);
            QuoteLowBgGreen = Color.FromArgb(255, 0, 150, 50);


            QuoteNormalTextDark = Color.FromArgb(255, 255, 128, 32);

            QuoteNormalTextCleared = Color.FromArgb(255, 127, 127, 127);
            QuoteTextUpCleared = Color.FromArgb(255, 180, 30, 30);
            QuoteTextDownCleared = Color.FromArgb(255, 0, 145, 0);

            ColorDefaultGrayText = Color.FromArgb(255, 125, 125, 125);
            ColorDefaultLineQuote = Color.FromArgb(255, 28, 30, 35);
            ColorSelectedRowQuote = Color.FromArgb(255, 29, 51, 70);
            ColorDefaultBgQuote = Color.FromArgb(255, 11, 11, 11);
            ColorDefaultfPositionBg = Color.FromArgb(30, 155, 155, 155);
            ColorBlackForeColor = Color.FromArgb(255, 202, 211, 219);

            ColorSelectedRow = Color.FromArgb(255, 29, 64, 95);
            ColorSelectedRowWhite = Color.FromArgb(255, 159, 202, 237);
            ColorButtonColor = Color.FromArgb(255, 240, 240, 240);
            ColorBuyButtonColor = Color.FromArgb(255, 255, 128, 128);
            ColorSellButtonColor = Color.FromArgb(255, 160, 192, 255);



        }

        /// <summary>
        /// Compared with the default set, this theme gives QuoteColumnHeaderColor a mid grey
        /// (153,153,153) instead of black. The other values in this method match the default set.
        /// </summary>
        private static void SetDarkColors()
        {

            QuoteColumnHeaderBgColor = Color.FromArgb(255, 240, 240, 240);
            QuoteColumnHeaderColor = Color.FromArgb(255, 153, 153, 153);
            ColorCustomFieldColor = Color.FromArgb(255, 98, 200, 255);
            QuoteCustomFieldEvenColor = Color.FromArgb(255, 193, 169, 255);
            ColorCustomFieldCleard = Color.FromArgb(255, 67, 136, 173);
            QuoteCustomFieldEvenCleared = Color.FromArgb(255, 132, 114, 179);



            UpWickColor = Color.FromArgb(255, 255, 0, 0);
            DownWickColor = Color.FromArgb(255, 0, 255, 0);

            QuoteNormalTextColor = Color.FromArgb(255, 255, 255, 120);
            QuoteTextUpColor = Color.FromArgb(255, 255, 88, 88);
            QuoteTextDownColor = Color.FromArgb(255, 0, 255, 65);

            TextDefaultWhite = Color.FromArgb(255, 255, 255, 255);
            TextDefaultWhiteCleared = Color.FromArgb(255, 120, 120, 120);
            TextDefaultRedDark = Color.FromArgb(255, 255, 0, 0);
            TextDefaultGreenDark = Color.FromArgb(255, 0, 120, 0);

            QuoteBorderUpColor = Color.FromArgb(255, 255, 0, 0);
            QuoteBorderDownColor = Color.FromArgb(255, 0, 255, 0);
            QuoteHighLightTextColor = Color.FromArgb(255, 255, 255, 255);
            QuoteHighBgRed = Color.FromArgb(255, 255, 60, 60);
            QuoteLowBgGreen = Color.FromArgb(255, 0, 150, 50);


            QuoteNormalTextDark = Color.FromArgb(255, 255, 128, 32);

            QuoteNormalTextCleared = Color.FromArgb(255, 127, 127, 127);
            QuoteTextUpCleared = Color.FromArgb(255, 180, 30, 30);
            QuoteTextDownCleared = Color.FromArgb(255, 0, 145, 0);

            ColorDefaultGrayText = Color.FromArgb(255, 125, 125, 125);
            ColorDefaultLineQuote = Color.FromArgb(255, 28, 30, 35);
            ColorSelectedRowQuote = Color.FromArgb(255, 29, 51, 70);
            ColorDefaultBgQuote = Color.FromArgb(255, 11, 11, 11);
            ColorDefaultfPositionBg = Color.FromArgb(30, 155, 155, 155);
            ColorBlackForeColor = Color.FromArgb(255, 202, 211, 219);

            ColorSelectedRow = Color.FromArgb(255, 29, 64, 95);
            ColorSelectedRowWhite = Color.FromArgb(255, 159, 202, 237);
            ColorButtonColor = Color.FromArgb(255, 240, 240, 240);
            ColorBuyButtonColor = Color.FromArgb(255, 255, 128, 128);
            ColorSellButtonColor = Color.FromArgb(255, 160, 192, 255);

        }

        /// <summary>
        /// Compared with the default set, this theme changes the quote text colours, the
        /// custom-field colours, TextDefaultWhite and the quote row backgrounds. For example, quote
        /// text becomes dark grey (51,51,51), and TextDefaultWhite becomes grey (102,102,102), not
        /// white.
        /// </summary>
        private static void SetWhiteColors()
        {
            QuoteColumnHeaderBgColor = Color.FromArgb(255, 240, 240, 240);
            QuoteColumnHeaderColor = Color.FromArgb(255, 0, 0, 0);
            ColorCustomFieldColor = Color.FromArgb(255, 110, 41, 235);
            QuoteCustomFieldEvenColor = Color.FromArgb(255, 0, 94, 191);
            ColorCustomFieldCleard = Color.FromArgb(255, 67, 136, 173);
            QuoteCustomFieldEvenCleared = Color.FromArgb(255, 132, 114, 179);



            UpWickColor = Color.FromArgb(255, 255, 0, 0);
            DownWickColor = Color.FromArgb(255, 0, 255, 0);

            QuoteNormalTextColor = Color.FromArgb(255, 51, 51, 51);
            QuoteTextUpColor = Color.FromArgb(255,255,52,62);
            QuoteTextDownColor = Color.FromArgb(255, 0,153,43);

            TextDefaultWhite = Color.FromArgb(255, 102, 102, 102);
            TextDefaultWhiteCleared = Color.FromArgb(255, 120, 120, 120);
            TextDefaultRedDark = Color.FromArgb(255, 255, 0, 0);
            TextDefaultGreenDark = Color.FromArgb(255, 0, 120, 0);

            QuoteBorderUpColor = Color.FromArgb(255, 255, 0, 0);
            QuoteBorderDownColor = Color.FromArgb(255, 0, 255, 0);
            QuoteHighLightTextColor = Color.FromArgb(255, 255, 255, 255);
            QuoteHighBgRed = Color.FromArgb(255, 255, 60, 60);
            QuoteLowBgGreen = Color.FromArgb(255, 0, 150, 50);


            QuoteNormalTextDark = Color.FromArgb(255, 255, 128, 32);

            QuoteNormalTextCleared = Color.FromArgb(255, 127, 127, 127);
            QuoteTextUpCleared = Color.FromArgb(255, 180, 30, 30);
            QuoteTextDownCleared = Color.FromArgb(255, 0, 145, 0);

            ColorDefaultGrayText = Color.FromArgb(255, 125, 125, 125);
            ColorDefaultLineQuote = Color.FromArgb(255, 28, 30, 35);

            // The selected quote row becomes a light brown (205,180,155) here, where the default
            // set uses a dark blue.
            ColorSelectedRowQuote = Color.FromArgb(255, 205, 180, 155);
            // The three-argument overload sets alpha to 255, so this near-white row background is
            // fully opaque, like the explicit 255 values around it.
            ColorDefaultBgQuote = Color.FromArgb(250, 250, 250);
            ColorDefaultfPositionBg = Color.FromArgb(30, 155, 155, 155);
            ColorBlackForeColor = Color.FromArgb(255, 202, 211, 219);

            ColorSelectedRow = Color.FromArgb(255, 29, 64, 95);
            ColorSelectedRowWhite = Color.FromArgb(255, 159, 202, 237);
            ColorButtonColor = Color.FromArgb(255, 240, 240, 240);
            ColorBuyButtonColor = Color.FromArgb(255, 255, 128, 128);
            ColorSellButtonColor = Color.FromArgb(255, 160, 192, 255);

        }

        /// <summary>
        /// Only Dark gets the dark back colour (7,7,7). Default, White and any other value get the
        /// light (240,240,240) colour.
        /// </summary>
        public static Color GetBackColor(ThemeType themeType)
        {
            switch(themeType)
            {
                case ThemeType.Dark: return ThemeColors.BackColorDark;
                default:
                    return ThemeColors.BackColorDefault;
            }
        }

        /// <summary>
        /// The mapping is the reverse of GetBackColor's. Only White gets the light colour, so
        /// Default and any other value get the dark colour (7,7,7).
        /// </summary>
        public static Color GetBackColor2(ThemeType themeType)
        {
            switch (themeType)
            {
                case ThemeType.White: return ThemeColors.BackColorDefault;
                default:
                    return ThemeColors.BackColorDark;
            }
        }

        /// <summary>
        /// Same shape as GetBackColor, but Dark maps to the slightly lighter (37,37,38).
        /// </summary>
        public static Color GetBackColor3(ThemeType themeType)
        {
            switch (themeType)
            {
                case ThemeType.Dark: return ThemeColors.BackColorDark1;
                default:
                    return ThemeColors.BackColorDefault;
            }
        }

        /// <summary>
        /// Same shape as GetBackColor, but Dark maps to (35,35,35).
        /// </summary>
        public static Color GetBackColor4(ThemeType themeType)
        {
            switch (themeType)
            {
                case ThemeType.Dark: return ThemeColors.BackColorDark2;
                default:
                    return ThemeColors.BackColorDefault;
            }
        }

        #endregion
    }

    /// <summary>
    /// Root object for the XML colour-settings file. XmlSerializer uses its implicit public
    /// parameterless constructor.
    /// </summary>
    public class ElementColorSetting
    {
        private List<ElementColorItem> elementColorSettings = null;
        /// <summary>
        /// The getter creates the list on first access, and again if the setter stored null, so it
        /// never returns null. That lets LoadColorSettings and SaveColorSettings use the list
        /// without a null check.
        /// </summary>
        public List<ElementColorItem> ElementColorSettings { get { return elementColorSettings ?? (elementColorSettings = new List<ElementColorItem>()); } set { elementColorSettings = value; } }
    }

    /// <summary>
    /// One table entry in a form XmlSerializer can write. The colour is kept as a plain int,
    /// because the Color property below is excluded from serialization.
    /// </summary>
    [System.Serializable]
    public class ElementColorItem
    {
        /// <summary>
        /// The parameterless constructor lets the XML deserializer create items before it fills in
        /// ElemntID and ColorValue.
        /// </summary>
        public ElementColorItem()
        {
        }
        public ElementColorItem(EElementColor elemntID, Color color)
        {
            this.ElemntID = elemntID;
            // ToArgb packs alpha, red, green and blue into one int, high byte first. For example,
            // (255,98,200,255) becomes 0xFF62C8FF, which is negative as a signed int because alpha
            // 255 sets the top bit.
            this.ColorValue = color.ToArgb();
        }
        public EElementColor ElemntID { get; set; }
        public int ColorValue { get; set; }

        /// <summary>
        /// This property is read-only and ignored by the XML serializer, so only ColorValue reaches
        /// the file. Rebuilding the colour from the int keeps the ARGB values but not a named
        /// colour's identity: a saved Color.Gray loads with the same ARGB but does not compare
        /// equal to Color.Gray.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Color Color { get { return Color.FromArgb(ColorValue); } }
    }
}
