using System.Collections.Generic;
using System.Linq;
using BriviVik.Common;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using Xunit;

namespace Tests.BriviVikCommon
{
    public class BoardTreeTests
    {
        // The contract tree's 板块 tab lists rebar's board, and (所属板块) of rb2510 opens a board page with its contract.
        [Fact]
        public void RebarsBoardIsInTheTreeAndListsItsContract()
        {
            DataManager.Instance.Init(false);
            // The custom boards the tree lists after the system's, as the program loads them at start.
            BriviVik.Common.CustomQuote.CustomQuoteHelper.LoadCustomQuote(false);
            var tree = new ContractTreeViewModel();
            tree.InitTypeContractTreeData();
            Assert.Contains(tree.TypeContractList, n => n.StrSymbolName == "Rebar");

            var boards = new List<QuotesType>();
            QuotesTypeHelper.GetSystemQuotesTypeList(DataManager.Instance.DataCenter.ContractPropertyData.GetCodeID("rb2510.SHFE"), ref boards);
            Assert.Equal(new[] { "rb2510" }, QuotesTypeDatas.GetCodeIDsByQuotesType(boards.Single()).Select(c => c.code));
        }
    }
}
