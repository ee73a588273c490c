using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Services.Futures;
using torsafen;
using torsafen.FutureBiz;
using Xunit;

namespace Tests.Mvvm
{
    public class BlackAndWhiteViewModelTests
    {
        // 黑白名单: a row edited as the view edits it is saved to the trade center, read back by a new view model,
        // and a manual buy to open of a contract not on the white list is then refused.
        [Fact]
        public void SavedListsAreReadBackAndRefuseAForbiddenOrder()
        {
            var center = DataManager.Instance.TradeCenterClr;
            center.GetAccountList(out List<TradeUser> accounts);
            Assert.True(center.Login(new List<TradeUserLogin> { new TradeUserLogin { accountIndex = accounts.Single().accountIndex, psw = "880001" } }).Succcess);
            var order = new PlaceOrder { quantity = 1, detail = new PlaceOrderData { codeId = new NativeCodeID("m2509", NativeExchange.DCE, 1002), direct = Direct.Buy, psType = PositionType.Open } };
            var vm = new BlackAndWhiteViewModel();
            var row = vm.TradeBlackAndWhiteNameList.Single();
            try
            {
                row.BlackDirectionList.Add(NativeDirectionType.Buy);
                row.BlackEventSrcList.Add(NativeEventSourceId.ESID_MANUAL_ORDER);
                row.WhiteNameDisplay = "rb2510,IF2507";
                row.IsModified = true;
                vm.SetTradeForbid();

                var read = new BlackAndWhiteViewModel().TradeBlackAndWhiteNameList.Single();
                Assert.Equal(new[] { "rb2510", "IF2507" }, read.WhiteNameList);
                Assert.Equal("手工设置", read.ForbidSource);
                CallResult result = default(CallResult);
                Assert.True(SpinWait.SpinUntil(() => (result = center.ReqPlaceOrder(order)).errCode != (int)NativeErrCode.EN_NOT_CONNECT, 20000));
                Assert.Equal((int)NativeErrCode.EN_FORBIDDEN, result.errCode);
            }
            finally
            {
                // Other tests order on this account: its lists are emptied again.
                center.SetTradeForbid(new List<NativeTradeForbidList> { new NativeTradeForbidList { tid = row.TradeAccountID, blackDirections = new List<NativeDirectionType>(), blackEventIds = new List<NativeEventSourceId>(), whiteNames = new List<string>() } });
            }
        }
    }
}
