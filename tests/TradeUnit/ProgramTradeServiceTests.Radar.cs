using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.TradeUnit.Views;
using torsafen;
using Xunit;
using ZenleTec.Modules.Insert;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;

namespace Tests.TradeUnit
{
    public partial class ProgramTradeServiceTests
    {
        // 策略雷达's 执行选股 on a data source of two contracts with a formula group: the scan runs a unit in the engine
        // and ends (完成), and a second scan runs and ends again.
        [Fact]
        public void RadarScanOfTwoContractsEndsAndASecondScanRuns()
        {
            // The modules' container, as the program's bootstrapper makes it.
            StartProgramTradeService();
            var screen = ServiceLocator.Current.GetInstance<IScreenGoodsService>();
            var goods = ServiceLocator.Current.GetInstance<IGoodsSettingService>();

            var model = new StockUnitModel();
            var group = screen.AppendGoodsGroup(model, "分组1");
            screen.AddGoodsOnUnit(group, new List<GoodsSettingModel>
            {
                goods.GetGoodsSettingModelFromDefault(new GoodsKey(new NativeCodeID("rb2510", NativeExchange.SHFE, 1001))),
                goods.GetGoodsSettingModelFromDefault(new GoodsKey(new NativeCodeID("m2509", NativeExchange.DCE, 1002))),
            });
            screen.AppendTacitcsGroup(model, group).Add(new CTacticSetting(ServiceLocator.Current.GetInstance<ITacticManagerService>().GetStrategy("MACD", true)));

            for (int scan = 0; scan < 2; scan++)
            {
                string before = model.RunStatusInfo;
                screen.Exec(model);
                Assert.True(SpinWait.SpinUntil(() => model.RunStatusInfo != before && model.RunStatusInfo.EndsWith(" 完成"), 20000), model.RunStatusInfo);
            }
            // Its loop stops, as at the program's exit, so no later test shares the locator with it.
            screen.Close();
        }

        // 策略雷达 → 添加数据源 → Add (我的键盘): rb2510 typed into the keyboard is listed, and Enter adds it to the
        // source's contracts.
        [Fact]
        public void RadarSourceKeyboardFindsATypedContractAndAddsIt()
        {
            StartProgramTradeService();
            BriviVik.Modules.Services.Futures.DataManager.Instance.Init(false);
            ServiceLocator.Current.GetInstance<IInsertGoodsService>().InitData();
            var source = new CreateTradeUnitForNewScreenUC().ViewModel;
            source.Reset(false, false);
            var keyboard = ServiceLocator.Current.GetInstance<InsertGoodsViewModel>();
            // The keyboard is modal: the user types once it shows.
            string listed = null;
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                keyboard.SearchGoods = "rb2510";
                listed = keyboard.SelectedSearchItem?.Code;
                if (listed == null) keyboard.CloseCommand.Execute(null);
                else keyboard.InsertGoods(new ObservableCollection<object> { keyboard.SelectedSearchItem }, false);
            };
            timer.Start();
            source.AddCommand.Execute(null);
            Assert.Equal("rb2510", listed);
            Assert.Equal(new[] { "rb2510" }, source.GoodsItems.Select(g => g.GoodsKey.Goods).ToArray());
        }
    }
}
