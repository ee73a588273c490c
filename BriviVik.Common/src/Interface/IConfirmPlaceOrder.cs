/*
 * Contract for views that refresh a total summary through UpdateDgTotalSummary.
 */
namespace BriviVik.Common.Interface
{
    public interface IConfirmPlaceOrder
    {
        void UpdateDgTotalSummary();
    }
}
