using System.Collections.Generic;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;

namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    /// <summary>
    /// 资金账户列表(交易端)
    /// </summary>
    public interface IAccountList : IDataList, IUserControl, IScrollDataRow
    {
        void ChangeDisplayThousand(bool isDisplayThousand);

        void SetTradeAccounts(List<TradeAccountEntity> tradeAccounts);

        void FilterTradeAccounts(List<TradeAccountEntity> tradeAccounts);

        void HideContextMenu();

        List<TradeAccountInfo> GetSelectedTradeAccountInfoList();

        void ShowPositionList(TradeAccountInfo tradeAccountInfo);

        void ShowOrderList(TradeAccountInfo tradeAccountInfo);

        void ShowTradeList(TradeAccountInfo tradeAccountInfo);

        void ShowComprehensiveQuery(TradeAccountInfo tradeAccountInfo);

        void ShowBankFWindow(TradeAccountInfo tradeAccountInfo);

        void ShowMarginRate(TradeAccountInfo tradeAccountInfo);
    }
}
