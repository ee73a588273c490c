/*
 * Builds the list of modules the user can pick, and sends a picked module out as a request to add
 * a module pane. The list is built lazily on first read. It combines the common allowed modules
 * with extras for the current broker type, then drops any module that is platform limited.
 * RefreshModuleList rebuilds it and notifies bindings.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Interfaces;
using CyvaNix.Common;

namespace CalvaVia.ViewModel
{
    public class ModuleBoxViewModel: ViewModelCore
    {
        public ModuleBoxViewModel()
        {
        }

        private List<ModuleItem> moduleItemList;
        public List<ModuleItem> ModuleItemList
        {
            get
            {
                // The list is loaded only on first read; a value assigned through the setter is
                // kept until RefreshModuleList runs.
                if (moduleItemList == null)
                {
                    moduleItemList = LoadModules();
                }
                return moduleItemList;
            }
            set { moduleItemList = value; }
        }

        /// <summary>
        /// 加载应用模块
        /// </summary>
        /// <returns></returns>
        private static List<ModuleItem> LoadModules()
        {
            var result = new List<ModuleItem>();
            result.AddRange(LoadSysModules());
            return result;
        }

        /// <summary>
        /// 加载系统应用模块
        /// </summary>
        /// <returns></returns>
        private static List<ModuleItem> LoadSysModules()
        {
            var broketype = ImageConsts.BrokerInfo.Type;
            IEnumerable<ModuleItem> addonItems;
            // When the broker type has no entry, addonItems stays null and is replaced by an empty
            // sequence below.
            PlatformLimitedModules.ExtraAllowedModules.TryGetValue(broketype, out addonItems);

            var src = PlatformLimitedModules.GetCommonAllowedModules();
            src = src.Concat(addonItems ?? Enumerable.Empty<ModuleItem>());
            // The platform filter runs after the concat, so extra modules are filtered just like
            // common ones.
            return src.Where(x => !PlatformLimitedModules.IsPlatformLimitedFast(x)).ToList();
        }

        /// <summary>
        /// 重新加载模块列表
        /// </summary>
        public void RefreshModuleList()
        {
            moduleItemList = LoadModules();

            // The property name is given as a string, so it has to match ModuleItemList exactly
            // for bindings to update.
            RaisePropertyChanged("ModuleItemList");
        }
        
        /// <summary>
        /// 选择当前模块
        /// </summary>
        /// <param name="moduleItem"></param>
        public void SelectCurrentModule(ModuleItem moduleItem)
        {
            if (moduleItem == null)
            {
                return;
            }
            //发送消息
            Messenger.Default.Send(moduleItem, MessageIDs.AddModulePane);
        }
    }
}
