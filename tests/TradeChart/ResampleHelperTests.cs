using System.Collections.Generic;
using SELREREX.TradeChart.Common;
using Xunit;

namespace Tests.TradeChart
{
    public class ResampleHelperTests
    {
        [Fact]
        public void ReducePointsMaxMin_GroupsVisibleBarsByAbsoluteIndex()
        {
            // Records 2..7 (bars 1..6) over 2 pixels: groups of 3 start at bar 3, so bars 3-5 form
            // one group and bar 6 the last one; bar n holds the value 10 * n.
            var values = new List<double?> { 10, 20, 30, 40, 50, 60 };
            var result = ResampleHelper.ReducePointsMaxMin(2, 7, values, 2);

            Assert.Equal(2, result.ExtraInfoList.Count);
            Assert.Equal(30, result.ExtraInfoList[0].MinValue);
            Assert.Equal(50, result.ExtraInfoList[0].MaxValue);
            Assert.Equal(6, result.ExtraInfoList[1].Index);
            Assert.Equal(60, result.ExtraInfoList[1].MaxValue);
        }
    }
}
