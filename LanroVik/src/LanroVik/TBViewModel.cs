using DevExpress.Mvvm;

namespace LanroVik
{
    /// <summary>
    /// Base of the client's view models.
    /// </summary>
    public class TBViewModel : ViewModelBase
    {
        /// <summary>
        /// The message box service registered for the view model's container.
        /// </summary>
        protected virtual IMessageBoxService MessageBoxService => ServiceContainer.Default.GetService<IMessageBoxService>();
    }
}
