using System.Drawing;

namespace LanroVik.TableControl.Element
{
    /// <summary>
    /// The summary row at the bottom of the grid. Each cell shows the text the CustomSummaryCalculate
    /// handlers give for its column, in the SummaryRow appearance.
    /// </summary>
    public class TableSummaryDataRow : TableDataRow
    {
        protected override TableCellElementCollection CreateCells()
        {
            if (Owner == null || Owner.Columns.Count == 0)
            {
                return null;
            }
            TableCellElementCollection contents = new TableCellElementCollection();
            foreach (TableColumn col in Owner.Columns)
            {
                contents.Add(new TableSummaryCell { OwnerRow = this, OwnerColumn = col, Owner = this.Owner });
            }
            return contents;
        }

        private class TableSummaryCell : TableCellElement
        {
            public override void Paint(Graphics g, Rectangle clipRect, Rectangle cellRect, int rowHandle, int listSourceIndex)
            {
                if (Owner == null || OwnerColumn == null)
                {
                    return;
                }
                var style = Owner.Appearances.SummaryRow;
                string text = Owner.OnCustomSummaryCalculate(OwnerColumn).DisplayText;
                using (SolidBrush back = new SolidBrush(style.BackColor))
                using (SolidBrush fore = new SolidBrush(style.ForeColor))
                using (StringFormat format = OwnerColumn.AppearanceCell.GetStringFormat())
                {
                    g.FillRectangle(back, cellRect);
                    g.DrawString(text, style.Font ?? OwnerColumn.GetCellFont(), fore, cellRect, format);
                }
            }
        }
    }
}
