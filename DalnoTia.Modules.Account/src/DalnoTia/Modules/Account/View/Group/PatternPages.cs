using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Model;
using BriviVik.Modules.TradeUnit.Views;

namespace DalnoTia.Modules.Account.View.Group
{
    /// <summary>   模式运行页：模式运行组件铺满页面. </summary>
    public class PatternPages : BaseUserControl
    {
        private readonly PatternUnitModRunConstituteUC patternUC = new PatternUnitModRunConstituteUC { Dock = DockStyle.Fill };

        public PatternPages()
        {
            base.ModuleItemInfo = ModuleItemConstant.PatternPagesView.Clone() as ModuleItem;
            Controls.Add(patternUC);
        }

        public override void Cleanup()
        {
            patternUC.Cleanup();
            base.Cleanup();
        }
    }
}
