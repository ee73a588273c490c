using BriviVik.Modules.Common.View.Common;
using System;
using ZenleTec.Modules.Rpt.Views;

namespace BriviVik.Modules.TradeUnit.Views.ScreenGoodsSubItems
{
    /// <summary>
    /// 公式组过滤条件: 以 PlainViewModelPanel 编辑 LoadSetting 载入的条件.
    /// </summary>
    public class ScreenGoodsAddConditionUC : TradeUnitDialogUC
    {
        public ScreenGoodsAddConditionViewModel ControlModel { get; } = new ScreenGoodsAddConditionViewModel();

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            m_Grid.SelectedObject = ControlModel.ScreenTacticsCondition;
        }
    }
}
