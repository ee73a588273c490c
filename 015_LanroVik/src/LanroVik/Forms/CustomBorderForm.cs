using System.Drawing;
using System.Windows.Forms;

namespace LanroVik.Forms
{
    /// <summary>
    /// A form that carries its own caption buttons and border brush.
    /// </summary>
    public class CustomBorderForm : Form
    {
        public CaptionButtonCollection CaptionButtons { get; } = new CaptionButtonCollection();

        public Brush BorderBrush { get; set; } = SystemBrushes.ActiveBorder;
    }
}
