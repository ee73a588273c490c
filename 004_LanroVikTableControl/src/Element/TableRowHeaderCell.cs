namespace LanroVik.TableControl.Element
{
    /// <summary>
    /// The header cell at the left of a data row.
    /// </summary>
    public class TableRowHeaderCell : TableCellElement
    {
    }
}
