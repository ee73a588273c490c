/*
 * Holds one Remark string and reports its changes through the base class GetProperty/SetProperty
 * helpers.
 */
using BriviVik.Modules.Common.ViewModels;

namespace CalvaVia.ViewModel.Common
{
    public class SetWorkspaceRemarkViewMode : ViewModelCore
    {
        public string Remark
        {
            get { return GetProperty(() => Remark); }
            set {  SetProperty(() => Remark, value); }
        }
    }
}
