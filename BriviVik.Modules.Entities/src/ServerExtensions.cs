/*
 * Compares two IP strings after trimming, ignoring case. Null, empty and whitespace-only values
 * all become the same empty string, and a warning is logged through Logger for each.
 */
using System;
using CyvaNix.Log;

namespace BriviVik.Modules.Entities
{
    public static class ServerExtensions
    {
        /// <summary>
        /// 判断IP是否相同，不区分大小写
        /// </summary>
        /// <param name="ip1"></param>
        /// <param name="ip2"></param>
        /// <returns></returns>
        public static bool IpEquals(this string ip1, string ip2)
        {
            ip1 = Normalize(ip1);
            ip2 = Normalize(ip2);
            return StringComparer.OrdinalIgnoreCase.Equals(ip1, ip2);
        }

        /// <summary>
        /// 正常化IP,去除前后的空字符
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        private static string Normalize(string ip)
        {
            if (string.IsNullOrWhiteSpace(ip))
            {
                Logger.Warn("ServerExtensions 发现空ip");
                return string.Empty;
            }

            return ip.Trim();
        }
    }
}
