using BriviVik.Common.Interface;

namespace BriviVik.Modules.Smart.Interface
{
    /// <summary>
    /// Position calculator view.
    /// </summary>
    public interface IPositionCalculator : IUserControl
    {
    }
}
