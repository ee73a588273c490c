using System.Collections.Generic;
using torsafen;
using BriviVik.Modules.Model;
using BriviVik.Modules.Smart.ViewModels;

namespace BriviVik.Modules.Smart.Views.Trade
{
    /// <summary>
    /// 期货按账户调仓：按账户持仓面板发出调仓委托
    /// </summary>
    public class FutureAdjustPositionByAccUC : FutureAdjustPositionByCodeUC
    {
        public FutureAdjustPositionByAccUC() : this(null)
        {
        }

        public FutureAdjustPositionByAccUC(BaseFuturePlaceOrderViewModel vm) : base(vm, PlaceOrderPane.AccPosition)
        {
        }

        public void InitTradeAccounts(List<NativeTradeAccountID> tradeAccList)
        {
            ControlModel.SetTradeAccounts(tradeAccList);
        }

        public void SetFormSize()
        {
            ResetFormSize();
        }
    }
}
