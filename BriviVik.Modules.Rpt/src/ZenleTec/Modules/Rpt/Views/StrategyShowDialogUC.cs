using System.Windows.Forms;

namespace ZenleTec.Modules.Rpt.Views
{
    public partial class StrategyShowDialogUC : System.Windows.Forms.UserControl
    {
    }
}
