/*
 * Holds the shortcut settings page's data and commands over the shared shortcut store in
 * SysGlobals.ShortcutKey. The constructor fills LocalShortcutList at once, choosing the full
 * SysShortcutID set or a fixed subset by AppHelper.IsQuasaTec; each entry's text is the store's
 * current key for that id, or empty. The commands do not hold the keys themselves:
 * SetShortcutKeyCmd asks the view for the keys typed into the relevant box, then registers them
 * either as a global open-page key for a workspace or as a local key for a command. Restoring
 * defaults copies the default hot-key file over the user file, reinitialises the store and
 * rebuilds the list.
 */
using DevExpress.Mvvm;
using HotkeyManagement.Win;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.Setting.BaseSettings
{
    public class KeyboardShortcutViewModel : ViewModelCore
    {
        /// <summary>
        /// The view is read back through IKeyboardShortcut when a shortcut is assigned; if it is
        /// null, the assigned keys stay empty.
        /// </summary>
        private IKeyboardShortcut view;

        public KeyboardShortcutViewModel(IKeyboardShortcut view)
        {
            this.view = view;

            LoadShortcutList();
        }

        private List<BriviVik.Modules.Model.ModuleItem> moduleItemList;
        public List<ModuleItem> ModuleItemList
        {
            get 
            {
                // Loaded once on first read; later reads return the same list until the setter
                // replaces it.
                if (moduleItemList == null)
                {
                    moduleItemList = BriviVik.Common.CommonHelper.LoadModules(true, true, false, false);
                    // An empty ModuleItem at index 0 acts as the no-workspace choice; the commands
                    // treat an empty ModuleTitle as nothing to do.
                    moduleItemList.Insert(0, new ModuleItem());
                }
                return moduleItemList;
            }
            set
            {
                moduleItemList = value;
                RaisePropertyChanged("ModuleItemList");
            }
        }

        private BriviVik.Modules.Model.ModuleItem myModuleItem;
        public BriviVik.Modules.Model.ModuleItem MyModuleItem
        {
            get { return myModuleItem; }
            set
            {
                myModuleItem = value;
                RaisePropertyChanged("MyModuleItem");
            }
        }

        private string openPageShortcut;
        public string OpenPageShortcut
        {
            get
            {
                return openPageShortcut;
            }
            set
            {
                openPageShortcut = value;
                RaisePropertyChanged("OpenPageShortcut");
            }
        }

        private List<ShortcutEntity> localShortcutList;
        public List<ShortcutEntity> LocalShortcutList
        {
            get
            {
                return localShortcutList;
            }
            set
            {
                localShortcutList = value;
                RaisePropertyChanged("LocalShortcutList");
            }
        }

        public List<ShortcutEntity> KeyGenericData
        {
            get
            {
                return KeyData.GetValue();
            }
        }

        #region Command定义
        DelegateCommand<object> setShortcutKeyCmd;
        public DelegateCommand<object> SetShortcutKeyCmd
        {
            get
            {
                // Each command is created on first access and the same instance is returned from
                // then on.
                if (this.setShortcutKeyCmd == null)
                {
                    this.setShortcutKeyCmd = new DelegateCommand<object>(SetShortcutKeyCmdExecute);
                }

                return this.setShortcutKeyCmd;
            }
        }

        DelegateCommand<object> delShortcutKeyCmd;
        public DelegateCommand<object> DelShortcutKeyCmd
        {
            get
            {
                if (this.delShortcutKeyCmd == null)
                {
                    this.delShortcutKeyCmd = new DelegateCommand<object>(DelShortcutKeyCmdExecute);
                }

                return this.delShortcutKeyCmd;
            }
        }

        DelegateCommand<ModuleItem> changeModuleItemCmd;
        public DelegateCommand<ModuleItem> ChangeModuleItemCmd
        {
            get
            {
                if (this.changeModuleItemCmd == null)
                {
                    this.changeModuleItemCmd = new DelegateCommand<ModuleItem>(ChangeModuleItemCmdExecute);
                }

                return this.changeModuleItemCmd;
            }
        }

        DelegateCommand restoreDefaultShortcutCmd;
        public DelegateCommand RestoreDefaultShortcutCmd
        {
            get
            {
                if (this.restoreDefaultShortcutCmd == null)
                {
                    this.restoreDefaultShortcutCmd = new DelegateCommand(RestoreDefaultShortcutCmdExecute);
                }

                return this.restoreDefaultShortcutCmd;
            }
        }
        #endregion

        #region Command处理
        private void LoadShortcutList()
        {
            // The QuasaTec flavour shows only a fixed subset of commands; every other build shows
            // every SysShortcutID value.
            if (AppHelper.IsQuasaTec)
            {
                LoadShortcutList_NordeRia();
                return;
            }

            LoadShortcutList_DalnoTia();
        }

        private void LoadShortcutList_DalnoTia()
        {
            List<ShortcutEntity> list = new List<ShortcutEntity>();

            foreach (SysShortcutID item in Enum.GetValues(typeof(SysShortcutID)))
            {
                list.Add(new ShortcutEntity() { ShortcutId = item, ShortcutDescription = item.GetDescription(true), ShortcutText = GetLocalShortcutText(item) });
            }

            LocalShortcutList = list;
        }

        private void LoadShortcutList_NordeRia()
        {
            List<ShortcutEntity> list = new List<ShortcutEntity>();
            var keys = Enum.GetValues(typeof(SysShortcutID));

            // Only key membership is checked below, so entries appear in enum order, not in the
            // order listed here.
            var dict = new Dictionary<SysShortcutID, bool>
            {
                { SysShortcutID.ShowHelp, false },
                { SysShortcutID.ShowF10, false },
                { SysShortcutID.ShowTimeSharingChart, false },
                { SysShortcutID.ShowPlaceOrder, false},
                { SysShortcutID.ShowModePlaceOrder, false },
                { SysShortcutID.ShowOrderList, false },
                { SysShortcutID.ShowKLineChart, false },
                { SysShortcutID.ShowPositionCalculator, false },
                { SysShortcutID.ShowTradeList, false },
                { SysShortcutID.ShowAccountList, false },
                { SysShortcutID.ShowOrderTradeList, false }
            };

            foreach (SysShortcutID item in keys)
            {
                if (dict.ContainsKey(item))
                {
                    list.Add(new ShortcutEntity() { ShortcutId = item, ShortcutDescription = item.GetDescription(true), ShortcutText = GetLocalShortcutText(item) });
                }
            }

            this.LocalShortcutList = list;
        }

        private string GetLocalShortcutText(SysShortcutID shortcutId)
        {
            LocalHotKey localHotKey = SysGlobals.ShortcutKey.GetLocalHotKey(shortcutId);
            if (localHotKey != null)
            {
                // Commands with no stored key get an empty string, which the rows show as a blank
                // box.
                return HotKeyShared.CombineShortcut(localHotKey.Modifier, localHotKey.Key);
            }
            return "";
        }

        private bool GetOpenPageShortcutKeys(object param, ref ModuleItem pageModule, ref Modifiers modifier, ref Keys key)
        {
            // Returns true only for a ModuleItem with a title whose box holds both a modifier and
            // a non-None key; with Ctrl but no key, it returns false.
            if (param is ModuleItem)
            {
                pageModule = param as ModuleItem;
                if (string.IsNullOrEmpty(pageModule.ModuleTitle))
                {
                    return false;
                }

                if (this.view != null)
                {
                    this.view.GetOpenPageShortcutKeys(ref modifier, ref  key);
                }
                if (modifier != Modifiers.None && key != System.Windows.Forms.Keys.None)
                {
                    return true;
                }
            }

            return false;
        }

        private void SetShortcutKeyCmdExecute(object param)
        {
            bool isSet = false;
            Modifiers modifier = 0;
            System.Windows.Forms.Keys key = System.Windows.Forms.Keys.None;
            
            // A ModuleItem goes to the global open-page key; a SysShortcutID goes to a local
            // command key; a null or any other type does nothing.
            if (param is ModuleItem)
            {
                ModuleItem pageModule = param as ModuleItem;
                // The blank placeholder workspace is ignored, so no message appears.
                if (string.IsNullOrEmpty(pageModule.ModuleTitle))
                {
                    return;
                }

                if (this.view != null)
                {
                    this.view.GetOpenPageShortcutKeys(ref modifier, ref  key);
                }
                isSet = SysGlobals.ShortcutKey.SetOpenPageGlobalHotKey(pageModule, modifier, key);
                
            }
            else if (param is SysShortcutID)
            {
                // The unboxing cast matches because the is check above only lets a SysShortcutID
                // through.
                SysShortcutID shortcutId = (SysShortcutID)param;
                if (this.view != null)
                {
                    this.view.GetOpenModuleShortcutKeys(shortcutId, ref modifier, ref  key);
                }

                isSet = SysGlobals.ShortcutKey.SetOpenModuleLocalHotKey(shortcutId, modifier, key);
            }

            // The success message names the combined shortcut text; when the store reports
            // failure, no message is shown.
            if (isSet)
            {
                CyvaNix.Common.ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX | torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Info, string.Format("快捷键【{0}】设置成功。", HotKeyShared.CombineShortcut(modifier, key)));
            }
        }

        private void DelShortcutKeyCmdExecute(object param)
        {
            // The parameter is passed through unchanged, so it may be a SysShortcutID from a
            // command row or the ModuleItem stored in the open-page box's Tag.
            SysGlobals.ShortcutKey.DeleteShortcutKey(param, true);
        }

        private void ChangeModuleItemCmdExecute(ModuleItem pageModule)
        {
            // When the workspace has no global key, the open-page box is cleared through its
            // binding.
            LocalHotKey localHotKey = SysGlobals.ShortcutKey.GetOpenPageGlobalHotKey(pageModule);
            this.OpenPageShortcut = (localHotKey == null) ? "" : HotKeyShared.CombineShortcut(localHotKey.Modifier, localHotKey.Key);
        }

        private void RestoreDefaultShortcutCmdExecute()
        {
            try
            {
                // The store is cleared first, then the default file is copied over the user file
                // and reloaded, so the in-memory keys match the restored file.
                SysGlobals.ShortcutKey.ClearShortcutKey();
                if (AppHelper.IsQuasaTec)
                {
                    // The QuasaTec flavour uses its own pair of default and user hot-key files.
                    FileHelper.FileCopy(SystemConfig.SysDefaultHotKeysFile_TBQuote, SystemConfig.SysHotKeysFile_TBQuote, false);
                }
                else
                {
                    FileHelper.FileCopy(SystemConfig.SysDefaultHotKeysFile, SystemConfig.SysHotKeysFile, false);
                }
                
                SysGlobals.ShortcutKey.InitHotKeys();
                LoadShortcutList();

                // Selection returns to the placeholder and the open-page text is cleared, because
                // the restored defaults may no longer match the chosen workspace.
                this.MyModuleItem = this.ModuleItemList.Count > 0 ? this.ModuleItemList[0] : null;
                this.OpenPageShortcut = "";

                CyvaNix.Common.ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Info, "恢复默认快捷键设置成功。");
            }
            catch (Exception ex)
            {
                // Any failure in clearing, copying or reloading ends here, and the success message
                // is not shown.
                CyvaNix.Common.ClientMessage.ShowMessage("错误", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Error, string.Format("恢复默认快捷键设置错误:\r\n{0}！", ex.Message));
            }
        }
        #endregion
    }
}
