using System;
using System.ComponentModel.Composition.Hosting;
using System.Threading;
using Microsoft.Practices.ServiceLocation;
using Xunit;
using ZenleTec.Modules.Interfaces.KChart;

namespace Tests.KChart
{
    static class ThreadPoolSetup
    {
        // Every container the tests compose starts its services' endless loops on pool threads (029's
        // QuantReadTapeManagerService, 020's MarkSymbolService), which the program starts once. With only as many
        // ready threads as CPUs, later tests' tasks then waited seconds for a thread and timed out now and then.
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void KeepThreadsReady()
        {
            ThreadPool.SetMinThreads(100, 100);
        }
    }
    [Collection("ServiceLocator")]
    public class TBMarketContainerTests
    {
        /// <summary>TBMarket's bootstrapper up to its service locator, as Run composes it, over the catalogs of the chart
        /// module and the quant board service it imports (the entry assembly it also adds is the test runner's here).</summary>
        internal class Boot : TBMarket.Modules.Bootstrapper.Bootstrapper
        {
            public void Compose()
            {
                AggregateCatalog = CreateAggregateCatalog();
                AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(BriviVik.Modules.KChart.Views.KChartGoodsSettingViewModel).Assembly));
                AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(ZenleTec.Modules.Rpt.Views.OptimizeViewModel).Assembly));
                Container = CreateContainer();
                ConfigureContainer();
                ConfigureServiceLocator();
            }
        }

        // The time-sharing chart's trade service asks the locator for the container and takes the plug-in trading
        // service from it (027 TradeChartService).
        [Fact]
        public void ChartFindsTheTradingServiceThroughTheContainer()
        {
            var boot = new Boot();
            boot.Compose();
            var container = ServiceLocator.Current.GetInstance<CompositionContainer>();
            Assert.Same(boot.Container, container);
            Assert.NotNull(container.GetExport<ITradeSolutionService>().Value);
        }
    }
}

namespace System.Runtime.CompilerServices
{
    // net48 has no such attribute; the compiler takes it by its name.
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    sealed class ModuleInitializerAttribute : Attribute { }
}
