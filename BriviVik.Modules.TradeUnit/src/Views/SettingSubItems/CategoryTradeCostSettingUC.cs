using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.TradeUnit.ViewModels.SettingSubItemsModels;

namespace BriviVik.Modules.TradeUnit.Views.SettingSubItems
{
    /// <summary>
    /// 品种交易成本设置.
    /// </summary>
    public class CategoryTradeCostSettingUC : TradeUnitDialogUC
    {
        public CategoryTradeCostSettingUC() { m_Grid.SelectedObject = ViewModel; }
        public CategoryTradeCostSettingViewModel ViewModel { get; } = new CategoryTradeCostSettingViewModel();
    }
}
