using System.Drawing;

namespace LanroVik.TableControl.Element
{
    /// <summary>
    /// The header cell at the left of a data row: the RowHeaderCell background with its border.
    /// </summary>
    public class TableRowHeaderCell : TableCellElement
    {
        public override void Paint(Graphics g, Rectangle clipRect, Rectangle cellRect, int rowHandle, int listSourceIndex)
        {
            TableAppearanceStyle style = Owner?.Appearances?.RowHeaderCell;
            if (style == null)
            {
                return;
            }
            cellRect.Width -= 1;
            cellRect.Height -= 1;
            using (SolidBrush brush = new SolidBrush(style.BackColor))
            using (Pen pen = new Pen(style.BorderColor))
            {
                g.FillRectangle(brush, cellRect);
                g.DrawRectangle(pen, cellRect);
            }
        }
    }
}
