/*
 * View contract for a handicap grid that can refresh itself, scroll a row to its centre and report
 * a row index range.
 */
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;

namespace DalnoTia.Modules.Trader.ViewModel.Handicap
{
    public interface IHandicap:IUserControl
    {
        void RefreshHandicap();

        void LocateCenter(int rowIndex, bool isFirstScroll = false);
        int[] GetMaxMinRowIndex();
    }
}
