/*
 * Defines the fixed set of report data sources, each holding a request flag, a display label and a
 * number from 1 to 5. The private constructor limits instances to the static fields, and the two
 * Parse methods resolve a flag or a stored number back to one of them.
 */
using System.Collections.Generic;
using System.Linq;
using torsafen;

// ReSharper disable InconsistentNaming
// ReSharper disable PossibleMultipleEnumeration

namespace ZenleTec.Modules.Rpt.Views {
    public sealed class SourceMode {
        SourceMode(NativeTradingDataReqFlag value, int solidValue, string desc = null) {
            // A supplied label wins; otherwise the label is derived from the flag, which Simulator
            // and Cloud override.
            Display = desc ?? CNativeEnumConvert.ConvertToDescription(value);
            Value = value;
            SolidValue = solidValue;
        }

        public int SolidValue { get; }
        public string Display { get; }
        public NativeTradingDataReqFlag Value { get; }

        public static SourceMode Parse(NativeTradingDataReqFlag flag)
            => All.First(x => x.Value == flag);

        /// <summary>
        /// A number outside 1 to 5, such as 0 or 6, matches nothing and makes First throw.
        /// </summary>
        public static SourceMode ParseFromSolidValue(int solidValue)
            => All.First(x => x.SolidValue == solidValue);

        public static readonly SourceMode Import = new SourceMode(NativeTradingDataReqFlag.TDR_Import, 1);
        public static readonly SourceMode Local = new SourceMode(NativeTradingDataReqFlag.TDR_Local, 2);
        public static readonly SourceMode Stock = new SourceMode(NativeTradingDataReqFlag.TDR_StkHistory, 3);
        public static readonly SourceMode Simulator = new SourceMode(NativeTradingDataReqFlag.TDR_Simulator, 4, "本地模拟");
        public static readonly SourceMode Cloud = new SourceMode(NativeTradingDataReqFlag.TDR_Cloud, 5, "模拟柜台");

        public static readonly IEnumerable< SourceMode > All = new[] {Local, Import, Stock, Simulator, Cloud};
    }
}
