/*
 * Launches the external dump sender executable from the application folder for init, manual dump
 * upload, log upload and collection, passing it a shared argument string. Init must run first: it
 * parses and encodes the upload configuration that GetCommonArgs then embeds. Init also hands the
 * same arguments to native exception handling through environment settings. HasQSSConfig and
 * CheckQSSConfigDlg make features depend on that configuration being present. Every launch failure
 * is logged and never thrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using ZenleTec.Modules.Entities.Sys;
using ZenleTec.Modules.Interfaces;
using CyvaNix;
using CyvaNix.Common;
using torsafen;
using BriviVik.Modules.Services.Futures;
using System.IO.Compression;

namespace BriviVik.Common
{
	public static class DumpSenderExtensions
	{
		internal const string DumpSender = "TbDumpSender";
		private static Process GetDalnoTiaProcess()
		{
			Process processBelriVia;
			processBelriVia = Process.GetCurrentProcess();
			return processBelriVia;
		}

		/// <summary>
		/// Root, DcRoot and the derived paths are computed once, when the type is first used;
		/// DcRoot needs DataManager's authentication service to be available at that point.
		/// </summary>
		internal static readonly string Root = AppDomain.CurrentDomain.BaseDirectory.TrimEndDirectorySeperator();
		internal static readonly string DcRoot = DataManager.Instance.AuthenService.GetDataCenterDir().TrimEndDirectorySeperator();
		internal static readonly string DumpSenderExePath = Path.Combine(Root, "TbDumpSender.exe");
		private static DumpSenderConfigResult ConfigResult = null;

		public static void Init(string strConfig)
		{
			if (!string.IsNullOrWhiteSpace(strConfig))
			{
				try
				{
					// JSON without a Result leaves ConfigResult null, which GetConfigStr later
					// writes as the text null.
					ConfigResult = JsonHelper.DeserializeObject<DumpSenderConfig>(strConfig)?.Result;
					// Each field is replaced in place by its encoded form, so every parsed config
					// is encoded exactly once here.
					ConfigResult?.DoEncrypt(DataManager.Instance.NativeCommon);
				}
				catch (Exception ex)
				{
					CyvaNix.Log.Logger.FatalError(ex.ToString());
				}
			}

			try
			{
				var args = GetCommonArgs();
				// The process environment and the data-center environment both get the same
				// arguments under the dumpArgs key.
				CCppExceptionHelper.SetEnvironment("dumpArgs", args);
				CCppExceptionHelper.SetDCEnvironment("dumpArgs", args);
				Process.Start(DumpSenderExePath, "init " + args);
			}
			catch (Exception ex)
			{
				CyvaNix.Log.Logger.FatalError(ex.ToString());
			}
		}

		/// <summary>
		/// True only after Init has parsed a config with a non-empty addr and appid; the values
		/// checked are the encoded forms.
		/// </summary>
		public static bool HasQSSConfig()
		{
			if (ConfigResult == null)
				return false;
			if (string.IsNullOrEmpty(ConfigResult.addr) ||
				string.IsNullOrEmpty(ConfigResult.appid))
				return false;
			return true;
		}

		public static bool CheckQSSConfigDlg()
		{
			if (!HasQSSConfig())
			{
				MessageBox.Show("相关功能没有配置，此功能不可用!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return false;
			}
			return true;
		}

		private static readonly string DCProcessPath = Path.Combine(DcRoot, "dalnotiadc.exe");
		private static string GetPids()
		{
			var pid = GetDalnoTiaProcess().Id;
			// In single-process mode only this process's id is passed. Otherwise the data-center
			// executable path is appended after a semicolon, giving -pid
			// "1234;<DcRoot>\dalnotiadc.exe".
			if (ImageConsts.BrokerInfo.IsSingleProcess())
			{
				return string.Format(@"-pid ""{0}""", pid);
			}
			return string.Format(@"-pid ""{0};{1}""", pid, DCProcessPath);
		}

		private static string GetCommonArgs()
		{
			// Quotes are stripped and trailing backslashes trimmed, so the user name cannot close
			// its quoted -u argument early.
			var user = SysGlobals.CurrentUser.UserName?.Replace("\"", string.Empty).TrimEnd('\\');
			var version = ImageConsts.BrokerInfo.GetVersion();
			var platform = ImageConsts.BrokerInfo.GetPlatformType();
			var pids = GetPids();
			var cfg = DumpSenderConfigResult.GetConfigStr(ConfigResult);
			// The three log folders are joined by quote-semicolon-quote, so inside the outer -log
			// quotes each folder becomes its own quoted item.
			string logpath = Path.Combine(Root, "log") + "\";\"" + Path.Combine(DcRoot, "log") + "\";\"" + LogPathConsts.Cloud;
			return "-u \"" + user + "\" -v " + version + " -f " + platform + " " + pids + " -sc " + cfg + " -log \"" + logpath + "\"";
		}

		/// <summary>
		/// mix mode adds both roots as -d folders after the common arguments.
		/// </summary>
		public static void Manual()
		{
			var args = GetCommonArgs();
			var paths = Root + ";" + DcRoot;
			try
			{
				Process.Start(DumpSenderExePath, "mix " + args + " -d \"" + paths + "\"");
			}
			catch (Exception ex)
			{
				CyvaNix.Log.Logger.FatalError(ex.ToString());
			}
		}

		public static void Log()
		{
			var args = GetCommonArgs();
			var paths = Root + ";" + DcRoot;
			try
			{
				Process.Start(DumpSenderExePath, "log " + args + " -d \"" + paths + "\"");
			}
			catch (Exception ex)
			{
				CyvaNix.Log.Logger.FatalError(ex.ToString());
			}
		}

		/// <summary>
		/// collect passes only the dump folder, without the common arguments.
		/// </summary>
		public static void Collect(string dumpPath)
		{
			try
			{
				Process.Start(DumpSenderExePath, "collect -d \"" + dumpPath + "\"");
			}
			catch (Exception ex)
			{
				CyvaNix.Log.Logger.FatalError(ex.ToString());
			}
		}
	}

	public class DumpSenderConfig
	{
		public DumpSenderConfigResult Result { get; set; } = new DumpSenderConfigResult();
	}
	public class DumpSenderConfigResult
	{
		public string app { get; set; }
		public string name { get; set; }
		public string appid { get; set; }
		public string Appsecuret { get; set; }
		public string addr { get; set; }

		/// <summary>
		/// Replaces each of the five fields with the base64 form of its native encryption, all
		/// through the same local function.
		/// </summary>
		public void DoEncrypt(CNativeCommon nativeCommon)
		{
			string encrypt(string str)
			{
				return nativeCommon.GetBase64Encode(nativeCommon.GetEncrypt(str));
			}
			app = encrypt(app);
			name = encrypt(name);
			appid = encrypt(appid);
			Appsecuret = encrypt(Appsecuret);
			addr = encrypt(addr);
		}

		/// <summary>
		/// Joins appid, Appsecuret, addr and name with semicolons in that order, giving a;b;c;d;
		/// app is not included. A null result gives the literal text null.
		/// </summary>
		public static string GetConfigStr(DumpSenderConfigResult ret)
		{
			if (ret == null)
				return "null";

			return ret.appid + ";" + ret.Appsecuret + ";" + ret.addr + ";" + ret.name;
		}
	}

	public static class LogPathConsts
	{
		/// <summary>
		/// Remote backup folder made of backup, the platform-and-version text and the user code; it
		/// is evaluated again on each access.
		/// </summary>
		public static string CloudBackDir => "backup/" + ImageConsts.BrokerInfo.GetPlatformTypeAndVersion() + "/" + AppConfig.Instance.User.Code;
		/// <summary>
		/// 用于获取云端上传txt日志的指定目录
		/// </summary>
		public static string RaceDir => "race";

		public static readonly string Cloud = @"C:\tblog";
	}
}
