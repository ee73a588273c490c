using System.Windows.Forms;
using BelriVia.Core.View.Page;
using BriviVik.Common;
using BriviVik.Modules.Common.Forms;
using Xunit;

namespace Tests.Workspace
{
    [Collection("ServiceLocator")]
    public class DocumentCaptionTests
    {
        // A component docked in a page shows the title it sets (SetOwnerTitle, as the K-line names its contract after a
        // ganged change) on its tab.
        [Fact]
        public void TitleSetByAComponentShowsOnItsTab()
        {
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadAndInitGeneralSettings();
            using (var page = new FormPage { Text = "页签标题测试" })
            {
                var pane = page.AddModulePane(ModuleItemConstant.DealReport);
                page.Show();
                Application.DoEvents();
                pane.SetOwnerTitle(false, "1 m2509 1日线", null, null);
                Assert.Equal("1 m2509 1日线", pane.Parent.Parent.Text);
                page.Close();
            }
        }
    }
}
