using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BriviVik.Modules.TradeUnit.Services;
using BriviVik.Modules.TradeUnit.Views;
using Microsoft.Practices.ServiceLocation;
using Xunit;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;

namespace Tests.TradeUnit
{
    public partial class ProgramTradeServiceTests
    {
        // 模式单元's batch export of two units under the group 导出组 into a folder that cannot be made (its parent
        // is a file, the test library): the save fails, and both units keep their own group.
        [Fact]
        public void PatternBatchExportThatFailsLeavesTheUnitsGroups()
        {
            var page = StartPatternTradePage();
            var service = ServiceLocator.Current.GetInstance<IPatternTradeService>();
            PatternUnitModel first = service.CreateTradeUnit("原组", "单元1"), second = service.CreateTradeUnit("原组", "单元2");
            foreach (var unit in new[] { first, second }) page.SelectedTradeUnits.Add(page.TradeUnits.Single(c => c.DataObject == unit));
            string folder = Path.Combine(typeof(ProgramTradeServiceTests).Assembly.Location, "导出");

            Answer<ExportRenameUC>("确定", uc => { uc.ViewModel.PathStr = folder; uc.ViewModel.EnableFix = true; uc.ViewModel.FixStr = "导出组"; },
                () => page.ExportTradeUnitCommand.Execute(null));

            Assert.Equal(new[] { "原组", "原组" }, new[] { first.GroupName, second.GroupName });
        }

        // 模式单元's 分组重命名 on a selected unit while no unit row has the focus (the focused one was just
        // deleted) opens the rename dialog.
        [Fact]
        public void PatternGroupRenameWithoutAFocusedUnitOpensTheDialog()
        {
            var page = StartPatternTradePage();
            PatternUnitModel unit = ServiceLocator.Current.GetInstance<IPatternTradeService>().CreateTradeUnit("原组", "单元1");
            page.SelectedTradeUnits.Add(page.TradeUnits.Single(c => c.DataObject == unit));

            bool shown = false;
            Answer<BriviVik.Modules.Common.View.Common.UnitsRenameFixUC>("取消", uc => shown = true, () => page.GroupRenameCommand.Execute(null));

            Assert.True(shown);
        }

        // 策略单元's batch export of two units under the group 导出组 into a folder that cannot be made: both units
        // keep their own group.
        [Fact]
        public void ProgramBatchExportThatFailsLeavesTheUnitsGroups()
        {
            StartProgramTradeService();
            BriviVik.Common.SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins = new BriviVik.Modules.Model.Settings.GeneralSettings();
            var page = new TradeUnitView().ViewModel;
            var service = ZenleTec.Modules.Services.ProgramServiceManager.Instance.ProgramTradeServiceDic[page.ProgramTradeServiceID];
            TradeUnitModel first = service.CreateTradeUnit("原组", "单元1"), second = service.CreateTradeUnit("原组", "单元2");
            foreach (var unit in new[] { first, second }) page.SelectedTradeUnits.Add(service.TradeUnits.Single(c => c.DataObject == unit));
            string folder = Path.Combine(typeof(ProgramTradeServiceTests).Assembly.Location, "导出");

            Answer<ExportRenameUC>("确定", uc => { uc.ViewModel.PathStr = folder; uc.ViewModel.EnableFix = true; uc.ViewModel.FixStr = "导出组"; },
                () => page.ExportTradeUnitCommand.Execute(null));

            Assert.Equal(new[] { "原组", "原组" }, new[] { first.GroupName, second.GroupName });
        }

        // 模式单元's 克隆 and 策略单元's 分组重命名 and 克隆, on a selected unit while no unit row has the focus, open
        // their dialogs.
        [Fact]
        public void CloneAndStrategyGroupRenameWithoutAFocusedUnitOpenTheirDialogs()
        {
            var pattern = StartPatternTradePage();
            PatternUnitModel patternUnit = ServiceLocator.Current.GetInstance<IPatternTradeService>().CreateTradeUnit("原组", "单元1");
            pattern.SelectedTradeUnits.Add(pattern.TradeUnits.Single(c => c.DataObject == patternUnit));
            var page = new TradeUnitView().ViewModel;
            var service = ZenleTec.Modules.Services.ProgramServiceManager.Instance.ProgramTradeServiceDic[page.ProgramTradeServiceID];
            TradeUnitModel unit = service.CreateTradeUnit("原组", "单元1");
            page.SelectedTradeUnits.Add(service.TradeUnits.Single(c => c.DataObject == unit));

            int shown = 0;
            Answer<CloneRenameUC>("取消", uc => shown++, () => pattern.CloneTradeUnitCommand.Execute(null));
            Answer<BriviVik.Modules.Common.View.Common.UnitsRenameFixUC>("取消", uc => shown++, () => page.GroupRenameCommand.Execute(null));
            Answer<CloneRenameUC>("取消", uc => shown++, () => page.CloneTradeUnitCommand.Execute(null));

            Assert.Equal(3, shown);
        }

        // Two 模式运行 pages and a 模式交易 page open, and one 模式运行 page and the 模式交易 page closed; then a
        // pattern unit sends an order for confirmation: one 自动交易下单确认 window shows, for the page still open.
        [Fact]
        public void ClosedPatternRunPageShowsNoOrderConfirm()
        {
            StartProgramTradeService();
            BriviVik.Common.SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins = new BriviVik.Modules.Model.Settings.GeneralSettings();
            var service = (PatternTradeService)ServiceLocator.Current.GetInstance<IPatternTradeService>();
            PatternUnitModel unit = service.CreateTradeUnit("确认组", "单元1");
            Form closed = new Form(), open = new Form();
            closed.Controls.Add(new PatternUnitModRunConstituteUC());
            closed.Controls.Add(new PatternUnitView());
            open.Controls.Add(new PatternUnitModRunConstituteUC());
            closed.Show();
            open.Show();
            closed.Close();
            Func<Form[]> confirms = () => Application.OpenForms.Cast<Form>().Where(f => f.Text == "自动交易下单确认").ToArray();
            int before = confirms().Length;

            var spi = (torsafen.CNativeTradeUnitSetSpi)typeof(PatternTradeService).GetField("m_Spi", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(service);
            spi.OnOrder(unit.ID, new torsafen.NativeOrderReq { InvestorAccountID = new torsafen.NativeInvestorAccountID(), CodeID = new torsafen.NativeCodeID("rb2510", torsafen.NativeExchange.SHFE, 1001), SrourceID = new torsafen.NativeSourceID() }, new torsafen.NativeAutoTradeAlgoSettingInfo());
            service.Refresh(false);

            Form[] shown = confirms();
            foreach (Form f in shown) f.Close();
            open.Close();
            Assert.Equal(before + 1, shown.Length);
        }

        private static PatternTradeViewModel StartPatternTradePage()
        {
            StartProgramTradeService();
            BriviVik.Common.SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins = new BriviVik.Modules.Model.Settings.GeneralSettings();
            return ServiceLocator.Current.GetInstance<PatternTradeViewModel>();
        }

        // Once the modal dialog holding a T shows, fill runs on it and the button named answer is clicked; any
        // other dialog (a message) is closed.
        private static void Answer<T>(string answer, Action<T> fill, Action open) where T : Control
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (dialog == null) return;
                T uc = Descendants(dialog).OfType<T>().FirstOrDefault();
                if (uc == null) { dialog.Close(); return; }
                fill(uc);
                Descendants(uc).OfType<Button>().First(b => b.Text == answer).PerformClick();
            };
            timer.Start();
            try { open(); }
            finally { timer.Dispose(); }
        }
    }
}
