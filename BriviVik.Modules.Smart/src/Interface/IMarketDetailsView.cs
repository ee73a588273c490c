/*
 * Declares a view that reports a maximum count and can reposition its top row.
 */
using BriviVik.Common.Interface;

namespace BriviVik.Modules.Smart.Interface
{
    public interface IMarketDetailsView : IUserControl
    {
        int GetMaxCount();

        void LocateTopRowIndex();
    }
}
