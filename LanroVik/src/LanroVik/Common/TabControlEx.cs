using System.Windows.Forms;

namespace LanroVik.Common
{
    /// <summary>
    /// A tab control whose pages draw a single-line border or none (ShowPageBorder).
    /// </summary>
    public class TabControlEx : TabControl
    {
        private bool showPageBorder;

        public TabControlEx(bool showPageBorder)
        {
            this.showPageBorder = showPageBorder;
        }

        public bool ShowPageBorder
        {
            get { return showPageBorder; }
            set
            {
                showPageBorder = value;
                foreach (TabPage page in TabPages)
                {
                    page.BorderStyle = value ? BorderStyle.FixedSingle : BorderStyle.None;
                }
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is TabPage page)
            {
                page.BorderStyle = showPageBorder ? BorderStyle.FixedSingle : BorderStyle.None;
            }
        }
    }
}
