using BriviVik.Common.Interface;

namespace BriviVik.Modules.Smart.ViewModels.Common
{
    /// <summary>
    /// View that lets the user tick exchanges and commodity types.
    /// </summary>
    public interface IAddCodeType : IUserControl
    {
    }
}
