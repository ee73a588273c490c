/*
 * Asks an implementing view to scroll its grid to the row holding a given data object.
 */
namespace BriviVik.Common.Interface
{
    public interface IScrollDataRow
    {
        void ScrollGridToDataRow(object data);
    }
}
