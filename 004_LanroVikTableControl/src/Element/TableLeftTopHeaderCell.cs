namespace LanroVik.TableControl.Element
{
    /// <summary>
    /// The corner cell where the column header meets the row headers.
    /// </summary>
    public class TableLeftTopHeaderCell : TableCellElement
    {
    }
}
