/*
 * Defines the contract for the trading-side order list view. It combines the shared data-list,
 * user-control and scrolling-row interfaces with members for orders. A caller loads orders with
 * SetData, narrows them by account or group, and can ask for orders in every group to be
 * cancelled.
 */
using System.Collections.Generic;
using DevExpress.Mvvm;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Model;
using torsafen;
using BriviVik.Modules.Entities;

namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    /// <summary>
    /// 委托列表(交易端)
    /// </summary>
    public interface IOrderList : IDataList, IUserControl,IScrollDataRow
    {
        /// <summary>
        /// Asks the view to display the account ID column.
        /// </summary>
        void ShowAccIdColumn();

        /// <summary>
        /// Takes only an order count, not the orders themselves.
        /// </summary>
        void RefreshUI(int orderCount);

        /// <summary>
        /// 显示【全部撤单】功能
        /// </summary>
        void ShowCancelAllOrder();

        /// <summary>
        /// 设置委托列表数据源
        /// </summary>
        void SetData(List<torsafen.FutureBiz.Order> listOrder);

        /// <summary>
        /// 设置选中账号
        /// </summary>
        void SetChoseTradeAccount(NativeTradeAccountID choseTradeAcc);

        /// <summary>
        /// 撤销所有分组的委托
        /// </summary>
        void CancelAllGroup();

        /// <summary>
        /// 设置选中的分组
        /// </summary>
        void SelectGroup(GroupID groupID);
    }
}
