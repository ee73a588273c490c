/*
 * Sets the calling thread's formatting and UI culture, either from a given culture name or from
 * the stored default setting.
 */
using System;
using System.Threading;
using System.Globalization;
using System.Resources;
using BriviVik.Modules.Services;

namespace BriviVik.Modules.Smart.Common
{
    /// <summary>
    /// 多语言管理类
    /// </summary>
    public sealed class LanguageFactory
    {
        /// <summary>
        /// 多国语言
        /// </summary>
        public static void GetCulture(string name)
        {
            System.Globalization.CultureInfo clutureinfo;

            // A null or empty name falls back to the saved Culture setting. CreateSpecificCulture
            // turns a neutral name such as "zh" into a specific culture.
            if (String.IsNullOrEmpty(name))
            {
                clutureinfo = System.Globalization.CultureInfo.CreateSpecificCulture(Properties.Settings.Default.Culture);
            }
            else
            {
                clutureinfo = System.Globalization.CultureInfo.CreateSpecificCulture(name);
            }

            // Only the current thread changes; other threads keep their own cultures.
            Thread.CurrentThread.CurrentCulture = clutureinfo;
            Thread.CurrentThread.CurrentUICulture = clutureinfo;
        }
    }
}
