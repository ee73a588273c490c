using BriviVik.Modules.Entities;
using torsafen;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Sys;
using Xunit;

namespace Tests.ModulesEntities025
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
    }
}
