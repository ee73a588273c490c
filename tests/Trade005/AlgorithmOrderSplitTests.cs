using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using Xunit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Trade.Services;

namespace Tests.Trade005
{
    [Collection("ServiceLocator")]
    public class AlgorithmOrderSplitTests
    {
        // The engine reports an algorithm order of 5 lots split by SingleNum 2 one child at a time,
        // as the trade center's engine does; the centre lists the parent with its children in
        // order, and drops it once the engine reports it finished.
        [Fact]
        public void ChildOrdersGatherUnderTheirParentUntilItFinishes()
        {
            var container = new CompositionContainer(new TypeCatalog(typeof(CAlgorithmTradeHelper)));
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            var helper = CAlgorithmTradeHelper.Instance;
            helper.IsOpened = true;

            var parent = new NativeAlgoOrder { index = 7, volume = 5, codeId = new NativeCodeID(), id = new NativeInvestorAccountID { BrokerCode = new NativeBrokerCode { name = "stand-in" } }, status = NativeAlgoStatus.ALGO_STATUS_RUNNING, createSrcId = new NativeSourceID { name = string.Empty } };
            var volumes = new long[] { 2, 2, 1 };
            for (int i = 0; i < 2; i++)
            {
                parent.fillVolume += volumes[i];
                helper.OnAlgoOrderChg(parent, new List<NativeOrderRecord> { new NativeOrderRecord { OrderIndex = i + 1, volume = volumes[i], TradeVolume = volumes[i], status = NativeOrderStatus.OS_ALL_FILL } });
            }
            helper.RefreshDatas();
            Assert.Equal(7, helper.CurrentOrder.Seq);
            Assert.Equal(new[] { 1, 2 }, helper.CurrentOrder.SpliteOrders.Select(c => c.SubIndex));
            Assert.Equal(new long[] { 2, 2 }, helper.CurrentOrder.SpliteOrders.Select(c => (long)c.OrderNum));

            parent.status = NativeAlgoStatus.ALGO_STATUS_FINISHED;
            helper.OnAlgoOrderChg(parent, new List<NativeOrderRecord> { new NativeOrderRecord { OrderIndex = 3, volume = 1, TradeVolume = 1, status = NativeOrderStatus.OS_ALL_FILL } });
            helper.RefreshDatas();
            Assert.Null(helper.CurrentOrder);
        }
    }
}
