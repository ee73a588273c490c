/*
 * Builds a MEF composition container over a fixed set of assemblies, makes it the process-wide
 * service locator, and registers every navigation item from the saved navigation configuration
 * with the document service. Run fixes the order: catalog, then container, then exports, then
 * locator, then module registration. Each step reads the AggregateCatalog or Container property
 * that the step before it set. CreateDocument turns a navigation item into a DevExpress module,
 * picking one of four ways to build the view model. The remaining handlers tie tactic documents to
 * the TacticViewModel and to the document manager when documents close or gain focus.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using DevExpress.Mvvm.ModuleInjection;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.Common.ViewModels;
using ZenleTec.Modules.Insert;
using BriviVik.Modules.KChart.Views;
using BriviVik.Modules.Services.DAL;
using DalnoTia.Modules.Smart.Services;
using BriviVik.Modules.TradeUnit.Views;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Rpt.Views;
using ZenleTec.Modules.Services;
using ZenleTec.Modules.Services.Config;
using ZenleTec.Modules.Sys.Services;
using DalnoTia.Modules.Quote.ViewModel.SubItems;
using BriviVik.Common.StockUnit;
using ZenleTec.Modules.Tactic.Views;

namespace TBMarket.Modules.Bootstrapper
{
    /// <summary>
    /// Owns the catalog and the container that Run creates, and releases both on Dispose.
    /// </summary>
    public class Bootstrapper : IDisposable
    {
        //状态版本
        private const string StateVersion = "1.0";

        /// <summary>
        /// Set once Dispose(bool) has run, so later calls do nothing.
        /// </summary>
        private bool disposedValue;

        // The Main Entry Point.
        public virtual void Run()
        {
            // The order matters because each call below reads a property an earlier call assigned;
            // ConfigureServiceLocator fetches the IServiceLocator that ConfigureContainer exports.
            AggregateCatalog = CreateAggregateCatalog();
            ConfigureAggregateCatalog();
            Container = CreateContainer();
            ConfigureContainer();
            ConfigureServiceLocator();
            RegisterModules();
        }

        protected AggregateCatalog AggregateCatalog { get; set; }
        public CompositionContainer Container { get; set; }

        protected AggregateCatalog CreateAggregateCatalog()
        {
            return new AggregateCatalog();
        }

        protected void ConfigureAggregateCatalog()
        {
            // Each AssemblyCatalog adds the parts of the assembly holding the named type; the type
            // only serves to reach that assembly.
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(Assembly.GetEntryAssembly()));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(Bootstrapper).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(IAppConfigService).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(AppConfigService).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(SysSettingService).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(IAuthCodePersister).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(IGoodsSettingService).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(TacticViewModel).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(OptimizeViewModel).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(ProgramTradeViewModel).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(InsertGoodsViewModel).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(KChartGoodsSettingViewModel).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(GoodsDataRangeSettingViewModel).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(MarkSymbolService).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(QuoteStockPickerViewModel).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(TradeAccountService).Assembly));
            // Modules the sign-in, the main form's menus and the exit reach that the list above does not hold: the
            // trade simulator, the pattern creator, the basic data centre, the general event manager and the
            // position monitor.
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(DalnoTia.Modules.Account.Service.TradeSimulatorService).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(PatternCreatorViewModel).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(BasicDataQueryViewModel).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(GeneralEventManagerViewModel).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(ZenleTec.Modules.Trade.Views.PositionMonitorViewModel).Assembly));
        }

        protected CompositionContainer CreateContainer()
        {
            // The container draws its parts from the catalog built above, so it must be created
            // after ConfigureAggregateCatalog.
            return new CompositionContainer(AggregateCatalog);
        }

        protected void ConfigureContainer()
        {
            // Satisfies any imports declared on this bootstrapper instance itself.
            AttributedModelServices.ComposeParts(Container, this);
            // The adapter is exported as IServiceLocator so parts can import it and
            // ConfigureServiceLocator can fetch it from the container; the catalog and the
            // container export themselves too (the chart service asks for the container).
            AttributedModelServices.ComposeExportedValue(Container, (IServiceLocator) new MefServiceLocatorAdapter(Container));
            AttributedModelServices.ComposeExportedValue(Container, AggregateCatalog);
            AttributedModelServices.ComposeExportedValue(Container, Container);
        }

        protected void ConfigureServiceLocator()
        {
            // GetExportedValue throws unless exactly one IServiceLocator export exists, which
            // ConfigureContainer provides.
            var _serviceLocator = Container.GetExportedValue<IServiceLocator>();
            // The lambda captures one adapter, so every ServiceLocator.Current call returns the
            // same MEF-backed instance.
            ServiceLocator.SetLocatorProvider(() => _serviceLocator);
        }

        protected IModuleManager Manager
        {
            // Module injection goes through the DevExpress default manager rather than a container
            // export.
            get { return ModuleManager.DefaultManager; }
        }

        /// <summary>
        /// Null until RegisterModules runs.
        /// </summary>
        public NavigationConfig NavConfig { get; private set; }

        protected virtual void RegisterModules()
        {
            NavConfig = NavigationConfig.Deserialize();

            var _DocumentService = Container.GetExportedValue<IDocumentService>();

            foreach (CNavGroupSetting group in this.NavConfig.Groups)
            {
                foreach (CNavItemSetting item in group.Items)
                {
                    var _View = System.Type.GetType(item.View);
                    // Builds an assembly-qualified name, e.g. VM "X.FooViewModel" and VMAssmbly
                    // "X" give "X.FooViewModel,X"; this overload of Type.GetType returns null when
                    // the type cannot be resolved, and that null is passed on to RegistorDocument.
                    var _VM = System.Type.GetType(string.Format("{0},{1}", item.VM, item.VMAssmbly));
                    NavigationItem _item = new NavigationItem(item);
                    // Each configured item is registered by its view-model type, together with a
                    // NavigationItem that wraps its settings.
                    _DocumentService.RegistorDocument(_VM, _item);
                }
            }
        }
        

        private void DocumentService_Created(object sender, INavigationItem e)
        {
            CreateDocument(e);
        }

        private void NavigationItem_Click(object sender, INavigationItem e)
        {
            CreateDocument(e);
        }

        /// <summary>
        /// Four cases: a single-instance worksheet resolves its view model by the contract name in
        /// Info.VM; a multi-instance worksheet without a layout does the same and stamps the key; a
        /// worksheet with a layout uses a typed DocumentModuleViewModel initialised from it; any
        /// other document type gets a DocumentViewModel carrying FuncModel. In each case the
        /// factory lambda runs only when the manager actually creates the view model.
        /// </summary>
        private void CreateDocument(INavigationItem e)
        {
            var _DocumentManager = Container.GetExportedValue<IDocumentManager>();
            // The key both names the module and is stamped on the view model in three of the four
            // cases below.
            var _ModuleKey = _DocumentManager.GetDocumentKey(e);
            // The type resolved from Info.View is what each Module below receives as its view
            // type.
            Type _ViewModelType = Type.GetType(e.Info.View);
            if (e.DocuemtnType == EDocumentType.WorkSheet)
            {

                if (!e.Info.MultiInstance)
                {
                    // When a module with this key is already registered and injected,
                    // RegisterOrInjectOrNavigate navigates to it instead of building a second one.
                    Manager.RegisterOrInjectOrNavigate(e.Info.DocumentLocation,
                  new DevExpress.Mvvm.ModuleInjection.Module(_ModuleKey, () => Container.GetExportedValue<object>(e.Info.VM), _ViewModelType));
                    return;
                }

                if (e.Layout == null)
                {
                    Manager.RegisterOrInjectOrNavigate(e.Info.DocumentLocation,
                   new DevExpress.Mvvm.ModuleInjection.Module(_ModuleKey, () =>
                   {
                       // The contract-named export must be a DocumentModuleViewModel for the Key
                       // assignment below to work.
                       var _VM = Container.GetExportedValue<object>(e.Info.VM) as DocumentModuleViewModel;
                       _VM.Key = _ModuleKey;
                       return _VM;
                   }, _ViewModelType));
                    return;
                }

                Manager.RegisterOrInjectOrNavigate(e.Info.DocumentLocation,
              new DevExpress.Mvvm.ModuleInjection.Module(_ModuleKey, () =>
              {
                  // Resolved by type rather than by Info.VM; Key is set before Init so the layout
                  // is applied to a view model that already knows its key.
                  var _VM = Container.GetExportedValue<DocumentModuleViewModel>();
                  _VM.Key = _ModuleKey;
                  _VM.Init(e.Layout);
                  return _VM;
              }, _ViewModelType));
                return;
            }

            Manager.RegisterOrInjectOrNavigate(e.Info.DocumentLocation,
               new DevExpress.Mvvm.ModuleInjection.Module(_ModuleKey, () =>
               {
                   // Non-worksheet documents share the DocumentViewModel type and differ only by
                   // the FuncModel copied from the navigation item.
                   var _VM = Container.GetExportedValue<DocumentViewModel>();
                   _VM.Key = _ModuleKey;
                   _VM.FuncModel = e.FuncModel;
                   return _VM;
               }, _ViewModelType));
        }

        private void OnIDEViewModelRemoving(object sender, ViewModelRemovingEventArgs e)
        {
            // Only tactic documents can veto removal; any other view model is removed
            // unconditionally.
            ITacticDocument _TacticDocument = e.ViewModel as ITacticDocument;
            if (_TacticDocument == null)
                return;

            // Close returning false sets Cancel, which keeps the document open.
            e.Cancel = !_TacticDocument.Close();
        }

        private void OnIDEViewModelRemoved(object sender, ViewModelRemovedEventArgs e)
        {
            // Unlike the removal handler, this one reaches TacticViewModel through the global
            // service locator set up in Run.
            var _TacticViewModel = ServiceLocator.Current.GetInstance<TacticViewModel>();
            var _TacticDocument = e.ViewModel as ITacticDocument;
            if (_TacticDocument != null)
                _TacticViewModel.CloseOpenedTacticDocument(_TacticDocument);

            // The key of every removed view model is reported, not only tactic ones.
            var _DocumentManager = Container.GetExportedValue<IDocumentManager>();
            _DocumentManager.CloseOpenedModule(e.ViewModelKey);
        }


        private void OnIDEDocumentsNavigation(object sender, NavigationEventArgs e)
        {
            var _TacticViewModel = ServiceLocator.Current.GetInstance<TacticViewModel>();
            var _TacticDocument = e.NewViewModel as ITacticDocument;
            // When the newly focused document is not a tactic document, the cast gives null and
            // the active tactic document is cleared.
            _TacticViewModel.ActivedDocumentViewModel = _TacticDocument;
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
        }

        // IDisposable
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Releases the catalog and the container that Run created.
                    AggregateCatalog.Dispose();
                    Container.Dispose();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Passes true so managed resources are released; repeated calls are no-ops through
            // disposedValue.
            Dispose(true);
        }
    }
}
