using System.Linq;
using BriviVik.Modules.Services.Futures;
using Xunit;
using ZenleTec.Modules.Insert;
using ZenleTec.Modules.Insert.Services;

namespace Tests.ZenleTecModulesInsert
{
    /// <summary>
    /// The keyboard wizard (026) over the engine stand-in's contracts.
    /// </summary>
    public class InsertGoodsRowsTests
    {
        [Fact]
        public void AContractTypedInFullGetsItsOpenChartAndQuoteBoardRows()
        {
            DataManager.Instance.Init(false);
            var service = new InsertGoodsService();
            service.InitData();
            var viewModel = new InsertGoodsViewModel(service);
            viewModel.Reset(false);
            viewModel.SearchGoods = "rb2510";
            Assert.Equal(new[] { "rb2510", "rb2510 (打开图表)", "rb2510 (所属板块)" }, viewModel.ShowSearchItems.Take(3).Select(i => i.Code).ToArray());
            // A search that matches no contract in full adds no such rows.
            viewModel.SearchGoods = "2";
            Assert.DoesNotContain(viewModel.ShowSearchItems, i => i.Code.EndsWith("(打开图表)"));
        }
    }
}
