using System.Windows.Forms;

namespace LanroVik.Extension
{
    public static class PopupExtension
    {
        /// <summary>
        /// Closes the drop-down (e.g. a LanroVik.Common.Popup) that hosts the control; a control not shown
        /// in one is left alone.
        /// </summary>
        public static void ClosePopup(this Control control)
        {
            for (Control parent = control?.Parent; parent != null; parent = parent.Parent)
            {
                if (parent is ToolStripDropDown dropDown)
                {
                    dropDown.Close();
                    return;
                }
            }
        }
    }
}
