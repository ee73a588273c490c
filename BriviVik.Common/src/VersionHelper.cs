/*
 * Asks the authentication service whether a newer client exists, decides from the upgrade type,
 * settings and user answers whether to upgrade, and launches an external updater before closing
 * the application. The public CheckVersionUpdate calls the private overload, which sends client
 * details, fetches updater details from the returned URL and saves the server's config values. The
 * public method then uses ShowConfirmMessageBox for its prompts and calls StartUpdate when the
 * user agrees. SysGlobals.HasNewVersion is rewritten on every check. The remaining classes are
 * plain data holders for a version response.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using CyvaNix.Log;
using torsafen;
using BriviVik.Modules.Services;
using CyvaNix.Common;
using BriviVik.Updater;

namespace BriviVik.Common
{
    public class VersionHelper
    {
        /// <summary>
        /// 检测新版本,isPrompt为true表示如果检查到新版本则弹出提示窗口，否则在提示有新版本时，不再弹出窗口，直接下载并升级
        /// </summary>
        /// <param name="isPrompt"></param>
        public static bool CheckVersionUpdate(Form appForm = null, bool isPrompt = false)
        {
            // It becomes true only for a forced upgrade found with isPrompt false when the user
            // answers No to the backup prompt.
            bool isExist = false; //是否强制升级， true表示需要强制退出应用
            UpdateInfo serverUpdateInfo = null;
            var checkHasNewVerResult = CheckVersionUpdate(out serverUpdateInfo);
            // This is rewritten on every call, so a later check that finds nothing clears the
            // flag.
            SysGlobals.HasNewVersion = checkHasNewVerResult != UpgradeType.Nothing;
            if (SysGlobals.HasNewVersion == true) //发现新版本
            {                
                bool isYes = false;
                var promptMsg = "有新的版本可升级，是否立即升级？"; //是否升级新版本
                if (checkHasNewVerResult == UpgradeType.Normal) //检查到的新版本是正常更新，判断是否需要提示用户，并且根据用户选择决定是否升级
                {
                    // For a normal upgrade with tips turned off, isYes stays false and nothing
                    // starts, even when isPrompt is true.
                    if (SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.IsUpdateTip)
                    {
                        isYes = ShowConfirmMessageBox(appForm, promptMsg);
                    }
                }
                else if(!isPrompt || (isPrompt && ShowConfirmMessageBox(appForm, promptMsg)))//发现新版本强制更新,如果是自动检查更新要强制弹窗提示，如果是手动检查，用户已经选了是，也直接升级
                {
                    // With isPrompt the user already confirmed in the condition above. Without it
                    // the user has not been asked, so a second prompt about backing up decides
                    // between upgrading and exiting.
                    if(isPrompt)
                    {                        
                        isYes = true;
                    }
                    else
                    {
                        promptMsg = "升级前请用户主动备份数据文件,点击[否]退出软件，点击[是]开始升级!"; //是否升级新版本
                        if (ShowConfirmMessageBox(appForm, promptMsg))
                            isYes = true;
                        else
                            isExist = true;
                    }
                    
                }

                // StartUpdate calls AppHelper.ApplicationExit in its finally block whether or not
                // launching the updater succeeds.
                if(isYes)
                {
                    SystemConfig.IsUpdated = false;
                    StartUpdate(serverUpdateInfo);                    
                }
            }
            else if (isPrompt)
            {
                // Only a manual check reports that there is nothing to upgrade; automatic checks
                // stay silent.
                CyvaNix.Common.ClientMessage.ShowMessage(Resources.Prompt, torsafen.ENotifyMsgType.NMsgWinMsg, ENotifyMsgLevel.NMsgNotice, "没有新的版本可升级。");
            }

            return isExist;
        }        

        private static bool ShowConfirmMessageBox(Form appForm, string msg)
        {
            bool isYes = false;
            string promptMsg = msg;
            if (appForm != null)
            {
                // Form.Invoke runs the dialog on the form's UI thread and blocks until it closes,
                // so the captured isYes is set before it is read below. This lets callers on a
                // background thread show the prompt.
                appForm.Invoke(new Action(() =>
                {
                    isYes = MessageBox.Show(appForm, promptMsg, Resources.Prompt, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                }));
            }
            else
            {
                // Without a form, the box is shown unowned on the calling thread.
                isYes = MessageBox.Show(promptMsg, Resources.Prompt, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            }

            return isYes;
        }

        /// <summary>
        /// 获取最新版本信息
        /// </summary>
        /// <param name="serverUpdateInfo"></param>
        /// <returns></returns>
        private static UpgradeType CheckVersionUpdate(out UpdateInfo serverUpdateInfo)
        {
            // serverUpdateInfo stays null on every path that returns Nothing.
            serverUpdateInfo = null;
            torsafen.UpdateInfo updateInfo = null;
            var currentVersion = CommonHelper.VersionNo;
            Logger.Info(currentVersion);
            
            var clientInfo = new ClientInfo();
            clientInfo.versionNo = currentVersion;
            // With no user logged in, the user ID is sent empty. A broker without an ID sends
            // product ID "0".
            clientInfo.userId = SysGlobals.CurrentUser == null ? "" : SysGlobals.CurrentUser.UserName;
            clientInfo.configMD5 = SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.ConfigMD5;
            clientInfo.configTimeVersion = SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.ConfigTimeVersion;
            clientInfo.platformType = AppHelper.SoftVersion.platformType;
            clientInfo.versionType = AppHelper.SoftVersion.versionType;
            clientInfo.productId = string.IsNullOrEmpty(AppHelper.DefaultBroker.id) ? "0" : AppHelper.DefaultBroker.id;

            // updateInfo is filled by ref; if the service leaves it null, the next check returns
            // Nothing.
            BriviVik.Modules.Services.Futures.DataManager.Instance.AuthenService.CheckVersion(clientInfo, ref updateInfo);

            if (updateInfo == null || updateInfo.soft == null || updateInfo.soft.type == UpgradeType.Nothing)
                return UpgradeType.Nothing;

            if (string.IsNullOrEmpty(updateInfo.soft.updateUrl))
                return UpgradeType.Nothing;

            // Updater details come from the URL the server supplied, not from updateInfo itself.
            serverUpdateInfo = UpdaterHelper.CheckForUpdate(updateInfo.soft.updateUrl);

            // The server's config MD5 and time version are saved only when an upgrade with a URL
            // was reported, because every other path returns before this line.
            SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.ConfigMD5 = updateInfo.configMD5;
            SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.ConfigTimeVersion = updateInfo.configTimeVersion;
            SysGlobals.SaveSysGeneralSettings();

            return updateInfo.soft.type;
        }

        /// <summary>
        /// 开始升级
        /// </summary>
        /// <param name="updateInfo"></param>
        public static void StartUpdate(UpdateInfo updateInfo)
        {
            
            try
            {
                updateInfo.AppStartupDirectory = AppDomain.CurrentDomain.BaseDirectory;
                // Removing ".vshost" turns a Visual Studio hosting-process path into the real
                // executable name before it goes to the updater.
                updateInfo.AppStartupFileName = Process.GetCurrentProcess().MainModule.FileName.Replace(".vshost", "");

                // The whole UpdateInfo, including the two startup fields just set, is passed to
                // the updater as one compressed Base64 XML argument.
                var args = Serializer.XMLSerializeAndCompressToBase64(updateInfo);

                var updaterSourceDirPath = Path.Combine(updateInfo.AppStartupDirectory, "BriviVikUpdater");
                // The updater folder is copied into the temp directory, and the copy is run from
                // there rather than from the application directory.
                var updaterTargetDirPath = Path.Combine(Path.GetTempPath(), "BriviVikUpdater");

                FileHelper.DirectoryCopy(updaterSourceDirPath, updaterTargetDirPath, true, true, "");

                var upgradeFileName = Path.Combine(updaterTargetDirPath, "BriviVik.Updater.exe");
                Process process = new Process();
                process.StartInfo.FileName = upgradeFileName;
                process.StartInfo.Arguments = args;
                process.Start();
                // This waits until the updater's message loop is idle before finally closes the
                // main program.
                process.WaitForInputIdle();               
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
                // The exception is logged and rethrown, and the finally block still exits the
                // application while it propagates.
                throw;
            }
            finally
            {
                //关闭主程序
                AppHelper.ApplicationExit();
            }
        }
    }

    /// <summary>
    /// Holds a version response: a method name and its VersionInfo result.
    /// </summary>
    public class VerResponseResult
    {
        public string method { get; set; }

        public VersionInfo result { get; set; }
    }

    public class VersionInfo
    {
        /// <summary>
        /// Both download entries start as new objects and every string in them defaults to "", so a
        /// default instance has no null members.
        /// </summary>
        public VerDownloadInfo file { get; set; } = new VerDownloadInfo();

        public VerDownloadInfo soft { get; set; } = new VerDownloadInfo();
    }

    public class VerDownloadInfo
    {
        public long version_time { get; set; }

        public string download_uri { get; set; } = "";

        public string mode { get; set; } = "";

        public string notice_url { get; set; } = "";

        public string version { get; set; } = "";

        public string md5 { get; set; } = "";
    }


}
