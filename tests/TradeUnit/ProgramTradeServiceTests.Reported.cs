using System;
using System.IO;
using System.Linq;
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
        // 策略交易's 导出单元资金 of a running unit while its capital file is open in another program (held without
        // sharing): the capital file cannot be written, and the client's log says so.
        [Fact]
        public void CapitalExportThatCannotWriteAFileLogsIt()
        {
            StartProgramTradeService();
            BriviVik.Common.SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins = new BriviVik.Modules.Model.Settings.GeneralSettings();
            var page = new TradeUnitView().ViewModel;
            var service = ZenleTec.Modules.Services.ProgramServiceManager.Instance.ProgramTradeServiceDic[page.ProgramTradeServiceID];
            TradeUnitModel unit = service.CreateTradeUnit("资金组", "资金单元");
            Assert.True(service.AppendTradeGoods(unit, new GoodsKey(new NativeCodeID("rb2510", NativeExchange.SHFE, 1001))).Succcess);
            Assert.Equal(string.Empty, service.StartTradeUnit(unit));
            service.Refresh(false);
            page.SelectedTradeUnits.Add(service.TradeUnits.Single(c => c.DataObject == unit));
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "资金导出")).FullName;
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", DateTime.Now.ToString("yyyyMMdd") + ".log");
            Func<int> logged = () => File.Exists(log) ? File.ReadAllLines(log).Count(l => l.Contains("导出策略单元资金出错")) : 0;
            int before = logged();

            using (new FileStream(Path.Combine(dir, "资金_资金数据.csv"), FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                AnswerSave(Path.Combine(dir, "资金.csv"), () => page.ExportCapitalCommand.Execute(null));

            Assert.Equal(before + 1, logged());
        }

        // Once the save dialog shows, path is typed as its file name and Save is clicked.
        private static void AnswerSave(string path, Action open)
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                Button save = dialog == null ? null : Descendants(dialog).OfType<Button>().FirstOrDefault(b => b.Text == "Save");
                if (save == null) return;
                timer.Stop();
                Descendants(dialog).OfType<ComboBox>().Last(c => c.GetType() == typeof(ComboBox)).Text = path;
                save.PerformClick();
            };
            timer.Start();
            try { open(); }
            finally { timer.Dispose(); }
        }
    }
}
