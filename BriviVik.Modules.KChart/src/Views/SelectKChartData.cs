using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// 选择图表加入组合报告时的一项：图表本身与是否选中
    /// </summary>
    public class SelectKChartData
    {
        public SelectKChartData(KChartGraphUserControl instance, bool selected)
        {
            Instance = instance;
            Selected = selected;
        }

        public KChartGraphUserControl Instance { get; }

        public bool Selected { get; set; }

        public UnitNameBaseModel UnitNameBaseModel => Instance.ViewModel.GetUnitName();
    }
}
