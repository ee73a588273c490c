using System.Linq;
using System.Windows.Forms;
using torsafen;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Services.Futures;

namespace DalnoTia.Modules.Quote.View.Group
{
    /// <summary>
    /// 指数报价页的组件：全部指数合约的报价列表
    /// </summary>
    public class IndexQuotesGroup : BaseUserControl
    {
        public QuotesUC QuotesUC { get; }

        public IndexQuotesGroup()
        {
            var codeIDs = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyList(NativeCategory.NC_Edb)
                .Select(x => x.CodeID).OrderBy(x => x.code).ToList();
            QuotesUC = new QuotesUC(codeIDs);
            Controls.Add(QuotesUC);
        }

        public override void OnFormKeyPress(KeyPressEventArgs e)
        {
            QuotesUC.OnFormKeyPress(e);
        }

        public override void Cleanup()
        {
            QuotesUC.Cleanup();
            base.Cleanup();
        }
    }
}
