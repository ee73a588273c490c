/*
 * AppConfig is a process-wide singleton that builds the application's directory layout under the
 * base directory and, once a user is assigned, a per-user layout under users/<code>, exposing
 * every path through read-only properties. Besides paths it holds login and exit flags, version
 * text and reset-window settings. It also makes and prunes timestamped backup folders of user
 * database files. A background loop started by StartThreadWork raises ThreadWork about every 200
 * ms and runs CheckInitAsync, which does its work once. EResetDataFlag is a separate flags enum
 * whose members combine by bitwise OR.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using ZenleTec.Modules.Entities.SoftUser;
using CyvaNix.Log;
using CyvaNix.Common;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;
using Microsoft.Win32;

namespace ZenleTec.Modules.Services
{
    /// <summary>
    /// 程序配置
    /// </summary>
    public class AppConfig
    {
        #region  singleton
        /// <summary>
        /// Created by the static field initializer on first use of the type, so the constructor's
        /// directory creation runs then; an exception thrown there surfaces as a
        /// TypeInitializationException.
        /// </summary>
        static AppConfig m_Instance = new AppConfig();

        /// <summary>
        /// Only access point; the private constructor prevents other instances.
        /// </summary>
        public static AppConfig Instance
        {
            get { return m_Instance; }
        }

        #endregion  singleton



        #region 属性
        // thread controll
        private bool m_isThreadCancel = false;
        // Application Start Time
        private DateTime m_AppStartTime = DateTime.Now;

        /// <summary>
        /// Stays empty until SetSoftVersionDesc is called, so GetSoftVersionDesc returns only the
        /// bitness suffix before that.
        /// </summary>
        private string m_SoftVersionDesc = string.Empty;

        public const string PortfolioReportsImExportDir = "portfolioreportsfdafvdagagfa";

        //是否刚登陆软件
        private bool m_bAfterSoftLogin;

        // 程序基准路径
        private string _AppPath = string.Empty;
        // 是否正在关闭软件
        private bool m_bAppExiting;
        // 全局配置路径
        private string _AppConfigPath = string.Empty;
        // 程序临时文件目录
        private string _AppTempPath = string.Empty;
        // 用户配置目录
        private string _UserConfigPath = string.Empty;
        // 当前用户的配置目录
        private string _CurrentUserConfigPath = string.Empty;
        // 数据配置目录
        private string _DataConfigPath = string.Empty;
        // 压缩的tick数据目录
        private string _DataZippedConfigPath = string.Empty;
        /// 数据盘特殊目录下数据存储目录
        private string _DataHistoryConfigPath = string.Empty;
        // 程序公式配置目录
        private string _FormulaConfigPath = string.Empty;
        // 程序公式文件目录
        private string _FormulaDllPath = string.Empty;
        // 程序日志目录
        private string _LogConfigPath = string.Empty;
        // 程序声音配置目录
        private string _SoundConfigPath = string.Empty;
        // 程序更新目录
        private string _UpdateConfigPath = string.Empty;
        // 当前用户的个人配置目录
        private string _UserProfileConfigPath = string.Empty;
        // 当前用户的K线模板目录
        private string _CurrentUserKChartTemplatePath = string.Empty;
        // 当前用户的策略计算报告规则参数目录
        private string _CurrentUserOptimizeRptArgs = string.Empty;
        // 当前用户的组合策略报告规则参数目录
        private string _CurrentUserPortfolioReports = string.Empty;
        // 当前用户的策略选优规则参数目录
        private string _CurrentUserStrategyPlatform = string.Empty;
        // 当前用户的公式根目录
        private string _CurrentUserFormulaConfigPath = string.Empty;
        // 当前用户的公式编译目录
        private string _CurrentUserFormulaDllPath = string.Empty;
        // 当前用户的策略编译目录
        private string _StrategyDllTmpPath = string.Empty;
        // 当前用户的品种数据目录
        private string _CurrentUserDataConfigPath = string.Empty;
        // 当前用户的公式数据目录
        private string _CurrentUserFormularDataConfigPath = string.Empty;
        // 当前用户的BUG报告目录
        private string _CurrentUserBugReportPath = string.Empty;
        // 当前用户的数据历史目录
        private string _CurrentUserHistoryDataConfigPath = string.Empty;
        // 当前用户的zip数据目录
        private string _CurrentUserZippedDataConfigPath = string.Empty;
        // 交易账户保存文件目录
        private string _CurrentUserTradeAccountDBFileName = string.Empty;
        // 当前用户的缓存目录
        private string _CurrentUserCachePath = string.Empty;
        // 策略盈亏缓存
        private string _StrategyProfitCachePath = string.Empty;


        /// <summary>
        /// 构造函数
        /// </summary>
        private AppConfig()
        {
            // -1 marks that CheckInitAsync has not run yet; any value of zero or more makes it
            // return at once.
            LogicalProcessorsCount = -1;
            _AppPath = AppDomain.CurrentDomain.BaseDirectory;
            _AppTempPath = Path.Combine(_AppPath, "temp");
            _AppConfigPath = Path.Combine(_AppPath, "config");
            // Until a User is assigned, the current-user path is the shared users root.
            _CurrentUserConfigPath = _UserConfigPath = Path.Combine(_AppPath, "users");
            _DataConfigPath = Path.Combine(_AppPath, "data");
            // The zipped and history paths are built from _DataConfigPath, so they must follow its
            // assignment.
            _DataZippedConfigPath = Path.Combine(_DataConfigPath, "zipped");
            _DataHistoryConfigPath = Path.Combine(_DataConfigPath, "history");
            _FormulaConfigPath = Path.Combine(_AppPath, "Strategy");
            // The global formula folder sits inside the Strategy folder, so it is combined from
            // that path.
            _FormulaDllPath = Path.Combine(_FormulaConfigPath, "formula");
            _LogConfigPath = Path.Combine(_AppPath, "log");
            _SoundConfigPath = Path.Combine(_AppPath, "sound");
            _UpdateConfigPath = Path.Combine(_AppPath, "update");

            // 确认路径存在
            FileCommon.EnsurePath(_AppConfigPath);
            // Every path except the temp folder is created here; the temp folder is only created
            // by the User setter and by the re-creation in ClearAppCache.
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
        /// <summary>
        /// 当前登陆软件的软件类型名
        /// </summary>
        public string AppName { get; private set; }
        /// <summary>
        /// 当前软件的版本描述
        /// </summary>
        /// <returns></returns>
        public string GetSoftVersionDesc(bool bHaveBitProcessInfo)
        {
            // With true the process bitness is appended after a space, e.g. a description "V1" in
            // a 64-bit process yields "V1 x64"; with false the stored text is returned unchanged.
            if (bHaveBitProcessInfo == false) return m_SoftVersionDesc;
            else return string.Format("{0} {1}", m_SoftVersionDesc, NormalCommon.Is64BitProcess() ? "x64" : "x86");
        }
        /// <summary>
        /// 设置软件的版本描述
        /// </summary>
        /// <param name="desc"></param>
        public void SetSoftVersionDesc(string appName, string desc)
        {
            // The application name and version text are always replaced together.
            AppName = appName;
            m_SoftVersionDesc = desc;
        }
        /// <summary>
        /// Copies one named file between folders if it exists; a missing source is skipped, and any
        /// failure, including an existing destination file, which File.Copy without overwrite
        /// rejects, is swallowed.
        /// </summary>
        private void CheckAndCopyFile(string srcDirPath, string destDirPath, string fileName)
        {
            string strSrc = Path.Combine(srcDirPath, fileName);
            try
            {
                if (File.Exists(strSrc))
                {
                    File.Copy(strSrc, Path.Combine(destDirPath, fileName));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 备份数据库文件
        /// </summary>
        /// <param name="usercode">用户登录代码</param>
        public void BackupDB(string usercode)
        {
            //当前用户配置
            string strUserConfigPath = Path.Combine(_UserConfigPath, usercode);
            // Backups live under users/<code>/databackup, built from the users root and the passed
            // code rather than from the current-user path, so any user's folder can be targeted.
            string strCurrentUserBackupConfigPath = Path.Combine(strUserConfigPath, "databackup");

            // 备份数据不区分软件类型
            string strBackupFolder = Path.Combine(strCurrentUserBackupConfigPath, DateTime.Now.ToString("yyyyMMdd.HHmmss"));
            // The folder name is an eight-digit day, a dot and a six-digit time, which
            // RemoveOldBackupDirs relies on when it reads the first eight characters as the day.
            FileCommon.EnsurePath(strUserConfigPath);
            FileCommon.EnsurePath(strCurrentUserBackupConfigPath);

            // A folder with the same second-resolution name is removed first, so the copies start
            // in an empty folder instead of failing on existing files.
            FileCommon.DirectoryDelete(strBackupFolder);
            FileCommon.EnsurePath(strBackupFolder);

            // 备份文件
            CheckAndCopyFile(_CurrentUserFormularDataConfigPath, strBackupFolder, "xluserinfo");
            CheckAndCopyFile(_CurrentUserFormularDataConfigPath, strBackupFolder, "xlbasic");
            CheckAndCopyFile(_CurrentUserFormularDataConfigPath, strBackupFolder, "xlformular");
            CheckAndCopyFile(_CurrentUserDataConfigPath, strBackupFolder, "xlaccount");
        }
        /// <summary>
        /// 删除备份数据库文件
        /// </summary>
        /// <param name="usercode">用户登录代码</param>
        /// <param name="nMaxCurrentDayBackupCount"></param>
        /// <param name="nMaxHistoryDayBackupCount"></param>
        /// <param name="bRemoveOld"></param>
        public void RemoveBackupDB(string usercode, int nMaxCurrentDayBackupCount,
            int nMaxHistoryDayBackupCount, bool bRemoveOld)
        {
            // At least one backup of today is always kept, while older days may all be removed.
            nMaxCurrentDayBackupCount = Math.Max(nMaxCurrentDayBackupCount, 1);// 至少留1个
            nMaxHistoryDayBackupCount = Math.Max(nMaxHistoryDayBackupCount, 0);// 可以一个不留

            //当前用户配置
            string strUserConfigPath = Path.Combine(_UserConfigPath, usercode);
            string strCurrentUserBackupConfigPath = Path.Combine(strUserConfigPath, "databackup");

            // With no user folder or no backup folder there is nothing to prune, so the method
            // returns silently.
            if (!Directory.Exists(strUserConfigPath)
             || !Directory.Exists(strCurrentUserBackupConfigPath)) return;

            var dir = new DirectoryInfo(strCurrentUserBackupConfigPath);
            // Only subfolder names are gathered; files directly under databackup are ignored.
            DirectoryInfo[] dirs = dir.GetDirectories();
            var list = new List<string>();
            foreach (DirectoryInfo d in dirs)
            {
                list.Add(d.Name);
            }

            RemoveBackupDirs(list, nMaxCurrentDayBackupCount, nMaxHistoryDayBackupCount,
                strCurrentUserBackupConfigPath, bRemoveOld);
        }
        /// <summary>
        /// Sorts names and reverses them so the newest backup comes first, then either deletes just
        /// the newest folder or applies the retention rules.
        /// </summary>
        private void RemoveBackupDirs(List<string> _alDirPaths, int nMaxCurrentDayBackupCount,
            int nMaxHistoryDayBackupCount, string _strCurrentUserBackupConfigPath, bool bRemoveOld)
        {
            // An empty backup folder ends the method before the list is indexed.
            if (_alDirPaths.Count < 1) return;

            // For names of the form day.time, sorting orders them chronologically, and reversing
            // puts the latest at index 0.
            _alDirPaths.Sort();
            _alDirPaths.Reverse();

            if (!bRemoveOld)
            {
                // When bRemoveOld is false, only the newest backup folder is deleted and the
                // retention counts are not used.
                FileCommon.DirectoryDelete(Path.Combine(_strCurrentUserBackupConfigPath, _alDirPaths[0]));
                return;
            }

            RemoveOldBackupDirs(_alDirPaths, nMaxCurrentDayBackupCount, nMaxHistoryDayBackupCount,
                _strCurrentUserBackupConfigPath);
        }
        /// <summary>
        /// Walks folders newest first: today's folders are kept up to nMaxCurrentDayBackupCount;
        /// each older day keeps only its newest folder, for at most nMaxHistoryDayBackupCount
        /// distinct days. Example with limits 2 and 1 and folders T3, T2, T1 of today, then Y2, Y1
        /// of one day and Z1 of an earlier day: T3 and T2 are kept, T1 is removed, Y2 is kept, Y1
        /// is removed because its day is already counted, and Z1 is removed because the day limit
        /// is reached.
        /// </summary>
        private void RemoveOldBackupDirs(List<string> _alDirPaths, int nMaxCurrentDayBackupCount,
            int nMaxHistoryDayBackupCount, string _strCurrentUserBackupConfigPath)
        {
            DateTime dt = DateTime.Now;
            // Today's key uses the same eight-digit day format as the folder names, so a plain
            // string comparison tells today's backups apart.
            string strCurrentDay = dt.ToString("yyyyMMdd");


            var listRemoveDirs = new List<string>();
            var listHistoryDays = new List<string>();

            int nCurrentCount = 0;
            int nHistoryCount = 0;
            foreach (string strDir in _alDirPaths)
            {
                // Every folder name must be at least eight characters long; a shorter name makes
                // Substring throw, and nothing in this method catches it.
                string _strDay = strDir.Substring(0, 8);
                if (string.Compare(_strDay, strCurrentDay) == 0)
                {
                    if (nCurrentCount < nMaxCurrentDayBackupCount)
                    {
                        nCurrentCount++;
                        continue;
                    }

                    listRemoveDirs.Add(strDir);
                    continue;
                }

                // A later folder of an already kept day fails the first test and is removed, so
                // each older day keeps only its newest backup.
                if (!listHistoryDays.Exists(c => string.Compare(c, _strDay) == 0)
                 && nHistoryCount < nMaxHistoryDayBackupCount)
                {
                    nHistoryCount++;
                    listHistoryDays.Add(_strDay);
                    continue;
                }

                listRemoveDirs.Add(strDir);
            }

            // Folders are only deleted after every name has been classified.
            foreach (string strDir in listRemoveDirs)
            {
                FileCommon.DirectoryDelete(Path.Combine(_strCurrentUserBackupConfigPath, strDir));
            }
        }

        #region 线程
        /// <summary>
        /// Raised on the background thread with a null sender, so handlers run off the UI thread.
        /// </summary>
        public event EventHandler ThreadWork;
        /// <summary>
        /// 开启线程
        /// </summary>
        public void StartThreadWork()
        {
            // Each call starts another thread running the same loop; as a background thread it
            // does not keep the process alive at exit.
            Thread t = new Thread(this.ThreadFuntion);
            t.IsBackground = true;
            t.Start();
        }
        /// <summary>
        /// 停止线程
        /// </summary>
        public void StopThreadWork()
        {
            // Sets the cancel flag; the loop sees it within about one 200 ms sleep, and the thread
            // is not joined. Nothing in this class clears the flag, so a thread started after this
            // exits at once.
            m_isThreadCancel = true;
        }

        /// <summary>
        /// 线程工作函数
        /// </summary>
        private void ThreadFuntion()
        {
            // The flag is checked again right after the sleep, so no event is raised once a stop
            // was requested during the wait.
            while (!m_isThreadCancel)
            {
                Thread.Sleep(200);
                if (m_isThreadCancel)
                    break;
                // An exception from a handler or from CheckInitAsync is logged by message only and
                // the loop keeps running.
                try
                {
                    if (ThreadWork != null)
                        ThreadWork(null, EventArgs.Empty);
                    // Runs on every tick, but after its first full run it returns immediately.
                    CheckInitAsync();
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                }
            }
        }
        #endregion 线程

        public void Save()
        {
        }

        /// <summary>
        /// Runs its body only while LogicalProcessorsCount is negative; the count is stored before
        /// the cache is cleared, so a failure during clearing is not retried on the next tick.
        /// </summary>
        public void CheckInitAsync()
        {
            if (LogicalProcessorsCount >= 0) return;

            LogicalProcessorsCount = NormalCommon.GetLogicalProcessorsCount();

            // 删除缓存
            DeleteCurrentUserCache();
            // Before a User is assigned, the cache path is empty, Directory.Exists returns false,
            // and only the application cache is cleared.
            ClearAppCache();
        }

        /// <summary>
        /// 是否刚登陆软件
        /// </summary>
        public bool bAfterSoftLogin {
            get { return m_bAfterSoftLogin; }
            set { m_bAfterSoftLogin = value; }
        }

        /// <summary>
        /// 是否正在关闭软件
        /// </summary>
        public bool bAppExiting
        {
            get { return m_bAppExiting; }
            set { m_bAppExiting = value; }
        }
        /// <summary>
        /// 交易预读程序设置
        /// </summary>
        public bool bSysSettingReaded { get; set; }
        /// <summary>
        /// 权限初始化
        /// </summary>
        public bool bPrivilegeInited { get; set; }
        /// <summary>
        /// 逻辑CPU数目
        /// </summary>
        public int LogicalProcessorsCount { get; private set; }
        /// <summary>
        /// 交易日开始重置时间
        /// </summary>
        public int DayResetStartTime { get; set; }
        /// <summary>
        /// 交易日结束重置时间
        /// </summary>
        public int DayResetEndTime { get; set; }
        /// <summary>
        /// 交易夜开始重置时间
        /// </summary>
        public int NightResetStartTime { get; set; }
        /// <summary>
        /// 交易夜结束重置时间
        /// </summary>
        public int NightResetEndTime { get; set; }
        /// <summary>
        /// 交易日是否是重置报价的时间
        /// </summary>
        public bool DayResetTime {
            get
            {
                // Clock times are packed as HHmm integers, e.g. 8:55 becomes 855, matching how
                // DayResetStartTime and DayResetEndTime are compared.
                DateTime now = DateTime.Now;
                int nCurrentTime = now.Hour * 100 + now.Minute;
                // The current hour, truncated to the hour, is the key that AddSetTime must have
                // stored to suppress a second reset in the same hour.
                DateTime clearTime = now.Date.AddHours(now.Hour);
                // True only inside the inclusive window, for an hour not yet recorded, and at
                // least ten minutes after startup; a window whose start is later than its end
                // never matches, since it cannot wrap past midnight.
                return (nCurrentTime >= DayResetStartTime
                    && nCurrentTime <= DayResetEndTime
                    && !_htResetTimes.ContainsKey(clearTime)
                    && (now - m_AppStartTime).TotalMinutes >= 10);
            }
        }
        /// <summary>
        /// 交易夜是否是重置报价的时间
        /// </summary>
        public bool NightResetTime
        {
            get
            {
                // Same HHmm packing and hour key as DayResetTime, applied to the night window.
                DateTime now = DateTime.Now;
                int nCurrentTime = now.Hour * 100 + now.Minute;
                DateTime clearTime = now.Date.AddHours(now.Hour);
                // The ten-minute guard from startup and the recorded-hour check are shared with
                // the day window.
                return (nCurrentTime >= NightResetStartTime
                    && nCurrentTime <= NightResetEndTime
                    && !_htResetTimes.ContainsKey(clearTime)
                    && (now - m_AppStartTime).TotalMinutes >= 10);
            }
        }
        /// <summary>
        /// Hours in which a reset was already done; the values are never read, only the keys.
        /// </summary>
        private Dictionary<DateTime, bool> _htResetTimes = new Dictionary<DateTime, bool>();
        public void AddSetTime(DateTime dt)
        {
            // Indexer assignment makes a repeated hour harmless. The key must equal the date plus
            // the whole hour, e.g. any time between 21:00 and 21:59 must be stored as 21:00 of
            // that day, or the reset properties will not find it.
            _htResetTimes[dt] = true;
        }

        /// <summary>
        /// 最小主窗口宽度[暂时使用固定值]
        /// </summary>
        public int MinWorkWinWidth
        {
            // Both minimum window sizes are fixed at 60.
            get { return 60; }
        }
        /// <summary>
        /// 最小主窗口高度[暂时最小]
        /// </summary>
        public int MinWorkWinHeight
        {
            get { return 60; }
        }
        /// <summary>
        /// 程序基准路径
        /// </summary>
        public string AppPath
        {
            get { return _AppPath; }
        }
        /// <summary>
        /// 全局配置路径
        /// </summary>
        public string AppConfigPath
        {
            get { return _AppConfigPath; }
        }
        /// <summary>
        /// 用户配置目录
        /// </summary>
        public string UserConfigPath
        {
            get { return _UserConfigPath; }
        }
        /// <summary>
        /// 数据配置目录
        /// </summary>
        public string DataConfigPath
        {
            get { return _DataConfigPath; }
        }
        /// <summary>
        /// 压缩的TICK数据目录
        /// </summary>
        public string DataZippedConfigPath
        {
            get { return _DataZippedConfigPath; }
        }
        /// <summary>
        /// 数据盘特殊目录下数据存储目录
        /// </summary>
        public string DataHistoryConfigPath
        {
            get { return _DataHistoryConfigPath; }
        }
        /// <summary>
        /// 程序公式配置目录
        /// </summary>
        public string FormulaConfigPath
        {
            get { return _FormulaConfigPath; }
        }
        /// <summary>
        /// 程序公式文件目录
        /// </summary>
        public string FormulaDllPath
        {
            get { return _FormulaDllPath; }
        }
        /// <summary>
        /// 程序日志目录
        /// </summary>
        public string LogConfigPath
        {
            get { return _LogConfigPath; }
        }
        /// <summary>
        /// 程序声音配置目录
        /// </summary>
        public string SoundConfigPath
        {
            get { return _SoundConfigPath; }
        }
        /// <summary>
        /// 程序更新目录
        /// </summary>
        public string UpdateConfigPath
        {
            get { return _UpdateConfigPath; }
        }

        /// <summary>
        /// 当前登陆用户的配置目录
        /// </summary>
        public string CurrentUserConfigPath
        {
            get { return _CurrentUserConfigPath; }
        }

        /// <summary>
        /// 当前登陆用户的K线模板目录
        /// </summary>
        public string CurrentUserKChartTemplatePath
        {
            get { return _CurrentUserKChartTemplatePath; }
        }
        /// <summary>
        /// 当前登陆用户的策略计算报告规则参数目录
        /// </summary>
        public string CurrentOptimizeRptArgs
        {
            get { return _CurrentUserOptimizeRptArgs; }
        }
        /// <summary>
        /// 当前登陆用户的组合策略报告规则参数目录
        /// </summary>
        public string CurrentPortfolioReports
        {
            get { return _CurrentUserPortfolioReports; }
        }
        /// <summary>
        /// 当前登陆用户的策略选优规则参数目录
        /// </summary>
        public string CurrentUserStrategyPlatform
        {
            get { return _CurrentUserStrategyPlatform; }
        }
        /// <summary>
        /// 当前登陆用户的公式根目录
        /// </summary>
        public string CurrentUserFormulaConfigPath
        {
            get { return _CurrentUserFormulaConfigPath; }
        }
        /// <summary>
        /// 当前登陆用户的公式编译目录
        /// </summary>
        public string CurrentUserFormulaDllPath
        {
            get { return _CurrentUserFormulaDllPath;}
        }
        /// <summary>
        /// 当前用户的策略编译目录
        /// </summary>
        public string StrategyDllTmpPath
        {
            get { return _StrategyDllTmpPath; }
        }
        /// <summary>
        /// 当前登陆用户的品种数据目录
        /// </summary>
        public string CurrentUserDataConfigPath
        {
            get { return _CurrentUserDataConfigPath; }
        }
        /// <summary>
        /// 当前登陆用户的公式数据目录
        /// </summary>
        public string CurrentUserFormularDataConfigPath
        {
            get { return _CurrentUserFormularDataConfigPath;}
        }
        /// <summary>
        /// 当前登陆用户的BUG报告目录
        /// </summary>
        public string CurrentUserBugReportPath
        {
            get { return _CurrentUserBugReportPath; }
        }
        /// <summary>
        /// 当前登陆用户的数据历史目录
        /// </summary>
        public string CurrentUserHistoryDataConfigPath
        {
            get { return _CurrentUserHistoryDataConfigPath; }
        }
        /// <summary>
        /// 当前登陆用户的zip数据目录
        /// </summary>
        public string CurrentUserZippedDataConfigPath
        {
            get { return _CurrentUserZippedDataConfigPath; }
        }
        /// <summary>
        /// 交易账户保存文件目录
        /// </summary>
        public string CurrentUserTradeAccountDBFileName
        {
            get { return _CurrentUserTradeAccountDBFileName; }
        }
        /// <summary>
        /// 当前登录用户的缓存目录
        /// </summary>
        public string CurrentUserCachePath
        {
            get { return _CurrentUserCachePath; }
        }
        /// <summary>
        /// 策略盈亏缓存
        /// </summary>
        public string StrategyProfitCachePath
        {
            get { return _StrategyProfitCachePath; }
        }
        /// <summary>
        /// 记录崩溃日志文件名
        /// 留在程序根目录，方便自动发送
        /// </summary>
        public string CrashReportName
        {
            // A fixed name, not combined with any folder path.
            get { return "CrashReport"; }
        }
        /// <summary>
        /// 模板数据库密码
        /// </summary>
        public string strDBTplPwd { get; set; }
        /// <summary>
        /// 本机压缩包密码
        /// </summary>
        public string strLocalPwd { get; set; }
        /// <summary>
        /// 停止自动登录账户
        /// </summary>
        public bool bStopAutoLoginTradeAccounts { get; set; }  
        /// <summary>
        /// 是否是超级软件账户
        /// </summary>
        public bool IsSuperSoftAccount { get; private set; }

        /// <summary>
        /// Null until the setter runs, and the per-user paths are empty until then.
        /// </summary>
        ZenleTec.Modules.Entities.SoftUser.AppUser _User = null;
        /// <summary>
        /// 登陆软件的用户
        /// </summary>
        public ZenleTec.Modules.Entities.SoftUser.AppUser User
        {
            get { return _User; }
            set
            {
                // The comparison is by reference, so assigning the same instance does nothing,
                // while a different instance with the same code rebuilds every per-user path. The
                // setter reads value.Code, so it expects a non-null user.
                if (value != _User)
                {
                    _User = value;
                    // Assigning a user clears the exiting flag so a new session starts as not
                    // closing.
                    bAppExiting = false;

                    // 初始化数据白板配置路径
                    _CurrentUserConfigPath = Path.Combine(_UserConfigPath, value.Code);
                    // The negated EnsurePath result is kept as bFirstLogin and decides NewUser at
                    // the end of the setter.
                    bool bFirstLogin = !FileCommon.EnsurePath(_CurrentUserConfigPath);
                    // The path is copied into CUserEnv so code reading it from there sees the same
                    // user folder.
                    CUserEnv.CurrentUserConfigPath = _CurrentUserConfigPath;

                    // The workspace path is only assigned here, not created, unlike the folders
                    // that follow.
                    DefineHelper.Instance.LastWorkSpaceDirPath = Path.Combine(_CurrentUserConfigPath, "uidata", "Workspace");
                    DefineHelper.Instance.TPMCsvDirPath = Path.Combine(_CurrentUserConfigPath, "positionmonitor");
                    FileCommon.EnsurePath(DefineHelper.Instance.TPMCsvDirPath);

                    //仓位权重设置表保存目录
                    DefineHelper.Instance.WeightSettingCsvDirPath = Path.Combine(_CurrentUserConfigPath, "weightsetting");
                    FileCommon.EnsurePath(DefineHelper.Instance.WeightSettingCsvDirPath);

                    // 还原程序配置目录
                    _CurrentUserFormulaConfigPath = Path.Combine(_CurrentUserConfigPath, "strategy");
                    FileCommon.EnsurePath(_CurrentUserFormulaConfigPath);

                    _CurrentUserKChartTemplatePath = Path.Combine(_CurrentUserConfigPath, "template");
                    FileCommon.EnsurePath(_CurrentUserKChartTemplatePath);

                    _CurrentUserOptimizeRptArgs = Path.Combine(_CurrentUserConfigPath, "optimizerptargs");
                    FileCommon.EnsurePath(_CurrentUserOptimizeRptArgs);

                    _CurrentUserPortfolioReports = Path.Combine(_CurrentUserConfigPath, "portfolioreports");
                    FileCommon.EnsurePath(_CurrentUserPortfolioReports);

                    _CurrentUserStrategyPlatform = Path.Combine(_CurrentUserConfigPath, "strategyplatform");
                    FileCommon.EnsurePath(_CurrentUserStrategyPlatform);

                    _CurrentUserCachePath = Path.Combine(_CurrentUserConfigPath, "cache");
                    // Temp must exist before its profits and strategydlls subfolders are created;
                    // these temp folders are shared by all users even though they are set up on
                    // login.
                    FileCommon.EnsurePath(_AppTempPath);
                    _StrategyProfitCachePath = Path.Combine(_AppTempPath, "profits");
                    FileCommon.EnsurePath(_StrategyProfitCachePath);
                    _StrategyDllTmpPath = Path.Combine(_AppTempPath, @"strategydlls");
                    FileCommon.EnsurePath(_StrategyDllTmpPath);

                    //公式文件，虽然移动到formula目录，但保持和原目录对齐，格式分表不同优化过程
                    string strFuncPath = Path.Combine(_CurrentUserFormulaConfigPath, "func");
                    string strStrategyPath = Path.Combine(_CurrentUserFormulaConfigPath, "strategy");
                    // The user's strategy folder holds func, strategy and formula/exp, the last
                    // being the compile output path exposed as CurrentUserFormulaDllPath.
                    FileCommon.EnsurePath(strFuncPath);
                    FileCommon.EnsurePath(strStrategyPath);

                    // 编译目录
                    string _FormulaPath = Path.Combine(_CurrentUserFormulaConfigPath, "formula");
                    FileCommon.EnsurePath(_FormulaPath);
                    _CurrentUserFormulaDllPath = Path.Combine(_FormulaPath, "exp");
                    FileCommon.EnsurePath(_CurrentUserFormulaDllPath);

                    // 首次登陆创建用户
                    if (bFirstLogin)
                    {
                        // Flags the user object only when the user's config folder was just
                        // created.
                        _User.NewUser = true;
                    }

                    // True only when the user code equals this literal exactly, with
                    // case-sensitive ordinal-free comparison under the current culture.
                    IsSuperSoftAccount = (String.Compare("tbsh", value.Code) == 0);
                }
            }
        }

        public string FuncHelpUlr { get; set; }

        public void DeleteCurrentUserCache()
        {
            // A missing cache folder is skipped; a failed recursive delete is swallowed and may
            // leave part of the folder behind.
            if (!Directory.Exists(CurrentUserCachePath)) return;

            try
            {
                Directory.Delete(CurrentUserCachePath, true);
            }
            catch
            {
            }
        }

        public void ClearAppCache()
        {
            // Clearing temp can remove the profits and strategydlls folders, so both are
            // re-created right after.
            FileCommon.ClearDirectorie(_AppTempPath);
            FileCommon.EnsurePath(_StrategyProfitCachePath);
            FileCommon.EnsurePath(_StrategyDllTmpPath);

            // delete buildpage/sws
            string buildPageSws = Path.Combine(SystemConfig.BuildPagePath, "账户透视.sws");
            // File.Delete is not inside a try, so a failure here propagates to the caller, which
            // in the background loop means it is logged.
            if (File.Exists(buildPageSws))
            {
                File.Delete(buildPageSws);
            }
        }

        #endregion 属性
    }


    /// <summary>
    /// 重置数据的枚举（可复合）
    /// </summary>
    [Flags]
    public enum EResetDataFlag
    {
        /// <summary>
        /// 空值
        /// </summary>
        None = 0,
        /// <summary>
        /// 策略配置=0x01
        /// </summary>
        Trade_AccountConfig = 1,
        /// <summary>
        /// 交易历史=0x02
        /// </summary>
        Trade_AccountRecord = 2,
        /// <summary>
        /// 触发器=0x04
        /// </summary>
        Trade_TriggerData = 4,

        /// <summary>
        /// 品种策略=0x08
        /// </summary>
        Basic_GoodsAndTacticDB = 8,
        /// <summary>
        /// 优化数据=0x10
        /// </summary>
        Basic_MulitOptimizeData = 16,
        /// <summary>
        /// 全部=0xffff
        /// </summary>
        All = 65535
    }
}
