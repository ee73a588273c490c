using System;
using Xunit;
using ZenleTec.Services.Model.GoodsProperty;

namespace Tests.ZenleTecServices
{
    public class CategoryDealTimesTests
    {
        // Every hour a session touches is counted, every segment is kept, and a night session
        // holds the times after its start.
        [Fact]
        public void SessionsCountEveryHourAndNightTimesAreInside()
        {
            var times = new CCategoryDealTimes { DealTimes = "21:00-02:30;09:00-10:15;10:30-10:45;13:30-15:00" };

            Assert.Equal(4, times.TradeTimeRanges.Count);
            // 21, 22, 23, 0, 1, 2, 9, 10, 13 and 14.
            Assert.Equal(10, times.HourPerDay);
            Assert.True(times.TradeTimeRanges[0].IsIncludeTime(new DateTime(2024, 1, 2, 22, 15, 0)));
        }
    }
}
