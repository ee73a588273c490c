using BriviVik.Common;
using BriviVik.Modules.Smart.Views.Trade;

namespace BriviVik.Modules.Smart.Views.Common
{
    /// <summary>
    /// 风控下单：按风控面板（PlaceOrderPane.RiskControl）下单的按合约调仓表单
    /// </summary>
    public class RiskControlPlaceOrder : StockAdjustPositionByCodeUC
    {
        public RiskControlPlaceOrder()
        {
            ModuleItemInfo = ModuleItemConstant.RiskControlPlaceOrder;
        }
    }
}
