/*
 * Pairs a plot icon image with its name, with no logic of its own.
 */
using System.Drawing;

namespace BriviVik.Modules.Model
{
    public class PlotIconInfo
    {
        public Image PlotIcon { get; set; }

        public string PlotIconName { get; set; }
    }
}
