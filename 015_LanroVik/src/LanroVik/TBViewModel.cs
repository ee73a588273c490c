using DevExpress.Mvvm;

namespace LanroVik
{
    /// <summary>
    /// Base of the client's view models.
    /// </summary>
    public class TBViewModel : ViewModelBase
    {
    }
}
