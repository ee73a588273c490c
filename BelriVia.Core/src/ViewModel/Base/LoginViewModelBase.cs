/*
 * Drives a login window: the constructor hooks the shared DataManager's progress messages and
 * native system events into this view model, then InitLoadData loads stored users and settings
 * before an online, offline or third-party login runs through the authentication service. Both
 * login methods follow one order: prepare the user's password and version type, initialize the
 * service, check for a forced upgrade, log in, then run shared post-login setup that starts data
 * services, saves settings and records the user. Third-party details must be set through
 * SetThirdLoginInfo before LoginByTBUser(true). Subclasses extend it through virtual hooks for
 * post-login setup, first-run work and the after-login native event.
 */
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BelriVia.Core.View.Base;
using BelriVia.Core.View.Bind;
using BelriVia.Core.View.Page;
using BriviVik.Base.Controls;
using BriviVik.Common;
using BriviVik.Common.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities.Bind;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using torsafen;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Account;
using CyvaNix.Common;
using CyvaNix.Log;
using BriviVik.Entities.SoftUser;

namespace BelriVia.Core.ViewModel.Base
{
    /// <summary>
    /// 登录窗口基类（其它公司登录窗口可从此处继续派生）
    /// </summary>
    public class LoginViewModelBase : ViewModelCore
    {
        protected readonly Form form;
        protected DataManager dataManager;
        public LoginViewModelBase(Form view)
        {
            this.form = view;
            dataManager = DataManager.Instance;
            dataManager.GlobalMsgNotify.SoftInitMsgAction = (Action<string>)this.SetProgressInfo;
            // Native events reach OnNativeSystemEvent, which forwards only the after-soft-login
            // event to the virtual OnAfterSoftLogin hook.
            dataManager.OnNativeSystemEvent = OnNativeSystemEvent;
        }

        /// <summary>
        /// 初加载储存的用户数据
        /// </summary>
        public void InitLoadData()
        {
            UserPwdFile.Instance.LoadUserPwdFile();
            LoginedUserList = UserPwdFile.Instance.LoginedUserList;
            // The first stored user, if any, becomes MyUser through DeepClone; with an empty list
            // MyUser keeps its lazily created empty entity.
            UserEntity teu = LoginedUserList.FirstOrDefault();
            if (teu != null)
            {
                MyUser = teu.DeepClone();
            }
            // The two global switches are mirrored into bindable properties; SaveAutoLoginConfig
            // writes them back only when the user changed either one.
            IsTbRealTrade = SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.IsRealTrade;
            IsTbUserAutoLogin = SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.IsSettingAutoLogin;
        }

        /// <summary>
        /// 如果配置了自动登录，则读取本地存储的最后的用户数据来自动登录
        /// </summary>
        public bool TbUserAutoLogin()
        {
            // Because of the short-circuit, no login is attempted and false is returned when auto
            // login is not enabled in the global settings.
            return SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.IsSettingAutoLogin && this.LoginByTBUser();
        }

        public void ZenleTecLogin()
        {
            // Builds an AppUser from the current user name and core password and hands it to the
            // virtual overload, which does nothing in this class.
            var user = new AppUser()
            {
                Code = this.MyUser.UserName,
                LocalPwd = this.MyUser.GetPwdToCore()
            };
            this.ZenleTecLogin(user);
        }

        private void AddLoginedUserList(UserEntity ue)
        {
            UserPwdFile.Instance.UpdateToUserPwdFile(ue);
        }

        /// <summary>
        /// Used by GetLoginData as the password for phone-code logins and as the user name for
        /// other third-party types.
        /// </summary>
        private string thirdLoginUnionId = string.Empty;
        /// <summary>
        /// Must be called before LoginByTBUser(true), because GetLoginData reads these fields; for
        /// the phone-code type smsData is dereferenced for its mobile and biz_no.
        /// </summary>
        public void SetThirdLoginInfo(int type, string unionId, SendSmsData smsData, QrCodeUC.QrStatuResponseInfo qrinfo)
        {
            this.thirdLoginType = type;
            this.thirdLoginUnionId = unionId;
            this.m_smsData = smsData;
            this.m_qrinfo = qrinfo;
        }

