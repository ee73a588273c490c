using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.Common.View.Common;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// 公式参数设置对话框: PlainViewModelPanel 编辑 TacticSettingViewModel (见 TradeUnitDialogUC), 只读时不可编辑.
    /// </summary>
    public class TacticSettingUC : TradeUnitDialogUC
    {
        public TacticSettingUC(bool multiMode, bool onlyRead, bool showPanSettings)
        {
            m_Grid.SelectedObject = ViewModel;
            m_Grid.Enabled = !onlyRead;
        }

        public TacticSettingViewModel ViewModel { get; } = ServiceLocator.Current.GetInstance<TacticSettingViewModel>();
    }
}
