using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using BriviVik.Modules.Entities;
using torsafen;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Sys;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.WorkSpace;
using Xunit;

namespace Tests.ZenleTecModulesEntities
{
    public class ModulesEntities025Tests
    {
        // A goods' exchange region shows its offset from UTC; the sign is printed in front.
        [Fact]
        public void RegionOffsetShowsHoursFromUtc()
        {
            Assert.Equal("08:00:00", CodeProperty.GetRegionLocalOffset(NativeTimeZone.TZ_AS_SHANGHAI));
            Assert.Equal("-06:00:00", CodeProperty.GetRegionLocalOffset(NativeTimeZone.TZ_NA_CHICAGO));
            Assert.Equal(string.Empty, CodeProperty.GetRegionLocalOffset(NativeTimeZone.TZ_UTC));
        }

        // A pattern's volume parameter is found by its name: any p...TradeVolume without a rule,
        // only the rule's own parameter name with one.
        [Fact]
        public void VolumeParameterFollowsTheSizingRule()
        {
            Assert.True(CPatternItem.IsDefaultVolumeParam(NativeTBLDataType.DataType_Numeric, "pTradeVolume"));
            Assert.False(CPatternItem.IsDefaultVolumeParam(NativeTBLDataType.DataType_Numeric, "pTradeCapitalRatio"));
            Assert.True(CPatternItem.IsDefaultVolumeParam(NativeTBLDataType.DataType_Numeric, "ptradecapitalratio", ETraderVolumeRule.FixedCapitalRatio));
            Assert.False(CPatternItem.IsDefaultVolumeParam(NativeTBLDataType.DataType_Numeric, "pTradeVolume", ETraderVolumeRule.FixedCapitalRatio));
        }

        // A trade setting restored from the engine takes its capital from it and keeps the
        // defaults for the rest, so a position can still open.
        [Fact]
        public void EngineTradeSettingKeepsDefaultVolume()
        {
            var setting = new CTacticTradeSetting(new NativeStrategyTradeSetting { dInitCapital = 500000 });
            Assert.Equal(500000, setting.IniMargin);
            Assert.Equal(1u, setting.Vol);
            Assert.Equal(200, setting.MaxPositionNum);
        }

        // A plot line saved with the formula's default colour loads back as such.
        [Fact]
        public void DefaultLineColourSurvivesSaveAndLoad()
        {
            var serializer = new XmlSerializer(typeof(CTacticsLineType));
            var writer = new StringWriter();
            serializer.Serialize(writer, new CTacticsLineType { Code = "MA1" });
            var line = (CTacticsLineType)serializer.Deserialize(new StringReader(writer.ToString()));
            Assert.Equal(ETacShowType.ShowType_Default, line.ShowType);
        }

        // A goods' interest rate handed to the engine and read back keeps its whole percent.
        [Fact]
        public void InterestRateSurvivesTheEngineRoundTrip()
        {
            var native = new NativeInstrumentTradeSetting();
            new GoodsTradeSetting { CurrentPercent = 29 }.CopyToNative(native);
            var setting = new GoodsTradeSetting();
            setting.CopyFrom(native);
            Assert.Equal(29, setting.CurrentPercent);
        }

        // A changed cell (row, column, data) is kept by the read tape, to be drawn once; one without a column is not.
        [Fact]
        public void ChangedCellIsKept()
        {
            var cell = new NativeTBPlotItem { nType = NativeTBPlotItemType.PlotType_ToolBar, item = new List<NativeTBPlotData> {
                new NativeTBPlotData { name = "change-row", content = "r1" }, new NativeTBPlotData { name = "change-col", content = "c1" },
                new NativeTBPlotData { name = "change-data", content = 1.5 } } };
            var items = new Dictionary<string, List<NativeTBPlotItem>> { { "s", new List<NativeTBPlotItem> { cell } } };
            Assert.True(new QuantReadTapeRefreshData().TryAddChangeCell(new CStrategyQuoteData(EStrategyQuoteType.QuotePlot, items)));
            cell.item[1].name = "change-tip";
            Assert.False(new QuantReadTapeRefreshData().TryAddChangeCell(new CStrategyQuoteData(EStrategyQuoteType.QuotePlot, items)));
        }

