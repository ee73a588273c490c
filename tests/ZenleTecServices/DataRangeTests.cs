using Xunit;
using ZenleTec.Services.Model.GoodsProperty;

namespace Tests.ZenleTecServices
{
    public class DataRangeTests
    {
        // The K-line settings go to the engine as quote flags and are read back from them.
        [Fact]
        public void ChartSettingSurvivesNativeFlags()
        {
            var setting = new KChartGoodsDataSetting
            {
                eKChartDataRange = EKChartDataRange.Night,
                eFormerRights = EFormerRights.Back,
                EnableKCutTradeTime = true,
                KCutTradeTimeFlag = EKCutTradeTimeFlag.Distant,
                IsOnlyLocalData = true,
            };
            var range = new DataRange { GoodsKey = null };

            var native = range.ConverToNative(setting);
            var back = new KChartGoodsDataSetting(native.flag, setting.GetLayerFlag());

            Assert.Equal(EKChartDataRange.Night, back.eKChartDataRange);
            Assert.Equal(EFormerRights.Back, back.eFormerRights);
            Assert.True(back.EnableKCutTradeTime);
            Assert.Equal(EKCutTradeTimeFlag.Distant, back.KCutTradeTimeFlag);
            Assert.True(back.IsOnlyLocalData);
            Assert.Equal(ETerm.Minitus, new DataRange(native).Term);
        }

        [Fact]
        public void RangeDescShowsPeriodUnit()
        {
            var range = new DataRange { RangeType = torsafen.NativeDataRangeType.SPECIALCYCLE, RangeValue = 3, RangeUnit = (long)ERangeUnit.Week };

            Assert.Equal("3周", range.RangeDesc);
        }
    }
}
