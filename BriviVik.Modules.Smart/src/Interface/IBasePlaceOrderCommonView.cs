/*
 * Declares the view side of order placing: the caller pushes tick depth, account lists and summary
 * updates into it, and reads back the selected accounts and the result of a confirmation.
 */
using System.Collections.Generic;

using torsafen.FutureBiz;

using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Smart.ViewModels;

namespace BriviVik.Modules.Smart.Interface
{
    public interface IBasePlaceOrderCommonView : IUserControl
    {
        void UpdateTickEntity(List<TickDeepLevelEntity> tickEntitys);

        void ShowAccPositionList(bool isShow);

        void ShowAccountUserDefMultiple();

        /// <summary>
        /// Returns a nullable bool, so a confirmation can come back true, false or null.
        /// </summary>
        bool? ShowConfirmPlaceOrder(BasePlaceOrderCommon viewModel, PlaceOrderPane placeOrderPane);

        void HideConfirmPlaceOrder();

        void UpdateTotalSummary();

        void BindTradeAccounts(IList<TradeAccountEntity> tradeAccList);

        IList<TradeAccountEntity> GetSelectedTradeAccount(IList<TradeAccountEntity> tradeAccList);

        void UpdateTradeAccountData(TradeAccountEntity tradeAccountEntity, bool isRomove);

        void SetTradeAccounts(IEnumerable<TradeAccountEntity> tradeAccounts);

        /// <summary>
        /// 限制资金模式与限制状态下更新显示数据
        /// </summary>
        void UpdateDisplayText();
    }
}
