using System;
using BriviVik.Modules.Model;
using BriviVik.Modules.Smart.Views.PlaceOrders;

namespace BriviVik.Modules.Smart.Views.Trade
{
    /// <summary>
    /// 股票普通下单：与融资买入同一表单，按普通交易面板下单
    /// </summary>
    public class StockNormalOrderUC : StockMarginBuyingOrderUC
    {
        public StockNormalOrderUC()
        {
            ControlModel.PlaceOrderPaneIndex = PlaceOrderPane.StockNormal;
        }

        public StockNormalOrderUC(StockOrderViewModel vm) : base(vm)
        {
            ControlModel.PlaceOrderPaneIndex = PlaceOrderPane.StockNormal;
        }

        public bool DisableSuperUI { get; set; }

        public Action<bool> ExpandNaviMenuAction;
    }
}
