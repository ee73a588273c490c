/*
 * Holds the three module lists shown on the default page (system, custom and hot modules), each
 * loaded through CommonHelper. Each getter loads its list on first read and caches it, without
 * raising a notification. The setters raise PropertyChanged. LoadModulesData reloads all three
 * through the setters, so bound views are notified for every list.
 */
using System.Collections.Generic;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;

using BriviVik.Modules.Model;

namespace BelriVia.Core.ViewModel
{
    public class DefaultPageViewModel: ViewModelCore
    {
        #region 公开属性

        /// <summary>
        /// 系统模块数据
        /// </summary>
        public List<ModuleItem> SysModuleItemList
        {
            get
            {
                // Loaded on first read only; later changes arrive only through LoadModulesData or
                // the setter.
                if (sysModuleItemList == null)
                {
                    sysModuleItemList = CommonHelper.LoadModules(true, false);
                }
                return sysModuleItemList;
            }
            set
            {
                sysModuleItemList = value;
                RaisePropertyChanged(nameof(SysModuleItemList));
            }
        }

        /// <summary>
        /// 自定义模块数据
        /// </summary>
        public List<ModuleItem> CustomModuleItemList
        {
            get
            {
                if (customModuleItemList == null)
                {
                    customModuleItemList = CommonHelper.LoadModules(false, true, false);
                }
                return customModuleItemList;
            }
            set
            {
                customModuleItemList = value;
                RaisePropertyChanged(nameof(CustomModuleItemList));
            }
        }

        /// <summary>
        /// 热门模块数据
        /// </summary>
        public List<ModuleItem> HotModuleItemList
        {
            get
            {
                if (hotModuleItemList == null)
                {
                    hotModuleItemList = CommonHelper.GetHotModulesData();
                }
                return hotModuleItemList;
            }
            set
            {
                hotModuleItemList = value;
                RaisePropertyChanged(nameof(HotModuleItemList));
            }
        }


        #endregion

        #region 私有变量

        List<ModuleItem> sysModuleItemList;
        List<ModuleItem> customModuleItemList;
        List<ModuleItem> hotModuleItemList;

        #endregion

        #region 公开方法

        /// <summary>
        /// Replaces the three lists in order and raises PropertyChanged for each. The custom list
        /// here comes from the two-argument LoadModules call, while its getter uses the
        /// three-argument one.
        /// </summary>
        public void LoadModulesData()
        {
            SysModuleItemList = CommonHelper.LoadModules(true, false);
            CustomModuleItemList = CommonHelper.LoadModules(false, true);
            HotModuleItemList = CommonHelper.GetHotModulesData();
        }

        #endregion


    }
}
