/*
 * Broad hit-test areas of the table: cells, headers, scroll bars, or none.
 */
namespace LanroVik.TableControl.Model
{
    public enum HitTestType
    {
        None = 0,
        Cell = 1,
        ColumnHeader = 2,
        RowHeader = 3,
        TopLeftHeader = 4,
        HorizontalScrollBar = 5,
        VerticalScrollBar = 6,
    }
}
