using System.Collections.Generic;
using System.Linq;
using BelriVia.Core.View.Base;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Model;
using Xunit;

namespace Tests.BelriViaCore
{
    /// <summary>
    /// Which modules a user page keeps when it is read for this platform: DefaultPageBase asks
    /// PlatformLimitedModules for each module, then drops the page if a module is not supported.
    /// </summary>
    public class PageModuleFilterTests
    {
        class ProbePage : DefaultPageBase
        {
            public List<ModuleItem> Kept;

            protected override void ReadUserStrategyListOnPageEx(PageData pageData, List<ModuleItem> listHavePrivilegeItems, bool readstrategy, bool signedExport)
            {
                Kept = listHavePrivilegeItems;
            }
        }

        [Fact]
        public void UserPage_KeepsPlatformAllowedModules_UnlessOneIsUnsupported()
        {
            // A user page holding every module the module box offers on every platform.
            var modules = PlatformLimitedModules.GetCommonAllowedModules().Select(m => (ModuleItem)m.Clone()).ToList();
            var page = new ModuleItem { ModuleTitle = "过滤测试页", ModuleClass = "BelriVia.Core.View.Page.FormPage,BelriVia.Core", IsUserCustom = true };
            SignedWorkspaceCacheManager.Instance.Build(new Dictionary<string, string>(), new Dictionary<string, string>(),
                new Dictionary<string, SignedWorkSpaceSetting>
                {
                    { page.ModuleTitle, new SignedWorkSpaceSetting { Name = page.ModuleTitle, PageAttr = new PageDockAttr { PageTitle = page.ModuleTitle, ModuleItems = modules } } }
                });

            var probe = new ProbePage();
            var all = probe.ReadUserStrategyListOnPage(page, new Dictionary<string, string>(), false, false);
            Assert.False(all.IsPlatformTypeLimit);
            Assert.False(all.IsHavePlatformTypeLimitModule);
            Assert.False(all.IsHaveNoSupportModule);
            Assert.Equal(modules.Select(m => m.ModuleClass), probe.Kept.Select(m => m.ModuleClass));

            // The program supports all classes but the chart's: the page is flagged and keeps nothing.
            var supported = modules.Where(m => m.ModuleClass != ModuleItemConstant.SuperChart.ModuleClass)
                .Select(m => m.ModuleClass).Distinct().ToDictionary(c => c, c => c);
            probe.Kept = null;
            var partial = probe.ReadUserStrategyListOnPage(page, supported, false, false);
            Assert.True(partial.IsHaveNoSupportModule);
            Assert.Null(probe.Kept);
        }
    }
}
