/*
 * Extends the common order-placing view with one extra member for resetting input focus.
 */
using DalnoTia.Modules.Trader.Interface;
using torsafen.FutureBiz;

using BriviVik.Common.Interface;

namespace BriviVik.Modules.Smart.Interface
{
    public interface IPlaceOrderView : IBasePlaceOrderCommonView
    {
        void ResetFocus();
    }
}
