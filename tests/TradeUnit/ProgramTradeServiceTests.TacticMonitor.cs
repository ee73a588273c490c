using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using Xunit;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Trade;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;

namespace Tests.TradeUnit
{
    public partial class ProgramTradeServiceTests
    {
        // A started unit on rb2510, with its service.
        private static List<Tuple<TradeTreeUnitModel, IProgramTradeService>> StartRunningUnit()
        {
            var service = StartProgramTradeService();
            TradeUnitModel unit = service.CreateTradeUnit("监控组", "监控单元");
            Assert.True(service.AppendTradeGoods(unit, new GoodsKey(new NativeCodeID("rb2510", NativeExchange.SHFE, 1001))).Succcess);
            Assert.Equal(string.Empty, service.StartTradeUnit(unit));
            service.Refresh(false);
            return new List<Tuple<TradeTreeUnitModel, IProgramTradeService>> { Tuple.Create(service.TradeUnits.Single(c => c.DataObject == unit), service) };
        }

        // 策略监控's query (its worker, handed the units and their services as 策略运行管理 hands them); the
        // result goes to complete, on the UI thread.
        private static void Query(TacticMonitorModel model, List<Tuple<TradeTreeUnitModel, IProgramTradeService>> units, Action<ITacticMonitorService, CTacticMonitorQueryResult> complete)
        {
            var monitor = ServiceLocator.Current.GetInstance<ITacticMonitorService>();
            bool done = false;
            monitor.ManageCompleteAction = (result, taskID, error) => { complete(monitor, result); done = true; };

            monitor.BeginManageCalculate(model, units);
            for (DateTime end = DateTime.Now.AddSeconds(20); !done && DateTime.Now < end; )
            {
                Application.DoEvents();
            }
            Assert.True(done);
        }

        // The running unit's layer is listed under its group, category, contract and the virtual account
        // with the unit's base equity (20,000,000 by default); its positions stay 0 as the stand-in runs no strategy.
        [Fact]
        public void RunningUnitGivesTheTacticMonitorItsRow()
        {
            CTacticMonitorQueryResult result = null;
            Query(new TacticMonitorModel(), StartRunningUnit(), (monitor, r) => result = r);

            Assert.Equal(new[] { "监控组" }, result.GroupItems.Select(c => c.Code));
            Assert.Equal(new[] { "rb2510" }, result.GoodsItems.Select(c => c.Code));
            CTacticMonitorAccount account = result.AccountItems.Single();
            Assert.Equal("虚拟账户", account.Desc);
            Assert.Equal(20000000, account.DynamicAmount);
        }

        // 策略监控's view lists each level of the result; a tick taken off the account row recounts the
        // account total (the virtual account's equity leaves it).
        [Fact]
        public void TacticMonitorViewListsTheLevelsAndATickRecounts()
        {
            var units = StartRunningUnit();
            var form = new Form { Size = new System.Drawing.Size(900, 600) };
            var view = new ZenleTec.Modules.Trade.Views.TacticMonitorUC { Dock = DockStyle.Fill };
            form.Controls.Add(view);
            form.Show();
            Query(view.ViewModel.TacticMonitorModel, units, (monitor, r) => monitor.CompleteAction(r, null));
            Func<string, DataGridView> grid = caption => view.Controls.Find("gb" + caption, true).Single().Controls.OfType<DataGridView>().First();

            Assert.Equal("监控组", grid("Group").Rows[0].Cells[1].FormattedValue);
            Assert.Equal("rb2510", grid("Goods").Rows[0].Cells[1].FormattedValue);
            Assert.Equal("虚拟账户", grid("Account").Rows[0].Cells[1].FormattedValue);
            Assert.Equal(20000000, view.ViewModel.TacticMonitorModel.AccountSummary.DynamicAmount);
            typeof(DataGridView).GetMethod("OnCellClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(grid("Account"), new object[] { new DataGridViewCellEventArgs(0, 0) });

            Assert.Equal(0, view.ViewModel.TacticMonitorModel.AccountSummary.DynamicAmount);
            form.Close();
        }
    }
}
