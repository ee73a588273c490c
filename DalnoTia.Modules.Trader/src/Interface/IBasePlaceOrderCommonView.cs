/*
 * Contract for a place-order view that a view model drives. The view model pushes depth-of-market
 * ticks, account lists and summary updates into the view, asks the view to confirm an order and
 * gets back a nullable result, and reads back the trade accounts the user selected.
 */
using System.Collections.Generic;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using DalnoTia.Modules.Trader.Common;
using DalnoTia.Modules.Trader.ViewModel;

namespace DalnoTia.Modules.Trader.Interface
{
    public interface IBasePlaceOrderCommonView : IUserControl
    {
        void UpdateTickEntity(List<TickDeepLevelEntity> tickEntitys);

        void ShowAccPositionList(bool isShow);

        void ShowAccountUserDefMultiple();

        bool? ShowConfirmPlaceOrder(BasePlaceOrderCommon viewModel, PlaceOrderPane placeOrderPane);

        void HideConfirmPlaceOrder();

        void UpdateTotalSummary();

        void BindTradeAccounts(IList<TradeAccountEntity> tradeAccList);

        IList<TradeAccountEntity> GetSelectedTradeAccount(IList<TradeAccountEntity> tradeAccList);

        void UpdateTradeAccountData(TradeAccountEntity tradeAccountEntity, bool isRomove);
        void SetTradeAccounts(IEnumerable<TradeAccountEntity> tradeAccounts);

        void UpdateDisplayText();
    }
}
