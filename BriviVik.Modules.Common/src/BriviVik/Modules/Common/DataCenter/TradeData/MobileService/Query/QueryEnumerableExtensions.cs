using System;
using System.Collections.Generic;
using System.Linq;

namespace BriviVik.Modules.Common.DataCenter.TradeData.MobileService.Query
{
    /// <summary>
    /// 查询结果的分页与逐项处理
    /// </summary>
    internal static class QueryEnumerableExtensions
    {
        /// <summary>
        /// 第 pageNumber 页(从 1 起), 每页 countPerPage 条; 超出范围的页为空
        /// </summary>
        public static IEnumerable<T> GetPage<T>(this IEnumerable<T> source, int pageNumber, int countPerPage)
        {
            return source.Skip((pageNumber - 1) * countPerPage).Take(countPerPage);
        }

        /// <summary>
        /// 枚举时对每一项先执行 action, 再原样交出
        /// </summary>
        public static IEnumerable<T> Do<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
            {
                action(item);
                yield return item;
            }
        }

        /// <summary>
        /// 已是数组时原样返回(不复制, 调用方与来源共用), 否则复制成数组
        /// </summary>
        public static T[] UnsafeToArray<T>(this IEnumerable<T> source)
        {
            return source as T[] ?? source.ToArray();
        }
    }
}
