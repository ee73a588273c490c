/*
 * Centralizes the locations of the client's configuration and per-user data files, and reads and
 * writes values in the executable's appSettings. Most paths hang off two roots: UserDataDir, which
 * is users/<current user name>/uidata relative to the working directory, and SettingDirPath, which
 * joins the ConfigPath and SettingsPath app settings. Fixed shipped files live under Resources.
 * Many getters cache their result in a private static field on first read, so a path built then
 * keeps the user who was current at that time, while others rebuild on every access and many
 * create missing directories as a side effect. Page helpers treat a trailing "$" as the marker of
 * a system page and choose the SystemWorkspace or Workspace folder accordingly.
 */
namespace BriviVik.Common
{
    using System;
    using System.Configuration;
    using System.IO;
    using CyvaNix;
    using CyvaNix.Common;
    using CyvaNix.Log;

    public static class SystemConfig
    {
        /// <summary>
        /// Cache for AppType. It stays null until the AppType setting yields a non-empty value.
        /// </summary>
        private static string appType = null;
        /// <summary>
        /// Relative path, so it resolves against the current directory rather than the executable's
        /// folder. It is shared by all users.
        /// </summary>
        public static readonly string DefaultLayoutPath = Path.Combine("Resources", "Layout");
        private const string UserDefaultLayoutDir = "DefaultLayout";
        private static string userDefaultLayoutFilePath = null;
        /// <summary>
        /// UserPrefix and UIDataPrefix frame the user name in UserDataDir:
        /// users/&lt;name&gt;/uidata.
        /// </summary>
        public const string UIDataPrefix = "uidata";
        private static string userDataDir = null;
        private static string tbUserSettingsFile = null;
        private static string userLayoutFilePath = null;
        public const string UserPrefix = "users";
        /// <summary>
        /// Holds the read-only shipped defaults, such as CustomQuote.xml and SysHotKeysFile.xml, as
        /// opposed to the per-install copies under SettingDirPath.
        /// </summary>
        private static readonly string ResourceSettingDir = Path.Combine("Resources", "Setting");
        private static string settingsDir = null;
        private static string userTmpDir = null;
        private static string userBackUpDir = null;
        /// <summary>
        /// The fields from here on are lazily built path caches. Each starts null, and most are set
        /// on the first read of their property and then reused.
        /// </summary>
        private static string quoteServerListFile = null;
        private static string quoteReadTapeFile = null;
        private static string defCustomQuoteFile = null;
        private static string allTradeAccFile = null;
        private static string customQuoteFile = null;
        private static string customOptionQuoteFile = null;
        private static string customIndexQuoteFile = null;
        private static string userCustomIndexSettingsFile = null;
        private static string klinePageSettingFile = null;
        private static string klineFormularTemplateFile = null;
        private static string positionManagerAccountFile = null;
        private static string sysDefaultHotKeysFile = null;
        private static string sysDefaultHotKeysFile_TBQuote = null;
        private static string bankInfoFile = null;
        private static string tradeAccPwdFile = null;
        private static string tradeAccSingleFile = null;
        private static string userSettingFile = null;
        private static string codeCommentFile = null;
        private static string baseDataStatusFile = null;
        private static string tbUserPwdFile = null;
        private static string selectedSoundFile = null;
        private static string sysBenchmarkInterestsFile = null;
        private static string sysCodeTypeBenchmarkPriceFile = null;
        private static string sysStockBenchmarkPriceFile = null;
        private static string sysHotKeysFile = null;
        private static string sysHotKeysFile_TBQuote = null;
        private static string sysFacadeSettingsFile = null;
        private static string sysGeneralSettinsFile = null;
        private static string sysSoundSettingsFile = null;
        private static string sysTradeSettingsFile = null;
        private static string sysQuoteSettingsFile = null;
        private static string colorSettingsFile = null;

