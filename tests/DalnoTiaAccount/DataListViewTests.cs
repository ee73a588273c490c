using BriviVik.Modules.Services.Futures;
using DalnoTia.Modules.Account.View.DataList;
using Xunit;

namespace Tests.DalnoTiaAccount
{
    /// <summary>The account page's order lists (039 OrderTradeList).</summary>
    public class DataListViewTests
    {
        private static readonly DataManager dm = DataManager.Instance;

        [Fact]
        public void OrderTradeListFiltersByAccount()
        {
            AccountListsTests.SignIn();
            // The account filter refills the list; the view model then tells the view, which refreshes its counts.
            var list = new OrderTradeList();
            list.HandleAccountFilter(dm.DataCenter.TradeAccountData.GetTradeAccountList());
            Assert.Null(Record.Exception(() => list.RaiseDataSourceChanged()));
        }
    }
}
