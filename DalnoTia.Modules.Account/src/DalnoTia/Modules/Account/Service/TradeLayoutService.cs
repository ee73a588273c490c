/*
 * Keeps per-user column layouts for trade screens, one per component, region and display type,
 * built from template files and from per-user files named after the component and region. Init
 * calls AppendUserLayout for each pair, which reads the template, caches its layouts, and then
 * either seeds user layouts from it or loads the saved user file, merging template changes when
 * the template's version is newer. Each user layout registered in userLayoutConfigDic is the same
 * object held in that pair's TBDisplayConfig in userDisplayConfigDic, so SaveUserLayout writes
 * whatever was changed on it. Init has to run first: before it, ReadUserLayout returns null,
 * saving writes nothing and RestoreSysLayout throws on the missing key.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BriviVik.Common;
using ZenleTec.Modules.Entities.TradeUnit;

namespace DalnoTia.Modules.Account.Service
{
    public class TradeLayoutService
    {
        /// <summary>
        /// Template files are looked up here as &lt;component&gt;_&lt;region&gt;.lt. User files use
        /// the same name under SystemConfig.UserLayoutFilePath.
        /// </summary>
        internal static readonly string TradeLayoutTemplatePath = Path.Combine(PredefinedResources.TemplateDir, "Trades");
        private static TradeLayoutService _instance = new TradeLayoutService();
        public static TradeLayoutService Instance { get { return _instance; } }

        /// <summary>
        /// Keyed User_&lt;component&gt;_&lt;region&gt;_&lt;display type&gt;. The values are the
        /// live user layouts, shared with the items of the matching TBDisplayConfig in
        /// userDisplayConfigDic.
        /// </summary>
        Dictionary<string, TBLayoutConfig> userLayoutConfigDic = new Dictionary<string, TBLayoutConfig>();
        /// <summary>
        /// Keyed &lt;component&gt;_&lt;region&gt;. Holds one user file object per pair, either
        /// deserialized or newly built, and this object is what SaveUserLayout serializes.
        /// </summary>
        Dictionary<string, TBDisplayConfig> userDisplayConfigDic = new Dictionary<string, TBDisplayConfig>();
        /// <summary>
        /// Keyed Sys_&lt;component&gt;_&lt;region&gt;_&lt;display type&gt;. Holds template layouts;
        /// the first one stored for a key is kept and is never replaced.
        /// </summary>
        Dictionary<string, TBLayoutConfig> sysLayoutConfigDic = new Dictionary<string, TBLayoutConfig>();

        public void Init()
        {
            CyvaNix.Log.Logger.Info("TradeLayoutService.Init Start....");
            // Each pair loads its own template and user file. History has no OrderTrade pair, so
            // ReadUserLayout returns null for History OrderTrade.
            AppendUserLayout(TBTradeCompement.Order, TBTradeRegion.Real);
            AppendUserLayout(TBTradeCompement.Trade, TBTradeRegion.Real);
            AppendUserLayout(TBTradeCompement.Position, TBTradeRegion.Real);
            AppendUserLayout(TBTradeCompement.OrderTrade, TBTradeRegion.Real);
            AppendUserLayout(TBTradeCompement.CodeType, TBTradeRegion.Real);
            AppendUserLayout(TBTradeCompement.Account, TBTradeRegion.Real);

            AppendUserLayout(TBTradeCompement.Order, TBTradeRegion.History);
            AppendUserLayout(TBTradeCompement.Trade, TBTradeRegion.History);
            AppendUserLayout(TBTradeCompement.Position, TBTradeRegion.History);
            AppendUserLayout(TBTradeCompement.CodeType, TBTradeRegion.History);
            AppendUserLayout(TBTradeCompement.Account, TBTradeRegion.History);

            AppendUserLayout(TBTradeCompement.Position, TBTradeRegion.Real);
            CyvaNix.Log.Logger.Info("TradeLayoutService.Init End");
        }
        #region 普通方法
        /// <summary>
        /// 重置指定模块的系统默认布局
        /// </summary>
        /// <param name="tradeCompement"></param>
        /// <param name="tradeRegion"></param>
        /// <param name="displayType"></param>
        /// <returns></returns>
        public TBLayoutConfig RestoreSysLayout(TBTradeCompement tradeCompement, TBTradeRegion tradeRegion, BriviVik.Modules.Model.EDisplayType displayType)
        {
            // The enum display type is formatted into the key, so its text must match the
            // DisplayType string used in the template, or the lookup below misses.
            string userLayoutKey = GetUserLayoutKey(tradeCompement, tradeRegion, displayType);
            // LoadSysLayoutConfig hands back the cached template object itself. Building a new
            // object here keeps the returned result apart from that cache.
            TBLayoutConfig sysLayoutConfig = new TBLayoutConfig(LoadSysLayoutConfig(tradeCompement, tradeRegion, displayType));

            #region 恢复用户布局到系统布局模板
            // The dictionary indexer throws KeyNotFoundException for a key that was never
            // registered. CopyFrom fills the registered object instead of replacing it, so the
            // TBDisplayConfig item sharing it, and any holder of it from ReadUserLayout, see the
            // restored layout.
            userLayoutConfigDic[userLayoutKey].CopyFrom(sysLayoutConfig);
            #endregion

            // The file is rewritten only if it already exists. A pair still running on
            // template-seeded layouts stays without a user file after a restore.
            if (File.Exists(GetUserLayoutFileName(tradeCompement, tradeRegion)))
            {
                SaveUserLayout(tradeCompement, tradeRegion);
            }
            // The returned object is not the registered one. Later edits to it reach the cache
            // only when it is passed to SaveUserLayout.
            return sysLayoutConfig;
        }

        /// <summary>
        /// Returns the registered object itself, so edits made to it are what the next
        /// SaveUserLayout writes. Null means the key was never registered, for example a template
        /// type missing from an older saved file.
        /// </summary>
        public TBLayoutConfig ReadUserLayout(TBTradeCompement tradeCompement, TBTradeRegion tradeRegion, BriviVik.Modules.Model.EDisplayType displayType)
        {
            string userLayoutKey = GetUserLayoutKey(tradeCompement, tradeRegion, displayType);
            if (userLayoutConfigDic.ContainsKey(userLayoutKey))
            {
                return userLayoutConfigDic[userLayoutKey];
            }
            CyvaNix.Log.Logger.Warn("TradeLayoutService.ReadUserLayout " + userLayoutKey + " ReLoad ");
            return null;
        }

        /// <summary>
        /// 用户保存布局
        /// </summary>
        /// <param name="tradeCompement"></param>
        /// <param name="tradeRegion"></param>
        /// <param name="displayType"></param>
        /// <param name="userLayoutConfig"></param>
        public void SaveUserLayout(TBTradeCompement tradeCompement, TBTradeRegion tradeRegion, BriviVik.Modules.Model.EDisplayType displayType, TBLayoutConfig userLayoutConfig)
        {
            string userLayoutKey = GetUserLayoutKey(tradeCompement, tradeRegion, displayType);
            // An unregistered key makes the call do nothing: no copy, no file write and no log
            // entry.
            if (userLayoutConfigDic.ContainsKey(userLayoutKey))
            {
                // When the caller passes back the object from ReadUserLayout, CopyFrom is skipped,
                // so an object is never copied onto itself.
                if (!ReferenceEquals(userLayoutConfigDic[userLayoutKey], userLayoutConfig))
                {
                    userLayoutConfigDic[userLayoutKey].CopyFrom(userLayoutConfig);
                }
                // Writes the whole component/region file, covering every display type of the pair,
                // not just this one.
                SaveUserLayout(tradeCompement, tradeRegion);
            }
        }

        /// <summary>
        /// 用户保存布局
        /// </summary>
        /// <param name="tradeCompement"></param>
        /// <param name="tradeRegion"></param>
        public void SaveUserLayout(TBTradeCompement tradeCompement, TBTradeRegion tradeRegion)
        {
            string displayConfigKey = GetDisplayConfigKey(tradeCompement, tradeRegion);
            // Writes nothing if AppendUserLayout never registered this pair. Otherwise it
            // serializes the pair's TBDisplayConfig as XML to its user file.
            if (userDisplayConfigDic.ContainsKey(displayConfigKey))
            {
                TBDisplayConfig userDisplayConfig = userDisplayConfigDic[displayConfigKey];
                string userLayoutFileName = GetUserLayoutFileName(tradeCompement, tradeRegion);
                BriviVik.Common.Serializer.XmlSerializerToFile(userDisplayConfig, userLayoutFileName);
            }

        }

        #endregion
        #region 辅助方法
        string GetUserLayoutKey(TBTradeCompement tradeCompement, TBTradeRegion tradeRegion, BriviVik.Modules.Model.EDisplayType displayType)
        {
            return string.Format("User_{0}_{1}_{2}", tradeCompement, tradeRegion, displayType);
        }
        string GetUserLayoutKey(TBTradeCompement tradeCompement, TBTradeRegion tradeRegion, string displayType)
        {
            return string.Format("User_{0}_{1}_{2}", tradeCompement, tradeRegion, displayType);
        }
        /// <summary>
        /// Takes a string because template items carry DisplayType as text. LoadSysLayoutConfig
        /// passes the enum's ToString() to reach the same key.
        /// </summary>
        string GetSysLayoutKey(TBTradeCompement tradeCompement, TBTradeRegion tradeRegion, string displayType)
        {
            return string.Format("Sys_{0}_{1}_{2}", tradeCompement, tradeRegion, displayType);
        }
        string GetDisplayConfigKey(TBTradeCompement tradeCompement, TBTradeRegion tradeRegion)
        {
            return string.Format("{0}_{1}", tradeCompement, tradeRegion);
        }
        string GetUserLayoutFileName(TBTradeCompement tradeCompement, TBTradeRegion tradeRegion)
        {
            return Path.Combine(SystemConfig.UserLayoutFilePath, string.Format("{0}_{1}.lt", tradeCompement, tradeRegion));
        }
        string GetSysLayoutFileName(TBTradeCompement tradeCompement, TBTradeRegion tradeRegion)
        {
            return Path.Combine(TradeLayoutTemplatePath, string.Format("{0}_{1}.lt", tradeCompement, tradeRegion));
        }

        void AppendUserLayout(TBTradeCompement tradeCompement, TBTradeRegion tradeRegion)
        {
            // Template for this pair. Its Version is compared below with the saved file's Version.
            TBDisplayConfig displayConfig = LoadSysDisplayConfig(tradeCompement, tradeRegion);//系统的样式

            #region 缓存系统样式
            foreach (TBDisplayItem item in displayConfig.Items)
            {
                string sysLayoutKey = GetSysLayoutKey(tradeCompement, tradeRegion, item.DisplayType);
                // If a template lists the same display type twice, only the first layout is
                // cached.
                if (!sysLayoutConfigDic.ContainsKey(sysLayoutKey))
                {
                    sysLayoutConfigDic.Add(sysLayoutKey, item.LayoutConfig);
                }
            }
            #endregion

            string displayConfigKey = GetDisplayConfigKey(tradeCompement, tradeRegion);
            string userLayoutFileName = GetUserLayoutFileName(tradeCompement, tradeRegion);
            TBDisplayConfig userDisplayConfig = null;
            // With no user file, user layouts are seeded from the template but nothing is written
            // to disk here. The file first appears on a later SaveUserLayout for this pair.
            if (!File.Exists(userLayoutFileName))
            {
                #region 首次使用布局管理,直接缓存系统样式
                // The new user config takes the template's version. A saved file therefore
                // compares equal on the next load and skips merging.
                userDisplayConfig = new TBDisplayConfig() { Version = displayConfig.Version };
                foreach (TBDisplayItem item in displayConfig.Items)
                {
                    string userLayoutKey = GetUserLayoutKey(tradeCompement, tradeRegion, item.DisplayType);
                    //把对应的布局加载到布局管理器
                    if (!this.userLayoutConfigDic.ContainsKey(userLayoutKey))
                    {
                        // The same userLayout instance goes into both the dictionary and the
                        // display config. This sharing is what lets SaveUserLayout persist edits
                        // made through ReadUserLayout.
                        TBLayoutConfig userLayout = new TBLayoutConfig(item.LayoutConfig);
                        userLayoutConfigDic.Add(userLayoutKey, userLayout);
                        userDisplayConfig.Items.Add(new TBDisplayItem()
                        {
                            DisplayType = item.DisplayType,
                            LayoutConfig = userLayout
                        });
                    }
                }
                if (!userDisplayConfigDic.ContainsKey(displayConfigKey))
                {
                    userDisplayConfigDic.Add(displayConfigKey, userDisplayConfig);
                }
                #endregion
            }
            else
            {
                userDisplayConfig = LoadUserDisplayConfig(tradeCompement, tradeRegion);//用户缓存的样式
                // Only the first registration for a pair is kept.
                if (!userDisplayConfigDic.ContainsKey(displayConfigKey))
                {
                    userDisplayConfigDic.Add(displayConfigKey, userDisplayConfig);
                }

                #region 布局文件升级,且布局文件不存在对应模块或显示类型
                //这里需要做一次合并
                //判断两个版本
                System.Version sysversion = null, useversion;
                if (!System.Version.TryParse(displayConfig.Version, out sysversion))
                {
                    sysversion = new System.Version(1, 0, 0, 0);
                }

                if (!System.Version.TryParse(userDisplayConfig.Version, out useversion))
                {
                    useversion = new System.Version(1, 0, 0, 0);
                }
                // Only display types present in both the template and the saved file get merged.
                // Saved types that are not in the template are not registered in
                // userLayoutConfigDic. Template types that are not in the saved file are added
                // as copies of their template layout.
                if (sysversion > useversion)
                {
                    //系统自减配置比用户配置更高
                    Dictionary<string, TBDisplayItem> dicDisplayItems = displayConfig.Items.ToDictionary(c => c.DisplayType);
                    // ToDictionary above throws on a repeated DisplayType in the template. Saved
                    // items are merged in place and registered directly, so they stay shared with
                    // userDisplayConfig. Saved types absent from the template still remain in
                    // Items and are written back by the save below.
                    foreach (TBDisplayItem item in userDisplayConfig.Items)
                    {
                        if (dicDisplayItems.ContainsKey(item.DisplayType))
                        {
                            string userLayoutKey = GetUserLayoutKey(tradeCompement, tradeRegion, item.DisplayType);
                            if (!userLayoutConfigDic.ContainsKey(userLayoutKey))
                            {
                                TBLayoutConfig sysLayoutConfig = dicDisplayItems[item.DisplayType].LayoutConfig;

                                // Merge changes the layout only when the template layout's own
                                // Version is newer. Its result is ignored, and the saved layout is
                                // registered either way.
                                Merge(sysLayoutConfig, item.LayoutConfig);
                                userLayoutConfigDic.Add(userLayoutKey, item.LayoutConfig);
                            }
                        }
                    }
                    // Runs after the merge loop, so it adds only types the saved file lacked,
                    // appending them at the end of Items.
                    foreach (TBDisplayItem sysItem in displayConfig.Items)
                    {
                        string sysItemUserKey = GetUserLayoutKey(tradeCompement, tradeRegion, sysItem.DisplayType);
                        if (!userLayoutConfigDic.ContainsKey(sysItemUserKey))
                        {
                            TBLayoutConfig userLayout = new TBLayoutConfig(sysItem.LayoutConfig);
                            userLayoutConfigDic.Add(sysItemUserKey, userLayout);
                            userDisplayConfig.Items.Add(new TBDisplayItem()
                            {
                                DisplayType = sysItem.DisplayType,
                                LayoutConfig = userLayout
                            });
                        }
                    }
                    // Stamping the template version and saving at once sends the next start for
                    // this file into the no-upgrade branch.
                    userDisplayConfig.Version = displayConfig.Version;
                    SaveUserLayout(tradeCompement, tradeRegion);//保存用户更新的版本信息
                }
                #endregion
                else
                {
                    #region 布局文件未升级
                    // Without an upgrade, only the saved types are registered. A template type
                    // missing from the saved file gets no user layout, and ReadUserLayout returns
                    // null for it.
                    foreach (TBDisplayItem item in userDisplayConfig.Items)
                    {
                        string userLayoutKey = GetUserLayoutKey(tradeCompement, tradeRegion, item.DisplayType);
                        if (!userLayoutConfigDic.ContainsKey(userLayoutKey))
                        {
                            userLayoutConfigDic.Add(userLayoutKey, item.LayoutConfig);
                        }
                    }
                    #endregion
                }
            }
        }

        TBDisplayConfig LoadSysDisplayConfig(TBTradeCompement tradeCompement, TBTradeRegion tradeRegion)
        {
            string layoutFilePath = GetSysLayoutFileName(tradeCompement, tradeRegion);
            return BriviVik.Common.Serializer.XmlDeserializerFromFile<TBDisplayConfig>(layoutFilePath);
        }
        TBDisplayConfig LoadUserDisplayConfig(TBTradeCompement tradeCompement, TBTradeRegion tradeRegion)
        {
            string layoutFilePath = GetUserLayoutFileName(tradeCompement, tradeRegion);
            return BriviVik.Common.Serializer.XmlDeserializerFromFile<TBDisplayConfig>(layoutFilePath);
        }
        /// <summary>
        /// 载入系统默认布局
        /// </summary>
        /// <param name="tradeCompement"></param>
        /// <param name="tradeRegion"></param>
        /// <param name="displayType"></param>
        /// <returns></returns>
        public TBLayoutConfig LoadSysLayoutConfig(TBTradeCompement tradeCompement, TBTradeRegion tradeRegion, BriviVik.Modules.Model.EDisplayType displayType)
        {
            // The enum's ToString makes this key match the keys built from template DisplayType
            // strings in AppendUserLayout.
            string userLayoutKey = GetSysLayoutKey(tradeCompement, tradeRegion, displayType.ToString());
            if (sysLayoutConfigDic.ContainsKey(userLayoutKey))
            {
                // This is the cached template object itself, so edits to it change what
                // RestoreSysLayout later starts from.
                return sysLayoutConfigDic[userLayoutKey];
            }
            return null;
        }

        /// <summary>
        /// 合并系统布局到用户布局
        /// </summary>
        /// <param name="sysLayoutConfig"></param>
        /// <param name="userLayoutConfig"></param>
        /// <returns></returns>
        bool Merge(TBLayoutConfig sysLayoutConfig, TBLayoutConfig userLayoutConfig)
        {
            System.Version sysversion = null, useversion;
            if (!System.Version.TryParse(sysLayoutConfig.Version, out sysversion))
            {
                sysversion = new System.Version(1, 0, 0, 0);
            }

            if (!System.Version.TryParse(userLayoutConfig.Version, out useversion))
            {
                useversion = new System.Version(1, 0, 0, 0);
            }
            if (sysversion > useversion)
            {
                // Throws on a repeated FieldName in the template. The dictionary starts with every
                // template column and ends up holding only the columns the user layout lacks.
                Dictionary<string, TreeListColumnMetadata> dicMetadatas = sysLayoutConfig.Metadatas.ToDictionary(c => c.FieldName);

                // Walks backwards so that RemoveAt does not shift columns still to be visited.
                for (int i = userLayoutConfig.Metadatas.Count - 1; i >= 0; i--)
                {
                    var userColumn = userLayoutConfig.Metadatas[i];
                    if (dicMetadatas.ContainsKey(userColumn.FieldName))
                    {
                        TreeListColumnMetadata layout = dicMetadatas[userColumn.FieldName];
                        // Caption, visibility and visible position come from the template. Other
                        // properties of the user's column are left as saved.
                        userColumn.Caption = layout.Caption;
                        userColumn.Visible = layout.Visible;
                        userColumn.VisibleIndex = layout.VisibleIndex;
                        dicMetadatas.Remove(userColumn.FieldName);
                    }
                    else
                    {
                        // A column no longer in the template is dropped from the user layout.
                        userLayoutConfig.Metadatas.RemoveAt(i);
                    }
                }

                // Example: template [A,B,C], user [C,A,X]. The first loop drops X and updates A
                // and C, leaving [C,A] and {B}. Here B is inserted at index 1, giving [C,B,A].
                // Index i never exceeds Count, because every template column before i is already
                // in the list or was just inserted.
                for (int i = 0; i < sysLayoutConfig.Metadatas.Count; i++)
                {
                    var templateColumn = sysLayoutConfig.Metadatas[i];
                    if (dicMetadatas.ContainsKey(templateColumn.FieldName))
                    {
                        // A copy of the template metadata is inserted, so the saved layout and the
                        // cached template do not share that object.
                        userLayoutConfig.Metadatas.Insert(i, new TreeListColumnMetadata(templateColumn));
                        dicMetadatas.Remove(templateColumn.FieldName);
                    }
                }

                // Taking the template version makes the next comparison equal, so the same merge
                // does not run again.
                userLayoutConfig.Version = sysLayoutConfig.Version;
                return true;
            }
            return false;
        }
        #endregion
    }
}
