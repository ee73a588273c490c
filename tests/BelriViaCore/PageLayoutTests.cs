using System.IO;
using BelriVia.Core.View.Page;
using BriviVik.Common;
using Xunit;

namespace Tests.BelriViaCore
{
    /// <summary>FormPage.RestoreWorkspaceLayout: the dock layout a page saved last time.</summary>
    public class PageLayoutTests
    {
        // A layout file that does not parse is logged and skipped, so the page still opens.
        [Fact]
        public void LayoutFileThatDoesNotParse_IsSkipped()
        {
            SysGlobals.LoadInitSysSettings();
            SysGlobals.LoadAndInitGeneralSettings();
            using (var page = new FormPage { Text = "布局测试页" })
            {
                var file = SystemConfig.GetCurrentPageLayoutFile(page.Text);
                File.WriteAllText(file, "not a layout file");
                try
                {
                    Assert.Null(Record.Exception(() => page.RestoreWorkspaceLayout()));
                }
                finally
                {
                    File.Delete(file);
                }
            }
        }
    }
}
