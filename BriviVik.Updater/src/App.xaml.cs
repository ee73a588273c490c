/*
 * Startup reads the first command-line argument, decodes it into an UpdateInfo and shows an
 * UpdateWindow for it. A missing argument or any decoding failure shows an error box and ends the
 * process.
 */
using System;
using System.Windows;

namespace BriviVik.Updater
{
	/// <summary>
	/// App.xaml 的交互逻辑
	/// </summary>
	public partial class App
	{
		protected override void OnStartup(StartupEventArgs e)
		{
			base.OnStartup(e);
			GetStartupArg(e);
		}

		private void GetStartupArg(StartupEventArgs e)
		{
			try
			{
				string arg = string.Empty;
				if (e.Args.Length > 0)
				{
					arg = e.Args[0];
				}
				if (!string.IsNullOrEmpty(arg))
				{
					// The argument must be Base64 of gzip-compressed UTF-8 XML; a malformed one
					// throws into the catch below.
					var updateInfo = UpdaterHelper.XMLDeserializeAndDecompressFromBase64<UpdateInfo>(arg);
					var updateWindow = new UpdateWindow(updateInfo);
					updateWindow.Show();
				}
				else
				{
					MessageBox.Show("更新程序参数错误！", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
					Current.Shutdown();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show($@"更新程序发生错误：{ex.ToString()}", "错误", MessageBoxButton.OK, MessageBoxImage.Error);
				Environment.Exit(Environment.ExitCode);
			}
		}

		[System.Diagnostics.Conditional("DEBUG")]
		private void DebugUpdater(ref string arg)
		{
		}
	}
}
