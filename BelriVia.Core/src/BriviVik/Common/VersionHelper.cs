/*
 * Asks the authentication service whether a newer client exists, saves the configuration MD5 the
 * server sends back, and then, depending on the check mode and the server's upgrade type, may show
 * a change-log dialog. The user's answer there decides whether to back up, run the updater or
 * carry on. GetUpdateInfo builds the request from the local version, user, broker id and stored
 * MD5, and GetUpgradePolicy reads the reply. StartUpdate copies the updater folder to the temp
 * directory, launches it with the serialized update details and then calls
 * AppHelper.ApplicationExit. Shared state lives in SysGlobals settings: the MD5 values and the
 * daily prompt counters are written back and saved there.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Microsoft.Practices.ServiceLocation;
using BelriVia.Core.Upgrade;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Model.Settings;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using CyvaNix.Common;
using torsafen;
using FormOptions = BriviVik.Common.Interface.FormOptions;

namespace BriviVik.Common {
	/// <summary>
	/// 客户端版本信息检测更新
	/// </summary>
	public class VersionHelper {

		/// <summary>
		/// 检测是否升级。将根据服务端通知的更新策略执行相应的操作。
		/// </summary>
		/// <param name="host">用于安全调用外部线程的 Form 或 Control</param>
		/// <param name="mode">检测模式</param>
		public static UpgradePolicy CheckIfUpgrade(Form host, TestMode mode) => GetUpgradePolicy(host, mode);

		/// <summary>
		/// 运行 TBConsole 时的检测更新
		/// </summary>
		public static UpgradePolicy TryUpgradeOnRun(Form host) => GetUpgradePolicy(host, TestMode.OnRun);

		/// <summary>
		/// Any exception from the check, the dialog or StartUpdate reaches the catch below, is
		/// logged as fatal and yields UpgradePolicy.Nothing, so callers get a policy rather than an
		/// exception. The local functions capture host, testMode and updateInfo.
		/// </summary>
		private static UpgradePolicy GetUpgradePolicy(Form host, TestMode testMode) {
			try {
				var updateInfo = GetUpdateInfo();
				// Each of these counts as no update: a null reply, a missing soft section, an
				// ignore type or an empty download URL. NoNewVersion tells the user only in
				// UserManual mode.
				if (updateInfo == null || updateInfo.soft == null || updateInfo.soft.type == UpgradeType.UPGRADE_IGNORE ||
				    string.IsNullOrEmpty(updateInfo.soft.updateUrl)) { //无需更新，或者没有下载链接
					return NoNewVersion();
				}

				// The server's config MD5 and time version are saved only once an update is known
				// to exist; on the no-update path above they are not written.
				UpdateMd5(updateInfo);

				UpgradeType sType = updateInfo.soft.type;
				// HasNewVersion is set before the mode switch, so it stays true even when the user
				// declines or the daily prompt is suppressed.
				SysGlobals.HasNewVersion = true;
				switch (testMode) {
					case TestMode.OnRun:
						// At start-up, a required update offers quitting as the dialog's third
						// choice and an optional one offers carrying on; any other type reports no
						// new version.
						switch (sType) {
							case UpgradeType.UPGRADE_REQUIRED:
								return TryUpWhenStart("退出", UpgradePolicy.ForceQuit);
							case UpgradeType.UPGRADE_OPTIONAL:
								return TryUpWhenStart("不升级", UpgradePolicy.Nothing);
							default:
								return NoNewVersion();
						}
					case TestMode.DailyTimer:
						switch (sType) {
							case UpgradeType.UPGRADE_REQUIRED: {
								return TryUpWhenStart("退出", UpgradePolicy.ForceQuit);
							}
							case UpgradeType.UPGRADE_OPTIONAL: {
								// For the daily timer, an optional update shows the dialog only
								// while CheckVersionPrompt allows it; otherwise it returns Nothing
								// without asking.
								return CheckVersionPrompt(updateInfo) ? TryUpWhenStart("不升级", UpgradePolicy.Nothing) : UpgradePolicy.Nothing;
							}
							default:
								return UpgradePolicy.Nothing;
						}
					// A manual check always prompts with the non-quitting third choice, even when
					// the server marks the update as required.
					case TestMode.UserManual:
					default: {
						return TryUpWhenStart("不升级", UpgradePolicy.Nothing);
					}
				}

				// Shows the change-log dialog on the host's thread through TryInvoke and maps the
				// answer to a policy. Closing the dialog without a choice counts as Cancel, which
				// returns thirdPolicy (ForceQuit or Nothing, as the caller passed).
				UpgradePolicy TryUpWhenStart(string thirdString, UpgradePolicy thirdPolicy) {
					UpgradeChoose upgradeChoose = host.TryInvoke(() => {
						var alert = new ChangeLogUC(updateInfo.noticeUrl, thirdString);
						var fom = new FormOptions("升级提示") {
							                                             ShowMaximizeBox = false,
							                                             ShowMinimizeBox = false,
							                                             PressEscKeyToClose = false,
							                                             FormSize = new System.Drawing.Size(alert.Width, alert.Height),
							                                             ShowDialog = true,
							                                             NoResize = true,
							                                             ShowInTaskbar = false,
							                                             Owner = host,
							                                             StartPosition = FormStartPosition.CenterScreen
						                                             };
						FormHelper.DialogUserControl(alert, fom);
						return alert.UpgradeChooseResult ?? UpgradeChoose.Cancel;
					});
					switch (upgradeChoose) {
						case UpgradeChoose.BackupAndUpgrade:
							// The backup dialog runs before the updater starts, because StartWork
							// ends the application.
							ServiceLocator.Current.GetInstance<IBackupSupport>().Show(host);
							StartWork();
							return UpgradePolicy.Do;
						case UpgradeChoose.JustUpgrade:
							StartWork();
							return UpgradePolicy.Do;
						case UpgradeChoose.Cancel:
						default:
							return thirdPolicy;
					}
				}

				void StartWork() {
					StartUpdate(BriviVik.Updater.UpdaterHelper.CheckForUpdate(updateInfo.soft.updateUrl, updateInfo.noticeUrl));
				}
			} catch (Exception exp) {
				CyvaNix.Log.Logger.FatalError($"检查升级：m{testMode} {exp.ToString()}");
				return UpgradePolicy.Nothing;
			}

			UpgradePolicy NoNewVersion() {
				if (testMode == TestMode.UserManual) ClientMessage.Alert(Resources.Prompt, "没有新的版本可升级。");
				return UpgradePolicy.Nothing;
			}
		}

		
		/// <summary>
		/// Builds the version request and returns the service's reply, which may be null. A missing
		/// user sends an empty userId, an empty broker id sends "0", and a failed call is logged
		/// only when it carries a note.
		/// </summary>
		private static UpdateInfo GetUpdateInfo() {
			NativeSoftVersion softVersion = AppHelper.SoftVersion;
			var clientInfo = new ClientInfo {
				versionNo = softVersion.versionNo,
				versionType = softVersion.versionType,
				platformType = softVersion.platformType,
				userId = SysGlobals.CurrentUser == null ? string.Empty : SysGlobals.CurrentUser.UserName,
				productId = string.IsNullOrEmpty(AppHelper.DefaultBroker.id) ? "0" : AppHelper.DefaultBroker.id
			};

			FillMd5(clientInfo);

			UpdateInfo updateInfo = null;
			NativeError nativeError = DataManager.Instance.AuthenService.CheckVersion(clientInfo, ref updateInfo);

			if (!nativeError.Succcess && !string.IsNullOrEmpty(nativeError.note)) CyvaNix.Log.Logger.Error(nativeError.note);

			return updateInfo;
		}

		// 设置交易配置 MD5 值
		private static void FillMd5(ClientInfo clientInfo) {
			GeneralSettings general = SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins;
			clientInfo.configMD5 = general.ConfigMD5;
			clientInfo.configTimeVersion = general.ConfigTimeVersion;
		}

		private static void UpdateMd5(UpdateInfo updateInfo) {

			GeneralSettings general = SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins;
			general.ConfigMD5 = updateInfo.configMD5;
			general.ConfigTimeVersion = updateInfo.configTimeVersion;
			SysGlobals.SaveSysGeneralSettings();
		}

		/// <summary>
		/// Decides whether the daily timer shows an optional update by counting checks per server
		/// version. A new softVersionNo always prompts and stores 1. For the same version, it
		/// prompts while the server's repeat is at least the stored count, and the count is
		/// incremented on every check. With repeat 3, later checks compare 3 with 1, 2 and 3 and
		/// prompt; then 3 &lt; 4 stops them. So the dialog appears four times until the version
		/// changes.
		/// </summary>
		private static bool CheckVersionPrompt(UpdateInfo updateInfo) {
			bool prompt = false;
			int repeat = 0;
			GeneralSettings general = SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins;
			if (string.Equals(general.UpgradeVersion, updateInfo.softVersionNo, StringComparison.CurrentCultureIgnoreCase)) {
				prompt = updateInfo.repeat >= general.UpgradeRepeat;
				repeat = general.UpgradeRepeat;
			} else {
				prompt = true; //新版本提示
			}
			general.UpgradeVersion = updateInfo.softVersionNo;
			general.UpgradeRepeat = repeat + 1;
			SysGlobals.SaveSysGeneralSettings();
			return prompt;
		}

		/// <summary>
		/// The finally block calls AppHelper.ApplicationExit whether or not the updater started. A
		/// failure is logged, rethrown, and then logged again by the catch in GetUpgradePolicy.
		/// </summary>
		private static void StartUpdate(BriviVik.Updater.UpdateInfo updateInfo) {
			try {
				updateInfo.AppStartupDirectory = AppDomain.CurrentDomain.BaseDirectory;
				// Strips any .vshost part so the updater receives the path of the actual
				// executable.
				updateInfo.AppStartupFileName = Process.GetCurrentProcess().MainModule.FileName.Replace(".vshost", "");
				updateInfo.LegalTrademarks = "示例交易终端";
				updateInfo.DataCenterDir = DataManager.Instance.AuthenService.GetDataCenterDir();
				// True only when AppName starts with the given prefix, compared without case.
				updateInfo.CheckDataCenterInstace =
					updateInfo.AppName.StartsWith("dalnotia", StringComparison.CurrentCultureIgnoreCase);
				// All update details travel as a single command-line argument: XML, compressed,
				// then Base64.
				string updateInfoArgs = Serializer.XMLSerializeAndCompressToBase64(updateInfo);
				//可能文件比较大，移动大文件可能比较慢，导致读取不到
				//dll 文件无权限移动，应该先移动入temp.fina
				string srcPath = Path.Combine(updateInfo.AppStartupDirectory, "BriviVikUpdater");
				string destPath = Path.Combine(Path.GetTempPath(), "BriviVikUpdater");
				// The updater is launched from this temp copy, not from the startup directory.
				CyvaNix.Common.FileHelper.DirectoryCopy(srcPath, destPath, true, true, "");
				var process = new Process {
					StartInfo = {
						FileName = Path.Combine(destPath, "BriviVik.Updater.exe"),
						Arguments = updateInfoArgs
					}
				};
				process.Start();
				// Blocks until the updater's UI is ready, and only then does the finally block end
				// this application.
				process.WaitForInputIdle();
			} catch (Exception exp) {
				CyvaNix.Log.Logger.Error(exp.ToString());
				throw;
			} finally {
				AppHelper.ApplicationExit();
			}
		}
	}
}
