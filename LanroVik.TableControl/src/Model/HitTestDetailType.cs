/*
 * Finer hit-test results: cell, header kinds, and which edge of a column or of the top-left header
 * a resize acts on.
 */
namespace LanroVik.TableControl.Model
{
    public enum HitTestDetailType
    {
        None = 0,
        Cell = 1,
        ColumnHeader = 2,
        RowHeader = 3,
        ColumnRisizeLeft = 4,
        ColumnRisizeRight = 5,
        TopLeftHeaderRisizeLeft = 6,
        TopLeftHeaderRisizeRight = 7,
        TopLeftHeaderRisizeTop = 8,
        TopLeftHeaderRisizeBottom = 9,
    }
}
