using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LanroVik.Common
{
    /// <summary>
    /// A list box whose items can be shown as disabled (grey); DisabledIndices holds them.
    /// </summary>
    public class ListBoxEx : ListBox
    {
        public ListBoxEx()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        public List<int> DisabledIndices { get; } = new List<int>();

        public void DisableItem(int index)
        {
            if (!DisabledIndices.Contains(index))
            {
                DisabledIndices.Add(index);
            }
            Invalidate();
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= Items.Count)
            {
                return;
            }
            bool disabled = DisabledIndices.Contains(e.Index);
            e.DrawBackground();
            Color color = disabled ? SystemColors.GrayText : ((e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : ForeColor);
            TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), Font, e.Bounds, color, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            e.DrawFocusRectangle();
        }
    }
}
