/*
 * View model behind a single trade-account login form. The constructor splits the brokers into
 * real and simulated lists and renames duplicate broker names. It loads the saved account configs
 * into a static list and copies the first one into TradeUser. Selecting an item cascades down the
 * form: a broker index rebuilds the seat list, and a seat index rebuilds the server address list.
 * Each list setter fires its own Action so the view can rebind. Login checks the selections, fills
 * TradeUser and logs in on a BackgroundWorker. On completion it saves the configs, sets LoginStatu
 * and reports through LoginResultAction. SaveConfigs writes the server addresses encrypted from a
 * background task and then restores the plaintext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using DevExpress.Mvvm;
using torsafen;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Entities;
using System.ComponentModel;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Services.Authen;
using BriviVik.Common;

//登录，不只支持单实盘，顾名思义这个类的多数函数都是只在单实盘情况下使用的。
namespace BriviVik.Modules.Smart.ViewModels
{
    public class TradeSingleLoginViewModel : BindableBase
    {
        /// <summary>
        /// Filled once in InitDatas, split by tradeType. IsAddSimBrokers points TradeBrokerList at
        /// one of these two instances instead of copying it.
        /// </summary>
        private List<TradeBrokerEntity> m_lsRealBrokers = new List<TradeBrokerEntity>();
        private List<TradeBrokerEntity> m_lsSimBrokers = new List<TradeBrokerEntity>();

        /// <summary>
        /// Icon bytes given to every config item's ImageDelete, both when loaded and when a new
        /// item is inserted after login.
        /// </summary>
        private byte[] m_ImageBuffer;

        public TradeSingleLoginViewModel()
        {
            InitDatas();
        }

        /// <summary>
        /// When set, CheckLoadSelectIndex passes index changes here instead of setting the
        /// properties itself. It passes code 0 with the broker index, 2 with the seat index and 3
        /// with the address index.
        /// </summary>
        public Action<int, int> SetSelectIndexAction { get; set; }

        /// <summary>
        /// Static, so all instances share one list. InitDatas reads the file only while the list is
        /// null, so later instances reuse the list with its earlier edits.
        /// </summary>
        public static BindingList<SingleTradeUserConfig> AccountItems { get; set; }

        public TradeUserEntity TradeUser { get; set; } = new TradeUserEntity();

        #region 期货公司和席位
        private List<TradeBrokerEntity> tradeBrokerList = new List<TradeBrokerEntity>();

        public List<TradeBrokerEntity> TradeBrokerList
        {
            get => tradeBrokerList;
            // Only the reference is replaced and the Action fired; no PropertyChanged is raised.
            // BrokerSelectedIndex is not reset, so the same index may now point at a different
            // broker.
            set
            {
                tradeBrokerList = value;
                TradeBrokerListChangedAction?.Invoke();
            }
        }

        public Action TradeBrokerListChangedAction { get; set; }

        private List<TradeChannelEntity> seatList = new List<TradeChannelEntity>();

        public List<TradeChannelEntity> SeatList
        {
            get => seatList;
            set
            {
                seatList = value;
                SeatListChangedAction?.Invoke();
            }
        }

        public Action SeatListChangedAction { get; set; }

        private List<string> ipsList = new List<string>();
        public List<string> IpsList
        {
            get => ipsList;
            set
            {
                ipsList = value;
                IpsListChangedAction?.Invoke();
            }
        }

        public Action IpsListChangedAction { get; set; }

        public bool IsAddSimBrokers
        {
            get { return isAddSimBrokers; }
            // The setter always runs its side effects, even when the value does not change. It
            // overwrites TradeUser.TradeType and swaps TradeBrokerList.
            set
            {
                isAddSimBrokers = value;
                RaisePropertyChanged("IsAddSimBrokers");

                TradeUser.TradeType = value ? NativeChannelTradeType.CT_Simulated : NativeChannelTradeType.CT_Firm;
                TradeBrokerList = value ? m_lsSimBrokers : m_lsRealBrokers;
            }
        }

        public System.Action<bool> ChangeIsAddSimBrokersAction { get; set; }

        private bool isAddSimBrokers = false;

        /// <summary>
        /// Returns null for -1 or any index past the end, so callers check for null or call
        /// IsAllTradeBroker first.
        /// </summary>
        public TradeBrokerEntity CurrentTradeBroker
        {
            get
            {
                if(BrokerSelectedIndex < 0 || BrokerSelectedIndex >= TradeBrokerList.Count)
                {
                    return null;
                }

                return TradeBrokerList[BrokerSelectedIndex];
            }
        }

        public int BrokerSelectedIndex
        {
            get { return GetProperty(() => BrokerSelectedIndex); }
            // The seat list is rebuilt on every assignment, even when the value is unchanged.
            // SeatSelectedIndex is left as it was, so it may index a new list.
            set
            {
                SetProperty(() => BrokerSelectedIndex, value);
                //当期货公司改变时，绑定交易席位列表
                RefreshBindSeatListOnBrokerChanged();
            }
        }

        public string CurrentBrokerText { get; set; }

        public TradeChannelEntity SelectSeat
        {
            get 
            {
                if(SeatSelectedIndex < 0 || SeatSelectedIndex >= SeatList.Count)
                {
                    return null;
                }

                return SeatList[SeatSelectedIndex];
            }
        }

        public int SeatSelectedIndex
        {
            get { return GetProperty(() => SeatSelectedIndex); }
            // Rebuilds the address list from the descriptions of the selected channel's servers.
            // For example, an index of -1 makes SelectSeat null, so IpsList becomes empty.
            set
            {
                SetProperty(() => SeatSelectedIndex, value);
                var channel = SelectSeat;
                // These description strings are what CheckLoadSelectIndex compares with
                // TradeServerDesc and what Login stores.
                IpsList = channel == null || channel.Channel == null || channel.Channel.serverList == null ? new List<string>() :
                    channel.Channel.serverList.Select(c => c.GetDesc()).ToList();
            }
        }

        public string SelectAddress
        {
            get
            {
                if (AddressSelectedIndex < 0 || AddressSelectedIndex >= IpsList.Count)
                {
                    return null;
                }

                return IpsList[AddressSelectedIndex];
            }
        }

        public int AddressSelectedIndex
        {
            get { return GetProperty(() => AddressSelectedIndex); }
            set
            {
                SetProperty(() => AddressSelectedIndex, value);
            }
        }
        #endregion

        #region 登录状态
        public ETradeUserLoginStatu LoginStatu
        {
            get { return GetProperty(() => LoginStatu); }
            // The four dependent properties are computed from LoginStatu and have no setters, so
            // change notices for them are raised here.
            set
            {
                SetProperty(() => LoginStatu, value);
                RaisePropertyChanged("EnableModify");
                RaisePropertyChanged("IsLogining");
                RaisePropertyChanged("EnableLoginBtn");
                RaisePropertyChanged("LoginBtnText");
            }
        }

        //是否可修改
        public bool EnableModify { get { return LoginStatu == ETradeUserLoginStatu.UnLogined; } }
        //是否登录中
        public bool IsLogining { get { return LoginStatu == ETradeUserLoginStatu.LoginOrLogouting; } }
        //登录按钮是否可点击
        public bool EnableLoginBtn { get { return LoginStatu != ETradeUserLoginStatu.LoginOrLogouting; } }
        //登录按钮文本
        public string LoginBtnText
        {
            get
            {
                // Any status other than UnLogined or Logined, such as LoginOrLogouting, shows the
                // in-progress text.
                switch(LoginStatu)
                {
                    case ETradeUserLoginStatu.UnLogined:
                        return "登 录";
                    case ETradeUserLoginStatu.Logined:
                        return "登 出";
                    default:
                        return "登录中...";
                }
            }
        }
        #endregion

        #region 窗口操作
        /// <summary>
        /// Runs from the constructor in this order: split and rename brokers, pick the broker list,
        /// load configs, then set the status.
        /// </summary>
        private void InitDatas()
        {
            var allBrokers = DataManager.Instance.GetAllBrokers();
            // Counts how many times each broker name has appeared so far. For example, three
            // brokers all named X become X, X_2 and X_3. The Broker property of the entity itself
            // is renamed.
            Dictionary<string, int> dicTest = new Dictionary<string, int>();

            foreach (var broker in allBrokers)
            {
                if (broker.TradeBroker.tradeType == (int)NativeChannelTradeType.CT_Simulated)
                {
                    m_lsSimBrokers.Add(broker);
                }
                else
                {
                    m_lsRealBrokers.Add(broker);
                }

                //多个期货公司重名，修改一下期货公司显示
                if(!dicTest.ContainsKey(broker.Broker))
                {
                    dicTest.Add(broker.Broker, 1);
                }
                else
                {
                    int count = dicTest[broker.Broker] + 1;
                    dicTest[broker.Broker] = count;

                    broker.Broker = string.Format("{0}_{1}", broker.Broker, count);
                }
            }

            IsAddSimBrokers = IsAddSimBrokers;

            m_ImageBuffer = CyvaNix.Common.NormalCommon.ImageToByteArray(BriviVik.Common.Resources.OptimizeReport_Delete);

            if (AccountItems == null)
            {
                AccountItems = new BindingList<SingleTradeUserConfig>();

                // The list form is tried first. If that gives null, the same file is read again as
                // a single config.
                var accountItems = Serializer.XmlDeserializerFromFile<List<SingleTradeUserConfig>>(SystemConfig.TradeAccSingleFile);
                if (accountItems != null)
                {
                    foreach (var item in accountItems)
                    {
                        item.ImageDelete = m_ImageBuffer;
                        AccountItems.Add(item);
                    }
                }
                else
                {
                    var item = Serializer.XmlDeserializerFromFile<SingleTradeUserConfig>(SystemConfig.TradeAccSingleFile);
                    if(item != null)
                    {
                        item.ImageDelete = m_ImageBuffer;
                        AccountItems.Add(item);
                    }
                }
            }

            if (AccountItems.Count > 0)
            {
                //将加密串还原成实际串
                for(int i = 0;i < AccountItems.Count;++i)
                {
                    // SaveConfigs writes the addresses encrypted, and they are converted back
                    // here. The loop covers every item each time an instance is built.
                    AccountItems[i].TradeServerAddr = CyvaNix.Common.DesEncrypt.CheckGetDecryptStr(AccountItems[i].TradeServerAddr);
                }

                // Index 0 holds the most recent login, because the completion handler inserts
                // there, so the form opens with the last used account.
                AccountItems[0].CopyTo(TradeUser);
            }

            // If the data center already holds any trade account ID, the form starts in the
            // logged-in state.
            NativeTradeAccountID tradeId = DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountIDs().FirstOrDefault();

            if (tradeId != null)
            {
                LoginStatu = ETradeUserLoginStatu.Logined;
            }
        }

        //将当前期货公司设置成第一个已经配置的交易账户的期货公司，选中指定的期货公司、交易通道、地址
        public void CheckLoadSelectIndex()
        {
            //如果没有期货公司则直接return
            if (TradeBrokerList.Count == 0)
            {
                // Clearing the broker index last runs the seat refresh, which empties SeatList,
                // and that in turn leaves the address selection empty.
                AddressSelectedIndex = -1;
                SeatSelectedIndex = -1;
                BrokerSelectedIndex = -1;
                return;
            }

            //模拟盘登录，把选择实盘/模拟盘的下拉框设置为模拟盘
            bool isSimLogin = TradeUser.TradeType == NativeChannelTradeType.CT_Simulated ||
              (TradeUser.TradeType == NativeChannelTradeType.CT_Unknown && m_lsSimBrokers.Exists(c => c.BrokerId == TradeUser.ComdId));

            //切换期货公司列表
            if(isSimLogin != IsAddSimBrokers)
            {
                // With no Action set, the property is set directly, which swaps TradeBrokerList.
                // Otherwise the switch is left to the Action.
                if(ChangeIsAddSimBrokersAction == null)
                {
                    IsAddSimBrokers = isSimLogin;
                }
                else
                {
                    ChangeIsAddSimBrokersAction(isSimLogin);
                }
            }

            // Checked again because the switch above may have pointed TradeBrokerList at an empty
            // list.
            if (TradeBrokerList.Count == 0)
            {
                AddressSelectedIndex = -1;
                SeatSelectedIndex = -1;
                BrokerSelectedIndex = -1;
                return;
            }

            // A ComdId that matches no broker falls back to the first broker.
            int index = TradeBrokerList.FindIndex(c => c.BrokerId == TradeUser.ComdId);
            if (index < 0)
            {
                index = 0;
            }

            //因为期货公司有多个同名的情况，绑定控件时，期货公司显示用的Broker。
            //而进入函数之前Broker已经根据User中的ComdId给设置过了，所以这边不用设置Broker

            //设置期货公司选中项
            this.CurrentBrokerText = TradeBrokerList[index].Broker;

            if (SetSelectIndexAction == null)
            {
                BrokerSelectedIndex = index;
            }
            else
            {
                SetSelectIndexAction(0, index);
            }

            //设置交易通道选中项
            if (SeatList.Count == 0)
            {
                AddressSelectedIndex = -1;
                SeatSelectedIndex = -1;
                return;
            }

            // SeatList here is whatever the broker selection above produced. When no channel ID
            // matches, the method returns and the seat and address selections stay as they were.
            index = SeatList.FindIndex(c => c.ChannelID == TradeUser.TradeChannelId);
            if (index < 0)
            {
                return;
            }

            if (SetSelectIndexAction == null)
            {
                SeatSelectedIndex = index;
            }
            else
            {
                SetSelectIndexAction(2, index);
            }

            //设置服务器选中项
            if (IpsList.Count == 0)
            {
                AddressSelectedIndex = -1;
                return;
            }

            // Addresses are matched by their description text, the same string saved in
            // TradeServerDesc.
            index = IpsList.IndexOf(TradeUser.TradeServerDesc);

            if (index < 0)
            {
                return;
            }

            if (SetSelectIndexAction == null)
            {
                AddressSelectedIndex = index;
            }
            else
            {
                SetSelectIndexAction(3, index);
            }
        }

        /// <summary>
        /// Ignored unless logged out. The whole list is rewritten to the file after the removal.
        /// </summary>
        public void RemoveConfigItem(SingleTradeUserConfig item)
        {
            if (EnableModify == false)
            {
                return;
            }

            AccountItems.Remove(item);
            SaveConfigs();
        }

        /// <summary>
        /// Ignored unless logged out. It copies the item into TradeUser and then reselects the
        /// broker, seat and address to match.
        /// </summary>
        public void LoadConfigItem(SingleTradeUserConfig item)
        {
            if (EnableModify == false)
            {
                return;
            }

            item.CopyTo(TradeUser);
            CheckLoadSelectIndex();
        }

        /// <summary>
        /// Logs out every account the data center knows about. It prefers the stored
        /// TradeUserEntity and otherwise builds a minimal TradeUser from the ID fields. An empty
        /// return means success. On failure the error text is returned and LoginStatu is left
        /// unchanged.
        /// </summary>
        public string Logout()
        {
            List<NativeTradeAccountID> lsTradeAccountID = DataManager.Instance.TradeDataCallback.DataCenter.TradeAccountData.GetTradeAccountIDs();
            if (lsTradeAccountID.Count > 0)
            {
                List<torsafen.TradeUser> lsTradeUser = new List<TradeUser>(lsTradeAccountID.Count);
                lsTradeAccountID.ForEach((c) =>
                {
                    TradeUserEntity user = TradeUserData.GetTradeUser(c.userId);
                    if (user != null)
                    {
                        lsTradeUser.Add(user.TradeUser);
                    }
                    else
                    {
                        lsTradeUser.Add(new TradeUser() { accountIndex = c.userId, logInUser = c.tradeId, marketType = c.marketType });
                    }
                });

                if (lsTradeUser.Count > 0)
                {
                    var result = DataManager.Instance.TradeDataCallback.LogoutTradeUsers(lsTradeUser);
                    if (result.Succcess == false)
                    {
                        return result.errMsg;
                    }
                }
            }

            LoginStatu = ETradeUserLoginStatu.UnLogined;
            return string.Empty;
        }

        /// <summary>
        /// The checks run in order and the first failure's message is returned. An empty string
        /// only means the background login has started, not that it succeeded.
        /// </summary>
        public string Login()
        {
            if (IsLogining)
            {
                return "交易账户登录中，请等待";
            }

            if (DataManager.Instance.DataCenter.TradeUserData.IsAllTradeUserLogout() == false)
            {
                return "存在已登录或正在登录的账户，请等待";
            }

            // IsAllTradeBroker is tested first, so CurrentTradeBroker is not null when Broker is
            // read. The text comparison rejects a typed broker name that differs from the selected
            // entry.
            if (IsAllTradeBroker() || string.Compare(CurrentBrokerText, CurrentTradeBroker.Broker) != 0)
            {
                return "请选择期货公司";
            }

            // The null check comes first, and a channel ID of "0" is treated as no channel
            // selected.
            if (SelectSeat == null || SelectSeat.ChannelID == "0" || string.IsNullOrEmpty(SelectSeat.ChannelID))
            {
                return "请选择交易通道";
            }

            if (string.IsNullOrEmpty(SelectAddress))
            {
                return "请选择地址";
            }

            if (string.IsNullOrEmpty(TradeUser.LogInUser))
            {
                return "请输入账户";
            }

            if (string.IsNullOrEmpty(TradeUser.Password))
            {
                return "请输入密码";
            }

            // Set before the worker starts, so a second click returns early through the IsLogining
            // check.
            LoginStatu = ETradeUserLoginStatu.LoginOrLogouting;

            // Copies the selections into TradeUser. The worker logs in with these values and the
            // completion handler saves them.
            TradeUser.ComdId = CurrentTradeBroker.BrokerId;
            TradeUser.Broker = CurrentTradeBroker.TradeBroker.name;
            TradeUser.TradeType = (NativeChannelTradeType)CurrentTradeBroker.TradeBroker.tradeType;

            TradeUser.Seat = SelectSeat.Seat;
            TradeUser.TradeChannelId = SelectSeat.ChannelID;
            TradeUser.TradeServerDesc = SelectAddress;

            //开启线程登录交易用户
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += Worker_DoWork;
            worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
            worker.RunWorkerAsync();

            return string.Empty;
        }

        /// <summary>
        /// Runs on the thread that called RunWorkerAsync when that thread has a synchronization
        /// context. The config is saved even when the login failed.
        /// </summary>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //删除列表中已存在配置项相同的那一项
            int indexRemove = AccountItems.FindIndex(c => c.EqualUser(TradeUser));
            if (indexRemove >= 0)
            {
                AccountItems.RemoveAt(indexRemove);
            }

            //将最新配置项立马插入到第0项
            AccountItems.Insert(0, new SingleTradeUserConfig(TradeUser) { ImageDelete = m_ImageBuffer });

            //将登录配置文件保存到本地
            SaveConfigs();

            // An exception's message takes priority over the returned text. An empty result means
            // success and sets Logined.
            string result = e.Error != null ? e.Error.Message : (string)e.Result;

            LoginStatu = string.IsNullOrEmpty(result) ? ETradeUserLoginStatu.Logined : ETradeUserLoginStatu.UnLogined;

            LoginResultAction?.Invoke(result);
        }

        /// <summary>
        /// Runs on a background thread. It marks the account as logging in within the data center,
        /// tries the login, and marks the account UnLogined again on any failure.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            NativeInterLoginId interLoginId = new NativeInterLoginId();
            interLoginId.id = TradeUser.LogInUser;
            // The account index is built from the user name together with the broker ID.
            interLoginId.hashCode = DataManager.Instance.TradeCenterClr.GetAccountIndex(TradeUser.LogInUser, TradeUser.ComdId);
            TradeUser.AccountIndex = interLoginId;

            DataManager.Instance.TradeDataCallback.DataCenter.TradeUserData.ChangeTradeUserStatus(TradeUser.AccountIndex, ETradeUserLoginStatu.LoginOrLogouting);

            //登录
            TradeUserLogin loginUser = TradeUser.Convert(SelectSeat.Channel);
            CallResult result;
            try
            {
                result = DataManager.Instance.TradeCenterClr.Login(new List<TradeUserLogin>() { loginUser });
            }
            catch
            {
                // A login that throws rolls the status back too, as a failed one does below.
                DataManager.Instance.TradeDataCallback.DataCenter.TradeUserData.ChangeTradeUserStatus(TradeUser.AccountIndex, ETradeUserLoginStatu.UnLogined);
                throw;
            }

            if (result.Succcess == true)
            {
                e.Result = string.Empty;

                try {
                int  comid;
                // If ComdId is not numeric, TryParse leaves comid at 0.
                int.TryParse(TradeUser.ComdId, out comid);
                // A failure in this privilege query is only logged and does not change the login
                // result.
                AuthenService.Instance.QryTradeAccountPrivilege(TradeUser.LogInUser, comid,  NativePrivilegeType.PSA_HYPERGRAPH, false);
                } catch(Exception ex) {
                    CyvaNix.Log.Logger.Info(ex.Message);
                }
            }
            else
            {
                e.Result = result.errMsg;
                DataManager.Instance.TradeDataCallback.DataCenter.TradeUserData.ChangeTradeUserStatus(TradeUser.AccountIndex, ETradeUserLoginStatu.UnLogined);
            }
        }

        //登录结果out(成功时指定result为空字符串)
        public Action<string> LoginResultAction { get; set; }

        private void SaveConfigs()
        {
            // The list is a snapshot taken on the UI thread. Its items are the same objects as in
            // AccountItems, so the encryption below changes the live items' addresses until the write ends.
            List<SingleTradeUserConfig> lsAccounts = AccountItems.ToList();

            new Task(() =>
            {
                // Locking on AccountItems keeps two save tasks from encrypting and restoring the
                // same items at the same time.
                lock (AccountItems)
                {
                    // The plaintext addresses are kept so that the finally block restores them
                    // even when serialization throws.
                    List<string> lsPlainAddrs = lsAccounts.Select(it => it.TradeServerAddr).ToList();
                    //地址以加密串写入
                    lsAccounts.ForEach((it) =>
                    {
                        it.TradeServerAddr = CyvaNix.Common.DesEncrypt.GetEncryptPwd(it.TradeServerAddr);
                    });
                    try
                    {
                        // Written as UTF-16 text.
                        Serializer.XmlSerializerToFile<List<SingleTradeUserConfig>>(lsAccounts, SystemConfig.TradeAccSingleFile, Encoding.Unicode);
                    }
                    catch (Exception e)
                    {
                        CyvaNix.Log.Logger.Error("SaveConfigs", e);
                    }
                    finally
                    {
                        for (int i = 0; i < lsAccounts.Count; ++i)
                        {
                            lsAccounts[i].TradeServerAddr = lsPlainAddrs[i];
                        }
                    }
                }
            }).Start();
        }
        #endregion
        #region 交易席位选项，无流控登录选项
        /// <summary>
        /// True when nothing is selected or when the selected entry has an empty BrokerId. Login
        /// rejects both cases.
        /// </summary>
        private bool IsAllTradeBroker()
        {
            var broker = CurrentTradeBroker;
            return broker == null || string.IsNullOrEmpty(broker.BrokerId);
        }

        /// <summary>
        /// With no usable broker the seat list is emptied; otherwise it is fetched for the selected
        /// broker's TradeBroker.
        /// </summary>
        private void RefreshBindSeatListOnBrokerChanged()
        {
            if (IsAllTradeBroker())
            {
                SeatList = new List<TradeChannelEntity>();
            }
            else
            {
                SeatList = DataManager.Instance.GetTradeChannelEntityList(CurrentTradeBroker.TradeBroker, true);
            }
        }
        #endregion 交易席位选项，无流控登录选项
    }
}
