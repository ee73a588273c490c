/*
 * Lets callers get or set a view's OptimizeResultViewModel through ControlModel.
 */
using BriviVik.Modules.Rpt;
using ZenleTec.Modules.Rpt.Views;

namespace BriviVik.Modules.Rpt.Views
{
    public interface IOptmizeResultView
    {
        OptimizeResultViewModel ControlModel { get; set; }
    }
}
