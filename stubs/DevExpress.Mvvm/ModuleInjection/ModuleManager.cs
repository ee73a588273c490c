// Stand-in for DevExpress.Mvvm.ModuleInjection (DevExpress MVVM library): written from the bootstrappers' calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DevExpress.Mvvm.ModuleInjection
{
    public interface IModule
    {
        string Key { get; }
        Func<object> ViewModelFactory { get; }
        Type ViewType { get; }
    }

    public class Module : IModule
    {
        public Module(string key, Func<object> viewModelFactory, Type viewType)
        {
            Key = key;
            ViewModelFactory = viewModelFactory;
            ViewType = viewType;
        }

        public string Key { get; }
        public Func<object> ViewModelFactory { get; }
        public Type ViewType { get; }
    }

    public interface IModuleManager
    {
        void RegisterOrInjectOrNavigate(string regionName, IModule module, object parameter = null);
        void Remove(string regionName, string key, bool raiseViewModelRemovingEvent = true);
    }

    public class ViewModelRemovingEventArgs : CancelEventArgs
    {
        public ViewModelRemovingEventArgs(object viewModel)
        {
            ViewModel = viewModel;
        }

        public object ViewModel { get; }
    }

    public class ViewModelRemovedEventArgs : EventArgs
    {
        public ViewModelRemovedEventArgs(object viewModel, string viewModelKey)
        {
            ViewModel = viewModel;
            ViewModelKey = viewModelKey;
        }

        public object ViewModel { get; }
        public string ViewModelKey { get; }
    }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(object newViewModel)
        {
            NewViewModel = newViewModel;
        }

        public object NewViewModel { get; }
    }

    /// <summary>
    /// Keeps the modules of each region: a module is registered once, its view model is created on the
    /// first injection, and navigating makes it the region's active one.
    /// </summary>
    public class ModuleManager : IModuleManager
    {
        public static IModuleManager DefaultManager { get; set; } = new ModuleManager();

        class Region
        {
            public readonly Dictionary<string, IModule> Modules = new Dictionary<string, IModule>();
            public readonly Dictionary<string, object> ViewModels = new Dictionary<string, object>();
            public string ActiveKey;
        }

        readonly Dictionary<string, Region> regions = new Dictionary<string, Region>();

        public event EventHandler<NavigationEventArgs> Navigation;
        public event EventHandler<ViewModelRemovingEventArgs> ViewModelRemoving;
        public event EventHandler<ViewModelRemovedEventArgs> ViewModelRemoved;

        public void RegisterOrInjectOrNavigate(string regionName, IModule module, object parameter = null)
        {
            Region region = GetRegion(regionName);
            if (!region.Modules.ContainsKey(module.Key))
                region.Modules[module.Key] = module;
            if (!region.ViewModels.ContainsKey(module.Key))
                region.ViewModels[module.Key] = region.Modules[module.Key].ViewModelFactory();
            if (region.ActiveKey == module.Key)
                return;
            region.ActiveKey = module.Key;
            Navigation?.Invoke(this, new NavigationEventArgs(region.ViewModels[module.Key]));
        }

        public void Remove(string regionName, string key, bool raiseViewModelRemovingEvent = true)
        {
            Region region = GetRegion(regionName);
            object viewModel;
            region.ViewModels.TryGetValue(key, out viewModel);
            if (raiseViewModelRemovingEvent && viewModel != null)
            {
                var e = new ViewModelRemovingEventArgs(viewModel);
                ViewModelRemoving?.Invoke(this, e);
                if (e.Cancel)
                    return;
            }
            region.Modules.Remove(key);
            region.ViewModels.Remove(key);
            if (region.ActiveKey == key)
                region.ActiveKey = null;
            if (viewModel != null)
                ViewModelRemoved?.Invoke(this, new ViewModelRemovedEventArgs(viewModel, key));
        }

        Region GetRegion(string regionName)
        {
            Region region;
            if (!regions.TryGetValue(regionName, out region))
                regions[regionName] = region = new Region();
            return region;
        }
    }
}
