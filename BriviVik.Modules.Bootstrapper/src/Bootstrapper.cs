/*
 * Builds a MEF composition container over a fixed list of assemblies, publishes it through the
 * common service locator, and then registers navigation documents on a background task. Run fixes
 * the order: fill the catalog, build the container from it, export the locator, catalog and
 * container, then point ServiceLocator at that locator. Registration reads NavigationConfig and
 * hands every configured item to IDocumentService. CreateDocument picks one of four view-model
 * factories for the DevExpress module manager, based on document type, the multi-instance flag and
 * layout. The view-model event handlers keep TacticViewModel and the document manager in step with
 * open documents.
 */
using DevExpress.Mvvm.ModuleInjection;
using Microsoft.Practices.ServiceLocation;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Services.Config;
using ZenleTec.Modules.Tactic.Views;
using BriviVik.Common.StockUnit;

namespace BriviVik.Modules.Bootstrapper
{
    public class Bootstrapper : IDisposable
    {
        const string StateVersion = "1.0";

        /// <summary>
        /// Each step reads what the one before it set, so their order cannot change. Run returns
        /// before RegisterModules finishes, so NavConfig stays null until the background task
        /// completes.
        /// </summary>
        public virtual void Run( )
        {
            AggregateCatalog = CreateAggregateCatalog( );
            ConfigureAggregateCatalog( );
            Container = CreateContainer( );
            ConfigureContainer( );
            ConfigureServiceLocator( );
            // load modules in the background
            Task.Run( ( ) =>
            {
                try
                {
                    RegisterModules( );
                }
                catch ( Exception ex )
                {
                    // A failure is only logged and is not rethrown, so the caller of Run never
                    // sees it.
                    CyvaNix.Log.Logger.Error( "Module registration failed", ex );
                }
            } );
        }

        protected AggregateCatalog AggregateCatalog
        {
            get;
            set;
        }

        protected AggregateCatalog CreateAggregateCatalog( )
        {
            return new AggregateCatalog( );
        }

        protected void ConfigureAggregateCatalog( )
        {
            // The entry assembly and this assembly come first. Each later line pulls in the whole
            // assembly that contains the named type, so a new module's exports reach the container
            // only when a type from its assembly is listed here.
            AggregateCatalog.Catalogs.Add( new AssemblyCatalog( System.Reflection.Assembly.GetEntryAssembly( ) ) );
            AggregateCatalog.Catalogs.Add( new AssemblyCatalog( typeof( Bootstrapper ).Assembly ) );


            AggregateCatalog.Catalogs.Add(new AssemblyCatalog( typeof( ZenleTec.Modules.Interfaces.IAppConfigService ).Assembly ));
            AggregateCatalog.Catalogs.Add( new AssemblyCatalog( typeof( ZenleTec.Modules.Services.AppConfigService).Assembly ) );

            AggregateCatalog.Catalogs.Add( new AssemblyCatalog( typeof( ZenleTec.Modules.Sys.Services.SysSettingService ).Assembly ) );

            AggregateCatalog.Catalogs.Add( new AssemblyCatalog( typeof( BriviVik.Modules.Services.DAL.IAuthCodePersister).Assembly ) );


            AggregateCatalog.Catalogs.Add(new AssemblyCatalog( typeof( ZenleTec.Modules.Interfaces.TradeUnit.IGoodsSettingService ).Assembly ));


            AggregateCatalog.Catalogs.Add( new AssemblyCatalog( typeof( ZenleTec.Modules.Tactic.Views.TacticViewModel ).Assembly ) );

            AggregateCatalog.Catalogs.Add( new AssemblyCatalog( typeof( ZenleTec.Modules.Rpt.Views.BasicDataQueryViewModel ).Assembly ) );
            AggregateCatalog.Catalogs.Add( new AssemblyCatalog( typeof( ZenleTec.Modules.Rpt.Views.OptimizeViewModel ).Assembly ) );


            AggregateCatalog.Catalogs.Add( new AssemblyCatalog( typeof( ZenleTec.Modules.Rpt.Views.PatternCreatorViewModel ).Assembly ) );
            AggregateCatalog.Catalogs.Add( new AssemblyCatalog( typeof( DalnoTia.Modules.Account.ViewModel.Simulator.TradeSimulatorViewModel ).Assembly ) );
            AggregateCatalog.Catalogs.Add( new AssemblyCatalog( typeof( ZenleTec.Modules.Rpt.Views.GeneralEventManagerViewModel ).Assembly ) );
            AggregateCatalog.Catalogs.Add( new AssemblyCatalog( typeof( ZenleTec.Modules.Trade.Views.PositionMonitorViewModel ).Assembly ) );
            AggregateCatalog.Catalogs.Add( new AssemblyCatalog( typeof( BriviVik.Modules.TradeUnit.Views.ProgramTradeViewModel ).Assembly ) );
            AggregateCatalog.Catalogs.Add( new AssemblyCatalog( typeof( ZenleTec.Modules.Insert.InsertGoodsViewModel ).Assembly ) );

            AggregateCatalog.Catalogs.Add( new AssemblyCatalog( typeof( BriviVik.Modules.KChart.Views.KChartGoodsSettingViewModel ).Assembly ) );
            AggregateCatalog.Catalogs.Add( new AssemblyCatalog( typeof( BriviVik.Modules.Common.ViewModels.GoodsDataRangeSettingViewModel ).Assembly ) );
            AggregateCatalog.Catalogs.Add( new AssemblyCatalog( typeof( MarkSymbolService ).Assembly ) );

            AggregateCatalog.Catalogs.Add( new AssemblyCatalog( typeof( DalnoTia.Modules.Quote.ViewModel.SubItems.QuoteStockPickerViewModel ).Assembly ) );
            AggregateCatalog.Catalogs.Add( new AssemblyCatalog( typeof(DalnoTia.Modules.Smart.Services.TradeAccountService).Assembly ) );

           
        }

