using System.Linq;
using BriviVik.Common;
using BriviVik.Modules.Rpt.Views;
using DevExpress.XtraTab;
using Xunit;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Rpt.Views;

namespace Tests.Rpt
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

        // Exit with the page on 详细报告 and a unit listed: Mono has disposed the page (an MDI child) before the main form's
        // FormClosed runs its Cleanup, whose clearing of the units moves the detail grid's focus.
        [Fact]
        public void CleanupOfADisposedPageOnItsDetailTab()
        {
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadSysSettings();
            var page = new PortfolioReportUC();
            page.ControlModel.LoadData(new CombiRptLoadDataArgs());
            page.ControlModel.CombiRptList.Add(new COutlineTreeUnitReportData());
            page.Controls.OfType<XtraTabControl>().Single().SelectedIndex = 1;
            page.Dispose();

            page.Cleanup();
        }

        // The user hides 公式应用 before the rows are built: a unit's row still fills, each value in its own column.
        [Fact]
        public void RowOfAUnitFillsWithAColumnHidden()
        {
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadSysSettings();
            var page = new PortfolioReportUC();
            var tree = (DevExpress.XtraTreeList.TreeList)page.Controls.Find("tlSpace", true).Single();
            tree.Columns["strFormulas"].Visible = false;

            var row = new TreeListUIHelper(tree).ConvertToRowData(new COutlineTreeUnitReportData { nTradeCount = 7, dNetProfit = 1200 });
            var node = tree.AppendNode(row, null);

            Assert.Equal(7, node.GetValue("nTradeCount"));
            Assert.Equal(1200.0, node.GetValue("dNetProfit"));
        }
    }
}
