using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Threading;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.KChart;
using BriviVik.Modules.KChart.Views;
using BriviVik.Modules.Model.Settings;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using Xunit;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;

namespace Tests.KChart
{
    [Collection("ServiceLocator")]
    public class KLinePeriodTests
    {
        // A layer the user put on the chart switches to 5 minutes (the 5分钟 button), then to another
        // contract (picked in the keyboard wizard), keeping its period.
        [Fact]
        public void TheUsersLayerChangesItsPeriodAndContract()
        {
            var view = KLineHistoryTests.OpenChart("rb2510");
            var viewModel = view.ViewModel;
            int layer = view.KLineChart.CurrentKLineGraph.LayerId;

            viewModel.ChangeTerm(NativeTimeType.M5);
            var range = viewModel.TradeModel.ReadTradeGoods(layer).GoodsSetting.DataRangeSetting.DataRange;
            Assert.Equal(5, range.NValue);

            var goods = viewModel.TradeModel.ReadTradeGoods(layer);
            var switched = new DataRangeSetting(goods.GoodsSetting.DataRangeSetting);
            switched.DataRange.GoodsKey = new ZenleTec.Services.Model.GoodsProperty.GoodsKey(new NativeCodeID { code = "m2509" });
            viewModel.SwitchInstrument(layer, switched, goods.GoodsSetting.KChartGoodsDataSetting, goods.GoodsSetting.TradeSetting, goods.GoodsSetting.DelegateSetting);
            Assert.Equal("m2509", viewModel.CurCodeID.code);
            viewModel.StartOrStop(false);
            view.Dispose();
        }

        // 1分钟 then 日线: the chart keeps only the day's bar (bars_m2509.csv holds one day of minutes).
        [Fact]
        public void ADayChartAfterOneMinuteHoldsOnlyTheDaysBars()
        {
            var view = KLineHistoryTests.OpenChart("m2509");
            var viewModel = view.ViewModel;
            var table = view.KLineChart.tradeChart.DataSource.Default;
            Assert.True(SpinWait.SpinUntil(() => { viewModel.Refresh(); return table.RowCount == 300; }, 10000));

            viewModel.ChangeTerm(NativeTimeType.D1);
            SpinWait.SpinUntil(() => { viewModel.Refresh(); return table.RowCount == 1; }, 5000);
            Assert.Equal(1, table.RowCount);
            viewModel.StartOrStop(false);
            view.Dispose();
        }

        // A period picked by its time type puts the layer on that period's term and length.
        [Theory]
        [InlineData(NativeTimeType.EnumTimeTypeSecond15, ETerm.Seconds, 15)]
        // The period menu's 10秒 and Tick entries.
        [InlineData(NativeTimeType.S10, ETerm.Seconds, 10)]
        [InlineData(NativeTimeType.T1, ETerm.Tick, 1)]
        public void APeriodPickedByTimeTypeSetsItsTermAndLength(NativeTimeType timeType, ETerm term, int length)
        {
            var view = KLineHistoryTests.OpenChart("rb2510");
            var viewModel = view.ViewModel;
            int layer = view.KLineChart.CurrentKLineGraph.LayerId;

            viewModel.ChangeTerm(timeType);
            var range = viewModel.TradeModel.ReadTradeGoods(layer).GoodsSetting.DataRangeSetting.DataRange;
            Assert.Equal(new object[] { term, length }, new object[] { range.Term, range.NValue });
            viewModel.StartOrStop(false);
            view.Dispose();
        }
    }
}
