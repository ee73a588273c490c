/*
 * Extension helpers on ModuleItem: a parametrised copy of the quote module, a string key that
 * PlatformLimitedModules uses to match limited modules, and authorisation checks that combine
 * ImportSetting with that limited-module lookup.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;

namespace BriviVik.Common
{
    public static class ModuleItemExtensions
    {
        internal static ModuleItem GetQuoteItem()
        {
            // The shared constant is cloned so that setting Parameters does not change
            // ModuleItemConstant.Quotes itself.
            var result = ModuleItemConstant.Quotes.Clone() as ModuleItem;
            result.Parameters = new object[] {true};
            return result;
        }

        internal static string GetKey(this ModuleItem moduleItem)
        {
            // The key is the ModuleClass plus one part per parameter, each followed by "-". A
            // ModuleItem parameter adds its ModuleClass, and any other value adds only its index.
            // For ModuleClass "Q" and Parameters {true} the key is "Q-[0]-", the same as for
            // {false}; with no parameters it is "Q-".
            var sb = new StringBuilder();
            sb.Append(moduleItem.ModuleClass);
            sb.Append("-");
            var parameters = moduleItem.Parameters;
            if (parameters != null && parameters.IsNotEmpty())
            {
                for (var i = 0; i < parameters.Length; i++)
                {
                    ModuleItem parameterModule;
                    var sc = (parameterModule = parameters[i] as ModuleItem) != null
                        ? parameterModule.ModuleClass
                        : $"[{i}]";
                    sb.Append(sc);
                    sb.Append("-");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// 是否是超级授权的<see cref="ModuleItem"/>。
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static bool IsSuperAuth(this ModuleItem item)
        {
            return ModuleItem.IsSuperAuth(item.ImportSetting);
        }

        /// <summary>
        /// 是否是被禁止使用的模块。
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static bool IsProhibitedModule(this ModuleItem item)
        {
            // A super-authorised item is never prohibited; otherwise it is prohibited exactly when
            // its key is in the current broker's limited set.
            return !item.IsSuperAuth() && item.IsPlatformLimitedFast();
        }
    }
}
