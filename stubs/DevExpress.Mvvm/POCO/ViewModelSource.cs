// Stand-in for DevExpress.Mvvm.POCO.ViewModelSource (DevExpress MVVM library): written from the client's calls.
namespace DevExpress.Mvvm.POCO
{
    public static class ViewModelSource
    {
        /// <summary>Creates the view model; this stand-in builds no runtime proxy around it.</summary>
        public static T Create<T>() where T : class, new()
        {
            return new T();
        }
    }
}
