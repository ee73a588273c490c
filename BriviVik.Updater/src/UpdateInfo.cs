/*
 * Carries the update settings passed from the main application to the updater as XML, so every
 * member is a public read-write property and the type keeps a public parameterless constructor.
 */
using System;

namespace BriviVik.Updater
{
	[Serializable]
	public class UpdateInfo
	{
		public bool IsUpdateAvailable { get; set; }

		public string AppName { get; set; }

		public string AppTitle { get; set; }

		public string RegistryLocation { get; set; }

		public string DownloadURL { get; set; }

		public string ChangeLogURL { get; set; }

		public string CurrentVersion { get; set; }

		public string InstalledVersion { get; set; }

		public bool IsAutoRestartWhenUpdated { get; set; }

		public string AppStartupDirectory { get; set; }

		public string AppStartupFileName { get; set; }

		public string LegalTrademarks { get; set; }

		public string DataCenterDir { get; set; }

		public bool CheckDataCenterInstace { get; set; }

		public UpdateInfo()
		{
			// XmlSerializer runs this constructor before reading the XML, so an XML without this
			// element leaves auto-restart on.
			IsAutoRestartWhenUpdated = true;
		}
	}
}
