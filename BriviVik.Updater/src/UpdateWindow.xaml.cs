/*
 * Downloads the update package into the temp folder while showing the change log, then installs
 * it, either at once or when the user clicks OK. The progress bar shows the download as 0–80, and
 * a half-second timer then moves it to 100 while the install runs. RunMainApplication installs in
 * a fixed order: copy the zip into the application folder, clear the Update folder and back up the
 * startup file, stop running instances, extract, copy over the application folder, restore the
 * backup if files failed, then start the application and clean up.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Threading;

namespace BriviVik.Updater
{
	/// <summary>
	/// UpdateWindow.xaml 的交互逻辑
	/// </summary>
	public partial class UpdateWindow
	{
		private UpdateInfo _updateInfo;

		/// <summary>
		/// Local path of the downloaded package, set before the download starts and read by
		/// RunMainApplication once the download has completed.
		/// </summary>
		private string _tempPath;

		private WebClient _webClient;

		/// <summary>
		/// Set only after a successful download in auto-restart mode; until then the timer ticks do
		/// nothing.
		/// </summary>
		private bool isDownloaded = false;

		public UpdateWindow(UpdateInfo updateInfo)
		{
			InitializeComponent();
			_updateInfo = updateInfo;
			this.Loaded += DownloadUpdateWindow_Loaded;
			Closing += DownloadUpdateWindow_Closing;
			webBrowser.Navigating += WebBrowser_Navigating;
		}

		private void DownloadUpdateWindow_Loaded(object sender, RoutedEventArgs e)
		{
            void InitUI(){
				if (_updateInfo == null)
				{
					MessageBox.Show("更新程序参数错误！", Title, MessageBoxButton.OK, MessageBoxImage.Error);
				}
				else
				{
					Title = $"{_updateInfo.AppTitle}更新程序";
					try
					{
						// The ticks value makes every request URL distinct, so a cached change log
						// is not shown. A navigation error is ignored so it cannot stop the
						// download.
						webBrowser.Navigate(_updateInfo.ChangeLogURL + "?t=" + DateTime.Now.Ticks);
					}
					catch
					{
					}
					if (_updateInfo.IsAutoRestartWhenUpdated)
					{
						// In auto-restart mode the install starts by itself, so the OK button
						// panel is hidden.
						panelButton.Visibility = Visibility.Hidden;
					}
				}
            }
            void DownloadFile(){
				_webClient = new WebClient();
				var address = new Uri(_updateInfo.DownloadURL);
				// GetFileName may send a HEAD request here, on the UI thread. A network error
				// throws into the catch below before the download starts.
				_tempPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), UpdaterHelper.GetFileName(_updateInfo.DownloadURL));
				_webClient.DownloadProgressChanged += OnDownloadProgressChanged;
				_webClient.DownloadFileCompleted += OnDownloadComplete;
				// The download is started from the UI thread, so its progress and completion
				// events arrive on that thread's context and the handlers can set controls
				// directly.
				_webClient.DownloadFileAsync(address, _tempPath);
            }
			void AfterDownloadProgress(){
				var dispatcherTimer = new DispatcherTimer
				{
					Interval = TimeSpan.FromMilliseconds(500.0)
				};
				// The timer is never stopped. After the download each tick adds 1, so from 80 the
				// bar reaches 100 in 20 ticks, about 10 seconds.
				dispatcherTimer.Tick += delegate(object o, EventArgs e1)
				{
					if (isDownloaded)
					{
						AddProgress();
					}
				};
				dispatcherTimer.Start();
            }
			try
			{
				InitUI();
				DownloadFile();
				AfterDownloadProgress();
			}
			catch (Exception)
			{
				// Any failure in the three steps above shows the download URL and exits with code
				// 0.
				MessageBox.Show($@"升级失败，请手动安装升级。
下载文件出错：{_updateInfo.DownloadURL} {Title}", "提示", MessageBoxButton.OK, MessageBoxImage.Error);
				Environment.Exit(0);
			}
		}

		private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
			// Download percent maps onto 0–80: for example, 50% gives 40, which leaves the last 20
			// for the timer.
			progressBar.Value = (double)e.ProgressPercentage * 0.8;
		}

		private void AddProgress()
		{
			this.Dispatcher.BeginInvoke((Action)delegate
			{
				Console.WriteLine(progressBar.Value);
				if (progressBar.Value < 100.0)
				{
					progressBar.Value++;
				}
			});
		}

		private void OnDownloadComplete(object sender, AsyncCompletedEventArgs e)
		{
			// A real error ends the process. A cancellation, which comes from closing the window,
			// does nothing.
			if (!e.Cancelled && e.Error != null)
			{
				ShowException(e.Error);
				Environment.Exit(0);
				return;
			}
			if (!e.Cancelled)
			{
				if (_updateInfo.IsAutoRestartWhenUpdated)
				{
					isDownloaded = true;
					// The install runs on a thread-pool thread so the UI keeps showing the timer's
					// progress. RunMainApplication uses only message boxes and processes, not
					// window controls.
					Task.Run(delegate
					{
						RunMainApplication();
					});
				}
				else
				{
					panelButton.IsEnabled = true;
				}
			}
		}

		private void DownloadUpdateWindow_Closing(object sender, CancelEventArgs e)
		{
			_webClient?.CancelAsync();
		}

		/// <summary>
		/// Each failing step shows a message, opens the application folder in Explorer where useful
		/// and returns. The finally block then exits the process, so every path ends the updater.
		/// </summary>
		private void RunMainApplication()
		{
			try
			{
				// Cleared when the zip in the application folder must be kept for manual
				// extraction, so step 6 does not delete it.
				bool isNotBackUp = true;
				string destFile = Path.Combine(_updateInfo.AppStartupDirectory, UpdaterHelper.GetFileName(_updateInfo.DownloadURL));
				string updateDir = Path.Combine(_updateInfo.AppStartupDirectory, "Update");
				string appStartupFile = Path.Combine(_updateInfo.AppStartupDirectory, _updateInfo.AppStartupFileName);
				// Backup location for the startup file, used in step 5 to restore it when some
				// files fail to copy.
				string destFileName = IOExtensions.GetTempFileName();
				//1、替换更新zip
				int retryNum = 3;
				// Up to three copy attempts, one second apart. After the third failure the
				// download URL and the application folder are opened for manual installation.
				while (retryNum > 0)
				{
					try
					{
						File.Copy(_tempPath, destFile, true);
						break;
					}
					catch (Exception ex)
					{
						Thread.Sleep(1000);
						MessageBox.Show($"Copy{retryNum}", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
						if (--retryNum == 0)
						{
							MessageBox.Show($@"升级失败，请在程序目录中手动将更新包zip文件解压到当前目录进行覆盖更新。
{ex.ToString()}", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
							Explorer(_updateInfo.DownloadURL);
							Explorer(_updateInfo.AppStartupDirectory);
							return;
						}
					}
				}

				//2、删除Update文件夹，备份主应用文件
				try
				{
					// The old Update folder must be cleared because ZipFile.ExtractToDirectory
					// throws when a file it would write already exists.
					UpdaterHelper.DeleteDirectory(updateDir);
					//备份主程序文件
					if (File.Exists(appStartupFile))
					{
						File.Copy(appStartupFile, destFileName, true);
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show($@"升级失败，请在程序目录中手动将更新包zip文件解压到当前目录进行覆盖更新。
{ex.ToString()}", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
					Explorer(_updateInfo.AppStartupDirectory);
					return;
				}

				//结束同一目录下的主程序进程和数据中心进程
				try
				{
					var lsAppInstances = new List<Process>();
					var lsDcInstances = new List<Process>();
					// A non-empty result reports a missing name or folder. It is shown, both lists
					// stay empty, and the install goes on.
					var filter = RunningInstance(lsAppInstances, lsDcInstances, _updateInfo.CheckDataCenterInstace, _updateInfo.AppName, _updateInfo.AppStartupDirectory, _updateInfo.LegalTrademarks, _updateInfo.DataCenterDir);
					if (!filter.IsEmpty()){
						MessageBox.Show(
					filter, 
					"错误", 
					MessageBoxButton.OK, 
					MessageBoxImage.Error);
					}
					//先杀当前目录进程
					var result = HandleRunningInstance(lsAppInstances, lsDcInstances);
					// A kill failure other than InvalidOperationException ends the install here.
					if (!result)
					{
						return;
					}
				}
				catch (Exception ex)
				{
					ShowException(ex);
					Explorer(_updateInfo.AppStartupDirectory);
					return;
				}

				//3、将zip文件解压到文件夹
				try
				{
					ZipFile.ExtractToDirectory(destFile, updateDir);
				}
				catch (Exception ex)
				{
					isNotBackUp = false;//避免将zip更新包删了
					MessageBox.Show($@"升级失败，请在程序目录中手动将更新包zip文件解压到当前目录进行覆盖更新。
解压更新文件时出错:{ex.ToString()}", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
					Explorer(_updateInfo.AppStartupDirectory);
					return;
				}

				//4、将zip文件解压后的包文件复制到程序目录
				string failedFiles = string.Empty;
				retryNum = 3;
				while (retryNum > 0)
				{
					try
					{
						UpdaterHelper.DirectoryCopy(updateDir, _updateInfo.AppStartupDirectory, ref failedFiles);
						break;
					}
					catch (Exception ex)
					{
						Thread.Sleep(1000);
						if (--retryNum == 0)
						{
							MessageBox.Show($@"升级失败，请在程序目录中手动将更新包zip文件解压到当前目录进行覆盖更新。
更新文件时出错:{ex.ToString()}", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
						}
					}
				}

				//5、复制步骤4后判断是否有failedFiles，如果为空则启动主程序，更新成功；如果不为空则用备份还原主程序文件，提示文件更新失败
				if (!string.IsNullOrEmpty(failedFiles))
				{
					// The startup file is deleted and, when the step 2 backup exists, restored
					// from it.
					isNotBackUp = false;
					MessageBox.Show($@"部分文件更新失败,请在程序目录中手动将更新包zip文件解压到当前目录进行覆盖更新。

更新失败的文件：{failedFiles}", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
					File.Delete(appStartupFile);
					if (File.Exists(destFileName))
					{
						File.Copy(destFileName, appStartupFile, true);
					}
					Explorer(_updateInfo.AppStartupDirectory);
					return;
				}
				//如果步骤5成功，那么启动主程序
				var startInfo = new ProcessStartInfo
				{
					FileName = _updateInfo.AppStartupFileName,
					UseShellExecute = false,
					WorkingDirectory = _updateInfo.AppStartupDirectory
				};
				var process = Process.Start(startInfo);
				//上面是启动主程序
				if (process != null)
				{
					// WaitForInputIdle holds step 6 until the new process's message loop is idle.
					// A process without a GUI makes it throw into the outer catch, which skips the
					// cleanup.
					process.WaitForInputIdle();
				}

				//6、步骤4成功后删除zip文件、Update文件 
				try
				{
					// The zip is removed only while isNotBackUp is still true.
					UpdaterHelper.DeleteDirectory(updateDir);
					if (isNotBackUp)
					{
						File.Delete(destFile);
					}
				}
				catch (Exception ex)
				{
					ShowException(ex);
				}
			}
			catch (Exception ex)
			{
				ShowException(ex);
			}
			finally
			{
				//手动关闭当前更新程序
				Environment.Exit(Environment.ExitCode);
			}
		}
		/// <summary>
		/// Kills every process with the given name. The first failure is shown and returns false;
		/// processes already killed stay stopped.
		/// </summary>
		private bool KillProcess(string processName)
		{
			try
			{
				var processes = Process.GetProcessesByName(processName);
				foreach (var process in processes)
				{
					process.Kill();
				}
			}
			catch (Exception ex)
			{
				ShowException(ex);
				return false;
			}
			return true;
		}
		/// <summary>
		/// Fills lsAppInstances with processes named appName whose executable's full path starts
		/// with appDirectory and whose LegalTrademarks equals legalTrademarks, both compared
		/// ignoring case. With isContainsDC it also fills lsDcInstances. Reading MainModule can
		/// throw, and the caller's catch handles that.
		/// </summary>
		public static string RunningInstance(List<Process> lsAppInstances, List<Process> lsDcInstances, bool isContainsDC, string appName, string appDirectory, string legalTrademarks, string dataCenterDir)
		{
			if (string.IsNullOrEmpty(appName))
            {
                return "自动更新---传入的AppName为空";
            }
			if (string.IsNullOrEmpty(appDirectory))
            {
                return "自动更新---传入的应用的启动路径为空";
            }
            var lstProcess = Process.GetProcessesByName(appName);
            var appDir = Path.GetFullPath(appDirectory);
            foreach (var processItem in lstProcess)
            {
                var processFilePvt = Path.GetFullPath(processItem.MainModule.FileName);
                if ((string.Compare(FileVersionInfo.GetVersionInfo(processFilePvt).LegalTrademarks, legalTrademarks, true) == 0)
                    && processFilePvt.ToLower().StartsWith(appDir.ToLower()))
                {
                    lsAppInstances.Add(processItem);
                }
            }
			if (isContainsDC)
			{
				dataCenterDir = Path.GetFullPath(dataCenterDir);
				// Data-center processes are matched by a fixed name and by their executable's
				// folder equalling dataCenterDir exactly, ignoring case; subfolders do not match.
				foreach (var processItem in Process.GetProcessesByName("dalnotiadc"))
				{
					if (string.Compare(Path.GetDirectoryName(processItem.MainModule.FileName), dataCenterDir, true) == 0)
					{
						lsDcInstances.Add(processItem);
					}
				}
			}

            return string.Empty;
        }

		/// <summary>
		/// Kills application instances first, then data-center instances; both branches end the
		/// same way. An InvalidOperationException, as for a process that has already exited, counts
		/// as success.
		/// </summary>
		public static bool HandleRunningInstance(List<Process> lsAppInstances, List<Process> lsDcInstances)
        {
            try
            {
                if (lsAppInstances.Count > 0)
                {
                    foreach (var processItem in lsAppInstances)
                    {
                        processItem.Kill();
                    }
					foreach (var processItem in lsDcInstances)
					{
						processItem.Kill();
					}
                    return true;
                }
                foreach (var processItem in lsDcInstances)
                {
                    processItem.Kill();
                }
                return true;
            }
            catch (InvalidOperationException)
            {
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

		/// <summary>
		/// Quotes are removed from the path and the path is wrapped in one pair of quotes, so a
		/// path with spaces reaches explorer.exe as one argument. An empty path does nothing.
		/// </summary>
		private void Explorer(string path)
		{
			if (!string.IsNullOrEmpty(path))
			{
				ProcessStartInfo startInfo = new ProcessStartInfo()
				{
					FileName = "explorer.exe",
					UseShellExecute = false,
					Arguments = "\"" + path.Replace("\"", string.Empty) + "\""
				};
				Process.Start(startInfo);
			}
		}

		private void WebBrowser_Navigating(object sender, NavigatingCancelEventArgs e)
		{
			// Silent mode is set before every navigation so the change-log page's dialog boxes are
			// suppressed.
			SetWebBrowserSilent(sender as System.Windows.Controls.WebBrowser, silent: true);
		}

		private void SetWebBrowserSilent(System.Windows.Controls.WebBrowser webBrowser, bool silent)
		{
			if (webBrowser == null)
			{
				return;
			}
			// Reaches the ActiveX IWebBrowser2 object through the WPF control's private field by
			// reflection, then sets its Silent property late-bound. If the field or the object is
			// absent, nothing happens.
			FieldInfo field = typeof(System.Windows.Controls.WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
			if (field != null)
			{
				object value = field.GetValue(webBrowser);
				if (value != null)
				{
					value.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, value, new object[1]
					{
						silent
					});
				}
			}
		}

		private void ShowException(Exception ex)
		{
			MessageBox.Show($@"升级失败，请手动安装升级。
{ex.Message}", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
		}

		private void ButtonOK_Click(object sender, RoutedEventArgs e)
		{
			// Runs the install on the UI thread, so the window stops responding until the process
			// exits.
			RunMainApplication();
		}
	}
}
