using BriviVik.Common.Interface;

namespace BriviVik.Modules.Smart.ViewModels
{
    /// <summary>
    /// Benchmark interest list view.
    /// </summary>
    public interface IBenchmarkInterests : IUserControl
    {
    }
}
