/*
 * Applies a colour theme to toolbar controls: SetTheme loads one of three palettes into static
 * colour fields, then SetBarStyle paints the bar, its overflow items and each top-level item from
 * those fields. The palette is static, so it is shared by every bar in the process, and the most
 * recent SetTheme decides the colours any later SetBarStyle call uses. SetBarItem holds the
 * plain-item styling, which is reused for the overflow items and for the children of extended
 * buttons.
 */
using DevExpress.Mvvm;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using LanroVik.ExtendToolBar;
using BriviVik.Common;
using CyvaNix.Common;
using LanroVik;

namespace BriviVik.Modules.KChart.Views.Chart
{
    public static class ExtendBarEx
    {
        /// <summary>
        /// Palette read by SetBarStyle and SetBarItem. It starts with the values the Dark case
        /// assigns, so a bar styled before any SetTheme call gets those colours.
        /// </summary>
        static Color backColor = Color.FromArgb(7, 7, 7);
        static Color borderColor = Color.FromArgb(60, 60, 60);
        static Color foreColor = Color.FromArgb(165, 165, 165);
        static Color backColorEx = Color.FromArgb(59, 59, 59);
        static Color foreColorEx = Color.FromArgb(204, 204, 204);
        static Color checkedForeColor = Color.FromArgb(245, 253, 166);

        public static void SetTheme(this BarBase extendBar, ThemeType themeType)
        {

            switch (themeType)
            {
                case ThemeType.Dark:
                    backColor = Color.FromArgb(7, 7, 7);
                    borderColor = Color.FromArgb(60, 60, 60);
                    foreColor = Color.FromArgb(165, 165, 165);
                    backColorEx = Color.FromArgb(59, 59, 59);
                    foreColorEx = Color.FromArgb(204, 204, 204);
                    checkedForeColor = Color.FromArgb(245, 253, 166);
                    break;
                case ThemeType.Default:
                    backColor = Color.FromArgb(7, 7, 7);
                    borderColor = Color.FromArgb(60, 60, 60);
                    foreColor = Color.FromArgb(165, 165, 165);
                    backColorEx = Color.FromArgb(59, 59, 59);
                    foreColorEx = Color.FromArgb(204, 204, 204);
                    checkedForeColor = Color.FromArgb(245, 253, 166);
                    break;
                case ThemeType.White:
                    backColor = Color.FromArgb(0xee, 0xee, 0xee);
                    borderColor = Color.FromArgb(0xc8, 0xc8, 0xc8);
                    foreColor = Color.FromArgb(0x66, 0x66, 0x66);
                    backColorEx = Color.FromArgb(0xbb, 0xbb, 0xbb);
                    foreColorEx = Color.FromArgb(0x6e, 0x6e, 0x6e);
                    checkedForeColor = Color.FromArgb(0x0, 0x0, 0x0);
                    break;
                // An unlisted theme leaves the current palette unchanged, and the bar is still
                // restyled with it.
                default:
                    break;
            }
            SetBarStyle(extendBar);
        }

        public static void SetBarStyle(this BarBase extendBar)
        {
            extendBar.ButtonType = MoreItemType.Arrow;
            extendBar.BackColor = backColor;
            extendBar.CheckedForeColor = checkedForeColor;
            extendBar.BorderColor = borderColor;
            SetBarItem(extendBar.MoreBarItems);

            foreach (BarItemBase item in extendBar.Items)
            {
                if (item is ExtendButtonBarItem)
                {
                    ExtendButtonBarItem ebi = item as ExtendButtonBarItem;
                    ebi.BorderWidth = 0;
                    ebi.BackColor = backColorEx;
                    ebi.ForeColor = foreColorEx;
                    ebi.PressBackColor = backColorEx;
                    ebi.PressForeColor = checkedForeColor;
                    // Children of an extended button get the plain palette, not the Ex colours
                    // their parent uses.
                    foreach (BarItemBase childItem in item.Items)
                        SetBarItem(childItem);
                }
                item.BorderWidth = 0;
                // Copies the back colour the item has at this point, so hovering shows no
                // background change. For extended buttons that is backColorEx, set just above. For
                // other items it is their existing colour, which this method never sets.
                item.HoverBackColor = item.BackColor;
                item.HoverForeColor = checkedForeColor;
                item.BackPadding = Win32Helper.DpiPadding(2, 1, 2, 2);
            }
        }

        private static void SetBarItem(BarItemBase barItem)
        {
            barItem.BackColor = backColor;
            barItem.ForeColor = foreColor;
            barItem.HoverBackColor = backColor;
            barItem.HoverForeColor = checkedForeColor;
            barItem.PressBackColor = backColor;
            barItem.PressForeColor = checkedForeColor;
            barItem.BorderColor = backColorEx;
            barItem.BackPadding = Win32Helper.DpiPadding(1, 1, 2, 3);
            barItem.BorderPadding = Win32Helper.DpiPadding(1, 1, 2, 3);
        }
    }
}
