using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Threading;
using BriviVik.Common;
using BriviVik.Entities.SoftUser;
using BriviVik.Modules.Services.Futures;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using torsafen.FutureBiz;
using Xunit;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Trade;
using ZenleTec.Modules.Trade.Services;
using ZenleTec.Modules.Trade.Views;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.TradeAccount;

namespace Tests.ModulesTrade
{
    [Collection("ServiceLocator")]
    public class PositionMonitorTests
    {
        // Rebar: the stand-in account's IF2507 trades belong to the trade summary test.
        private static readonly NativeCodeID Rebar = new NativeCodeID("rb2510", NativeExchange.SHFE, 1001);

        // Started as at sign-in, the position monitor compares the simulated account with the theoretical position
        // (manual positions, no strategy runs): the grid's first load lists the account; a check point makes every row
        // match; a fill then shows as a difference that one-key sync closes on the account; settings and manual positions
        // are read back by the next start.
        [Fact]
        public void MonitorShowsDifferenceAndSyncsAccountToTheory()
        {
            AlgorithmOrderSplitTests.SignIn();
            var container = new CompositionContainer(new TypeCatalog(typeof(PositionMonitorService), typeof(PositionMonitorDataViewModel)));
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            AppConfig.Instance.User = AppConfig.Instance.User ?? new AppUser { Code = "demo" };
            // A user who has not used the monitor yet: no saved settings or manual positions.
            var saved = System.IO.Path.Combine(AppConfig.Instance.CurrentUserConfigPath, "positionmonitor");
            if (System.IO.Directory.Exists(saved))
                System.IO.Directory.Delete(saved, true);
            var service = ServiceLocator.Current.GetInstance<IPositionMonitorService>();
            service.Init();
            Place();
            var grid = ServiceLocator.Current.GetInstance<PositionMonitorDataViewModel>();
            grid.InitData();
            grid.CheckLoadData();
            Assert.True(SpinWait.SpinUntil(() => Row(service)?.accountMulti > 0, 20000));
            Assert.False(service.IsMatch);

            // Check point on every row, confirmed as the dialog's OK does.
            service.CheckPointConfirmDelegateFunc = (src, errs, dest) => { dest.AddRange(src); return true; };
            var pairs = service.PositionMonitorDatas.Select(c => new KeyValuePair<InvestorAccountID, GoodsKey>(c.accountId, c.goods)).ToList();
            Assert.Equal(string.Empty, service.SetManualPosition(pairs));
            service.Query(NativeSyncModeType.SM_Fill);
            Assert.True(service.IsMatch);
            long before = Row(service).accountMulti;
            Assert.Equal(before, Row(service).manualMulti);

            Place();
            Assert.True(SpinWait.SpinUntil(() => { System.Windows.Forms.Application.DoEvents(); service.Query(NativeSyncModeType.SM_Fill); return Row(service).accountMulti == before + 2; }, 20000));
            Assert.False(Row(service).matching);
            Assert.Equal(-2, Row(service).nLongPosDiff);

            List<NativeMonitorOrder> sent = null;
            service.SyncConfirmDelegateFunc = (src, dest, invalid, errs) => { dest.AddRange(src); sent = src; return true; };
            var row = Row(service);
            Assert.Equal(string.Empty, service.OneKeySync(new List<KeyValuePair<InvestorAccountID, GoodsKey>> { new KeyValuePair<InvestorAccountID, GoodsKey>(row.accountId, row.goods) }, new NativeMonitorSyncConfig { ratio = 1, direction = service.GetSyncDirectionType() }));
            Assert.Equal(NativeSide.S_SELL, sent.Single().side);
            Assert.Equal(NativeCombOffsetFlag.COMBOFFSET_CLOSE, sent.Single().combOffsetFlag);
            Assert.True(SpinWait.SpinUntil(() => { System.Windows.Forms.Application.DoEvents(); service.Query(NativeSyncModeType.SM_Fill); return Row(service).matching; }, 20000));
            Assert.Equal(before, Row(service).accountMulti);

            service.PositionMonitorModel.refreshOrderSec = 7;
            service.SaveConfigs();
            service.SaveManualPositions();
            service.ReleaseNavive();
            var next = new PositionMonitorService();
            next.Init();
            Assert.Equal(7, next.PositionMonitorModel.refreshOrderSec);
            Assert.Equal(before, next.GetManualPositions().Single(c => c.codeId.id == Rebar.id).posInfo.longPos);
            next.ReleaseNavive();
        }

        private static PositionMonitorData Row(IPositionMonitorService service)
        {
            return service.PositionMonitorDatas.ToList().FirstOrDefault(c => c.goods.nCodeID == Rebar.id);
        }

        private static void Place()
        {
            Assert.True(DataManager.Instance.TradeCenterClr.ReqPlaceOrder(new PlaceOrder { quantity = 2, detail = new PlaceOrderData { codeId = Rebar, direct = Direct.Buy, psType = PositionType.Open } }).Succcess);
        }
    }
}
