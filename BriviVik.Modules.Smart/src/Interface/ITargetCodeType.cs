/*
 * User-control contract for target code type summaries and for moving input focus.
 */
using BriviVik.Common.Interface;

namespace BriviVik.Modules.Smart.Interface
{
    public interface ITargetCodeType : IUserControl
    {
        void UpdateTargetCpSummary();
        void UpdateTargetCodeTypeSummary();
        void FocuseToView();
    }
}
