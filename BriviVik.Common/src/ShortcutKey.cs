/*
 * Keeps the application's keyboard shortcuts in a HotKeyManager bound to a form, and moves them to
 * and from an XML file. InitHotKeys reads the saved SysHotKey list, rebuilds the global and local
 * hot keys, reattaches module tags through GetHotKeyTag and then installs the keyboard hook.
 * SaveShortcutKey writes the current set back to the same file, and ClearShortcutKey empties the
 * manager. Shortcuts that open a page or module are local hot keys found by a generated name, so
 * the Set, Get and Delete methods all locate an entry by rebuilding that name. New combinations
 * are refused when CheckSysHotKey reserves them or the manager already has them.
 */
using HotkeyManagement.Win;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BriviVik.Common
{
    /// <summary>
    /// Wraps one HotKeyManager, which the constructor creates only for a non-null form. While it is
    /// null, the clear, save and load methods return without doing anything.
    /// </summary>
    public class ShortcutKey
    {
        /// <summary>
        /// Set to true when InitHotKeys fails to register any saved key, and never reset in this
        /// class.
        /// </summary>
        public bool InitIsFaild = false;
        public HotKeyManager HotKeyManager;
        public ShortcutKey(Form mainForm)
        {
            InitHotKeyManager(mainForm);
        }

        private void InitHotKeyManager(Form mainForm)
        {
            if (HotKeyManager == null && mainForm != null)
            {
                HotKeyManager = new HotKeyManager(mainForm);
            }
        }

        public void ClearShortcutKey()
        {
            if (HotKeyManager == null)
            {
                return;
            }
            // Both kinds are copied into separate lists first, so the removals run only after
            // enumeration of the manager's collections has finished.
            List<GlobalHotKey> globalHotKeys = new List<GlobalHotKey>();
            List<LocalHotKey> localHotKeys = new List<LocalHotKey>();
            foreach (GlobalHotKey globalHotKey in HotKeyManager.EnumerateGlobalHotKeys)
            {
                if (globalHotKey != null) globalHotKeys.Add(globalHotKey);
            }
            foreach (LocalHotKey localHotKey in HotKeyManager.EnumerateLocalHotKeys)
            {
                if (localHotKey != null) localHotKeys.Add(localHotKey);
            }
            for (int i = 0; i < globalHotKeys.Count; i++)
            {
                // A failed removal is logged and the loop goes on, so one bad key does not stop
                // the others from being removed.
                try
                {
                    HotKeyManager.RemoveGlobalHotKey(globalHotKeys[i]);
                }
                catch (Exception ex)
                {
                    CyvaNix.Log.Logger.Error(ex.ToString());
                }
            }
            for (int i = 0; i < localHotKeys.Count; i++)
            {
                try
                {
                    HotKeyManager.RemoveLocalHotKey(localHotKeys[i]);
                }
                catch (Exception ex)
                {
                    CyvaNix.Log.Logger.Error(ex.ToString());
                }
            }
        }

        public void SaveShortcutKey()
        {
            if (this.HotKeyManager == null)
            {
                return;
            }
            // Global and local keys go into one list; InitHotKeys later reads this file back and
            // splits the entries again by IsGlobalHotKey.
            List<BriviVik.Modules.Model.SysHotKey> hotKeys = new List<BriviVik.Modules.Model.SysHotKey>();
            foreach (GlobalHotKey globalHotKey in this.HotKeyManager.EnumerateGlobalHotKeys)
            {
                if (globalHotKey != null) hotKeys.Add(new BriviVik.Modules.Model.SysHotKey(globalHotKey));
            }
            foreach (LocalHotKey localHotKey in this.HotKeyManager.EnumerateLocalHotKeys)
            {
                if (localHotKey != null) hotKeys.Add(new BriviVik.Modules.Model.SysHotKey(localHotKey));
            }
            Serializer.XmlSerializerToFile<List<BriviVik.Modules.Model.SysHotKey>>(hotKeys, SystemConfig.SysHotKeysFile);
        }

        public void InitHotKeys()
        {
            if (this.HotKeyManager == null)
            {
                return;
            }
            // A missing file or an empty list leaves the manager unchanged and also skips
            // KeyBoardHook below.
            var hotKeys = Serializer.XmlDeserializerFromFile<List<BriviVik.Modules.Model.SysHotKey>>(SystemConfig.SysHotKeysFile);
            if (hotKeys == null || hotKeys.Count == 0)
            {
                return;
            }
            //加载已注册到Module里的功能模块信息
            var modules = CommonHelper.LoadModules(true, true, false, false);
            // Each saved entry is rebuilt as a global or local key according to its flag, and its
            // Tag is resolved against the loaded modules before it is added.
            foreach (var hotKey in hotKeys)
            {
                if (hotKey.IsGlobalHotKey)
                {
                    var key = new GlobalHotKey(hotKey.Name, hotKey.Modifier, hotKey.Key);
                    key.Tag = GetHotKeyTag(hotKey, modules);
                    // A failure sets InitIsFaild, is logged and shown to the user, and the loop
                    // continues with the next saved key.
                    try
                    {
                        HotKeyManager.AddGlobalHotKey(key);
                    }
                    catch (Exception ex)
                    {
                        this.InitIsFaild = true;
                        CyvaNix.Log.Logger.Error(ex.ToString());
                        CyvaNix.Common.ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_RIGHT, torsafen.ENotifyMsgLevel.Warning, string.Format("初始化快捷键设置错误:\r\n{0}！", ex.Message));
                    }
                }
                else
                {
                    var key = new LocalHotKey(hotKey.Name, hotKey.Modifier, hotKey.Key);
                    key.Tag = GetHotKeyTag(hotKey, modules);
                    try
                    {
                        HotKeyManager.AddLocalHotKey(key);
                    }
                    catch (Exception ex)
                    {
                        this.InitIsFaild = true;
                        CyvaNix.Log.Logger.Error("ShortcutKey.InitHotKeys", ex);
                        CyvaNix.Common.ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_RIGHT, torsafen.ENotifyMsgLevel.Warning, string.Format("初始化快捷键设置错误:\r\n{0}！", ex.Message));
                    }
                }
            }
            // The hook is installed once, after all the adds, whether or not some of them failed.
            HotKeyManager.KeyBoardHook();
        }

        /// <summary>
        /// Resolves the object a saved key should carry. A Tag that is already present wins.
        /// Otherwise both TagTypeName and TagKey are needed, and only the ModuleItem type is
        /// resolved, as the first module whose ModuleTitle equals TagKey. Any other case yields
        /// null.
        /// </summary>
        private object GetHotKeyTag(BriviVik.Modules.Model.SysHotKey hotKey, List<BriviVik.Modules.Model.ModuleItem> moduleItemList = null)
        {
            if (hotKey.Tag != null) return hotKey.Tag;
            if (string.IsNullOrEmpty(hotKey.TagTypeName) || string.IsNullOrEmpty(hotKey.TagKey))
            {
                return null;
            }
            if (hotKey.TagTypeName == typeof(BriviVik.Modules.Model.ModuleItem).FullName)
            {
                foreach (var module in moduleItemList)
                {
                    if (hotKey.TagKey == module.ModuleTitle)
                    {
                        return module;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the lookup name for a page's shortcut, with spaces turned into '^'. For example,
        /// a title "Order Book" gives "LocalHotKey_OpenModule_Order^Book". A null module gives an
        /// empty string.
        /// </summary>
        public string GetOpenPageHotKeyName(BriviVik.Modules.Model.ModuleItem pageModule)
        {
            if (pageModule == null) return "";
            return string.Format("LocalHotKey_OpenModule_{0}", pageModule.ModuleTitle).Replace(" ", "^");
        }

        /// <summary>
        /// Uses the same prefix followed by the enum value's string form, so a member named X gives
        /// "LocalHotKey_OpenModule_X".
        /// </summary>
        public string GetOpenModuleHotKeyName(BriviVik.Modules.Model.SysShortcutID shortcutId)
        {
            return string.Format("LocalHotKey_OpenModule_{0}", shortcutId);
        }

        /// <summary>
        /// Returns the local key whose name matches the page's generated name, or null when there
        /// is none or the module is null.
        /// </summary>
        public LocalHotKey GetOpenPageGlobalHotKey(BriviVik.Modules.Model.ModuleItem pageModule)
        {
            if (pageModule == null) return null;
            foreach (LocalHotKey localHotKey in HotKeyManager.EnumerateLocalHotKeys)
            {
                if (localHotKey.Name == GetOpenPageHotKeyName(pageModule))
                    return localHotKey;
            }
            return null;
        }

        /// <summary>
        /// Does the same lookup for a SysShortcutID and returns null when no local key carries that
        /// name.
        /// </summary>
        public LocalHotKey GetLocalHotKey(BriviVik.Modules.Model.SysShortcutID shortcutId)
        {
            foreach (LocalHotKey localHotKey in HotKeyManager.EnumerateLocalHotKeys)
            {
                if (localHotKey.Name == GetOpenModuleHotKeyName(shortcutId))
                    return localHotKey;
            }
            return null;
        }

        /// <summary>
        /// Reports the combinations kept for the application itself. Unmodified, these are F2, F3,
        /// Enter, Space, Back, Delete, the arrow keys, Home, End, PageUp and PageDown. With
        /// Control, they are 1 to 6 on the top row or the number pad. No other modifier is ever
        /// reserved, so Control+D7 or Alt+F2 returns false.
        /// </summary>
        public bool CheckSysHotKey(Modifiers modifier, Keys key)
        {
            if (modifier == Modifiers.None)
            {
                if (key == Keys.F2 || key == Keys.F3 || key == Keys.Enter || key == Keys.PageUp ||
                    key == Keys.PageDown || key == Keys.Home || key == Keys.End || key == Keys.Up || 
                    key == Keys.Down || key == Keys.Left || key == Keys.Right || key == Keys.Delete || 
                    key == Keys.Back || key == Keys.Space)
                {
                    return true;
                }
            }
            if (modifier == Modifiers.Control)
            {
                if (key == Keys.D1 || key == Keys.D2 || key == Keys.D3 || key == Keys.D4 || key == Keys.D5 || key == Keys.D6
                    || key==Keys.NumPad1 || key==Keys.NumPad2
                    || key == Keys.NumPad3 || key == Keys.NumPad4 || key == Keys.NumPad5 || key == Keys.NumPad6)
                {
                    return true;
                }
            }
            return false;
        }

        public bool SetOpenPageGlobalHotKey(BriviVik.Modules.Model.ModuleItem pageModule, Modifiers modifier, Keys key)
        {
            bool isOk = false;
            // Both a modifier and a key are required; otherwise nothing changes and false is
            // returned. Because the modifier cannot be None here, only the Control branch of
            // CheckSysHotKey can match.
            if (modifier != Modifiers.None && key != Keys.None)
            {
                // A reserved or already registered combination is refused with a warning that
                // names it.
                if (CheckSysHotKey(modifier, key) || HotKeyManager.HotKeyExists(key, modifier))
                {
                    CyvaNix.Common.ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_RIGHT, torsafen.ENotifyMsgLevel.Warning, string.Format("快捷键【{0}】已被占用，请输入其他的快捷键。", HotKeyShared.CombineShortcut(modifier, key)));
                    return false;
                }
                var collection = HotKeyManager.EnumerateLocalHotKeys;
                string strHotKeyName = GetOpenPageHotKeyName(pageModule);
                // An existing entry for this page is updated in place, so the page keeps a single
                // shortcut and AddLocalHotKey is not called.
                foreach (LocalHotKey localHotKey in collection)
                {
                    if (localHotKey == null || localHotKey.Name != strHotKeyName)
                    {
                        continue;
                    }
                    localHotKey.Modifier = modifier;
                    localHotKey.Key = key;
                    localHotKey.Tag = pageModule;
                    isOk = true;
                    break;
                }
                if (!isOk)
                {
                    try
                    {
                        // With no existing entry, the result is whatever AddLocalHotKey returns;
                        // an exception shows an error and leaves isOk false.
                        isOk = HotKeyManager.AddLocalHotKey(new LocalHotKey(strHotKeyName, modifier, key) { Tag = pageModule });
                    }
                    catch (Exception ex)
                    {
                        CyvaNix.Common.ClientMessage.ShowMessage("错误", torsafen.ENotifyMsgType.G_MSG_RIGHT, torsafen.ENotifyMsgLevel.Error, string.Format("错误提示:{0}", ex.Message));
                    }
                }
            }
            return isOk;
        }

        public bool SetOpenModuleLocalHotKey(BriviVik.Modules.Model.SysShortcutID shortcutId, Modifiers modifier, Keys key)
        {
            bool isOk = false;
            // Here either a modifier or a key is enough to go on, so an unmodified key such as F5
            // passes the reserved-key check, while F2 is still refused.
            if (modifier != Modifiers.None || key != Keys.None)
            {
                if (CheckSysHotKey(modifier, key) || HotKeyManager.HotKeyExists(key, modifier))
                {
                    CyvaNix.Common.ClientMessage.ShowMessage("警告", torsafen.ENotifyMsgType.G_MSG_RIGHT, torsafen.ENotifyMsgLevel.Commonly, string.Format("快捷键【{0}】已被占用，请输入其他的快捷键。", HotKeyShared.CombineShortcut(modifier, key)));
                    return false;
                }
                var collection = HotKeyManager.EnumerateLocalHotKeys;
                string moduleNameHotKeyName = GetOpenModuleHotKeyName(shortcutId);
                // As for pages, a matching entry is updated in place and tagged with the shortcut
                // id; otherwise a new local key is added.
                foreach (LocalHotKey localHotKey in collection)
                {
                    if (localHotKey == null || localHotKey.Name != moduleNameHotKeyName)
                    {
                        continue;
                    }
                    localHotKey.Modifier = modifier;
                    localHotKey.Key = key;
                    localHotKey.Tag = shortcutId;
                    isOk = true;
                    break;
                }
                if (!isOk)
                {
                    try
                    {
                        isOk = HotKeyManager.AddLocalHotKey(new LocalHotKey(moduleNameHotKeyName, modifier, key) { Tag = shortcutId });
                    }
                    catch (Exception ex)
                    {
                        CyvaNix.Common.ClientMessage.ShowMessage("错误", torsafen.ENotifyMsgType.G_MSG_RIGHT, torsafen.ENotifyMsgLevel.Error, string.Format("错误提示:{0}", ex.Message));
                    }
                }
            }
            return isOk;
        }

        /// <summary>
        /// Removes the local shortcut for a ModuleItem or a SysShortcutID, working through
        /// SysGlobals.ShortcutKey rather than this instance's own manager. It returns true only
        /// when RemoveLocalHotKey reports success, and isAlertResule decides whether the success
        /// message is shown.
        /// </summary>
        public bool DeleteShortcutKey(object param, bool isAlertResule = true)
        {
            bool isOk = false;
            var oldModifier = Modifiers.None;
            Keys oldKeys = Keys.None;
            try
            {
                string name = string.Empty;
                //删除快捷按键
                if (param is BriviVik.Modules.Model.ModuleItem)
                {
                    BriviVik.Modules.Model.ModuleItem pageModule = param as BriviVik.Modules.Model.ModuleItem;
                    // A module without a title has no usable name, so nothing is removed.
                    if (string.IsNullOrEmpty(pageModule.ModuleTitle))
                    {
                        return false;
                    }
                    name = SysGlobals.ShortcutKey.GetOpenPageHotKeyName(pageModule);
                }
                else if (param is BriviVik.Modules.Model.SysShortcutID) {
                    BriviVik.Modules.Model.SysShortcutID shortcutId = (BriviVik.Modules.Model.SysShortcutID)param;
                    name = SysGlobals.ShortcutKey.GetOpenModuleHotKeyName(shortcutId);
                }
                foreach (LocalHotKey localHotKey in SysGlobals.ShortcutKey.HotKeyManager.EnumerateLocalHotKeys)
                {
                    if (localHotKey == null || localHotKey.Name != name) continue;
                    // The old combination is kept before removal so that the success message can
                    // still show it.
                    oldModifier = localHotKey.Modifier;
                    oldKeys = localHotKey.Key;
                    isOk = SysGlobals.ShortcutKey.HotKeyManager.RemoveLocalHotKey(localHotKey);
                    break;
                }
            }
            catch (Exception ex)
            {
                // An exception can only arise before isOk is set to true, so after showing the
                // error the method returns false.
                CyvaNix.Common.ClientMessage.ShowMessage("错误", torsafen.ENotifyMsgType.G_MSG_RIGHT, torsafen.ENotifyMsgLevel.Error, string.Format("错误提示:{0}", ex.Message));
            }
            if (isAlertResule & isOk)
            {
                CyvaNix.Common.ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_RIGHT, torsafen.ENotifyMsgLevel.Warning, string.Format("快捷键【{0}】删除成功。", HotKeyShared.CombineShortcut(oldModifier, oldKeys)));
            }
            return isOk;
        }
    }
}
