using System.Collections.Generic;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;

namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    /// <summary>
    /// Combined order and trade panel, updated incrementally. Each refresh call adds, changes or
    /// removes only the rows it is given, with isRemove choosing removal.
    /// </summary>
    public interface IOrderTradeList : IDataList, IUserControl, IScrollDataRow
    {
        /// <summary>
        /// Shows the trade account ID column.
        /// </summary>
        void ShowAccIdColumn();

        /// <summary>
        /// 刷新委托数据（增、删、改）
        /// </summary>
        /// <param name="oeList">委托信息</param>
        /// <param name="isRemove">true-删除；false-新增或修改</param>
        void RefreshOrderData(IEnumerable<OrderEntity> oeList, bool isRemove);

        /// <summary>
        /// 刷新成交数据（增、删、改）
        /// </summary>
        /// <param name="teList">成交信息</param>
        /// <param name="isRemove">true-删除；false-新增或修改</param>
        void RefreshTradeData(IEnumerable<TradeEntity> teList,bool isRemove);

        /// <summary>
        /// 委托单组合面板数据源修改后发送的通知
        /// </summary>
        void RaiseDataSourceChanged();

        /// <summary>
        /// 交易账号过滤后发送的通知
        /// </summary>
        void RaiseAccountFilterChanged(List<TradeAccountEntity> tradeAccountList);

        /// <summary>
        /// Shows the cancel-all-orders function, as the order list does.
        /// </summary>
        void ShowCancelAllOrder();

        /// <summary>
        /// 撤销所有分组的委托
        /// </summary>
        void CancelAllGroup();

        /// <summary>
        /// Sets the selected group.
        /// </summary>
        void SelectGroup(GroupID groupID);

        /// <summary>
        /// 定位到最后一行数据
        /// </summary>
        void LocateToLastData();
  }
}
