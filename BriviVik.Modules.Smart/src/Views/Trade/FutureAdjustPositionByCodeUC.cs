using BriviVik.Modules.Model;
using BriviVik.Modules.Smart.ViewModels;

namespace BriviVik.Modules.Smart.Views.Trade
{
    /// <summary>
    /// 期货按代码调仓：普通下单表单，按调仓面板计算并发出调仓委托
    /// </summary>
    public class FutureAdjustPositionByCodeUC : FutureNormalOrderUC
    {
        public FutureAdjustPositionByCodeUC() : this(null)
        {
        }

        public FutureAdjustPositionByCodeUC(BaseFuturePlaceOrderViewModel vm) : this(vm, PlaceOrderPane.AdjustPosition)
        {
        }

        protected FutureAdjustPositionByCodeUC(BaseFuturePlaceOrderViewModel vm, PlaceOrderPane placeOrderPane) : base(vm, placeOrderPane)
        {
            btnSell.Visible = false;
            btnBuy.Text = "调仓";
        }

        protected override void OnBuyClick()
        {
            ControlModel?.AdjustPlaceOrderCmd.Execute(null);
        }
    }
}
