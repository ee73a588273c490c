using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using Xunit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Services.Model.GoodsProperty;

namespace Tests.ZenleTecInterfaces
{
    /// <summary>
    /// 009's module contracts: the MEF service locator the bootstrappers install, the broker edition
    /// rules and the term equality the charts rely on.
    /// </summary>
    public class ModuleInterfacesTests
    {
        public interface IProbe { }

        [Export(typeof(IProbe))]
        public class ProbeA : IProbe { }

        [Export(typeof(IProbe))]
        public class ProbeB : IProbe { }

        [Export]
        public class Single { }

        private class Broker : IBrokerInfo
        {
            public BrokerType Type { get; set; }
            public string Id { get; set; }
            public string Name { get; set; }
            public NativeSoftVersion SoftVersion { get; set; }
        }

        [Fact]
        public void ServiceLocatorPullsExportsFromTheMefContainer()
        {
            var container = new CompositionContainer(new TypeCatalog(typeof(ProbeA), typeof(ProbeB), typeof(Single)));
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));

            Assert.NotNull(ServiceLocator.Current.GetInstance<Single>());
            Assert.Equal(2, ServiceLocator.Current.GetAllInstances<IProbe>().Count());
            // Two exports of one contract are not a single instance, and an absent one is an error.
            Assert.Throws<ActivationException>(() => ServiceLocator.Current.GetInstance<IProbe>());
            Assert.Throws<ActivationException>(() => ServiceLocator.Current.GetInstance<Broker>());
        }

        [Fact]
        public void AccountIsMaskedOnlyWhenBrokerFunctionsAreDisabled()
        {
            var broker = new Broker { Type = BrokerType.Default, SoftVersion = new NativeSoftVersion() };
            Assert.Equal("AB123456", broker.GetStarTailOfAddress("AB123456"));

            broker.SoftVersion.softVerProperty = (ulong)NativeVersionProperty.BrokerCommFuncDisable;
            Assert.Equal("**123456", broker.GetStarTailOfAddress("AB123456"));
            Assert.Equal("****e789", broker.GetStarTailOfAddress("abcde789"));
            Assert.True(broker.NeedStockStyleDisplay());
            Assert.False(broker.IsSingleProcess());
        }

        [Fact]
        public void NTermsCompareByTermAlone()
        {
            Assert.Equal(CGoodsTerm.NMTerm, new CGoodsTerm(ETerm.Minitus, 5, true));
            Assert.NotEqual(CGoodsTerm.M5Term, CGoodsTerm.M15Term);
            Assert.NotEqual(CGoodsTerm.NMTerm, CGoodsTerm.M5Term);
        }
    }
}
