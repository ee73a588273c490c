/*
 * Builds the list of setting modules for the settings page and controls which module's view is
 * shown. The constructor fills ModuleList from the AppHelper flags and the broker version type,
 * then derives ModuleTypeList from it. Setting SelectedModuleType rebuilds SubModuleList for that
 * type and selects its first item. Setting SelectedSubModuleItem then creates that item's control
 * and exposes it as ResultContent, and each step raises a property-change notification for the
 * bound view. SetSelectedModuleType lets callers jump straight to a given module item.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using BriviVik.Modules.Model;
using System.Windows.Forms;
using BriviVik.Modules.Common.ViewModels;

using BriviVik.Common;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Interfaces;

namespace BelriVia.Core.View.Setting
{

    public class SettingsViewModel : ViewModelCore
    {
       
        public List<ModuleItem> ModuleList { get; private set; }

        public List<ModuleType> ModuleTypeList { get; private set; }


        BindingList<ModuleItem> subModuleList;
        /// <summary>
        /// The list is replaced as a whole, never changed in place, and the setter raises the
        /// notification even when the same list is assigned.
        /// </summary>
        public BindingList<ModuleItem> SubModuleList {
            get { return subModuleList; } 
            set
            {
                subModuleList = value;
                RaisePropertyChanged(() => SubModuleList);
            } 
        }

        
        UserControl _resultContentProperty = new UserControl();
        /// <summary>
        /// Starts as an empty UserControl, so bindings have content before any selection. Assigning
        /// a value equal under == skips the notification.
        /// </summary>
        public UserControl ResultContent
        {
            get
            {
                return _resultContentProperty;
            }

            set
            {
                if (_resultContentProperty == value)
                    return;
                _resultContentProperty = value;
                this.RaisePropertyChanged(() => this.ResultContent);

            }

        }

        ModuleType selectedModuleType = new ModuleType();
        /// <summary>
        /// After notifying, the setter runs SelectedModuleTypeExecute, which goes on to select the
        /// first sub-item and load its view. Assigning a type equal under == does nothing, so
        /// selecting the current type again does not reload anything.
        /// </summary>
        public ModuleType SelectedModuleType
        {
            get { return selectedModuleType; }
            set
            {

                if (this.selectedModuleType == value)
                {
                    return;
                }
                selectedModuleType = value;
                this.RaisePropertyChanged(() => this.SelectedModuleType);
                this.SelectedModuleTypeExecute(selectedModuleType);

            }
        }

        ModuleItem selectedSubModuleItem = new ModuleItem();
        /// <summary>
        /// The setter calls SetModuleContent, which assigns this property again. That nested
        /// assignment meets the equality check and returns, so it does not loop.
        /// </summary>
        public ModuleItem SelectedSubModuleItem
        {
            get { return selectedSubModuleItem; } 
            set
            {

                if (this.selectedSubModuleItem == value)
                {
                    return;
                }
                this.selectedSubModuleItem = value;
                this.RaisePropertyChanged(() => this.SelectedSubModuleItem);
                this.SetModuleContent(selectedSubModuleItem);
            }
        }

        public SettingsViewModel()
        {
            InitData();
        }

        void InitData()
        {
            InitModule();
            InitModuleTypeList();
        }

		/// <summary>
		/// The IsCydaVik case gets only the terminal module. Otherwise items are added in the order
		/// shown: RiskManage and AlgoCenter are left out when IsTBSmart is set, ChangPwd is added
		/// only when BrokerCommFuncDisabled is true, and PermissionSettings only for a non-Standard
		/// version type.
		/// </summary>
		void InitModule()
        {
            ModuleList = new List<ModuleItem>();
            if (AppHelper.IsCydaVik)
            {
                ModuleList.Add(ModuleItemConstant.GenericSettingsTerminal);
            }
            else
            {
                ModuleList.Add(ModuleItemConstant.GenericSettings);
                ModuleList.Add(ModuleItemConstant.SoundSettings);
                ModuleList.Add(ModuleItemConstant.QuoteSettings);
                ModuleList.Add(ModuleItemConstant.TimeSaleSettings);
                ModuleList.Add(ModuleItemConstant.KLineSettings);
                ModuleList.Add(ModuleItemConstant.KeyboardSettings);
                ModuleList.Add(ModuleItemConstant.AllTradeSettings);
                ModuleList.Add(ModuleItemConstant.MutiAccTradeSettings);
                ModuleList.Add(ModuleItemConstant.ProgramTradeSettings);
                if (!AppHelper.IsTBSmart)
                {
                    ModuleList.Add(ModuleItemConstant.RiskManageSettings);
                    ModuleList.Add(ModuleItemConstant.AlgoCenterSettings);
                }
                ModuleList.Add(ModuleItemConstant.BackupSettings);

                ModuleList.Add(ModuleItemConstant.RestoreSettings);
                ModuleList.Add(ModuleItemConstant.ExportLogSettings);
                ModuleList.Add(ModuleItemConstant.CleanCacheSettings);
                if (AppHelper.BrokerCommFuncDisabled)
                {
                    ModuleList.Add(ModuleItemConstant.ChangPwd);
                }
                if(ImageConsts.BrokerInfo.GetVersionType() != torsafen.NativeVersionType.Standard) ModuleList.Add(ModuleItemConstant.PermissionSettings);
            }
        }

        void InitModuleTypeList()
        {
            // Reads ModuleList, so InitModule must run first.
            ModuleTypeList = CommonHelper.GetModuleTypeList(this.ModuleList);
        }

        void SelectedModuleTypeExecute(ModuleType moduleType)
        {
            this.selectedModuleType = moduleType;
            SubModuleList = new BindingList<ModuleItem>(CommonHelper.SelectedModuleItems(SelectedModuleType, ModuleList));
            // When no items match the type, the previous sub-item selection and ResultContent are
            // left unchanged.
            if (SubModuleList.Count() > 0)
            {
                SelectedSubModuleItem = SubModuleList.FirstOrDefault();
            }

        }

        /// <summary>
        /// Matches first on the module type's ModuleTitle, then on ModuleClass among that type's
        /// items. If no module has the title, nothing changes.
        /// </summary>
        public void SetSelectedModuleType(ModuleItem moduleItem)
        {
            if (ModuleList == null) return;
            var selectedItems = ModuleList.Where(it => it.ModuleType.ModuleTitle == moduleItem.ModuleType.ModuleTitle);
            if (selectedItems.Count() > 0)
            {
                // When the type differs, this setter has already selected and loaded the first
                // sub-item; the code below then replaces it with the requested item.
                SelectedModuleType = selectedItems.FirstOrDefault().ModuleType;

                // The list is rebuilt here as well, because when the type was unchanged the setter
                // returned early without rebuilding it.
                SubModuleList = new BindingList<ModuleItem>(CommonHelper.SelectedModuleItems(SelectedModuleType, ModuleList));
                if (SubModuleList != null && SubModuleList.Count > 0)
                {
                    // If no item has the requested ModuleClass, mi is null and SetModuleContent
                    // ignores it.
                    ModuleItem mi = SubModuleList.Where(it => it.ModuleClass == moduleItem.ModuleClass).FirstOrDefault();
                    SetModuleContent(mi);
                }
            }
        }

        void SetModuleContent(ModuleItem mi)
        {
            // Items without a ModuleClass are skipped, since there is no view to create.
            if (null != mi && !string.IsNullOrEmpty(mi.ModuleClass))
            {
                SelectedSubModuleItem = mi;
                // Passes an empty argument array, so no constructor arguments are supplied.
                var view = CommonHelper.CreateInstance(mi, new object[0]);
                if (null != view)
                {
                    // `as` yields null when the created object is not a UserControl, so
                    // ResultContent becomes null in that case.
                    ResultContent = view as UserControl;
                }
            }
        }
    }
}
