/*
 * Holds the six colors the chart paints with and swaps them all at once by theme. ChangeTheme
 * picks one of three private setters, and each setter overwrites every field. The field
 * initializers already match the Dark and Default palettes, so a fresh instance looks the same as
 * one switched to either theme. The fields are public and mutable, so readers always see the theme
 * applied last.
 */
namespace SELREREX.TradeChart.Common
{
    using System.Drawing;
    using BriviVik.Common;

    public class ChartColor
    {
        /// <summary>
        /// These starting values equal the Dark and Default palettes below, so the dark look needs
        /// no ChangeTheme call.
        /// </summary>
        public Color BackColor = Color.FromArgb(7, 7, 7);

        public Color ForeColor = Color.FromArgb(255, 255, 255);

        public Color GrayColor3 = Color.FromArgb(173, 173, 173);

        public Color GrayColor7 = Color.FromArgb(109, 109, 109);

        public Color GrayColor10 = Color.FromArgb(45, 45, 45);

        public Color BorderColor = Color.FromArgb(60, 60, 60);

        public void ChangeTheme(ThemeType style)
        {
            // A ThemeType value not listed here leaves every color as it was.
            switch (style)
            {
                case ThemeType.Default:
                    SetOriginalStyle();
                    break;
                case ThemeType.Dark:
                    SetDarkColor();
                    break;
                case ThemeType.White:
                    SetWhiteColor();
                    break;
            }
        }

        private void SetDarkColor()
        {
            BackColor = Color.FromArgb(7, 7, 7);
            ForeColor = Color.FromArgb(255, 255, 255);
            GrayColor3 = Color.FromArgb(173, 173, 173);
            GrayColor7 = Color.FromArgb(109, 109, 109);
            GrayColor10 = Color.FromArgb(45, 45, 45);
            BorderColor = Color.FromArgb(60, 60, 60);
        }

        /// <summary>
        /// Light palette with a white background and dark gray text. GrayColor7 and GrayColor10
        /// share one value, and GrayColor3 and BorderColor keep their dark-theme values.
        /// </summary>
        private void SetWhiteColor()
        {
            BackColor = Color.FromArgb(255, 255, 255);
            ForeColor = Color.FromArgb(51, 51, 51);
            GrayColor3 = Color.FromArgb(173, 173, 173);
            GrayColor7 = Color.FromArgb(204, 204, 204);
            GrayColor10 = Color.FromArgb(204, 204, 204);
            BorderColor = Color.FromArgb(60, 60, 60);
        }


        /// <summary>
        /// Sets the same values as SetDarkColor, so Default and Dark render identically.
        /// </summary>
        private void SetOriginalStyle()
        {
            BackColor = Color.FromArgb(7, 7, 7);
            ForeColor = Color.FromArgb(255, 255, 255);
            GrayColor3 = Color.FromArgb(173, 173, 173);
            GrayColor7 = Color.FromArgb(109, 109, 109);
            GrayColor10 = Color.FromArgb(45, 45, 45);
            BorderColor = Color.FromArgb(60, 60, 60);
        }
    }
}
