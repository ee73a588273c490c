using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BriviVik.Modules.TradeUnit.Views;
using Xunit;
using ZenleTec.Modules.Entities.TradeUnit;

namespace Tests.TradeUnit
{
    public partial class ProgramTradeServiceTests
    {
        // The grouped report's query over a started unit of rb2510, whose profit the engine stand-in cannot give: the
        // query ends with its error, and 查询 can be pressed again.
        [Fact]
        public void TacticSummaryQueryThatFailsCanBeRunAgain()
        {
            var started = StartRunningUnit().Single();

            var report = new TacticSummaryRptUserControlModel();
            report.InitQueryArg(started.Item2, new List<TradeTreeUnitModel> { started.Item1 });
            for (int i = 0; i < 200 && report.TradeMode.LoadStatusDesc != "已完成"; i++) { Application.DoEvents(); Thread.Sleep(50); }

            Assert.Equal("已完成", report.TradeMode.LoadStatusDesc);
            Assert.True(report.TradeMode.IsQueryEnable);
        }
    }
}