        public static string GetAppSetting(string sKey)
        {
            // ConfigurationManager.AppSettings returns null for an absent key, and several getters
            // below interpolate that null into an empty path segment.
            return ConfigurationManager.AppSettings[sKey];
        }

        public static string GetDefaultWorkspaceLayoutFile(string pageName)
        {
            // Concatenates with the separator instead of calling Path.Combine. "Home" gives
            // Resources/Workspace/Home.DAT.
            return DefaultWorkspacePath +
                Path.DirectorySeparatorChar + pageName + ".DAT";
        }

        public static string GetSysSettingFile(string settingName)
        {
            // "Color" gives <ConfigPath>/<SettingsPath>/Color.XML. Reading SettingDirPath creates
            // that folder.
            return Path.Combine(SettingDirPath, $"{settingName}.XML");
        }

        public static string GetDefaultSystemWorkspaceLayoutFile(string pageName)
        {
            return DefaultSystemWorkspacePath +
                Path.DirectorySeparatorChar + pageName + ".DAT";
        }

        public static string GetGridControlDefaultLayoutFileName(string classFullName)
        {
            // Same stripping as LayoutConfigs.SimplifyTypeToFileName but without its empty check,
            // so a null name throws NullReferenceException here.
            return $"{classFullName.Replace(".", "").Replace("-", "").Replace(" ", "")}";
        }

        public static string AppType
        {
            get
            {
                // Because the check is for empty, a missing AppType key makes every read query the
                // configuration again.
                if (string.IsNullOrEmpty(appType))
                {
                    appType = GetAppSetting("AppType");
                }

                return appType;
            }
        }

        public static string UserDefaultLayoutFilePath
        {
            get
            {
                // The path is cached, but existence is checked on every read, so a deleted folder
                // is recreated the next time it is asked for.
                if (string.IsNullOrEmpty(userDefaultLayoutFilePath))
                {
                    userDefaultLayoutFilePath = Path.Combine(UserDataDir, UserDefaultLayoutDir);
                }

                if (!Directory.Exists(userDefaultLayoutFilePath))
                {
                    Directory.CreateDirectory(userDefaultLayoutFilePath);
                }

                return userDefaultLayoutFilePath;
            }
        }

        public static string UserDataDir
        {
            get
            {
                // Rebuilt on every read from SysGlobals.CurrentUser.UserName, so it always
                // reflects the current user; user "u1" gives users/u1/uidata. The folder is
                // created if missing, and CurrentUser must be non-null.
                userDataDir = Path.Combine(UserPrefix, $"{SysGlobals.CurrentUser.UserName}", UIDataPrefix);
                if (!Directory.Exists(userDataDir))
                    Directory.CreateDirectory(userDataDir);
                return userDataDir;
            }
        }

        public static string TBUserSettingsFile
        {
            get
            {
                if (string.IsNullOrEmpty(tbUserSettingsFile))
                {
                    // Despite the name, this is a directory: UserDataDir joined with the
                    // SettingsPath setting. It is created only when first built, and later
                    // per-user files such as QuoteServerListFile live inside it.
                    tbUserSettingsFile = Path.Combine(UserDataDir, $"{SettingsDir}");
                    if (!Directory.Exists(tbUserSettingsFile))
                        Directory.CreateDirectory(tbUserSettingsFile);
                }

                return tbUserSettingsFile;
            }
        }

        public static string UserLayoutFilePath
        {
            get
            {
                if (string.IsNullOrEmpty(userLayoutFilePath))
                {
                    // If the LayoutPath setting is missing, the interpolation yields an empty
                    // segment and the path collapses to UserDataDir itself.
                    userLayoutFilePath = Path.Combine(UserDataDir, $"{GetAppSetting("LayoutPath")}");
                }

                if (!Directory.Exists(userLayoutFilePath))
                {
                    Directory.CreateDirectory(userLayoutFilePath);
                }

                return userLayoutFilePath;
            }
        }

