using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace System
{
    public static class MathExtensions
    {
        /// <summary>
        /// 截断小数
        /// </summary>
        /// <param name="value"></param>
        /// <param name="digits"></param>
        /// <returns></returns>
        public static double Truncate(this double value, int digits)
        {
            // Math.Truncate rounds toward zero, so negative values are cut the same way as positive ones.
            // For example, -1.234 with 2 digits gives -1.23.
            double mult = Math.Pow(10.0, digits);
            double result = Math.Truncate(value * mult) / mult;

            return result;
        }

        public static string ToFixedFraction(this double value, int count)
        {
            // count 2 gives the format "F2", which rounds instead of cutting: 1.236 gives "1.24"
            // in the current culture.
            return value.ToString(string.Format("F{0}", count));
        }

        /// <summary>
        /// 转化为百分比
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double ToPercentage(this double value) => value * 100;

        /// <summary>
        /// 转化为万分比
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double ToPercentagePercentage(this double value) => value * 10000;

        /// <summary>
        /// 二分查找
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public static int BinarySearchToInsert<T>(this IList<T> list, T item) =>
            BinarySearchToInsert(list, item, null);

        /// <summary>
        /// 二分查找
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public static int BinarySearchToInsert<T>(this IList<T> list, T item, IComparer<T> comparer)
        {
            // A null comparer falls back to the default comparer of T. The list must already be
            // sorted by this same comparer.
            comparer = comparer ?? Comparer<T>.Default;
            int low = 0;
            int high = list.Count - 1;
            while (low <= high)
            {
                int mid = (low + high) / 2;
                var midValue = list[mid];
                int rt = comparer.Compare(item, midValue);
                if (rt == 0)
                {
                    return mid;
                }

                if (rt > 0)
                {
                    low = mid + 1;
                }
                else
                {
                    high = mid - 1;
                }
            }

            // When there is no match, low is the index where item keeps the list ordered. For
            // example, [1,3,5] with 4 gives 2, and an empty list gives 0. When there are
            // duplicates, the index of any equal element may come back, not always the first one.
            return low;
        }

        /// <summary>
        /// 保证数值是在[min,max]之间
        /// </summary>
        /// <param name="value"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static long LimitToRange(this long value, long min, long max)
        {
            if (max < min)
            {
                throw new ArgumentException("min must less than or equals to max");
            }

            // Raises value to min, then caps it at max. For example, 15 in [0,10] gives 10. min
            // equal to max is allowed.
            return Math.Min(max, Math.Max(min, value));
        }

        /// <summary>
        /// 保证数值是在[min,max]之间
        /// </summary>
        /// <param name="value"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static double LimitToRange(this double value, double min, double max)
        {
            if (max < min)
            {
                throw new ArgumentException("min must less than or equals to max");
            }

            return Math.Min(max, Math.Max(min, value));
        }
    }
}
