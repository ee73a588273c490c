/*
 * Defines a closed set of report record kinds, each pairing a display label with a trading-data
 * request flag, plus per-source subsets. The private constructor means only these static instances
 * exist, so Parse maps a flag back to one of them.
 */
using System.Collections.Generic;
using System.Linq;
using torsafen;

// ReSharper disable InconsistentNaming
// ReSharper disable PossibleMultipleEnumeration

namespace ZenleTec.Modules.Rpt.Views {
    public sealed class RecordType {
        RecordType(string display, NativeTradingDataReqFlag value) {
            Display = display;
            Value = value;
        }

        public string Display { get; }
        public NativeTradingDataReqFlag Value { get; }

        /// <summary>
        /// The flag must match exactly: a single bit finds that kind, while only the full four-flag
        /// combination finds Misc. An unmatched value makes First throw InvalidOperationException.
        /// </summary>
        public static RecordType Parse(NativeTradingDataReqFlag flag)
            => All.First(x => x.Value == flag);

        public static readonly RecordType Trade = new RecordType("成交记录", NativeTradingDataReqFlag.TDR_Fill);
        public static readonly RecordType Capital = new RecordType("账户权益", NativeTradingDataReqFlag.TDR_Capital);
        public static readonly RecordType Position = new RecordType("商品持仓", NativeTradingDataReqFlag.TDR_Pos);
        public static readonly RecordType Order = new RecordType("委托记录", NativeTradingDataReqFlag.TDR_Order);
        public static readonly RecordType Misc = new RecordType("4个", NativeTradingDataReqFlag.TDR_Capital | NativeTradingDataReqFlag.TDR_Pos | NativeTradingDataReqFlag.TDR_Order | NativeTradingDataReqFlag.TDR_Fill);

        /// <summary>
        /// Only the Local subset includes Order, and Misc appears in none of the per-source
        /// subsets.
        /// </summary>
        public static readonly IEnumerable< RecordType > AllOfImport = new[] {Trade, Capital, Position};
        public static readonly IEnumerable< RecordType > AllOfLocal = new[] {Trade, Capital, Position, Order};
        public static readonly IEnumerable< RecordType > AllOfStock = new[] {Trade, Capital, Position};
        public static readonly IEnumerable< RecordType > AllOfSimulator = new[] {Trade, Capital, Position};
        public static readonly IEnumerable< RecordType > AllOfCloud = new[] {Trade, Capital, Position};

        /// <summary>
        /// This must stay below the fields it lists, because static initializers run in text order
        /// and placing it earlier would fill the array with nulls.
        /// </summary>
        public static readonly IEnumerable< RecordType > All = new[] {Trade, Capital, Position, Order, Misc};
    }
}
