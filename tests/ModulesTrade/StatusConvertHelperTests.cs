using torsafen;
using Xunit;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Trade.Services;

namespace Tests.ModulesTrade
{
    public class StatusConvertHelperTests
    {
        [Fact]
        public void CloseFlagsKeepTodayAndPlainCloseApart()
        {
            Assert.Equal(EEntryOrExit.ExitToday, StatusConvertHelper.TransNativeCloseFlag(NativeCloseFlag.COMBOFFSET_CLOSE_TODAY));
            Assert.Equal(EEntryOrExit.Exit, StatusConvertHelper.TransNativeCloseFlag(NativeCloseFlag.COMBOFFSET_CLOSE));
        }

        [Fact]
        public void UnknownOrderStatusReadsAsPending()
        {
            Assert.Equal(EOrderStatus.OrderStatus_NEW_REQUEST, StatusConvertHelper.TransNativeOrderStatus((NativeOrderStatus)99));
        }
    }
}
