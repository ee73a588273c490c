using DevExpress.Mvvm;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Settings;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.Setting.BaseSettings
{
    /// <summary>
    /// 通用设置界面
    /// </summary>
    public interface IGenericSettingsView
    {
    }

    /// <summary>
    /// Holds the general settings the panel edits (GsSetting), the start page choice as one bool per
    /// radio button, and the two settings applied at once (status bar, auto login).
    /// </summary>
    public class GenericSettingsViewModel : ViewModelCore
    {
        private IGenericSettingsView view;
        private ItemEntity[] refreshIntervalData;
        private DelegateCommand showStatusBarCmd;
        private DelegateCommand autoLoginSettingCmd;

        public GenericSettingsViewModel(IGenericSettingsView view)
        {
            this.view = view;
        }

        public GeneralSettings GsSetting { get; set; }

        public void SetGeneralSettings(GeneralSettings settings)
        {
            GsSetting = settings ?? new GeneralSettings();
        }

        /// <summary>
        /// 数据刷新间隔, Value in the unit of GeneralSettings.RefreshDataInterval (seconds).
        /// </summary>
        public ItemEntity[] RefreshIntervalData
        {
            get
            {
                if (refreshIntervalData == null)
                {
                    refreshIntervalData = new ItemEntity[]
                        {
                            new ItemEntity(){Text = "10分钟", Value = 10*60},
                            new ItemEntity(){Text = "5分钟", Value = 5*60},
                            new ItemEntity(){Text = "1分钟", Value = 1*60}
                        };
                }
                return refreshIntervalData;
            }
        }

        public bool IsDesktop
        {
            get { return GsSetting.StartPageType == StartPageType.Desktop; }
            set { if (value) GsSetting.StartPageType = StartPageType.Desktop; }
        }

        public bool IsLastPages
        {
            get { return GsSetting.StartPageType == StartPageType.LastPages; }
            set { if (value) GsSetting.StartPageType = StartPageType.LastPages; }
        }

        public bool IsLastActivePage
        {
            get { return GsSetting.StartPageType == StartPageType.LastActivePage; }
            set { if (value) GsSetting.StartPageType = StartPageType.LastActivePage; }
        }

        /// <summary>
        /// 状态栏可见: applied to the main form at once.
        /// </summary>
        public DelegateCommand ShowStatusBarCmd
        {
            get
            {
                return showStatusBarCmd ?? (showStatusBarCmd = new DelegateCommand(() =>
                {
                    SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.StatusBarIsVisible = GsSetting.StatusBarIsVisible;
                    Messenger.Default.Send<string>(MessageIDs.SettingIds.RefreshMainStatusBar, MessageIDs.RefreshSysSettings);
                }));
            }
        }

        /// <summary>
        /// 自动登录: the login reads it from the global settings.
        /// </summary>
        public DelegateCommand AutoLoginSettingCmd
        {
            get
            {
                return autoLoginSettingCmd ?? (autoLoginSettingCmd = new DelegateCommand(() =>
                    SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.IsSettingAutoLogin = GsSetting.IsSettingAutoLogin));
            }
        }
    }
}
