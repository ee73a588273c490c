/*
 * Place-order wizard view contract that combines the order and shared place-order views and adds
 * hiding of every panel.
 */
using BriviVik.Common.Interface;
using BriviVik.Modules.Model;
using DalnoTia.Modules.Trader.Interface;

namespace BriviVik.Modules.Smart.Interface
{
    public interface IPlaceOrderWizard : IPlaceOrderView, IBasePlaceOrderCommonView, IUserControl
    {
        #region method
        void HideAllPanel();
        #endregion method
    }
}
