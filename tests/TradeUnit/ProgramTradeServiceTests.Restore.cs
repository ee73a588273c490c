using System;
using System.Threading;
using System.Windows.Forms;
using BriviVik.Modules.TradeUnit.Views;
using Xunit;

namespace Tests.TradeUnit
{
    public partial class ProgramTradeServiceTests
    {
        // A 策略交易 page closed while it restores its saved settings, the restore having read them and waiting for
        // the page's lock: the restore ends, and the page counts as restored.
        [Fact]
        public void TradeUnitPageClosedWhileRestoringEndsTheRestore()
        {
            StartProgramTradeService();
            BriviVik.Common.SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins = new BriviVik.Modules.Model.Settings.GeneralSettings();
            var view = new TradeUnitView();
            var page = view.ViewModel;
            var form = new Form();
            form.Controls.Add(view);
            form.Show();
            string saved = view.GetWorkspaceSetting("工作区1");
            view.LoadWorkspaceSetting(saved);
            Wait(() => view.IsRestoredFromConfig);

            lock (page)
            {
                page.WorkspaceIsChanged = true;
                view.LoadWorkspaceSetting(saved);
                Wait(() => !page.WorkspaceIsChanged);
                Thread.Sleep(500);
                view.Cleanup();
            }
            Wait(() => view.IsRestoredFromConfig);

            form.Close();
            Assert.True(view.IsRestoredFromConfig);
        }

        private static void Wait(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(50);
        }
    }
}
