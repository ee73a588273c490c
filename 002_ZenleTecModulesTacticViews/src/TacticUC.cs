using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;

namespace ZenleTec.Modules.Tactic.Views
{
    /// <summary>
    /// 公式管理 (ModuleItemConstant.TacticView) 的外壳: 左侧公式/函数管理, 其余为编辑区.
    /// 最简形式: 只承载 TacticManagerUC 与 TacticViewModel.
    /// </summary>
    public class TacticUC : UserControl
    {
        public TacticUC()
        {
            ViewModel = ServiceLocator.Current.GetInstance<TacticViewModel>();
            Controls.Add(new TacticManagerUC { Dock = DockStyle.Fill });
        }

        public TacticViewModel ViewModel { get; private set; }
    }
}
