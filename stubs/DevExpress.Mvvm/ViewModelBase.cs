// Stand-in for DevExpress.Mvvm.ViewModelBase (DevExpress MVVM library): written from the client's calls.
namespace DevExpress.Mvvm
{
    public abstract class ViewModelBase : BindableBase
    {
        ServiceContainer serviceContainer;

        /// <summary>The view model's own services; lookups fall back to ServiceContainer.Default.</summary>
        public ServiceContainer ServiceContainer
        {
            get { return serviceContainer ?? (serviceContainer = new ServiceContainer(ServiceContainer.Default)); }
        }

        protected T GetService<T>() where T : class
        {
            return ServiceContainer.GetService<T>();
        }

        protected T GetService<T>(string key) where T : class
        {
            return ServiceContainer.GetService<T>(key);
        }
    }
}
