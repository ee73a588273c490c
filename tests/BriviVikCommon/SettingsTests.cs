using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BriviVik.Common;
using BriviVik.Modules.Common.Model;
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

        // The custom quote field names are saved before anything in this run has read them (their cache
        // is empty, as at start): the names already in the file stay.
        [Fact]
        public void QuoteFieldNamesSavedBeforeFirstReadKeepTheStoredNames()
        {
            var file = QuoteFieldName.QuoteFieldNameFile;
            var cache = (ConcurrentDictionary<QuoteCustomField, QuoteFieldName>)typeof(QuoteFieldName).GetField("quoteFieldNameDic", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            try
            {
                Serializer.XmlSerializerToFile(new List<QuoteFieldName> { new QuoteFieldName { FieldID = QuoteCustomField.CustomField1, FieldName = "Basis" } }, file);
                cache.Clear();
                QuoteFieldName.SaveQuoteFieldNameList();
                cache.Clear();

                Assert.Equal("Basis", QuoteFieldName.GetFieldName(QuoteCustomField.CustomField1));
            }
            finally
            {
                File.Delete(file);
                cache.Clear();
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