        /// <summary>
        /// 第一次运行，拷贝文件夹
        /// </summary>
        public void FirstRun()
        {
            // Runs on a background task after an online login; any exception is logged and
            // swallowed. A first run copies both default workspace folders, otherwise only the
            // system folder is copied with the default flags.
            try
            {
                UserSetting userSetting;
                // A first run is when the user setting file is missing, deserializes to null,
                // still has its flag set, or when the system-wide first-run flag is set.
                if (IsUserFirstRun(out userSetting) || SystemConfig.IsFirstRun)
                {
                    FileHelper.DirectoryCopy(SystemConfig.DefaultWorkspacePath, SystemConfig.CustomPagePath, true, true);
                    FileHelper.DirectoryCopy(SystemConfig.DefaultSystemWorkspacePath, SystemConfig.SystemPagePath, true, true);

                    // Clearing both flags after copying sends later logins to the else branch, so
                    // custom pages are not overwritten again.
                    ChangeUserFirstRun(userSetting);
                    SystemConfig.IsFirstRun = false;
                    AfterFirstRun();
                }
                else
                {
                    //只覆盖文件
                    FileHelper.DirectoryCopy(SystemConfig.DefaultSystemWorkspacePath, SystemConfig.SystemPagePath);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("未处理的异常:", ex);
            }
        }

        protected virtual void AfterFirstRun()
        {
        }

        /// <summary>
        /// When no setting could be read a new one is created, so the file is always written with
        /// IsUserFirstRun set to false.
        /// </summary>
        void ChangeUserFirstRun(UserSetting userSetting)
        {
            
            if (userSetting == null)
            {
                userSetting = new UserSetting();
            }
            userSetting.IsUserFirstRun = false;
            Serializer.XmlSerializerToFile<UserSetting>(userSetting, SystemConfig.UserSettingFile);
        }

        #region "Test"
        /// <summary>
        /// 设置是否真实参与交易
        /// </summary>
        private bool isTbRealTrade;

        /// <summary>
        /// 设置是否真实参与交易
        /// </summary>
        public bool IsTbRealTrade
        {
            get { return isTbRealTrade; }
            set
            {
                isTbRealTrade = value;
                RaisePropertyChanged("IsTbRealTrade");
            }
        }

        /// <summary>
        /// 设置是否允许自动登录
        /// </summary>
        private bool isTbUserAutoLogin;

        /// <summary>
        /// 设置是否允许自动登录
        /// </summary>
        public bool IsTbUserAutoLogin
        {
            get { return isTbUserAutoLogin; }
            set
            {
                isTbUserAutoLogin = value;
                RaisePropertyChanged("IsTbUserAutoLogin");
            }
        }
        #endregion

        #region "Native Call BackEvent"
        private void OnNativeSystemEvent(NativeSystemEventType systemEventType, NativeError nativeError)
        {
            // Only SE_AfterSoftLogin is handled; other event types and the error argument are
            // ignored.
            switch (systemEventType)
            {
                case NativeSystemEventType.SE_AfterSoftLogin:
                    {
                        this.OnAfterSoftLogin();
                        break;
                    }
                default:
                    break;
            }
        }
        #endregion

        #region "Properties"
        private UserEntity myUser;

        /// <summary>
        /// 登录窗口当前用户
        /// </summary>
        public UserEntity MyUser
        {
            get
            {
                // Lazily created, so the getter never returns null and callers can read MyUser
                // before any user is loaded.
                return myUser ?? (myUser = new UserEntity());
            }
            set
            {
                myUser = value;
                RaisePropertyChanged("MyUser");
            }
        }

        /// <summary>
        /// 本地记录的登录过的用户列表
        /// </summary>
        public List<UserEntity> LoginedUserList
        {
            get;
            private set;
        }

        public string VersionInfo
        {
            get
            {
                // Yields the version number, a space and the version type's description, followed
                // by the extra info in parentheses only when VerExInfo is non-empty.
                return DefineHelper.Instance.VersionNo + " " + CNativeEnumConvert.ConvertToDescription(DefineHelper.Instance.VersionType)
                    + (DefineHelper.Instance.VerExInfo.Length > 0 ? "(" + (DefineHelper.Instance.VerExInfo) + ")" : string.Empty);
            }
        }
        #endregion
        private void HandleUserInfo()
        {
            // The plain text is stored encrypted only when the user chose to save the password;
            // otherwise Password is cleared.
            MyUser.Password = myUser.IsSavePassword ? DesEncrypt.GetEncryptPwd(MyUser.PlainText) : string.Empty;
            ReadUserVersionTypeAndReset();
        }

        public void ReadUserVersionTypeAndReset()
        {
            // Looks up the stored version type by trimmed user name, re-initializes the app type
            // from the user's native version type, pushes the resulting soft version to the
            // authentication service, then asks the UI to refresh.
            this.MyUser.VersionType = ReadUserVersionType(this.myUser.UserName.Trim());
            DefineHelper.Instance.InitAppType(DefineHelper.Instance.PlatformType, MyUser.NativeVersionType, DefineHelper.Instance.VerExInfo);
            this.dataManager.AuthenService.SetSoftVersion(DefineHelper.Instance.NativeSoftVersion);
            this.RefreshUI?.Invoke();
        }

        /// <summary>
        /// Invoked with the login user name when online login fails with the need-modify-password
        /// code.
        /// </summary>
        public Action<string> ShowModifyPwdAction {
            get;set;
        }

        public bool LoginByTBUser(bool isByThird = false)
        {
            HandleUserInfo();

            // The global current user is set before the attempt, so it stays set even when login
            // fails; the offline path sets it only after success.
            SysGlobals.CurrentUser = myUser;

            Logger.Info("AuthenService.Login Start");
            SetProgressInfo("初始化认证服务...");

            NativeLoginData loginData = this.GetLoginData(isByThird);
            bool isMobileLogin = isByThird == false && !AppHelper.BrokerInfo.BrokerCommFuncDisabled() && NormalCommon.IsTelPhone(loginData.userName);

            // Initialization failure shows the service's note and aborts before the upgrade check
            // and login.
            var nativeErr = dataManager.AuthenService.InitService(NativeLoginFlag.L_ONLINE);
            if (nativeErr.no != NativeErrCode.EN_OK)
            {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, string.Format("初始化错误: {0}", nativeErr.note));
                return false;
            }

            // A forced upgrade closes the login window and aborts the login.
            if (!CheckVersionUpdate()) return false;

            NativeLoginRsp loginRsp = null;
            nativeErr = dataManager.AuthenService.Login(loginData, ref loginRsp);
            Logger.Info("AuthenService.Login End");
            // If the server returns a different user id, the request's user name is replaced
            // before error handling, so ShowModifyPwdAction receives the server id.
            if (!string.IsNullOrEmpty(loginRsp?.userId) && !loginRsp.userId.Equals(loginData.userName)) {
                loginData.userName = loginRsp.userId;
            }

            if (nativeErr.no != NativeErrCode.EN_OK)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, string.Format("用户登录错误: {0}", nativeErr.note));
                if (nativeErr.no == NativeErrCode.EN_NEED_MOTIFY_PASSWORK)
                {
                    ShowModifyPwdAction?.Invoke(loginData.userName);
                }
                return false;
            }
            // Renames MyUser to the server id through LoginForm's Invoke, skipped when LoginForm
            // is null.
            if (!string.IsNullOrEmpty(loginRsp?.userId) && !loginRsp.userId.Equals(myUser.UserName)) {
                AppHelper.LoginForm?.Invoke(new Action(() => {
                    // Password is captured before renaming so it can be restored if changing
                    // UserName altered it.
                    var prePwd = myUser.Password;
                    myUser.UserName = loginRsp.userId;
                    if (string.Compare(prePwd, myUser.Password) != 0) {  //由sdk去保存密码，windows去取密码
                        myUser.Password = prePwd;      //sdk保存密码会去掉,必须补回
                    }
                }));
            }

