using System.Windows.Forms;

namespace LanroVik
{
    /// <summary>
    /// A double-buffered DataGridView, so frequent refreshes do not flicker.
    /// </summary>
    public class DataGridViewEx : DataGridView
    {
        public DataGridViewEx()
        {
            DoubleBuffered = true;
        }
    }
}
