using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using Xunit;

namespace Tests.BriviVikCommon
{
    public class PriceFormatTests
    {
        // A contract's prices show and round to its tick's decimals: IF2507 (tick 0.2) one, rb2510 (tick 1) none.
        [Fact]
        public void PricesShowAndRoundToTheTicksDecimals()
        {
            DataManager.Instance.Init(false);
            var contracts = DataManager.Instance.DataCenter.ContractPropertyData;
            var ifProperty = contracts.GetContractPropertyEntity(contracts.GetCodeID("IF2507.CFFE").id);
            var rbProperty = contracts.GetContractPropertyEntity(contracts.GetCodeID("rb2510.SHFE").id);
            Assert.Equal("3882.2", CommonHelper.FormatNumberString(3882.2, ifProperty));
            Assert.Equal("3246", CommonHelper.FormatNumberString(3246.0, rbProperty));
            Assert.Equal(3882.2, TickDeepLevelEntity.GetRound(3882.24, ifProperty.NPriceExponent));
        }
    }
}
