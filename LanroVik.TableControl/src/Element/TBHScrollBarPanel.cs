using System.Windows.Forms;

namespace LanroVik.TableControl.Element
{
    /// <summary>
    /// The strip under the grid: extra controls placed in ContainerControl sit at the left, the
    /// horizontal scroll bar fills the rest.
    /// </summary>
    public class TBHScrollBarPanel : Control
    {
        public TBHScrollBarPanel()
        {
            ContainerControl = new Panel { Dock = DockStyle.Left, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            HorizontalScrollBar = new TBScrollBar { Dock = DockStyle.Fill, Orientation = ScrollOrientation.HorizontalScroll };
            Controls.Add(HorizontalScrollBar);
            Controls.Add(ContainerControl);
        }

        public TBScrollBar HorizontalScrollBar { get; private set; }

        public Panel ContainerControl { get; private set; }

        public void SetVisible(bool panelVisible, bool scrollBarVisible)
        {
            HorizontalScrollBar.Visible = scrollBarVisible;
            Visible = panelVisible;
        }

        public void SetEnabled(bool enabled)
        {
            HorizontalScrollBar.Enabled = enabled;
        }
    }
}
