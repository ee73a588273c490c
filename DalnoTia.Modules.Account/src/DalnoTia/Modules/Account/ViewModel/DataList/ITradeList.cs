/*
 * Defines the trading-side trade list view. It mirrors the order list contract but loads
 * TradeEntity items instead of orders.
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
    /// 成交列表(交易端)
    /// </summary>
    public interface ITradeList  : IDataList, IUserControl, IScrollDataRow
    {
        void ShowAccIdColumn();

        /// <summary>
        /// Has the same signature as the order list's RefreshUI and takes a count instead of trade
        /// data.
        /// </summary>
        void RefreshUI(int orderCount);

        /// <summary>
        /// 设置成交列表数据源
        /// </summary>
        void SetData(List<TradeEntity> listTrade);

        /// <summary>
        /// 设置选中账号
        /// </summary>
        void SetChoseTradeAccount(NativeTradeAccountID choseTradeAcc);

        /// <summary>
        /// 撤销所有分组的委托
        /// </summary>
        void CancelAllGroup();

        /// <summary>
        /// Targets a single group, whereas CancelAllGroup covers every group.
        /// </summary>
        void SelectGroup(GroupID groupID);
    }
}
