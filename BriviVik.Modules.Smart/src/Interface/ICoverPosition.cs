/*
 * View contract for covering positions, built on the shared place-order view. Callers push account
 * and position changes, with an isRemove flag for removals, select a trade account and request
 * closing.
 */
using System.Collections.Generic;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using DalnoTia.Modules.Trader.Interface;

namespace BriviVik.Modules.Smart.Interface
{
    public interface ICoverPosition : IBasePlaceOrderCommonView, IUserControl
    {
        #region enent
        void CoverPositionClose();
        #endregion event

        #region method

        void RefreshTradeAccountData(TradeAccountEntity tradeAccount, bool isRemove);
        void RefreshPositionData(List<PositionSizeEntity> changedPSEList, bool isRemove);
        void SelectTradeAccount(TradeAccountEntity tradeAccount);
        #endregion method
    }
}
