// Stand-in for the native engine's count of an optimisation's runs (the C++ half of torsafen is not here): from
// the parameters the client gives, each layer runs every combination of its optimised parameters' values.
using System;
using System.Linq;

namespace torsafen
{
    internal static class OptSize
    {
        /// <summary>
        /// The values a parameter takes: a numeric range from min to max by step (arithmetic; the percent
        /// progression keeps min, max, step at 4 to 6), the indices chosen of a generated sequence, both truth
        /// values or each listed value; one, its set value, when it is not optimised.
        /// </summary>
        private static long Count(NativeArgInfo arg)
        {
            if (!arg.is_optimize)
                return 1;
            var num = arg.arg_num;
            switch (arg.arg_flag)
            {
                case NativeTBLDataType.DataType_Numeric:
                case NativeTBLDataType.DataType_Integer:
                    if (num == null || num.confValues == null)
                        return 1;
                    var v = num.confValues;
                    switch (num.seqType)
                    {
                        case NativeSequenceType.ARITHMETIC_PROGRESSION:
                        case NativeSequenceType.PERCENT_PROGRESSION:
                            int at = num.seqType == NativeSequenceType.ARITHMETIC_PROGRESSION ? 0 : 4;
                            if (v.Length < at + 3 || v[at + 2] <= 0 || v[at + 1] < v[at])
                                return 1;
                            return (long)Math.Floor((v[at + 1] - v[at]) / v[at + 2] + 1e-9) + 1;
                        case NativeSequenceType.CUSTOM_SEQUENCE:
                            return Math.Max(1, v.Length);
                        default:
                            return num.endIndex > num.beginIndex ? (long)(num.endIndex - num.beginIndex) : 1;
                    }
                case NativeTBLDataType.DataType_Bool:
                    return 2;
                default:
                    return arg.arg_enum_list != null && arg.arg_enum_list.Count > 0 ? arg.arg_enum_list.Count : 1;
            }
        }

        internal static NativeOptTaskParamSize Of(NativeArgOptProfile profile)
        {
            var layers = (profile?.arg_infos ?? new NativeStrategyArgSetting[0][])
                .Select(layer => layer.SelectMany(s => s.settings ?? new NativeArgInfo[0]).Aggregate(1L, (n, a) => n * Count(a))).ToArray();
            return new NativeOptTaskParamSize { layerSize = layers, total_count = layers.Sum() };
        }
    }
}
