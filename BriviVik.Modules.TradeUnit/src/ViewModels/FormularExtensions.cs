/*
 * Compares formula names and builds unique keys for formula parameters. Both comparers are
 * ordinal, so matching is case-sensitive and does not depend on culture. Tactic parameters and
 * optimize parameters share one private key builder that joins the parameter name and its data
 * type.
 */
using System;
using ZenleTec.Modules.Entities.Tactic;
using torsafen;

namespace BriviVik.Modules.TradeUnit.ViewModels
{
    /// <summary>
    /// 公式通用扩展
    /// </summary>
    public static class FormularExtensions
    {
        /// <summary>
        /// Ordinal comparison, so "MA" and "ma" count as different names.
        /// </summary>
        public static readonly StringComparer NameComparer = StringComparer.Ordinal;

        public static readonly StringComparer ParameterNameComparer = StringComparer.Ordinal;

        public static bool NameEuqals(this string name1, string name2)
        {
            return NameComparer.Equals(name1, name2);
        }

        public static bool ParameterNameEquals(this string param1, string param2)
        {
            return ParameterNameComparer.Equals(param1, param2);
        }

        /// <summary>
        /// 获取公式参数的唯一名
        /// </summary>
        public static string GetUniqueName(this CTacticsParameter param)
        {
            return GetUniqueName(param.Name, param.DataType);
        }

        /// <summary>
        /// 获取优化参数的唯一名
        /// </summary>
        public static string GetUniqueName(this COptimizeParameter param)
        {
            return GetUniqueName(param.Name, param.DataType);
        }

        /// <summary>
        /// The key is the name, an underscore, then the data type's enum text from string.Format,
        /// for example "Len_" followed by the type. A null or empty name yields an empty string
        /// rather than a key starting with "_", so every unnamed parameter gets the same empty key.
        /// </summary>
        private static string GetUniqueName(string name, NativeTBLDataType dataType)
        {
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }

            return string.Format("{0}_{1}", name, dataType);
        }
    }
}