        // A tip text that no longer holds the key turns the highlight off.
        [Fact]
        public void CallTipWithoutKeyIsDisabled()
        {
            var tip = new ZenleTec.Modules.Entities.StrategyCreator.CCallTipInfo();
            tip.SetInfo("len", "str len:1,2");
            Assert.True(tip.Enable);
            tip.SetInfo("len", "no highlight");
            Assert.False(tip.Enable);
        }

        // A refresh range of the last 300 bars, or of 30 days, reaches the engine as configured.
        [Fact]
        public void ConfiguredRefreshRangeReachesTheEngine()
        {
            var bars = new RefreshRange { RefreshType = NativeRefreshType.eLatestBars, RefreshBarSamples = 300 }.ConvertToNativeRefreshRange();
            Assert.Equal(NativeRefreshType.eLatestBars, bars.refresh_type);
            Assert.Equal(300, bars.value);
            Assert.Equal(30, new RefreshRange { RefreshDays = 30 }.ConvertToNativeRefreshRange().value);
        }

        // Saving a work room over a folder that holds a file tells the caller it was not saved, and keeps the file.
        [Fact]
        public void WorkRoomSaveOverAFolderWithFilesFails()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "a.txt"), "a");
            Assert.ThrowsAny<IOException>(() => CWorkRoom.Serializer(new CWorkRoom { Name = "r" }, dir));
            Assert.True(File.Exists(Path.Combine(dir, "a.txt")));
            Directory.Delete(dir, true);
        }

        // A category entry edited in the settings page's copy of the program trade settings leaves the original as it was.
        [Fact]
        public void CategoryEditInACopyLeavesTheOriginal()
        {
            var src = new ProgramTradeSysSetting();
            src.CategorySysSetting.CategoryTradeSettings.Add(new CategoryTradeSetting());
            src.CategorySysSetting.CategoryTradeSettings[0].DefaultDelegateSetting.OrderPriceType = EOrderPriceType.ORDER_PRICE_LATEST;
            var copy = new ProgramTradeSysSetting(src).CategorySysSetting.CategoryTradeSettings[0];
            copy.DefaultTradeSetting.LongMargin = 20;
            copy.DefaultDelegateSetting.MarketStep = 5;
            Assert.Equal(10, src.CategorySysSetting.CategoryTradeSettings[0].DefaultTradeSetting.LongMargin);
            Assert.Equal(10, src.CategorySysSetting.CategoryTradeSettings[0].DefaultDelegateSetting.MarketStep);
            Assert.Equal(EOrderPriceType.ORDER_PRICE_LATEST, copy.DefaultDelegateSetting.OrderPriceType);
        }

        // A category's margin for the engine keeps its own short side.
        [Fact]
        public void CategoryMarginKeepsItsShortSide()
        {
            var setting = new CategoryTradeSysSetting();
            setting.DefaultTradeSetting.ShortMargin = 20;
            var margin = setting.ReadCategoryNativeMargin(new NativeCategoryID());
            Assert.Equal(0.1, margin.longMargin, 6);
            Assert.Equal(0.2, margin.shortMargin, 6);
        }

        // Adding a contract from the one shown also clears the code and id that will be saved.
        [Fact]
        public void ResetCodesClearsTheSavedCode()
        {
            var goods = new CodeProperty { GoodsCode = "rb2405" };
            goods.NativeCodeProperty.codeId.id = 7;
            goods.ResetCodes();
            Assert.Equal(string.Empty, goods.NativeCodeProperty.codeId.code);
            Assert.Equal(0, goods.NativeCodeProperty.codeId.id);
        }
    }
}
