/*
 * Stock order view contract on the shared place-order view. Callers push changed capital and
 * position lists, with removals flagged, and trigger max-buy, button style and tick updates.
 */
using System.Collections.Generic;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using DalnoTia.Modules.Trader.Interface;

namespace BriviVik.Modules.Smart.Interface
{
    public interface IStockOrderView : IBasePlaceOrderCommonView, IUserControl
    {
        #region method

        void UpdateCapitalData(List<CapitalEntity> changedCEList);
        void RefreshPositionData(List<PositionSizeEntity> changedPSEList,bool isRemove);
        void SetMaxBuyNumber();
        void SetBuySellBtnStyle();
        void PerfromTick();
        #endregion method
    }
}
