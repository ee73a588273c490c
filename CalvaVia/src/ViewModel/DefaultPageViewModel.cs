/*
 * Supplies three module lists for a default page: two from CommonHelper.LoadModules with different
 * flags, and one from GetHotModulesData. Each getter loads its list on first read, caches it and
 * raises no notification. The setters replace a list and notify bound views. LoadModulesData
 * reloads all three through those setters.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;

namespace CalvaVia.ViewModel
{
    public class DefaultPageViewModel : ViewModelCore
    {
        private List<ModuleItem> sysModuleItemList;
        public List<ModuleItem> SysModuleItemList
        {
            get
            {
                // Loaded lazily on first read only. If LoadModules returns null, the load is
                // retried on every read.
                if (sysModuleItemList == null)
                {
                    // Only the first of the four flags is set. The custom list below differs by
                    // setting only the second.
                    sysModuleItemList = CommonHelper.LoadModules(true, false, false, false);
                }
                return sysModuleItemList;
            }
            set
            {
                sysModuleItemList = value;
                RaisePropertyChanged("SysModuleItemList");
            }
        }

        private List<ModuleItem> customModuleItemList;
        public List<ModuleItem> CustomModuleItemList
        {
            get
            {
                if (customModuleItemList == null)
                {
                    customModuleItemList = CommonHelper.LoadModules(false, true, false, false);
                }
                return customModuleItemList;
            }
            set
            {
                customModuleItemList = value;
                RaisePropertyChanged("CustomModuleItemList");
            }
        }

        private List<ModuleItem> hotModuleItemList;
        public List<ModuleItem> HotModuleItemList
        {
            get
            {
                if (hotModuleItemList == null)
                {
                    // Unlike the other two lists, this one comes from a separate CommonHelper call
                    // rather than LoadModules.
                    hotModuleItemList = CommonHelper.GetHotModulesData();
                }
                return hotModuleItemList;
            }
            set
            {
                hotModuleItemList = value;
                RaisePropertyChanged("HotModuleItemList");
            }
        }
        public DefaultPageViewModel()
        {
        }

        /// <summary>
        /// Reloads every list even when one is already cached, discarding the old ones. Because the
        /// setters are used, three PropertyChanged events fire, one per list, so bound views
        /// refresh, which the lazy getters alone never trigger.
        /// </summary>
        public void LoadModulesData()
        {
            SysModuleItemList = CommonHelper.LoadModules(true, false, false, false);
            CustomModuleItemList = CommonHelper.LoadModules(false, true, false, false);
            HotModuleItemList = CommonHelper.GetHotModulesData();
        }
    }
}
