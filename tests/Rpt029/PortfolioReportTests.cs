using BriviVik.Common;
using Xunit;
using ZenleTec.Modules.Rpt.Views;

namespace Tests.Rpt029
{
    public class PortfolioReportTests
    {
        // A page just opened has no detail report in computation: 添加数据, 计算报告 and 新建报告 may go on.
        [Fact]
        public void NewPageLetsItsItemsChange()
        {
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadSysSettings();
            Assert.True(new PortfolioReportViewModel().CheckCanChangeItem());
        }
    }
}
