using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Rpt.Views;
using DevExpress.XtraTab;
using torsafen;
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

        // 保存工作区 with a unit listed whose file the save thread fails to write: the page stays changed, so
        // closing still asks to save it and the next save writes the units again.
        [Fact]
        public void FailedWorkspaceSaveLeavesThePageChanged()
        {
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadSysSettings();
            var vm = new PortfolioReportViewModel();
            vm.LoadData(new CombiRptLoadDataArgs());
            vm.CombiRptList.Add(new COutlineTreeUnitReportData());
            var saving = typeof(PortfolioReportViewModel).GetField("m_bSaving", BindingFlags.NonPublic | BindingFlags.Instance);

            vm.SaveWorkSpace(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()), new PortfolioReportSetting());
            while ((bool)saving.GetValue(vm)) Thread.Sleep(10);

            Assert.True(vm.WorkspaceIsChanged);
        }

        // 报告计算 while the summaries are half merged: the run is not taken as done, so the list
        // is not rebuilt nor the first unit opened before the calculation ends.
        [Fact]
        public void HalfMergedSummaryLeavesTheRunGoing()
        {
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadSysSettings();
            var vm = new PortfolioReportViewModel();
            var flags = BindingFlags.NonPublic | BindingFlags.Instance;
            var worker = (BackgroundWorker)typeof(PortfolioReportViewModel).GetField("m_CreateWorker", flags).GetValue(vm);
            var spi = (CNativeReportComboSpi)typeof(PortfolioReportViewModel).GetField("detailRptSpi", flags).GetValue(vm);
            var creating = typeof(PortfolioReportViewModel).GetField("m_reportCreating", flags);
            // The calculation goes on until the test lets it end.
            var calculating = new ManualResetEventSlim();
            var end = new ManualResetEventSlim();
            worker.DoWork += (s, e) => { calculating.Set(); end.Wait(); };
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            worker.RunWorkerAsync(true);
            calculating.Wait();
            creating.SetValue(vm, NativeEReportType.EReportType_ReportUnit);

            spi.onMergeSummaryProgress(0.5);
            Application.DoEvents();
            var state = creating.GetValue(vm);
            end.Set();
            // Mono posts the worker's end to the thread that first made a WinForms context, which
            // may be an earlier test's: the wait is bounded so that such a run does not hang.
            SpinWait.SpinUntil(() => { Application.DoEvents(); return !worker.IsBusy; }, 10000);

            Assert.Equal(NativeEReportType.EReportType_ReportUnit, state);
        }
    }
}
