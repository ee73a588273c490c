using System.Collections.ObjectModel;
using BriviVik.Modules.Model;
using torsafen;
using Xunit;

namespace Tests.KChart
{
    public class KLineGangedTests
    {
        // 综合下单's K-line carries an MA: once the engine reports the strategy loaded (auto trading off),
        // the chart still takes the contract its page is ganged to.
        [Fact]
        public void ChartWithALoadedStrategyTakesTheGangedContract()
        {
            var view = KLineHistoryTests.OpenChart("rb2510");
            var viewModel = view.ViewModel;
            viewModel.WorkSpaceName = "综合下单";
            ((CNativeTradeSolutionObserver)viewModel.TradeSolutionService.Spi).OnAutoStrategyTradeStatus(new NativeAutoTradeStatus { loadStatus = NativeLoadStatus.LS_FLAG_NOT_AUTO_TRADE });
            viewModel.Refresh();

            viewModel.ReceiveGangedMsg(new GangedMsg(new ObservableCollection<GroupID>()) { GangedType = GangedType.CodeID, ContractCodeId = new NativeCodeID { code = "m2509" } });
            viewModel.Refresh();

            Assert.Equal("m2509", viewModel.CurCodeID.code);
            viewModel.StartOrStop(false);
            view.Dispose();
        }
    }
}
