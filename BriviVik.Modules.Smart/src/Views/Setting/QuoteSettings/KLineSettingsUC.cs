using BriviVik.Modules.KChart.Views;

namespace BriviVik.Modules.Smart.Views.Setting.QuoteSettings
{
    /// <summary>
    /// K线设置：编辑全局的K线页面设置（新开的K线图读取它），确定时保存
    /// </summary>
    public class KLineSettingsUC : KLinePageSettingUC
    {
        public KLineSettingsUC()
        {
            ViewModel.Init(KLinePageSettingViewModel.ReadGlobalPageSettingModel());
            ViewModel.Model.IsGlobal = true;
        }
    }
}
