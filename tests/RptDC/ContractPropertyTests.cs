using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Microsoft.Practices.ServiceLocation;
using Xunit;
using ZenleTec.Modules.Entities.Sys;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Rpt.Views;
using ZenleTec.Modules.Sys.Services;
using ZenleTec.Services.Model.GoodsProperty;

namespace Tests.RptDC
{
    [Collection("ServiceLocator")]
    public class ContractPropertyTests
    {
        // 数据维护: selecting a contract in the tree fills 合约属性 with its properties (market.xml's rb2510).
        [Fact]
        public void SelectedContractFillsItsProperties()
        {
            var container = new CompositionContainer(new TypeCatalog(typeof(SysDataManagerService)));
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(container));
            using (var form = new Form())
            {
                var uc = new QuoteDataManagerUC();
                form.Controls.Add(uc);
                form.Show();
                var tree = (TreeList)uc.Controls.Find("tvExchanges", true).Single();
                TreeListNode node = null;
                Assert.True(SpinWait.SpinUntil(() =>
                {
                    Application.DoEvents();
                    node = tree.AllNodes().FirstOrDefault(n => ((tree.GetDataRecordByNode(n) as DataItem)?.Data as GoodsKey)?.Goods == "rb2510");
                    return node != null;
                }, 20000));
                tree.FocusedNode = node;
                Application.DoEvents();
                Assert.Equal("rb2510", uc.Controls.Find("tbGoodsCode", true).Single().Text);
                Assert.Equal("10", uc.Controls.Find("tbBigPointValue", true).Single().Text);
            }
        }
    }
}
