/*
 * Holds general application preferences, log cleaning options, workspace keys and alert sound
 * lists, all grouped under BaseSettings. GeneralSettings sets its defaults through the constructor
 * and property initializers. WaitTimeNum keeps the relogin wait at 15 or more. The copy
 * constructor of SoundSettings clones each sound item, so the copy's list and items can change
 * without affecting the source.
 */
using System;
using System.Collections.Generic;
using BriviVik.Modules.Entities;
using CyvaNix.Sound;

namespace BriviVik.Modules.Model.Settings
{
	public class GeneralSettings
	{
		public GeneralSettings()
		{
			this.IsPowerStart = false;

			SysLanguage = Language.Chinese;
			StatusBarIsVisible = true;
			// This is the default time sync server. Syncing stays off until UpdateTimeEnable is
			// set.
			UpdateTimeServer = "ntp.aliyun.com";
		}

		public string ConfigMD5 { get; set; }
		public DateTime ConfigTimeVersion { get; set; }
		public string UpgradeVersion { get; set; }
		public int UpgradeRepeat { get; set; }
		public bool? IsPowerStart { get; set; }

		/// <summary>系统首选语言</summary>
		public Language SysLanguage { get; set; }

		/// <summary>状态栏是否可见</summary>
		public bool StatusBarIsVisible { get; set; }

		/// <summary>关闭窗口前确认</summary>
		public bool ConfirmWhenCloseWindow { get; set; }

		/// <summary>数据自动刷新</summary>
		public int RefreshDataInterval { get; set; }
		public int SaveWsInterval { get; set; } = 60000;

		/// <summary>是否启用密码保护</summary>
		public bool EnableSafePassword { get; set; }

		/// <summary>
		/// Backing field for WaitTimeNum. It starts at 300 and can never be set below 15.
		/// </summary>
		private int waiteTimeNum = 300;

		/// <summary>重新登录等待时长</summary>
		public int WaitTimeNum
		{
			get { return waiteTimeNum; }
			set
			{
				// Values under 15, including zero and negatives, become 15. For example, setting
				// 10 stores 15 and setting 20 stores 20.
				if (value < 15)
				{
					waiteTimeNum = 15;
				}
				else
				{
					waiteTimeNum = value;
				}
			}
		}
		/// <summary>显示状态栏面板信息</summary>
		public bool ShowStatusBarInfo { get; set; } = true;

		/// <summary>更新时间服务器</summary>
		public string UpdateTimeServer { get; set; }
		/// <summary>更新时间服务器开关</summary>
		public bool UpdateTimeEnable { get; set; }


		public bool IsRealTrade { get; set; }
		/// <summary>保存密码自动登录</summary>
		public bool IsSettingAutoLogin { get; set; }

		/// <summary>开启大图标样式工具栏</summary>
		public bool IsBigToolbar { get; set; }

		/// <summary>启动加载首页面类别</summary>
		public StartPageType StartPageType { get; set; }

		/// <summary>最后工作区域</summary>
		public WorkspaceKey LastWorkSpace { get; set; }

		/// <summary>最后工作区域列表</summary>
		public List<WorkspaceKey> LastWorkSpaceList { get; set; } = new List<WorkspaceKey>();

		public List<int> LastPagesIndex { get; set; } = new List<int>();

		/// <summary>
		/// The value starts at -1 before any page index is saved.
		/// </summary>
		public int LastPageIndex { get; set; } = -1;

		/// <summary>开启联动</summary>
		public bool EnableGangedMsg { get; set; } = true;

		/// <summary>是否开启更新提示</summary>
		public bool IsUpdateTip { get; set; } = true;

		public bool IsAutoCompileAll { get; set; } = true;

		public bool IsOptimizeApplyAll { get; set; } = true;

		public bool IsAutoOpenAccountPages { get; set; } = true;

		public bool OpenWorkspaceShowAsList { get; set; }

		public EWorkspaceSortType OpenWorkspace_SortType { get; set; } = EWorkspaceSortType.Default;

		public bool OpenWorkspace_SortAsc { get; set; }

		/// <summary>
		/// Created with defaults, so a new GeneralSettings already has a log cleaning block.
		/// </summary>
		public LogCleanSetting LogCleanSetting { get; set; } = new LogCleanSetting();
	}

	public class LogCleanSetting
	{
		[System.Xml.Serialization.XmlAttribute]
		public bool EnableAutoCleanOnSystemReset { get; set; }

		[System.Xml.Serialization.XmlAttribute]
		public int LeftDay { get; set; } = 7;

		[System.Xml.Serialization.XmlAttribute]
		public bool EnableClientLog { get; set; } = true;

		[System.Xml.Serialization.XmlAttribute]
		public bool EnableDataCenterLog { get; set; } = true;

		[System.Xml.Serialization.XmlAttribute]
		public bool EnableCloudLog { get; set; } = true;

		[System.Xml.Serialization.XmlAttribute]
		public bool EnableDmp { get; set; } = true;
	}

	/// <summary>工作区域Id</summary>
	public class WorkspaceKey
	{
		/// <summary>自定义模板工作区？（包括自定义指标模板工作区）</summary>
		public bool IsSystem { get; set; }
		/// <summary>工作区名称</summary>
		public string Name { get; set; }
		/// <summary>工作区组名称</summary>
		public string Group { get; set; }
	}

	public class SoundSettings
	{
		/// <summary>
		/// Each constructor replaces this initial list again.
		/// </summary>
		public List<SoundItem> SoundList { get; set; } = new List<SoundItem>();

		public SoundSettings()
		{
			this.SoundList = new List<SoundItem>();
		}

		public SoundSettings(SoundSettings src)
		{
			this.SoundList = new List<SoundItem>();
			// A null src or a null src.SoundList throws here. Each item is cloned and cast back
			// with as, so a Clone result of another type is added as null.
			foreach (SoundItem s in src.SoundList)
			{
				this.SoundList.Add(s.Clone() as SoundItem);
			}
		}
	}

	public class BaseSettings
	{
		public GeneralSettings SysGeneralSettins { get; set; }

		public SoundSettings SysSoundSettings { get; set; }
	}
}
