/*
 * Declares a contract to run, remove and test QuoteMarkSymbolInfo items, close the service, and
 * report progress through StockRunProgress events.
 */
using System;
using ZenleTec.Services.Model.GoodsProperty;

namespace ZenleTec.Modules.Interfaces.TradeUnit
{
    public interface IMarkSymbolService
    {
        void Exec(QuoteMarkSymbolInfo quoteMarkSymbolInfo);

        void Remove(QuoteMarkSymbolInfo quoteMarkSymbolInfo);

        bool Exists(QuoteMarkSymbolInfo quoteMarkSymbolInfo);

        void Close();

        event EventHandler<QuoteMarkSymbolProgressEventArgs> StockRunProgress;
    }
}
