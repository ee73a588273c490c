/*
 * Backs a settings screen that groups a list of setting entries by type, shows the entries of the
 * chosen type and hosts a control created for the chosen entry. The constructor builds the entry
 * list and the type list once. Setting SelectedModuleType rebuilds SubModuleList and selects its
 * first entry. Setting SelectedSubModuleItem creates that entry's control and publishes it through
 * ResultContent. SetSelectedModuleType lets a caller jump straight to a given entry.
 */
using System.Linq;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Interfaces;
using torsafen;

namespace BriviVik.Modules.Smart.Views.Setting
{
    public class SettingsViewModel : ViewModelCore
    {
        private BindingList<ModuleItem> subModuleList;
        private UserControl _resultContentProperty = new UserControl();
        /// <summary>
        /// Both selections start as fresh instances, so the getters return non-null values before
        /// any selection is made.
        /// </summary>
        private ModuleType selectedModuleType = new ModuleType();
        private ModuleItem selectedSubModuleItem = new ModuleItem();

        public ISettingsView SettingsView { get; set; }
        public List<ModuleItem> ModuleList { get; private set; }

        public List<ModuleType> ModuleTypeList { get; set; }

        public BindingList<ModuleItem> SubModuleList
        {
            get { return subModuleList; }
            set
            {
                subModuleList = value;
                RaisePropertyChanged("SubModuleList");
            }
        }

        public UserControl ResultContent
        {
            get { return _resultContentProperty; }
            set
            {
                if (_resultContentProperty == value)
                {
                    return;
                }
                _resultContentProperty = value;
                RaisePropertyChanged("ResultContent");
            }
        }

        public ModuleType SelectedModuleType
        {
            get { return selectedModuleType; }
            set
            {
                if (selectedModuleType == value)
                {
                    return;
                }
                selectedModuleType = value;
                RaisePropertyChanged("SelectedModuleType");
                // Runs after the notification and cascades into SelectedSubModuleItem, which in
                // turn sets ResultContent.
                SelectedModuleTypeExecute(selectedModuleType);
            }
        }

        public ModuleItem SelectedSubModuleItem
        {
            get { return selectedSubModuleItem; }
            set
            {
                if (selectedSubModuleItem == value)
                {
                    return;
                }
                selectedSubModuleItem = value;
                RaisePropertyChanged("SelectedSubModuleItem");
                // SetModuleContent assigns SelectedSubModuleItem again with the same value; the
                // equality guard above stops that from recursing.
                SetModuleContent(selectedSubModuleItem);
            }
        }

        public SettingsViewModel(ISettingsView view)
        {
            SettingsView = view;
            InitData();
        }

        private void InitData()
        {
            InitModule();
        }

        private void InitModule()
        {
            // Base entries. The checks below append entries depending on AppHelper flags and the
            // broker version type, so the list differs between configurations.
            ModuleList = new List<ModuleItem> {ModuleItemConstant.GenericSettings, ModuleItemConstant.SoundSettings, ModuleItemConstant.QuoteSettings, ModuleItemConstant.TimeSaleSettings,ModuleItemConstant.KLineSettings,ModuleItemConstant.KeyboardSettings,ModuleItemConstant.AllTradeSettings,ModuleItemConstant.MutiAccTradeSettings,ModuleItemConstant.ProgramTradeSettings};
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
            if (ImageConsts.BrokerInfo.GetVersionType() != NativeVersionType.Standard)
            {
                ModuleList.Add(ModuleItemConstant.PermissionSettings);
            }
            // Derived from the finished entry list, so it must stay after every Add above.
            ModuleTypeList = CommonHelper.GetModuleTypeList(ModuleList);
        }

        private void SelectedModuleTypeExecute(ModuleType moduleType)
        {
            // Writes the field directly rather than the property, so no second notification or
            // recursive call occurs.
            selectedModuleType = moduleType;
            SubModuleList = new BindingList < ModuleItem > (CommonHelper.SelectedModuleItems(SelectedModuleType, ModuleList));
            // An empty result leaves the previous entry and its control displayed.
            if (SubModuleList.Count() > 0)
            {
                SelectedSubModuleItem = SubModuleList.FirstOrDefault();
            }
        }

        public void SetSelectedModuleType(ModuleItem moduleItem)
        {
            if (ModuleList == null) { return; }
            // Matches types by ModuleTitle. moduleItem and its ModuleType must be non-null, or
            // this throws NullReferenceException.
            var expList = ModuleList.Where(it => (it.ModuleType.ModuleTitle == moduleItem.ModuleType.ModuleTitle));
            if (expList.Count() > 0)
            {
                // When the type actually changes, this setter already rebuilds SubModuleList and
                // selects its first entry. The next lines rebuild the list and then replace that
                // selection with the requested entry.
                SelectedModuleType = expList.FirstOrDefault().ModuleType;
                SubModuleList = new BindingList<ModuleItem>(CommonHelper.SelectedModuleItems(SelectedModuleType, ModuleList));
                if (SubModuleList != null && SubModuleList.Count > 0)
                {
                    var subExp = SubModuleList.Where(it => (it.ModuleClass == moduleItem.ModuleClass));
                    var curItem = subExp.FirstOrDefault();
                    // If no entry has the same ModuleClass, curItem is null and nothing changes,
                    // so the first entry stays selected.
                    SetModuleContent(curItem);
                }
            }
        }

        private void SetModuleContent(ModuleItem mi)
        {
            // Entries without a class name are ignored, leaving the current selection and content
            // untouched.
            if (mi != null && !string.IsNullOrEmpty(mi.ModuleClass))
            {
                SelectedSubModuleItem = mi;
                var moduleIns = CommonHelper.CreateInstance(mi);
                if (moduleIns != null)
                {
                    // If the created instance is not a UserControl, the as cast yields null and
                    // ResultContent is cleared.
                    ResultContent = moduleIns as UserControl;
                }
            }
        }
    }
}
