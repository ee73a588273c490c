/*
 * Place-order view contract that adds a focus reset to the common view.
 */
namespace DalnoTia.Modules.Trader.Interface
{
    public interface IPlaceOrderView : IBasePlaceOrderCommonView, BriviVik.Common.Interface.IUserControl
    {
        void ResetFocus();
    }
}
