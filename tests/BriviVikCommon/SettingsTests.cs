using System.Collections.Generic;
using System.IO;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Settings;
using torsafen;
using Xunit;

namespace Tests.BriviVikCommon
{
    public class SettingsTests
    {
        // The stock benchmark prices saved by the settings page are read back from their file
        // under ConfigPath and found again by exchange and code.
        [Fact]
        public void StockBenchmarkPriceIsReadBackFromSettingsFile()
        {
            try
            {
                SysGlobals.SaveStockBenchmarkPriceSettings(new List<CodeTypeBenchmarkPrice> { new CodeTypeBenchmarkPrice { Exch = NativeExchange.SSE, Code = "600000", BenchmarkPrice = 10.5 } });
                SysGlobals.LoadStockBenchmarkPriceSettings();

                var stock = new NativeCodeID("600000", NativeExchange.SSE, 0) { category = NativeCategory.CategoryStocks };
                Assert.Equal(10.5, SysGlobals.GetSettingBenchmarkPrice(new ContractPropertyEntity(stock)));
                Assert.StartsWith("ModulesServicesTests", SystemConfig.SysStockBenchmarkPriceFile);
            }
            finally
            {
                File.Delete(SystemConfig.SysStockBenchmarkPriceFile);
            }
        }

        // Layouts saved by older versions name classes that have moved; they open under the current name.
        [Fact]
        public void OldModuleClassIsRewrittenToCurrentName()
        {
            var item = new ModuleItem { ModuleClass = "BriviVik.View.Modules.DataList.AccountList,DalnoTia" };

            CommonHelper.CreateInstance(item);

            Assert.Equal("DalnoTia.Modules.Account.View.DataList.AccountList,DalnoTia.Modules.Account", item.ModuleClass);
        }
    }
}
