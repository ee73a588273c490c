/*
 * Builds one shared, read-only dictionary of the built-in main page module items, keyed by
 * ModuleTitle, and answers title lookups and existence checks against it.
 */
using System.Collections.Generic;
using System.Linq;
using BriviVik.Modules.Model;

namespace BriviVik.Common
{

    // 内置主页模块缓存
    // 仅用于设置类型参数和获取模块标题，不包括其它用途
    public class MainPageCacheManager
    {
        public static readonly MainPageCacheManager Instance = new MainPageCacheManager();
        private readonly Dictionary<string, ModuleItem> dict;

        private MainPageCacheManager()
        {
            // ToDictionary throws on a duplicate or null title, so such an entry in MainPages
            // would make initializing Instance fail.
            dict = ModuleItemConstant.MainPages.ToDictionary(x => x.ModuleTitle);
        }

        public ModuleItem Get(string name)
        {
            if (!dict.TryGetValue(name, out ModuleItem item))
            {
                return null;
            }
            return item;
        }

        public bool Contain(string name)
        {
            return dict.ContainsKey(name);
        }
    }
}
