/*
 * An extension method that applies one of two fixed color palettes to a TabLabel, setting its
 * foreground, background, tab, selected-tab, hover-tab and border colors.
 */
using System.Windows.Forms;
using System.Drawing.Design;
using BriviVik.Common;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace LanroVik
{
    public static class TabLabelExtension
    {
        /// <summary>
        /// Any value other than Dark gets the light palette.
        /// </summary>
        public static void SetTheme(this TabLabel tableLabel, ThemeType themeType)
        {
            // Both branches set the same six properties, so switching theme completely overwrites
            // the previous palette, including any of these colors set elsewhere.
            if (themeType == ThemeType.Dark)
            {
                tableLabel.ForeColor = Color.FromArgb(165, 165, 165);
                tableLabel.BackColor = Color.FromArgb(25, 25, 25);
                tableLabel.TabColor = Color.FromArgb(35, 35, 35);
                tableLabel.SelectedTabColor = Color.FromArgb(69, 69, 69);
                tableLabel.HoverTabColor = Color.FromArgb(48, 48, 48);
                tableLabel.BorderColor = Color.FromArgb(60, 60, 60);
            }
            else//白色
            {
                tableLabel.ForeColor = Color.Black;
                tableLabel.BackColor = Color.FromArgb(245, 245, 245);
                tableLabel.TabColor = Color.FromArgb(240, 240, 240);
                tableLabel.SelectedTabColor = Color.FromArgb(96, 96, 96);
                tableLabel.HoverTabColor = Color.FromArgb(197, 197, 197);
                tableLabel.BorderColor = Color.FromArgb(160, 160, 160);
            }
        }
    }
}