        /// <summary>
        /// Relative and never created here, unlike the user-side workspace folders.
        /// </summary>
        public static string DefaultWorkspacePath { get; } = Path.Combine("Resources", "Workspace");

        public static string DefaultSystemWorkspacePath { get; } = Path.Combine("Resources", "SystemWorkspace");

        public static string ResourcesImagePath
        {
            get
            {
                // Checked and created on every read.
                string path = Path.Combine("Resources", "Images");
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void UpdateAppSetting(string sKey, string sValue)
        {
            try
            {
                // Opens the executable's own .config file. Settings[sKey] is null for a key that
                // is not already present, so the assignment throws and the catch logs it. Only
                // existing keys can be updated.
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                config.AppSettings.Settings[sKey].Value = sValue;
                config.Save();

                // Without the refresh, ConfigurationManager.AppSettings would keep serving the
                // value cached before the save. Fields already cached in this class, such as
                // appType or settingsDir, still keep their old values.
                ConfigurationManager.RefreshSection("appSettings");
            }
            catch (Exception e)
            {
                // Failures are logged, not rethrown, so callers cannot tell whether the save
                // succeeded.
                Logger.Error($"修改配置发生异常:{e.ToString()}");
            }
        }

        public static string GetFullSettingsPath()
        {
            // Anchors the settings path at the application base directory. The other getters stay
            // relative to the current directory, and an absolute SettingDirPath is returned
            // unchanged by Path.Combine.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SettingDirPath);
        }

        public static string DataPrefix
        {
            get
            {
                // Re-read and re-checked on every access. A missing ConfigPath key passes null to
                // Directory.CreateDirectory, which throws ArgumentNullException.
                string path = GetAppSetting("ConfigPath");
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string SettingDirPath
        {
            get
            {
                // Rebuilt and created on every read, so changes to ConfigPath after a
                // RefreshSection take effect here, though SettingsDir stays cached.
                string path = Path.Combine(DataPrefix, $"{SettingsDir}");
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string SettingsDir
        {
            get
            {
                // Cached after the first non-empty value, so UpdateAppSetting on SettingsPath does
                // not affect it afterwards.
                if (string.IsNullOrEmpty(settingsDir))
                {
                    settingsDir = GetAppSetting("SettingsPath");
                }
                return settingsDir;
            }
        }

        /// <summary>
        /// A plain prefix plus a separator, with no directory creation. ConfigPath "Data" gives
        /// "TempData" followed by the separator.
        /// </summary>
        public static string TempDataDir => TempDataPrefix + Path.DirectorySeparatorChar;

        /// <summary>
        /// Prepends "Temp" to the raw ConfigPath string rather than combining paths, and reading
        /// DataPrefix still creates the ConfigPath folder.
        /// </summary>
        public static string TempDataPrefix => $"Temp{DataPrefix}";

        public static string UserTmpDir
        {
            get
            {
                if (string.IsNullOrEmpty(userTmpDir))
                {
                    // Created only when the path is first built. If the folder is deleted later,
                    // it is not recreated by this getter.
                    userTmpDir = Path.Combine(UserDataDir, "Tmp");
                    if (!Directory.Exists(userTmpDir))
                        Directory.CreateDirectory(userTmpDir);
                }
                return userTmpDir;
            }
        }

        public static string UserBackUpDir
        {
            get
            {
                if (string.IsNullOrEmpty(userBackUpDir))
                {
                    userBackUpDir = Path.Combine(UserDataDir, "Backup");
                    if (!Directory.Exists(userBackUpDir))
                        Directory.CreateDirectory(userBackUpDir);
                }

                return userBackUpDir;
            }
        }

        public static string QuoteServerListFile
        {
            get
            {
                if (string.IsNullOrEmpty(quoteServerListFile))
                {
                    // Like most per-user setting files, this one lives in the TBUserSettingsFile
                    // directory and keeps the user who was current at its first read.
                    quoteServerListFile = Path.Combine(TBUserSettingsFile, "QuoteServerListFile.xml");
                }
                return quoteServerListFile;
            }
        }

        public static string QuoteReadTapeFile
        {
            get
            {
                if (string.IsNullOrEmpty(quoteReadTapeFile))
                {
                    quoteReadTapeFile = Path.Combine(TBUserSettingsFile, "QuoteReadTapeFile.xml");
                }

                return quoteReadTapeFile;
            }
        }

        public static string DefFuturesGridLayoutFile
        {
            get
            {
                // Uncached, so it follows the current TBUserSettingsFile, which is itself cached.
                return Path.Combine(TBUserSettingsFile, "DefQuoteGridLayoutFile.xml");
            }
        }

        public static string DefQuoteSettingFile
        {
            get
            {
                return Path.Combine(TBUserSettingsFile, "QuoteSetting.xml");
            }
        }

        public static string DefCustomQuoteFile
        {
            get
            {
                if (string.IsNullOrEmpty(defCustomQuoteFile))
                {
                    // A shipped default under Resources/Setting, and independent of the user.
                    defCustomQuoteFile = Path.Combine(ResourceSettingDir, "CustomQuote.xml");
                }
                return defCustomQuoteFile;
            }
        }

        public static string DefaultQuotesCustomFieldSettingFile => Path.Combine(ResourceSettingDir, "QuotesCustomFieldSetting.XML");

        public static string AllTradeAccFile
        {
            get
            {
                // Recomputed on every read, so unlike its neighbours it tracks the current user.
                allTradeAccFile = Path.Combine(UserDataDir, "AllTradeAccFile.xml");

                return allTradeAccFile;
            }
        }

        public static string CustomQuoteFile
        {
            get
            {
                if (string.IsNullOrEmpty(customQuoteFile))
                {
                    customQuoteFile = Path.Combine(TBUserSettingsFile, $"{GetAppSetting("CustomQuoteFile")}");
                }

                // The CustomQuoteFile setting may contain subfolders. For "Quote/Custom.xml" the
                // Quote folder is created on every read, while the file itself is not.
                var dir = Path.GetDirectoryName(customQuoteFile);
                if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                    Directory.CreateDirectory(dir);

                return customQuoteFile;
            }
        }

        public static string CustomOptionQuoteFile
        {
            get
            {
                if (string.IsNullOrEmpty(customOptionQuoteFile))
                {
                    // No extension is added, unlike the neighbouring .xml files.
                    customOptionQuoteFile = Path.Combine(TBUserSettingsFile, "CustomOptionQuote");
                }

                return customOptionQuoteFile;
            }
        }

        public static string CustomIndexQuoteFile
        {
            get
            {
                if (string.IsNullOrEmpty(customIndexQuoteFile))
                {
                    customIndexQuoteFile = Path.Combine(TBUserSettingsFile, "CustomIndexQuote");
                }

                return customIndexQuoteFile;
            }
        }

        public static string UserCustomIndexSettingsFile
        {
            get
            {
                if (string.IsNullOrEmpty(userCustomIndexSettingsFile))
                {
                    userCustomIndexSettingsFile = Path.Combine(TBUserSettingsFile, "UserCustomIndexSettings.xml");
                }

                return userCustomIndexSettingsFile;
            }
        }

        public static string KlinePageSettingFile
        {
            get
            {
                if (string.IsNullOrEmpty(klinePageSettingFile))
                {
                    // The file name comes entirely from the KlinePageSettingFile app setting. A
                    // missing key leaves the path equal to the directory.
                    klinePageSettingFile = Path.Combine(TBUserSettingsFile, $"{GetAppSetting("KlinePageSettingFile")}");
                }

                return klinePageSettingFile;
            }
        }

        public static string KlineFormularTemplateFile
        {
            get
            {
                if (string.IsNullOrEmpty(klineFormularTemplateFile))
                {
                    klineFormularTemplateFile = Path.Combine(TBUserSettingsFile, $"{GetAppSetting("KlineFormularTemplateFile")}");
                }

                return klineFormularTemplateFile;
            }
        }

        public static string PositionManagerAccountFile
        {
            get
            {
                if (string.IsNullOrEmpty(positionManagerAccountFile))
                {
                    positionManagerAccountFile = Path.Combine(TBUserSettingsFile, "PositionManagerAccountFile.xml");
                }
                return positionManagerAccountFile;
            }
        }

        /// <summary>
        /// These seven are rebuilt on every read but share the cached TBUserSettingsFile directory.
        /// </summary>
        public static string MsgCenterSettingsFile => Path.Combine(TBUserSettingsFile, "MsgCenterSettingsFile.XML");
        public static string MsgSettingsFile => Path.Combine(TBUserSettingsFile, "MsgSettingsFile.XML");
        public static string MsgSettingsLog => Path.Combine(TBUserSettingsFile, "MsgManageLog.log");
        public static string FormSettingsFile => Path.Combine(TBUserSettingsFile, "FormSettings.XML");
        public static string BlackAndWhiteNameSettingsFile => Path.Combine(TBUserSettingsFile, "BlackAndWhiteNameSettings.XML");
        public static string RptTimerSettingsFile => Path.Combine(TBUserSettingsFile, "RptTimerSettings.XML");
        public static string RptTimerAccountsFile => Path.Combine(TBUserSettingsFile, "RptTimerAccounts.XML");

        public static string SysDefaultHotKeysFile
        {
            get
            {
                if (string.IsNullOrEmpty(sysDefaultHotKeysFile))
                {
                    // The shipped default, which pairs with SysHotKeysFile under SettingDirPath.
                    // The same file name is used in both places.
                    sysDefaultHotKeysFile = Path.Combine(ResourceSettingDir, "SysHotKeysFile.xml");
                }

                return sysDefaultHotKeysFile;
            }
        }
        public static string SysDefaultHotKeysFile_TBQuote
        {
            get
            {
                if (string.IsNullOrEmpty(sysDefaultHotKeysFile_TBQuote))
                {
                    sysDefaultHotKeysFile_TBQuote = Path.Combine(ResourceSettingDir, "SysHotKeysFile_TBQuote.xml");
                }

                return sysDefaultHotKeysFile_TBQuote;
            }
        }

        public static string BankInfoFile
        {
            get
            {
                if (string.IsNullOrEmpty(bankInfoFile))
                {
                    // Per-user file under UserDataDir, not under the per-user settings directory,
                    // and named by the BankInfoFile setting.
                    bankInfoFile = Path.Combine(UserDataDir, $"{GetAppSetting("BankInfoFile")}");
                }

                return bankInfoFile;
            }
        }

        public static string TradeAccPwdFile
        {
            get
            {
                if (string.IsNullOrEmpty(tradeAccPwdFile))
                {
                    tradeAccPwdFile = Path.Combine(UserDataDir, $"{GetAppSetting("TradeAccPwdFile")}");
                }
                return tradeAccPwdFile;
            }
        }

        /// <summary>
        /// 成交单单账户配置
        /// </summary>
        public static string TradeAccSingleFile
        {
            get
            {
                if (string.IsNullOrEmpty(tradeAccSingleFile))
                {
                    tradeAccSingleFile = Path.Combine(UserDataDir, $"{GetAppSetting("TradeAccSingleFile")}");
                }
                return tradeAccSingleFile;
            }
        }

        public static string UserSettingFile
        {
            get
            {
                if (string.IsNullOrEmpty(userSettingFile))
                {
                    userSettingFile = Path.Combine(UserDataDir, "UserSetting.XML");
                }
                return userSettingFile;
            }
        }

        /// <summary>
        /// 代码备注
        /// </summary>
        public static string CodeCommentFile
        {
            get
            {
                if (string.IsNullOrEmpty(codeCommentFile))
                {
                    codeCommentFile = Path.Combine(UserDataDir, "CodeComment.XML");
                }
                return codeCommentFile;
            }
        }

        /// <summary>
        /// 参升级界面状态
        /// </summary>
        public static string BaseDataStatusFile
        {
            get
            {
                if (string.IsNullOrEmpty(baseDataStatusFile))
                {
                    baseDataStatusFile = Path.Combine(UserDataDir, "BaseDataStatus.XML");
                }
                return baseDataStatusFile;
            }
        }

        public static string TBUserPwdFile
        {
            get
            {
                if (string.IsNullOrEmpty(tbUserPwdFile))
                    tbUserPwdFile = Path.Combine(SettingDirPath, $"{GetAppSetting("TBUserPwdFile")}");
                return tbUserPwdFile;
            }
        }

        public static string SelectedSoundFile
        {
            get
            {
                if (string.IsNullOrEmpty(selectedSoundFile))
                {
                    selectedSoundFile = Path.Combine(SettingDirPath, $"{GetAppSetting("SelectedSoundFile")}");
                }
                return selectedSoundFile;
            }
        }

        public static string SysBenchmarkInterestsFile
        {
            get
            {
                if (string.IsNullOrEmpty(sysBenchmarkInterestsFile))
                {
                    // The one setting in this group stored as .csv rather than XML.
                    sysBenchmarkInterestsFile = Path.Combine(SettingDirPath, "SysBenchmarkInterestsFile.csv");
                }
                return sysBenchmarkInterestsFile;
            }
        }

        public static string SysCodeTypeBenchmarkPriceFile
        {
            get
            {
                if (string.IsNullOrEmpty(sysCodeTypeBenchmarkPriceFile))
                {
                    sysCodeTypeBenchmarkPriceFile = Path.Combine(SettingDirPath, "SysCodeTypeBenchmarkPriceFile.xml");
                }
                return sysCodeTypeBenchmarkPriceFile;
            }
        }

        public static string SysStockBenchmarkPriceFile
        {
            get
            {
                if (string.IsNullOrEmpty(sysStockBenchmarkPriceFile))
                {
                    sysStockBenchmarkPriceFile = Path.Combine(SettingDirPath, "SysStockBenchmarkPriceFile.xml");
                }
                return sysStockBenchmarkPriceFile;
            }
        }

        public static string SysHotKeysFile
        {
            get
            {
                if (string.IsNullOrEmpty(sysHotKeysFile))
                {
                    // The per-installation copy under SettingDirPath, as distinct from
                    // SysDefaultHotKeysFile in Resources/Setting.
                    sysHotKeysFile = Path.Combine(SettingDirPath, "SysHotKeysFile.xml");
                }
                return sysHotKeysFile;
            }
        }
        public static string SysHotKeysFile_TBQuote
        {
            get
            {
                if (string.IsNullOrEmpty(sysHotKeysFile_TBQuote))
                {
                    sysHotKeysFile_TBQuote = Path.Combine(SettingDirPath, "SysHotKeysFile_TBQuote.xml");
                }
                return sysHotKeysFile_TBQuote;
            }
        }

        public static string SysFacadeSettingsFile
        {
            get
            {
                if (string.IsNullOrEmpty(sysFacadeSettingsFile))
                {
                    sysFacadeSettingsFile = Path.Combine(SettingDirPath, "SysFacadeSettings.XML");
                }
                return sysFacadeSettingsFile;
            }
        }

        public static string SysGeneralSettinsFile
        {
            get
            {
                if (string.IsNullOrEmpty(sysGeneralSettinsFile))
                {
                    sysGeneralSettinsFile = Path.Combine(SettingDirPath, "SysGeneralSettins.XML");
                }
                return sysGeneralSettinsFile;
            }
        }

        public static string SysSoundSettingsFile
        {
            get
            {
                if (string.IsNullOrEmpty(sysSoundSettingsFile))
                {
                    sysSoundSettingsFile = Path.Combine(SettingDirPath, "SysSoundSettings.XML");
                }
                return sysSoundSettingsFile;
            }
        }

        public static string SysTradeSettingsFile
        {
            get
            {
                if (string.IsNullOrEmpty(sysTradeSettingsFile))
                {
                    sysTradeSettingsFile = Path.Combine(SettingDirPath, "SysTradeSettings.XML");
                }
                return sysTradeSettingsFile;
            }
        }

        public static string SysQuoteSettingsFile
        {
            get
            {
                if (string.IsNullOrEmpty(sysQuoteSettingsFile))
                {
                    sysQuoteSettingsFile = Path.Combine(SettingDirPath, "SysQuoteSettings.XML");
                }
                return sysQuoteSettingsFile;
            }
        }

        public static string ColorSettingsFile
        {
            get
            {
                if (string.IsNullOrEmpty(colorSettingsFile))
                {
                    colorSettingsFile = Path.Combine(SettingDirPath, "ColorSettingsFile.XML");
                }
                return colorSettingsFile;
            }
        }

        private static string customPagePath = null;
        private static string systemPagePath = null;
        private static string buildPagePath = null;

        public static bool CheckIsSystemPage(string pageName)
        {
            // A trailing "$" marks a system page. Null or empty names are never system pages.
            return !string.IsNullOrEmpty(pageName) && pageName.EndsWith("$");
        }

        public static string GetSystemPageName(string pageName)
        {
            if (CheckIsSystemPage(pageName))
            {
                return pageName;
            }

            // Idempotent: "Main" becomes "Main$", and "Main$" stays "Main$".
            return $"{pageName}$";
        }

        public static string GetCurrentPageLayoutFile(string pageName)
        {
            var isSysPage = CheckIsSystemPage(pageName);
            // The one-argument overloads infer the page type from the "$" suffix and delegate to
            // the two-argument forms.
            return GetCurrentPageLayoutFile(pageName, isSysPage);
        }

        public static string GetTmpWorkPath(string pageName)
        {
            // The page subfolder under UserTmpDir is not created here.
            return Path.Combine(UserTmpDir, pageName);
        }

        //指定pageName及路径地址，返回工作集文件布局
        public static string GetTmpPageLayoutFile(string path, string pageName)
        {
            // Same layout/attribute naming scheme as the page files below (.DAT and .XML), but the
            // folder is supplied by the caller.
            return Path.Combine(path, pageName + ".DAT");
        }

        //指定pageName及路径地址，返回工作集文件属性
        public static string GetTmpPageAttrFile(string path, string pageName)
        {
            return Path.Combine(path, pageName + ".XML");
        }

        //指定pageName及工作集类型，返回工作集文件布局
        public static string GetCurrentPageLayoutFile(string pageName, bool isSystemPage)
        {
            // The "$" stays part of the file name. "Main$" gives
            // users/<user>/uidata/SystemWorkspace/Main$.DAT, and "Main" with false gives
            // .../Workspace/Main.DAT.
            return Path.Combine((isSystemPage ? SystemPagePath : CustomPagePath), $"{pageName}.DAT");
        }

        public static string GetPageDockAttrFileName(string pageName)
        {
            var isSysPage = CheckIsSystemPage(pageName);
            return GetPageDockAttrFileName(pageName, isSysPage);
        }

        //指定pageName及工作集类型，返回工作集文件属性
        public static string GetPageDockAttrFileName(string pageName, bool isSystemPage)
        {
            // The .XML companion of the .DAT layout, kept in the same folder and chosen by the
            // same system/custom rule.
            return Path.Combine((isSystemPage ? SystemPagePath : CustomPagePath), $"{pageName}.XML");
        }

        //指定pageName及工作集类型，返回保存文件路径（模拟工作集文件保存格式）
        public static string GetWorkspaceFileName(string pageName, bool isSystemPage)
        {
            // Same folder choice as the layout files, but with the .sws extension.
            return string.Format((isSystemPage ? SystemPagePath : CustomPagePath) + Path.DirectorySeparatorChar + pageName + ".sws");
        }

        public static string CustomPagePath
        {
            get
            {
                // Rebuilt on every read so it follows the current user. The folder is created if
                // missing.
                customPagePath = Path.Combine(UserDataDir, "Workspace");
                if (!Directory.Exists(customPagePath))
                {
                    Directory.CreateDirectory(customPagePath);
                }

                return customPagePath;
            }
        }

        public static string SystemPagePath
        {
            get
            {
                systemPagePath = Path.Combine(UserDataDir, "SystemWorkspace");
                if (!Directory.Exists(systemPagePath))
                {
                    Directory.CreateDirectory(systemPagePath);
                }

                return systemPagePath;
            }
        }

        public static string BuildPagePath
        {
            get
            {
                // Rebuilt on every read so it follows the current user, and created if missing.
                buildPagePath = Path.Combine(UserDataDir, "BuildPage");
                if (!Directory.Exists(buildPagePath))
                {
                    Directory.CreateDirectory(buildPagePath);
                }

                return buildPagePath;
            }
        }

        public static string CommoditySettingsDir
        {
            get
            {
                // Ends with a separator so callers can append a file name directly. The folder
                // itself is not created here.
                return Path.Combine(TBUserSettingsFile, "CommoditySetting") + Path.DirectorySeparatorChar;
            }
        }

        public static string DefaultPageURL
        {
            get
            {
                // Both URLs take the futures base address from DefineHelper and append a fixed
                // path.
                return DefineHelper.Instance.UrlInfo.GetUrl(EUrlType.Futures) + "/dalnotia.html";
            }
        }

        public static string F10PageURL
        {
            get
            {
                return DefineHelper.Instance.UrlInfo.GetUrl(EUrlType.Futures) + "/F10";
            }
        }

        public static string WarnningURL
        {
            get
            {
                // Returns null when the WarnURL key is absent.
                return GetAppSetting("WarnURL");
            }
        }

        public static string DeskPageURL
        {
            get
            {
                return GetAppSetting("DeskPageURL");
            }
        }

        public static bool IsFirstRun
        {
            get
            {
                // TryParse leaves false on a missing or unparsable value, so any value other than
                // "true" (in any case) reads as not first run.
                bool.TryParse(GetAppSetting("IsFirstRun"), out bool result);
                return result;
            }
            set
            {
                // Stored as "true" or "false". UpdateAppSetting only succeeds if the IsFirstRun
                // key already exists in the config file.
                UpdateAppSetting("IsFirstRun", value.ToString().ToLower());
            }
        }

        #region 阿里云OSS

        public static string OssAccessId
        {
            get
            {
                // The id and the following value are read live from app settings on each access.
                return GetAppSetting("OssAccessId");
            }
        }

        public static string OssAccessSecret
        {
            get
            {
                return GetAppSetting("OssAccessSecret");
            }
        }

        public static string OssEndpoint
        {
            get
            {
                // Returned as a fixed literal, unlike the two values above that come from app
                // settings.
                return "ddjhDci4X6S1/sNwIripF7Xyc/1PYvwQtW8Ga7Ki0e8=";
            }
        }

        public static string OssBucket
        {
            get
            {
                // Also a fixed literal returned as-is.
                return "XE/BayyXi9CO3+kQd+zjXg==";
            }
        }

        #endregion

        /// <summary>
        /// Private string codes grouped for the AppType setting's values. Being private, they can
        /// be referred to only inside SystemConfig.
        /// </summary>
        private static class AppTypes
        {
            public const string Stable = "-1";
            public const string PublicBeta = "0";
            public const string PrivateBeta = "1";
            public const string Develop = "2";
        }
    }

}