        public CompositionContainer Container
        {
            get;
            set;
        }

        protected CompositionContainer CreateContainer( )
        {
            // The container resolves parts from this catalog, so Container is null until Run
            // reaches this step.
            return new CompositionContainer( AggregateCatalog );
        }

        protected void ConfigureContainer( )
        {
            // This satisfies any imports on the bootstrapper itself. The adapter and the catalog
            // and container are then exported, so parts can import them.
            AttributedModelServices.ComposeParts( Container, this );
            var es = new MefServiceLocatorAdapter( Container );
            AttributedModelServices.ComposeExportedValue<IServiceLocator>( Container,es);
            AttributedModelServices.ComposeExportedValue<AggregateCatalog>( Container, AggregateCatalog );
            AttributedModelServices.ComposeExportedValue<CompositionContainer>( Container, Container );
        }

        protected void ConfigureServiceLocator( )
        {
            // This reads back the adapter exported in ConfigureContainer, so it throws if that
            // step has not run. The lambda captures this one instance, and ServiceLocator.Current
            // returns it on every call.
            IServiceLocator _serviceLocator = Container.GetExportedValue<IServiceLocator>();
            ServiceLocator.SetLocatorProvider( () => _serviceLocator );
        }


        protected IModuleManager Manager
        {
            // DevExpress keeps one process-wide manager, which every CreateDocument call uses.
            get { return ModuleManager.DefaultManager; }
        }

        public NavigationConfig NavConfig
        {
            get;
            private set;
        }

        protected virtual void RegisterModules( )
        {

            // This is set from the background task started in Run.
            NavConfig = NavigationConfig.Deserialize( );

            var documentSvc = Container.GetExportedValue<IDocumentService>( );
            foreach ( var gp in NavConfig.Groups )
            {
                foreach ( var item in gp.Items )
                {
                    var viewType = Type.GetType( item.View );
                    // This builds an assembly-qualified name. For example, VM "A.B.Vm" with
                    // VMAssmbly "A" gives "A.B.Vm,A". Type.GetType returns null when the type
                    // cannot be found.
                    var vmType = Type.GetType( $"{item.VM},{item.VMAssmbly}" );
                    var item_has_ins = new NavigationItem( item );
                    // The document is registered under its view-model type, with the item wrapped
                    // as a NavigationItem.
                    documentSvc.RegistorDocument( vmType, item_has_ins );
                }
            }
        }

        private void NavigationItem_Click( object sender, INavigationItem e )
        {
            CreateDocument( e );
        }

