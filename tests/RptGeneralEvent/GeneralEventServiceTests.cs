using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using DalnoTia.Modules.Interfaces.TradeUnit;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using Xunit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Rpt.Services;
using ZenleTec.Modules.Rpt.Views;

namespace Tests.RptGeneralEvent
{
    /// <summary>
    /// 事件管理 (006 GeneralEventManagerViewModel) over the general event service and the engine stand-in's
    /// general event manager: pick another subscriber, fetch its events, fill a value, send.
    /// </summary>
    [Collection("ServiceLocator")]
    public class GeneralEventServiceTests
    {
        private const string Subscriber = "GeneralEvent006订阅者";

        [Fact]
        public void SentEventReachesTheSubscriberAndItsValuesAreSaved()
        {
            var dir = Path.Combine(Path.GetTempPath(), "RptGeneralEvent");
            File.Delete(Path.Combine(dir, "GeneralEvent.xml"));
            var container = new CompositionContainer(new AggregateCatalog(new AssemblyCatalog(typeof(SysGeneralEventService).Assembly)));
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            ServiceLocator.Current.GetInstance<ISysGeneralEventService>().Init(dir);
            // A subscriber declares event 开关 with key 状态.
            CNativeGeneralEventManager.Subscriptions[Subscriber] = new Dictionary<string, List<string>> { { "开关", new List<string> { "状态" } } };

            var vm = new GeneralEventManagerViewModel();
            Assert.Equal("所有订阅者", vm.OtherTargetItems.First().Key);
            vm.SelectOtherTargetsChanged(vm.OtherTargetItems.Where(c => c.Key == Subscriber).ToList());
            vm.RefreshEvents();
            Assert.Equal(new[] { "开关" }, vm.Events);
            Assert.True(vm.EnableSendEvents);
            vm.KeyValueDatas.Single(c => c.Key == "状态").Value = "开";
            Assert.Equal(string.Empty, vm.Send(vm.KeyValueDatas.ToList(), new List<string>()));

            var sent = CNativeGeneralEventManager.Delivered.Last();
            Assert.Equal("开关", sent.eventName);
            Assert.Equal(Subscriber, sent.eventTarget);
            Assert.Equal("开", sent.eventValue["状态"]);

            // Send saved the event file in the background; a new sign-in reads the value back.
            var again = new SysGeneralEventService();
            Assert.True(SpinWait.SpinUntil(() =>
            {
                again.Init(dir);
                return again.GetGeneralEventItem("开关")?.KeyValues.Single().StrValue == "开";
            }, 20000));
            ServiceLocator.Current.GetInstance<ISysGeneralEventService>().Close();
        }
    }
}
