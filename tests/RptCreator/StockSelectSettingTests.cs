using System.Collections.Generic;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Rpt.Views;
using Xunit;

namespace Tests.RptCreator
{
    public class StockSelectSettingTests
    {
        [Fact]
        public void GroupAdd_FirstTypeGoesToGroup_OthersBecomeQuotes_BarCountRangeStored()
        {
            var group = new StockSelectGroupSetting { GroupName = "G" };
            var vm = new StockSelectSettingViewModel(new DataRangeSettingViewModel());
            vm.Reset(group, false);
            QuotesType a = new QuotesType(), b = new QuotesType();
            vm.SetQuoteTypes(new List<QuotesType> { a, b });
            vm.GroupName = "新组";
            vm.DataRangeSettingViewModel.DataRangeSetting.RangeType = torsafen.NativeDataRangeType.SAMPLESIZE;
            vm.DataRangeSettingViewModel.DataRangeSetting.SampleValue = 300;

            vm.Apply2Model();

            Assert.Equal("新组", group.GroupName);
            Assert.Same(a, group.QuotesType);
            Assert.Single(group.Quotes);
            Assert.Same(b, group.Quotes[0].QuotesType);
            Assert.Equal(2, group.Quotes[0].QuoteSeq);
            Assert.Equal(300, group.Quotes[0].BarVolume);
            Assert.Equal(string.Empty, group.BeginDate);
        }
    }
}