        /// <summary>
        /// The factory lambdas run only when the module manager creates the view model, not when
        /// they are registered here.
        /// </summary>
        private void CreateDocument( INavigationItem e )
        {
            var documentMgr = Container.GetExportedValue<IDocumentManager>( );
            // The key from the document manager is the module key, and the factories below copy it
            // onto the view model.
            string _ModuleKey = documentMgr.GetDocumentKey( e );
            var viewType = Type.GetType( e.Info.View );
            if ( e.DocuemtnType == EDocumentType.WorkSheet )
            {
                // For a single-instance worksheet, the view model is fetched by the contract name
                // in e.Info.VM and no key is assigned.
                if ( !e.Info.MultiInstance )
                {
                    Manager.RegisterOrInjectOrNavigate( e.Info.DocumentLocation, new Module( _ModuleKey, ( ) => Container.GetExportedValue<object>( e.Info.VM ), viewType ), null );
                    return;
                }

                // For a multi-instance worksheet without a layout, the export is cast to
                // DocumentModuleViewModel and stamped with this key, so each instance stays tied
                // to its own document.
                if ( e.Layout == null )
                {
                    Manager.RegisterOrInjectOrNavigate( e.Info.DocumentLocation, new Module( _ModuleKey, ( ) =>
                    {
                        var vm = Container.GetExportedValue<object>( e.Info.VM ) as DocumentModuleViewModel;
                        vm.Key = _ModuleKey;
                        return vm;
                    }, viewType ), null );
                    return;
                }

                // When a layout is present, a DocumentModuleViewModel export is used and
                // initialised from that layout.
                Manager.RegisterOrInjectOrNavigate( e.Info.DocumentLocation, new Module( _ModuleKey, ( ) =>
                {
                    var vm = Container.GetExportedValue<DocumentModuleViewModel>( );
                    vm.Key = _ModuleKey;
                    vm.Init( e.Layout );
                    return vm;
                }, viewType ), null );
                return;
            }

            // Any document type other than WorkSheet gets a DocumentViewModel that carries the
            // item's FuncModel.
            Manager.RegisterOrInjectOrNavigate( e.Info.DocumentLocation, new Module( _ModuleKey, ( ) =>
            {
                var vm = Container.GetExportedValue<DocumentViewModel>( );
                vm.Key = _ModuleKey;
                vm.FuncModel = e.FuncModel;
                return vm;
            }, viewType ), null );
        }

        private void OnIDEViewModelRemoving( object sender, ViewModelRemovingEventArgs e )
        {
            var tacticDocument = e.ViewModel as ITacticDocument;
            // View models that are not tactic documents are removed without being asked.
            if ( tacticDocument == null )
            {
                return;
            }
            // Removal is cancelled when Close reports false.
            e.Cancel = !tacticDocument.Close( );
        }

        private void OnIDEViewModelRemoved( object sender, ViewModelRemovedEventArgs e )
        {
            var tacticVM = ServiceLocator.Current.GetInstance<TacticViewModel>( );
            var tacticDocument = e.ViewModel as ITacticDocument;
            if ( tacticDocument != null )
            {
                // Only tactic documents are passed to TacticViewModel, but every removed key is
                // closed in the document manager below.
                tacticVM.CloseOpenedTacticDocument( tacticDocument );
            }
            Container.GetExportedValue<IDocumentManager>( ).CloseOpenedModule( e.ViewModelKey );
        }

        private void OnIDEDocumentsNavigation( object sender, NavigationEventArgs e )
        {
            var tacticVM = ServiceLocator.Current.GetInstance<TacticViewModel>( );
            var tacticDocument = e.NewViewModel as ITacticDocument;
            // A view model that is not a tactic document yields null here, so navigating to it
            // clears the active tactic document.
            tacticVM.ActivedDocumentViewModel = tacticDocument;
        }

        private void OnClosing( object sender, CancelEventArgs e )
        {
        }

        #region IDisposable Support
        /// <summary>
        /// This flag makes any Dispose call after the first one do nothing.
        /// </summary>
        private bool disposedValue = false;

        protected virtual void Dispose( bool disposing )
        {
            if ( !disposedValue )
            {
                // When disposing is false, only the flag is set.
                if ( disposing )
                {
                    AggregateCatalog.Dispose();
                    Container.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose( )
        {
            Dispose( true );
        }

        #endregion
    }
}
