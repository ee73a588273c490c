/*
 * Holds the application's folder layout, the signed-in user's derived folders, and a set of
 * process-wide flags, all through one lazily built singleton. The private constructor resolves
 * fixed folders under the executable's base directory and creates most of them, while the User
 * setter derives and creates the per-user and temp folders. Database files can be copied into
 * timestamped backup folders, which are later pruned by day and count. StartThreadWork runs two
 * background polling loops that raise ThreadWork and MainThreadWork every 200 ms, and the first
 * loop also triggers a one-time cache cleanup through CheckInitAsync. DayResetTime and
 * NightResetTime combine a time window, a per-hour suppression table and a ten-minute start-up
 * delay.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BriviVik.Entities.SoftUser;

namespace BriviVik.Common
{
    public class AppConfig
    {
        /// <summary>
        /// Built by the static initializer, so the first access to AppConfig runs the constructor
        /// and creates the base folders on disk.
        /// </summary>
        private static AppConfig m_Instance = new AppConfig();

        public static AppConfig Instance
        {
            get
            {
                return m_Instance;
            }
        }

        private AppConfig()
        {
            // -1 marks that CheckInitAsync has not yet run, because CheckInitAsync only works
            // while this count is negative.
            LogicalProcessorsCount = -1;

            // Every path below is rooted at the executable's base directory rather than the
            // working directory.
            _AppPath = AppDomain.CurrentDomain.BaseDirectory;
            _AppResourcesPath = Path.Combine(_AppPath, "Resources");
            _AppTipsXmlPath = Path.Combine(_AppResourcesPath, "TipsXml");
            //策略中心使用的系统方案内置
            _PickStockSystemPlansPath = Path.Combine(_AppResourcesPath, "systemPlans");

            _AppTempPath = Path.Combine(_AppPath, "temp");
            _AppConfigPath = Path.Combine(_AppPath, "config");
            // Until the User setter runs, the current-user path is the users root itself.
            _CurrentUserConfigPath = _UserConfigPath = Path.Combine(_AppPath, "users");
            _DataConfigPath = Path.Combine(_AppPath, "data");
            _DataZippedConfigPath = Path.Combine(_DataConfigPath, "zipped");
            _DataHistoryConfigPath = Path.Combine(_DataConfigPath, "history");
            _FormulaConfigPath = Path.Combine(_AppPath, "Strategy");
            _FormulaDllPath = Path.Combine(_FormulaConfigPath, "formula");

            _LogConfigPath = Path.Combine(_AppPath, "log");
            _SoundConfigPath = Path.Combine(_AppPath, "sound");
            _UpdateConfigPath = Path.Combine(_AppPath, "update");

            // Only these folders are created here; the resources folders are only combined, and
            // temp is created later in the User setter.
            FileCommon.EnsurePath(_AppConfigPath);
            FileCommon.EnsurePath(_UserConfigPath);
            FileCommon.EnsurePath(_DataConfigPath);
            FileCommon.EnsurePath(_DataZippedConfigPath);
            FileCommon.EnsurePath(_DataHistoryConfigPath);
            FileCommon.EnsurePath(_FormulaConfigPath);
            FileCommon.EnsurePath(_FormulaDllPath);
            FileCommon.EnsurePath(_LogConfigPath);
            FileCommon.EnsurePath(_SoundConfigPath);
            FileCommon.EnsurePath(_UpdateConfigPath);
        }

        #region 公共属性

        public string AppName { get; private set; }

        /// <summary>
        /// 获取软件版本描述
        /// </summary>
        /// <param name="bHaveBitProcessInfo">是否包含x32或者x64位程序信息</param>
        /// <returns></returns>
        public string GetSoftVersionDesc(bool bHaveBitProcessInfo)
        {
            // With the flag set, the result is the stored description followed by a space and
            // "x64" or "x86", chosen by the bitness of the running process.
            if (!bHaveBitProcessInfo)
            {
                return m_SoftVersionDesc;
            }
            else
            {
                return string.Format("{0} {1}",
                    m_SoftVersionDesc,
                    CyvaNix.Common.NormalCommon.Is64BitProcess() ? "x64" : "x86");
            }
        }

        /// <summary>
        /// Both values are only kept here and are read back through AppName and GetSoftVersionDesc.
        /// </summary>
        public void SetSoftVersionDesc(string appName, string desc)
        {
            this.AppName = appName;
            this.m_SoftVersionDesc = desc;
        }

        private string m_SoftVersionDesc = string.Empty;

        /// <summary>
        /// Copies one named file between folders when it exists and ignores every failure,
        /// including an existing target, because File.Copy is called without overwrite.
        /// </summary>
        private void CheckAndCopyFile(string srcDirPath, string destDirPath, string fileName)
        {
            var fileToTryBackup = System.IO.Path.Combine(srcDirPath, fileName);

            try
            {
                if (System.IO.File.Exists(fileToTryBackup))
                {
                    System.IO.File.Copy(fileToTryBackup, System.IO.Path.Combine(destDirPath, fileName));
                }
            }
            catch { }
        }

        /// <summary>
        /// Each backup lands in users/&lt;usercode&gt;/databackup/&lt;yyyyMMdd.HHmmss&gt;, a name
        /// that RemoveOldBackupDirs later splits by its first eight characters.
        /// </summary>
        public void BackupDB(string usercode)
        {
            var currentUserConfigPath = Path.Combine(_UserConfigPath, usercode);
            var backupConfigPath = Path.Combine(currentUserConfigPath, "databackup");
            var currentUserBackupConfigPath = Path.Combine(backupConfigPath, DateTime.Now.ToString("yyyyMMdd.HHmmss"));

            FileCommon.EnsurePath(currentUserConfigPath);
            FileCommon.EnsurePath(backupConfigPath);
            // A second backup in the same second reuses the folder name, so it is deleted first
            // and the copies start in an empty folder.
            FileCommon.DirectoryDelete(currentUserBackupConfigPath);
            FileCommon.EnsurePath(currentUserBackupConfigPath);

            //DataExchange
            CheckAndCopyFile(_CurrentUserFormularDataConfigPath, currentUserBackupConfigPath, "xluserinfo");
            // Each file is copied on its own, so a missing or locked file does not stop the
            // others.
            CheckAndCopyFile(_CurrentUserFormularDataConfigPath, currentUserBackupConfigPath, "xlbasic");
            CheckAndCopyFile(_CurrentUserFormularDataConfigPath, currentUserBackupConfigPath, "xlformular");
            CheckAndCopyFile(_CurrentUserDataConfigPath, currentUserBackupConfigPath, "xlaccount");
        }

        /// <summary>
        /// Removes backup folders of one user, either only the newest one or, with bRemoveOld,
        /// everything beyond the per-day limits.
        /// </summary>
        public void RemoveBackupDB(
            string usercode,
            int nMaxCurrentDayBackupCount,
            int nMaxHistoryDayBackupCount,
            bool bRemoveOld)
        {
            // At least one backup from today is always kept in remove-old mode, and a history
            // limit of 0 deletes every folder from earlier days.
            nMaxCurrentDayBackupCount = Math.Max(nMaxCurrentDayBackupCount, 1);
            nMaxHistoryDayBackupCount = Math.Max(nMaxHistoryDayBackupCount, 0);

            var currentUserConfigPath = Path.Combine(_UserConfigPath, usercode);
            var currentUserBackupConfigPath = Path.Combine(currentUserConfigPath, "databackup");
            // A user without a backup folder has nothing to prune, so the method returns without
            // touching the disk.
            if (!Directory.Exists(currentUserConfigPath) || !Directory.Exists(currentUserBackupConfigPath))
            {
                return;
            }

            var currentUserBackupDirInfos = new DirectoryInfo(currentUserBackupConfigPath);
            // Only folder names are passed on; RemoveBackupDirs joins them back onto the backup
            // path.
            var currentUserBackupDirs = currentUserBackupDirInfos.GetDirectories();
            List<string> alStrDirInfos = new List<string>();
            foreach (var item in currentUserBackupDirs)
            {
                alStrDirInfos.Add(item.Name);
            }

            RemoveBackupDirs(alStrDirInfos, nMaxCurrentDayBackupCount, nMaxHistoryDayBackupCount, currentUserBackupConfigPath, bRemoveOld);
        }

        private void RemoveBackupDirs(
            List<string> _alDirPaths,
            int nMaxCurrentDayBackupCount,
            int nMaxHistoryDayBackupCount,
            string _strCurrentUserBackupConfigPath,
            bool bRemoveOld)
        {
            // With no backup folders there is nothing to sort or delete.
            if (_alDirPaths.Count < 1)
            {
                return;
            }

            // Names of the form yyyyMMdd.HHmmss sort by time, so after Reverse the newest backup
            // is at index 0.
            _alDirPaths.Sort();
            _alDirPaths.Reverse();

            if (!bRemoveOld)
            {
                // Without bRemoveOld only the newest folder is deleted, for example the one just
                // written by BackupDB.
                FileCommon.DirectoryDelete(Path.Combine(_strCurrentUserBackupConfigPath, _alDirPaths[0]));
            }
            else
            {
                RemoveOldBackupDirs(_alDirPaths, nMaxCurrentDayBackupCount, nMaxHistoryDayBackupCount, _strCurrentUserBackupConfigPath);
            }
        }

        /// <summary>
        /// Relies on the list being sorted newest first, so the folders it keeps are the latest
        /// ones of each day.
        /// </summary>
        private void RemoveOldBackupDirs(
            List<string> _alDirPaths,
            int nMaxCurrentDayBackupCount,
            int nMaxHistoryDayBackupCount,
            string _strCurrentUserBackupConfigPath)
        {
            var dtCurrent = DateTime.Now;
            var _strCurrentDay = dtCurrent.ToString("yyyyMMdd");
            var alDirPathsToDel = new List<string>();

            List<string> alHistoryDays = new List<string>();
            int nCurCount = 0;
            int nHistoryCount = 0;
            foreach (string strDirPath in _alDirPaths)
            {
                // Each folder name must be at least eight characters, otherwise Substring throws;
                // the eight characters are the yyyyMMdd day part.
                var _strDay = strDirPath.Substring(0, 8);
                if (string.Compare(_strDay, _strCurrentDay) == 0)
                {
                    // Today's folders are kept up to the limit; with a limit of 2 and folders
                    // T.120000, T.090000 and T.080000, the first two are kept and T.080000 is
                    // deleted.
                    if (nCurCount < nMaxCurrentDayBackupCount)
                    {
                        nCurCount++;
                        continue;
                    }
                    alDirPathsToDel.Add(strDirPath);
                }
                else
                {
                    // A day that already kept its newest folder loses any older folder from that
                    // day, so each earlier day keeps one backup at most.
                    if (alHistoryDays.Exists(c => string.Compare(c, _strDay) == 0))
                    {
                        alDirPathsToDel.Add(strDirPath);
                    }
                    else if (nHistoryCount < nMaxHistoryDayBackupCount)
                    {
                        nHistoryCount++;
                        alHistoryDays.Add(_strDay);
                        continue;
                    }
                    else
                    {
                        alDirPathsToDel.Add(strDirPath);
                    }
                }
            }

            // Deletion waits until the scan is finished, so the list being walked is never changed
            // during the loop.
            foreach (var item in alDirPathsToDel)
            {
                FileCommon.DirectoryDelete(Path.Combine(_strCurrentUserBackupConfigPath, item));
            }
        }

        #endregion

        #region 线程

        /// <summary>
        /// The shared stop flag for both loops; it is never reset here, so after StopThreadWork the
        /// loops cannot be restarted with the same value.
        /// </summary>
        private bool m_isThreadCancel = false;
        /// <summary>
        /// 与UI不相关的低频率的后台线程工作函数
        /// </summary>
        public event EventHandler ThreadWork;
        /// <summary>
        /// Each call starts two new background threads, so they do not keep the process alive at
        /// exit, and calling it twice runs two pairs of loops.
        /// </summary>
        public void StartThreadWork()
        {
            new System.Threading.Thread(ThreadFuntion) { IsBackground = true }.Start();
            new System.Threading.Thread(MainThreadFuntion) { IsBackground = true }.Start();
        }
        public void StopThreadWork()
        {
            // The loops check the flag after each sleep, so they stop within about one 200 ms tick
            // plus the time of any running handler.
            m_isThreadCancel = true;
        }
        private void ThreadFuntion()
        {
            // Each tick raises ThreadWork with a null sender and then calls CheckInitAsync; an
            // exception from a handler skips CheckInitAsync for that tick.
            while (m_isThreadCancel == false)
            {
                System.Threading.Thread.Sleep(200);
                if (m_isThreadCancel)
                    break;

                try
                {
                    //线程工作
                    if (ThreadWork != null)
                        ThreadWork(null, EventArgs.Empty);

                    {
                        //工作
                        CheckInitAsync();
                    }
                }
                catch (Exception ex)
                {
                    // Only the message is logged and the loop goes on, so one failing tick does
                    // not end the thread.
                    CyvaNix.Log.Logger.Error(ex.Message);
                }
            }//while
        }
        /// <summary>
        /// 与UI相关的低频率的主线程工作
        /// </summary>
        public event EventHandler MainThreadWork;
        /// <summary>
        /// Raises MainThreadWork on this background thread every 200 ms, so handlers that touch the
        /// UI have to move their work onto the UI thread themselves.
        /// </summary>
        private void MainThreadFuntion()
        {
            while (m_isThreadCancel == false)
            {
                System.Threading.Thread.Sleep(200);
                if (m_isThreadCancel)
                    break;

                try
                {
                    //线程工作
                    if (MainThreadWork != null)
                        MainThreadWork(null, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    // As in the other loop, the error is logged and polling continues.
                    CyvaNix.Log.Logger.Error(ex.Message);
                }
            }//while
        }

        #endregion

        public const string PortfolioReportsImExportDir = "portfolioreportsfdafvdagagfa";

        public void Save()
        {
        }

        /// <summary>
        /// Does its work once; after the processor count is stored it returns at once, provided
        /// that count is not negative.
        /// </summary>
        public void CheckInitAsync()
        {
            if (LogicalProcessorsCount >= 0)
                return;

            // The count is set before the cleanup, so a failure in the cleanup is logged by the
            // calling loop and is not retried on later ticks.
            LogicalProcessorsCount = CyvaNix.Common.NormalCommon.GetLogicalProcessorsCount();
            //清理当前用户缓存
            //清理应用temp下的缓存
            DeleteCurrentUserCache();
            ClearAppCache();
        }

        /// <summary>
        /// 软件启动登陆成功后
        /// </summary>
        public bool bAfterSoftLogin { get; set; }

        /// <summary>
        /// 软件退出进行中
        /// </summary>
        public bool bAppExiting { get; set; }
        /// <summary>
        /// 系统设置已经读取
        /// </summary>
        public bool bSysSettingReaded { get; set; }
        /// <summary>
        /// 用户权限已经初始化
        /// </summary>
        public bool bPrivilegeInited { get; set; }
        public int LogicalProcessorsCount { get; private set; }

        /// <summary>
        /// These four values use the HHmm integer form, for example 9:05 as 905, matching the
        /// comparison in DayResetTime and NightResetTime.
        /// </summary>
        public int DayResetStartTime { get; set; }
        public int DayResetEndTime { get; set; }
        public int NightResetStartTime { get; set; }
        public int NightResetEndTime { get; set; }

        /// <summary>
        /// Captured when the singleton is built and used for the ten-minute start-up delay of both
        /// reset checks.
        /// </summary>
        private DateTime m_AppStartTime = DateTime.Now;
        /// <summary>
        /// Hours for which a reset is already recorded, shared by the day and the night check and
        /// never pruned.
        /// </summary>
        private Dictionary<DateTime, bool> _htResetTimes = new Dictionary<DateTime, bool>();

        public bool DayResetTime
        {
            get
            {
                // True inside the inclusive HHmm window, when the current hour has no recorded
                // reset, and when at least ten minutes have passed since start-up; at 9:05 with a
                // window of 900 to 930 this gives 905, so the check is true unless 9:00 of today
                // is recorded.
                var now = DateTime.Now;
                int HHmm = now.Hour * 100 + now.Minute;
                // The key is today's date plus the current hour, so one recorded reset blocks the
                // check for the rest of that hour.
                DateTime dtKey = now.Date.AddHours(now.Hour);
                return (HHmm >= DayResetStartTime && HHmm <= DayResetEndTime
                    && !_htResetTimes.ContainsKey(dtKey) && (now - this.m_AppStartTime).TotalMinutes >= 10);
            }
        }
        public bool NightResetTime
        {
            get
            {
                var now = DateTime.Now;
                int HHmm = now.Hour * 100 + now.Minute;
                DateTime dtKey = now.Date.AddHours(now.Hour);
                // Same rule as DayResetTime; a window that crosses midnight, such as 2100 to 0230,
                // can never be true because start would be greater than end.
                return (HHmm >= NightResetStartTime && HHmm <= NightResetEndTime
                    && !_htResetTimes.ContainsKey(dtKey) && (now - this.m_AppStartTime).TotalMinutes >= 10);
            }
        }

        /// <summary>
        /// Callers must pass a value cut to the hour, like now.Date.AddHours(now.Hour), or the key
        /// will never match the one the reset checks build.
        /// </summary>
        public void AddSetTime(DateTime dt)
        {
            _htResetTimes[dt] = true;
        }

        public int MinWorkWinWidth
        {
            get
            {
                return 60;
            }
        }
        public int MinWorkWinHeight
        {
            get
            {
                return 60;
            }
        }

        #region 路径字段

        public static bool IsFirstOpen = true;

        public string AppPath
        {
            get
            {
                return _AppPath;
            }
        }
        public string AppTipsXmlPath
        {
            get
            {
                return _AppTipsXmlPath;
            }
        }
        public string AppConfigPath
        {
            get
            {
                return _AppConfigPath;
            }
        }
        //策略中心使用的系统方案内置配置路径
        //这个路径是保证发布时软件安装目录中存在的，而其他目录需要在安装后动态创建的
        public string PickStockSystemPlansPath
        {
            get
            {
                return _PickStockSystemPlansPath;
            }
        }
        public string UserConfigPath
        {
            get
            {
                return _UserConfigPath;
            }
        }
        public string DataConfigPath
        {
            get
            {
                return _DataConfigPath;
            }
        }
        public string DataZippedConfigPath
        {
            get
            {
                return _DataZippedConfigPath;
            }
        }
        public string DataHistoryConfigPath
        {
            get
            {
                return _DataHistoryConfigPath;
            }
        }
        public string FormulaConfigPath
        {
            get
            {
                return _FormulaConfigPath;
            }
        }
        public string FormulaDllPath
        {
            get
            {
                return _FormulaDllPath;
            }
        }
        public string LogConfigPath
        {
            get
            {
                return _LogConfigPath;
            }
        }
        public string SoundConfigPath
        {
            get
            {
                return _SoundConfigPath;
            }
        }
        public string UpdateConfigPath
        {
            get
            {
                return _UpdateConfigPath;
            }
        }
        public string CurrentUserConfigPath
        {
            get
            {
                return _CurrentUserConfigPath;
            }
        }
        public string CurrentUserKChartTemplatePath
        {
            get
            {
                return _CurrentUserKChartTemplatePath;
            }
        }
        public string CurrentOptimizeRptArgs
        {
            get
            {
                return _CurrentUserOptimizeRptArgs;
            }
        }
        public string CurrentPortfolioReports
        {
            get
            {
                return _CurrentUserPortfolioReports;
            }
        }
        /// <summary>
        /// 当前用户 策略平台路径
        /// </summary>
        public string CurrentUserStrategyPlatform
        {
            get
            {
                return _CurrentUserStrategyPlatform;
            }
        }
        public string CurrentUserFormulaConfigPath
        {
            get
            {
                return _CurrentUserFormulaConfigPath;
            }
        }
        public string CurrentUserFormulaDllPath
        {
            get
            {
                return _CurrentUserFormulaDllPath;
            }
        }
        public string StrategyDllTmpPath
        {
            get
            {
                return _StrategyDllTmpPath;
            }
        }
        public string CurrentUserDataConfigPath
        {
            get
            {
                return _CurrentUserDataConfigPath;
            }
        }
        public string CurrentUserFormularDataConfigPath
        {
            get
            {
                return _CurrentUserFormularDataConfigPath;
            }
        }
        public string CurrentUserBugReportPath
        {
            get
            {
                return _CurrentUserBugReportPath;
            }
        }
        public string CurrentUserHistoryDataConfigPath
        {
            get
            {
                return _CurrentUserHistoryDataConfigPath;
            }
        }
        public string CurrentUserZippedDataConfigPath
        {
            get
            {
                return _CurrentUserZippedDataConfigPath;
            }
        }
        public string CurrentUserTradeAccountDBFileName
        {
            get
            {
                return _CurrentUserTradeAccountDBFileName;
            }
        }
        public string CurrentUserCachePath
        {
            get
            {
                return _CurrentUserCachePath;
            }
        }
        public string StrategyProfitCachePath
        {
            get
            {
                return _StrategyProfitCachePath;
            }
        }
        public string StrategyProfitPdfCachePath
        {
            get
            {
                return _StrategyProfitPdfCachePath;
            }
        }

        /// <summary>
        /// 当前日期的策略 Pdf 路径
        /// </summary>
        public string StrategyProfitTodayPdfCachePath
        {
            get
            {
                // Computed on each call from today's date, so it rolls over at midnight; the
                // folder is not created here.
                return Path.Combine(_StrategyProfitPdfCachePath, DateTime.Today.ToString("yyyyMMdd"));
            }
        }

        public string StrategyPickStockCachePath
        {
            get
            {
                return _StrategyPickStockCachePath;
            }
        }

        public string CrashReportName
        {
            get
            {
                return "CrashReport";
            }
        }

        #endregion

        /// <summary>
        /// 数据库模板用户密码
        /// </summary>
        public string strDBTplPwd
        {
            get;
            set;
        }

        /// <summary>
        /// 本地默认密码
        /// </summary>
        public string strLocalPwd
        {
            get;
            set;
        }

        /// <summary>
        /// 停止自动登录脱机数据服务的账户
        /// </summary>
        public bool bStopAutoLoginTradeAccounts
        {
            get;
            set;
        }

        public bool IsSuperSoftAccount { get; private set; }

        /// <summary>
        /// 获取当前用户公式插件路径
        /// </summary>
        /// <returns></returns>
        public string GetCurrentUserFormulaConfigPath(string user)
        {
            // Gives users/<user>/strategy; the User setter creates func, strategy and formula/exp
            // beneath it.
            return System.IO.Path.Combine(_UserConfigPath, user,"strategy");
        }

        public AppUser User
        {
            get
            {
                return _User;
            }
            set
            {
                // Only a different user reassigns the paths; setting the same user again does
                // nothing.
                if (value != _User)
                {
                    _User = value;

                    // A new sign-in clears any exit-in-progress flag from an earlier session.
                    AppConfig.Instance.bAppExiting = false;
                    _CurrentUserConfigPath = Path.Combine(_UserConfigPath, value.Code);
                    // NewUser is set only when the user folder is not there yet.
                    var bNewUser = !FileCommon.PathExists(_CurrentUserConfigPath);
                    {
                        // The same per-user paths are pushed into the CyvaNix helpers, which read
                        // them from there rather than from this class.
                        CyvaNix.Common.CUserEnv.CurrentUserConfigPath = _CurrentUserConfigPath;
                        CyvaNix.Common.DefineHelper.Instance.LastWorkSpaceDirPath = Path.Combine(_CurrentUserConfigPath, "uidata", "Workspace");
                        CyvaNix.Common.DefineHelper.Instance.TPMCsvDirPath = Path.Combine(_CurrentUserConfigPath, "positionmonitor");
                        FileCommon.EnsurePath(CyvaNix.Common.DefineHelper.Instance.TPMCsvDirPath);
                        CyvaNix.Common.DefineHelper.Instance.WeightSettingCsvDirPath = Path.Combine(_CurrentUserConfigPath, "weightsetting");
                        FileCommon.EnsurePath(CyvaNix.Common.DefineHelper.Instance.WeightSettingCsvDirPath);

                        _CurrentUserFormulaConfigPath = this.GetCurrentUserFormulaConfigPath(value.Code);
                        FileCommon.EnsurePath(_CurrentUserFormulaConfigPath);
                        _CurrentUserKChartTemplatePath = Path.Combine(_CurrentUserConfigPath, "template");
                        FileCommon.EnsurePath(_CurrentUserKChartTemplatePath);
                        _CurrentUserOptimizeRptArgs = Path.Combine(_CurrentUserConfigPath, "optimizerptargs");
                        FileCommon.EnsurePath(_CurrentUserOptimizeRptArgs);
                        _CurrentUserPortfolioReports = Path.Combine(_CurrentUserConfigPath, "portfolioreports");
                        FileCommon.EnsurePath(_CurrentUserPortfolioReports);
                        _CurrentUserStrategyPlatform = Path.Combine(_CurrentUserConfigPath, "strategyplatform");
                        FileCommon.EnsurePath(_CurrentUserStrategyPlatform);
                        // The cache path is only assigned, not created; DeleteCurrentUserCache
                        // removes it when it exists.
                        _CurrentUserCachePath = Path.Combine(_CurrentUserConfigPath, "cache");
                        // The temp subfolders are shared by all users, since they sit under the
                        // application temp folder and not under the user folder.
                        FileCommon.EnsurePath(_AppTempPath);
                        _StrategyProfitCachePath = Path.Combine(_AppTempPath, "profits");
                        FileCommon.EnsurePath(_StrategyProfitCachePath);
                        _StrategyProfitPdfCachePath = Path.Combine(_AppTempPath, "profitPdfs");
                        FileCommon.EnsurePath(_StrategyProfitPdfCachePath);
                        _StrategyPickStockCachePath = Path.Combine(_AppTempPath, "pickStock");
                        FileCommon.EnsurePath(_StrategyPickStockCachePath);
                        _StrategyDllTmpPath = Path.Combine(_AppTempPath, "strategydlls");
                        FileCommon.EnsurePath(_StrategyDllTmpPath);

                        var _strCurUserFormulaFuncConfigPath = Path.Combine(_CurrentUserFormulaConfigPath, "func");
                        var _strCurUserStrategyConfigPath = Path.Combine(_CurrentUserFormulaConfigPath, "strategy");
                        FileCommon.EnsurePath(_strCurUserFormulaFuncConfigPath);
                        FileCommon.EnsurePath(_strCurUserStrategyConfigPath);

                        var _strCurUserFormulaConfigPath = Path.Combine(_CurrentUserFormulaConfigPath, "formula");
                        FileCommon.EnsurePath(_strCurUserFormulaConfigPath);
                        _CurrentUserFormulaDllPath = Path.Combine(_strCurUserFormulaConfigPath, "exp");
                        FileCommon.EnsurePath(_CurrentUserFormulaDllPath);

                        // NewUser is only ever set to true here, never cleared.
                        if (bNewUser)
                        {
                            _User.NewUser = true;
                        }

                    }
                    // The flag is recomputed on every user change, true only when the user code
                    // equals the fixed code.
                    this.IsSuperSoftAccount = string.Compare("tbsh", value.Code) == 0;
                }
            }
        }

        public string FuncHelpUlr { get; set; }

        public string JumpAppUrl { get; set; }

        public string JumpShopUrl { get; set; }

        public string JumpResetPwdUrl { get; set; }

        public bool TacticRunManagerViewIsRunning { get; set; }



        #region 私有变量
        private AppUser _User;
        private string _AppPath = string.Empty;
        private string _AppResourcesPath = string.Empty;
        private string _PickStockSystemPlansPath = string.Empty;
        private string _AppTipsXmlPath = string.Empty;
        private string _AppConfigPath = string.Empty;
        private string _AppTempPath = string.Empty;
        private string _UserConfigPath = string.Empty;
        private string _CurrentUserConfigPath = string.Empty;
        private string _DataConfigPath = string.Empty;
        private string _DataZippedConfigPath = string.Empty;
        private string _DataHistoryConfigPath = string.Empty;
        private string _FormulaConfigPath = string.Empty;
        private string _FormulaDllPath = string.Empty;
        private string _LogConfigPath = string.Empty;
        private string _SoundConfigPath = string.Empty;
        private string _UpdateConfigPath = string.Empty;
        private string _UserProfileConfigPath = string.Empty;
        private string _CurrentUserKChartTemplatePath = string.Empty;
        private string _CurrentUserOptimizeRptArgs = string.Empty;
        private string _CurrentUserPortfolioReports = string.Empty;
        private string _CurrentUserStrategyPlatform = string.Empty;
        private string _CurrentUserFormulaConfigPath = string.Empty;
        private string _CurrentUserFormulaDllPath = string.Empty;
        private string _StrategyDllTmpPath = string.Empty;
        private string _CurrentUserDataConfigPath = string.Empty;
        private string _CurrentUserFormularDataConfigPath = string.Empty;
        private string _CurrentUserBugReportPath = string.Empty;
        private string _CurrentUserHistoryDataConfigPath = string.Empty;
        private string _CurrentUserZippedDataConfigPath = string.Empty;
        private string _CurrentUserTradeAccountDBFileName = string.Empty;
        private string _CurrentUserCachePath = string.Empty;
        private string _StrategyProfitCachePath = string.Empty;
        private string _StrategyProfitPdfCachePath = string.Empty;
        private string _StrategyPickStockCachePath = string.Empty;

        #endregion

        /// <summary>
        /// Removes the current user's cache folder and its contents, and does nothing when it does
        /// not exist; delete failures such as locked files are ignored.
        /// </summary>
        public void DeleteCurrentUserCache()
        {
            if (!Directory.Exists(this.CurrentUserCachePath))
            {
                return;
            }

            try
            {
                Directory.Delete(this.CurrentUserCachePath, true);
            }
            catch
            { }
        }

        public void ClearAppCache()
        {
            // Clearing the temp folder can take its subfolders with it, so the four temp paths are
            // created again right after.
            FileCommon.ClearDirectorie(_AppTempPath);
            FileCommon.EnsurePath(_StrategyProfitCachePath);
            FileCommon.EnsurePath(_StrategyProfitPdfCachePath);
            FileCommon.EnsurePath(_StrategyPickStockCachePath);
            FileCommon.EnsurePath(_StrategyDllTmpPath);
            // Also deletes one named file under SystemConfig.BuildPagePath if it is there; a
            // failure here is not caught and goes to the caller.
            string fileToDel = Path.Combine(SystemConfig.BuildPagePath, "账户透视.sws");
            if (File.Exists(fileToDel))
            {
                File.Delete(fileToDel);
            }
        }
    }
}
