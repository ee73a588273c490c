using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using Xunit;

namespace Tests.ModulesServices
{
    public class MarketDataDeepLevelDataTests
    {
        // 自定义字段 of the quote list: the index RBI shows the columns of its target rb2510 until the user sets one of
        // its own; setting it keeps rb2510's columns as they were.
        [Fact]
        public void SettingAnIndexColumnKeepsItsTargetsColumns()
        {
            DataManager.Instance.Init(false);
            var data = new MarketDataDeepLevelData();
            var contracts = DataManager.Instance.DataCenter.ContractPropertyData;
            long rebar = contracts.GetCodeID("rb2510.SHFE").id;
            long index = contracts.GetCodeID("RBI.TB指数").id;
            data.AddOrUpdateCodeCustomType(rebar, QuoteCustomField.CustomField1, "黑色");
            data.AddOrUpdateCodeCustomType(rebar, QuoteCustomField.CustomField2, "建材");
            Assert.Equal("黑色", data.GetCodeCustomType(index).CustomField1);

            data.AddOrUpdateCodeCustomType(index, QuoteCustomField.CustomField2, "指数");

            Assert.Equal("建材", data.GetCodeCustomType(rebar).CustomField2);
            Assert.Equal("黑色", data.GetCodeCustomType(index).CustomField1);
            Assert.Equal("指数", data.GetCodeCustomType(index).CustomField2);
        }
    }
}