            DefineHelper.Instance.LoginFlag = NativeLoginFlag.L_ONLINE;
            // FirstRun is started without waiting, so post-login setup proceeds while workspace
            // folders may still be copying.
            Task.Run(() => FirstRun());
            InitOnLoginSuccessful(loginData);
            return true;
        }

        /// <summary>
        /// Offline login validates the user name is non-blank and passes IsValidEnglishCode before
        /// touching the service; only the user name reaches LoginOffline, and no FirstRun copy is
        /// started.
        /// </summary>
        public bool LoginOfflineByTBUser()
        {
            if (string.IsNullOrWhiteSpace(this.myUser.UserName)) {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, "用户登录错误: 请指定用户名");
                return false;
            }
            if (myUser.UserName.IsValidEnglishCode() == false) {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, "用户登录错误: 用户名不能含有特殊字符");
                return false;
            }

            HandleUserInfo();

            Logger.Info("AuthenService.LoginOffline Start");
            SetProgressInfo("初始化认证服务...");

            NativeLoginData loginData = this.GetLoginData();
            var nativeErr = dataManager.AuthenService.InitService(NativeLoginFlag.L_OFFLINE);
            if (nativeErr.no != NativeErrCode.EN_OK)
            {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, string.Format("初始化错误: {0}", nativeErr.note));
                return false;
            }

            if (!CheckVersionUpdate()) return false;

            nativeErr = dataManager.AuthenService.LoginOffline(loginData.userName);
            Logger.Info("AuthenService.LoginOffline End");
            if (nativeErr.no != NativeErrCode.EN_OK)
            {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Prompt, string.Format("用户登录错误: {0}", nativeErr.note));
                return false;
            }

            DefineHelper.Instance.LoginFlag = NativeLoginFlag.L_OFFLINE;
            SysGlobals.CurrentUser = this.myUser;
            InitOnLoginSuccessful(loginData);
            return true;
        }
        /// <summary>
        /// Runs after either login succeeds: the subclass hook runs before quote servers and
        /// DataManager start, and only logins not flagged guest or offline are saved to the user
        /// file.
        /// </summary>
        private void InitOnLoginSuccessful(NativeLoginData loginData)
        {
            MainFormBase.InitDumpInfo();
            this.OnInitOnLoginSuccessful(loginData);
            InitQuoteServerList();

            if (AppHelper.BrokerInfo.EnableTradeSimulator())
            {
                Logger.Info("初始化模拟柜台...");
                ServiceLocator.Current.GetInstance<ITradeSimulatorService>().Init();
            }

            this.dataManager.Init(AppHelper.IsCydaVik);
            this.dataManager.InitNoticeService();
            SaveAutoLoginConfig();

            if (!DefineHelper.Instance.IsLoginUserGuestOrOffline)
            {
                var user = myUser.DeepClone();
                AddLoginedUserList(user);
            }

            CommonHelper.LoadMsgSettings();

            // Not awaited; the workspace cache is built or read in the background.
            WorkspaceCacheExtensions.Instance.BuildOrReadAsync();
        }

        private bool CheckVersionUpdate()
        {
            Logger.Info("Check Version Start");
            // IsExitApp records whether the upgrade check demanded a forced quit; CloseLogin is
            // invoked only in that case.
            IsExitApp = VersionHelper.TryUpgradeOnRun(AppHelper.LoginForm) == UpgradePolicy.ForceQuit;
            if (IsExitApp)
            {
                Logger.Info("Check Version End: Need force quit");
                CloseLogin?.Invoke();
                return false;
            }
            Logger.Info("Check Version End");
            return true;
        }

        private NativeLoginData GetLoginData(bool isByThird = false)
        {
            NativeLoginData ld = new NativeLoginData();
            ld.encrypt = string.Empty;
            // Mode is "a" only when real trading is enabled and IsTBSmart is false, otherwise
            // empty; encrypt is always empty.
            ld.mode = this.IsTbRealTrade && !DefineHelper.Instance.IsTBSmart ? "a" : string.Empty;
            if (isByThird) {
                // Phone-code logins send the mobile number, the union id as password and the SMS
                // biz number; other third-party types send the union id with an empty password.
                // Source carries the type, and 0 marks a normal login.
                if (this.thirdLoginType == UserBindInfo.PhoneCodeTypeValue) {
                    ld.userName = this.m_smsData.mobile;
                    ld.password = this.thirdLoginUnionId;
                    ld.bizNo = this.m_smsData.biz_no;
                } else {
                    ld.userName = thirdLoginUnionId;
                    ld.password = string.Empty;
                }
                ld.source = this.thirdLoginType;
            } else {
                ld.userName = this.myUser.UserName.Trim();
                ld.password = this.myUser.GetPwdToCore();
                ld.source = 0;
            }
            return ld;
        }

        private void InitQuoteServerList()
        {
            // A missing or unreadable file yields an empty list, which then returns without adding
            // servers.
            var lst = Serializer.XmlDeserializerFromFile<List<NativeQuoteChannel>>(SystemConfig.QuoteServerListFile);
            if (lst == null)
            {
                lst = new List<NativeQuoteChannel>();
            }

            // Servers are added only when at least one is a user channel, and then the whole list
            // is passed; with three channels of which one is a user channel, all three are added.
            if (!lst.Exists(c => c.isUserChannel))
            {
                return;
            }

            DataManager.Instance.MarketDataCenter.addServer(lst);
        }

        private void SaveAutoLoginConfig()
        {
            // Both settings are written only when either differs from the global values, and
            // saving runs on a background task.
            if (SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.IsRealTrade != IsTbRealTrade || SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.IsSettingAutoLogin != IsTbUserAutoLogin)
            {
                SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.IsRealTrade = IsTbRealTrade;
                SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.IsSettingAutoLogin = IsTbUserAutoLogin;

                Task.Run(() => SysGlobals.SaveSysGeneralSettings());
            }
        }
        #region "操作用户列表清楚用户"
        public void RemoveFileTbUser(UserEntity ue)
        {
            if (ue == null)
                return;

            UserPwdFile.Instance.RemoveFromUserPwdFile(ue);
            // After removal MyUser falls back to the first remaining entry, or to a new empty user
            // when none remain.
            if (LoginedUserList.Count == 0)
            {
                MyUser = new UserEntity();
            }
            else
            {
                MyUser = LoginedUserList.FirstOrDefault().DeepClone();
            }

            // Deleting the user setting file makes IsUserFirstRun return true, so the next
            // FirstRun copies both default workspace folders again.
            if (File.Exists(SystemConfig.UserSettingFile))
            {
                File.Delete(SystemConfig.UserSettingFile);
            }
        }
        /// <summary>
        /// 读取当前登录用户的明文密码
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public string ReadUserPlainText(string username)
        {
            // Returns null when the list is null or no entry has exactly this user name.
            return LoginedUserList
                ?.Find(x => x.UserName == username)
                ?.PlainText;
        }
        public string ReadUserVersionType(string username)
        {
            var userent = LoginedUserList?.Find(x => x.UserName == username);
            // With no entry or a blank stored value, the broker's default version type string is
            // passed through GetEncryptPwd before being returned.
            if (userent == null || string.IsNullOrWhiteSpace(userent.VersionType))
            {
                return DesEncrypt.GetEncryptPwd(ImageConsts.BrokerInfo.GetDefaultVersionType().ToString());
            }
            return userent.VersionType;
        }
        #endregion

        #region "检查是否是第一次登录，如果是则拷贝布局文件到自定义目录下"
        /// <summary>
        /// 获取用户布局是否为第一次布置
        /// </summary>
        /// <returns></returns>
        internal static bool IsUserFirstRun(out UserSetting userSetting)
        {
            // A missing file gives a null setting, which counts as a first run.
            if (File.Exists(SystemConfig.UserSettingFile))
            {
                userSetting = Serializer.XmlDeserializerFromFile<UserSetting>(SystemConfig.UserSettingFile);
            }
            else
            {
                userSetting = null;
            }

            return userSetting == null || userSetting.IsUserFirstRun;
        }

        #endregion
        /// <summary>
        /// Empty hooks in this class; subclasses override them for their own login, post-login and
        /// after-soft-login work.
        /// </summary>
        public virtual void ZenleTecLogin(AppUser user)
        {
        }
        protected virtual void OnInitOnLoginSuccessful(NativeLoginData loginData)
        {
        }
        protected virtual void OnAfterSoftLogin()
        {
        }
        private BelriVia.Core.View.Bind.QrCodeUC.QrStatuResponseInfo m_qrinfo;
        private BriviVik.Modules.Entities.Bind.SendSmsData m_smsData;
        private int thirdLoginType;
        /// <summary>
        /// Public delegate fields set by the view; CloseLogin and RefreshUI are invoked only when
        /// non-null.
        /// </summary>
        public Action CloseLogin = null;
        public Action RefreshUI = null;

        public bool IsExitApp;
        public Action<string> SetProgressInfo;
    }
    /// <summary>
    /// XML-serialized to the user setting file; it holds only the per-user first-run flag.
    /// </summary>
    [Serializable]
    public class UserSetting
    {
        public bool IsUserFirstRun
        {
            get;
            set;
        }
    }
}
