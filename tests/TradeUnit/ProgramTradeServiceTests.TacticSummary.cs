using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BriviVik.Modules.TradeUnit.Views;
using torsafen;
using Xunit;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;

namespace Tests.TradeUnit
{
    public partial class ProgramTradeServiceTests
    {
        // The grouped report's query over a started unit of rb2510, whose profit the engine stand-in cannot give: the
        // query ends with its error, and 查询 can be pressed again.
        [Fact]
        public void TacticSummaryQueryThatFailsCanBeRunAgain()
        {
            var service = StartProgramTradeService();
            TradeUnitModel unit = service.CreateTradeUnit("汇总组", "汇总单元");
            Assert.True(service.AppendTradeGoods(unit, new GoodsKey(new NativeCodeID("rb2510", NativeExchange.SHFE, 1001))).Succcess);
            Assert.Equal(string.Empty, service.StartTradeUnit(unit));
            service.Refresh(false);

            var report = new TacticSummaryRptUserControlModel();
            report.InitQueryArg(service, service.TradeUnits.ToList());
            for (int i = 0; i < 200 && report.TradeMode.LoadStatusDesc != "已完成"; i++) { Application.DoEvents(); Thread.Sleep(50); }

            Assert.Equal("已完成", report.TradeMode.LoadStatusDesc);
            Assert.True(report.TradeMode.IsQueryEnable);
        }
    }
}
