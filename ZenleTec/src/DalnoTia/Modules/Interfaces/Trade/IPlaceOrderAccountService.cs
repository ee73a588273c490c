/*
 * Declares the order-placement account contract. Apart from Init and Close, trade accounts and
 * order positions are read through separate futures and stock methods, each taking a version
 * number and a refresh flag and returning a version-info result. Position reads also take the
 * trade account list, and one overload of each adds a NativeCodeID argument.
 */
namespace DalnoTia.Modules.Interfaces.Trade
{
    using System.Collections.Generic;
    using BriviVik.Modules.Entities;

    public interface IPlaceOrderAccountService
    {
        void Close();
        void Init();
        LoginedTradeAccountVersionInfo ReadTradeAccountListOnFuture(long version, bool performRefresh);
        LoginedTradeAccountVersionInfo ReadTradeAccountListOnStock(long version, bool performRefresh);
        PlaceOrderPositionVersionInfo ReadOrderPositionListOnFuture(long version, bool performRefresh, IList<TradeAccountEntity> tradeAccList);
        PlaceOrderPositionVersionInfo ReadOrderPositionListOnFuture(long version, bool performRefresh, IList<TradeAccountEntity> tradeAccList, torsafen.NativeCodeID codeId);
        PlaceOrderPositionVersionInfo ReadOrderPositionListOnStock(long version, bool performRefresh, IList<TradeAccountEntity> tradeAccList);
        PlaceOrderPositionVersionInfo ReadOrderPositionListOnStock(long version, bool performRefresh, IList<TradeAccountEntity> tradeAccList, torsafen.NativeCodeID codeId);
        void UpdateTradeAccountChecked(List<TradeAccountEntity> listTradeAccount);
        void UpdateTradeAccPositionEntity(IList<TradeAccPositionEntity> tradeAccPositionList);
    }
}
