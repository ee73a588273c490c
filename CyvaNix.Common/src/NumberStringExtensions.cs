// ReSharper disable once CheckNamespace
namespace System
{
    /// <summary>
    /// 金额与价格的显示文字
    /// </summary>
    public static class NumberStringExtensions
    {
        /// <summary>
        /// 千分位分隔、两位小数, 如 1234567.891 为 "1,234,567.89"
        /// </summary>
        public static string ToCommaString(this double value)
        {
            return value.ToString("N2");
        }

        /// <summary>
        /// 按合约的小数位数显示价格
        /// </summary>
        public static string ToPriceString(this double value, int digits)
        {
            return value.ToString("F" + digits);
        }
    }
}
