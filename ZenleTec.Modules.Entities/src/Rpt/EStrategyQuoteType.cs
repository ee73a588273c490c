/*
 * Kinds of strategy quote item, numbered 0 to 3 by position.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Rpt
{
    public enum EStrategyQuoteType
    {
        QuoteDouble,
        QuoteString,
        QuotePlot,
        TableItem,
    }
}
