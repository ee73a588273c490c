/*
 * Drives the trade-account login dialog and its add, bind, register and delete forms. It loads
 * saved settings and the broker list on a BackgroundWorker, builds the account grid from server
 * data, and logs accounts in or out through DataManager.Instance. Broker, seat and server
 * selections cascade through property setters, so in binding mode setting ChannelTradeType or
 * CurrentTradeBroker refills every list below it. Local settings live in tradeLoginSettings and
 * are written to the password file after each change. Simulator registration and its SMS code go
 * straight to an HTTP endpoint on the selected seat's first server, while other modes go through
 * the authentication service.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using Newtonsoft.Json;
using LanroVik;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Settings;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Interface;
using BriviVik.Modules.Smart.Services;
using BriviVik.Modules.Smart.Views;
using ZenleTec.Modules.Entities.Account;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Services.Authen;
using ZenleTec.Services.Trade;
using CyvaNix;
using CyvaNix.Common;
using torsafen;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using Log = CyvaNix.Log;

namespace BriviVik.Modules.Smart.ViewModels
{
    /// <summary>
    /// Construct it with a view for the login grid, or with an action type and an optional callback
    /// for the add or register forms. Call Cleanup when done so the data-center events stop holding
    /// the instance.
    /// </summary>
    public class TradeLoginViewModel : ViewModelCore
    {
        #region 成员变量

        /// <summary>
        /// Backing field. setProperties writes it directly, so loading settings does not run the
        /// save logic in the setter.
        /// </summary>
        private bool isSavePwd;
        /// <summary>是否保存密码</summary>
        public bool IsSavePwd
        {
            get { return isSavePwd; }
            // Acts only on a real change. Turning it on saves every logged-in account that has a
            // password into the settings. Turning it off just rewrites the file with IsSavePwd
            // false; stored passwords are cleared only by OnUncheckSavePassword.
            set
            {
                if (isSavePwd != value)
                {
                    isSavePwd = value;
                    if (value)
                    {
                        OnCheckSavePassword();
                    }
                    else
                    {
                        XmlSerializeTradeLoginSettings();
                    }
                }
            }
        }

        /// <summary>
        /// Collects the accounts that both carry a password and report IsLogined, materialised into
        /// an array before SavePassword walks them and writes the file.
        /// </summary>
        void OnCheckSavePassword()
        {
            IEnumerable<TradeUserEntity> GetUsers()
            {
                return TradeAccList.Where(x => !string.IsNullOrEmpty(x.Password) && x.IsLogined()).ToArray();
            }
            var users = GetUsers();
            SavePassword(users);
        }

        /// <summary>
        /// Upserts by TradeUserEntity.Equals: the first equal entry in the settings list is
        /// replaced by addUser, otherwise addUser is appended, so repeated saves of one account
        /// keep a single entry. It does not write the file; callers serialize afterwards.
        /// </summary>
        private void AddUserToSetting(TradeUserEntity addUser)
        {
            var index = -1;
            for (var i = 0; i < tradeLoginSettings.TradeUserList.Count; i++)
            {
                if (tradeLoginSettings.TradeUserList[i].Equals(addUser))
                {
                    index = i;
                    break;
                }
            }
            if (index >= 0)
            {
                tradeLoginSettings.TradeUserList[index] = addUser;
            }
            else
            {
                tradeLoginSettings.TradeUserList.Add(addUser);
            }
        }

        /// <summary>
        /// Asks for confirmation only when at least one row has a password; with no passwords
        /// nothing is prompted or changed.
        /// </summary>
        public void OnUncheckSavePassword()
        {
            if (TradeAccList.Any(x => !string.IsNullOrEmpty(x.Password)))
            {
                if (this.Confirm("是否要清除所有交易账户的密码？"))
                {
                    Log.Logger.Warn("交易账户登录：用户确认清除所有账户的登录密码");
                    ClearPassword(TradeAccList);
                }
            }
        }

        /// <summary>
        /// Each user is merged into the settings and pushed to the trade layer with
        /// UpdateToClr(true). The file is written once at the end, even for an empty list, so the
        /// IsSavePwd flag is still stored.
        /// </summary>
        private void SavePassword(IEnumerable<TradeUserEntity> tradeUsers)
        {
            if (tradeUsers.IsNotEmpty())
            {
                foreach (var tradeUser in tradeUsers)
                {
                    AddUserToSetting(tradeUser);
                    tradeUser.UpdateToClr(true);
                }
            }
            XmlSerializeTradeLoginSettings();
        }

        /// <summary>
        /// Blanks the entity's password, drops its settings entry, pushes the password-less state
        /// with UpdateToClrNoPassword, then writes the file.
        /// </summary>
        private void ClearPassword(TradeUserEntity tradeUser)
        {
            tradeUser.Password = string.Empty;
            DelTradeUserOfSettings(tradeUser);
            tradeUser.UpdateToClrNoPassword();
            XmlSerializeTradeLoginSettings();
        }

        /// <summary>
        /// Runs the same steps as the single-user overload for each user, but writes the file once
        /// after the loop rather than once per user.
        /// </summary>
        private void ClearPassword(IEnumerable<TradeUserEntity> users)
        {
            foreach (var tradeUser in users)
            {
                tradeUser.Password = string.Empty;
                DelTradeUserOfSettings(tradeUser);
                tradeUser.UpdateToClrNoPassword();
            }
            XmlSerializeTradeLoginSettings();
        }

        /// <summary>父窗口</summary>
        public Form ParentForm { get; set; }

        /// <summary>
        /// Picks the owner for the purchase prompt: ParentForm if it is set, else the main form
        /// once its handle exists, else the login form.
        /// </summary>
        private System.Windows.Forms.Form GetOwnerForm()
        {
            if (ParentForm != null)
            {
                return ParentForm;
            }
            if (AppHelper.MainForm != null && AppHelper.MainForm.IsHandleCreated)
            {
                return AppHelper.MainForm;
            }
            return AppHelper.LoginForm;
        }


        /// <summary>
        /// Chosen by the constructor and fixed afterwards. It selects the automatic-login branch
        /// after loading, decides simulator-register mode, and controls whether an empty start-up
        /// login prompts or only logs.
        /// </summary>
        public ETradeLoginActionType TradeLoginActionType { get; private set; }

        /// <summary>成功添加交易账户后会通知外部</summary>
        public Action<Form, TradeUserEntity, string> OnAddedTradeUserAction { get; set; }

        /// <summary>数据加载完成之后通知</summary>
        public event EventHandler LoadDataCompleted;

        private string errMsg = string.Empty;

        public string ErrMsg
        {
            get { return errMsg; }
            // Raises the change on every assignment, including an assignment of the same text
            // again.
            set
            {
                errMsg = value;
                RaisePropertyChanged("ErrMsg");
            }
        }

        /// <summary>软件用户名</summary>
        public string SoftUserCode { get; set; }

        private BindingList<TradeBrokerEntity> tradeBrokerList;
        /// <summary>经纪商列表</summary>
        public BindingList<TradeBrokerEntity> TradeBrokerList
        {
            // Created empty on first read, so callers never see null.
            get { return tradeBrokerList ?? (tradeBrokerList = new BindingList<TradeBrokerEntity>()); }
            set
            {
                // Splits the incoming brokers by trade type into the four private lists that
                // ChannelTradeType draws from. value must be non-null because it is enumerated,
                // and brokers of unknown type are dropped.
                tradeBrokerList = value;
                RaisePropertyChanged("TradeBrokerList");
                var lsRealBrokers = new List<TradeBrokerEntity>();
                var lsSimBrokers = new List<TradeBrokerEntity>();
                var lsTradeSimulatorBrokers = new List<TradeBrokerEntity>();
                var lsFundCompanyBrokers = new List<TradeBrokerEntity>();
                TradeBrokerEntity tbFutrCloud = null;
                foreach (var tradeBrokerEntity in value)
                {
                    switch ((NativeChannelTradeType)tradeBrokerEntity.TradeBroker.tradeType)
                    {
                        case NativeChannelTradeType.CT_Simulated:
                            {
                                // Cloud brokers among the simulated ones feed the
                                // simulator-registration list. The cloud futures broker is held
                                // back so it can be placed first. A simulated broker that is cloud
                                // but not a local simulator lands in both lists.
                                if (TradeUserData.IsBrokerCloud(tradeBrokerEntity.Broker))
                                {
                                    if (TradeUserData.TradeCloudFutrBroker == tradeBrokerEntity.Broker)
                                    {
                                        tbFutrCloud = tradeBrokerEntity;
                                    }
                                    else
                                    {
                                        lsTradeSimulatorBrokers.Add(tradeBrokerEntity);
                                    }
                                }
                                // Every simulated broker that is not a local simulator goes to the
                                // list shown for the simulated type outside simulator-register
                                // mode.
                                if (!TradeUserData.IsBrokerSimulator(tradeBrokerEntity.Broker))
                                {
                                    lsSimBrokers.Add(tradeBrokerEntity);
                                }
                            }
                            break;
                        case NativeChannelTradeType.CT_Firm:
                            lsRealBrokers.Add(tradeBrokerEntity);
                            break;
                        case NativeChannelTradeType.CT_FundCompany:
                            lsFundCompanyBrokers.Add(tradeBrokerEntity);
                            break;
                        case NativeChannelTradeType.CT_Unknown:
                        default:
                            break;
                    }
                }
                // Example: cloud brokers A, F and B, with F the cloud futures broker, end up in
                // the order F, A, B.
                if (tbFutrCloud != null)
                {
                    lsTradeSimulatorBrokers.Insert(0, tbFutrCloud);
                }

                // The lists are replaced, not merged, so a second assignment discards the earlier
                // split.
                m_lsRealBrokers = lsRealBrokers;
                m_lsSimBrokers = lsSimBrokers;
                m_lsTradeSimulatorBrokers = lsTradeSimulatorBrokers;
                m_lsFundCompanyBrokers = lsFundCompanyBrokers;
                // Assigning ChannelTradeType refills AddAccountsBrokerList from the new lists.
                // Simulator-register mode starts on simulated brokers and every other mode on firm
                // brokers.
                ChannelTradeType = IsTradeSimulator ? NativeChannelTradeType.CT_Simulated : NativeChannelTradeType.CT_Firm;
            }
        }

        /// <summary>
        /// Firm brokers, the source for the firm type and for any unrecognised type.
        /// </summary>
        private List<TradeBrokerEntity> m_lsRealBrokers = new List<TradeBrokerEntity>();

        /// <summary>
        /// Simulated brokers that are not local simulators, shown for the simulated type outside
        /// simulator-register mode.
        /// </summary>
        private List<TradeBrokerEntity> m_lsSimBrokers = new List<TradeBrokerEntity>();

        /// <summary>
        /// Cloud simulated brokers with the cloud futures broker first, shown for the simulated
        /// type in simulator-register mode.
        /// </summary>
        private List<TradeBrokerEntity> m_lsTradeSimulatorBrokers = new List<TradeBrokerEntity>();

        /// <summary>
        /// Fund-company brokers, shown for the fund-company type.
        /// </summary>
        private List<TradeBrokerEntity> m_lsFundCompanyBrokers = new List<TradeBrokerEntity>();

        /// <summary>分类渠道列表</summary>
        public BindingList<TradeBrokerEntity> AddAccountsBrokerList { get; private set; } = new BindingList<TradeBrokerEntity>();

        private NativeChannelTradeType channelTradeType = NativeChannelTradeType.CT_Firm;
        /// <summary>交易渠道类型</summary>
        public NativeChannelTradeType ChannelTradeType
        {
            get { return channelTradeType; }
            set
            {
                // Any value other than simulated or fund company, including unknown, falls back to
                // the firm brokers below.
                channelTradeType = value;
                using (AddAccountsBrokerList.BatchUpdate(true))
                {
                    List<TradeBrokerEntity> raw;
                    switch (channelTradeType)
                    {
                        case NativeChannelTradeType.CT_Simulated:
                            raw = IsTradeSimulator ? m_lsTradeSimulatorBrokers : m_lsSimBrokers;
                            break;
                        case NativeChannelTradeType.CT_FundCompany:
                            raw = m_lsFundCompanyBrokers;
                            break;
                        case NativeChannelTradeType.CT_Firm:
                        default:
                            raw = m_lsRealBrokers;
                            break;
                    }
                    foreach (var tradeBrokerEntity in raw)
                    {
                        AddAccountsBrokerList.Add(tradeBrokerEntity);
                    }
                }
                // In binding mode the first broker is selected. Through CurrentTradeBroker that
                // reloads the seats, through SelectSeat the servers, and through
                // UpdateSelectServer it clears the phone and investor fields.
                if (IsBinding)
                {
                    CurrentTradeBroker = AddAccountsBrokerList.FirstOrDefault();
                }
            }
        }

        private BindingList<TradeChannelEntity> seatList = new BindingList<TradeChannelEntity>();
        /// <summary>席位列表</summary>
        public BindingList<TradeChannelEntity> SeatList
        {
            get { return seatList; }
            set
            {
                seatList = value;
                RaisePropertyChanged("SeatList");
            }
        }

        private TradeChannelEntity selectSeat;
        /// <summary>所选席位</summary>
        public TradeChannelEntity SelectSeat
        {
            get { return selectSeat; }
            set
            {
                selectSeat = value;
                RaisePropertyChanged("SelectSeat");
                // Only binding mode reloads the server list from the new seat.
                if (IsBinding)
                {
                    RefreshBindServerListOnSeatChanged();
                }
            }
        }

        private BindingList<string> serverList = new BindingList<string>();
        /// <summary>服务器列表</summary>
        public BindingList<string> ServerList
        {
            get { return serverList; }
            set
            {
                serverList = value;
                RaisePropertyChanged("ServerList");
            }
        }

        /// <summary>
        /// The single server object whose description UpdateSelectServer rewrites. It is changed in
        /// place and never replaced.
        /// </summary>
        private torsafen.Server selectServer = new torsafen.Server();

        /// <summary>
        /// Sets the chosen server description, resets the add-account fields through
        /// AddAccountChanged, then tells the view through OnSelectServerChanged.
        /// </summary>
        public void UpdateSelectServer(string desc)
        {
            selectServer.SetDesc(desc);
            AddAccountChanged();
            OnSelectServerChanged?.Invoke(desc);
        }

        public Action<string> OnSelectServerChanged { get; set; }


        private BindingList<TradeBrokerEntity> delTradeBrokerList;
        /// <summary>经纪商列表</summary>
        public BindingList<TradeBrokerEntity> DelTradeBrokerList
        {
            get { return delTradeBrokerList ?? (delTradeBrokerList = new BindingList<TradeBrokerEntity>()); }
            set
            {
                delTradeBrokerList = value;
                RaisePropertyChanged("DelTradeBrokerList");
            }
        }

        private BindingList<TradeUserEntity> delAccountList;
        /// <summary>账户列表</summary>
        public BindingList<TradeUserEntity> DelAccountList
        {
            get { return delAccountList ?? (delAccountList = new BindingList<TradeUserEntity>()); }
            set
            {
                delAccountList = value;
                RaisePropertyChanged("DelAccountList");
            }
        }

        /// <summary>
        /// Returns null for the -1 index used when the list is empty, and for any other index
        /// outside the list.
        /// </summary>
        public TradeUserEntity SelectDelAccount
        {
            get
            {
                if (SelectDelAccountIndex >= 0 && SelectDelAccountIndex < DelAccountList.Count)
                {
                    return DelAccountList[SelectDelAccountIndex];
                }
                return null;
            }
        }

        /// <summary>当前选中的删除交易账户</summary>
        public int SelectDelAccountIndex { get; set; } = -1;

        /// <summary>
        /// Rows of the main grid, filled by LoadTradeUserListByPwd and read by every login, logout,
        /// save and password command.
        /// </summary>
        public BindingList<TradeUserEntity> TradeAccList { get; } = new BindingList<TradeUserEntity>();

        #region
        private bool checkAll;
        /// <summary>是否全选还是全部不选</summary>
        public bool CheckAll
        {
            get { return checkAll; }
            set
            {
                // Pushes the value to every current row; rows added later keep their own
                // IsChecked.
                checkAll = value;
                RaisePropertyChanged("CheckAll");
                foreach (var tueClientEntity in TradeAccList)
                {
                    tueClientEntity.IsChecked = checkAll;
                }
            }
        }

        private bool isTradeAutoLogin;

        public bool IsTradeAutoLogin
        {
            get { return isTradeAutoLogin; }
            set
            {
                // Saves the global trade settings only on a change, but raises the notification on
                // every assignment.
                if (value != isTradeAutoLogin)
                {
                    isTradeAutoLogin = value;
                    SaveTradeAutoLogin();
                }
                RaisePropertyChanged("IsTradeAutoLogin");
            }
        }

        public bool IsShowComdId
        {
            get { return GetProperty(() => IsShowComdId); }
            set { SetProperty(() => IsShowComdId, value); }
        }

        public bool PhoneReadOnly
        {
            get { return GetProperty(() => PhoneReadOnly); }
            set { SetProperty(() => PhoneReadOnly, value); }
        }

        public bool PasswordVisible
        {
            // True only in simulator-register mode, so the password-required checks when adding an
            // account depend on that mode.
            get { return IsTradeSimulator; }
        }

        public bool InvestorReadOnly
        {
            get { return GetProperty(() => InvestorReadOnly); }
            set { SetProperty(() => InvestorReadOnly, value); }
        }

        public bool EnableCheckBinding
        {
            get { return GetProperty(() => EnableCheckBinding); }
            set { SetProperty(() => EnableCheckBinding, value); }
        }

        #region 发送验证码
        private bool enableSendCode;
        public bool EnableSendCode
        {
            get { return enableSendCode; }
            set
            {
                enableSendCode = value;
                RaisePropertyChanged("EnableSendCode");
            }
        }

        private string sendCodeText = "发送手机验证码";
        public string SendCodeText
        {
            get { return sendCodeText; }
            set
            {
                sendCodeText = value;
                RaisePropertyChanged("SendCodeText");
            }
        }

        private bool sendCodeVisibility = true;
        public bool SendCodeVisibility
        {
            get { return sendCodeVisibility; }
            set
            {
                sendCodeVisibility = value;
                RaisePropertyChanged("SendCodeVisibility");
            }
        }
        #endregion


        private TradeUserEntity addTradeUser;
        /// <summary>添加的账户</summary>
        public TradeUserEntity AddTradeUser
        {
            get
            {
                // Created lazily so bindings always have an entity to edit. ClearAddTradeUserInfo
                // resets its fields rather than replacing it.
                return addTradeUser ?? (addTradeUser = new TradeUserEntity());
            }
            set
            {
                addTradeUser = value;
                RaisePropertyChanged("AddTradeUser");
            }
        }

        /// <summary>
        /// Seconds left on the send-code countdown, decremented by the timer in FireSendCode.
        /// </summary>
        private int m_SendCodeTimes = 0;
        /// <summary>
        /// Full phone number from the binding lookup. AddTradeUser.Phone may hold only its display
        /// form, so while PhoneReadOnly is true this field is what gets validated and sent.
        /// </summary>
        private string m_BindUserTel = string.Empty;
        private string m_TradeSimulatorRegisterCode = string.Empty;
        private TradeBrokerEntity currentTradeBroker;
        /// <summary>当前交易商</summary>
        public TradeBrokerEntity CurrentTradeBroker
        {
            // Creates an empty broker on first read or after null is assigned, so IsAllTradeBroker
            // can read BrokerId without a null check.
            get { return currentTradeBroker ?? (currentTradeBroker = new TradeBrokerEntity()); }
            set
            {
                currentTradeBroker = value;
                RaisePropertyChanged("CurrentTradeBroker");
                // Binding mode reloads the seats and notifies CurrentTradeBrokerChangedAction.
                // Other modes reload the account list used for deletion.
                if (IsBinding)
                {
                    RefreshBindSeatListOnBrokerChanged();
                    CurrentTradeBrokerChangedAction?.Invoke();
                }
                else
                {
                    RefreshDelAccountListOnBrokerChanged();
                }
            }
        }

        public Action CurrentTradeBrokerChangedAction { get; set; }

        public string CurrentBrokerText { get; set; }
        #endregion

        #region 绑定

        /// <summary> 绑定的时候设为 true </summary>
        public bool IsBinding { get; set; }

        /// <summary>是否模拟</summary>
        public bool IsTradeSimulator
        {
            // Derived from the action type on each read, so it cannot change after construction.
            get { return TradeLoginActionType == ETradeLoginActionType.TradeSimulatorRegister; }
        }

        #endregion
        #endregion

        #region Notify

        private string selectAddress;
        /// <summary>已添加的Host</summary>
        public string SelectAddress
        {
            get { return selectAddress; }
            set
            {
                // Equal values are skipped so no redundant change notice is raised.
                if (value == selectAddress)
                {
                    return;
                }
                selectAddress = value;
                RaisePropertyChanged("SelectAddress");
            }
        }

        /// <summary>
        /// Static backing field, so every instance of this view model reads and writes the same
        /// flag.
        /// </summary>
        private static bool isLoadingTradeUser;
        /// <summary> 是否正在读取交易账户</summary>
        public bool IsLoadingTradeUser
        {
            get { return isLoadingTradeUser; }
            set
            {
                isLoadingTradeUser = value;
                RaisePropertyChanged("IsLoadingTradeUser");
            }
        }

        /// <summary>登录交易账户失败时，是否已经自动为其他交易账户登录</summary>
        public bool IsAutoLoginAll { get; set; }
        #endregion

        #region command

        private DelegateCommand loginCmd;
        public DelegateCommand LoginCmd
        {
            // Each command is created on first read and reused afterwards.
            get { return loginCmd ?? (loginCmd = new DelegateCommand(LoginBatchTradeUsersCmdExecute)); }
        }

        private DelegateCommand<TradeUserEntity> singleLoginCmd;
        public DelegateCommand<TradeUserEntity> SingleLoginCmd
        {
            get { return singleLoginCmd ?? (singleLoginCmd = new DelegateCommand<TradeUserEntity>(SingleLoginCmdExecute)); }
        }

        private DelegateCommand logoutCmd;
        public DelegateCommand LogoutCmd
        {
            get { return logoutCmd ?? (logoutCmd = new DelegateCommand(LogoutCmdExecuted)); }
        }

        private DelegateCommand<TradeUserEntity> singleLogoutCmd;
        public DelegateCommand<TradeUserEntity> SingleLogoutCmd
        {
            get { return singleLogoutCmd ?? (singleLogoutCmd = new DelegateCommand<TradeUserEntity>(SingleLogoutCmdExecute)); }
        }

        private DelegateCommand cancellLoginCmd;
        public DelegateCommand CancellLoginCmd
        {
            get
            {
                // Cancelling closes with a false result, while the batch login and logout commands
                // close with true.
                return cancellLoginCmd ?? (cancellLoginCmd = new DelegateCommand(() => OnClosingRequest(new DialogEventArgs(false))));
            }
        }

        private DelegateCommand<TradeUserEntity> showChangePwdCmd;
        public DelegateCommand<TradeUserEntity> ShowChangePwdCmd
        {
            get { return showChangePwdCmd ?? (showChangePwdCmd = new DelegateCommand<TradeUserEntity>(ShowChangePasswordExecute)); }
        }

        private DelegateCommand<TradeUserEntity> removePasswordCmd;
        public DelegateCommand<TradeUserEntity> RemovePasswordCmd
        {
            get { return removePasswordCmd ?? (removePasswordCmd = new DelegateCommand<TradeUserEntity>(RemovePasswordExecute)); }
        }

        private DelegateCommand<TradeUserEntity> showBindTelCmd;
        public DelegateCommand<TradeUserEntity> ShowBindTelCmd
        {
            get { return showBindTelCmd ?? (showBindTelCmd = new DelegateCommand<TradeUserEntity>(ShowBindTelExecute)); }
        }

        private DelegateCommand<TradeUserEntity> showAddTradeIpCmd;
        public DelegateCommand<TradeUserEntity> ShowAddTradeIpCmd
        {
            get { return showAddTradeIpCmd ?? (showAddTradeIpCmd = new DelegateCommand<TradeUserEntity>(ShowAddTradeIpCmdExecute)); }
        }

        public bool IsCheckBindSuccess { get; set; }

        private DelegateCommand checkBindingCmd;
        public DelegateCommand CheckBindingCmd
        {
            get { return checkBindingCmd ?? (checkBindingCmd = new DelegateCommand(CheckBindingCmdExecute)); }
        }

        private DelegateCommand sendCodeCmd;
        public DelegateCommand SendCodeCmd
        {
            get
            {
                return sendCodeCmd ?? (sendCodeCmd = new DelegateCommand(SendCodeCmdExecute));
            }
        }

        private DelegateCommand delTradeUserCmd;
        public DelegateCommand DelTradeUserCmd
        {
            get { return delTradeUserCmd ?? (delTradeUserCmd = new DelegateCommand(DelTradeUsersCmdExecute)); }
        }

        private DelegateCommand autoLoginByTradeUserSetting;
        public DelegateCommand AutoLoginByTradeUserSetting
        {
            get { return autoLoginByTradeUserSetting ?? (autoLoginByTradeUserSetting = new DelegateCommand(AutoLoginByTradeUserCommandExecute)); }
        }

        private DelegateCommand importDataCmd;
        public DelegateCommand ImportDataCmd
        {
            get { return importDataCmd ?? (importDataCmd = new DelegateCommand(ImportDataExecute)); }
        }

        private DelegateCommand exportDataCmd;
        public DelegateCommand ExportDataCmd
        {
            get { return exportDataCmd ?? (exportDataCmd = new DelegateCommand(ExportDataExecute)); }
        }

        private DelegateCommand<TradeUserEntity> chgIsAutoLoginCmd;
        public DelegateCommand<TradeUserEntity> ChgIsAutoLoginCmd
        {
            get
            {
                return chgIsAutoLoginCmd ?? (chgIsAutoLoginCmd = new DelegateCommand<TradeUserEntity>(ChgIsAutoLoginCmdExecute));
            }
        }

        /// <summary>
        /// The row argument is not used; the auto-login state of the whole grid is rewritten.
        /// </summary>
        private void ChgIsAutoLoginCmdExecute(TradeUserEntity tradeUser)
        {
            SerializeAutoLoginStatus();
        }

        private DelegateCommand<object> checkAllAutoLoginCmd;
        public DelegateCommand<object> CheckAllAutoLoginCmd
        {
            get
            {
                return checkAllAutoLoginCmd ?? (checkAllAutoLoginCmd = new DelegateCommand<object>(CheckAllAutoLoginCmdExecute));
            }
        }
        #endregion

        #region 构造函数

        /// <summary>
        /// Grid constructor. With no action type, nothing is logged in automatically after loading.
        /// </summary>
        public TradeLoginViewModel(ITradeLogin view) : this(view, ETradeLoginActionType.None)
        {
        }

        /// <summary>
        /// Form constructor. With no view, InitLoadData applies settings and brokers directly on
        /// the worker thread instead of through ReportProgress, and the status-change handler
        /// ignores events.
        /// </summary>
        public TradeLoginViewModel(ETradeLoginActionType tradeLoginActionType, Action<Form, TradeUserEntity, string> addedAction = null) : this(null, tradeLoginActionType)
        {
            OnAddedTradeUserAction = addedAction;
        }

        /// <summary>
        /// Read once in the constructor. It caps both the rows loaded into the grid and the number
        /// of accounts that may be logged in together.
        /// </summary>
        internal int MayLoginTradeAccountMaxCount { get; }

        private TradeLoginViewModel(ITradeLogin view, ETradeLoginActionType tradeLoginActionType)
        {
            // Runs first so that a countdown started within the last 60 seconds, even by another
            // instance, resumes here.
            SendCodeCheck();
            this.view = view;
            TradeLoginActionType = tradeLoginActionType;
            SoftUserCode = SysGlobals.CurrentUser.UserName;

            // These subscriptions keep this instance reachable from the data center until Cleanup
            // removes them.
            DataManager.Instance.DataCenter.TradeUserData.TradeUserDataChanged += TradeUserData_TradeUserDataChanged;
            DataManager.Instance.DataCenter.TradeUserData.TradeAccountStatusChanged += TradeUserData_TradeAccountStatusChanged;
            MayLoginTradeAccountMaxCount = TradeAccountManager.GetMaxLoginCount();

            // Set before loading starts and cleared in BgWorker_RunWorkerCompleted once the grid
            // is filled.
            IsLoadingTradeUser = true;
            InitializeBackgroudWorker();
            if (bgWorker.IsBusy)
            {
                return;
            }
            // Loading continues in BgWorker_DoWork. The grid and any automatic login follow in
            // BgWorker_RunWorkerCompleted.
            bgWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Ignores events after Close has run, or while a UserControl view is disposed or has no
        /// handle. Otherwise it updates the matching row's status through view.UpdateUI; login ids
        /// not in m_DtTradeUsers are ignored.
        /// </summary>
        private void TradeUserData_TradeAccountStatusChanged(object sender, TradeAccountStatusEventArgs e)
        {
            if (this.view != null)
            {
                if (isClosed)
                {
                    return;
                }
                if (this.view is System.Windows.Forms.UserControl control)
                {
                    if (control.IsDisposed || !control.IsHandleCreated)
                    {
                        return;
                    }
                }
                this.view.UpdateUI(() =>
                {
                    if (m_DtTradeUsers.ContainsKey(e.NativeInterLoginId))
                    {
                        m_DtTradeUsers[e.NativeInterLoginId].AccountStatus = e.Status;
                    }
                });
            }
        }

        /// <summary>
        /// Removes the two data-center handlers added in the constructor.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            DataManager.Instance.DataCenter.TradeUserData.TradeUserDataChanged -= TradeUserData_TradeUserDataChanged;
            DataManager.Instance.DataCenter.TradeUserData.TradeAccountStatusChanged -=
                TradeUserData_TradeAccountStatusChanged;
        }

        private BackgroundWorker bgWorker;
        /// <summary>
        /// Progress code 1 carries the loaded settings and code 2 the broker list. ProgressChanged
        /// and RunWorkerCompleted run on the synchronization context captured when the worker
        /// starts, which is the UI thread when it is started there.
        /// </summary>
        private void InitializeBackgroudWorker()
        {
            bgWorker = new BackgroundWorker();
            bgWorker.WorkerReportsProgress = true;
            bgWorker.WorkerSupportsCancellation = true;
            bgWorker.DoWork += new DoWorkEventHandler(BgWorker_DoWork);
            bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BgWorker_RunWorkerCompleted);
            bgWorker.ProgressChanged += new ProgressChangedEventHandler(BgWorker_ProgressChanged);
        }


        private void BgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Codes other than 1 and 2 are ignored.
            if (e.ProgressPercentage == 1)
            {
                setProperties(e.UserState as TradeLoginSettings);
            }
            if (e.ProgressPercentage == 2)
            {
                setBrokers(e.UserState as BindingList<TradeBrokerEntity>);
            }
        }

        private void BgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The field is cleared first so later InitSettings or InitLoadData calls apply their
            // results directly instead of reporting progress.
            this.bgWorker = null;
            if (e.Error != null)
            {
                Log.Logger.Error(e.Error.ToString());
                return;
            }
            try
            {
                // Reads TradAccsIEnumerable, which RefreshTradeUserServer set during DoWork, so it
                // must run after the worker finishes.
                LoadTradeuserList();
                IsLoadingTradeUser = false;
                switch (TradeLoginActionType)
                {
                    // Start-up auto login also needs the global auto-login flag and broker common
                    // functions not disabled. The two other modes log in unconditionally.
                    case ETradeLoginActionType.IsAutoLogin:
                        if (IsTradeAutoLogin && !AppHelper.BrokerInfo.BrokerCommFuncDisabled())
                        {
                            Log.Logger.Info("交易账户登录： 开始后台自动登录");
                            LoginBatchTradeUsersCmdExecute();
                        }
                        break;
                    case ETradeLoginActionType.IsLoginCheckedUsers:
                        Log.Logger.Info("交易账户登录： 开始后台登录所有已勾选的账户");
                        LoginBatchTradeUsersCmdExecute();
                        break;
                    case ETradeLoginActionType.IsLoginSavedUsers:
                        Log.Logger.Info("交易账户登录： 开始后台登录所有保存了密码的账户");
                        LoginAllSavedTradeUsers();
                        break;
                    default:
                        break;
                }
                // Raised only when loading and any automatic login did not throw.
                LoadDataCompleted?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Logger.Error("交易账户登录： InitLoadData InitLoadDataDone", ex);
            }
        }

        /// <summary>
        /// Order matters: InitLoadData loads tradeLoginSettings, which RefreshTradeUserServer
        /// passes to GetFilledBoundAccounts.
        /// </summary>
        private void BgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                InitLoadData();
                RefreshTradeUserServer();
            }
            catch (Exception ex)
            {
                Log.Logger.Error("交易账户登录： InitLoadData", ex);
            }
        }

        /// <summary>
        /// Account entities keyed by login id. RefreshTradeUserServer replaces the whole
        /// dictionary, and it may be the same instance as TradeUserData.DtTradeUsers, which is why
        /// updates and removals compare the references first.
        /// </summary>
        private ConcurrentDictionary<NativeInterLoginId, TradeUserEntity> m_DtTradeUsers = new ConcurrentDictionary<NativeInterLoginId, TradeUserEntity>();
        /// <summary>
        /// Maps each ComdId to that broker's accounts. RefreshDelInfos builds it, and it backs both
        /// the deletion list and the simulator account limit.
        /// </summary>
        private Dictionary<string, List<TradeUserEntity>> m_dtBrokerAccounts = new Dictionary<string, List<TradeUserEntity>>();

        /// <summary>
        /// Bound accounts from the latest refresh, before the MayLoginTradeAccountMaxCount cap is
        /// applied.
        /// </summary>
        IEnumerable<TradeUserEntity> TradAccsIEnumerable;

        private ITradeLogin view;

        /// <summary>已经关闭</summary>
        private bool isClosed;

        /// <summary>
        /// Only sets the flag that makes the status handler ignore further events; unsubscribing is
        /// left to Cleanup.
        /// </summary>
        public void Close()
        {
            isClosed = true;
        }

        /// <summary>
        /// With isAll, rows that have a password are checked and all others unchecked. In both
        /// cases every row is merged into the settings and the file is written.
        /// </summary>
        public void CheckHasPassword(bool isAll)
        {
            if (isAll)
            {
                //所有账户中有密码的账户都勾选
                foreach (var item in TradeAccList)
                {
                    item.IsChecked = !string.IsNullOrEmpty(item.Password);
                }
            }

            HandleIsChecked(TradeAccList.ToList());
        }
        TradeLoginSettings tradeLoginSettings;

        #region DataAction
        protected virtual IDocumentManagerService DocumentDialogDocumentManagerService
        {
            get
            {
                // Resolved by its service key on every read. It is virtual, so a derived view
                // model can supply another service.
                return this.GetService<IDocumentManagerService>("wdParamOptimize");
            }
        }

        private void TradeUserData_TradeUserDataChanged(object sender, TradeUserDataArgs e)
        {
            TradeUserDataChanged(e);
        }

        /// <summary>
        /// Notifies the shared entity, and its own copy only when m_DtTradeUsers is a separate
        /// dictionary, so one entity is never told twice. It then asks the view to refresh the
        /// grid.
        /// </summary>
        public void TradeUserDataChanged(TradeUserDataArgs e)
        {
            if (TradeUserData.DtTradeUsers.ContainsKey(e.NativeInterLoginId))
            {
                TradeUserData.DtTradeUsers[e.NativeInterLoginId].OnLoginedOrLogouted(e.IsLogin);
            }
            if (m_DtTradeUsers != TradeUserData.DtTradeUsers && m_DtTradeUsers.ContainsKey(e.NativeInterLoginId))
            {
                m_DtTradeUsers[e.NativeInterLoginId].OnLoginedOrLogouted(e.IsLogin);
            }
            ActionRefreshGrid?.Invoke();
        }

        /// <summary>
        /// Hooks set by the view: ActionRefreshGrid runs after login state changes,
        /// ActionSetAccount after the deletion selection is reset.
        /// </summary>
        public Action ActionRefreshGrid;
        public Action ActionSetAccount;

        /// <summary>
        /// Loads settings first, then all brokers. Each result goes through ReportProgress only
        /// while this worker is running with a view; otherwise it is applied on the current thread.
        /// </summary>
        private void InitLoadData()
        {
            InitSettings();
            var result = new BindingList<TradeBrokerEntity>(DataManager.Instance.GetAllBrokers());
            if (bgWorker != null && bgWorker.IsBusy && view != null)
            {
                bgWorker.ReportProgress(2, result);
            }
            else
            {
                setBrokers(result);
            }
        }

        /// <summary>
        /// Outside simulator-register mode, this selects the first of all brokers. That replaces
        /// the first entry of the filtered list that the ChannelTradeType setter chose in binding
        /// mode.
        /// </summary>
        private void setBrokers(BindingList<TradeBrokerEntity> brokerlist)
        {
            TradeBrokerList = brokerlist;
            if (!IsTradeSimulator)
            {
                CurrentTradeBroker = TradeBrokerList.FirstOrDefault();
            }
        }

        /// <summary>
        /// When deserialization returns null, default settings are used, so tradeLoginSettings is
        /// never null afterwards.
        /// </summary>
        public void InitSettings()
        {
            tradeLoginSettings = Serializer.XmlDeserializerFromFile<TradeLoginSettings>(BriviVik.Common.SystemConfig.TradeAccPwdFile);
            if (tradeLoginSettings == null)
            {
                tradeLoginSettings = new TradeLoginSettings();
            }
            if (bgWorker != null && bgWorker.IsBusy && view != null)
            {
                bgWorker.ReportProgress(1, tradeLoginSettings);
            }
            else
            {
                setProperties(tradeLoginSettings);
            }
        }
        private void setProperties(TradeLoginSettings tradeLoginSettings)
        {
            // Backing fields are written directly so the IsSavePwd and IsTradeAutoLogin setters
            // save nothing while loading, and the notices are raised by hand afterwards. The
            // auto-login flag comes from the global trade settings, not from this file.
            isSavePwd = tradeLoginSettings.IsSavePwd;
            IsShowComdId = tradeLoginSettings.IsShowComdId;
            isTradeAutoLogin = SysGlobals.GlSysSettings.SysTradeSettings.IsTradeAutoLogin;
            RaisePropertiesChanged("IsSavePwd");
            RaisePropertiesChanged("IsTradeAutoLogin");
        }

        private bool IsAllTradeBroker()
        {
            // An empty BrokerId marks the all-brokers entry, and commands that need a real broker
            // stop on it.
            return string.IsNullOrEmpty(CurrentTradeBroker.BrokerId);
        }

        private void LoadTradeuserList()
        {
            // Builds the grid first, then the deletion lists, because those are built from the
            // grid rows.
            LoadTradeUserListByPwd();
            RefreshDelInfos();
        }

        public void RefreshDataList()
        {
            // Public reload: fetch from the server first, then rebuild the grid and the deletion
            // lists.
            RefreshTradeUserServer();
            LoadTradeuserList();
        }

        private void RefreshTradeUserServer()
        {
            // Server entries without a broker name are dropped before GetFilledBoundAccounts
            // combines them with the saved settings.
            Log.Logger.Info(TradeLoginLogHeader+" 进入 LoadTradeUserListByPwd");
            DataManager.Instance.TradeCenterClr.RefreshTradeAccountFromServer();
            m_DtTradeUsers = TradeUserData.GetTradeUserEntityDic();
            Log.Logger.Info($"{TradeLoginLogHeader} 调用 {nameof(TradeUserData.GetTradeUserEntityDic)} 返回结果集数量：{m_DtTradeUsers.Count}");

            var tradAccsIEnumerable = TradeAccountManager.GetFilledBoundAccounts(m_DtTradeUsers.Values.Where(c => !string.IsNullOrEmpty(c.Broker)).ToArray(), tradeLoginSettings);
            TradAccsIEnumerable = tradAccsIEnumerable;
        }

        private void LoadTradeUserListByPwd()
        {
            // Adds rows until MayLoginTradeAccountMaxCount is reached. For example, a cap of 3
            // with 5 bound accounts adds the first 3 in enumeration order, and a cap of 0 adds
            // none.
            using (TradeAccList.BatchUpdate(true))
            {
                var index = 0;
                foreach (var tradeUserEntity in TradAccsIEnumerable)
                {
                    if (index >= MayLoginTradeAccountMaxCount)
                    {
                        Log.Logger.Info($"{TradeLoginLogHeader} 调用 {nameof(LoadTradeUserListByPwd)} {nameof(MayLoginTradeAccountMaxCount)}: {MayLoginTradeAccountMaxCount} break;");
                        break;
                    }
                    TradeAccList.Add(tradeUserEntity);
                    ++index;
                }
            }
            Log.Logger.Info($"{TradeLoginLogHeader} 调用 {nameof(LoadTradeUserListByPwd)} 返回结果集数量：{TradeAccList.Count}");
        }

        private void RefreshDelInfos()
        {
            // Groups grid rows by ComdId, keeping one account per AccountIndex in each group, and
            // lists each ComdId once as a broker named after its first account's Broker. Simulator
            // brokers are left out of the broker list, but their accounts stay grouped, where
            // checkTradeSimulatorRegisterRight counts them.
            var delAccountsDic = new Dictionary<string, List<TradeUserEntity>>();
            var delBrokerList = new BindingList<TradeBrokerEntity>();
            foreach (var item in TradeAccList)
            {
                if (!delAccountsDic.ContainsKey(item.ComdId))
                {
                    delAccountsDic.Add(item.ComdId, new List<TradeUserEntity>());
                    if (!TradeUserData.IsBrokerSimulator(item.Broker))
                    {
                        delBrokerList.Add(new TradeBrokerEntity(new Broker { id = item.ComdId, name = item.Broker }));
                    }
                }
                var delAccounts = delAccountsDic[item.ComdId];
                if (!delAccounts.Exists(c => c.AccountIndex.Equals(item.AccountIndex)))
                {
                    delAccounts.Add(item);
                }
            }
            m_dtBrokerAccounts = delAccountsDic;

            // List events are suspended during the refill and replaced by one ResetBindings, so
            // the bound control redraws once.
            DelTradeBrokerList.RaiseListChangedEvents = false;
            DelTradeBrokerList.Clear();
            foreach (var tradeBrokerEntity in delBrokerList)
            {
                DelTradeBrokerList.Add(tradeBrokerEntity);
            }
            DelTradeBrokerList.RaiseListChangedEvents = true;
            DelTradeBrokerList.ResetBindings();
            // Outside binding mode the first broker is selected, which fills DelAccountList
            // through the CurrentTradeBroker setter.
            if (!IsBinding)
            {
                CurrentTradeBroker = DelTradeBrokerList.FirstOrDefault();
            }
        }

        private void DelTradeUserOfSettings(TradeUserEntity delTradeUse)
        {
            // Walks backwards and removes only the first equal entry it meets, which is the last
            // equal one in the list. The file is not written here.
            for (int i = tradeLoginSettings.TradeUserList.Count - 1; i >= 0; i--)
            {
                var userSetting = tradeLoginSettings.TradeUserList[i];
                if (userSetting.Equals(delTradeUse))
                {
                    tradeLoginSettings.TradeUserList.Remove(userSetting);
                    break;
                }
            }
        }


        private void HandleIsChecked(List<TradeUserEntity> tempList)
        {
            // Merges each account into the settings, then writes the file once.
            int i = 0;
            for (i = 0; i < tempList.Count; i++)
            {
                AddUserToSetting(tempList[i]);
            }
            XmlSerializeTradeLoginSettings();
        }

        private void SaveUncheckTradeAccount(NativeInterLoginId loginId)
        {
            // Clears IsChecked on every settings entry with this login id, in memory only; the
            // next settings write saves it.
            foreach (var item in tradeLoginSettings.TradeUserList)
            {
                if (loginId.Equals(item.AccountIndex))
                {
                    item.IsChecked = false;
                }
            }
        }

        private void CheckAllAutoLoginCmdExecute(object parameters)
        {
            // A bool argument sets every row's auto-login flag through a string round trip: true
            // formats as "True" and parses back to true. Any other argument leaves the flags
            // alone. The grid is saved either way.
            if (parameters is bool)
            {
                bool.TryParse(string.Format("{0}", parameters), out bool isAutoLogin);
                foreach (var tueClientEntity in TradeAccList)
                {
                    tueClientEntity.IsAutoLogin = isAutoLogin;
                }
            }
            SerializeAutoLoginStatus();
        }
        #endregion

        #region SoftReg
        private void CacheLoggedTradeUser(TradeUserEntity tradeUser)
        {
            // Upserts into the global cache keyed by LogInUser, so a later login under the same
            // user name replaces the earlier entity.
            if (SysGlobals.LoggedTradeUsers.ContainsKey(tradeUser.LogInUser))
            {
                SysGlobals.LoggedTradeUsers[tradeUser.LogInUser] = tradeUser;
            }
            else
            {
                SysGlobals.LoggedTradeUsers.Add(tradeUser.LogInUser, tradeUser);
            }
        }

        #endregion

        private void AutoLoginByTradeUserCommandExecute()
        {
            // Only rewrites the settings file.
            XmlSerializeTradeLoginSettings();
        }

        #region CurrentTradeBrokerChanged
        private void RefreshBindSeatListOnBrokerChanged()
        {
            // Loads the current broker's seats sorted by Seat, with none for the all-brokers
            // entry. It then selects the first, which reloads the server list through SelectSeat.
            var tList = new BindingList<TradeChannelEntity>();
            if (!IsAllTradeBroker())
            {
                foreach (var item in DataManager.Instance.GetTradeChannelEntityList(CurrentTradeBroker.TradeBroker))
                {
                    tList.Add(item);
                }
            }
            using (SeatList.BatchUpdate(true))
            {
                foreach (var item in tList.OrderBy(c => c.Seat))
                {
                    SeatList.Add(item);
                }
            }
            SelectSeat = SeatList.FirstOrDefault();
        }

        private void RefreshBindServerListOnSeatChanged()
        {
            // Collects the selected seat's server descriptions and sorts them. There are none for
            // the all-brokers entry or when no seat is selected. The first description, or null
            // for an empty list, becomes the selected server.
            var tList = new List<string>();
            if (!IsAllTradeBroker() && SelectSeat != null)//席位是空代表是"所有经纪商"
            {
                foreach (var item in SelectSeat.Channel.serverList)
                {
                    tList.Add(item.GetDesc());
                }
            }
            tList.Sort();
            using (ServerList.BatchUpdate(true))
            {
                foreach (var item in tList)
                {
                    ServerList.Add(item);
                }
            }
            UpdateSelectServer(ServerList.FirstOrDefault());
        }

        private void RefreshDelAccountListOnBrokerChanged()
        {
            // Takes the current broker's accounts from m_dtBrokerAccounts, sorted by LogInUser. An
            // unknown broker id or the all-brokers entry gives an empty list.
            var tAccList = new BindingList<TradeUserEntity>();
            if (!IsAllTradeBroker())
            {
                if (m_dtBrokerAccounts.ContainsKey(CurrentTradeBroker.BrokerId))
                {
                    foreach (var item in m_dtBrokerAccounts[CurrentTradeBroker.BrokerId])
                    {
                        tAccList.Add(item);
                    }
                }
            }
            using (DelAccountList.BatchUpdate(true))
            {
                foreach (var item in tAccList.OrderBy(c => c.LogInUser))
                {
                    DelAccountList.Add(item);
                }
            }
            SetSelectAccountIndex();
        }

        private void SetSelectAccountIndex()
        {
            // Index 0 selects the first account and -1 means none; the view is then told through
            // ActionSetAccount.
            if (DelAccountList.Count == 0)
            {
                SelectDelAccountIndex = -1;
            }
            else
            {
                SelectDelAccountIndex = 0;
            }
            ActionSetAccount?.Invoke();
        }

        #endregion

        /// <summary>
        /// An import runs on the thread pool, and its continuation reloads the list on the calling
        /// thread whether or not the import succeeded. An export runs synchronously on the calling
        /// thread.
        /// </summary>
        private void DataAction(ExportType exportType)
        {
            System.Windows.Forms.FileDialog dlg = null;
            switch (exportType)
            {
                case ExportType.Import:
                    dlg = new System.Windows.Forms.OpenFileDialog();
                    break;
                case ExportType.Export:
                    dlg = new System.Windows.Forms.SaveFileDialog();
                    break;
                default:
                    break;
            }
            // Both dialogs default to a csv file named dgTradeLogin.
            dlg.Filter = "*.csv|*.csv|所有(*.*)|*.*";
            dlg.DefaultExt = "csv";
            dlg.FileName = "dgTradeLogin";
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var fPath = dlg.FileName;
                if (!string.IsNullOrEmpty(fPath))
                {
                    switch (exportType)
                    {
                        case ExportType.Import:
                            // A result with Succcess false is reported from the worker thread. An
                            // exception is caught by the continuation, which logs and shows it.
                            Task.Run(() =>
                            {
                                var result = DataManager.Instance.AuthenService.ImportTradeLoginUser(fPath);
                                if (!result.Succcess)
                                {
                                    ClientMessage.Error(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX, result.note);
                                }
                            }).ContinueWith(t =>
                            {
                                if (t.IsFaulted)
                                {
                                    Log.Logger.Error("交易账户登录： ImportTradeLoginUser", t.Exception);
                                    ClientMessage.Error(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX, t.Exception.GetBaseException().Message);
                                }
                                // Runs after every import outcome.
                                // TaskScheduler.FromCurrentSynchronizationContext needs a
                                // synchronization context on the calling thread, such as a
                                // WinForms UI thread.
                                RefreshTradeUserServer();
                                LoadTradeuserList();
                            }, TaskScheduler.FromCurrentSynchronizationContext());
                            break;
                        case ExportType.Export:
                            var result = DataManager.Instance.AuthenService.ExportTradeLoginUser(fPath);
                            if (!result.Succcess)
                            {
                                ClientMessage.Error(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX, result.note);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        private void XmlSerializeTradeLoginSettings()
        {
            // Copies the two flags into the settings and writes the file under a lock shared by
            // all instances. It then logs the checked or auto-login entries on the thread pool and
            // saves the global auto-login flag. A write failure is logged rather than thrown, and
            // the global save still runs.
            tradeLoginSettings.IsSavePwd = IsSavePwd;
            tradeLoginSettings.IsShowComdId = IsShowComdId;
            lock (m_tradeSettingSaveLocker)
            {
                try
                {
                    Serializer.XmlSerializerToFile<TradeLoginSettings>(tradeLoginSettings, BriviVik.Common.SystemConfig.TradeAccPwdFile, System.Text.Encoding.Unicode);
                }
                catch (Exception ex)
                {
                    Log.Logger.Error(nameof(XmlSerializeTradeLoginSettings), ex);
                }
            }
            Task.Run(() =>
            {
                Log.Logger.Info("交易账户登录： ****开始保存账户配置****");
                foreach (var item in tradeLoginSettings.TradeUserList)
                {
                    if (item.IsAutoLogin || item.IsChecked)
                    {
                        Log.Logger.Info("交易账户登录： 保存 " + item.GetDetailInfo());
                    }
                }
                Log.Logger.Info("交易账户登录： ****结束保存账户配置****");
            });
            SaveTradeAutoLogin();
        }

        private void SaveTradeAutoLogin()
        {
            // Copies IsTradeAutoLogin into the global trade settings and saves them.
            SysGlobals.GlSysSettings.SysTradeSettings.IsTradeAutoLogin = IsTradeAutoLogin;
            SysGlobals.SaveSysTradeSettings();
        }

        private void SerializeAutoLoginStatus()
        {
            // Writes a clone of every grid row, not only the auto-login ones, to the all-accounts
            // file; only auto-login rows are logged. A failed write is logged and not thrown.
            var tAllUsers = new List<TradeUserEntity>();
            Log.Logger.Info("交易账户登录： ****开始保存定时登录账户****");
            foreach (var item in TradeAccList)
            {
                TradeUserEntity copyUser = item.Clone() as TradeUserEntity;
                tAllUsers.Add(copyUser);
                if (copyUser.IsAutoLogin)
                {
                    Log.Logger.Info("交易账户登录： 保存 " + copyUser.GetSimpleInfo());
                }
            }
            try
            {
                Serializer.XmlSerializerToFile<List<TradeUserEntity>>(tAllUsers, BriviVik.Common.SystemConfig.AllTradeAccFile, System.Text.Encoding.Unicode);
            }
            catch (Exception ex)
            {
                Log.Logger.Error(nameof(SerializeAutoLoginStatus), ex);
            }

            Log.Logger.Info("交易账户登录： ****结束保存定时登录账户****");
        }

        private void LoginBatchTradeUsersCmdExecute()
        {
            // Candidates are checked rows that are still UnLogined. With none, start-up auto login
            // only logs, while other modes prompt.
            var tList = TradeAccList.Where(c => c.IsChecked && c.LoginStatu == ETradeUserLoginStatu.UnLogined).ToArray();
            if (tList.Count() < 1)
            {
                if (TradeLoginActionType == ETradeLoginActionType.IsAutoLogin)
                {
                    Log.Logger.Info("交易账户登录： 软件启动,自动登录交易账户---请勾选要登录的交易账户");
                    return;
                }
                ClientMessage.Prompt("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, "请勾选要登录的交易账户");
                return;
            }

            // Applies the login cap. An empty result returns without closing the dialog.
            var loginTradeList = FilterTradeAccs(tList);
            if (loginTradeList.Count() <= 0)
            {
                return;
            }
            // Each account is marked LoginOrLogouting on the row and in the shared data before the
            // call. ReadLoginedCount then counts it, and LoginBatchTradeUsers does not skip it.
            foreach (var item in loginTradeList)
            {
                item.LoginStatu = ETradeUserLoginStatu.LoginOrLogouting;
                DataManager.Instance.TradeDataCallback.DataCenter.TradeUserData.ChangeTradeUserStatus(item.AccountIndex, item.LoginStatu);
            }
            LoginBatchTradeUsers(loginTradeList);
            // Closes with a true result once the login call returns, whether or not it succeeded.
            OnClosingRequest(new DialogEventArgs(true));
        }

        private List<TradeUserEntity> FilterTradeAccs(IEnumerable<TradeUserEntity> tradeAccList)
        {
            // Trims the candidates to the remaining capacity, which is
            // MayLoginTradeAccountMaxCount minus the rows logged in or logging in. Example: a cap
            // of 5 with 3 such rows leaves 2, so 4 candidates become the first 2; with 5 such rows
            // the result is empty.
            var readlyCounted = ReadLoginedCount();
            var validCount = tradeAccList.Count();
            var cannotLoginCount = MayLoginTradeAccountMaxCount - readlyCounted;
            var loginTradeList = new List<TradeUserEntity>();
            if (cannotLoginCount <= 0)
            {
                return loginTradeList;
            }
            if (validCount <= cannotLoginCount)
            {
                loginTradeList.AddRange(tradeAccList);
            }
            else
            {
                var i = 0;
                foreach (var item in tradeAccList)
                {
                    if (i >= cannotLoginCount)
                    {
                        break;
                    }
                    loginTradeList.Add(item);
                    ++i;
                }
            }
            return loginTradeList;
        }

        private int ReadLoginedCount()
        {
            // Rows that are logging in or out count as well as rows already logged in.
            return TradeAccList.Where(c => c.LoginStatu == ETradeUserLoginStatu.Logined || c.LoginStatu == ETradeUserLoginStatu.LoginOrLogouting).Count();
        }

        private void LoginAllSavedTradeUsers()
        {
            // Logs in every UnLogined row that has a password, ignoring the checkboxes (isBatch
            // false), up to the remaining capacity. With no such row it prompts.
            var tList = TradeAccList.Where(data => !string.IsNullOrEmpty(data.Password) && data.LoginStatu == ETradeUserLoginStatu.UnLogined).ToArray();
            if (tList.Count() > 0)
            {
                var loginTradeList = FilterTradeAccs(tList);
                if (loginTradeList.Count() <= 0)
                {
                    return;
                }
                foreach (var item in loginTradeList)
                {
                    item.LoginStatu = ETradeUserLoginStatu.LoginOrLogouting;
                    DataManager.Instance.TradeDataCallback.DataCenter.TradeUserData.ChangeTradeUserStatus(item.AccountIndex, item.LoginStatu);
                }
                LoginBatchTradeUsers(loginTradeList, false);
            }
            else
            {
                var pMsg = "移动一键登录交易账户时，不存在未登录且保存了密码的交易账户";
                ENotifyMsgType pNmt = ENotifyMsgType.G_MSG_MESSAGE_BOX;
                ClientMessage.Prompt(string.Empty, pNmt, pMsg);
            }
        }

        private void SingleLoginCmdExecute(TradeUserEntity tue)
        {
            // Acts only on an UnLogined row, which must still pass the capacity filter before it
            // is marked and logged in.
            if (tue.LoginStatu == ETradeUserLoginStatu.UnLogined)
            {
                var cannotLoginList = new List<TradeUserEntity>();
                cannotLoginList.Add(tue);
                var loginTradeList = FilterTradeAccs(cannotLoginList);
                if (loginTradeList.Count() <= 0)
                {
                    return;
                }
                tue.LoginStatu = ETradeUserLoginStatu.LoginOrLogouting;
                DataManager.Instance.TradeDataCallback.DataCenter.TradeUserData.ChangeTradeUserStatus(tue.AccountIndex, tue.LoginStatu);

                LoginBatchTradeUsers(loginTradeList, false);
            }
        }

        private void LoginBatchTradeUsers(IEnumerable<TradeUserEntity> loginTradeList, bool isBatch = true)
        {
            if (loginTradeList == null)
            {
                return;
            }
            var hookedTradeList = new List<TradeUserEntity>();
            foreach (var tradeUser in loginTradeList)
            {
                // An account without a password leaves the settings here, even though the password
                // check below also rejects it.
                if (string.IsNullOrEmpty(tradeUser.Password))
                {
                    DelTradeUserOfSettings(tradeUser);
                }
                // Only batch logins honour the checkbox.
                if (isBatch && !tradeUser.IsChecked)
                {
                    SaveUncheckTradeAccount(tradeUser.AccountIndex);
                    continue;
                }
                tradeUser.UpdateToClr(IsSavePwd);
                if (tradeUser.LoginStatu != ETradeUserLoginStatu.LoginOrLogouting)
                {
                    continue;
                }
                // A rejected account is reset to UnLogined on the row and in the shared data, so
                // it can be retried.
                if (string.IsNullOrEmpty(tradeUser.Password))
                {
                    ClientMessage.Prompt("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, "登录失败：" + tradeUser.GetSimpleInfo() + " 密码为空");
                    Log.Logger.Warn("交易账户登录： " + tradeUser.GetSimpleInfo() + " 密码为空");
                    tradeUser.LoginStatu = ETradeUserLoginStatu.UnLogined;
                    DataManager.Instance.TradeDataCallback.DataCenter.TradeUserData.ChangeTradeUserStatus(tradeUser.AccountIndex, tradeUser.LoginStatu);
                    continue;
                }
                // The channel id must be set, must not be "0", and must match one of the account's
                // Channels.
                if (tradeUser.TradeChannelId == "0" || string.IsNullOrEmpty(tradeUser.TradeChannelId)
                    || tradeUser.Channels.FirstOrDefault(c => c.id == tradeUser.TradeChannelId) == null)
                {
                    ClientMessage.Prompt("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, "登录失败：" + tradeUser.GetSimpleInfo() + " 交易通道为空");
                    Log.Logger.Warn("交易账户登录： " + tradeUser.GetSimpleInfo() + " 交易通道为空");
                    tradeUser.LoginStatu = ETradeUserLoginStatu.UnLogined;
                    DataManager.Instance.TradeDataCallback.DataCenter.TradeUserData.ChangeTradeUserStatus(tradeUser.AccountIndex, tradeUser.LoginStatu);
                    continue;
                }
                // The all-servers choice is sent as an empty description.
                if (tradeUser.TradeServerDesc == AllIp)
                {
                    tradeUser.TradeServerDesc = "";//为了调试信息显示方便
                    Log.Logger.Warn("交易账户登录： " + tradeUser.GetSimpleInfo() + " 使用了空的ip");
                }
                CacheLoggedTradeUser(tradeUser);
                // The clone is converted and sent instead of the grid row, and the settings
                // receive the clones.
                var copyTradeUser = tradeUser.Clone() as TradeUserEntity;
                copyTradeUser.ClonePropertyToTradeUser();
                hookedTradeList.Add(copyTradeUser);
            }
            // Start-up auto login does not rewrite the settings from the login list.
            if (TradeLoginActionType != ETradeLoginActionType.IsAutoLogin)
            {
                HandleIsChecked(hookedTradeList);
            }

            var tList = hookedTradeList.Select(bs => bs.Convert()).ToList();
            foreach (var item in tList)
            {
                if (item.channel == null)
                {
                    Log.Logger.Warn("交易账户登录： " + item.GetSimpleInfo() + " 尚未设置 channel");
                }
            }

            Log.Logger.Info("交易账户登录： ****开始登录****：" + string.Join(Environment.NewLine, tList.Select(x => x.GetSimpleInfo())));
            var callResult = DataManager.Instance.TradeCenterClr.Login(tList);
            if (!callResult.Succcess)
            {
                ClientMessage.Error(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX, callResult.errMsg);
                Log.Logger.Info("交易账户登录： ****登录失败****, ErrMsg:" + callResult.errMsg);
                // When the call fails, every account in the request is reported to the shared data
                // as failed.
                DataManager.Instance.TradeDataCallback.DataCenter.TradeUserData.TradeUserLoginFail(tList.Select(c => c.accountIndex).ToList());
            }
            else
            {
                Log.Logger.Info("交易账户登录： ****登录结束****");
            }
        }

        private void BatchLogout(List<TradeUser> tradeUserList)
        {
            // Runs the logout on the thread pool and reports failure from there, so the caller
            // returns at once.
            Task.Run(() =>
            {
                Log.Logger.Info("交易账户登录： ****开始登出****：" + string.Join(Environment.NewLine, tradeUserList.Select(x => x.GetSimpleInfo())));
                var callResult = DataManager.Instance.TradeDataCallback.LogoutTradeUsers(tradeUserList);
                if (!callResult.Succcess)
                {
                    ClientMessage.Error(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX, callResult.errMsg);
                }
                else
                {
                    Log.Logger.Info("交易账户登录： ****登出结束****");
                }
            });
        }

        private void SingleLogoutCmdExecute(TradeUserEntity tradeUser)
        {
            if (tradeUser == null)
            {
                return;
            }
            // Only a logged-in row is logged out. Its status is set on the row only, while the
            // login path also updates the shared data.
            if (tradeUser.LoginStatu != ETradeUserLoginStatu.Logined)
            {
                return;
            }
            tradeUser.LoginStatu = ETradeUserLoginStatu.LoginOrLogouting;
            var tList = new List<TradeUser>() { tradeUser.TradeUser };
            BatchLogout(tList);
        }

        private void LogoutCmdExecuted()
        {
            // Checked, logged-in rows are logged out together, and the dialog closes with true
            // without waiting for the result.
            var tList = TradeAccList.Where(c => c.IsChecked && c.LoginStatu == ETradeUserLoginStatu.Logined).ToList();
            if (tList.Count < 1)
            {
                ClientMessage.Prompt("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, "请勾选要登出的交易账户");
                return;
            }
            foreach (var item in tList)
            {
                item.LoginStatu = ETradeUserLoginStatu.LoginOrLogouting;
            }
            var logoutTradeUser = tList.Select(c => c.TradeUser).ToList();
            BatchLogout(logoutTradeUser);
            OnClosingRequest(new DialogEventArgs(true));
        }
        #endregion

        public static string GetPhone(string inputPhone)
        {
            // Trims and removes hyphens: " 123-456 " gives "123456", and null or empty gives an
            // empty string.
            if (!string.IsNullOrEmpty(inputPhone))
            {
                return inputPhone.Trim().Replace("-", "");
            }
            return string.Empty;
        }

        public void ResetSendCodeVisibility(string inputPhone)
        {
            // Only ever makes the send-code control visible.
            if (!SendCodeVisibility)
            {
                SendCodeVisibility = true;
            }
        }

        public void AddAccountChanged()
        {
            // In binding mode outside simulator registration, any server change forces a new
            // binding check: the check is enabled again and the phone and investor fields are
            // cleared.
            if (!IsTradeSimulator && IsBinding)
            {
                EnableCheckBinding = true;
                PhoneReadOnly = true;
                m_BindUserTel = AddTradeUser.Phone = string.Empty;
                AddTradeUser.Investor = string.Empty;
            }
        }

        private void CheckBindingCmdExecute()
        {
            // Needs a real broker and an account. It then disables the check and locks the
            // investor field while it queries the binding.
            ErrMsg = string.Empty;
            IsCheckBindSuccess = false;

            if (IsAllTradeBroker())
            {
                ErrMsg = "请选择具体经纪商！";
                return;
            }

            if (string.IsNullOrWhiteSpace(AddTradeUser.LogInUser))
            {
                ErrMsg = "请输入交易账号！";
                return;
            }

            var prdBrokerEntity = currentTradeBroker;

            EnableCheckBinding = false;
            InvestorReadOnly = true;

            NativeBindAccountInfo accountInfo = new NativeBindAccountInfo();
            NativeError ret = DataManager.Instance.AuthenService.GetBindingAccountInfo(AddTradeUser.LogInUser, prdBrokerEntity.BrokerId, ref accountInfo);
            Log.Logger.Info(string.Format("BindingAccount GetBindingAccountInfo {0} {1} {2}", ret.Succcess, ret.no, ret.note));
            //没有绑定
            if (!ret.Succcess && (int)ret.no == -3)
            {
                // Error number -3 unlocks the investor field for manual entry.
                InvestorReadOnly = false;
            }
            // Set after the query regardless of its result; only the two input checks above leave
            // it false.
            IsCheckBindSuccess = true;

            // A null reply is tolerated: accountInfo?.tel gives null, which GetPhone turns into an
            // empty string.
            var strPhone = GetPhone(accountInfo?.tel);
            if (NormalCommon.IsTelPhone(strPhone))
            {
                // A valid number is stored in full, shown in the form GetShowTelPhone returns, and
                // locked. Otherwise the phone is cleared and left editable.
                m_BindUserTel = strPhone;
                AddTradeUser.Phone = CyvaNix.Common.UserBindInfo.GetShowTelPhone(m_BindUserTel);
                PhoneReadOnly = true;
                AddTradeUser.PhoneCode = string.Empty;
            }
            else
            {
                AddTradeUser.Phone = m_BindUserTel = string.Empty;
                PhoneReadOnly = false;
            }
        }

        private string getRegisterCode()
        {
            // In simulator registration the code comes from m_TradeSimulatorRegisterCode;
            // otherwise it is the account the user typed.
            if (IsTradeSimulator)
            {
                return m_TradeSimulatorRegisterCode;
            }
            return AddTradeUser.LogInUser;
        }

        private bool checkTradeSimulatorRegister()
        {
            // Always passes outside simulator registration.
            if (!IsTradeSimulator)
            {
                return true;
            }
            // A name is rejected only when it is both longer than 8 characters and over 16 bytes
            // in GB18030. So 9 letters (9 bytes) pass, while 9 Chinese characters (18 bytes) fail,
            // and so do 17 letters.
            if (AddTradeUser.LogInUser.Length > 8 && Encoding.GetEncoding("gb18030").GetByteCount(AddTradeUser.LogInUser) > 16)
            {
                ErrMsg = "投资者名称不超过8个中文或者16个字母！";
                return false;
            }
            if (!checkTradeSimulatorRegisterRight())
            {
                return false;
            }
            return true;
        }

        private int m_SimulatorRegisterRightValue;

        public void SetSimulatorRegisterRightValue(int value)
        {
            m_SimulatorRegisterRightValue = value;
        }

        private bool checkTradeSimulatorRegisterRight()
        {
            if (!IsTradeSimulator)
            {
                return true;
            }
            // A limit of zero or less, set through SetSimulatorRegisterRightValue, refuses any new
            // account.
            if (m_SimulatorRegisterRightValue <= 0)
            {
                MessageBox.Show("本地模拟柜台可添加账户数量为0！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // Reads the field directly, because the IsAllTradeBroker check in each caller has
            // already created the entity.
            m_dtBrokerAccounts.TryGetValue(currentTradeBroker.BrokerId, out var accounts);
            var firstAccount = accounts?.FirstOrDefault();
            if (firstAccount == null)
            {
                return true;
            }
            // With a limit of 3, a broker holding 2 accounts may add one more, and one holding 3
            // may not. A broker with no accounts yet passes above.
            if (accounts.Count >= m_SimulatorRegisterRightValue)
            {
                MessageBox.Show("当前经纪公司可添加模拟账户数量不足！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        private void SendCodeCmdExecute()
        {
            // Validates the broker, the account or investor name, the seat servers in simulator
            // mode, and the phone. It then starts the 60-second countdown before sending anything.
            ErrMsg = "";
            if (IsAllTradeBroker())
            {
                ClientMessage.Prompt("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, "请选择具体经纪商！");
                return;
            }

            if (IsTradeSimulator)
            {
                if (string.IsNullOrWhiteSpace(AddTradeUser.LogInUser))
                {
                    ErrMsg = "请输入投资者名称！";
                    return;
                }
                if (SelectSeat == null || SelectSeat.Channel?.serverList?.Any() != true)
                {
                    ErrMsg = "请选择具体席位！";
                    return;
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(AddTradeUser.LogInUser))
                {
                    ErrMsg = "请输入交易账号！";
                    return;
                }
            }

            if (string.IsNullOrWhiteSpace(AddTradeUser.Phone))
            {
                ErrMsg = "请输入手机号！";
                return;
            }
            // While the phone is read-only, the full bound number is validated and sent instead of
            // the display text.
            var strPhone = GetPhone(PhoneReadOnly ? m_BindUserTel : AddTradeUser.Phone);
            if (!NormalCommon.IsTelPhone(strPhone))
            {
                ErrMsg = "请输入正确的手机号！";
                return;
            }
            if (!checkTradeSimulatorRegister())
            {
                return;
            }
            // Stored on the shared TradeService so SendCodeCheck in a new instance can resume the
            // countdown.
            TradeService.Instance.SendCodeDateTime = DateTime.Now;
            FireSendCode(60);

            if (TradeLoginActionType == ETradeLoginActionType.TradeSimulatorRegister)
            {
                var reqData = new SendCaptchaReq();
                reqData.PhoneNumber = strPhone;
                var postData = new AccessInfo();
                // The URL is this ip value joined to the relative path, so the value must carry
                // the scheme and host.
                postData.Host = SelectSeat.Channel.serverList.First().ip;
                postData.RelativeUrl = "/tbbroker/account/v1/send_captcha";
                postData.ReqData = reqData.toJson();
                reqVerifyCode(postData);
            }
            else
            {
                // Other modes ask the authentication service on the thread pool and report its
                // answer from there.
                Task.Run(() =>
                {
                    int applyResult = 0;
                    NativeError ret = DataManager.Instance.AuthenService.ApplyVerificationCode(getRegisterCode(), currentTradeBroker.BrokerId, strPhone, ref applyResult);
                    Log.Logger.Info(string.Format("BindingAccount ApplyVerificationCode {0} {1} {2}", ret.Succcess, ret.no, ret.note));
                    if (!ret.Succcess)
                    {
                        if (!string.IsNullOrWhiteSpace(ret.note))
                        {
                            ClientMessage.Error(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX, ret.note);
                        }
                    }
                    else
                    {
                        ClientMessage.Prompt(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX, string.Format("验证码已经发送至：{0}", AddTradeUser.Phone));
                    }
                });
            }
        }

        private void FireSendCode(int leftTimes)
        {
            // Disables sending and shows the seconds left, counting down once a second on a
            // WinForms timer that ticks on the UI thread. Each tick stops the timer and restarts
            // it until the count reaches zero; then sending is enabled again and the label
            // restored.
            EnableSendCode = false;
            m_SendCodeTimes = leftTimes;

            SendCodeText = m_SendCodeTimes.ToString();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 1000;
            timer.Tick += (object obj, EventArgs ev) =>
            {
                timer.Stop();
                m_SendCodeTimes--;
                if (m_SendCodeTimes <= 0)
                {
                    EnableSendCode = true;
                    SendCodeText = "发送手机验证码";
                }
                else
                {
                    SendCodeText = m_SendCodeTimes.ToString();
                    timer.Start();
                }
            };
            timer.Start();
        }

        public void SendCodeCheck()
        {
            // Example: a code sent 20 seconds ago restarts the countdown at 40, and after 60
            // seconds or more sending is simply enabled.
            var span = new TimeSpan(DateTime.Now.Ticks - TradeService.Instance.SendCodeDateTime.Ticks);
            var cost = (int)span.TotalSeconds;
            if (span.TotalSeconds < 60)
            {
                FireSendCode(60 - cost);
            }
            else
            {
                EnableSendCode = true;
            }
        }

        public Action ChangeBindOrRegistAction { get; set; }

        public void AddTradeUsersCmdExecute(System.Windows.Forms.Form form)
        {
            // Checks the broker, seat, account or investor name, phone and numeric verification
            // code, then fills both the entity's TradeUser and the LoginAccountIn request.
            // Simulator registration opens the account over HTTP through registor. Other modes add
            // the account through the authentication service and, on success, reload the grid,
            // select the new row, notify OnAddedTradeUserAction and close form.
            ErrMsg = string.Empty;
            if (IsAllTradeBroker())
            {
                ErrMsg = "请选择具体经纪商！";
                return;
            }

            if (SelectSeat == null || string.IsNullOrEmpty(SelectSeat.ChannelID))//席位是空代表是"所有经纪商"
            {
                ErrMsg = "请选择具体席位！";
                return;
            }

            if (IsTradeSimulator)//模拟账户
            {
                if (string.IsNullOrWhiteSpace(AddTradeUser.LogInUser))
                {
                    ErrMsg = "请输入投资者名称！";
                    return;
                }
                else if (PasswordVisible && string.IsNullOrEmpty(AddTradeUser.Password))
                {
                    ErrMsg = "请输入初始密码！";
                    return;
                }
                else
                {
                    AddTradeUser.Investor = AddTradeUser.LogInUser;
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(AddTradeUser.LogInUser))
                {
                    ErrMsg = "请输入交易账号！";
                    return;
                }
                else if (PasswordVisible && string.IsNullOrEmpty(AddTradeUser.Password))
                {
                    ClientMessage.Prompt("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, "请输入交易账号密码！");
                    ErrMsg = "请输入交易账号密码！";
                    return;
                }
                else if (!InvestorReadOnly && string.IsNullOrWhiteSpace(AddTradeUser.Investor))
                {
                    ErrMsg = "请输入投资者名称！";
                    return;
                }
            }

            if (string.IsNullOrWhiteSpace(AddTradeUser.Phone))
            {
                ErrMsg = "请输入手机号！";
                return;
            }
            var strPhone = GetPhone(PhoneReadOnly ? m_BindUserTel : AddTradeUser.Phone);
            if (!NormalCommon.IsTelPhone(strPhone))
            {
                ErrMsg = "请输入正确的手机号！";
                return;
            }
            if (string.IsNullOrWhiteSpace(AddTradeUser.PhoneCode))
            {
                ErrMsg = "请输入手机验证码！";
                return;
            }
            // The code must parse as an int. "0123" becomes 123 for LoginAccountIn, while the
            // simulator request sends the original text.
            if (!int.TryParse(AddTradeUser.PhoneCode.Trim(), out var verifyCodeInt))
            {
                ErrMsg = "非法验证码！";
                return;
            }
            if (!checkTradeSimulatorRegister())
            {
                return;
            }

            if (!IsTradeSimulator)
            {
                var prdBrokerEntity = currentTradeBroker;
                if (PasswordVisible)
                {
                    AddTradeUser.TradeUser.broker = prdBrokerEntity.Broker;
                    AddTradeUser.TradeUser.seat = SelectSeat.Seat;
                    AddTradeUser.TradeUser.ComdId = prdBrokerEntity.BrokerId;
                    AddTradeUser.TradeUser.tradeChannelId = SelectSeat.ChannelID;
                    AddTradeUser.TradeUser.tradeServerAddr = selectServer.ip;
                    AddTradeUser.TradeUser.logInUser = AddTradeUser.LogInUser;
                    AddTradeUser.TradeUser.psw = AddTradeUser.Password;
                    AddTradeUser.TradeUser.investor = AddTradeUser.Investor;
                    AddTradeUser.TradeUser.loginUserNote = AddTradeUser.InviteCode;

                    var rsp = new NativeInvestorRsp();
                    var loginChannel = SelectSeat.Channel.Clone();
                    loginChannel.serverList = new List<torsafen.Server> { selectServer };
                    var userLogin = new TradeUserLogin()
                    {
                        comdid = prdBrokerEntity.BrokerId,
                        accountIndex = new NativeInterLoginId { id = AddTradeUser.LogInUser },
                        psw = AddTradeUser.Password,
                        channel = loginChannel,
                        tradeType = prdBrokerEntity.TradeBroker.tradeType
                    };
                    var ret = DataManager.Instance.TradeCenterClr.CheckLogin(userLogin, out rsp);
                    Log.Logger.Info(string.Format("BindingAccount CheckLogin {0} {1} {2}", ret.Succcess, ret.errCode, ret.errMsg));
                    if (!ret.Succcess)
                    {
                        ClientMessage.Error(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX, string.Format("添加交易账户时检查登录失败,{1}", AddTradeUser.LogInUser, ret.errMsg));
                        return;
                    }
                    if (!string.IsNullOrEmpty(rsp.investorName))
                    {
                        AddTradeUser.TradeUser.investor = AddTradeUser.Investor = rsp.investorName;
                    }
                }
            }

            // The investor name is sent empty when the investor field was locked, or outside
            // simulator mode when the phone came from an existing binding.
            if (InvestorReadOnly || (!IsTradeSimulator && PhoneReadOnly))
            {
                AddTradeUser.Investor = string.Empty;
            }

            // Each chained assignment below writes the same value to the entity's TradeUser and to
            // the request.
            var addTradeUserData = new LoginAccountIn();
            AddTradeUser.TradeUser.broker = addTradeUserData.comdName = currentTradeBroker.Broker;
            AddTradeUser.TradeUser.seat = SelectSeat.Seat;
            AddTradeUser.TradeUser.ComdId = addTradeUserData.broker = currentTradeBroker.BrokerId;
            AddTradeUser.TradeUser.tradeChannelId = addTradeUserData.seat = SelectSeat.ChannelID;
            AddTradeUser.TradeUser.logInUser = addTradeUserData.loginUserId = getRegisterCode();
            AddTradeUser.TradeUser.psw = addTradeUserData.psw = AddTradeUser.Password;
            AddTradeUser.TradeUser.investor = addTradeUserData.investor = AddTradeUser.Investor;
            AddTradeUser.TradeUser.loginUserNote = addTradeUserData.inviteCode = AddTradeUser.InviteCode;
            addTradeUserData.phoneNumber = strPhone;
            addTradeUserData.verifyCode = verifyCodeInt;

            if (TradeLoginActionType == ETradeLoginActionType.TradeSimulatorRegister)//模拟账户
            {
                var openAccReq = new OpenAccReq();
                openAccReq.BrokerId = SelectSeat.ChannelBrokerID;
                openAccReq.PhoneNumber = strPhone;
                openAccReq.Password = AddTradeUser.Password;
                openAccReq.VerifyCode = AddTradeUser.PhoneCode;
                openAccReq.Seat = 0;
                // A non-numeric default broker id sends product id 0.
                if (int.TryParse(AppHelper.DefaultBroker.id, out var broid))
                {
                    openAccReq.ProductId = broid;
                }
                else
                {
                    openAccReq.ProductId = 0;
                }
                openAccReq.PrdBrokerId = 0;
                openAccReq.Uid = "";
                openAccReq.InvestorName = AddTradeUser.Investor;

                var postData = new AccessInfo();
                postData.Host = SelectSeat.Channel.serverList.First().ip;
                postData.RelativeUrl = "/tbbroker/account/v1/open";
                postData.ReqData = openAccReq.toJson();
                postData.form = form;
                registor(postData);
            }
            else
            {
                var ret = DataManager.Instance.AuthenService.AddTradeLoginUser(addTradeUserData);
                Log.Logger.Info(string.Format("BindingAccount AddTradeLoginUser {0} {1} {2}", ret.Succcess, ret.no, ret.note));
                if (ret.Succcess)
                {
                    // The privilege query runs only when the broker id is numeric.
                    if (int.TryParse(addTradeUserData.broker, out int broker))
                    {
                        AuthenService.Instance.QryTradeAccountPrivilege(addTradeUserData.loginUserId, broker, NativePrivilegeType.PTA_ORDINARYORDER);
                    }
                    new Task(() =>
                    {
                        TradeService.Instance.RefreshAllAccountIDs();
                    }).Start();

                    var brokerID = SelectSeat.ChannelBrokerID;
                    // The reload runs after the add so the new account is in the server data. The
                    // new row is then found by ComdId and login user.
                    RefreshTradeUserServer();
                    LoadTradeuserList();
                    // The callback runs on the thread pool with a null form.
                    Task.Run(() =>
                    {
                        OnAddedTradeUserAction?.Invoke(null, AddTradeUser, brokerID);
                    });
                    var foundTradeUser = TradeAccList.FirstOrDefault(c => c.TradeUser.ComdId == AddTradeUser.TradeUser.ComdId
                    && c.TradeUser.logInUser == AddTradeUser.TradeUser.logInUser);
                    if (view != null && foundTradeUser != null)
                    {
                        view.SetCurrentAccount(foundTradeUser);
                    }
                    ClientMessage.Prompt(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX, string.Format("添加交易账户{0}成功！", addTradeUserData.loginUserId));

                    if (form != null)
                    {
                        form.Close();
                    }
                }
                else
                {
                    ErrMsg = string.Format("添加交易账户{0}失败,{1}", addTradeUserData.loginUserId, ret.note);
                }
            }
        }

        public void ClearAddTradeUserInfo()
        {
            // Clears every input of the add form while keeping the same entity.
            AddTradeUser.LogInUser = "";
            AddTradeUser.Password = "";
            AddTradeUser.Phone = "";
            AddTradeUser.PhoneCode = "";
            AddTradeUser.Investor = "";
            AddTradeUser.InviteCode = "";
            ResetSendCodeVisibility(AddTradeUser.Phone);
        }

        private void DelTradeUsersCmdExecute()
        {
            // Needs a real broker, a selected account and a confirmation before it unbinds on the
            // server. On failure the server note is shown.
            if (IsAllTradeBroker())
            {
                ClientMessage.Prompt("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, "删除交易账户时，请选择具体经纪商！");
                return;
            }
            if (SelectDelAccount == null || string.IsNullOrEmpty(SelectDelAccount.LogInUser))
            {
                ClientMessage.Prompt("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, "删除交易账户时，请选择交易账户！");
                return;
            }
            if (DialogResult.OK != MessageBox.Show("确认要删除账户" + SelectDelAccount.LogInUser + "？", "删除确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
            {
                return;
            }

            TradeUserEntity delTradeUser = SelectDelAccount;
            // Unbinding uses the account id, its ComdId and the name of the currently selected
            // broker.
            var result = DataManager.Instance.AuthenService.UnBindTradeLoginUser(delTradeUser.AccountIndex.id, delTradeUser.ComdId, CurrentTradeBroker.Broker);
            if (result.Succcess)
            {
                // On success the account is removed from the grid, the shared dictionary, the
                // local dictionary when separate, and its broker group, then the deletion list is
                // rebuilt.
                TradeAccList.Remove(delTradeUser);
                TradeUserData.DtTradeUsers.TryRemove(delTradeUser.AccountIndex, out TradeUserEntity deleted);
                if (m_DtTradeUsers != TradeUserData.DtTradeUsers)
                {
                    m_DtTradeUsers.TryRemove(delTradeUser.AccountIndex, out deleted);
                }
                if (m_dtBrokerAccounts.ContainsKey(delTradeUser.ComdId))
                {
                    m_dtBrokerAccounts[delTradeUser.ComdId].Remove(delTradeUser);
                }
                RefreshDelAccountListOnBrokerChanged();
                new Task(() =>
                {
                    TradeService.Instance.RefreshAllAccountIDs();
                }).Start();
                ClientMessage.Prompt(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX, string.Format("删除交易账户{0}成功！", delTradeUser.AccountIndex.id));
            }
            else
            {
                ClientMessage.Prompt(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX, string.Format("删除交易账户{0}失败,{1}", delTradeUser.AccountIndex.id, result.note));
            }
        }

        #region 修改交易账户密码

        /// <summary>
        /// 修改交易账户密码
        /// </summary>
        private void ShowChangePasswordExecute(TradeUserEntity tradeAcc)
        {
            // Syncs the entity into its TradeUser before the view opens the password form; this
            // requires a view.
            tradeAcc.ClonePropertyToTradeUser();
            view.ShowChangeTradePwd(tradeAcc);
        }

        private void RemovePasswordExecute(TradeUserEntity tradeUser)
        {
            ClearPassword(tradeUser);
        }

        #endregion

        #region 显示绑定手机窗口

        private void ShowBindTelExecute(TradeUserEntity tradeAcc)
        {
            tradeAcc.ClonePropertyToTradeUser();

            //如果绑定失败认为没有绑定，继续执行
            NativeBindAccountInfo info = new NativeBindAccountInfo();
            // A not-exist error still opens the bind form with the empty info, while any other
            // failure stops with a message.
            var ret = DataManager.Instance.AuthenService.GetBindingAccountInfo(tradeAcc.LogInUser, tradeAcc.ComdId, ref info);
            Log.Logger.Info(string.Format("BindingAccount GetBindingAccountInfo {0} {1} {2}", ret.Succcess, ret.no, ret.note));
            if (!ret.Succcess && ret.no != NativeErrCode.EN_NOT_EXIST)
            {
                ClientMessage.Error(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX, string.Format("交易账户{0}绑定手机时账户信息获取失败,{1}", tradeAcc.LogInUser, ret.note));
                return;
            }

            view.ShowBindTel(tradeAcc, info);
        }

        #endregion

        #region 显示添加交易IP窗口

        private void ShowAddTradeIpCmdExecute(TradeUserEntity tradeAcc)
        {
            view.ShowAddTradeIp(tradeAcc);
        }

        #endregion

        #region 数据导出

        private void ImportDataExecute()
        {
            DataAction(ExportType.Import);
        }

        private void ExportDataExecute()
        {
            DataAction(ExportType.Export);
        }

        #endregion

        #region 注册
        private void registor(AccessInfo accessInfo)
        {
            // Posts the open-account request on a worker; the completed handler finishes the
            // registration on the starting thread's context.
            BackgroundWorker _bgw = new BackgroundWorker();
            _bgw.WorkerSupportsCancellation = true;
            _bgw.WorkerReportsProgress = true;
            _bgw.DoWork += new DoWorkEventHandler(Reg_DoWork);
            _bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Reg_RunWorkerCompleted);
            _bgw.RunWorkerAsync(accessInfo);
        }

        private void Reg_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Worker errors and null results end silently.
            if (e.Error != null)
            {
                return;
            }
            if (e.Result == null)
            {
                return;
            }
            if (e.Result is CloudRspResult result)
            {
                if (result.RspData.error_no != 0)
                {
                    // A nonzero error_no only shows error_msg, so no account is saved.
                    ErrMsg = result.RspData.error_msg;
                    return;
                }
                else
                {
                    // The response data is itself a JSON string holding the registration result,
                    // whose AccountId becomes the login user.
                    RegRspData data = JsonConvert.DeserializeObject<RegRspData>(result.RspData.data);

                    AddTradeUser.TradeUser.logInUser = data.AccountId;
                    AddTradeUser.LogInUser = data.AccountId;
                    AddTradeUser.ComdId = AddTradeUser.TradeUser.ComdId;


                    //保存账户到服务端
                    var user = new LoginAccountIn();
                    user.comdName = AddTradeUser.TradeUser.broker;
                    user.broker = AddTradeUser.TradeUser.ComdId;
                    user.seat = AddTradeUser.TradeUser.tradeChannelId;
                    user.loginUserId = AddTradeUser.TradeUser.logInUser;
                    user.psw = AddTradeUser.TradeUser.psw;
                    user.investor = AddTradeUser.TradeUser.investor;
                    user.inviteCode = AddTradeUser.TradeUser.loginUserNote;
                    user.phoneNumber = AddTradeUser.Phone;

                    // Saves the registered account to the server. On success it queries
                    // privileges, calls OnAddedTradeUserAction synchronously, shows either the
                    // purchase prompt or a success prompt, and closes the form.
                    var ret = DataManager.Instance.AuthenService.AddTradeLoginUser(user);
                    Log.Logger.Info(string.Format("BindingAccount AddTradeLoginUser {0} {1} {2}", ret.Succcess, ret.no, ret.note));

                    if (ret.Succcess)
                    {
                        if (int.TryParse(AddTradeUser.TradeUser.ComdId, out int broker))
                        {
                            AuthenService.Instance.QryTradeAccountPrivilege(AddTradeUser.TradeUser.logInUser, broker, NativePrivilegeType.PTA_ORDINARYORDER);
                        }
                        var brokerID = SelectSeat.ChannelBrokerID;
                        OnAddedTradeUserAction?.Invoke(null, AddTradeUser, brokerID);
                        //弹出购买提示框
                        if (data.status == (int)CpsRegRetStaus.GiveCloudStratergyNeedBuy)
                        {
                            TradeCloudJumpArgs args = new TradeCloudJumpArgs
                            {
                                Desc = @"交易账户[" + AddTradeUser.TradeUser.logInUser + @"]已注册成功，请注意查收短信! 待支付!",
                                PrivilegeType = NativePrivilegeType.PTA_ORDINARYORDER,
                                BrokerId = string.Empty,
                                Comdid = AddTradeUser.TradeUser.ComdId,
                                Account = AddTradeUser.TradeUser.logInUser,
                                ProductId = AppHelper.DefaultBroker.id,
                                TrdBrokerId = brokerID,
                                Source = data.status
                            };
                            // The owner window for the prompt comes from GetOwnerForm.
                            ServiceLocator.Current.GetInstance<IModuleService>()
                                .ShowNeedBuyCloudPermissionPrompt(GetOwnerForm(), args);
                        }
                        else
                        {
                            ClientMessage.Prompt(string.Empty, ENotifyMsgType.G_MSG_MESSAGE_BOX, string.Format("添加交易账户{0}成功！请注意查收短信!", AddTradeUser.TradeUser.logInUser));
                        }
                        if (result.UIForm != null)
                        {
                            result.UIForm.Close();
                        }
                    }
                    else
                    {
                        ErrMsg = string.Format("添加交易账户{0}失败,{1}", user.loginUserId, ret.note);
                    }
                }
            }
        }

        private void Reg_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker. A successful post is parsed as CloudRspData, and a failed one
            // copies its error number and message, so the completed handler only reads RspData.
            AccessInfo accessInfo = e.Argument as AccessInfo;
            e.Result = null;
            CloudRspResult retVal = new CloudRspResult();
            retVal.RspData = new CloudRspData();
            retVal.UIForm = accessInfo.form;

            var rspData = new PostRspData();
            if (post(accessInfo.Host + accessInfo.RelativeUrl, accessInfo.ReqData, rspData))
            {
                retVal.RspData = JsonConvert.DeserializeObject<CloudRspData>(rspData.data);
            }
            else
            {
                retVal.RspData.error_msg = rspData.error_msg;
                retVal.RspData.error_no = rspData.error_no;
            }
            e.Result = retVal;
        }
        #endregion

        private bool post(string url, string data, PostRspData postRspData)
        {
            // ServicePointManager.SecurityProtocol is process-wide, so this affects every later
            // request in the process.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            // Sends data as a UTF-8 JSON body with a 10-second timeout and at most one redirect,
            // and returns the response body in postRspData.data.
            var httpContext = WebRequest.CreateHttp(url);

            httpContext.Method = "POST";
            httpContext.ContentType = "application/json";
            httpContext.MaximumAutomaticRedirections = 1;
            httpContext.AllowAutoRedirect = true;
            httpContext.SendChunked = false;
            httpContext.UserAgent = "cps";
            httpContext.Timeout = 10000;

            byte[] retVal = Encoding.UTF8.GetBytes(data);
            httpContext.ContentLength = retVal.Length;

            postRspData.error_msg = string.Empty;
            postRspData.error_no = 0;
            postRspData.data = string.Empty;
            try
            {
                System.IO.Stream requestStream = httpContext.GetRequestStream();
                requestStream.Write(retVal, 0, retVal.Length);
                requestStream.Close();

                using (var responseStream = httpContext.GetResponse().GetResponseStream())
                {
                    if (null != responseStream)
                    {
                        using (StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8))
                        {
                            postRspData.data = streamReader.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception returns false with error_no 10000 and the exception message.
                postRspData.error_msg = ex.Message;
                postRspData.error_no = 10000;
                return false;
            }
            return true;
        }

        private void reqVerifyCode(AccessInfo accessInfo)
        {
            // Same worker pattern as registor, used for the send-captcha request.
            BackgroundWorker _bgw = new BackgroundWorker();
            _bgw.WorkerSupportsCancellation = true;
            _bgw.WorkerReportsProgress = true;
            _bgw.DoWork += new DoWorkEventHandler(Verify_DoWork);
            _bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Verify_RunWorkerCompleted);
            _bgw.RunWorkerAsync(accessInfo);
        }

        private void Verify_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Success and failure are reported only through ErrMsg, with no message box.
            if (e.Error != null)
            {
                return;
            }
            if (e.Result == null)
            {
                return;
            }
            if (e.Result is CloudRspResult result)
            {
                if (result.RspData.error_no != 0)
                {
                    ErrMsg = $"获取验证码失败,{result.RspData.error_msg}";
                    return;
                }
                else
                {
                    JsonConvert.DeserializeObject<SendCaptchaRspData>(result.RspData.data);
                    ErrMsg = string.Format("验证码已经发送至：{0}", AddTradeUser.Phone);
                }
            }
        }

        private void Verify_DoWork(object sender, DoWorkEventArgs e)
        {
            // Same steps as Reg_DoWork, applied to the captcha request.
            AccessInfo accessInfo = e.Argument as AccessInfo;
            e.Result = null;
            CloudRspResult retVal = new CloudRspResult();
            retVal.RspData = new CloudRspData();
            retVal.UIForm = accessInfo.form;

            var rspData = new PostRspData();
            if (post(accessInfo.Host + accessInfo.RelativeUrl, accessInfo.ReqData, rspData))
            {
                retVal.RspData = JsonConvert.DeserializeObject<CloudRspData>(rspData.data);
            }
            else
            {
                retVal.RspData.error_msg = rspData.error_msg;
                retVal.RspData.error_no = rspData.error_no;
            }
            e.Result = retVal;
        }

        #region property/field
        /// <summary>
        /// Prefix for this class's log lines.
        /// </summary>
        private const string TradeLoginLogHeader = "交易账户登录：";
        /// <summary>
        /// The server description that means all servers; LoginBatchTradeUsers sends it as an empty
        /// description.
        /// </summary>
        private const string AllIp = "全部IP地址";
        /// <summary>
        /// Static, so settings writes from every instance are serialized.
        /// </summary>
        private static object m_tradeSettingSaveLocker = new object();
        /// <summary> 本地模拟交易柜台 </summary>
        public const int SimulatedType = 1;
        #endregion
    }
}
