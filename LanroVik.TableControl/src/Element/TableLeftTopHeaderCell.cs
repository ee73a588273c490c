using System.Drawing;

namespace LanroVik.TableControl.Element
{
    /// <summary>
    /// The corner cell where the column header meets the row headers, in the LeftTopCell colours.
    /// </summary>
    public class TableLeftTopHeaderCell : TableCellElement
    {
        public override void Paint(Graphics g, Rectangle clipRect, Rectangle cellRect, int rowHandle, int listSourceIndex)
        {
            TableAppearanceStyle style = Owner?.Appearances?.LeftTopCell;
            if (style == null)
            {
                return;
            }
            using (SolidBrush brush = new SolidBrush(style.BackColor))
            {
                g.FillRectangle(brush, cellRect);
            }
        }
    }
}
